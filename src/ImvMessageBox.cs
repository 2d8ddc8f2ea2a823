/*
 * Draws a stretchable box as a 3 x 3 grid: the texture is cut into thirds on each axis, corner
 * cells are a third of the base rectangle in size, and edge and centre cells stretch to fill
 * m_width by m_height. LoadTexture fills 54 UV pairs and Load fills 54 matching vertex pairs, six
 * per cell as two triangles (lt, rt, lb) and (rt, lb, rb), rows top to bottom and columns left to
 * right; Draw sends them as 18 triangles, so both arrays must keep the same order and length.
 */
using System;
using System.IO;
using OpenTK.Graphics.ES11;

namespace WormTD
{
	public class ImvMessageBox : Obraria
	{
		/// <summary>
		/// Size of a corner cell, a third of the base rectangle's width and height, both set in
		/// Load.
		/// </summary>
		protected float m_quadLengthW, m_quadLengthH;
		
		public ImvMessageBox(TextureManager texMgr, string name) : base(texMgr, name)
		{
			m_type = Common.IMV_TYPE_MSG_BOX;
		}
		
		/// <summary>
		/// Replaces the base drawing entirely; 18 * 3 = 54 vertices, that is 9 cells times 2
		/// triangles times 3 corners.
		/// </summary>
		public override void Draw(float timeLapsed)
		{
			if(!m_texMgr.ActivateTexture(m_texId))
				return;
			
			GL.VertexPointer(2, All.Float, 0, m_rect);
			GL.TexCoordPointer(2, All.Float, 0, m_texUV);
            GL.DrawArrays(All.Triangles, 0, 18 * 3);
		}
		
		public override void LoadTexture(string texName, bool isAtlas, string texSubName)
		{
			base.LoadTexture(texName, isAtlas, texSubName);
			
			//1/3, 2/3
			float p_1by3 = 1f / 3f;
			float p_2by3 = 1f - p_1by3;
			int i = 0;
			// 108 floats are 54 (u, v) pairs, replacing whatever UVs the base call set; the grid
			// spans the full 0..1 texture range, a third per cell.
			m_texUV = new float[108];
			
			//segi 1
			m_texUV[i++] = 0f;		//lt
			// Top row of cells samples v from 2/3 to 1, with each cell's top edge at v = 1.
			m_texUV[i++] = 1f;
			m_texUV[i++] = p_1by3;	//rt
			m_texUV[i++] = 1f;
			m_texUV[i++] = 0f;		//lb
			m_texUV[i++] = p_2by3;
			
			m_texUV[i++] = p_1by3;	//rt
			m_texUV[i++] = 1f;
			m_texUV[i++] = 0f;		//lb
			m_texUV[i++] = p_2by3;
			m_texUV[i++] = p_1by3;	//rb
			m_texUV[i++] = p_2by3;

			m_texUV[i++] = p_1by3;	//lt
			m_texUV[i++] = 1f;
			m_texUV[i++] = p_2by3;	//rt
			m_texUV[i++] = 1f;
			m_texUV[i++] = p_1by3;	//lb
			m_texUV[i++] = p_2by3;

			m_texUV[i++] = p_2by3;	//rt
			m_texUV[i++] = 1f;
			m_texUV[i++] = p_1by3;	//lb
			m_texUV[i++] = p_2by3;
			m_texUV[i++] = p_2by3;	//rb
			m_texUV[i++] = p_2by3;

			m_texUV[i++] = p_2by3;	//lt
			m_texUV[i++] = 1f;
			m_texUV[i++] = 1f;		//rt
			m_texUV[i++] = 1f;
			m_texUV[i++] = p_2by3;	//lb
			m_texUV[i++] = p_2by3;

			m_texUV[i++] = 1f;		//rt
			m_texUV[i++] = 1f;
			m_texUV[i++] = p_2by3;	//lb
			m_texUV[i++] = p_2by3;
			m_texUV[i++] = 1f;		//rb
			m_texUV[i++] = p_2by3;

			//segi 2
			m_texUV[i++] = 0f;		//lt
			// Middle row samples v from 1/3 to 2/3; these are the cells stretched vertically.
			m_texUV[i++] = p_2by3;
			m_texUV[i++] = p_1by3;	//rt
			m_texUV[i++] = p_2by3;
			m_texUV[i++] = 0f;		//lb
			m_texUV[i++] = p_1by3;

			m_texUV[i++] = p_1by3;	//rt
			m_texUV[i++] = p_2by3;
			m_texUV[i++] = 0f;		//lb
			m_texUV[i++] = p_1by3;
			m_texUV[i++] = p_1by3;	//rb
			m_texUV[i++] = p_1by3;

			m_texUV[i++] = p_1by3;	//lt
			m_texUV[i++] = p_2by3;
			m_texUV[i++] = p_2by3;	//rt
			m_texUV[i++] = p_2by3;
			m_texUV[i++] = p_1by3;	//lb
			m_texUV[i++] = p_1by3;

			m_texUV[i++] = p_2by3;	//rt
			m_texUV[i++] = p_2by3;
			m_texUV[i++] = p_1by3;	//lb
			m_texUV[i++] = p_1by3;
			m_texUV[i++] = p_2by3;	//rb
			m_texUV[i++] = p_1by3;

			m_texUV[i++] = p_2by3;	//lt
			m_texUV[i++] = p_2by3;
			m_texUV[i++] = 1f;		//rt
			m_texUV[i++] = p_2by3;
			m_texUV[i++] = p_2by3;	//lb
			m_texUV[i++] = p_1by3;

			m_texUV[i++] = 1f;		//rt
			m_texUV[i++] = p_2by3;
			m_texUV[i++] = p_2by3;	//lb
			m_texUV[i++] = p_1by3;
			m_texUV[i++] = 1f;		//rb
			m_texUV[i++] = p_1by3;
			
			//segi 3
			m_texUV[i++] = 0f;		//lt
			// Bottom row samples v from 0 to 1/3.
			m_texUV[i++] = p_1by3;
			m_texUV[i++] = p_1by3;	//rt
			m_texUV[i++] = p_1by3;
			m_texUV[i++] = 0f;		//lb
			m_texUV[i++] = 0f;

			m_texUV[i++] = p_1by3;	//rt
			m_texUV[i++] = p_1by3;
			m_texUV[i++] = 0f;		//lb
			m_texUV[i++] = 0f;
			m_texUV[i++] = p_1by3;	//rb
			m_texUV[i++] = 0f;

			m_texUV[i++] = p_1by3;	//lt
			m_texUV[i++] = p_1by3;
			m_texUV[i++] = p_2by3;	//rt
			m_texUV[i++] = p_1by3;
			m_texUV[i++] = p_1by3;	//lb
			m_texUV[i++] = 0f;

			m_texUV[i++] = p_2by3;	//rt
			m_texUV[i++] = p_1by3;
			m_texUV[i++] = p_1by3;	//lb
			m_texUV[i++] = 0f;
			m_texUV[i++] = p_2by3;	//rb
			m_texUV[i++] = 0f;

			m_texUV[i++] = p_2by3;	//lt
			m_texUV[i++] = p_1by3;
			m_texUV[i++] = 1f;		//rt
			m_texUV[i++] = p_1by3;
			m_texUV[i++] = p_2by3;	//lb
			m_texUV[i++] = 0f;

			m_texUV[i++] = 1f;		//rt
			m_texUV[i++] = p_1by3;
			m_texUV[i++] = p_2by3;	//lb
			m_texUV[i++] = 0f;
			m_texUV[i++] = 1f;		//rb
			m_texUV[i++] = 0f;
		}
		
