/*
 * Returns an artifact Transform and reports whether an artifact can be offered.
 */
using UnityEngine;

public interface IArtifactServant{
	
	Transform GetProperArtifact();

	bool CanOfferArtifact();
}
