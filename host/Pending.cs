// Levels whose jobs are not built yet: each says so when loaded.
using UnityEngine;

public static partial class Levels
{
	static void NotBuilt() { Debug.Log("Level " + Application.loadedLevelName + " is not built yet."); }
	static void CockpitTest() { NotBuilt(); }
}
