/*
 * Drives edit mode with simulated clicks, key presses, mouse positions and trigger messages, then
 * checks where objects end up and how the edit buttons behave. NewGame wires both edit buttons to
 * EditButton's OnClick. Overlap stands in for the physics engine, and Chest takes the first cave
 * chest.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Edit mode (EditButton, EditManager, EditSwapScript, PositionEditableScript, FollowCursor,
	/// EditHidingPanelScript).</summary>
	public class EditModeTests
	{
		/// <summary>A new game whose edit buttons call EditButton, and whose chest shows a marker where it can't be placed.</summary>
		private static Cave NewGame()
		{
			// The delegate changes the cave's managers and the chest prefab, so every chest built
			// from that prefab carries the CantPlace marker prefab.
			return Cave.NewGame(delegate(Cave cave)
			{
				GUIManager gui = cave.ManagersObject.GetComponent<GUIManager>();
				foreach (UIButton button in new UIButton[] { gui.editButton, gui.editXButton })
				{
					button.scriptWithMethodToInvoke = button.gameObject.AddComponent<EditButton>();
					button.methodToInvoke = "OnClick";
				}
				cave.ManagersObject.GetComponent<PrefabManager>().chestPrefab.GetComponent<PositionEditableScript>().cantPlacePrefab =
					Host.NewPrefab("CantPlace");
			});
		}

		/// <summary>The physics' part: the two objects' triggers start (or stop) overlapping.</summary>
		private static void Overlap(Component a, Component b, bool enter = true)
		{
			string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
			// Each side gets the message with the other's collider, as a real overlap would notify
			// both.
			a.SendMessage(message, b.collider);
			b.SendMessage(message, a.collider);
		}

		private static GameObject Chest()
		{
			return Managers.Objects.ChestManager.GetAllCaveChests()[0];
		}

		[Fact]
		public void APickedObjectFollowsTheGridIsDroppedOnlyWhereFreeAndCancelPutsItBack()
		{
			NewGame();
			GameObject chest = Chest();
			FoodRack rack = Managers.Objects.Racks.GetComponentInChildren<FoodRack>();
			EZHost.Click(Managers.Gui.editButton);
			World.Run(0.5f);
			Assert.True(Managers.Objects.EditManager.InEditMode);
			Assert.Same(Managers.Objects.CaveNight.transform, chest.transform.parent);

			// The first click picks the chest up, and it snaps to whole units: the mouse at 3.2,
			// 1.4 puts it at 3, 1.
			Host.Click(chest);
			Host.MousePosition = new Vector3(3.2f, 1.4f, 0);
			World.Run(0.1f);
			Assert.Equal(new Vector3(3f, 1f, 0f), chest.transform.position);
			Overlap(chest.transform, rack);
			// A click while the chest overlaps the rack does not drop it, so it keeps following to
			// -2, 0 and shows the CantPlace marker.
			Host.Click(chest);
			Host.MousePosition = new Vector3(-2.1f, 0.4f, 0);
			World.Run(0.1f);
			Assert.Equal(new Vector3(-2f, 0f, 0f), chest.transform.position);
			Assert.NotNull(chest.transform.Find("CantPlace(Clone)"));
			Overlap(chest.transform, rack, false);
			World.Run(0.1f);
			Assert.Null(chest.transform.Find("CantPlace(Clone)"));
			// Once the overlap is gone, this click drops the chest at -2, 0, so moving the mouse
			// to 5, 5 leaves it there.
			Host.Click(chest);
			Host.MousePosition = new Vector3(5f, 5f, 0);
			World.Run(0.1f);
			Assert.Equal(new Vector3(-2f, 0f, 0f), chest.transform.position);

			Host.Click(chest);
			World.Run(0.1f);
			Assert.Equal(new Vector3(5f, 5f, 0f), chest.transform.position);
			// Escape cancels the move in progress: the chest goes back to its last drop point, -2,
			// 0, not to 5, 5, and returns under the chest holder.
			Host.PressKey("escape");
			World.Run(0.5f);
			Assert.Equal(new Vector3(-2f, 0f, 0f), chest.transform.position);
			Assert.False(Managers.Objects.EditManager.InEditMode);
			Assert.Same(Managers.Objects.ChestManager.Chests.transform, chest.transform.parent);
			Assert.True(Managers.Gui.editButton.gameObject.active);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void TheButtonsSlideAwayCancelWaitsForTheSlideOnlyOneObjectMovesAndTheDragonLiesInItsNest()
		{
			Cave c = NewGame();
			GameObject chest = Chest();
			GameObject rack = Managers.Objects.Racks.GetComponentInChildren<FoodRack>().gameObject;
			Host.Click(chest);
			World.Run(0.1f);
			Assert.False(chest.GetComponent<FollowCursor>().enabled);
			c.StartDay();
			NestScript nest = Managers.Objects.DragonManager.GetAllNests()[0];
			GameObject dragon = Cave.Hatch(nest);
			EZHost.Click(c.StartNightButton.GetComponent<UIButton>());
			World.Run(1f);

			EZHost.Click(Managers.Gui.editButton);
			// While the buttons slide, the X button is shown but disabled, and Escape pressed now
			// is not acted on: edit mode is still on 0.1 s later.
			Assert.False(Managers.Gui.editButton.gameObject.active);
			Assert.True(Managers.Gui.editXButton.gameObject.active);
			Assert.False(Managers.Gui.editXButton.controlIsEnabled);
			Host.PressKey("escape");
			World.Run(0.1f);
			Assert.True(Managers.Objects.EditManager.InEditMode);
			World.Run(0.3f);
			Assert.True(Managers.Gui.editXButton.controlIsEnabled);
			Assert.Same(nest.transform, dragon.transform.parent);
			Assert.Equal(nest.NestPoint.position, dragon.transform.position);

			Vector3 home = chest.transform.position;
			Host.Click(chest);
			// Only one object moves at a time: with the chest held, a click on the rack leaves the
			// rack's FollowCursor off.
			Host.Click(rack);
			Host.MousePosition = new Vector3(7f, 2f, 0);
			World.Run(0.1f);
			Assert.Equal(new Vector3(7f, 2f, 0f), chest.transform.position);
			Assert.False(rack.GetComponent<FollowCursor>().enabled);

			// The X button cancels like Escape: after the 0.3 s slide the chest is back home and
			// the dragon is under the nest's parent again.
			EZHost.Click(Managers.Gui.editXButton);
			World.Run(0.3f);
			Assert.False(Managers.Objects.EditManager.InEditMode);
			Assert.True(Managers.Gui.editButton.gameObject.active);
			Assert.False(Managers.Gui.editXButton.gameObject.active);
			Assert.True(Managers.Gui.editButton.controlIsEnabled);
			Assert.Same(nest.transform.parent, dragon.transform.parent);
			Assert.Equal(home, chest.transform.position);
			Assert.Empty(Host.Errors);
		}
	}
}
