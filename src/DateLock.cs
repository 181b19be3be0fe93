using UnityEngine;

/// <summary>
/// Quits the game at start when today falls outside the inclusive first to last date range.
/// </summary>
public class DateLock : MonoBehaviour {
	
	public int firstDay;
	public int firstMonth;
	public int firstYear;
	
	public int lastDay;
	public int lastMonth;
	public int lastYear;
	
	// Use this for initialization
	void Start () {
		if(!IsDateValid()){
			Lock();
			return;
		}
	}
	
	private bool IsDateValid(){
		// Both bounds are inclusive: a current date equal to the first or last date is valid.
		return !NowIsSoon() && !NowIsLate();
	}
	
	/*
	 * Check if dates is over the specified last date
	 */
	private bool NowIsLate(){
		// Uses local time, so the boundary day follows the machine's clock and time zone.
		System.DateTime myDate = System.DateTime.Now;
		int day = myDate.Day;
		int month = myDate.Month;
		int year = myDate.Year;
		
		// Compared field by field, year then month then day, to avoid building a DateTime from
		// possibly invalid inspector values.
		if(year > lastYear){
			return true;
		}
		
		if(year == lastYear){
			if(month > lastMonth){
				return true;
			}
			
			if(month == lastMonth && day > lastDay){
				return true;
			}
		}
		
		// Not late
		return false;
	}
	
	/*
	 * Check if dates is before the specified first day
	 */
	private bool NowIsSoon(){
		System.DateTime myDate = System.DateTime.Now;
		int day = myDate.Day;
		int month = myDate.Month;
		int year = myDate.Year;
		
		if(year < firstYear){
			return true;
		}
		
		if(year == firstYear){
			if(month < firstMonth){
				return true;
			}
			
			if(month == firstMonth && day < firstDay){
				return true;
			}
		}
		
		// Not soon
		return false;
	}
	
	private void Lock(){
		//Script to lock the game
		Debug.Log("Quitting");
		Application.Quit();
	}

}
