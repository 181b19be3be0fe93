/*
 * Linear function that starts at startValue and moves diff per input step, clamped between
 * startValue and endValue.
 */
using UnityEngine;

public class FunctionLimitedDiff : AbstractFunction {
	public float startValue = 0f;
	public float endValue = 0f;
	public float diff = 0f;
	
	public override float GetValue(int input){
		CheckDiff();
		float value = startValue + (input*diff);
		float limitLow;
		float limitHigh;
		if(startValue <= endValue){
			limitLow = startValue;
			limitHigh = endValue;
		}
		else{
			limitLow = endValue;
			limitHigh = startValue;
		}
		return Mathf.Clamp(value, limitLow, limitHigh);
	}
	
	/// <summary>
	/// Flips diff's sign so it points toward endValue, and stores the result. For example, start
	/// 10, end 0 and diff 2 become diff -2.
	/// </summary>
	private void CheckDiff(){
		if((startValue > endValue && diff > 0) || (startValue < endValue && diff < 0))
			diff = -diff;
	}
}
