/*
 * A drawable text element. Load reads the font name, alignment, color and text lines after the
 * base fields, and takes position and glyph size from the rectangle those base fields leave in
 * m_rect. BFont then builds the vertex and UV arrays that Draw sends to OpenGL as triangles. The
 * CreateText methods rebuild those arrays from new text or new settings.
 */
using System;
using System.Collections.Generic;
using System.IO;

using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.ES11;

namespace WormTD {
	public class ImvText : Obraria {
		protected List<string> m_text;
		
		protected FontManager m_fntMgr;
		protected BFont m_font;
		
		protected byte m_align;
		
		protected float m_colorA;
		protected float m_colorR;
		protected float m_colorG;
		protected float m_colorB;
		
		protected float m_xPos;
		protected float m_yPos;
		protected float m_scaleX;
		protected float m_scaleY;
		
		protected int m_charCount;

		public ImvText(FontManager fntMgr, TextureManager texMgr, string name) : base(texMgr, name) {
			m_fntMgr = fntMgr;
			
			m_type = Common.IMV_TYPE_TEXT;
			
			m_text = new List<string>();
			
			m_align = Common.FNT_ALIGN_LEFT;
			
			m_colorA = m_colorR = m_colorG = m_colorB = 1.0f;
		}
		
		/// <summary>
		/// Left empty because the texture used is the font's, activated through TexId in Draw.
		/// </summary>
		public override void LoadTexture(string texName, bool isAtlas, string texSubName) {
		}
		
		public override void Draw(float timeLapsed) {
			if(m_font == null)
				return;
			
			m_texMgr.ActivateTexture(m_font.TexId);
			
			// Alpha is scaled by Common.ALPHA; the color is set back to white afterwards so later
			// draws are not tinted.
			GL.Color4(m_colorR, m_colorG, m_colorB, m_colorA * Common.ALPHA);
			
			GL.VertexPointer(2, All.Float, 0, m_rect);
			GL.TexCoordPointer(2, All.Float, 0, m_texUV);
			
			GL.DrawArrays(All.Triangles, 0, m_charCount);
			
			GL.Color4(1.0f, 1.0f, 1.0f, Common.ALPHA);
		}
		
		public override void Load(StreamReader sr) {
			base.Load(sr);
			
			m_text.Clear();
			
			m_font = m_fntMgr.GetFont(sr.ReadLine());
			
			m_align = byte.Parse(sr.ReadLine());
			
			// One line of four bytes in the order A, R, G, B, each 0–255 mapped to 0–1; 255 gives
			// 1.0.
			string[] values = sr.ReadLine().Split(' ');
			
			m_colorA = byte.Parse(values[0])/255.0f;
			m_colorR = byte.Parse(values[1])/255.0f;
			m_colorG = byte.Parse(values[2])/255.0f;
			m_colorB = byte.Parse(values[3])/255.0f;
			
			int textCount = int.Parse(sr.ReadLine());
			for(int i=0;i<textCount;i++) {
				m_text.Add(sr.ReadLine());
			}
			
			// Reads the base rectangle in BFont's quad layout: indices 0 and 1 are the top-left
			// corner, 2 is the top-right x and 5 the bottom-right y, so the first quad's width and
			// height become the per-glyph scale. This must run before layout replaces m_rect.
			m_xPos = m_rect[0];
			m_yPos = m_rect[1];
			
			m_scaleX = m_rect[2] - m_rect[0];
			m_scaleY = m_rect[1] - m_rect[5];
			
			m_charCount = CreateTextAtBaseLoad();
		}
		
		protected virtual int CreateTextAtBaseLoad() {
			// An unknown font name leaves m_font null; nothing is built, as Draw draws nothing.
			if(m_font == null)
				return 0;
			// Vertex count is the glyph count times 6.
			return m_font.CreateText(m_text, m_xPos, m_yPos, m_scaleX, m_scaleY, m_align, ref m_rect, ref m_texUV)*6;
		}
		
		public void CreateText(string text) {
			m_charCount = m_font.CreateText(text, m_xPos, m_yPos, m_scaleX, m_scaleY, m_align, ref m_rect, ref m_texUV)*6;
		}
		
		/// <summary>
		/// Lays out the stored lines again with the given settings; in ImvScriptText the layout
		/// step returns 0, so the count stays 0 until ProcessScript or Draw runs.
		/// </summary>
		public void CreateText(float x, float y, float scaleX, float scaleY, byte align, byte r, byte g, byte b, byte a) {
			m_xPos = x;
			m_yPos = y;
			
			m_scaleX = scaleX;
			m_scaleY = scaleY;
			
			m_align = align;
			
			m_colorR = r/255.0f;
			m_colorG = g/255.0f;
			m_colorB = b/255.0f;
			m_colorA = a/255.0f;
			
			m_charCount = CreateTextAtBaseLoad();
		}
		
		public List<string> Text {
			get{ return m_text; }
		}
		
		public string FontName {
			get{
				if(m_font == null)
					return "";
				return m_font.Name;
			}
		}
		
		/// <summary>
		/// Setting the font does not rebuild the geometry; a CreateText call is needed afterwards.
		/// </summary>
		public BFont Font {
			set{ m_font = value; }
		}
		
		public byte Align {
			get{ return m_align; }
			set{ m_align = value; }
		}
	}
}
