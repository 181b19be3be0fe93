/// <summary>
/// Twelve product categories, used for artifact type restrictions and per-type price addends.
/// </summary>
public enum PRODUCT_TYPE
{  
    BOTTLE,
    COMB,
    STAFF,
    BRACELET,
    BOOTS,
    LAMP,
    NECKLACE,
    JEWEL_BOX,
    GLASSES,
    HORN,
    BROCHURE,
    SHIELD
}
