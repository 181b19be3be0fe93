/*
 * Handles the clock button that switches between day and night. Night always starts at once.
 * Starting the day may be stopped first by an unclaimed finished quest, then by a low-food dialog,
 * then by a near-full-chests dialog. Each dialog disables the night GUI until OK starts the day or
 * Cancel closes it.
 */
using UnityEngine;

public class ClockButton : MonoBehaviour
{
    public GameObject lowFoodWarning;
    private GameObject warning;
    public GameObject fullChestsWarning;
    private GameObject chestsWarning;
    /// <summary>
    /// Food at or below this count always warns.
    /// </summary>
    public int lowLevelMin = 4;
    /// <summary>
    /// Food per dragon at or below which the low-food warning shows.
    /// </summary>
    public int lowLevelPerDragon = 1;
    /// <summary>
    /// Fraction of total chest capacity that counts as nearly full.
    /// </summary>
    public float chestsPercentageFullness = 0.8f;
    /// <summary>
    /// Free gem slots below this count also count as nearly full.
    /// </summary>
    public float minimumRoomForGems = 10f;

    public void OnClick()
    {
        if (Managers.Objects.CaveGameManager.IsDay)
        {
            StartNight();
        }
        else
        {
            StartDay();
        }
    }

    private void StartNight()
    {
        Managers.Objects.CaveGameManager.StartNight();
    }

    private void StartDay()
    {
        // A finished quest whose done button can still be pressed blocks the day and shows its
        // reminder instead.
        if (Managers.Objects.QuestManager.CurrentQuestProgress >= 1f)
        {
            if (Managers.Gui.questDoneButton.controlIsEnabled)
            {
                // Hides the reminder and shows it again, so it reappears even if it was already
                // visible.
                Managers.Objects.ReminderManager.questDoneReminder.HideReminder();
                Managers.Objects.ReminderManager.questDoneReminder.ShowMe();
                return;
            }
        }

        int foodCount = Managers.Food.GetOverallFoodCount();
        int gemCount = Managers.Objects.ChestManager.GetNumberOfAllGems();
        int capacity = Managers.Objects.ChestManager.GetOverallChestsCapacity();
        float chestPercentage = (float)gemCount / (float)capacity;
        // Low food wins over full chests. With 3 dragons and 5 food, 5 is above both 4 and 3, so
        // no warning shows; with 3 food it warns.
        if (foodCount <= lowLevelMin 
            || foodCount <= lowLevelPerDragon * Managers.Objects.DragonManager.GetAllDragons().Count)
        {
            ShowWarning();
        }
        else if (chestPercentage >= chestsPercentageFullness || capacity - gemCount < minimumRoomForGems)
        {
            ShowChestsWarning();
        }
        else
        {
            Managers.Objects.CaveGameManager.StartDay();
        }
    }

    private void ShowWarning()
    {
        // Replaces any dialog still open, so only one low-food dialog exists at a time.
        if (warning != null)
        {
            Destroy(warning);
        }
        Managers.Gui.DisableNightGUI();
        warning = Instantiate(lowFoodWarning) as GameObject;
        warning.transform.parent = transform.parent;
        // Places the dialog at z = -12 so it sits in front of the cave.
        warning.transform.position = new Vector3(0, 0, -12);

        var board = warning.transform.FindChild("board");
        var okButton = board.FindChild("OKButton").gameObject;
        var cancelButton = board.FindChild("CancelButton").gameObject;

        okButton.GetComponent<ObjectClickedScript>().ObjectClicked += OKClicked;
        cancelButton.GetComponent<ObjectClickedScript>().ObjectClicked += CancelClicked;

        // sound of buttons
        okButton.GetComponent<UIButton>().soundOnClick = Managers.Audio.ButtonClick;
        okButton.GetComponent<UIButton>().soundOnOver = Managers.Audio.ButtonHover;
        cancelButton.GetComponent<UIButton>().soundOnClick = Managers.Audio.ButtonClick;
        cancelButton.GetComponent<UIButton>().soundOnOver = Managers.Audio.ButtonHover;

    }
    private void OKClicked()
    {
        Managers.Gui.EnableNightGUI();
        Destroy(warning);
        Managers.Objects.CaveGameManager.StartDay();        
    }
    private void CancelClicked()
    {
        Managers.Gui.EnableNightGUI();
        Destroy(warning);        
    }

    private void ShowChestsWarning()
    {
        if (chestsWarning != null)
        {
            Destroy(chestsWarning);
        }
        Managers.Gui.DisableNightGUI();
        // Leaves the jewelery button usable while the rest of the night GUI is disabled, so gems
        // can be sold from the dialog.
        Managers.Gui.jeweleryButton.controlIsEnabled = true;
        chestsWarning = Instantiate(fullChestsWarning) as GameObject;
        chestsWarning.transform.parent = transform.parent;
        chestsWarning.transform.position = new Vector3(0, 0, -12);

        var board = chestsWarning.transform.FindChild("board");
        var okButton = board.FindChild("OKButton").gameObject;
        var cancelButton = board.FindChild("CancelButton").gameObject;

        okButton.GetComponent<ObjectClickedScript>().ObjectClicked += OKClickedChest;
        cancelButton.GetComponent<ObjectClickedScript>().ObjectClicked += CancelClickedChest;
        // Removes the handler before adding it, so repeated dialogs do not subscribe twice.
        Managers.Objects.CaveJewelerySwapManager.Swap -= Swap;
        Managers.Objects.CaveJewelerySwapManager.Swap += Swap;

        // sounds of buttons
        okButton.GetComponent<UIButton>().soundOnClick = Managers.Audio.ButtonClick;
        okButton.GetComponent<UIButton>().soundOnOver = Managers.Audio.ButtonHover;
        cancelButton.GetComponent<UIButton>().soundOnClick = Managers.Audio.ButtonClick;
        cancelButton.GetComponent<UIButton>().soundOnOver = Managers.Audio.ButtonHover;
    }
    private void OKClickedChest()
    {
        // Both dialog buttons drop the swap handler so it does not outlive the dialog.
        Managers.Objects.CaveJewelerySwapManager.Swap -= Swap;
        Managers.Gui.EnableNightGUI();
        Destroy(chestsWarning);
        Managers.Objects.CaveGameManager.StartDay();
    }
    private void CancelClickedChest()
    {
        Managers.Objects.CaveJewelerySwapManager.Swap -= Swap;
        Managers.Gui.EnableNightGUI();
        Destroy(chestsWarning);
    }

    private void Swap(bool toCave)
    {
        // Switching away from the cave closes the chest dialog as if Cancel were pressed;
        // switching back to the cave does nothing.
        if (toCave == false)
        {
            CancelClickedChest();
        }
    }
}
