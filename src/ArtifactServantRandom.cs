/*
 * Offers a uniformly random prefab from the current quest's artifact set, with no regard to the
 * player's gems.
 */
using UnityEngine;

public class ArtifactServantRandom : IArtifactServant {
	public Transform GetProperArtifact() {
		Transform[] artifacts = Managers.Objects.QuestManager.GetActualArtifactSet().artifactPrefabs;
		int r = Random.Range( 0, artifacts.Length);
		return artifacts[r];
	}
	
	public bool CanOfferArtifact() {
		return Managers.Objects.QuestManager.GetActualArtifactSet().artifactPrefabs.Length > 0;
	}
}
