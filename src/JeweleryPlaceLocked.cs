/// <summary>
/// Covers a locked slot until its achievement is earned. After loading plus one frame, an earned
/// achievement hands the place to the cave swap manager and hides this cover.
/// </summary>
public class JeweleryPlaceLocked : UnityEngine.MonoBehaviour {
    public ArtifactPlace place;

    void Start() {
        SaveGameManager.instance.CallWhenDoneLoading(LoadingDone);
    }

    private void LoadingDone() {
        StartCoroutine(LoadingDoneCoroutine());
    }

    private System.Collections.IEnumerator LoadingDoneCoroutine() {
        yield return 0;
        if (Managers.Objects.Achievements.AchievementJeweleryPlaceUnlockedAlreadyEarned) {
            Restore();
        }
    }

    private void Restore() {
        Managers.Objects.CaveJewelerySwapManager.achievementPlace = place;
        gameObject.SetActiveRecursively(false);
    }
}
