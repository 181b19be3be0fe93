/*
 * Adds only a name field to the AbstractTrigger base class.
 */
using UnityEngine;

public class ManualTrigger : AbstractTrigger {
	public string triggerName = string.Empty;
}
