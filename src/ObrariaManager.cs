/*
 * Keeps a screen's elements in two lists, with gold-mine and frame glyphs held apart from
 * everything else. Load rebuilds the main list from a text stream, creating each element from its
 * type code; OnTouchEvent walks that list from the end so later-added elements see a touch first;
 * name lookup, replacement and removal take the first match in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;

using OpenTK.Graphics;

namespace WormTD
{
	public class ObrariaManager
	{
		protected List<Obraria> m_obrariaList;	//imvMove, etc
		protected List<Obraria> m_glyphList;		//glyph: goldtext, minebar, etc
		
		public ObrariaManager()
		{
			m_obrariaList	= new List<Obraria>();
			m_glyphList		= new List<Obraria>();
		}
		
		public void RestartLevel()
		{
			// Walks backwards so RemoveAt does not skip the element that shifts into the freed
			// slot; only towers and their upgrade and sell buttons go, while every glyph is
			// cleared.
			for(int i = m_obrariaList.Count - 1; i >= 0; --i)
				if(m_obrariaList[i] is bTower || m_obrariaList[i] is WTDbtnTowerUpg || m_obrariaList[i] is WTDbtnTowerSell)
					m_obrariaList.RemoveAt(i);
			
			m_glyphList.Clear();
		}
		
		/// <summary>
		/// Returns the first element, counting from the end of the list, whose own OnTouchEvent
		/// reports a tap, or null; elements below a returned one do not receive this event, and
		/// template parents and unlisted types are skipped.
		/// </summary>
		public Obraria OnTouchEvent(float x, float y, Android.Views.MotionEvent e, ref string val)
		{
			for(int i = m_obrariaList.Count - 1; i >= 0; --i)
			{
				switch(m_obrariaList[i].Type)
				{
				case Common.IMV_TYPE_TEMPLATE_PARENT:
					break;
				case Common.IMV_TYPE_BUTTON:
					// A button reporting a completed tap with effect BTN_EFCT_PASS_TO_BACK_BUTTON is not returned, and
					// the search goes on to elements below it.
					if(((ImvButton)m_obrariaList[i]).OnTouchEvent(x, y, e))
						if(((ImvButton)m_obrariaList[i]).EffectType != Common.BTN_EFCT_PASS_TO_BACK_BUTTON)
							return m_obrariaList[i];
					break;
				case Common.IMV_TYPE_SCRIPT_BUTTON:
					if(((ImvScriptButton)m_obrariaList[i]).OnTouchEvent(x, y, e))
						if(((ImvScriptButton)m_obrariaList[i]).EffectType != Common.BTN_EFCT_PASS_TO_BACK_BUTTON)
							return m_obrariaList[i];
					break;
				case Common.IMV_TYPE_TEMPLATE_CHILD:
					if(((ImvTemplateChild)m_obrariaList[i]).OnTouchEvent(x, y, e))
						if(((ImvTemplateChild)m_obrariaList[i]).EffectType != Common.BTN_EFCT_PASS_TO_BACK_BUTTON)
							return m_obrariaList[i];
					break;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Exact, case-sensitive linear search; with duplicate names only the first counts.
		/// </summary>
		public bool IsNameExist(string name)
		{
			for(int i = 0; i < m_obrariaList.Count; ++i)
				if(m_obrariaList[i].Name == name)
					return true;

			return false;
		}
		
		public Obraria GetObraria(string name)
		{
			for(int i = 0; i < m_obrariaList.Count; ++i)
				if(m_obrariaList[i].Name == name)
					return m_obrariaList[i];
			
			return null;
		}
		
		/// <summary>
		/// Only script text elements are processed, in list order.
		/// </summary>
		public void ProcessAllScript()
		{
			for(int i = 0; i < m_obrariaList.Count; ++i)
			{
				byte type = m_obrariaList[i].Type;
				if(type == Common.IMV_TYPE_SCRIPT_TEXT)
					((ImvScriptText)m_obrariaList[i]).ProcessScript();
			}
		}
		
		/// <summary>
		/// Routing is by runtime type, so these glyphs never enter ObrariaList and are not reached
		/// by name lookup or touch handling.
		/// </summary>
		public void Add(Obraria obraria)
		{
			if(obraria is WTDglpGoldMine || obraria is WTDglpFrame)
				m_glyphList.Add(obraria);
			else
				m_obrariaList.Add(obraria);
		}
		
		/// <summary>
		/// The replacement keeps the same index, and so the same touch order; if no element has
		/// that name nothing is added.
		/// </summary>
		public void Renew(Obraria obraria)
		{
			for(int i = 0; i < m_obrariaList.Count; ++i)
			{
				if(m_obrariaList[i].Name == obraria.Name)
				{
					m_obrariaList.RemoveAt(i);
					m_obrariaList.Insert(i, obraria);
					return;
				}
			}
		}
		
		public void Remove(string name)
		{
			Obraria p = GetObraria(name);
			if(p == null)
				return;
			
			Remove(p);
		}
		
		/// <summary>
		/// Substring match, so one call can remove many; walking backwards keeps the index valid
		/// after each removal.
		/// </summary>
		public void RemoveContain(string name)
		{
			for(int i = m_obrariaList.Count - 1; i >= 0; --i)
			{
				if(m_obrariaList[i].Name.Contains(name))
					Remove(m_obrariaList[i]);
			}
		}
		
		public void Remove(Obraria obraria)
		{
			m_obrariaList.Remove(obraria);
		}
		
		/// <summary>
		/// Each entry starts with five lines (name, type byte, texture name, atlas flag, atlas
		/// sub-name), then the type's own fields read by its Load. Only the main list is cleared.
		/// Texture types get LoadTexture after their Load; text, template and line types read the
		/// texture lines but take no texture here. An unknown type code creates nothing and reads
		/// no further lines for that entry.
		/// </summary>
		public void Load(Profile profile, FontManager fntMgr, TextureManager texMgr, StreamReader sr)
		{
			m_obrariaList.Clear();

			int len				= Int32.Parse(sr.ReadLine());
				
			for(int i = 0; i < len; ++i)
			{
				string name			= sr.ReadLine();
				byte type			= Byte.Parse(sr.ReadLine());
				string texName		= sr.ReadLine();
				bool isAtlas		= Boolean.Parse(sr.ReadLine());
				string texSubName	= sr.ReadLine();
				switch(type)
				{
				case Common.IMV_TYPE_STILL:
					m_obrariaList.Add(new ImvStill(texMgr, name));
					m_obrariaList[m_obrariaList.Count - 1].Load(sr);
					m_obrariaList[m_obrariaList.Count - 1].LoadTexture(texName, isAtlas, texSubName);
					break;
				
				case Common.IMV_TYPE_BUTTON:
					m_obrariaList.Add(new ImvButton(texMgr, name));
					m_obrariaList[m_obrariaList.Count - 1].Load(sr);
					m_obrariaList[m_obrariaList.Count - 1].LoadTexture(texName, isAtlas, texSubName);
					break;
				
				case Common.IMV_TYPE_MSG_BOX:
					m_obrariaList.Add(new ImvMessageBox(texMgr, name));
					m_obrariaList[m_obrariaList.Count - 1].Load(sr);
					m_obrariaList[m_obrariaList.Count - 1].LoadTexture(texName, isAtlas, texSubName);
					break;
				
				case Common.IMV_TYPE_TEXT:
					m_obrariaList.Add(new ImvText(fntMgr, texMgr, name));
					m_obrariaList[m_obrariaList.Count - 1].Load(sr);
					break;
				
				case Common.IMV_TYPE_SCRIPT_TEXT:
					m_obrariaList.Add(new ImvScriptText(profile, fntMgr, texMgr, name));
					m_obrariaList[m_obrariaList.Count - 1].Load(sr);
					break;

				case Common.IMV_TYPE_SCRIPT_BUTTON:
					m_obrariaList.Add(new ImvScriptButton(profile, texMgr, name));
					m_obrariaList[m_obrariaList.Count - 1].Load(sr);
					m_obrariaList[m_obrariaList.Count - 1].LoadTexture(texName, isAtlas, texSubName);
					break;
				
				case Common.IMV_TYPE_TEMPLATE_PARENT:
					m_obrariaList.Add(new ImvTemplateParent(profile, fntMgr, texMgr, name));
					m_obrariaList[m_obrariaList.Count - 1].Load(sr);
					break;
				
				case Common.IMV_TYPE_TEMPLATE_CHILD:
					m_obrariaList.Add(new ImvTemplateChild(profile, fntMgr, texMgr, name));
					m_obrariaList[m_obrariaList.Count - 1].Load(sr);
					break;
				
				case Common.IMV_TYPE_SCRIPT_STILL:
					m_obrariaList.Add(new ImvScriptStill(profile, texMgr, name));
					m_obrariaList[m_obrariaList.Count - 1].Load(sr);
					m_obrariaList[m_obrariaList.Count - 1].LoadTexture(texName, isAtlas, texSubName);
					break;
				
				case Common.IMV_TYPE_LINE:
					m_obrariaList.Add(new ImvLine(texMgr, name));
					m_obrariaList[m_obrariaList.Count - 1].Load(sr);
					break;
				
				case Common.IMV_TYPE_MOVE:
					m_obrariaList.Add(new ImvMove(texMgr, name));
					m_obrariaList[m_obrariaList.Count - 1].Load(sr);
					m_obrariaList[m_obrariaList.Count - 1].LoadTexture(texName, isAtlas, texSubName);
					break;
				}
			}
		}			
		
		/// <summary>
		/// Returns the live list, so changes by callers act on the manager's state.
		/// </summary>
		public List<Obraria> ObrariaList
		{
			get { return m_obrariaList; }
		}
		
		public List<Obraria> GlyphList
		{
			get { return m_glyphList; }
		}
	}
}
