/*
 * Static helpers that save and load chapter slots through SaveGameMaster for the active profile,
 * wipe stored preferences, delete a profile's keys, and reload or save the profile-level data and
 * achievements.
 */
using UnityEngine;

public class GameUtils {
	
	public static readonly float VIEW_SCALE_MODIFIER = 1.0f;
	public static readonly bool PARTICLES_ON = true;
	
	public static void SaveGameChapter(int chapterIndex){
		// The save name is cave_ followed by the chapter index, e.g. cave_3 for chapter 3.
		SaveGameMaster.instance.Save(SaveGameMaster.GetActiveProfile(), chapterIndex, "cave_" + chapterIndex);
	}
	
	/// <summary>
	/// Fixed-index wrappers for chapters 1–4, 101 and 102 follow; each passes its number through
	/// unchanged.
	/// </summary>
	public static void SaveGameChapter1(){
		SaveGameChapter(1);
	}

	public static void SaveGameChapter2(){
		SaveGameChapter(2);
	}
	
	public static void SaveGameChapter3(){
		SaveGameChapter(3);
	}
	
	public static void SaveGameChapter4(){
		SaveGameChapter(4);
	}
	
	public static void SaveGameChapter101(){
		SaveGameChapter(101);
	}
	
	public static void SaveGameChapter102(){
		SaveGameChapter(102);
	}
	
	public static void LoadGameChapter(int chapterIndex){
		SaveGameMaster.instance.Load(SaveGameMaster.GetActiveProfile(), chapterIndex);
	}
	
	public static void LoadGameChapter1(){
		LoadGameChapter(1);
	}

	public static void LoadGameChapter2(){
		LoadGameChapter(2);
	}
	
	public static void LoadGameChapter3(){
		LoadGameChapter(3);
	}
	
	public static void LoadGameChapter4(){
		LoadGameChapter(4);
	}
	
	public static void LoadGameChapter101(){
		LoadGameChapter(101);
	}
	
	public static void LoadGameChapter102(){
		LoadGameChapter(102);
	}
	
	public static void DeleteAll(){
		// Clears every PlayerPrefs key for all profiles, not only the active one.
		PlayerPrefs.DeleteAll();
	}
	
	
	public static void DeleteProfile(string profileName){
		SaveGameMaster.DeleteProfile(profileName, 102);
		// After SaveGameMaster's deletion, keys are also removed directly by name pattern.
		MyDelete(profileName);
	}
	
	/*
	 * Métodos para resolver problemas no delete
	 */
	private static void MyDelete(string profileName)
	{
		DeleteSaveDataContainer(profileName);
		DeleteMore(profileName);
	}
	
	private static void DeleteSaveDataContainer(string profileName)
	{
		// Only container index 0 is covered, with 70 slots that each have a p key and an f key, so
		// 140 deletions per profile.
		for(int i = 0; i < 1; i++)
		{
			for(int j = 0; j < 70; j++)
			{
				string p = profileName + ".SaveDataContainer." + i + ".p" + j;
				string f = profileName + ".SaveDataContainer." + i + ".f" + j;
				PlayerPrefs.DeleteKey(p);
				PlayerPrefs.DeleteKey(f);
			}
		}
	}
	
	private static void DeleteMore(string profileName)
	{
		// Covers 5 by 70 entries, each deleting an ID key plus 25 f keys and 25 p keys, so 5 × 70
		// × 51 = 17,850 deletions.
		for(int i = 0; i < 5; i++)
		{
			for(int j = 0; j < 70; j++)
			{
				string id = profileName + "." + i + "." + j + ".ID";
				PlayerPrefs.DeleteKey(id);
				for(int k = 0; k < 25; k++)
				{
					string f = profileName + "." + i + "." + j + ".0.f" + k;
					string p = profileName + "." + i + "." + j + ".0.p" + k;
					PlayerPrefs.DeleteKey(f);
					PlayerPrefs.DeleteKey(p);
				}
			}
		}
	}
	
	public static void ReloadProfileTier(){
		// The container is cleared before loading so that stale entries don't survive; tier index
		// 0 is loaded with no name.
		SaveDataContainer.Instance.Clear();
		GameDataSaver gdf = SaveDataContainer.Instance.GetComponent<GameDataSaver>();
		gdf.Load(SaveGameMaster.GetActiveProfile(), 0, string.Empty);
		
		AchievementManager.GetInstance().Clear();
		gdf = AchievementManager.GetInstance().GetComponent<GameDataSaver>();
		gdf.Load(SaveGameMaster.GetActiveProfile(), 0, string.Empty);
	}
	
	public static void SaveProfileTier(){
		GameDataSaver gdf = SaveDataContainer.Instance.GetComponent<GameDataSaver>();
		gdf.Save(SaveGameMaster.GetActiveProfile(), 0, string.Empty);
		
		gdf = AchievementManager.GetInstance().GetComponent<GameDataSaver>();
		gdf.Save(SaveGameMaster.GetActiveProfile(), 0, string.Empty);
	}


}
