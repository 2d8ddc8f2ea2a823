/*
 * Describes one wave as three parallel lists: an enemy type, a delay in seconds and a path name,
 * with one entry per spawn. StartPlay resets the cursor. Each Update call counts the current delay
 * down, and when it reaches zero asks WaveManager to spawn that entry and loads the next delay.
 * ProceedToNearestEnemy spawns the next entry at once. Both loaders store delays in milliseconds
 * and divide them by 1000.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace WormTD
{
	public class WaveData
	{
		protected EnemyManager m_enemyMgr;
		protected WaveManager m_waveMgr;
		/// <summary>
		/// m_typeList, m_delayList and m_pathList share one index per spawn entry, so they must
		/// always have equal length.
		/// </summary>
		protected List<byte> m_typeList;
		protected List<float> m_delayList;
		protected List<string> m_pathList;
		protected float m_tickCount;
		protected int m_playIdx;
		protected float m_nextDelay;
		public WaveData (EnemyManager enemyMgr,WaveManager waveMgr)
		{
			m_enemyMgr = enemyMgr;
			m_waveMgr = waveMgr;
			m_typeList = new List<byte>();
			m_delayList = new List<float>();
			m_pathList = new List<string>();
			m_tickCount = 0;
		}
		public void StartPlay(){
			m_tickCount = 0;
			m_playIdx = 0;
			if(m_playIdx<m_delayList.Count){
				m_nextDelay = m_delayList[0];
			}else{
				m_nextDelay = 0;
			}
		}
		/// <summary>
		/// Returns true once every entry has been spawned, and spawns at most one entry per call.
		/// Leftover negative time is dropped when the next delay is loaded. With a 1.0 delay and
		/// ticks of 0.3, the fourth call reaches -0.2 and spawns, and the next countdown starts
		/// from its full value.
		/// </summary>
		public bool Update(float tick,ref int spawnType){
			if(m_playIdx>=m_typeList.Count)
				return true;
			m_nextDelay -= tick;
			if(m_nextDelay<=0.0f){
				spawnType = m_typeList[m_playIdx];
				SpawnEnemy(m_playIdx);
				m_playIdx ++;
				if(m_playIdx<m_delayList.Count){
					m_nextDelay = m_delayList[m_playIdx];
				}
			}
			m_tickCount += tick;
			return false;
		}
		/// <summary>
		/// Spawns the next entry immediately and returns the delay time that was skipped. It
		/// requires m_playIdx to be below the entry count, or the list indexer throws.
		/// </summary>
		public float ProceedToNearestEnemy(ref int spawnType) {
			float ret = m_nextDelay;
			m_nextDelay = 0;
			spawnType = m_typeList[m_playIdx];
			SpawnEnemy(m_playIdx);
			m_playIdx ++;
			if(m_playIdx<m_delayList.Count){
				m_nextDelay = m_delayList[m_playIdx];
			}
			return ret;
		}
		protected void SpawnEnemy(int idx){
			m_waveMgr.SpawnEnemy(m_typeList[idx],m_pathList[idx]);
		}
		public void Load(StreamReader sr){
			string[] ps;
			int cnt = int.Parse(sr.ReadLine());
			m_typeList.Clear();
			m_delayList.Clear();
			m_pathList.Clear();
			for(int i=0;i<cnt;i++){
				ps = sr.ReadLine().Split(' ');
				m_typeList.Add(byte.Parse(ps[0]));
				// A line "2 1500 Path_000" becomes type 2, a 1.5 second delay and path Path_000.
				m_delayList.Add(((float)int.Parse(ps[1]))/1000);
				m_pathList.Add(ps[2]);
			}
		}
		public void Load(BinaryReader br){
			// The binary entry count is an Int16. Each entry is a type byte, an Int32 delay in
			// milliseconds and a length-prefixed name.
			int cnt = br.ReadInt16();
			m_typeList.Clear();
			m_delayList.Clear();
			m_pathList.Clear();
			for(int i=0;i<cnt;i++){
				m_typeList.Add(br.ReadByte());
				m_delayList.Add(((float)br.ReadInt32())/1000);
				m_pathList.Add(ReadString(br));
			}
		}
		/// <summary>
		/// Reads the same fields in the same order as Load(BinaryReader) but keeps none of them.
		/// </summary>
		public void LoadSkip(BinaryReader br){
			int cnt = br.ReadInt16();
			for(int i=0;i<cnt;i++){
				br.ReadByte();
				br.ReadInt32();
				ReadString(br);
			}
		}
		protected string ReadString(BinaryReader br){
			byte size = br.ReadByte();
			byte[] byteData = new byte[size];
			br.Read(byteData,0,size);//ヌル文字は無いので、sizel抜けても大丈夫。
			char[] charData = new char[size];
			for(int c=0;c<size;c++){
				charData[c] = (char)byteData[c];
			}
			return new string(charData,0,size);
		}
		public List<byte> TypeList{
			get{return m_typeList;}
		}
		public List<string> PathList{
			get{return m_pathList;}
		}
		public int PlayIdx{
			get{return m_playIdx;}
		}
	}
}
