/*
 * Lays out text as textured triangles from a bitmap font whose glyphs sit in a 10×10 grid on one
 * texture. The constructor fixes which grid cell each character uses. Load reads spacing, name,
 * texture and each glyph's horizontal texture bounds, and calls AddFont to load the texture and
 * fill the vertical bounds by row. CreateText turns one or more lines into parallel vertex and UV
 * arrays, two triangles per visible glyph, and shifts each line for left, center or right
 * alignment. Load must run before CreateText, or every glyph has zero width and zero texture
 * bounds.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace WormTD {
	public class BFont {
		/// <summary>
		/// Gap added after each drawn glyph, as a multiple of the width of 'A'; 2 means two 'A'
		/// widths.
		/// </summary>
		protected float m_span;
		/// <summary>
		/// Line step as a multiple of scaleY; each new line moves down by scaleY * m_lineSpacing.
		/// </summary>
		protected float m_lineSpacing;
		protected string m_name;
		protected string m_texName;
		protected TextureManager m_texMgr;
		/// <summary>
		/// Indexed by character code, it gives that character's grid cell from 0 to 94. Codes never
		/// set stay 0, so they use the 'a' cell, and codes above 255 cannot be looked up.
		/// </summary>
		protected byte[] m_mapping;
		
		protected int m_fontSqSizeX;
		protected int m_fontSqSizeY;
		protected int m_fontCount;
		
		/// <summary>
		/// Per-cell texture bounds: U comes from the font file, V from the cell's row in AddFont.
		/// </summary>
		protected float[] m_coordU1;
		protected float[] m_coordU2;
		protected float[] m_coordV1;
		protected float[] m_coordV2;
		
		/// <summary>
		/// Glyph width in grid cells, (U2 - U1) / 0.1; a cell spanning U 0.1 to 0.16 gives 0.6,
		/// which scaleX then turns into screen width.
		/// </summary>
		protected float[] m_charWidth;
		
		protected int m_texId;

		public BFont(TextureManager texMgr) {
			this.m_texMgr = texMgr;
			
			m_span = 2;
			m_lineSpacing = 1;
			
			m_name = "";
			m_texName = "";
			m_texId = -1;
			
			// Ten rows of ten cells; the mapping below fills 95 of them row by row, ten characters
			// per row.
			m_fontCount = 100;
			
			m_coordU1 = new float[m_fontCount];
			m_coordU2 = new float[m_fontCount];
			
			m_coordV1 = new float[m_fontCount];
			m_coordV2 = new float[m_fontCount];
			
			m_charWidth = new float[m_fontCount];
			
			m_mapping = new byte[256];
			
			m_mapping[(int)'a'] = 0;
			m_mapping[(int)'b'] = 1;
			m_mapping[(int)'c'] = 2;
			m_mapping[(int)'d'] = 3;
			m_mapping[(int)'e'] = 4;
			m_mapping[(int)'f'] = 5;
			m_mapping[(int)'g'] = 6;
			m_mapping[(int)'h'] = 7;
			m_mapping[(int)'i'] = 8;
			m_mapping[(int)'#'] = 9;
			
			m_mapping[(int)'j'] = 10;
			m_mapping[(int)'k'] = 11;
			m_mapping[(int)'l'] = 12;
			m_mapping[(int)'m'] = 13;
			m_mapping[(int)'n'] = 14;
			m_mapping[(int)'o'] = 15;
			m_mapping[(int)'p'] = 16;
			m_mapping[(int)'q'] = 17;
			m_mapping[(int)'r'] = 18;
			m_mapping[(int)'^'] = 19;
			
			m_mapping[(int)'s'] = 20;
			m_mapping[(int)'t'] = 21;
			m_mapping[(int)'u'] = 22;
			m_mapping[(int)'v'] = 23;
			m_mapping[(int)'w'] = 24;
			m_mapping[(int)'x'] = 25;
			m_mapping[(int)'y'] = 26;
			m_mapping[(int)'z'] = 27;
			m_mapping[(int)'.'] = 28;
			m_mapping[(int)'_'] = 29;
			
			m_mapping[(int)'A'] = 30;
			m_mapping[(int)'B'] = 31;
			m_mapping[(int)'C'] = 32;
			m_mapping[(int)'D'] = 33;
			m_mapping[(int)'E'] = 34;
			m_mapping[(int)'F'] = 35;
			m_mapping[(int)'G'] = 36;
			m_mapping[(int)'H'] = 37;
			m_mapping[(int)'I'] = 38;
			m_mapping[(int)'='] = 39;
			
			m_mapping[(int)'J'] = 40;
			m_mapping[(int)'K'] = 41;
			m_mapping[(int)'L'] = 42;
			m_mapping[(int)'M'] = 43;
			m_mapping[(int)'N'] = 44;
			m_mapping[(int)'O'] = 45;
			m_mapping[(int)'P'] = 46;
			m_mapping[(int)'Q'] = 47;
			m_mapping[(int)'R'] = 48;
			m_mapping[(int)'|'] = 49;
			
			m_mapping[(int)'S'] = 50;
			m_mapping[(int)'T'] = 51;
			m_mapping[(int)'U'] = 52;
			m_mapping[(int)'V'] = 53;
			m_mapping[(int)'W'] = 54;
			m_mapping[(int)'X'] = 55;
			m_mapping[(int)'Y'] = 56;
			m_mapping[(int)'Z'] = 57;
			m_mapping[(int)','] = 58;
			m_mapping[(int)'\\'] = 59;
			
			m_mapping[(int)'0'] = 60;
			m_mapping[(int)'1'] = 61;
			m_mapping[(int)'2'] = 62;
			m_mapping[(int)'3'] = 63;
			m_mapping[(int)'4'] = 64;
			m_mapping[(int)'5'] = 65;
			m_mapping[(int)'6'] = 66;
			m_mapping[(int)'7'] = 67;
			m_mapping[(int)'8'] = 68;
			m_mapping[(int)'['] = 69;
			
			m_mapping[(int)'9'] = 70;
			m_mapping[(int)'!'] = 71;
			m_mapping[(int)'?'] = 72;
			m_mapping[(int)'/'] = 73;
			m_mapping[(int)'\''] = 74;
			m_mapping[(int)'\"'] = 75;
			m_mapping[(int)':'] = 76;
			m_mapping[(int)'('] = 77;
			m_mapping[(int)')'] = 78;
			m_mapping[(int)']'] = 79;
			
			m_mapping[(int)'+'] = 80;
			m_mapping[(int)'-'] = 81;
			m_mapping[(int)'&'] = 82;
			m_mapping[(int)'%'] = 83;
			m_mapping[(int)'*'] = 84;
			m_mapping[(int)'$'] = 85;
			m_mapping[(int)'@'] = 86;
			m_mapping[(int)'<'] = 87;
			m_mapping[(int)'>'] = 88;
			m_mapping[(int)';'] = 89;
			
			m_mapping[(int)'{'] = 90;
			m_mapping[(int)'}'] = 91;
			m_mapping[(int)'`'] = 92;
			m_mapping[(int)'~'] = 93;
			m_mapping[(int)' '] = 94;
		}

		public void AddFont(string texName) {
			m_texName = texName;
			m_texId = m_texMgr.LoadTexture(m_texName);
			
			// Cell n = j*10 + i lies in row j, so its V bounds run from j/10 to (j+1)/10; cell 23
			// is row 2, V 0.2 to 0.3. U bounds differ per glyph and are read in Load.
			for(int i=0;i<10;i++) {
				for(int j=0;j<10;j++) {
					m_coordV1[j*10+i] = j/10.0f;
					m_coordV2[j*10+i] = (j+1)/10.0f;
				}
			}
		}
		
		public int Draw(List<string> text, float xPos, float yPos, float scaleX, float scaleY, byte alignType, float[] rect, float[] texUV) {
			return 0;
		}

		/// <summary>
		/// Reads one value per line: span, line spacing, name, texture name, glyph count, then a
		/// space-separated row of U1 values and one of U2 values. The arrays hold 100 cells, so a
		/// count above 100, or a row with fewer values than the count, throws.
		/// </summary>
		public void Load(StreamReader sr) {
			m_span = float.Parse(sr.ReadLine());
			m_lineSpacing = float.Parse(sr.ReadLine());

			m_name = sr.ReadLine();
			AddFont(sr.ReadLine());
			
			int fontCount = int.Parse(sr.ReadLine());
			string[] values = sr.ReadLine().Split(' ');
			
			for(int i=0;i<fontCount;i++) {
				m_coordU1[i] = float.Parse(values[i]);
			}
			
			values = sr.ReadLine().Split(' ');
			
			for(int i=0;i<fontCount;i++) {
				m_coordU2[i] = float.Parse(values[i]);
				m_charWidth[i] = (m_coordU2[i] - m_coordU1[i])/0.1f;
			}
			
			// A space gets no quad but still moves the pen by its width, so it takes the width of
			// 'a'; this must come after the loop that computes the widths.
			m_charWidth[m_mapping[(int)' ']] = m_charWidth[m_mapping[(int)'a']]; 
		}
		
		/// <summary>
		/// Wraps a single line in a list for the multi-line overload.
		/// </summary>
		public int CreateText(string text, float xPos, float yPos, float scaleX, float scaleY, byte alignType, ref float[] rect, ref float[] texUV) {
			List<string> txt = new List<string>();
			txt.Add(text);
			return CreateText(txt, xPos, yPos, scaleX, scaleY, alignType, ref rect, ref texUV);
		}
		
		/// <summary>
		/// Returns the number of glyph quads. Each quad takes 12 floats in rect and in texUV, six
		/// (x, y) or (u, v) pairs, so callers multiply by 6 for a vertex count. Both arrays are
		/// replaced with new ones; empty input yields empty arrays and 0.
		/// </summary>
		public int CreateText(List<string> text, float xPos, float yPos, float scaleX, float scaleY, byte alignType, ref float[] rect, ref float[] texUV) {		
			float posX = xPos;
			float posY = yPos;
			
			// Spaces and '\r' produce no quad, so they are left out of the count that sizes both
			// arrays.
			int charCount = 0;
			for(int i=0;i<text.Count;i++) {
				for(int j=0;j<text[i].Length;j++) {
					if(text[i][j] != ' ' && text[i][j] != '\r') {
						charCount++;
					}
				}
			}
			
			rect = new float[charCount*12];
			texUV = new float[charCount*12];
			
			int index = 0;
			for(int i=0;i<text.Count;i++) {
				for(int j=0;j<text[i].Length;j++) {
					if(text[i][j] != ' ' && text[i][j] != '\r') {
						// The two triangles are (U1,V1),(U2,V1),(U2,V2) and
						// (U1,V1),(U2,V2),(U1,V2), matching the corner order of the position pass.
						texUV[index++] = m_coordU1[m_mapping[(int)text[i][j]]];
						texUV[index++] = m_coordV1[m_mapping[(int)text[i][j]]];
						
						texUV[index++] = m_coordU2[m_mapping[(int)text[i][j]]];
						texUV[index++] = m_coordV1[m_mapping[(int)text[i][j]]];
						
						texUV[index++] = m_coordU2[m_mapping[(int)text[i][j]]];
						texUV[index++] = m_coordV2[m_mapping[(int)text[i][j]]];
						
						texUV[index++] = m_coordU1[m_mapping[(int)text[i][j]]];
						texUV[index++] = m_coordV1[m_mapping[(int)text[i][j]]];
						
						texUV[index++] = m_coordU2[m_mapping[(int)text[i][j]]];
						texUV[index++] = m_coordV2[m_mapping[(int)text[i][j]]];
						
						texUV[index++] = m_coordU1[m_mapping[(int)text[i][j]]];
						texUV[index++] = m_coordV2[m_mapping[(int)text[i][j]]];
					}
				}
			}
			
			index = 0;
			
			// Second pass writes positions with the same skipping rule, so the k-th quad here
			// pairs with the k-th UV quad. ix marks where the current line's values begin, for
			// alignment.
			for(int i=0;i<text.Count;i++) {
				int ix = index;
				
				for(int j=0;j<text[i].Length;j++) {
					// Looked up before the branch so space and '\r' also have a width; '\r' is not
					// mapped and so uses cell 0.
					float charWidth = m_charWidth[m_mapping[(int)text[i][j]]] * scaleX;
					
					if(text[i][j] != ' ') {
						// A '\r' ends a visual line inside one string: the part already placed is
						// aligned like a whole line, then the pen returns to the left edge and
						// drops one line.
						if(text[i][j] == '\r') {
							float lineDis;
							
							switch(alignType) {
								case Common.FNT_ALIGN_LEFT:
									lineDis = 0;
									break;
								
								case Common.FNT_ALIGN_CENTER:
									lineDis = (posX - xPos)/2;
									for(int k=ix;k<index;k+=2) {
										// Only even indices hold x values, so k steps by 2 to
										// shift x and leave y alone.
										rect[k] -= lineDis;
									}
									break;
								
								case Common.FNT_ALIGN_RIGHT:
									lineDis = (posX - xPos);
									for(int k=ix;k<index;k+=2) {
										rect[k] -= lineDis;
									}
									break;
							}
							
							ix = index;
							
							// Set one width left of xPos because the posX += charWidth at the loop
							// end adds it back; with xPos 10 and width 2 the pen goes to 8, then
							// to 10.
							posX = xPos - charWidth;
							posY -= scaleY * m_lineSpacing;
						} else {
							// Corners in order: top-left, top-right, bottom-right, top-left,
							// bottom-right, bottom-left; the glyph reaches scaleY below posY.
							rect[index++] = posX;
							rect[index++] = posY;
							
							rect[index++] = posX + charWidth;
							rect[index++] = posY;
							
							rect[index++] = posX + charWidth;
							rect[index++] = posY - scaleY;
							
							rect[index++] = posX;
							rect[index++] = posY;
							
							rect[index++] = posX + charWidth;
							rect[index++] = posY - scaleY;
							
							rect[index++] = posX;
							rect[index++] = posY - scaleY;
							
							// Gap between glyphs; with span 2, an 'A' width of 0.6 and scaleX 10,
							// the pen moves 12 past the glyph's own width.
							posX += m_span * m_charWidth[m_mapping[(int)'A']] * scaleX;
						}
					}
					posX += charWidth;
				}
				
				float dis;
				
				// posX - xPos is the line's full advance, trailing gap included; center shifts the
				// line left by half of it and right by all of it, so a right-aligned line ends at
				// xPos. With xPos 0 and posX 40, center moves every x by -20.
				switch(alignType) {
					case Common.FNT_ALIGN_LEFT:
						dis = 0;
						break;
					
					case Common.FNT_ALIGN_CENTER:
						dis = (posX - xPos)/2; 
						for(int j=ix;j<index;j+=2) {
							rect[j] -= dis;
						}
						break;
					
					case Common.FNT_ALIGN_RIGHT:
						dis = (posX - xPos);
						for(int j=ix;j<index;j+=2) {
							rect[j] -= dis;
						}
						break;
				}
				
				// Each list entry starts at the left edge, one line below the previous entry.
				posX = xPos;
				posY -= scaleY * m_lineSpacing;
			}
			
			return charCount;
		}

		public string Name {
			get{ return m_name; }
			set{ m_name = value; }
		}
		
		public int TexId {
			get{ return m_texId; }
		}
	}
}
