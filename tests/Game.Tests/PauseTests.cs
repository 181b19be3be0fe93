/*
 * Builds a new cave game with a tuned escape menu and checks pausing through the escape key, the
 * back and resume buttons, and bare Pauser objects. NewGame shortens the menu's slide and sets its
 * slowed time scale so timings can be asserted, and PauseEvents records each GamePauseEvent value
 * in order. The Pauser tests build their own scene with a manual trigger and a time-scale action,
 * and set Paused directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The pause (EscapeMenuScript, backButton, backScript, Pauser).</summary>
	public class PauseTests
	{
		/// <summary>A new game whose escape menu slides down from y 10 in half a second and slows time to 0.2.</summary>
		private static Cave NewGame(System.Action<Cave> more = null)
		{
			return Cave.NewGame(delegate(Cave cave)
			{
				TransitionScript slide = cave.EscapeMenu.GetComponent<TransitionScript>();
				// Both the start of the show and the end of the hide are at y 10, so the menu
				// moves between there and its local origin.
				slide.startPositionShow = slide.endPositionHide = new Vector3(0, 10, 0);
				slide.timeShow = slide.timeHide = 0.5f;
				cave.EscapeMenu.GetComponent<ChangeTimeScaleAction>().changedValue = 0.2f;
				if (more != null)
				{
					more(cave);
				}
			});
		}

		private static List<bool> PauseEvents(Cave c)
		{
			List<bool> events = new List<bool>();
			// The list's Add method is the handler, so every pause event's value is appended in
			// order.
			c.EscapeMenu.GamePauseEvent += events.Add;
			return events;
		}

		private static void Escape(float seconds)
		{
			Host.PressKey("escape");
			World.Run(seconds);
		}

		[Fact]
		public void CancelOpensTheMenuSlowsTimeAndRaisesThePauseEventAndAgainClosesIt()
		{
			Cave c = NewGame();
			List<bool> events = PauseEvents(c);

			Escape(0.9f);
			Assert.True(c.EscapeMenu.GetComponent<TransitionScript>().IsShown);
			Assert.Equal(Vector3.zero, c.EscapeMenu.transform.localPosition);
			Assert.Equal(c.EscapeMenu.caveBlockerSize, c.EscapeMenu.caveBlocker.size);
			Assert.Equal(new[] { true }, events);
			// Time is not slowed yet after 0.9 s; 0.3 s later it is on its way down, and after 3
			// more seconds it sits at 0.2.
			Assert.Equal(1f, Time.timeScale);
			World.Run(0.3f);
			Assert.InRange(Time.timeScale, 0.2f, 0.99f);
			World.Run(3f);
			Assert.Equal(0.2f, Time.timeScale, 3);

			Escape(0.1f);
			Assert.False(c.EscapeMenu.GetComponent<TransitionScript>().IsShown);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(new[] { true, false }, events);
			// Closing the menu shrinks the blocker to 0.01 on each axis.
			Assert.Equal(new Vector3(0.01f, 0.01f, 0.01f), c.EscapeMenu.caveBlocker.size);
			Assert.Empty(Host.Errors);
		}

		[Fact]
		public void AMenuClosedWithinASecondNeverSlowsTimeAndTheBackButtonsLeaveEditModeAndHideByDay()
		{
			UIButton back = null, resume = null;
			Cave c = NewGame(delegate(Cave cave)
			{
				back = Button<backButton>(cave.Gui.transform, "BackButton");
				// The 2×1×1 collider size is what starting the day shrinks and starting the night
				// restores.
				back.gameObject.GetComponent<BoxCollider>().size = new Vector3(2, 1, 1);
				Cave.Clips(back.gameObject, 5f, "backButtonHide", "backButtonShow");
				resume = Button<backScript>(cave.EscapeMenu.transform, "Resume");
			});
			List<bool> events = PauseEvents(c);
			Escape(0.5f);
			// The menu is closed 0.5 s after opening, so time never slows, although both events
			// fire.
			Escape(1.5f);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(new[] { true, false }, events);

			// Back leaves edit mode and opens the escape menu.
			Managers.Objects.EditManager.EnterEditMode();
			EZHost.Click(back);
			Assert.False(Managers.Objects.EditManager.InEditMode);
			Assert.True(c.EscapeMenu.GetComponent<TransitionScript>().IsShown);
			EZHost.Click(resume);
			Assert.False(c.EscapeMenu.GetComponent<TransitionScript>().IsShown);

			c.StartDay();
			Assert.Equal(new Vector3(0.01f, 0.01f, 0.01f), back.GetComponent<BoxCollider>().size);
			Assert.True(back.animation.IsPlaying("backButtonHide"));
			EZHost.Click(c.StartNightButton.GetComponent<UIButton>());
			World.Run(0.1f);
			Assert.Equal(new Vector3(2, 1, 1), back.GetComponent<BoxCollider>().size);
			Assert.True(back.animation.IsPlaying("backButtonShow"));
			Assert.Empty(Host.Errors);
		}

		private static UIButton Button<T>(Transform parent, string name) where T : MonoBehaviour
		{
			GameObject go = Cave.Child(parent, name);
			go.AddComponent<BoxCollider>();
			UIButton button = go.AddComponent<UIButton>();
			button.scriptWithMethodToInvoke = go.AddComponent<T>();
			button.methodToInvoke = "OnClick";
			return button;
		}

		/// <summary>A pauser whose trigger stops time, at once or gradually.</summary>
		private static Pauser NewPauser(bool gradually)
		{
			World.Fresh();
			Pauser pauser = null;
			Host.LoadScene(delegate
			{
				GameObject go = new GameObject("Pauser");
				go.AddComponent<ManualTrigger>();
				go.AddComponent<ChangeTimeScaleAction>().changeGradually = gradually;
				pauser = go.AddComponent<Pauser>();
			});
			Host.Step(0.02f);
			return pauser;
		}

		[Fact]
		public void APauserSendsItsTriggerOnlyWhenItsStateChanges()
		{
			Pauser pauser = NewPauser(false);
			// Setting the same value again sends no trigger: a manually set 0.5 survives a second
			// Paused = true and, later, a second Paused = false.
			pauser.Paused = true;
			Assert.Equal(0f, Time.timeScale);
			Time.timeScale = 0.5f;
			pauser.Paused = true;
			Assert.Equal(0.5f, Time.timeScale);
			pauser.Paused = false;
			Assert.Equal(1f, Time.timeScale);
			Assert.False(pauser.Paused);
			Time.timeScale = 0.5f;
			pauser.Paused = false;
			Assert.Equal(0.5f, Time.timeScale);
		}

		[Fact]
		public void AGradualPauseStopsTimeAndItsEndBringsTimeBack()
		{
			Pauser pauser = NewPauser(true);
			pauser.Paused = true;
			// A gradual change needs time: 1.5 s after pausing the scale reaches 0, and 1.5 s
			// after unpausing it is back at 1.
			World.Run(1.5f);
			Assert.Equal(0f, Time.timeScale);
			pauser.Paused = false;
			World.Run(1.5f);
			Assert.Equal(1f, Time.timeScale);
		}
	}
}
