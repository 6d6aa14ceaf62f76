// Engine stand-in (not the real engine): levels, quitting and screenshots (a blank image: the renderer is not rebuilt).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void LoadLevel(int index) { Engine.pendingLevel = Engine.LevelName(index); }
		public static void Quit() { Engine.quitRequested = true; }

		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNgAAAAAgABSK+kcQAAAABJRU5ErkJggg=="));
			Debug.Log("Screenshot written: " + filename);
		}
	}
}
