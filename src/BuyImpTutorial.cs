/// <summary>
/// Arrow tutorial for buying an imp, started in stages. If the gnome is not yet enabled, it waits
/// for the imp reward, then for the next quest briefing, then brings in the imp panel and shows
/// itself. While hooked, it disables the night GUI, unfreezes the buy button and advances on
/// entering edit mode.
/// </summary>
public class BuyImpTutorial : ArrowTutorial
{
	public AbstractReward impReward;
	public UIPanelManager panelManager;
	public UIPanelBase panelWithImp;
	public TabButton impBuyButton;

	void Start()
	{
		if(!Managers.Player.GnomeEnabled)
		{
			impReward.RewardDone += ImpRewarded;
		}
	}
	
	void ImpRewarded()
	{
		// Each stage unsubscribes itself before arming the next, so the chain runs only once.
		impReward.RewardDone -= ImpRewarded;
		
		Managers.Objects.QuestManager.QuestBriefingDone += BriefingDone;
	}

	void BriefingDone(int i)
	{
		Managers.Objects.QuestManager.QuestBriefingDone -= BriefingDone;
		
		panelManager.BringIn(panelWithImp);
		Show();
	}

	protected override void HookMe()
	{
		Managers.Gui.DisableNightGUI();
		impBuyButton.Unfreeze();
		Managers.Objects.EditManager.EditModeEntered += MoveNext;
	}
	
	protected override void UnHookMe()
	{
		Managers.Objects.EditManager.EditModeEntered -= MoveNext;
	    Managers.Gui.EnableNightGUI();
	}
}
