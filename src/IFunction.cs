/// <summary>
/// Maps an integer input to a float output.
/// </summary>
public interface IFunction{
	float GetValue(int input);
}
