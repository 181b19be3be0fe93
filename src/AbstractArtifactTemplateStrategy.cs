/*
 * Abstract Unity component that picks an artifact template. Callers copy TypeRestricted and
 * RestrictedType onto it before each call, so subclasses can avoid that type.
 */
using UnityEngine;

public abstract class AbstractArtifactTemplateStrategy : MonoBehaviour, IArtifactTemplateStrategy {

	private bool typeRestricted;
	private PRODUCT_TYPE restrictedType;

	public abstract Transform GetArtifactTemplate();
	public abstract bool CanOfferArtifact();

	public bool TypeRestricted{
		get{ return typeRestricted; }
		set{ typeRestricted = value; }
	}

	public PRODUCT_TYPE RestrictedType{
		get{ return restrictedType; }
		set{ restrictedType = value; }
	}
}
