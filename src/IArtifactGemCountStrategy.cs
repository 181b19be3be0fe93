/// <summary>
/// A source that supplies a gem count as an integer.
/// </summary>
public interface IArtifactGemCountStrategy{

	int GetGemCount();
}
