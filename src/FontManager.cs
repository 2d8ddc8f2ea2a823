/*
 * Loads a set of fonts from one stream and finds them by name with a linear search; GetFont
 * returns null for an unknown name.
 */
using System.Collections.Generic;
using System.IO;

namespace WormTD {
	public class FontManager {
		protected List<BFont> m_fontList;

		public FontManager() {
			m_fontList = new List<BFont>();
		}
		
		public void Load(TextureManager texMgr, StreamReader sr) {
			m_fontList.Clear();
			
			int count = int.Parse(sr.ReadLine());
			for(int i=0;i<count;i++) {
				BFont font = new BFont(texMgr);
				font.Load(sr);
				
				// A font with a repeated name is skipped only after it is fully read, so the
				// stream stays aligned for the next font; the first font with a name is kept.
				if(IsExist(font.Name))
					continue;
				
				m_fontList.Add(font);
			}
		}
		
		protected bool IsExist(string name) {
			for(int i=0;i<m_fontList.Count;i++) {
				if(m_fontList[i].Name == name)
					return true;
			}
			
			return false;
		}
		
		public BFont GetFont(string name) {
			for(int i=0;i<m_fontList.Count;i++) {
				if(m_fontList[i].Name == name)
					return m_fontList[i];
			}
			
			return null;
		}
		
		public List<BFont> FontList {
			get { return m_fontList; }
		}
	}
}
