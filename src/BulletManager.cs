using System;
using System.Collections.Generic;
using System.IO;
namespace WormTD
{
	/// <summary>
	/// Keeps one template per bullet name and the bullets in flight. Towers fire copies of the
	/// templates through AddBullet.
	/// </summary>
	public class BulletManager
	{
		#region Members
		protected TextureManager m_texMgr = null;
		protected List<bBullet> m_templateList = null;
		protected List<bBullet> m_bulletList = null;
		#endregion
		
		#region Constructor/Destructor
		public BulletManager (TextureManager texMgr)
		{
			m_texMgr = texMgr;
			m_templateList = new List<bBullet>();
			m_bulletList = new List<bBullet>();
		}
		#endregion
		
		#region Public interface
		public bBullet GetTemplateByName(string name){
			for(int i=0;i<m_templateList.Count;i++){
				if(m_templateList[i].Name==name){
					return m_templateList[i];
				}
			}
			return null;
		}
		public void AddBullet(bBullet template,enyWTDnormal target,float x,float y){
			bBullet newBlt = new bBullet(m_texMgr,target);
			newBlt.Clone(template);
			newBlt.SetPosX(x);
			newBlt.SetPosY(y);
			newBlt.CalcAngle();
			m_bulletList.Add(newBlt);
		}
		/// <summary>
		/// A bullet that returns 1 has hit or lost its target and is dropped.
		/// </summary>
		public void Update(float tick,List<enyWTDnormal> enemyList,int ghostCount,Android.Media.MediaPlayer hit){
			for(int i=0;i<m_bulletList.Count;i++){
				if(m_bulletList[i].Update(tick,enemyList,ghostCount,hit)==1){
					m_bulletList.RemoveAt(i);
					i--;
				}
			}
		}
		public void Draw(){
			for(int i=0;i<m_bulletList.Count;i++){
				m_bulletList[i].Draw();
			}
		}
		/// <summary>
		/// A count line, then the eleven lines bBullet.Load reads for each bullet.
		/// </summary>
		public void Load(StreamReader sr){
			int cnt = int.Parse(sr.ReadLine());
			m_templateList.Clear();
			for(int i=0;i<cnt;i++){
				bBullet newBlt = new bBullet(m_texMgr,null);
				newBlt.Load(sr);
				m_templateList.Add(newBlt);
			}
		}
		#endregion
		
		#region Properties
		public List<bBullet> BulletList{
			get{return m_bulletList;}
		}
		#endregion
	}
}
