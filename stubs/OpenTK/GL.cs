// Stand-in for the OpenGL ES 1.1 driver (a renderer): draws nothing; GenTextures hands out distinct ids.
using System.Threading;

namespace OpenTK.Graphics.ES11
{
	public enum All
	{
		Lines = 0x0001,
		Triangles = 0x0004,
		TriangleStrip = 0x0005,
		SrcAlpha = 0x0302,
		OneMinusSrcAlpha = 0x0303,
		DepthTest = 0x0B71,
		Blend = 0x0BE2,
		Texture2D = 0x0DE1,
		Float = 0x1406,
		Modelview = 0x1700,
		Projection = 0x1701,
		Linear = 0x2601,
		TextureMagFilter = 0x2800,
		TextureMinFilter = 0x2801,
		TextureWrapS = 0x2802,
		TextureWrapT = 0x2803,
		ColorBufferBit = 0x4000,
		VertexArray = 0x8074,
		TextureCoordArray = 0x8078,
		ClampToEdge = 0x812F,
	}

	public static class GL
	{
		private static int s_lastTexture;

		/// <summary>
		/// Names come from one counter for the whole process, start at 1 and are never reused,
		/// whereas GL hands out names per context.
		/// </summary>
		public static void GenTextures(int n, int[] textures)
		{
			for (int i = 0; i < n; i++)
				textures[i] = Interlocked.Increment(ref s_lastTexture);
		}

		public static void BindTexture(All target, int texture) { }
		public static void TexParameterx(All target, All pname, int param) { }
		public static void Enable(All cap) { }
		public static void Disable(All cap) { }
		public static void EnableClientState(All array) { }
		public static void VertexPointer<T>(int size, All type, int stride, T[] pointer) { }
		public static void TexCoordPointer<T>(int size, All type, int stride, T[] pointer) { }
		public static void DrawArrays(All mode, int first, int count) { }
		public static void Color4(float red, float green, float blue, float alpha) { }
		public static void LineWidth(float width) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void Rotate(float angle, float x, float y, float z) { }
		public static void Scale(float x, float y, float z) { }
		public static void Translate(float x, float y, float z) { }
		public static void Viewport(int x, int y, int width, int height) { }
		public static void MatrixMode(All mode) { }
		public static void LoadIdentity() { }
		public static void Orthof(float left, float right, float bottom, float top, float zNear, float zFar) { }
		public static void BlendFunc(All sfactor, All dfactor) { }
		public static void ClearColor(float red, float green, float blue, float alpha) { }
		public static void Clear(int mask) { }
	}
}
