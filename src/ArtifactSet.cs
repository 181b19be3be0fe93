/// <summary>
/// Holds a list of artifact prefab transforms, set in the inspector, that other code reads as the
/// active artifact set.
/// </summary>
public class ArtifactSet : UnityEngine.MonoBehaviour {
    public UnityEngine.Transform[] artifactPrefabs;
}
