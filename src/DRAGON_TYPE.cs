/// <summary>
/// Twelve dragon types, in three families of four numbered variants each.
/// </summary>
public enum DRAGON_TYPE{
	DRAKE_1,
	DRAKE_2,
	DRAKE_3,
	DRAKE_4,
	ONYX_1,
	ONYX_2,
	ONYX_3,
	ONYX_4,
	HYDRA_1,
	HYDRA_2,
	HYDRA_3,
	HYDRA_4
}
