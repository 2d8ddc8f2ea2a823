/*
 * A text element whose content comes from a script line run through the profile's parser, so the
 * shown text is rebuilt from the parser's result rather than fixed at load.
 */
using System.IO;

using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.ES11;

namespace WormTD {
	public class ImvScriptText : ImvText {
		protected Profile m_profile;
		protected string m_scriptText;

		public ImvScriptText(Profile profile, FontManager fntMgr, TextureManager texMgr, string name) : base(fntMgr, texMgr, name) {
			m_profile = profile;
			
			m_type = Common.IMV_TYPE_SCRIPT_TEXT;
			
			m_scriptText = "";
		}

		/// <summary>
		/// Parses and lays out the text again on every frame, so the drawn text follows whatever
		/// the parser returns each time, then draws with the same steps as the base class.
		/// </summary>
		public override void Draw(float timeLapsed) {
			if(m_font == null)
				return;
			
			m_text.Clear();
			m_text.Add(m_profile.ParseScrptTxt.Parse(m_scriptText));
			
			// Glyph count times 6 gives the vertex count that DrawArrays needs.
			m_charCount = m_font.CreateText(m_text, m_xPos, m_yPos, m_scaleX, m_scaleY, m_align, ref m_rect, ref m_texUV)*6;
			
			m_texMgr.ActivateTexture(m_font.TexId);
			
			GL.Color4(m_colorR, m_colorG, m_colorB, m_colorA * Common.ALPHA);
			
			GL.VertexPointer(2, All.Float, 0, m_rect);
			GL.TexCoordPointer(2, All.Float, 0, m_texUV);
			
			GL.DrawArrays(All.Triangles, 0, m_charCount);
			
			GL.Color4(1.0f, 1.0f, 1.0f, Common.ALPHA);
		}
		
		public override void Load(StreamReader sr) {
			base.Load(sr);
			
			m_scriptText = sr.ReadLine();
			
			// base.Load leaves m_font null when the font name is unknown; ProcessScript then
			// builds nothing, as Draw draws nothing.
			ProcessScript();
		}
		
		public void ProcessScript() {
			if(m_font == null)
				return;
			m_text.Clear();
			m_text.Add(m_profile.ParseScrptTxt.Parse(m_scriptText));
			
			m_charCount = m_font.CreateText(m_text, m_xPos, m_yPos, m_scaleX, m_scaleY, m_align, ref m_rect, ref m_texUV)*6;
		}
		
		/// <summary>
		/// Returns 0 so the base Load does not lay out the raw text lines; layout waits until the
		/// script line has been read.
		/// </summary>
		protected override int CreateTextAtBaseLoad() {
			return 0;
		}
		
		public string ScriptText {
			get{ return m_scriptText; }
			set{ m_scriptText = value; }
		}
	}
}
