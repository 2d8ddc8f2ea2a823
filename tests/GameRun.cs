using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Android.Views;
using OpenTK.Platform.Android;
using WormTD;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WormTD.Tests
{
	/// <summary>
	/// Starts MainActivity as the device and stubs/Host do, with the save file in a fresh
	/// folder, and plays frames, touches and keys on it.
	/// </summary>
	public class GameRun : IDisposable
	{
		public readonly string Home;
		public MainActivity Activity;
		public AndroidGameView View;

		public GameRun(string home = null)
		{
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Home = home ?? Path.Combine(Path.GetTempPath(), "wtd-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(Home, "Documents"));
			Environment.SetEnvironmentVariable("HOME", Home);
			Activity = new MainActivity();
			Activity.PerformCreate(null);
			Activity.PerformResume();
			View = (AndroidGameView)Activity.ContentView;
			View.CreateSurface(854, 480);
		}

		/// <summary>Runs until the logo has loaded the rest and the main menu is up.</summary>
		public static GameRun AtMainMenu(string home = null)
		{
			GameRun run = new GameRun(home);
			run.Frames(30);
			return run;
		}

		public string SaveFile { get { return Path.Combine(Home, "Documents", "wtdDt.dat"); } }

		public void Frames(int n)
		{
			for (int i = 0; i < n; i++)
				View.RunFrame(1.0 / 30);
		}

		public void Touch(MotionEventActions action, float x, float y)
		{
			View.OnTouchEvent(MotionEvent.Obtain(0, 0, action, x, y, 0));
		}

		/// <summary>A tap, then frames enough for any transition it starts.</summary>
		public void Tap(float x, float y)
		{
			Touch(MotionEventActions.Down, x, y);
			Touch(MotionEventActions.Up, x, y);
			Frames(15);
		}

		public void Back()
		{
			Activity.OnBackPressed();
			Frames(15);
		}

		public static T Get<T>(object obj, string field)
		{
			for (Type t = obj.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null)
					return (T)f.GetValue(obj);
			}
			throw new MissingFieldException(obj.GetType().Name, field);
		}

		public Profile Profile { get { return Get<Profile>(Activity, "m_profile"); } }
		public ScreenManager Screens { get { return Get<ScreenManager>(View, "m_scrMgr"); } }
		public int ScreenIdx { get { return Get<int>(Screens, "m_activeIdx"); } }
		public Screen Screen { get { return Get<System.Collections.Generic.List<Screen>>(Screens, "m_screenList")[ScreenIdx]; } }
		/// <summary>Name of the innermost open form, or of the screen when none is open.</summary>
		public string ActiveName { get { return Screen.ActiveName; } }

		/// <summary>The innermost open form of the active screen, or the screen when none is open.</summary>
		public Screen Form
		{
			get
			{
				Screen s = Screen;
				while (s.ActiveIdx != -1)
					s = s.ScreenList[s.ActiveIdx];
				return s;
			}
		}

		/// <summary>The element of that name in the innermost open form.</summary>
		public Obraria Element(string name)
		{
			return Get<ObrariaManager>(Form, "m_imvMgr").GetObraria(name);
		}

		/// <summary>Taps the middle of each named element's click area in turn.</summary>
		public void TapOn(params string[] names)
		{
			foreach (string name in names)
			{
				Obraria e = Element(name);
				Assert.True(e != null, name);
				float[] a = Get<float[]>(e, "m_areaClick");
				Tap((a[0] + a[2]) / 2, (a[1] + a[3]) / 2);
			}
		}

		public void Dispose()
		{
			Activity.PerformPause();
			Activity.PerformDestroy();
		}
	}
}
