// Stand-in for Unity's engine (UnityEngine.Resources, TextAsset): instead of the packed
// Resources folder, Load(path) reads <program folder>/Resources/<path>.json or .txt (the build
// copies src/Assets/Resources there) into a TextAsset; a missing file gives null.
using System;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string m_Text;

		internal TextAsset(string text)
		{
			m_Text = text;
		}

		public string text
		{
			get { return m_Text; }
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			foreach (string ext in new[] { ".json", ".txt" })
			{
				if (!File.Exists(basePath + ext)) continue;
				var asset = new TextAsset(File.ReadAllText(basePath + ext));
				asset.name = Path.GetFileName(path);
				return asset;
			}
			return null;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}
	}
}
