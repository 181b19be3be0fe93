/// <summary>
/// Reacts to essence being taken or lost, with a flag that marks the last one.
/// </summary>
public interface IHeroEssenceStrategy{
	void EssenceTaken();
	void EssenceLost(bool lastOne);
}
