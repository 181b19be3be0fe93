/*
 * Builds the main menu scene in code, with each static property pointing at the same component as
 * the inspector field it mirrors, so a host and the game work on one object. Build creates the
 * global managers first, then the audio and the cursor, then the difficulty boards, the player
 * chooser, the menu and the bonus question. Node makes a named object, optionally under a parent,
 * and Add and Button attach components to such nodes. Every Button reads the audio field for its
 * click sound, so BuildAudio has to run before the first button is made. InfoTexts reads back the
 * text objects that the game puts up.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MainMenuExample
{
	/// <summary>The main menu's scene as the engine loads it: the game's own classes on their objects, their inspector
	/// fields wired as the scene wires them, blank placeholders for art (an object with the components the code looks
	/// up, a silent clip). Load builds it; the properties are what a host clicks, types into and reads.</summary>
	public static class MainMenuScene
	{
		// The name setter (open while no profile exists) and the player chooser with its dialogs.
		public static GameObject NameSetter { get; private set; }
		public static UITextField NameField { get; private set; }
		public static UIButton CommitNameButton { get; private set; }
		public static GameObject PlayerChooser { get; private set; }
		public static UIScrollList PlayerList { get; private set; }
		public static UIButton PlayersButton { get; private set; }
		public static UIButton ChooseButton { get; private set; }
		public static UIButton NewPlayerButton { get; private set; }
		public static UIButton DeleteButton { get; private set; }
		public static UIButton DeleteAllButton { get; private set; }
		public static SpriteText NameLabel { get; private set; }
		public static GameObject DeleteDialog { get; private set; }
		public static SpriteText DeleteDialogText { get; private set; }
		public static UIButton DeleteYesButton { get; private set; }
		public static GameObject DeleteAllDialog { get; private set; }
		public static UIButton DeleteAllYesButton { get; private set; }

		// The difficulty boards.
		public static GameObject DifficultyView { get; private set; }
		public static UIButton CasualButton { get; private set; }
		public static UIButton NightmareButton { get; private set; }
		public static GameObject NightmareLock { get; private set; }
		public static GameObject ConfirmationView { get; private set; }
		public static UIButton ConfirmCasualButton { get; private set; }
		public static UIButton ConfirmNightmareButton { get; private set; }

		// The menu itself and the bonus modes' question.
		public static UIButton PlayAdventureButton { get; private set; }
		public static UIButton Mode1Button { get; private set; }
		public static UIButton Mode2Button { get; private set; }
		public static PackedSprite Lock1 { get; private set; }
		public static PackedSprite Lock2 { get; private set; }
		public static UIButton LoadButton { get; private set; }
		public static GameObject BonusQuestionView { get; private set; }
		public static UIButton ContinueButton { get; private set; }
		public static UIButton ReplayButton { get; private set; }
		public static UIButton CancelButton { get; private set; }

		/// <summary>
		/// Set by BuildAudio and read by every Button call; if it were still null, the first button
		/// would throw a NullReferenceException.
		/// </summary>
		private static AudioMMManager audio;

		/// <summary>Builds the scene (Awake and OnEnable run once it is all there; Start at the next frame).</summary>
		public static void Load()
		{
			// Build is passed as a method group, so the scene's objects are created inside
			// Host.LoadScene and not here.
			Host.LoadScene(Build);
		}

		/// <summary>The scene's objects, for Host.LoadScene or Host.RegisterScene.</summary>
		public static void Build()
		{
			new GameObject("SaveGameManager").AddComponent<SaveGameManager>();
			// These two objects also get a GameDataSaver, through Saved, while the plain managers
			// around them get only their own script.
			Saved<SaveDataContainer>("SaveDataContainer");
			Saved<AchievementManager>("AchievementManager");
			new GameObject("MiscLoader").AddComponent<MiscLoader>();
			new GameObject("Languages").AddComponent<Languages>();
			new GameObject("Settings").AddComponent<Settings>();
			new GameObject("UIManager").AddComponent<UIManager>();
			// Must come before the first Button call, because Button reads audio.click.
			BuildAudio();
			BuildCursor();

			GameObject chooserObject = new GameObject("PlayerChooserManager");
			PlayerChooserManager chooser = chooserObject.AddComponent<PlayerChooserManager>();
			// Built before the player chooser, because BuildPlayerChooser stores the returned
			// DifficultyChoice in chooser.difficultyChoice.
			DifficultyChoice difficulty = BuildDifficulty();
			BuildPlayerChooser(chooser, difficulty);

			GameObject menu = new GameObject("MainMenu");
			StartButton start = menu.AddComponent<StartButton>();
			MMManager manager = menu.AddComponent<MMManager>();
			// The menu's MMManager gets the same chooser instance that the Players button calls.
			manager.playerChooserManager = chooser;
			// The three play buttons call StartButton methods, looked up by the method name given
			// as a string.
			PlayAdventureButton = Button("PlayAdventure", menu, start, "PlayAdventure");
			Mode1Button = manager.mode1Button = Button("Mode1", menu, start, "PlayMode1");
			Mode2Button = manager.mode2Button = Button("Mode2", menu, start, "PlayMode2");
			// The locks are bare PackedSprite objects under the menu, shared by the property and
			// MMManager's field.
			Lock1 = manager.lock1 = Add<PackedSprite>("Lock1", menu);
			Lock2 = manager.lock2 = Add<PackedSprite>("Lock2", menu);
			// The LoadButton script and its UIButton sit on one object, so the overload that takes
			// a GameObject is used.
			LoadButton load = Add<LoadButton>("Load", menu);
			LoadButton = Button(load.gameObject, load, "OnClick");
			PlayersButton = Button("Players", menu, chooser, "ShowPlayerChooser");

			// A null parent makes the question a root object, separate from the menu.
			BonusModesQuestion question = Add<BonusModesQuestion>("BonusModesQuestion", null);
			start.bonusQuestion = question;
			// The question's view is a child of the question's own object, so another "View" node
			// elsewhere is a different object.
			BonusQuestionView = question.view = Node("View", question.gameObject);
			ContinueButton = Button("Continue", question.view, question, "ContinueButtonClicked");
			ReplayButton = Button("Replay", question.view, question, "ReplayButtonClicked");
			CancelButton = Button("Cancel", question.view, question, "CancelButtonClicked");
		}

		/// <summary>The texts of the info texts that the game has put up (a refused name's reason), oldest first.</summary>
		public static string[] InfoTexts()
		{
			List<string> texts = new List<string>();
			// With no info text in the scene, the loop does not run and an empty array is
			// returned.
			foreach (InfoTextScript info in Object.FindObjectsOfType(typeof(InfoTextScript)))
			{
				// Assumes each info text has a SpriteText on itself or a child; the info text
				// prefab built below gets one on its "Text" child.
				texts.Add(info.GetComponentInChildren<SpriteText>().Text);
			}
			return texts.ToArray();
		}

		private static void BuildAudio()
		{
			// All eight sources are children of this one object.
			audio = new GameObject("AudioMMManager").AddComponent<AudioMMManager>();
			GameObject go = audio.gameObject;
			audio.click = Add<AudioSource>("Click", go);
			audio.hover = Add<AudioSource>("Hover", go);
			audio.deny = Add<AudioSource>("Deny", go);
			audio.showBoard = Add<AudioSource>("ShowBoard", go);
			audio.fire = Add<AudioSource>("Fire", go);
			audio.wind = Add<AudioSource>("Wind", go);
			audio.dragonSmoke = Add<AudioSource>("DragonSmoke", go);
			audio.Music = Add<AudioSource>("Music", go);
			// Only the click and showBoard sources get clips; the other sources are left without a
			// clip.
			audio.click.clip = new AudioClip("click", 0.2f);
			audio.showBoard.clip = new AudioClip("showBoard", 0.5f);
			// The music list holds a single clip.
			audio.musics = new AudioClip[] { new AudioClip("music", 120f) };
		}

		private static void BuildCursor()
		{
			CursorManager cursor = new GameObject("CursorManager").AddComponent<CursorManager>();
			cursor.gameObject.AddComponent<CursorInitializer>();
			cursor.cursorHandler = Node("CursorHandler", cursor.gameObject);
			// The cursor prefabs are bare objects from Host.NewPrefab, with no components of their
			// own.
			cursor.defaultCursorPrefab = Host.NewPrefab("DefaultCursor");
			cursor.sellCursorPrefab = Host.NewPrefab("SellCursor");
			cursor.moveCursorPrefab = Host.NewPrefab("MoveCursor");
		}

		private static void BuildPlayerChooser(PlayerChooserManager chooser, DifficultyChoice difficulty)
		{
			GameObject go = chooser.gameObject;
			chooser.difficultyChoice = difficulty;

			// The name setter node is stored both in the property and in the chooser's field, so
			// reading NameSetter.active shows whether the chooser has opened it.
			NameSetter = chooser.nameSetter = Node("NameSetter", go);
			NameField = chooser.nameTextField = Add<UITextField>("NameField", NameSetter);
			CommitNameButton commit = Add<CommitNameButton>("OK", NameSetter);
			// The commit button reads the same text field that the chooser holds.
			commit.nameTextField = NameField;
			CommitNameButton = Button(commit.gameObject, commit, "OnClick");

			PlayerChooser = chooser.playerChooser = Node("PlayerChooser", go);
			PlayerList = chooser.playerList = Add<UIScrollList>("PlayerList", PlayerChooser);
			chooser.profileItemPrefab = Host.NewPrefab("ProfileItem");
			// Each profile row made from this prefab carries a UIListItem.
			chooser.profileItemPrefab.AddComponent<UIListItem>();
			ChooseButton = Button("Choose", PlayerChooser, chooser, "PlayerChosenClicked");
			NewPlayerButton = Button("New", PlayerChooser, chooser, "ShowNameSetter");
			DeleteButton = Button("Delete", PlayerChooser, chooser, "DeletePlayerClicked");
			DeleteAllButton = Button("DeleteAll", PlayerChooser, chooser, "DeleteAllClicked");
			// The Close button is wired to the chooser, but no property keeps it, so a host cannot
			// click it through this class.
			Button("Close", PlayerChooser, chooser, "HidePlayerChooser");
			NameLabel = chooser.nameLabel = Add<SpriteText>("NameLabel", go);

			DeleteDialog = chooser.deleteDialog = Node("DeleteDialog", go);
			DeleteDialogText = chooser.deleteDialogText = Add<SpriteText>("Text", DeleteDialog);
			DeleteYesButton = Button("Yes", DeleteDialog, chooser, "DeletePlayerConfirmed");
			// Like Close, the No buttons of both dialogs are wired but not exposed.
			Button("No", DeleteDialog, chooser, "HideDeleteDialog");

			DeleteAllDialog = chooser.deleteAllDialog = Node("DeleteAllDialog", go);
			// The delete-all dialog has only buttons; it has no text field like the delete
			// dialog's.
			DeleteAllYesButton = Button("Yes", DeleteAllDialog, chooser, "DeleteAllConfirmed");
			Button("No", DeleteAllDialog, chooser, "HideDeleteAllDialog");

			chooser.infoTextPrefab = Host.NewPrefab("InfoText");
			chooser.infoTextPrefab.AddComponent<InfoTextScript>();
			// The info text prefab's SpriteText sits on a "Text" child that also gets a
			// MeshRenderer; InfoTexts finds its text through GetComponentInChildren.
			Add<SpriteText>("Text", chooser.infoTextPrefab).gameObject.AddComponent<MeshRenderer>();
		}

		private static DifficultyChoice BuildDifficulty()
		{
			DifficultyChoice choice = Add<DifficultyChoice>("DifficultyChoice", null);
			DifficultyView = choice.view = Node("View", choice.gameObject);
			CasualButton = Button("Casual", DifficultyView, choice, "CasualButtonClicked");
			NightmareButton = choice.nightmareButton = Button("Nightmare", DifficultyView, choice, "NightmareButtonClicked");
			// The lock is kept as its GameObject, not as the PackedSprite, to match the type of
			// the chooser's field.
			NightmareLock = choice.nightmareLockImage = Add<PackedSprite>("NightmareLock", DifficultyView).gameObject;

			DifficultyConfirmation confirmation = Add<DifficultyConfirmation>("DifficultyConfirmation", null);
			choice.difficultyConfirmation = confirmation;
			// The confirmation is a second root object with its own view, and DifficultyChoice
			// reaches it through its difficultyConfirmation field.
			ConfirmationView = confirmation.view = Node("View", confirmation.gameObject);
			ConfirmCasualButton = Button("Casual", ConfirmationView, confirmation, "CasualButtonClicked");
			ConfirmNightmareButton = Button("Nightmare", ConfirmationView, confirmation, "NightmareButtonClicked");
			return choice;
		}

		/// <summary>An object whose values the profile tier saves (its GameDataSaver).</summary>
		private static void Saved<T>(string name) where T : MonoBehaviour
		{
			GameObject go = new GameObject(name);
			go.AddComponent<T>();
			go.AddComponent<GameDataSaver>();
		}

		private static GameObject Node(string name, GameObject parent)
		{
			GameObject go = new GameObject(name);
			// Without a parent, the object stays at the scene's root.
			if (parent != null) go.transform.parent = parent.transform;
			return go;
		}

		private static T Add<T>(string name, GameObject parent) where T : Component
		{
			// The node is always made here, so every Add creates a new object; it never reuses an
			// existing one.
			return Node(name, parent).AddComponent<T>();
		}

		/// <summary>An EZ GUI button that calls the method on the script when clicked, with the menu's click sound.</summary>
		private static UIButton Button(string name, GameObject parent, MonoBehaviour script, string method)
		{
			return Button(Node(name, parent), script, method);
		}

		private static UIButton Button(GameObject go, MonoBehaviour script, string method)
		{
			UIButton button = go.AddComponent<UIButton>();
			// The script and method name are stored here and only looked up when the button is
			// clicked, so a misspelled name would not fail at build time.
			button.scriptWithMethodToInvoke = script;
			button.methodToInvoke = method;
			// All buttons share the one click AudioSource made in BuildAudio.
			button.soundOnClick = audio.click;
			return button;
		}
	}
}
