using System;
using System.Collections.Generic;
using System.IO;
namespace WormTD
{
	/// <summary>
	/// Keeps one template per tower kind. Placed towers clone a template found by slot type or by
	/// the name an upgrade changes to.
	/// </summary>
	public class TowerManager
	{
		#region Members
		protected Profile m_profile = null;
		protected TextureManager m_texMgr = null;
		protected FontManager m_fntMgr = null;
		protected BulletManager m_bulletMgr = null;
		protected List<bTower> m_templateList = null;
		#endregion
		
		#region Constructor/Destructor
		public TowerManager (Profile profile,TextureManager texMgr,FontManager fntMgr,BulletManager bulletMgr)
		{
			m_profile = profile;
			m_texMgr = texMgr;
			m_fntMgr = fntMgr;
			m_bulletMgr = bulletMgr;
			m_templateList = new List<bTower>();
		}
		#endregion
		
		#region Public interface
		public bTower GetTemplateByType(byte value){
			for(int i=0;i<m_templateList.Count;i++){
				if(m_templateList[i].Id==value){
					return m_templateList[i];
				}
			}
			return null;
		}
		public bTower GetTemplateByName(string name){
			for(int i=0;i<m_templateList.Count;i++){
				if(m_templateList[i].Name==name){
					return m_templateList[i];
				}
			}
			return null;
		}
		/// <summary>
		/// A count line, then per tower a header of name, id (the slot type), texture, isAtlas and
		/// sub-image, then the lines bTower.Load reads. The bullets must be loaded first.
		/// </summary>
		public void Load(StreamReader sr){
			int cnt = int.Parse(sr.ReadLine());
			m_templateList.Clear();
			for(int i=0;i<cnt;i++){
				bTower newTwr = new bTower(m_profile,m_texMgr,m_fntMgr,sr.ReadLine(),m_bulletMgr);
				newTwr.Id = byte.Parse(sr.ReadLine());
				string tex = sr.ReadLine();
				bool isAtlas = bool.Parse(sr.ReadLine());
				newTwr.LoadTexture(tex,isAtlas,sr.ReadLine());
				newTwr.Load(sr);
				m_templateList.Add(newTwr);
			}
		}
		#endregion
		
		#region Properties
		public List<bTower> TowerList{
			get{return m_templateList;}
		}
		#endregion
	}
}
