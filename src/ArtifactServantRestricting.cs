/// <summary>
/// Filters the artifact prefabs of the quest manager's current artifact set, leaving out every
/// prefab whose Artifact type equals RestrictedType, and hands out a random prefab from what
/// remains. GetProperArtifact needs at least one allowed prefab, so CanOfferArtifact should be
/// checked first. An empty array would give index 0 and nothing to read. Both public methods
/// rebuild the filtered list on each call, so changes to RestrictedType or to the active set take
/// effect immediately.
/// </summary>
public class ArtifactServantRestricting : IArtifactServant {

    private PRODUCT_TYPE restrictedType;

    public PRODUCT_TYPE RestrictedType { get { return restrictedType; } set { restrictedType = value; } }

    public UnityEngine.Transform GetProperArtifact() {
        UnityEngine.Transform[] allowedArtifacts = GetAllowedArtifacts(RestrictedType);
        int index = UnityEngine.Random.Range(0, allowedArtifacts.Length);
        return allowedArtifacts[index];
    }

    public bool CanOfferArtifact() {
        return (GetAllowedArtifacts(RestrictedType).Length > 0);
    }

    private UnityEngine.Transform[] GetAllowedArtifacts(PRODUCT_TYPE disallowedType) {
        UnityEngine.Transform[] set = Managers.Objects.QuestManager.GetActualArtifactSet().artifactPrefabs;

		UnityEngine.Transform[] temp = new UnityEngine.Transform[set.Length];
		int count = 0;
		
		foreach (UnityEngine.Transform art in set) {
			if (!art.GetComponent<Artifact>().type.Equals(disallowedType)) {
				temp[count++] = art;
			}
		}
		
		UnityEngine.Transform[] allowedSet = new UnityEngine.Transform[count];
		for (int i=0; i<count; i++) {
			allowedSet[i] = temp[i];
		}
        return allowedSet;
    }
}
