/*
 * Owns a fixed pool of 24 GL texture names, which it generates when constructed, so it must be
 * built while a GL context is current. The public LoadTexture maps a file base name to a bundled
 * drawable resource, uploads it into the next free slot once and returns the same GL id on later
 * calls; unknown names give -1. ActivateTexture binds an id for drawing. Both it and the upload
 * path record the last bound id, so repeated binds are skipped. The Android context it holds is
 * also lent to Obraria for reading atlas info assets.
 */
using Android;
using Android.Content;
using Android.Graphics;
using Android.Opengl;
using OpenTK;
using OpenTK.Graphics.ES11;
using System.IO;


namespace WormTD
{
	public class TextureManager
	{
		/// <summary>
		/// The last texture bound to Texture2D, or -1 before any bind.
		/// </summary>
		protected int m_lastId;
		
		protected int[] m_texArray;
		/// <summary>
		/// Base names kept parallel to m_texArray, with "" marking a free slot. m_texCount is the
		/// next slot to fill and only grows.
		/// </summary>
		protected string[] m_texName;
		protected int m_texMaxCount;
		protected int m_texCount;
		
		protected Context m_context;
		
		public TextureManager(Context context)
		{
			m_lastId = -1;
			
			m_context = context;
			
			m_texMaxCount = 24;

			m_texArray = new int[m_texMaxCount];
			m_texName  = new string[m_texMaxCount];
			
			// Free slots hold "" rather than null. An empty lookup name therefore matches the
			// first free slot and returns its id without loading anything.
			for(int i = 0; i < m_texMaxCount; i++) m_texName[i] = "";
			
			GL.GenTextures(m_texMaxCount, m_texArray);
		}
		
		/// <summary>
		/// Binds texId, sets linear filtering and edge clamping on both axes, decodes the resource
		/// into a bitmap and uploads it as mip level 0. Recycle frees the bitmap's pixel memory
		/// once GL has its own copy.
		/// </summary>
		private void LoadTexture(int resourceId, int texId)
		{
			GL.BindTexture(All.Texture2D, texId);
			m_lastId = texId;
			
			GL.TexParameterx(All.Texture2D, All.TextureMagFilter, (int)All.Linear);
			GL.TexParameterx(All.Texture2D, All.TextureMinFilter, (int)All.Linear);
			GL.TexParameterx(All.Texture2D, All.TextureWrapS, (int)All.ClampToEdge);
			GL.TexParameterx(All.Texture2D, All.TextureWrapT, (int)All.ClampToEdge);
			
			Bitmap bmp = BitmapFactory.DecodeResource(m_context.Resources, resourceId);
			
			GLUtils.TexImage2D((int)All.Texture2D, 0, bmp, 0);
			bmp.Recycle();
		}
		
		public int LoadTexture(string fileName)
		{	
			// The directory and extension are dropped, so "textures/play.png" and "play" share one
			// cache entry. Names are case-sensitive, as in "Font0".
			fileName = System.IO.Path.GetFileNameWithoutExtension(fileName);
			
			// The cache lookup checks all 24 slots and returns the id already loaded for this
			// name.
			for(int i = 0; i < m_texMaxCount; i++)
			{
				if(m_texName[i] == fileName) 
					return m_texArray[i];
			}
			
			switch(fileName)
			{			
			case "mainmenu":
				// Each case fills slot m_texCount, records the name, post-increments the count and
				// returns the slot just filled. The first load of any name uses slot 0 and leaves
				// the count at 1. After 24 distinct loads, the index passes the end of the arrays
				// and throws.
				LoadTexture(WormTD.Resource.Drawable.mainmenu, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "title":
				LoadTexture(WormTD.Resource.Drawable.title, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "menu":
				LoadTexture(WormTD.Resource.Drawable.menu, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "messagebox":
				LoadTexture(WormTD.Resource.Drawable.messagebox, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "Font0":
				LoadTexture(WormTD.Resource.Drawable.Font0, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "map":
				LoadTexture(WormTD.Resource.Drawable.map, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "mapbtn":
				LoadTexture(WormTD.Resource.Drawable.mapbtn, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "play":
				LoadTexture(WormTD.Resource.Drawable.play, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "upgback":
				LoadTexture(WormTD.Resource.Drawable.upgback, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "level01":
				LoadTexture(WormTD.Resource.Drawable.level01, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "level02":
				LoadTexture(WormTD.Resource.Drawable.level02, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "level03":
				LoadTexture(WormTD.Resource.Drawable.level03, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "level04":
				LoadTexture(WormTD.Resource.Drawable.level04, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "level05":
				LoadTexture(WormTD.Resource.Drawable.level05, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "level06":
				LoadTexture(WormTD.Resource.Drawable.level06, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "level07":
				LoadTexture(WormTD.Resource.Drawable.level07, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "level08":
				LoadTexture(WormTD.Resource.Drawable.level08, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "level09":
				LoadTexture(WormTD.Resource.Drawable.level09, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "level10":
				LoadTexture(WormTD.Resource.Drawable.level10, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "playbar":
				LoadTexture(WormTD.Resource.Drawable.playbar, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "worm1":
				LoadTexture(WormTD.Resource.Drawable.worm1, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			case "worm2":
				LoadTexture(WormTD.Resource.Drawable.worm2, m_texArray[m_texCount]);				
				m_texName[m_texCount++] = fileName;
				return m_texArray[m_texCount-1];
			}

			
			// Unknown names load nothing and return -1, which ActivateTexture rejects.
			return -1;
		}
		
		public bool ActivateTexture(int texId)
		{
			if(texId == -1) 	return false;
			
			// Skips redundant binds. The private LoadTexture binds directly, so it updates m_lastId
			// too.
			if(m_lastId == texId)	return true;
			
			GL.BindTexture(All.Texture2D, texId); 
			m_lastId = texId;
			
			return true;
		}
		
		
		/// <summary>
		/// Lets callers reach the Android assets and resources; Obraria opens its atlas info files
		/// through it.
		/// </summary>
		public Context GetContext()
		{
			return m_context;
		}
	}
}
