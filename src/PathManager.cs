/*
 * Holds named paths and hands them out by name, loading them from a text or binary stream. The
 * binary layout is a one-byte count, then for each path its name as a length-prefixed byte string,
 * followed by that path's own data. LoadSkip reads the same layout and keeps nothing, which
 * advances a reader past the block.
 */
using System.IO;
using System.Collections.Generic;
namespace WormTD
{
	public class PathManager
	{
		protected List<bPath> m_pathList = null;
		protected bPointF m_lastPos;
		protected bPath m_selPath = null;
		protected int m_selPathIdx = -1;
		public PathManager ()
		{
			m_pathList = new List<bPath>();
			m_lastPos = new bPointF(0,0);
			m_selPath = null;
			m_selPathIdx = -1;
		}
		/// <summary>
		/// Finds the lowest unused name of the form Path_NNN. With Path_000 and Path_001 present,
		/// the scan matches 000, restarts, matches 001, restarts, and returns Path_002.
		/// </summary>
		protected string GetFreeName(){
			string prefix = "Path_";
			int cnt = 0;
			for(int i=0;i<m_pathList.Count;i++){
				if(m_pathList[i].Name == prefix+cnt.ToString("000")){
					cnt ++;
					// Setting i to -1 restarts the scan at index 0 after the loop increment,
					// because a name already passed could match the new number.
					i=-1;
				}
			}
			return prefix+cnt.ToString("000");
		}
		public bPath CreateNewPath(){
			bPath newPath = new bPath(GetFreeName());
			m_pathList.Add(newPath);
			// Only the path reference is selected; m_selPathIdx is left unchanged.
			m_selPath = newPath;
			return newPath;
		}
		public bPath GetPathByName(string name){
			for(int i=0;i<m_pathList.Count;i++){
				if(m_pathList[i].Name==name){
					return m_pathList[i];
				}
			}
			return null;
		}
		public void RemovePathByName(string name){
			for(int i=0;i<m_pathList.Count;i++){
				if(m_pathList[i].Name==name){
					// Removes only the first path with that name, then stops.
					m_pathList.RemoveAt(i);
					return;
				}
			}
		}
		public void Load(StreamReader sr){
			int cnt = int.Parse(sr.ReadLine());
			m_pathList.Clear();
			for(int i=0;i<cnt;i++){
				m_pathList.Add(new bPath(sr.ReadLine()));
				m_pathList[m_pathList.Count-1].Load(sr);
			}
		}
		public void Load(BinaryReader br){
			// The count is a single byte, so a binary block holds at most 255 paths.
			int cnt = br.ReadByte();
			m_pathList.Clear();
			for(int i=0;i<cnt;i++){
				m_pathList.Add(new bPath(ReadString(br)));
				m_pathList[m_pathList.Count-1].Load(br);
			}
		}
		public void LoadSkip(BinaryReader br){
			int cnt = br.ReadByte();
			bPath tempPath = new bPath("skippath");
			for(int i=0;i<cnt;i++){
				ReadString(br);
				tempPath.LoadSkip(br);
			}
		}
		protected string ReadString(BinaryReader br){
			// The length is one byte, so names are at most 255 characters. Each byte is widened
			// directly to a char.
			byte size = br.ReadByte();
			byte[] byteData = new byte[size];
			br.Read(byteData,0,size);//ヌル文字は無いので、sizel抜けても大丈夫。
			char[] charData = new char[size];
			for(int c=0;c<size;c++){
				charData[c] = (char)byteData[c];
			}
			return new string(charData,0,size);
		}
		public List<bPath> PathList{
			get{return m_pathList;}
		}
		public bPath SelectedPath{
			set{m_selPath = value;}
		}
		public int SelectedPathIdx{
			set{m_selPathIdx = value;}
		}
	}
}
