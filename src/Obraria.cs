/*
 * Turns layout data into drawable textured quads. A layout reader calls LoadSingleObraria, which
 * reads a five-line header (name, type, texture, atlas flag, sub-name), creates the element class
 * for the type code, calls its Load and, for textured types, calls LoadTexture. LoadTexture asks
 * the shared TextureManager for a GL texture id and fills the eight texture coordinates, either
 * from a matching line in an atlas info asset or as the whole image with optional mirroring. Draw
 * then binds that id and submits the four corners in m_rect as a triangle strip, rotating about
 * the centre when a rotation is set.
 */
using System;
using System.IO;
using OpenTK.Graphics.ES11;
namespace WormTD
{
	/// <summary>
	/// Base drawable element: a textured quad with position, size, scale, rotation and flip, loaded
	/// from a layout stream. Load runs before LoadTexture, so the flip bits are read before the
	/// UVs are chosen.
	/// </summary>
	public class Obraria
	{
		protected string m_name;
		
		protected byte  m_type;
		
		protected string m_texName;
		protected bool   m_isAtlas = false;
		protected string m_atlasTex;
		/// <summary>
		/// Four corners as x,y pairs in strip order: top-left, top-right, bottom-left,
		/// bottom-right. Load fills this array, and Draw passes it directly as the vertex array.
		/// </summary>
		protected float[] m_rect;
		protected float  m_scale;
		protected float  m_rotateVal;
		/// <summary>
		/// Mirror bits: value 1 swaps U across the quad, value 2 swaps V, and 3 swaps both.
		/// </summary>
		protected byte  m_flipVal;
		
		protected int    m_texId = -1;
		
		protected TextureManager  m_texMgr;
		
		/// <summary>
		/// Texture coordinates in the same corner order as m_rect. The default covers the whole
		/// image.
		/// </summary>
		protected float[] m_texUV = new float[8] { 0.0f, 0.0f,
							       1.0f, 0.0f,
							       0.0f, 1.0f,
							       1.0f, 1.0f};
		
		protected float  m_width;
		protected float  m_height;
		
		public Obraria(TextureManager texMgr, string name)
		{
			m_texMgr  	= texMgr;
			m_name     = name;	
			m_type 		= Common.IMV_TYPE_STILL;
			m_isAtlas 	= false;
			
			m_texId = -1;
		}
		
		/// <summary>
		/// Reads an atlas info asset. The first line is skipped, and the next two give the image
		/// width and height in pixels. Each later line holds an entry name and four pixel fields,
		/// and the first three characters of each field are dropped before parsing. The first line
		/// whose name equals atlasTex sets texUV and loads the texture into texId; if no line
		/// matches, both are left unchanged.
		/// </summary>
		protected void LoadTextureAtlas(string texName, string atlasTex, ref int texId, ref float[] texUV)
		{
			
			StreamReader sr;
			
			// The info asset name comes from the texture base name, so "gfx/play.png" gives
			// "play.inf". Any base name not listed here falls back to the menu info asset.
			switch(System.IO.Path.GetFileNameWithoutExtension(texName) + Common.EXT_ATL_INFO)
			{
			case "menu.inf":
				sr = new StreamReader(m_texMgr.GetContext().Assets.Open("menu.inf"));
				break;
			case "mapbtn.inf":
				sr = new StreamReader(m_texMgr.GetContext().Assets.Open("mapbtn.inf"));
				break;
			case "play.inf":
				sr = new StreamReader(m_texMgr.GetContext().Assets.Open("play.inf"));
				break;
			case "worm1.inf":
				sr = new StreamReader(m_texMgr.GetContext().Assets.Open("worm1.inf"));
				break;
			case "worm2.inf":
				sr = new StreamReader(m_texMgr.GetContext().Assets.Open("worm2.inf"));
				break;
			default:
				sr = new StreamReader(m_texMgr.GetContext().Assets.Open("menu.inf"));
				break;
			}

			sr.ReadLine();
			float imgWidth  = int.Parse(sr.ReadLine());
			float imgHeight = int.Parse(sr.ReadLine());
			
			while(!sr.EndOfStream)
			{
				string[] tok = sr.ReadLine().Split(' ');
				
				if(tok[0] == atlasTex)
				{
					// Pixel edges become UVs: U is the pixel over the width, and V is 1 minus the
					// pixel over the height. With a width of 512 and a height of 256, a left edge
					// of 64 gives 0.125, and a top edge of 32 gives 1 − 0.125 = 0.875.
					float left = int.Parse(tok[1].Substring(3)) 	/ imgWidth;
					float top =  1.0f - int.Parse(tok[2].Substring(3)) 	/ imgHeight;
					
					float right  = int.Parse(tok[3].Substring(3)) 	/ imgWidth;
					float bottom =  1.0f - int.Parse(tok[4].Substring(3)) 	/ imgHeight;
					
					// The flip rules match the whole-image case: value 1 swaps left and right,
					// value 2 swaps top and bottom, and 3 swaps both.
					if((m_flipVal & 3) == 3)
					{
						texUV[0] = right;  texUV[1] = bottom;
						texUV[2] = left;   texUV[3] = bottom;
						texUV[4] = right;  texUV[5] = top;
						texUV[6] = left;   texUV[7] = top;
					}
					else if((m_flipVal & 2) > 0)
					{
						texUV[0] = left;   texUV[1] = bottom;
						texUV[2] = right;  texUV[3] = bottom;
						texUV[4] = left;   texUV[5] = top;
						texUV[6] = right;  texUV[7] = top;
					}
					else if((m_flipVal & 1) > 0)
					{
						texUV[0] = right;  texUV[1] = top;
						texUV[2] = left;   texUV[3] = top;
						texUV[4] = right;  texUV[5] = bottom;
						texUV[6] = left;   texUV[7] = bottom;
					}
					else 
					{
						texUV[0] = left;   texUV[1] = top;
						texUV[2] = right;  texUV[3] = top;
						texUV[4] = left;   texUV[5] = bottom;
						texUV[6] = right;  texUV[7] = bottom;
					}
					
					// The texture is loaded only on a match. An unmatched entry leaves texId at
					// its previous value, which is -1 for a fresh element, and Draw then skips the
					// element.
					texId = m_texMgr.LoadTexture(texName);
					sr.Close();
					return;
				}
			}	
			
			sr.Close();
			
		}
		
