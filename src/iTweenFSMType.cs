/*
 * Eight tween kinds, from all through look, marked serializable.
 */
using UnityEngine;



[System.Serializable]
public enum iTweenFSMType
{
    all,
    move,
    rotate,
    scale,
    shake,
    position,
    value,
    look
}
