using UnityEngine;

/// <summary>
/// An abstract quest generator.
/// </summary>
public abstract class AbstractQuestGenerator : MonoBehaviour, IQuestGenerator {


    private int actualQuestIndex;

    /// <summary>
    /// The index of the current quest (starting with zero).
    /// </summary>
	public int ActualQuestIndex 
    {
        get
        {
            return actualQuestIndex;
        }
        set
        {
            actualQuestIndex = value;
        }
    }


    /// <summary>
    /// Generates a new quest.
    /// </summary>
    public AbstractQuest GenerateQuest()
    {
        // Incremented before the routine runs, so the routine already sees the index of the quest
        // it builds.
        ActualQuestIndex++;
        return GenerateQuestRoutine();
    }

    /// <summary>
    /// Generates a new quest if sepecific algorithm is implemented.
    /// </summary>
    /// <returns>The next new quest.</returns>
    protected abstract AbstractQuest GenerateQuestRoutine();


	protected AbstractQuestGenerator () 
    {
        // Starts at -1 so the first GenerateQuest call makes it 0, matching the zero-based index.
        actualQuestIndex = -1;
	}
}
