/*
 * Manages player profiles on the main menu: creation through the name field, the chooser list,
 * single and full deletion, and the difficulty choice for a new profile. Start opens the name
 * setter when no profile exists and otherwise selects the active profile. Choosing a profile makes
 * it active, reloads its tier and raises PlayerChosenEvent. Deleting one raises PlayerDeletedEvent
 * with the removed name.
 */
using UnityEngine;

public class PlayerChooserManager : MonoBehaviour {
	
	public delegate void PlayerChooserHandler( string player );
	
	public event PlayerChooserHandler PlayerChosenEvent;
	public event PlayerChooserHandler PlayerDeletedEvent;
	
	public GameObject nameSetter;
	public UITextField nameTextField;
	/// <summary>
	/// While Active, this timer is driven by Update's deltaTime. Its TimeIsUpEvent puts keyboard
	/// focus back on the name field.
	/// </summary>
	private Timer focusTextFieldTimer;
	
	public GameObject playerChooser;
	public UIScrollList playerList;
	public GameObject profileItemPrefab;
	public SpriteText nameLabel;
	
	public GameObject deleteDialog;
	public SpriteText deleteDialogText;
	
	public GameObject deleteAllDialog;
	
	public GameObject infoTextPrefab;
	
	public DifficultyChoice difficultyChoice;
	
	private void Awake() {
		focusTextFieldTimer = new Timer();
		// Interval 0.1.
		focusTextFieldTimer.Time = 0.1f;
		focusTextFieldTimer.AutoOff = false;
		focusTextFieldTimer.TimeIsUpEvent += MakeTextFieldFocused;
		focusTextFieldTimer.Active = false;
	}
	
	void Start () {
		HideNameSetter();
		HidePlayerChooser();
		HideDeleteDialog();
		HideDeleteAllDialog();
		// NameSet runs when the name field commits its text.
		nameTextField.SetCommitDelegate(NameSet);
		if (SaveGameMaster.GetProfileCount() == 0) {
			ShowNameSetter();
		} else {
			HideNameSetter();
			ChoosePlayer(SaveGameMaster.GetActiveProfile());
		}
	}
	
	// Update is called once per frame
	void Update () {
		focusTextFieldTimer.Update(Time.deltaTime);
	}
	
	void MakeTextFieldFocused() {
		if (UIManager.instance.FocusObject != nameTextField)
			UIManager.instance.FocusObject = nameTextField;
	}
	
	/// <summary>
	/// On success the profile is created, chosen and listed. The difficulty board opens only when
	/// the localized "MM_nightmareOption" value is exactly "true"; otherwise the profile is saved
	/// as casual. On failure an info text appears: "nameExists" for duplicates, and "invalidName"
	/// for empty names or names with a forbidden symbol.
	/// </summary>
	void NameSet(IKeyFocusable field) {
		if (IsNameAcceptable(field.Content)) {
			string name = TransformName(field.Content);
			HideNameSetter();
			SaveGameMaster.CreateProfile(name);
			ChoosePlayer(name);
			RefillPlayerList();
			HidePlayerChooser();
			
			string localizedValue = MiscLoader.Instance.GetLocalizedValue("MM_nightmareOption");
			if ("true".Equals(localizedValue)) {
				ShowDifficultyChoice();
			} else {
				SaveDataContainer.Instance.nightmare = false;
				GameUtils.SaveProfileTier();
			}
			
		} else {
			if (NameAlreadyExists(field.Content)) {
				GameObject g = (GameObject) Instantiate(infoTextPrefab, new Vector3(5.3f, -2f, -10f), Quaternion.identity);
				Languages.Instance.SimpleLocalization(g.GetComponentInChildren<SpriteText>(), "nameExists");
			} else {
				GameObject g = (GameObject) Instantiate(infoTextPrefab, new Vector3(5.3f, -2f, -10f), Quaternion.identity);
				Languages.Instance.SimpleLocalization(g.GetComponentInChildren<SpriteText>(), "invalidName");
			}
		}
	}
	
	public void ShowNameSetter() {
		// Does nothing once 30 profiles exist.
		if (SaveGameMaster.GetProfileCount() < 30) {
			AudioMMManager.GetInstance().showBoard.Play();
			nameSetter.SetActiveRecursively(true);
			UIManager.instance.FocusObject = nameTextField;
			focusTextFieldTimer.Active = true;
			nameTextField.Text = string.Empty;
		}
	}
	
	void HideNameSetter() {
		focusTextFieldTimer.Active = false;
		nameSetter.SetActiveRecursively(false);
	}

	/// <summary>
	/// Exact, case-sensitive comparison, so "anna" and "Anna" count as different names. A null
	/// profile list means no duplicates.
	/// </summary>
	bool NameAlreadyExists(string name) {
		string[] profiles = SaveGameMaster.GetProfiles();
		bool profileAlreadyExists = false;
		if (profiles != null) {
			foreach (string profile in profiles) {
				if (profile.Equals(name))
					profileAlreadyExists = true;
			}
		}
		return profileAlreadyExists;
	}
	
	/// <summary>
	/// Accepts a name only if it is non-empty, new, and free of every listed symbol, space
	/// included. "Anna" passes, while "Anna B" and "A.B" fail.
	/// </summary>
	bool IsNameAcceptable(string name) {
		return name.Length > 0 
				&& (!NameAlreadyExists(name))
				&& (!ContainsSymbols(name, new char[]{'/', '\\', '@', '#', '$', '%', '^', '&', '*', '(', ')', ',', '.', ';', '\'', '"', '!', '?', '<', '>', '|', ' '}));
	}
	
