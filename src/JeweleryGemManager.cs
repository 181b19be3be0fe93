/// <summary>
/// Creates sprites for jewelery gems. gemTypes and jeweleryGemPrefabs are parallel arrays: a gem
/// type's index in gemTypes picks its prefab. GetInstance finds the single scene instance lazily
/// and caches it, logging an error if none exists.
/// </summary>
public class JeweleryGemManager : UnityEngine.MonoBehaviour {
    public UnityEngine.GameObject[] jeweleryGemPrefabs;
    public GEM_TYPE[] gemTypes;
    public SpriteManager spriteManager;

    private static JeweleryGemManager instance = null;
    public static JeweleryGemManager GetInstance() {
        if (instance == null) {
            instance = UnityEngine.Object.FindObjectOfType(typeof(JeweleryGemManager)) as JeweleryGemManager;
            if (instance == null) {
                UnityEngine.Debug.LogError("No JeweleryGemManager found!");
            }
        }
        return instance;
    }

    /// <summary>
    /// An unknown type logs a warning and falls back to index 0, so it gets the first prefab
    /// instead of failing.
    /// </summary>
    private int GetIndexOfGemType (GEM_TYPE type) {
        for (int i=0; i<gemTypes.Length; i++) {
            if (gemTypes[i] == type) {
                return i;
            }
        }
        UnityEngine.Debug.LogWarning("Unknown gem type! Type: " + type);
        return 0;
    }

    public SpriteRoot CreateNewJeweleryGem(GEM_TYPE type) {
        UnityEngine.GameObject gemPrefab = jeweleryGemPrefabs[GetIndexOfGemType(type)];
        return spriteManager.CreateSprite(gemPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
    }
}
