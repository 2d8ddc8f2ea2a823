using System;
using Android.Views;

using OpenTK;
using OpenTK.Graphics.ES11;
using OpenTK.Platform.Android;

namespace WormTD
{
	/// <summary>
	/// The game's GL view. Once the GL context is ready it builds the texture and screen managers;
	/// every frame it updates and draws the active screen, and it hands touches, back and pause on
	/// to the ScreenManager in the game's 854x480 units.
	/// </summary>
	public class GLMain : AndroidGameView
	{
		protected MainActivity m_activity;
		protected Profile m_profile;
		protected TextureManager m_texMgr;
		protected ScreenManager m_scrMgr;

		public GLMain(MainActivity context, Profile profile) : base(context)
		{
			m_activity = context;
			m_profile = profile;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// 854x480 with y pointing down, textured quads from client arrays, alpha blending.
			GL.Viewport(0, 0, Width, Height);
			GL.MatrixMode(All.Projection);
			GL.LoadIdentity();
			GL.Orthof(0, Common.WIDTH, Common.HEIGHT, 0, -1, 1);
			GL.MatrixMode(All.Modelview);
			GL.LoadIdentity();
			GL.Disable(All.DepthTest);
			GL.Enable(All.Texture2D);
			GL.EnableClientState(All.VertexArray);
			GL.EnableClientState(All.TextureCoordArray);
			GL.Enable(All.Blend);
			GL.BlendFunc(All.SrcAlpha, All.OneMinusSrcAlpha);
			GL.ClearColor(0, 0, 0, 1);

			m_texMgr = new TextureManager(m_activity);
			m_scrMgr = new ScreenManager(m_activity, m_texMgr, m_profile);
			m_scrMgr.LoadLogo(m_activity, m_texMgr);

			Run();
		}

		protected override void OnRenderFrame(FrameEventArgs e)
		{
			base.OnRenderFrame(e);

			float timeLapsed = (float)e.Time;
			GL.Clear((int)All.ColorBufferBit);
			// Game speed 0 is normal speed; each step above it runs the level once more as fast.
			m_scrMgr.Update(timeLapsed * (m_profile.GameSpeed + 1));
			m_scrMgr.Draw(timeLapsed);
			// blinks the cursor of the name entry
			m_profile.Update(timeLapsed);

			SwapBuffers();
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			if (m_scrMgr == null)
			{
				return true;
			}

			float x = e.GetX() * Common.WIDTH / Width;
			float y = e.GetY() * Common.HEIGHT / Height;

			switch (m_scrMgr.OnTouchEvent(x, y, e))
			{
				case Common.BTN_EFCT_EXIT_GAME:
					m_activity.Finish();
					break;
				case Common.BTN_EFCT_PAUSED:
					m_scrMgr.Pause();
					break;
			}
			return true;
		}

		public bool OnBackPressed()
		{
			if (m_scrMgr == null)
			{
				return true;
			}
			return m_scrMgr.OnBackPressed();
		}

		public override void Pause()
		{
			// Leaving the app in a level opens the pause form there.
			if (m_scrMgr != null)
			{
				m_scrMgr.Pause();
			}
			base.Pause();
		}
	}
}
