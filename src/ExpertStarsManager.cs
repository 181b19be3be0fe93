/*
 * Tracks whether the running quest is finished within its expert day limit, showing a gold
 * countdown or a silver label and keeping the per-cave count of earned expert stars. Quest start
 * sets an expiry day; each day start checks it and switches to silver once it has passed, and each
 * night start refreshes the countdown. A quest finished while still gold adds one saved star. The
 * public expertFailed and expertExpireDay are the saved copies: the save manager calls
 * SaveExpertStars before saving, and Restore copies them back into the working values. Changes are
 * broadcast as named events to the listed PlayMaker FSMs.
 */
using UnityEngine;
using System.Collections;

public class ExpertStarsManager : MonoBehaviour
{
    private static ExpertStarsManager instance = null;

    public GameObject expertStarPositionRight;
    public GameObject expertStarPositionLeft;

    public GameObject goldExpertLabel;
    public GameObject silverExpertLabel;

    public GameObject goldLabelText;
    public GameObject goldLabelTextReversed;
    public GameObject silverLabelText;
    public GameObject starsSummary;

    public PlayMakerFSM[] fsms;

    /// <summary>
    /// Written from expertFailedValue only just before a save; gameplay uses the private value.
    /// </summary>
    [HideInInspector]
    public bool expertFailed = false;
    private bool expertFailedValue = false;

    [HideInInspector]
    public int expertExpireDay = 0;
    private int expertExpireDayValue = 0;

    private SpriteText goldText;
    private SpriteText goldTextReversed;

	public bool useExpertStars = true;

    public string newQuestEvent = "NEW_QUEST_EVENT";
    public string expertFailedEvent = "EXPERT_FAILED_EVENT";
    public string expertAccomplishedEvent = "EXPERT_ACCOMPLISHED_EVENT";

    private SpriteText starsSummaryText;

    public static ExpertStarsManager Instance
    {
        get 
        {
            if( instance == null )
            {
				instance = FindObjectOfType( typeof( ExpertStarsManager ) ) as ExpertStarsManager;
				if( instance == null )
				{
					Debug.LogError( "No ExpertStarsManager found!" );
				}
            }
            return instance;
        }
    }

    private void Start()
    {
        goldText = goldLabelText.GetComponent<SpriteText>();
        goldTextReversed = goldLabelTextReversed.GetComponent<SpriteText>();
        starsSummaryText = starsSummary.GetComponentInChildren<SpriteText>();

		// With expert stars off, no quest or day handlers are subscribed and the label stays
		// silver.
		if( useExpertStars )
		{
			ShowStarsSummary();

            ShowGold();

			RefreshStarsSummary();

			Managers.Objects.QuestManager.QuestStarted += QuestStarted;
			Managers.Objects.QuestManager.QuestFinished += QuestFinished;

			Managers.Objects.CaveGameManager.DayStarted += DayStarted;
			Managers.Objects.CaveGameManager.NightStarted += NightStarted;

            SaveGameManager.instance.CallBeforeSave( SaveExpertStars );
		}
		else
		{
			HideStarsSummary();

            ShowSilver();

            // The failed event is sent 0.1 seconds later rather than directly from Start.
            StartCoroutine( SendFailCoroutine() );
		}
    }

    private IEnumerator SendFailCoroutine()
    {
        yield return new WaitForSeconds( 0.1f );

        SendFsmEvent( expertFailedEvent );
    }

    private void SaveExpertStars()
    {
        expertFailed = expertFailedValue;
        expertExpireDay = expertExpireDayValue;
    }

    /// <summary>
    /// Skipped when expert stars are off; a failed save re-sends the failed event so the FSMs match
    /// the loaded state.
    /// </summary>
    public void Restore()
    {
        if( !useExpertStars )
        {
            return;
        }

        expertFailedValue = expertFailed;
        expertExpireDayValue = expertExpireDay;

        if( expertFailedValue )
        {
            ShowSilver();
            SendFsmEvent( expertFailedEvent );
        }
        else
        {
            ShowGold();
        }

        RefreshStarsSummary();
    }

    private void QuestStarted( AbstractQuest quest )
    {
        // Example: a quest started on day 5 with daysForExpert 3 expires on day 9; daysLeft is
        // then 4 and the -1 offset shows 3.
        expertExpireDayValue = Managers.Gui.clock.dayCounter.Day + quest.daysForExpert + 1;
        expertFailedValue = false;

        ShowGold();
        RefreshGoldStarText( -1 );

        SendFsmEvent( newQuestEvent );
    }

    /// <summary>
    /// Gold stays while the expiry day is ahead; on day 9 in the example daysLeft is 0 and the
    /// quest fails. The failed event is sent only on the switch from gold to silver.
    /// </summary>
    private void DayStarted()
    {
        int daysLeft = expertExpireDayValue - Managers.Gui.clock.dayCounter.Day;
        
        if( daysLeft > 0 )
        {
            expertFailedValue = false;
            ShowGold();
        }
        else
        {
            if( !expertFailedValue ) 
            {
                SendFsmEvent( expertFailedEvent );
            }
            expertFailedValue = true;
            ShowSilver();
        }
    }

