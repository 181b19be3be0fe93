using UnityEngine;

/// <summary>
/// An abstract reminder is about showing messages to the player to invite him performing zall kinds of actions.
/// </summary>
public abstract class AbstractReminder : MonoBehaviour {
}
