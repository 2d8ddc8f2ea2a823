/*
 * Makes a tappable element: besides the base texture it loads a pressed texture, reads a click
 * rectangle plus effect and confirmation settings from text or binary layout data, and reports a
 * tap when a touch goes down and up inside that rectangle. OnTouchEvent sets the held flag and
 * restarts a fade timer; Draw reads both to lay the pressed texture over the base image, opaque
 * while held and fading out after release.
 */
using System;
using System.IO;
using Android.Views;
using OpenTK.Graphics.ES11;

namespace WormTD
{
	public class ImvButton : Obraria
	{
		protected int m_pressedTexId;
		protected string m_pressedTexName;
		protected bool m_pressedIsAtlas;
		protected string m_pressedAtlasTex;
		
		/// <summary>
		/// Full-texture UVs in triangle-strip corner order lt, rt, lb, rb; LoadTextureAtlas
		/// overwrites them when the pressed texture comes from an atlas.
		/// </summary>
		protected float[] m_pressedTexUV = new float[8]{0f, 0f, 1f, 0f, 0f, 1f, 1f, 1f};
		
		/// <summary>
		/// Left, top, right, bottom; IsInside tests these inclusive bounds rather than the drawn
		/// rectangle, and nothing can match unless top &lt;= bottom.
		/// </summary>
		protected float[] m_areaClick = new float[4];
		
		protected byte m_effectType;
		protected string m_effectVal;
		
		protected bool m_isNeedConfirm;
		protected string m_formConfirm;
		
		protected bool m_isDown;
		protected float m_downDurationMax, m_downDuration;
		
		public ImvButton(TextureManager texMgr, string name) : base(texMgr, name)
		{
			m_type = Common.IMV_TYPE_BUTTON;
			
			m_pressedTexName = "";
			m_pressedIsAtlas = false;
			m_pressedAtlasTex = "";
			
			m_effectType = Common.BTN_EFCT_NONE;
			m_effectVal = "";
			
			m_isNeedConfirm = false;
			m_formConfirm = "";
			
			m_isDown = false;
			m_downDurationMax = 0.2f;
			m_downDuration = 0f;
		}

		public void LoadPressTexture(string texName, bool isAtlas, string texSubName)
		{
			m_pressedTexName = texName;
			m_pressedIsAtlas = isAtlas;
			m_pressedAtlasTex = texSubName;

			if(isAtlas)
				LoadTextureAtlas(m_pressedTexName, m_pressedAtlasTex, ref m_pressedTexId, ref m_pressedTexUV);
			else
				m_pressedTexId = m_texMgr.LoadTexture(texName);
		}
		
		/// <summary>
		/// After the base fields: three pressed-texture lines (name, atlas flag, sub-name), one
		/// space-separated line of four click-area numbers, then effect type, effect value, confirm
		/// flag and confirm form; a malformed line throws in Parse.
		/// </summary>
		public override void Load(StreamReader sr)
		{
			base.Load(sr);
			
			LoadPressTexture(sr.ReadLine(), 
				Boolean.Parse(sr.ReadLine()), 
				sr.ReadLine());
			
			string[] sub = sr.ReadLine().Split(' ');
			m_areaClick[0] = Single.Parse(sub[0]);	//l
			m_areaClick[1] = Single.Parse(sub[1]);	//t
			m_areaClick[2] = Single.Parse(sub[2]);	//r
			m_areaClick[3] = Single.Parse(sub[3]);	//b
			
			m_effectType = Byte.Parse(sr.ReadLine());
			m_effectVal = sr.ReadLine();
			
			m_isNeedConfirm = Boolean.Parse(sr.ReadLine());
			m_formConfirm = sr.ReadLine();
		}
		
		public override void Load(BinaryReader br)
		{
			base.Load(br);
			
			LoadPressTexture(ReadString(br), ReadBool(br), ReadString(br));
			
			m_areaClick[0] = br.ReadInt16();	//l
			m_areaClick[1] = br.ReadInt16();	//t
			m_areaClick[2] = br.ReadInt16();	//r
			m_areaClick[3] = br.ReadInt16();	//b
			// These extra 16-bit values are read only to skip them; dropping the reads would shift
			// the effect and confirmation fields.
			br.ReadInt16();	//dummy
			br.ReadInt16();	//dummy
			br.ReadInt16();	//dummy
			br.ReadInt16();	//dummy
			
			m_effectType = br.ReadByte();
			m_effectVal = ReadString(br);
			
			m_isNeedConfirm = ReadBool(br);
			m_formConfirm = ReadString(br);
		}
		
		/// <summary>
		/// Returns true only for an Up inside the area after a Down that was also inside; an Up
		/// outside clears the held flag, so dragging off cancels, and other actions change nothing.
		/// </summary>
		public bool OnTouchEvent(float x, float y, MotionEvent e)
		{
			bool ret = false;
			if(IsInside(x, y))
			{
				if(e.ActionMasked == MotionEventActions.Down)
				{
					m_downDuration = m_downDurationMax;
					m_isDown = true;
				}
				
				if(e.ActionMasked == MotionEventActions.Up)
				{
					ret = m_isDown;
					m_isDown = false;
				}
			}
			else
			{
				if(e.ActionMasked == MotionEventActions.Up)
					m_isDown = false;
			}

			return ret;
		}
		
		public override void Draw(float timeLapsed)
		{
			base.Draw(timeLapsed);
			
			if(m_downDuration <= 0f)
				return;
			
			if(!m_texMgr.ActivateTexture(m_pressedTexId))
				return;

			// The fade advances only after release; with max 0.2 and a 0.05 frame the alpha
			// becomes 0.15 / 0.2 = 0.75.
			if(!m_isDown)
				m_downDuration -= timeLapsed;
			
			float alpha = m_downDuration / m_downDurationMax;
			GL.Color4(1f, 1f, 1f, alpha);
			
			GL.VertexPointer(2, All.Float, 0, m_rect);
			GL.TexCoordPointer(2, All.Float, 0, m_pressedTexUV);
            GL.DrawArrays(All.TriangleStrip, 0, 4);
			
			// Back to opaque white so later draws are not tinted with this alpha.
			GL.Color4(1f, 1f, 1f, 1f);
		}

		public override bool IsInside(float x, float y)
		{
			return x >= m_areaClick[0] && x <= m_areaClick[2] && y >= m_areaClick[1] && y <= m_areaClick[3];
		}

		/// <summary>
		/// ObrariaManager compares this with BTN_EFCT_PASS_TO_BACK_BUTTON to let a tap fall through
		/// to elements below.
		/// </summary>
		public virtual byte EffectType
		{
			get {return m_effectType;}
			set {m_effectType = value;}
		}
		
		public virtual string EffectVal
		{
			get {return m_effectVal;}
			set {m_effectVal = value;}
		}

		public string PressedTexName
		{
			get {return m_pressedTexName;}
		}
		
		public bool PressedIsAtlas
		{
			get {return m_pressedIsAtlas;}
		}

		public string PressedAtlasTex
		{
			get {return m_pressedAtlasTex;}
		}

		public virtual bool IsNeedConfirm
		{
			get {return m_isNeedConfirm;}
			set {m_isNeedConfirm = value;}
		}

		public virtual string FormConfirm
		{
			get {return m_formConfirm;}
			set {m_formConfirm = value;}
		}
	}
}