    /// <summary>
    /// Night shows one less than the day count, e.g. on day 6 of the example 3 days left show as 2.
    /// </summary>
    private void NightStarted()
    {
        if( !expertFailedValue )
        {
            RefreshGoldStarText( -1 );
        }
    }

    /// <summary>
    /// Stars are added only while still gold, e.g. a saved count of 2 for this cave becomes 3.
    /// </summary>
    private void QuestFinished( AbstractQuest quest )
    {
        if( expertFailedValue )
        {
            return;
        }

        int starsCount = SaveDataContainer.Instance.ExpertStarsCave( Managers.Objects.CaveGameManager.thisCaveIndex );
        starsCount++;

        SaveDataContainer.Instance.SetExpertStarsCave( Managers.Objects.CaveGameManager.thisCaveIndex, starsCount );

        SendFsmEvent( expertAccomplishedEvent );
    }

    private void HideStarsSummary()
    {
        ShowStarsSummary( false );
    }

    private void ShowStarsSummary()
    {
        ShowStarsSummary( true );
    }

    private void ShowStarsSummary( bool show )
    {
        starsSummary.SetActiveRecursively( show );
    }

    private void ShowGoldExpertLabel()
    {
        ShowGoldExpertLabel( true );
    }

    private void ShowSilverExpertLabel()
    {
        ShowGoldExpertLabel( false );
    }

    private void ShowGoldExpertLabel( bool showGold )
    {
        goldExpertLabel.SetActiveRecursively( showGold );
        silverExpertLabel.SetActiveRecursively( !showGold );
    }

    private void ShowGoldExpertText()
    {
        ShowGoldExpertText( true );
    }

    private void ShowSilverExpertText()
    {
        ShowGoldExpertText( false );
    }

    /// <summary>
    /// The hidden flags of the language items decide which gold text shows, along with its star
    /// position: right for normal, left for reversed. Silver text shows whenever gold is off.
    /// </summary>
    private void ShowGoldExpertText( bool showGold )
    {
        LanguageDataPool.Item normalItem = Languages.Instance.GetLocalizedItem( "expertDays" );
        LanguageDataPool.Item reversedItem = Languages.Instance.GetLocalizedItem( "expertDaysReversed" );
        bool showNormal = !normalItem.hidden;
        bool showReversed = !reversedItem.hidden;

        goldLabelText.SetActiveRecursively( showGold && showNormal );
        goldLabelTextReversed.SetActiveRecursively( showGold && showReversed );
        silverLabelText.SetActiveRecursively( !showGold );
        expertStarPositionRight.SetActiveRecursively( showGold && showNormal );
        expertStarPositionLeft.SetActiveRecursively( showGold && showReversed );
    }

    private void ShowGold()
    {
        ShowGoldExpertLabel();
        ShowGoldExpertText();

        RefreshGoldStarText( 0 );
    }

    private void ShowSilver()
    {
        ShowSilverExpertLabel();
        ShowSilverExpertText();
    }

    /// <summary>
    /// Does nothing once failed. The shown number is daysLeft plus offset; exactly 1 picks the
    /// singular wording and a negative number leaves the text blank. The normal text puts the
    /// number first and the reversed text puts it last.
    /// </summary>
    private void RefreshGoldStarText( int offset )
    {
        if( expertFailedValue )
        {
            return;
        }

        int daysLeft = expertExpireDayValue - Managers.Gui.clock.dayCounter.Day;

        LanguageDataPool.Item item = daysLeft + offset == 1 ? Languages.Instance.GetLocalizedItem( "expertDays_singular" ) : Languages.Instance.GetLocalizedItem( "expertDays" );
        Languages.Instance.ApplyProperties( goldText, item );
        string value = Languages.Instance.GetLocalizedValue( item );
        if( daysLeft + offset >= 0 )
        {
            goldText.Text = ( daysLeft + offset ) + " " + value;
        }
        else
        {
            goldText.Text = string.Empty;
        }

		item = daysLeft + offset == 1 ? Languages.Instance.GetLocalizedItem( "expertDaysReversed_singular" ) : Languages.Instance.GetLocalizedItem( "expertDaysReversed" );
        Languages.Instance.ApplyProperties( goldTextReversed, item );
        value = Languages.Instance.GetLocalizedValue( item );
        if( daysLeft + offset >= 0 )
        {
            goldTextReversed.Text = value + " " + ( daysLeft + offset );
        }
        else
        {
            goldTextReversed.Text = string.Empty;
        }
    }

    private void RefreshStarsSummary()
    {
		int starsCount = SaveDataContainer.Instance.ExpertStarsCave( Managers.Objects.CaveGameManager.thisCaveIndex );
		// The total is the number of quests, so 2 stars with 5 quests reads 2/5.
		int totalStars = Managers.Objects.QuestManager.quests.Length;

        starsSummaryText.Text = starsCount + "/" + totalStars;
    }

    private void SendFsmEvent( string eventName )
    {
        foreach( PlayMakerFSM fsm in fsms )
        {
			fsm.Fsm.Event( eventName );
        }
    }
}