		/// <summary>
		/// Records the texture settings even when texName is empty. In that case nothing is loaded,
		/// and m_texId keeps its value.
		/// </summary>
		public virtual void LoadTexture(string texName, bool isAtlas, string texSubName)
		{
			m_texName = texName;
			m_isAtlas = isAtlas;
			m_atlasTex = texSubName;
			
			if(m_texName == "") return;
			
			if(isAtlas)
			{
				LoadTextureAtlas(m_texName, m_atlasTex, ref m_texId, ref m_texUV);
			}
			else
			{
				m_texId = m_texMgr.LoadTexture(texName);
					
				// With no flip bits set, the UVs are not written here, so they keep whatever they
				// held. For a fresh element that is the full-image default.
				if((m_flipVal & 3) == 3)
				{
					m_texUV[0] = 1; m_texUV[1] = 1;
					m_texUV[2] = 0; m_texUV[3] = 1;
					m_texUV[4] = 1; m_texUV[5] = 0;
					m_texUV[6] = 0; m_texUV[7] = 0;
				}
				else if((m_flipVal & 2) > 0)
				{
					m_texUV[0] = 0; m_texUV[1] = 1;
					m_texUV[2] = 1; m_texUV[3] = 1;
					m_texUV[4] = 0; m_texUV[5] = 0;
					m_texUV[6] = 1; m_texUV[7] = 0;
				}
				else if((m_flipVal & 1) > 0)
				{
					m_texUV[0] = 1; m_texUV[1] = 0;
					m_texUV[2] = 0; m_texUV[3] = 0;
					m_texUV[4] = 1; m_texUV[5] = 1;
					m_texUV[6] = 0; m_texUV[7] = 1;
				}
			}
		}	

		public virtual void Draw(float timeLapsed)
		{
			// Nothing is drawn while the texture id is -1, for example after an empty or unmatched
			// texture name.
			if(!m_texMgr.ActivateTexture(m_texId)) return;
			
			GL.VertexPointer(2, All.Float, 0, m_rect);
			GL.TexCoordPointer(2, All.Float, 0, m_texUV);
			
			if(m_rotateVal == 0.0f)
			{
				GL.DrawArrays(All.TriangleStrip, 0, 4);
			}
			else 
			{
				GL.PushMatrix();
				
				// The three steps move the quad's centre to the origin, rotate about Z by
				// m_rotateVal degrees and move the centre back. For an x of 100 and a width of 50,
				// the centre x is 125. Push and Pop keep the rotation from reaching later draws.
				GL.Translate((m_rect[0] + m_rect[2]) / 2, (m_rect[1] + m_rect[7]) / 2, 0.0f);
				GL.Rotate(m_rotateVal, 0.0f, 0.0f, 1.0f);
				GL.Translate(-(m_rect[0] + m_rect[2]) / 2, -(m_rect[1] + m_rect[7]) / 2, 0.0f);
				
				GL.DrawArrays(All.TriangleStrip, 0, 4);
				
				GL.PopMatrix();
			}
				
		}
		
