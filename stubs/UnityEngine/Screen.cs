// Engine stand-in (not the real engine): a fixed 1920 x 1080 screen and the cursor flags.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
		public static bool showCursor = true;
		public static bool lockCursor;
	}
}
