using UnityEngine;
using System;

/// <summary>
/// Set of icons for products that have the same type and different levels.
/// </summary>
[Serializable]
public class Icons
{
    /// <summary>
    /// Icons that represent the different product levels.
    /// </summary>
    public GameObject[] lvlIcons;
}
