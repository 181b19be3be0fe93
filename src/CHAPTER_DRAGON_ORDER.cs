/// <summary>
/// Three ordinal positions, FIRST to THIRD, with underlying values 0 to 2.
/// </summary>
public enum CHAPTER_DRAGON_ORDER{
	FIRST,
	SECOND,
	THIRD
}
