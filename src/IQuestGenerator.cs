/// <summary>
/// Produces an AbstractQuest whenever GenerateQuest is called.
/// </summary>
public interface IQuestGenerator{

	AbstractQuest GenerateQuest();
}
