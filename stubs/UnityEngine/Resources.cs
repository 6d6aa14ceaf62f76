// Engine stand-in (not the real engine): the Resources folder, filled by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Register(string path, Object asset) { assets[path] = asset; }
		public static Object Load(string path)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) ? asset : null;
		}
	}
}
