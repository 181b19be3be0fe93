/// <summary>
/// Four product levels, LVL_0 to LVL_3, marked serializable.
/// </summary>
[System.Serializable]
public enum PRODUCT_LVL
{  
    LVL_0,
    LVL_1,
    LVL_2,
    LVL_3
}
