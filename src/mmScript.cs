/*
 * Returns to the main menu. It toggles the escape menu, puts used gems back into chests, saves the
 * game, then loads the main menu scene after 0.6 seconds.
 */
using System.Collections;
using UnityEngine;

public class mmScript : MonoBehaviour
{
    public void OnClick()
    {
        Managers.Gui.escapeMenu.TriggerEscapeMenu();
        StartCoroutine(LoadMM());
    }

    private IEnumerator LoadMM()
    {
        // Gems are put back before saving, so the save records them in the chests.
        Managers.Objects.ProductHandler.GetComponent<ProductHandler>().ReturnUsedGemsIntoChests();
        Managers.Objects.CaveGameManager.SaveGame();
        yield return new WaitForSeconds(0.6f);
        Application.LoadLevel("MainMenu");
    }
}
