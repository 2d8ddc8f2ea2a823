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
	/// public ImvTemplateParent(Profile profile, FontManager fntMgr,
	/// TextureManager texMgr, string name)
	/// </summary>
	public class ImvTemplateParent : ImvScriptButton
	{
		protected FontManager m_fntMgr;

		protected List<Obraria> m_obrariaList;





		//! Public Constructors

		/// <summary>
		/// The constructor for the Obraria template parent.
		/// </summary>
		/// <param name="profile">The pointer to active profile.</param>
		/// <param name="fntMgr">The pointer to the global font manager.</param>
		/// <param name="texMgr">The pointer to the global texture manager.</param>
		public ImvTemplateParent(Profile profile, FontManager fntMgr,
			TextureManager texMgr, string name) : base(profile, texMgr, name)
		{
			m_type = Common.IMV_TYPE_TEMPLATE_PARENT;
			m_fntMgr = fntMgr;
			m_obrariaList = new List<Obraria>();
		}



		//! Public Functions

		/// <summary>
		/// Add a single Obraria to the end of the Obraria Parent.
		/// </summary>
		/// <param name="obraria">A single Obraria pointer.</param>
		public void Add(Obraria obraria)
		{
			m_obrariaList.Add(obraria);
		}

		/// <summary>
		/// Remove the Obraria with a name from Obraria Parent.
		/// </summary>
		/// <param name="name">The name of the target Obraria.</param>
		public void Remove(string name)
		{
			for(int i=0; i<m_obrariaList.Count; i++)
			{
				if(m_obrariaList[i].Name == name)
				{
					m_obrariaList.RemoveAt(i);

					return;
				}
			}
		}

		/// <summary>
		/// Get the pointer to an Obraria located in Obraria Parent.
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

		/// <summary>
		/// Move an Obraria up in the Obraria Parent.
		/// </summary>
		/// <param name="obraria">The pointer to an Obraria.</param>
		/// <returns>False - failed to move.<br></br>True - successful.</returns>
		public bool MoveUp(Obraria obraria)
		{
			for(int i=0; i<m_obrariaList.Count; i++)
			{
				if(m_obrariaList[i] == obraria)
				{
					if(i < 1)
						return false;

					m_obrariaList.Insert(i-1, obraria);
					m_obrariaList.RemoveAt(i+1);

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Move an Obraria down in the Obraria Parent.
		/// </summary>
		/// <param name="obraria">The pointer to an Obraria.</param>
		/// <returns>False - failed to move.<br></br>True - successful.</returns>
		public bool MoveDown(Obraria obraria)
		{
			for(int i=0; i<m_obrariaList.Count; i++)
			{
				if(m_obrariaList[i] == obraria)
				{
					if(i > m_obrariaList.Count - 2)
						return false;

					m_obrariaList.Insert(i+2, obraria);
					m_obrariaList.RemoveAt(i);

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Same as the function with pointer parameter, except a name is used to
		/// specify the target Obraria.
		/// </summary>
		/// <param name="name">The name of the Obraria.</param>
		/// <returns>False - failed to move.<br></br>True - successful.</returns>
		public bool MoveUp(string name)
		{
			Obraria obraria = GetObraria(name);

			if(obraria == null)
				return false;

			return MoveUp(obraria);
		}

		/// <summary>
		/// Same as the function with pointer parameter, except a name is used to
		/// specify the target Obraria.
		/// </summary>
		/// <param name="name">The name of the Obraria.</param>
		/// <returns>False - failed to move.<br></br>True - successful.</returns>
		public bool MoveDown(string name)
		{
			Obraria obraria = GetObraria(name);

			if(obraria == null)
				return false;

			return MoveDown(obraria);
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
		/// This function should NOT be called in this class.
		/// </summary>
		public override void Draw(float timeLapsed)
		{
			return;
		}

		/// <summary>
		/// The layout of the *.vip file in Obraria Tamplate Parent:<br></br>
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
		/// [INT] The type and related data - type value.<br></br>
		/// [ANY] The type and related data - data value.<br></br>
		/// ...<br></br><br></br><br></br>
		/// [STRING] Class Name<br></br>
		/// [INT] Index of the Obraria<br></br>
		/// [INT] X position of the Obraria on the screen<br></br>
		/// [INT] Y position of the Obraria on the screen<br></br>
		/// [INT] Width of the Obraria<br></br>
		/// [INT] Height of the Obraria<br></br>
		/// ...<br></br>
		/// </summary>
		/// <param name="sr">A valid input file stream.</param>
		public override void Load(StreamReader sr)
		{
			base.Load(sr);

			int sz = int.Parse(sr.ReadLine());

			for(int i=0; i<sz; i++)
				m_obrariaList.Add(LoadSingleObraria(
					m_profile, m_fntMgr, sr));
		}



		//! Getters and Seters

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

		
		public FontManager FntMgr
		{
			get
			{
				return m_fntMgr;
			}
		}
	}
}
