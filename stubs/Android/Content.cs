// Stand-in for Android's Context and its assets: Open reads the Assets folder beside the program.
using System;
using System.IO;

namespace Android.Content
{
	using Android.Content.Res;

	public class Context
	{
		public AssetManager Assets { get; } = new AssetManager();
		public Resources Resources { get; } = new Resources();
	}

	public class Intent { }
}

namespace Android.Content.Res
{
	public class AssetManager
	{
		public Stream Open(string name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, "Assets", name);
			if (!File.Exists(path))
				throw new FileNotFoundException("asset not found: " + name, path);
			return new FileStream(path, FileMode.Open, FileAccess.Read);
		}
	}

	public class Resources { }
}
