// Stand-in for Android's views, window and touch events (stubs/Host makes the touches).
namespace Android.Views
{
	using Android.Content;

	public class View
	{
		public View(Context context) { }

		public virtual bool OnTouchEvent(MotionEvent e) { return false; }
	}

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
	}

	public class MotionEvent
	{
		private readonly MotionEventActions m_action;
		private readonly float m_x;
		private readonly float m_y;

		private MotionEvent(MotionEventActions action, float x, float y)
		{
			m_action = action;
			m_x = x;
			m_y = y;
		}

		/// <summary>
		/// downTime, eventTime and metaState are dropped, so the event keeps only its action and
		/// position, unlike Android's MotionEvent, which also reports its times.
		/// </summary>
		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
		{
			return new MotionEvent(action, x, y);
		}

		public MotionEventActions ActionMasked { get { return m_action; } }

		public float GetX() { return m_x; }
		public float GetY() { return m_y; }
	}

	[System.Flags]
	public enum WindowManagerFlags
	{
		Fullscreen = 1024,
	}

	public enum WindowFeatures
	{
		NoTitle = 1,
	}

	public class Window
	{
		public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { }
	}
}
