/*
 * Returns an artifact template Transform, which can be limited to one PRODUCT_TYPE, and reports
 * whether an artifact can be offered.
 */
using UnityEngine;

public interface IArtifactTemplateStrategy{

	bool TypeRestricted{
		get;
		set;
	}
	
	PRODUCT_TYPE RestrictedType{
		get;
		set;
	}

	Transform GetArtifactTemplate();

	bool CanOfferArtifact();
}