		/// <summary>
		/// After the base fields, reads width and height lines and rebuilds m_rect from the corners
		/// the base left in it, treating m_rect as x, y pairs in lt, rt, lb, rb order, so index 0
		/// is left, 1 top, 2 right and 5 bottom.
		/// </summary>
		public override void Load(StreamReader sr)
		{
			base.Load(sr);
			
			m_width		= Int32.Parse(sr.ReadLine());
			// Height is stored negated, so t - m_height below lies a full height from t on the
			// side away from b when b is less than t, and toward b when b is greater.
			m_height	= -(float)Int32.Parse(sr.ReadLine());

			//database 'y' + '+' to converse to open_gl system y coordinate
			
			int i = 0;
			float l = m_rect[0];
			float t = m_rect[1];
			float r = m_rect[2];
			float b = m_rect[5];

			// The corners are copied out first because m_rect is replaced here by the 108-float
			// grid.
			m_rect = new float[108];
			
			// Example: l = 10, r = 70, t = 40, b = 100, width 200, height 90 give quad sizes 20
			// and -20 and m_height -90; columns run 10..30, 30..190, 190..210 and rows 40..60,
			// 60..110, 110..130, so only the middle column and row stretch.
			m_quadLengthW = (r - l) / 3f;
			// Negated, like m_height above.
			m_quadLengthH = -(b - t) / 3f;

			//segi 1
			m_rect[i++] = l;
			// Top row: left corner, stretched top edge, right corner, each written as the two
			// triangles matching the UV order.
			m_rect[i++] = t;
			m_rect[i++] = l + m_quadLengthW;
			m_rect[i++] = t;
			m_rect[i++] = l;
			m_rect[i++] = t - m_quadLengthH;

			m_rect[i++] = l + m_quadLengthW;
			m_rect[i++] = t;
			m_rect[i++] = l;
			m_rect[i++] = t - m_quadLengthH;
			m_rect[i++] = l + m_quadLengthW;
			m_rect[i++] = t - m_quadLengthH;

			m_rect[i++] = l + m_quadLengthW;
			m_rect[i++] = t;
			m_rect[i++] = l + m_width - m_quadLengthW;
			m_rect[i++] = t;
			m_rect[i++] = l + m_quadLengthW;
			m_rect[i++] = t - m_quadLengthH;

			m_rect[i++] = l + m_width - m_quadLengthW;
			m_rect[i++] = t;
			m_rect[i++] = l + m_quadLengthW;
			m_rect[i++] = t - m_quadLengthH;
			m_rect[i++] = l + m_width - m_quadLengthW;
			m_rect[i++] = t - m_quadLengthH;

			m_rect[i++] = l + m_width - m_quadLengthW;
			m_rect[i++] = t;
			m_rect[i++] = l + m_width;
			m_rect[i++] = t;
			m_rect[i++] = l + m_width - m_quadLengthW;
			m_rect[i++] = t - m_quadLengthH;

			m_rect[i++] = l + m_width;
			m_rect[i++] = t;
			m_rect[i++] = l + m_width - m_quadLengthW;
			m_rect[i++] = t - m_quadLengthH;
			m_rect[i++] = l + m_width;
			m_rect[i++] = t - m_quadLengthH;

			//segi 2
			m_rect[i++] = l;
			// Middle row runs from one corner height past t to one corner height short of t -
			// m_height.
			m_rect[i++] = t - m_quadLengthH;
			m_rect[i++] = l + m_quadLengthW;
			m_rect[i++] = t - m_quadLengthH;
			m_rect[i++] = l;
			m_rect[i++] = t - m_height + m_quadLengthH;

			m_rect[i++] = l + m_quadLengthW;
			m_rect[i++] = t - m_quadLengthH;
			m_rect[i++] = l;
			m_rect[i++] = t - m_height + m_quadLengthH;
			m_rect[i++] = l + m_quadLengthW;
			m_rect[i++] = t - m_height + m_quadLengthH;

			m_rect[i++] = l + m_quadLengthW;
			m_rect[i++] = t - m_quadLengthH;
			m_rect[i++] = l + m_width - m_quadLengthW;
			m_rect[i++] = t - m_quadLengthH;
			m_rect[i++] = l + m_quadLengthW;
			m_rect[i++] = t - m_height + m_quadLengthH;

			m_rect[i++] = l + m_width - m_quadLengthW;
			m_rect[i++] = t - m_quadLengthH;
			m_rect[i++] = l + m_quadLengthW;
			m_rect[i++] = t - m_height + m_quadLengthH;
			m_rect[i++] = l + m_width - m_quadLengthW;
			m_rect[i++] = t - m_height + m_quadLengthH;

			m_rect[i++] = l + m_width - m_quadLengthW;
			m_rect[i++] = t - m_quadLengthH;
			m_rect[i++] = l + m_width;
			m_rect[i++] = t - m_quadLengthH;
			m_rect[i++] = l + m_width - m_quadLengthW;
			m_rect[i++] = t - m_height + m_quadLengthH;

			m_rect[i++] = l + m_width;
			m_rect[i++] = t - m_quadLengthH;
			m_rect[i++] = l + m_width - m_quadLengthW;
			m_rect[i++] = t - m_height + m_quadLengthH;
			m_rect[i++] = l + m_width;
			m_rect[i++] = t - m_height + m_quadLengthH;

			//segi 3
			m_rect[i++] = l;
			// Bottom row ends at t - m_height, the box's full height from t.
			m_rect[i++] = t - m_height + m_quadLengthH;
			m_rect[i++] = l + m_quadLengthW;
			m_rect[i++] = t - m_height + m_quadLengthH;
			m_rect[i++] = l;
			m_rect[i++] = t - m_height;

			m_rect[i++] = l + m_quadLengthW;
			m_rect[i++] = t - m_height + m_quadLengthH;
			m_rect[i++] = l;
			m_rect[i++] = t - m_height;
			m_rect[i++] = l + m_quadLengthW;
			m_rect[i++] = t - m_height;

			m_rect[i++] = l + m_quadLengthW;
			m_rect[i++] = t - m_height + m_quadLengthH;
			m_rect[i++] = l + m_width - m_quadLengthW;
			m_rect[i++] = t - m_height + m_quadLengthH;
			m_rect[i++] = l + m_quadLengthW;
			m_rect[i++] = t - m_height;

			m_rect[i++] = l + m_width - m_quadLengthW;
			m_rect[i++] = t - m_height + m_quadLengthH;
			m_rect[i++] = l + m_quadLengthW;
			m_rect[i++] = t - m_height;
			m_rect[i++] = l + m_width - m_quadLengthW;
			m_rect[i++] = t - m_height;

			m_rect[i++] = l + m_width - m_quadLengthW;
			m_rect[i++] = t - m_height + m_quadLengthH;
			m_rect[i++] = l + m_width;
			m_rect[i++] = t - m_height + m_quadLengthH;
			m_rect[i++] = l + m_width - m_quadLengthW;
			m_rect[i++] = t - m_height;

			m_rect[i++] = l + m_width;
			m_rect[i++] = t - m_height + m_quadLengthH;
			m_rect[i++] = l + m_width - m_quadLengthW;
			m_rect[i++] = t - m_height;
			m_rect[i++] = l + m_width;
			m_rect[i++] = t - m_height;
		}
		
		/// <summary>
		/// Setting Width or Height only stores the value; the grid built in Load is not rebuilt, so
		/// drawing does not change. Height reads back negated.
		/// </summary>
		public float Width
		{
			get {return m_width;}
			set {m_width = value;}
		}

		public float Height
		{
			get {return m_height;}
			set {m_height = value;}
		}
	}
}