		/// <summary>
		/// Text form, four lines: "x y", then "width height" as integers, then "scale rotation",
		/// then the flip byte. With "10 20" and "100 40", the corners are (10,20), (110,20),
		/// (10,60) and (110,60). A missing token or a bad number throws.
		/// </summary>
		public virtual void Load(StreamReader sr)
		{
			string[] tok = sr.ReadLine().Split(' ');
			
			m_rect   		= new float[8];
			
			float x  		= float.Parse(tok[0]); 
			float y  		= float.Parse(tok[1]);
			tok = sr.ReadLine().Split(' ');
				
			m_width  = int.Parse(tok[0]);
			m_height = int.Parse(tok[1]);
			
			float right  = x + m_width; 
			float bottom = y + m_height;
			
			tok = sr.ReadLine().Split(' ');
			
			m_scale = float.Parse(tok[0]);
			m_rotateVal = float.Parse(tok[1]);
			
			m_rect[0] = x; m_rect[1] = y;
			m_rect[2] = right; m_rect[3] = y;
			m_rect[4] = x; m_rect[5] = bottom;
			m_rect[6] = right; m_rect[7] = bottom;
			
			m_flipVal = byte.Parse(sr.ReadLine());
		}
		
		/// <summary>
		/// Binary form of the same data, 17 bytes read little-endian: four Int16 values for x, y,
		/// width and height, two Singles for scale and rotation, then the flip byte.
		/// </summary>
		public virtual void Load(BinaryReader br)
		{
			m_rect = new float[8];
			float x = br.ReadInt16();  float y = br.ReadInt16();
			m_width = br.ReadInt16();  m_height = br.ReadInt16();
			
			float right = x + m_width; 	   float bottom = y + m_height;
			
			m_scale = br.ReadSingle();
			m_rotateVal = br.ReadSingle();
			
			m_rect[0] = x; 	m_rect[1] = y;
			m_rect[2] = right; 	m_rect[3] = y;
			m_rect[4] = x; 	m_rect[5] = bottom;
			m_rect[6] = right; 	m_rect[7] = bottom;
			
			m_flipVal = br.ReadByte();
			
		}
		
		/// <summary>
		/// Reads a length byte, so a string holds at most 255 characters, then maps each byte
		/// straight to the char with the same code. If the stream ends early, the unread bytes stay
		/// zero and become '\0' characters.
		/// </summary>
		protected string ReadString(BinaryReader br)
		{
			byte strLen = br.ReadByte();
			byte[] b	= new byte[strLen];
			char[] chr	= new char[strLen];
			
			br.Read(b, 0, strLen);
			
			for(int i = 0; i < strLen; i++) chr[i] = (char) b[i];
			
			return new String(chr, 0, strLen);
		}
		
		/// <summary>
		/// Only a byte of exactly 1 reads as true; 0, 2 and every other value read as false.
		/// </summary>
		protected bool ReadBool(BinaryReader br)
		{
			return br.ReadByte() == 1;
		}
		
		/// <summary>
		/// Copies the name, texture, rotation and size fields, but not m_rect, m_scale, m_flipVal
		/// or m_type. m_texUV is an array, so the clone shares it with src rather than getting its
		/// own copy.
		/// </summary>
		public virtual void Clone(Obraria src)
		{
			m_name    	= src.m_name;	
			
			m_texName 	= src.m_texName;
			m_isAtlas 	= src.m_isAtlas;
			m_atlasTex 	= src.m_atlasTex;
			
			m_rotateVal = src.m_rotateVal;
			
			m_texId   	= src.m_texId;
			m_texUV   	= src.m_texUV;
			
			m_width   	= src.m_width;
			m_height  	= src.m_height;
 		}
		
