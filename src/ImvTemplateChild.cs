using OpenTK.Graphics;
using OpenTK.Graphics.ES11;
using System.Collections.Generic;
using System.IO;

#if !GFX_LOCAL
using OpenTK.Platform.Android;
#endif





namespace WormTD
{
	/// <summary>
	/// Associated Constructor:<br></br>
	/// public ImvTemplateChild(Profile profile, FontManager fntMgr,
	/// TextureManager texMgr, string name)
	/// </summary>
	public class ImvTemplateChild : ImvScriptButton
	{
		protected ImvTemplateParent m_parent;

		protected FontManager m_fntMgr;

		protected List<Obraria> m_obrariaList;

		protected string m_parentName;

		protected float m_widthDiv2;
		protected float m_heightDiv2;





		//! Public Constructors

		/// <summary>
		/// The constructor for the Template Child. This class is one of the
		/// template classes.
		/// </summary>
		/// <param name="profile">the pointer to the active profile.</param>
		/// <param name="fntMgr">The pointer to the FontManager.</param>
		/// <param name="texMgr">The pointer to the TextureManager.</param>
		public ImvTemplateChild(Profile profile, FontManager fntMgr,
			TextureManager texMgr, string name) : base(profile, texMgr, name)
		{
			m_type = Common.IMV_TYPE_TEMPLATE_CHILD;
			m_fntMgr = fntMgr;
			m_parent = null;
			m_obrariaList = new List<Obraria>();
		}



		//! Public Functions

		/// <summary>
		/// Get the pointer to an Obraria located in this Template Child.
		/// </summary>
		/// <param name="name">The name of the Obraria.</param>
		/// <returns>
		/// NULL - no match for the name.<br>
		/// or</br>
		/// A valid pointer.<br></br>
		/// </returns>
		public Obraria GetObraria(string name)
		{
			for(int i=0; i<m_obrariaList.Count; i++)
			{
				if(m_obrariaList[i].Name == name)
					return m_obrariaList[i];
			}

			return null;
		}



		//! Public (Virtual) Inherited Functions

		/// <summary>
		/// With Obraria Template, we don't need to load any texture at all.
		/// </summary>
		/// <param name="texName">Not used in this class.</param>
		/// <param name="isAtlas">Not used in this class.</param>
		/// <param name="texSubName">Not used in this class.</param>
		public override void LoadTexture(string texName, bool isAtlas,
			string texSubName)
		{
			return;
		}

		/// <summary>
		/// This function will render itself and all children within the class.
		/// </summary>
		/// <param name="timeLapsed">The time lapsed since the last frame.</param>
		public override void Draw(float timeLapsed)
		{
			GL.PushMatrix();
			GL.Translate(m_rect[0], m_rect[1], 0);

			for(int i=0; i<m_obrariaList.Count; i++)
				m_obrariaList[i].Draw(timeLapsed);

			GL.PopMatrix();
		}

		/// <summary>
		/// Basically the same as ImvInputFile, this class also has parent name
		///	which is equal to its type. The layout of the *.vip file in Obraria
		/// Template Child:<br></br>
		/// 
		/// [STRING] Class Name<br></br>
		/// [INT] Index of the Obraria<br></br>
		/// [INT] X position of the Obraria on the screen<br></br>
		/// [INT] Y position of the Obraria on the screen<br></br>
		/// [INT] Width of the Obraria<br></br>
		/// [INT] Height of the Obraria<br></br>
		/// [INT] Index of the image<br></br>
		/// [BOOL] Use alpha channel or not<br></br>
		/// [BOOL] Scale filtering used or not<br></br>
		/// [FLOAT] The "Blue" color value for Color*.<br></br>
		/// [FLOAT] The "Green" color value for Color*.<br></br>
		/// [FLOAT] The "Red" color value for Color*.<br></br>
		/// [BOOL] This image should ignore scale<br></br>
		/// [BOOL] No need to use this value for iPad<br></br>
		/// [BOOL] This image is atlas or not<br></br>
		/// [STRING] The texture name if this image is atlas<br></br>
		/// [FLOAT] The "Blue" color value for Color+.<br></br>
		/// [FLOAT] The "Green" color value for Color+.<br></br>
		/// [FLOAT] The "Red" color value for Color+.<br></br>
		/// [BOOL] Something related to Z2D<br></br>
		/// [BOOL] Save Label's "Align" in "Text Attribute" or not<br></br>
		/// [BOOL] Time lapse related - for alive/dead<br></br>
		/// [FLOAT] Time lapse related - wait for it to become alive<br></br>
		/// [FLOAT] Time lapse related - wait for it to become dead<br></br>
		/// [BOOL] The image will be scaled based on time lapse or not<br></br>
		/// [STRING] Always zero. No need to care about this at all.<br></br>
		/// [INT] The type and related data - type value<br></br>
		/// [ANY] The type and related data - data value<br></br>
		/// ...<br></br>
		/// [STRING] This child's parent name<br></br>
		/// [INT] How many Imavies her parent class needs to load<br></br>
		/// [STRING] Class Name<br></br>
		/// [INT] Index of the Obraria<br></br>
		/// [INT] X position of the Obraria on the screen<br></br>
		/// [INT] Y position of the Obraria on the screen<br></br>
		/// ...<br></br>
		/// </summary>
		/// <param name="sr">A valid input file stream.</param>
		public override void Load(StreamReader sr)
		{
			base.Load(sr);

			m_parentName = sr.ReadLine();

			int sz = int.Parse(sr.ReadLine());

			for(int i=0; i<sz; i++)
				m_obrariaList.Add(LoadSingleObraria(
					m_profile, m_fntMgr, sr));

			float xCenter = (m_rect[0] + m_rect[2]) / 2;
			float yCenter = (m_rect[1] + m_rect[5]) / 2;
			float xBias = xCenter - m_rect[0];
			float yBias = yCenter - m_rect[1];

			m_rect[0] += xBias;	// left
			m_rect[1] += yBias;	// top
			m_rect[2] += xBias;	// right
			m_rect[5] += yBias;	// bottom

			m_widthDiv2 = (m_rect[2] - m_rect[0]) / 2;
			m_heightDiv2 = (m_rect[5] - m_rect[1]) / 2;
		}

		public void LoadParentWithoutFillData(ObrariaManager imvMgr)
		{
			for(int i=0; i<imvMgr.ObrariaList.Count; i++)
			{
				if(imvMgr.ObrariaList[i].Name == m_parentName)
					m_parent = (ImvTemplateParent) imvMgr.ObrariaList[i];
			}
		}


		
		public string ParentName
		{
			get
			{
				if(m_parent == null)
					return "";

				return m_parent.Name;
			}
		}

		/// <summary>
		/// The getter to the Obraria List.
		/// </summary>
		/// <returns>A list of pointers to all the Imavies in this class.</returns>
		public List<Obraria> ObrariaList
		{
			get
			{
				return m_obrariaList;
			}
		}
	}
}
