// Engine stand-in (not the real engine): game time, advanced by the player loop.
namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime = Engine.FrameTime;
		public static float timeScale = 1f;
		public static float timeSinceLevelLoad;
	}
}
