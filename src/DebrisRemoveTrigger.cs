/*
 * Adds no behaviour of its own beyond the AbstractTrigger base class.
 */
using UnityEngine;

public class DebrisRemoveTrigger : AbstractTrigger {
}