		/// <summary>
		/// Reads the five header lines, then creates and loads the element for the type code.
		/// bool.Parse expects "True" or "False", in any letter case. Only the still, move, button,
		/// message box, script button and script still types get LoadTexture here; the other types
		/// read the texture header lines but this method does not use them.
		/// </summary>
		protected Obraria LoadSingleObraria(Profile profile, FontManager fntMgr, StreamReader sr)
		{
			Obraria imv = null;
			
			string name = sr.ReadLine();
			byte   type = byte.Parse(sr.ReadLine());
			string texName = sr.ReadLine();
			bool   texAtlas = bool.Parse(sr.ReadLine());
			
			string texSubName = sr.ReadLine();
			
			// A code with no case here, such as IMV_TYPE_ANIM or IMV_TYPE_MOVE_ANIM, leaves imv
			// null, and null is returned.
			switch(type)
			{								
			case Common.IMV_TYPE_STILL:						
				imv = new ImvStill(m_texMgr, name);
				imv.Load(sr);								
				imv.LoadTexture(texName, texAtlas, texSubName);
				break; 
			case Common.IMV_TYPE_MOVE:
				imv = new ImvMove(m_texMgr, name);
				imv.Load(sr);
				imv.LoadTexture(texName, texAtlas, texSubName);
				break;
			case Common.IMV_TYPE_BUTTON:
				imv = new ImvButton(m_texMgr, name);		
				imv.Load(sr);														
				imv.LoadTexture(texName, texAtlas, texSubName);
				break;
			case Common.IMV_TYPE_MSG_BOX:
				imv = new ImvMessageBox(m_texMgr, name);
				imv.Load(sr);
				imv.LoadTexture(texName, texAtlas, texSubName);
				break;
			case Common.IMV_TYPE_TEXT:
				// Text types also receive the font manager, and the script and template types also
				// receive the profile.
				imv = new ImvText(fntMgr, m_texMgr, name);
				imv.Load(sr);
				break;
			case Common.IMV_TYPE_SCRIPT_TEXT:
				imv = new ImvScriptText(profile, fntMgr, m_texMgr, name);
				imv.Load(sr);
				break;
			case Common.IMV_TYPE_SCRIPT_BUTTON:
				imv = new ImvScriptButton(profile, m_texMgr, name);
				imv.Load(sr);
				imv.LoadTexture(texName, texAtlas, texSubName);
				break;
			case Common.IMV_TYPE_TEMPLATE_PARENT:
				imv = new ImvTemplateParent(profile, fntMgr, m_texMgr, name);
				imv.Load(sr);
				break;
			case Common.IMV_TYPE_TEMPLATE_CHILD:
				imv = new ImvTemplateChild(profile, fntMgr, m_texMgr, name);
				imv.Load(sr);
				break;
			case Common.IMV_TYPE_SCRIPT_STILL:
				imv = new ImvScriptStill(profile, m_texMgr, name);
				imv.Load(sr);
				imv.LoadTexture(texName, texAtlas, texSubName);
				break;
			case Common.IMV_TYPE_LINE:
				imv = new ImvLine(m_texMgr, name);
				imv.Load(sr);
				break;
			}
			
			return imv;
		}
		
			
		public virtual bool IsInside(float x, float y)
		{
			// Y grows downward here, so m_rect[1] is the top and m_rect[5] is the bottom.
			return x >= m_rect[0] && x <= m_rect[2] && y >= m_rect[1] && y <= m_rect[5];
		}
		
		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}
		
		public byte Type
		{
			get { return m_type; }
			set { m_type = value;}
		}
		
		public virtual string TexName
		{
			get { return m_texName; }
			set { m_texName = value; }
		}
		
		public bool IsAtlas
		{
			get { return m_isAtlas; }
		}
		
		public virtual string AtlasTex
		{
			get { return m_atlasTex; }
			set { m_atlasTex = value; }
		}
		
		/// <summary>
		/// Top-left corner of the quad as loaded; rotation does not change it.
		/// </summary>
		public float PosX
		{
			get { return m_rect[0]; }
		}
		
		public float PosY
		{
			get { return m_rect[1]; }
		}
		
		public float CenterX
		{
			get { return (m_rect[0] + m_rect[2]) / 2.0f; }
		}
		
		/// <summary>
		/// Uses the top edge (m_rect[1]) and the bottom edge (m_rect[5]). For a y of 20 and a
		/// height of 40, the centre is 40.
		/// </summary>
		public float CenterY
		{
			get { return (m_rect[1] + m_rect[5]) / 2.0f; }
		}
	}
}
