/// <summary>
/// Turns a float or int base value into a value for a given difficulty.
/// </summary>
public interface IDifficultyFunction{
    float GetValue(float baseValue, float difficulty);
    int GetValue(int baseValue, float difficulty);
}
