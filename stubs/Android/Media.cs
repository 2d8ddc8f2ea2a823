// Stand-in for Android's MediaPlayer (a device): plays nothing.
namespace Android.Media
{
	using Android.Content;

	public class MediaPlayer
	{
		public static MediaPlayer Create(Context context, int resid) { return new MediaPlayer(); }

		public void SeekTo(int msec) { }

		public void Start() { }
	}
}
