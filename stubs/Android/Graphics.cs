// Stand-in for Android's bitmap decoding and GL upload: decode and upload nothing.
namespace Android.Graphics
{
	using Android.Content.Res;

	public class Bitmap
	{
		public void Recycle() { }
	}

	public static class BitmapFactory
	{
		public static Bitmap DecodeResource(Resources res, int id) { return new Bitmap(); }
	}
}

namespace Android.Opengl
{
	using Android.Graphics;

	public static class GLUtils
	{
		public static void TexImage2D(int target, int level, Bitmap bitmap, int border) { }
	}
}
