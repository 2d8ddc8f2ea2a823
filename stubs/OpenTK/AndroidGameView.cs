// Stand-in for OpenTK's AndroidGameView (the device's GL surface and frame loop); stubs/Host drives it.
using System;
using System.Drawing;

namespace OpenTK
{
	public class FrameEventArgs : EventArgs
	{
		public FrameEventArgs(double time) { Time = time; }

		public double Time { get; }
	}
}

namespace OpenTK.Platform.Android
{
	using global::Android.Content;
	using global::Android.Views;

	public class AndroidGameView : View
	{
		private bool m_running;
		private bool m_paused;

		public AndroidGameView(Context context) : base(context) { }

		public Size Size { get; private set; }
		public int Width { get { return Size.Width; } }
		public int Height { get { return Size.Height; } }

		protected virtual void OnLoad(EventArgs e) { }
		protected virtual void OnRenderFrame(FrameEventArgs e) { }

		/// <summary>
		/// Unlike OpenTK, Run starts no frame loop and returns at once; frames come only from
		/// RunFrame calls.
		/// </summary>
		public void Run() { m_running = true; }
		public void SwapBuffers() { }
		public virtual void Pause() { m_paused = true; }
		public virtual void Resume() { m_paused = false; }

		// Host side: what the device does to the surface.
		public void CreateSurface(int width, int height)
		{
			Size = new Size(width, height);
			OnLoad(EventArgs.Empty);
		}

		public void RunFrame(double seconds)
		{
			if (!m_running || m_paused)
				return;
			OnRenderFrame(new FrameEventArgs(seconds));
		}
	}
}
