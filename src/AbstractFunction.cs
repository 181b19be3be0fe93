/*
 * Abstract Unity component that maps an integer input to a float value.
 */
using UnityEngine;

public abstract class AbstractFunction : MonoBehaviour, IFunction {
	
	public abstract float GetValue(int input);
	
}
