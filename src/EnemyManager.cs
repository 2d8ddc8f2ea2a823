/*
 * Keeps one template enemy per type byte, which WaveManager.SpawnEnemy copies into live enemies
 * through GetTemplateByType and Clone. Templates come from Load, which reads a text stream, or are
 * built on demand by GetTemplateByType for types Load did not supply. Both paths pick the enemy
 * class from the type byte. Both pass null for every constructor argument after the profile and
 * texture manager, so templates hold stats but no font, effect or enemy-list references.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace WormTD
{
	public class EnemyManager
	{
		#region Members
		protected Profile m_profile = null;
		protected TextureManager m_texMgr = null;
		/// <summary>
		/// Lookup is a linear scan that returns the first entry whose Type matches. If Load reads
		/// two templates with the same type, the later one is never returned.
		/// </summary>
		protected List<enyWTDnormal> m_templateList = null;
		#endregion
		
		#region Constructor/Destructor
		public EnemyManager (Profile profile,TextureManager texMgr)
		{
			m_profile = profile;
			m_texMgr = texMgr;
			m_templateList = new List<enyWTDnormal>();
		}
		#endregion
		
		#region Public interface
		/// <summary>
		/// Returns the cached template when one exists. Otherwise it builds a default instance of
		/// the class for that type, adds it to the list so later calls find it, and returns it.
		/// </summary>
		public enyWTDnormal GetTemplateByType(byte type){
			for(int i=0;i<m_templateList.Count;i++){
				if(m_templateList[i].Type==type){
					return m_templateList[i];
				}
			}
			enyWTDnormal newEny=null;
			switch(type){
			// The default branch and the listed plain types both produce enyWTDnormal, so any
			// unlisted byte still gets a usable template.
			default:
				newEny = new enyWTDnormal(m_profile,m_texMgr,null,null);
				break;
			case Common.ENEMY_TYPE_NORMAL:
			case Common.ENEMY_TYPE_KNIGHT:
			case Common.ENEMY_TYPE_FLIER:
			case Common.ENEMY_TYPE_UMBRELLA:
			case Common.ENEMY_TYPE_GOLD_KNIGHT:
			case Common.ENEMY_TYPE_FIREWORKS:
			case Common.ENEMY_TYPE_RAINCOAT:
			case Common.ENEMY_TYPE_SPECIAL:
				newEny = new enyWTDnormal(m_profile,m_texMgr,null,null);
				break;
			case Common.ENEMY_TYPE_CLONE:
				newEny = new enyWTDclone(m_profile,m_texMgr,null,null,null,null);
				break;
			case Common.ENEMY_TYPE_MEDIC:
			case Common.ENEMY_TYPE_DRUM:
				newEny = new enyWTDarea(m_profile,m_texMgr,null,null,null);
				break;
			case Common.ENEMY_TYPE_STEALTH:
				newEny = new enyWTDstealth(m_profile,m_texMgr,null,null);
				break;
			case Common.ENEMY_TYPE_ICE:
				newEny = new enyWTDice(m_profile,m_texMgr,null,null);
				break;
			case Common.ENEMY_TYPE_TRIBE:
				newEny = new enyWTDtribe(m_profile,m_texMgr,null,null,null,null);
				break;
			case Common.ENEMY_TYPE_SMALL:
				newEny = new enyWTDminion(m_profile,m_texMgr,null,null);
				break;
			case Common.ENEMY_TYPE_TWINHEAD:
				newEny = new enyWTDtwinhead(m_profile,m_texMgr,null,null,null,null);
				break;
			case Common.ENEMY_TYPE_TROJAN:
				newEny = new enyWTDtrojan(m_profile,m_texMgr,null,null,null,null);
				break;
			case Common.ENEMY_TYPE_BUTTERFLY1:
				newEny = new enyWTDbutterfly1(m_profile,m_texMgr,null,null,null);
				break;
			case Common.ENEMY_TYPE_BUTTERFLY2:
				newEny = new enyWTDbutterfly2(m_profile,m_texMgr,null,null,null);
				break;
			case Common.ENEMY_TYPE_CYCLOPS:
				newEny = new enyWTDcyclops(m_profile,m_texMgr,null,null);
				break;
			case Common.ENEMY_TYPE_GHOST:
				newEny = new enyWTDghost(m_profile,m_texMgr,null,null);
				break;
			}
			m_templateList.Add(newEny);
			return newEny;
		}
		public void Load(StreamReader sr){
			// The first line holds the template count. int.Parse throws on a non-numeric line, and
			// on null when the stream has already ended.
			int cnt = int.Parse(sr.ReadLine());
			// Clearing happens after the count parses, so a malformed count line leaves the
			// previous templates in place.
			m_templateList.Clear();
			for(int i=0;i<cnt;i++){
				byte type = byte.Parse(sr.ReadLine());
				enyWTDnormal newEny=null;
				// Same class dispatch as GetTemplateByType, except that the plain types are not
				// listed and fall to the default branch, which builds the same class.
				switch(type){
				default:
					newEny = new enyWTDnormal(m_profile,m_texMgr,null,null);
					break;
				case Common.ENEMY_TYPE_CLONE:
					newEny = new enyWTDclone(m_profile,m_texMgr,null,null,null,null);
					break;
				case Common.ENEMY_TYPE_MEDIC:
				case Common.ENEMY_TYPE_DRUM:
					newEny = new enyWTDarea(m_profile,m_texMgr,null,null,null);
					break;
				case Common.ENEMY_TYPE_STEALTH:
					newEny = new enyWTDstealth(m_profile,m_texMgr,null,null);
					break;
				case Common.ENEMY_TYPE_ICE:
					newEny = new enyWTDice(m_profile,m_texMgr,null,null);
					break;
				case Common.ENEMY_TYPE_TRIBE:
					newEny = new enyWTDtribe(m_profile,m_texMgr,null,null,null,null);
					break;
				case Common.ENEMY_TYPE_SMALL:
					newEny = new enyWTDminion(m_profile,m_texMgr,null,null);
					break;
				case Common.ENEMY_TYPE_TWINHEAD:
					newEny = new enyWTDtwinhead(m_profile,m_texMgr,null,null,null,null);
					break;
				case Common.ENEMY_TYPE_TROJAN:
					newEny = new enyWTDtrojan(m_profile,m_texMgr,null,null,null,null);
					break;
				case Common.ENEMY_TYPE_BUTTERFLY1:
					newEny = new enyWTDbutterfly1(m_profile,m_texMgr,null,null,null);
					break;
				case Common.ENEMY_TYPE_BUTTERFLY2:
					newEny = new enyWTDbutterfly2(m_profile,m_texMgr,null,null,null);
					break;
				case Common.ENEMY_TYPE_CYCLOPS:
					newEny = new enyWTDcyclops(m_profile,m_texMgr,null,null);
					break;
				case Common.ENEMY_TYPE_GHOST:
					newEny = new enyWTDghost(m_profile,m_texMgr,null,null);
					break;
				}
				// The template reads its own lines from the same reader, so afterwards the stream
				// sits at the next template's type line. Type is assigned after Load, so the value
				// from the file wins over anything Load set.
				newEny.Load(sr);
				newEny.Type = type;
				m_templateList.Add(newEny);
			}
		}
		#endregion
		
		#region Properties
		/// <summary>
		/// Returns the live list, so edits made by a caller change what GetTemplateByType finds.
		/// </summary>
		public List<enyWTDnormal> TemplateList{
			get{return m_templateList;}
		}
		public Profile profile{
			get{return m_profile;}
		}
		#endregion
	}
}
