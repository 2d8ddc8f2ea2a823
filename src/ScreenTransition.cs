/*
 * Animates the switch between two Screens, either fading and zooming the destination in over a
 * darkened source or sliding both sideways. Activate sets the screens and picks effect and
 * duration; Draw is then called each frame until it returns false, calling the destination's
 * OnEnterScreen once when time runs out.
 */
using System;
using OpenTK.Graphics.ES11;

namespace WormTD
{
	public class ScreenTransition
	{
		protected float[] m_screenVertices = new float[8]{0f, 0f, Common.WIDTH, 0f, 0f, Common.HEIGHT, Common.WIDTH, Common.HEIGHT};
		protected float m_durationMax;
		protected float m_duration;
		protected Screen m_scrSrc;
		protected Screen m_scrDest;
		
		protected bool m_isForward;
		protected string[] m_effectVal;
		
		/// <summary>
		/// Starting at 0 makes Draw return false before any Activate; Activate overwrites the
		/// passed duration.
		/// </summary>
		public ScreenTransition(float duration)
		{
			m_duration		= 0;
			m_durationMax	= duration;
		}
		
		public void Activate(Screen scrSrc, Screen scrDest, bool isForward, string effectVal)
		{
			m_scrSrc	= scrSrc;
			m_scrDest	= scrDest;
			
			m_duration		= m_durationMax;
			
			m_isForward		= isForward;
			// One word selects zoom, two or more select slide; word 1 then picks the direction in
			// Draw.
			m_effectVal		= effectVal.Split(' ');
			
			if(m_effectVal.Length > 1)
				m_duration = m_durationMax = Common.SCR_TRANS_DUR_SLIDE;
			else
				m_duration = m_durationMax = Common.SCR_TRANS_DUR_ZOOM;
		}
		
		//It will return whether the transition is still running
		public bool Draw(float timeLapsed)
		{
			if(m_duration <= 0f)
				return false;
			
			m_duration -= timeLapsed;
			
			// delta is the share of time left, flipped to the share elapsed when forward: 0.2 left
			// of 0.5 gives 0.4, or 0.6 forward.
			float delta = m_duration / m_durationMax;
			if(m_isForward)
				delta = 1f - delta;
			
			//effectVal[0] => refer to in screenManager (type)
			if(m_effectVal.Length < 2)
				DrawZoomed(timeLapsed, delta);
			else
			switch(m_effectVal[1])
			{
			case "slideL":
				DrawSlided(timeLapsed, true, delta);
				break;
			case "slideR":
				DrawSlided(timeLapsed, false, delta);
				break;
			}
			
			// The destination is told it has been entered once the time runs out, on the final
			// drawn frame.
			if(m_duration <= 0f)
				m_scrDest.OnEnterScreen();

			return true;
		}
		
		/// <summary>
		/// At delta 0 the destination is drawn double size and transparent, at 1 normal size and
		/// opaque, scaled about the screen centre; Common.ALPHA and the GL colour are restored
		/// afterwards.
		/// </summary>
		protected void DrawZoomed(float timeLapsed, float delta)
		{
			//Curtain & draw screen 0
			m_scrSrc.DrawNormal(timeLapsed);
			
			//curtain
			GL.Disable(All.Texture2D);
			GL.VertexPointer(2, All.Float, 0, m_screenVertices);
			GL.Color4(0f, 0f, 0f, m_scrDest.CurtainOpacity * delta);
			GL.DrawArrays(All.TriangleStrip, 0, 4);
			
			//A) draw screen1 with zoom
			float alphaBak	= Common.ALPHA;
			Common.ALPHA	= delta;
			GL.Color4(1f, 1f, 1f, Common.ALPHA);

			GL.Enable(All.Texture2D);
			GL.EnableClientState(All.TextureCoordArray);

			GL.PushMatrix();
			GL.Translate(Common.WIDTH_DIV_2, Common.HEIGHT_DIV_2, 0f);
			GL.Scale(2f - delta, 2f - delta, 0f);
			GL.Translate(-Common.WIDTH_DIV_2, -Common.HEIGHT_DIV_2, 0f);
			m_scrDest.DrawNormal(timeLapsed);
			GL.PopMatrix();
			
			Common.ALPHA	= alphaBak;
			GL.Color4(1f, 1f, 1f, Common.ALPHA);
		}
		
		/// <summary>
		/// Translations add up inside the pushed matrix: with WIDTH 800 and delta 0.25, slideL
		/// draws the source at x = -200 and the destination at 600.
		/// </summary>
		protected void DrawSlided(float timeLapsed, bool isLeft, float delta)
		{
			GL.PushMatrix();
			if(isLeft)
				GL.Translate(-Common.WIDTH * delta, 0f, 0f);
			else
				GL.Translate(Common.WIDTH * delta, 0f, 0f);
			
			m_scrSrc.DrawNormal(timeLapsed);
			
			if(isLeft)
				GL.Translate(Common.WIDTH, 0f, 0f);
			else
				GL.Translate(-Common.WIDTH, 0f, 0f);
			
			m_scrDest.DrawNormal(timeLapsed);
			
			GL.PopMatrix();
		}
	}
}
