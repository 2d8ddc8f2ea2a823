using System;
using System.Collections.Generic;
namespace WormTD
{
	/// <summary>
	/// Draw order of the battlefield: enemies and towers by their screen y, so whatever stands
	/// lower on the screen is drawn over what stands behind it. IdxList points into the enemy list
	/// (TypeList 0) or the element list (TypeList 1).
	/// </summary>
	public class SortedDraw
	{
		#region Members
		protected List<int> m_idxList = null;
		protected List<byte> m_typeList = null;
		protected List<float> m_posYList = null;
		#endregion
		
		#region Constructor/Destructor
		public SortedDraw ()
		{
			m_idxList = new List<int>();
			m_typeList = new List<byte>();
			m_posYList = new List<float>();
		}
		#endregion
		
		#region Public interface
		public void Refill(List<enyWTDnormal> enemyList,List<Obraria> imvList){
			m_idxList.Clear();
			m_typeList.Clear();
			m_posYList.Clear();
			for(int i=0;i<enemyList.Count;i++){
				Insert(i,0,enemyList[i].PosY);
			}
			for(int i=0;i<imvList.Count;i++){
				if(imvList[i] is bTower){
					Insert(i,1,imvList[i].CenterY);
				}
			}
		}
		public void Draw(List<enyWTDnormal> enemyList,List<Obraria> imvList,float timeLapsed){
			for(int i=0;i<m_idxList.Count;i++){
				if(m_typeList[i]==0){
					enemyList[m_idxList[i]].Draw();
				}else{
					imvList[m_idxList[i]].Draw(timeLapsed);
				}
			}
		}
		#endregion
		
		#region Protected
		/// <summary>
		/// Keeps the lists ordered by y; an entry goes after those with the same y.
		/// </summary>
		protected void Insert(int idx,byte type,float posY){
			int pos = m_posYList.Count;
			while(pos>0 && m_posYList[pos-1]>posY){
				pos--;
			}
			m_idxList.Insert(pos,idx);
			m_typeList.Insert(pos,type);
			m_posYList.Insert(pos,posY);
		}
		#endregion
		
		#region Properties
		public List<int> IdxList{
			get{return m_idxList;}
		}
		public List<byte> TypeList{
			get{return m_typeList;}
		}
		#endregion
	}
}
