// Stand-in for the Android device: starts MainActivity, then runs a script of frames, touches and lifecycle steps.
using System;
using System.Globalization;
using System.IO;
using Android.Views;
using OpenTK.Platform.Android;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

			TextReader script = (args.Length == 0 || args[0] == "-") ? Console.In : new StreamReader(args[0]);

			var act = new WormTD.MainActivity();
			act.PerformCreate(null);
			act.PerformResume();
			bool paused = false;
			var view = (AndroidGameView)act.ContentView;
			view.CreateSurface(854, 480);

			string line;
			while ((line = script.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				Console.WriteLine("> " + line);
				string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				int n = 0;
				float x = 0, y = 0;
				bool ok = w[0] == "frames" ? w.Length == 2 && int.TryParse(w[1], out n)
					: w[0] == "tap" || w[0] == "down" || w[0] == "move" || w[0] == "up"
						? w.Length == 3 && float.TryParse(w[1], out x) && float.TryParse(w[2], out y)
						: w.Length == 1;
				switch (ok ? w[0] : "")
				{
				case "frames":
					for (int i = 0; i < n; i++)
						view.RunFrame(1.0 / 30);
					break;
				// A tap is a Down and an Up at the same point with no frame run between them.
				case "tap":
					Touch(view, MotionEventActions.Down, x, y);
					Touch(view, MotionEventActions.Up, x, y);
					break;
				case "down": Touch(view, MotionEventActions.Down, x, y); break;
				case "move": Touch(view, MotionEventActions.Move, x, y); break;
				case "up": Touch(view, MotionEventActions.Up, x, y); break;
				case "back": act.OnBackPressed(); break;
				case "pause": act.PerformPause(); paused = true; break;
				case "resume": act.PerformResume(); paused = false; break;
				default:
					Console.Error.WriteLine("error: unknown command or bad arguments: " + line);
					return 2;
				}
				if (act.IsFinishing)
				{
					Console.WriteLine("activity finished");
					break;
				}
			}

			if (!paused)
				act.PerformPause();
			act.PerformDestroy();
			return 0;
		}

		private static void Touch(AndroidGameView view, MotionEventActions action, float x, float y)
		{
			view.OnTouchEvent(MotionEvent.Obtain(0, 0, action, x, y, 0));
		}
	}
}
