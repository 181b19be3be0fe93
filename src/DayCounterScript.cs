/*
 * Shows a day number in two localized word orders, plus the weekday name for that day, refreshed
 * whenever the Day property is set; the weekday keys can be changed in the inspector.
 */
using UnityEngine;

public class DayCounterScript : MonoBehaviour {

	public SpriteText dayCountText;
	public SpriteText dayCountTextReversed;
	public SpriteText dayNameText;
	
	private int day = 0;
	
	public string mondayKey = "mondayKey";
	public string tuesdayKey = "tuesdayKey";
	public string wednesdayKey = "wednesdayKey";
	public string thursdayKey = "thursdayKey";
	public string fridayKey = "fridayKey";
	public string saturdayKey = "saturdayKey";
	public string sundayKey = "sundayKey";
	
	public int Day {
		get {
			return day;
		}
		set {
			day = value;
			ShowDay(day);
		}
	}
	
	
	public void ShowDay(int day){
		LanguageDataPool.Item itemDay = Languages.Instance.GetLocalizedItem("day");
		Languages.Instance.ApplyProperties(dayCountText, itemDay);
		dayCountText.Text = Languages.Instance.GetLocalizedValue(itemDay) +" "+ day;

		LanguageDataPool.Item itemDayReversed = Languages.Instance.GetLocalizedItem("dayReversed");
		Languages.Instance.ApplyProperties(dayCountTextReversed, itemDayReversed);
		dayCountTextReversed.Text = day +" "+ Languages.Instance.GetLocalizedValue(itemDayReversed);
		
		Languages.Instance.SimpleLocalization(dayNameText, GetDayNameKey(day));
	}
	
	private string GetDayNameKey(int dayCount){
		// Day 1 maps to Monday and every multiple of 7 to Sunday, e.g. day 15 gives 1, Monday;
		// negative counts give negative remainders and fall through to the warning below.
		int mod = dayCount % 7;
		
		switch(mod){
		case 1: return mondayKey;
		case 2: return tuesdayKey;
		case 3: return wednesdayKey;
		case 4: return thursdayKey;
		case 5: return fridayKey;
		case 6: return saturdayKey;
		case 0: return sundayKey;
		}
		
		Debug.LogWarning("Unknown day");
		return mondayKey;
	}
	
	public bool IsSunday(){
		// Reads the stored day, not whatever value ShowDay was last called with directly.
		return Day % 7 == 0;
	}

}
