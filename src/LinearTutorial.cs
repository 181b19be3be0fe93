using UnityEngine;

/// <summary>
/// A tutorial step shown through TutorialManager's queue, one step at a time. The step ends with
/// MoveNext, which lets the next queued step show.
/// </summary>
public abstract class LinearTutorial : AbstractTutorial
{
	private bool showing = false;

	/// <summary>
	/// Asks TutorialManager to show this step; a skipped tutorial shows nothing.
	/// </summary>
	public void Show()
	{
		if(!TutorialManager.GetInstance().Skipped)
		{
			TutorialManager.GetInstance().Enqueue(this);
		}
	}

	/// <summary>
	/// Called by TutorialManager when this step's turn comes. A step whose turn comes after the
	/// tutorial was skipped is dropped and passes the turn on.
	/// </summary>
	public void ShowQueued()
	{
		TutorialManager manager = TutorialManager.GetInstance();

		if(manager.Skipped)
		{
			manager.StartNextQueuedTutorial();
			return;
		}

		showing = true;
		manager.SkippedChanged += SkippedChanged;

		ShowMe();
	}

	protected virtual void ShowMe()
	{
	}

	protected virtual void Finish()
	{
	}

	/// <summary>
	/// Ends the showing step: Finish, then the next queued step shows. Calls while the step is not
	/// showing do nothing, so a second event cannot start two steps at once.
	/// </summary>
	protected void MoveNext()
	{
		if(!showing)
		{
			return;
		}

		showing = false;

		TutorialManager manager = TutorialManager.GetInstance();
		manager.SkippedChanged -= SkippedChanged;

		Finish();
		manager.StartNextQueuedTutorial();
	}

	private void SkippedChanged(bool skipped)
	{
		// Skipping the tutorial ends the step that is showing, the same way as finishing it.
		if(skipped)
		{
			MoveNext();
		}
	}
}