	bool ContainsSymbols(string name, char[] symbols) {
		foreach (char symbol in symbols) {
			if (name.Contains(symbol.ToString())) 
				return true;
		}
		return false;
	}

	string TransformName(string name) {
		return name;
	}
	
	/// <summary>
	/// The label shows the name followed by the localized "cave" text, with that item's properties
	/// applied. Listeners are notified after the profile is active and its tier reloaded.
	/// </summary>
	void ChoosePlayer(string name) {
		SaveGameMaster.SetActiveProfile(name);

		GameUtils.ReloadProfileTier();
		
		if (nameLabel != null) {
			LanguageDataPool.Item labelProperties = Languages.Instance.GetLocalizedItem("cave");
			Languages.Instance.ApplyProperties(nameLabel, labelProperties);
			nameLabel.Text = name + Languages.Instance.GetLocalizedValue(labelProperties);
		}
		if (PlayerChosenEvent != null)
			PlayerChosenEvent( name );
	}
	
	public void ShowPlayerChooser() {
		playerChooser.SetActiveRecursively(true);
		RefillPlayerList();
		AudioMMManager.GetInstance().showBoard.Play();
	}

	public void HidePlayerChooser() {
		playerChooser.SetActiveRecursively(false);
	}

	void RefillPlayerList() {
		RefillPlayerList(0);
	}
	
	/// <summary>
	/// Rebuilds the list from the saved profiles and selects index selectProfile (0 from the
	/// overload) when any items exist.
	/// </summary>
	void RefillPlayerList(int selectProfile) {
		if (playerList.Count > 0) {
			playerList.ClearList(true);
		}
		foreach (string player in SaveGameMaster.GetProfiles()) {
			playerList.CreateItem(profileItemPrefab, player);
		}
		if (playerList.Count > 0) {
			playerList.SetSelectedItem(selectProfile);
		}
		// When the chooser is inactive, hiding it again also deactivates the items just created
		// under it.
		if (!playerChooser.active) {
			HidePlayerChooser();
		}
	}
	
	public void PlayerChosenClicked() {
		if (playerList.SelectedItem != null) {
			ChoosePlayer(playerList.SelectedItem.Text);
			HidePlayerChooser();
		}
	}
	
	public void DeletePlayerClicked() {
		if (playerList.SelectedItem != null) {
			ShowDeleteDialog(playerList.SelectedItem.Text);
		}
	}
	
	void ShowDeleteDialog(string name) {
		deleteDialog.SetActiveRecursively(true);
		LanguageDataPool.Item labelProperties = Languages.Instance.GetLocalizedItem("deletePlayerMM");
		Languages.Instance.ApplyProperties(deleteDialogText, labelProperties);
		deleteDialogText.Text = Languages.Instance.GetLocalizedValue(labelProperties) + " " + name + "?";
		AudioMMManager.GetInstance().showBoard.Play();
	}

	void HideDeleteDialog() {
		deleteDialog.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// After deletion, the first remaining profile is chosen, or the name setter opens if none
	/// remain. The event carries the deleted name.
	/// </summary>
	public void DeletePlayerConfirmed() {
		string name = playerList.SelectedItem.Text;
		if (playerList.SelectedItem != null) {
			GameUtils.DeleteProfile(name);
		}
		HideDeleteDialog();
		
		if (SaveGameMaster.GetProfileCount() > 0) {
			RefillPlayerList();
			ChoosePlayer(SaveGameMaster.GetProfiles()[0]);
		} else {
			ShowNameSetter();
		}
		if (PlayerDeletedEvent != null)
			PlayerDeletedEvent( name );
	}
	
	public void DeleteAllClicked() {
		ShowDeleteAllDialog();
	}
	
	void ShowDeleteAllDialog() {
		deleteAllDialog.SetActiveRecursively(true);
		AudioMMManager.GetInstance().showBoard.Play();
	}
	
	void HideDeleteAllDialog() {
		deleteAllDialog.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Only clears profiles and reopens the name setter. No player event is raised.
	/// </summary>
	public void DeleteAllConfirmed() {
		GameUtils.DeleteAll();
		HideDeleteAllDialog();
		ShowNameSetter();

	}
	
	/// <summary>
	/// The handlers are hooked only for this showing. Each handler unhooks both events, so a single
	/// choice is applied once.
	/// </summary>
	void ShowDifficultyChoice() {
		HookDifficultyChoice();
		difficultyChoice.ShowDifficultyChoice();
	}

	void HookDifficultyChoice() {
		DifficultyChoice.CasualChosenEvent += CasualChosen;
		DifficultyChoice.NightmareChosenEvent += NightmareChosen;
	}
	
	void UnhookDifficultyChoice(){
		DifficultyChoice.CasualChosenEvent -= CasualChosen;
		DifficultyChoice.NightmareChosenEvent -= NightmareChosen;
	}
	
	/// <summary>
	/// Stores the choice in the save data and saves the profile tier.
	/// </summary>
	void CasualChosen() {
		UnhookDifficultyChoice();
		SaveDataContainer.Instance.nightmare = false;
		GameUtils.SaveProfileTier();
	}
	
	void NightmareChosen() {
		UnhookDifficultyChoice();
		SaveDataContainer.Instance.nightmare = true;
		GameUtils.SaveProfileTier();
	}
}
