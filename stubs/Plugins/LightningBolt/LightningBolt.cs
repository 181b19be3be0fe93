// Stands in for the LightningBolt effect script. It only draws a bolt to its target, so here it keeps what it is
// given: the target, the number of zigs, and whether it was started.
using UnityEngine;

public class LightningBolt : MonoBehaviour
{
	public Transform target;
	public int zigs = 100;
	public bool emitting;

	public void StartEmit()
	{
		emitting = true;
	}
}
