// Stand-in for Android's activity (the device starts it; stubs/Host drives its lifecycle), Bundle and storage folder.
using System;

namespace Android
{
	// Only needs to exist: a file names it in a using directive.
	internal static class NamespaceAndroid { }
}

namespace Android.Util
{
	// Only needs to exist: a file names it in a using directive.
	internal static class NamespaceUtil { }
}

namespace Android.Runtime
{
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute { }
}

namespace Android.Content.PM
{
	public enum ScreenOrientation
	{
		Reverse = 8,
	}

	[Flags]
	public enum ConfigChanges
	{
		Orientation = 128,
	}
}

namespace Android.OS
{
	public class Bundle { }

	public static class Environment
	{
		// The folder named by WTD_EXTERNAL_STORAGE, or the temp folder when it is unset.
		public static Java.IO.File ExternalStorageDirectory
		{
			get
			{
				string dir = System.Environment.GetEnvironmentVariable("WTD_EXTERNAL_STORAGE");
				return new Java.IO.File(string.IsNullOrEmpty(dir) ? System.IO.Path.GetTempPath() : dir);
			}
		}
	}
}

namespace Android.App
{
	using Android.Content;
	using Android.OS;
	using Android.Views;

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
		public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
	}

	public enum Result { }

	public class Activity : Context
	{
		public Window Window { get; } = new Window();
		public View ContentView { get; private set; }
		public bool IsFinishing { get; private set; }

		public bool RequestWindowFeature(WindowFeatures featureId) { return true; }

		public void SetContentView(View view) { ContentView = view; }

		public void Finish() { IsFinishing = true; }

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnPause() { }
		protected virtual void OnResume() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

		public virtual void OnBackPressed() { Finish(); }

		// Host side: what the device does to the activity.
		public void PerformCreate(Bundle b) { OnCreate(b); }
		public void PerformResume() { OnResume(); }
		public void PerformPause() { OnPause(); }
		public void PerformDestroy() { OnDestroy(); }
	}
}
