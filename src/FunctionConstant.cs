/*
 * Function that ignores its input and returns the configured constant.
 */
using UnityEngine;

public class FunctionConstant : AbstractFunction {

	public float constant = 0f;
	
	public override float GetValue(int input){
		return constant;
	}
	
}
