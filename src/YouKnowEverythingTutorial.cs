/*
 * Uses InfoTutorial's behavior unchanged, under its own component type.
 */
using UnityEngine;

public class YouKnowEverythingTutorial : InfoTutorial
{
}
