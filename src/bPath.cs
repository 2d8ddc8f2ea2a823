/*
 * Holds a named list of integer points plus a size value, read from a text or binary stream.
 * LoadSkip consumes the binary layout without storing anything. Editing goes through AddPoint and
 * DeleteAt on the same point list.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace WormTD
{
	#region Base class
	public class bPath
	{
		protected string m_name;
		protected List<bPointF> m_pointList;
		protected int m_size;
		public bPath(string name){
			m_name = name;
			m_pointList = new List<bPointF>();
		}
		public void Load(StreamReader sr)
		{
			// The text layout is a size line, a count line, then one "x y" line per point.
			m_size = int.Parse(sr.ReadLine());
			int cnt = int.Parse(sr.ReadLine());
			m_pointList.Clear();
			for(int i=0;i<cnt;i++){
				string[] ps = sr.ReadLine().Split(' ');
				m_pointList.Add(new bPointF(int.Parse(ps[0]),int.Parse(ps[1])));
			}
		}
		public void Load(BinaryReader br)
		{
			// The binary layout is an Int16 size, an Int16 count, then Int16 x and y pairs.
			m_size = br.ReadInt16();
			int cnt = br.ReadInt16();
			m_pointList.Clear();
			for(int i=0;i<cnt;i++){
				m_pointList.Add(new bPointF(br.ReadInt16(),br.ReadInt16()));
			}
		}
		public void LoadSkip(BinaryReader br)
		{
			br.ReadInt16();
			int cnt = br.ReadInt16();
			for(int i=0;i<cnt;i++){
				br.ReadInt16();
				br.ReadInt16();
			}
		}
		public void AddPoint(int idx,bPointF point){
			// Inserts after idx. An idx of -1 puts the point first, and Count-1 appends it.
			m_pointList.Insert(idx+1,point);
		}
		public void DeleteAt(int idx){
			m_pointList.RemoveAt(idx);
		}
		public void Draw() {
		}
		public string Name{
			set{m_name=value;}
			get{return m_name;}
		}
		public List<bPointF> PointList{
			get{return m_pointList;}
		}
		public int Size{
			get{return m_size;}
		}
	}
	#endregion
}
