/*
 * Runs one menu or game screen: it holds its own touchable elements and a list of child screens
 * loaded from the same stream, with at most one child open at a time. m_activeIdx tracks the open
 * child, and -1 means the screen itself takes input. Touches, back presses and drawing pass down
 * the chain of open children. A touched element's effect either runs at once or waits in the
 * pending fields while a confirm child opens, and it runs only when that child closes with a
 * dialog result. Effects that leave the screen go up to the caller as integer codes, and
 * m_scrTrans is activated when children open and close.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Media;
using Android.Graphics;
using OpenTK;
using OpenTK.Graphics.ES11;

namespace WormTD
{
	public class Screen
	{
		protected Context m_context;
		protected Profile m_profile;
		protected string m_name;

		protected ObrariaManager m_imvMgr;
		protected TextureManager m_texMgr;
		protected FontManager m_fntMgr;

		protected PathManager m_pathMgr;
		protected WaveManager m_waveMgr;

		protected EnemyManager m_enemyMgr;
		protected TowerManager m_towerMgr;
		protected BulletManager m_bulletMgr;

		/// <summary>
		/// Two-triangle strip over the full Common.WIDTH by Common.HEIGHT area, as x,y pairs; Draw
		/// uses it to dim this screen behind an open child.
		/// </summary>
		protected float[] m_screenVertices = {0.0f, 0.0f, Common.WIDTH, 0.0f,	 0.0f, Common.HEIGHT, Common.WIDTH, Common.HEIGHT};

		protected List<Screen> m_screenList;
		/// <summary>
		/// Index into m_screenList of the open child, or -1 when no child is open and this screen
		/// handles touches itself.
		/// </summary>
		protected int m_activeIdx;
		/// <summary>
		/// Alpha of the black curtain a parent draws over itself while this screen is its open
		/// child; the parent reads it, not this screen's own Draw.
		/// </summary>
		protected float m_curtainOpacity;

		protected ScreenTransition m_scrTrans;
		
		// for confirm action
		protected int m_pendEffectType;
		/// <summary>
		/// Paired with m_pendEffectType; both are set by TouchEventIsNeedConfirm and used in
		/// TouchEventChild when the confirm child closes.
		/// </summary>
		protected string m_pendEffectVal;
		/// <summary>
		/// Script lines gathered from touched script buttons and template children; emptied after
		/// they run, or dropped when a child closes without a result or on back press.
		/// </summary>
		protected List<string> m_pendEffectScript;
		/// <summary>
		/// Value of the last BTN_EFCT_CHANGE_SCR_BACK effect run on this screen; a parent reads it
		/// through DialogResult to decide whether its pending effect runs.
		/// </summary>
		protected string m_dialogResult;

		// for state if needed
		protected byte m_screenState;
		
		// for button sound
		protected MediaPlayer m_sndBtn;

		/***************************************************************************
		 * Constructor
		 **************************************************************************/
		public Screen(Context context, TextureManager texMgr, FontManager fntMgr, 
		              EnemyManager enemyMgr, TowerManager towerMgr, BulletManager bulletMgr,
		              Profile profile, string name)
		{
			m_context = context;
			m_profile = profile;
			m_texMgr = texMgr;
			m_fntMgr = fntMgr;
			m_enemyMgr = enemyMgr;
			m_towerMgr = towerMgr;
			m_bulletMgr = bulletMgr;
			m_name = name;
			m_activeIdx = -1;
			m_curtainOpacity = 0.0f;

			// Each screen owns its element, path and wave managers; the texture, font and unit
			// managers are shared references passed in.
			m_imvMgr = new ObrariaManager();

			m_pathMgr = new PathManager();
			m_waveMgr = new WaveManager(texMgr, enemyMgr, m_pathMgr,
			                            fntMgr, m_imvMgr);

			m_screenList = new List<Screen>();
			m_scrTrans = new ScreenTransition(Common.SCR_TRANS_DUR_ZOOM);

			// promt dialog confirm
			m_pendEffectType = Common.BTN_EFCT_NONE;
			m_pendEffectVal = "";
			m_pendEffectScript = new List<string>();
			m_dialogResult = "";

			// for logo
			m_screenState = Common.SCR_STATE_NONE;

			// for button sound
			m_sndBtn = MediaPlayer.Create (context, Resource.Raw.buttonsound);
		}

		
		/***************************************************************************
		 * Handling Touch Event
		 **************************************************************************/
		public virtual int OnTouchEvent(float x, float y, MotionEvent e, ref string effectVal)
		{
			Obraria result = null;

			// With no open child, the hit element is handled here; otherwise the touch goes to the
			// open child and this screen's own elements are not tested.
			if (m_activeIdx == -1)
			{
				result = m_imvMgr.OnTouchEvent(x, y, e, ref effectVal);
				if (result == null) {
					// 0 tells the caller nothing happened.
					return 0;
				}
				// Rewinding before Start makes each tap replay the click sound from its beginning.
				m_sndBtn.SeekTo(0);
				m_sndBtn.Start();
				return TouchEventNow (result, ref effectVal);
			}
			else
			{
				return TouchEventChild (x, y, e, ref effectVal);
			}
		}

		/// <summary>
		/// Reads the touched element's effect and either runs it now or parks it behind a confirm
		/// child. Without confirm it returns the effect type, or a queued script code above
		/// BTN_EFCT_LIMIT if one was parsed.
		/// </summary>
		protected int TouchEventNow(Obraria result, ref string effectVal)
		{
			int effectType = Common.BTN_EFCT_NONE;
			bool isNeedConfirm = false;
			string formConfirm = "";

			TouchEventFillResultEffect (result, ref effectVal, ref effectType, ref isNeedConfirm, ref formConfirm);

			// ========================================
			// confirm
			if (isNeedConfirm == true)
			{
				return TouchEventIsNeedConfirm (effectVal, effectType, formConfirm);
			}
			else 
			{
				return TouchEventNotNeedConfirm(result, effectVal, effectType);
			}
		}

		/// <summary>
		/// Forwards the touch to the open child and reacts to its code. Leave, exit and restart
		/// codes and any code above BTN_EFCT_LIMIT pass up unchanged; a close returns 0 unless the
		/// pending effect leaves the screen; other codes return 0.
		/// </summary>
		protected virtual int TouchEventChild(float x, float y, MotionEvent e, ref string effectVal)
		{
			int ret;

			int result = m_screenList[m_activeIdx].OnTouchEvent (x, y, e, ref effectVal);
			switch (result) {
			case Common.BTN_EFCT_CHANGE_SCR_BACK: // close child screen
				// The index is saved before -1 is set so the closed child can still be read for
				// its dialog result and given to the transition.
				int preIdx = m_activeIdx;
				m_activeIdx = -1;
				// The pending effect runs only when the closed child set a non-empty dialog
				// result; otherwise a close drops it with its queued scripts.
				if (m_pendEffectType != Common.BTN_EFCT_NONE &&
				    m_screenList[preIdx].DialogResult != "")
				{
					// process pending effect if have
					TouchEventExecutePendingEffectScript (null);

					// process child
					ret = TouchEventExecuteEffect(ref effectVal, m_pendEffectVal, m_pendEffectType);
					// A screen change (BTN_EFCT_CHANGE_SCR) or director action (BTN_EFCT_RESTART_LEVEL) leaves this screen, so the close
					// transition and OnReturnFromBack are skipped.
					switch (ret) 
					{
					case Common.BTN_EFCT_CHANGE_SCR:
					case Common.BTN_EFCT_RESTART_LEVEL:
						return ret;
					}
					// The false flag is used for closing a child, here and in OnBackPressed;
					// opening passes true.
					m_scrTrans.Activate(this, m_screenList[preIdx], false, "");
					// fire return action
					OnReturnFromBack();
				}
				else
				{
					// Without a dialog result the parked effect is dropped, so a later close
					// cannot run it.
					m_pendEffectType = Common.BTN_EFCT_NONE;
					m_pendEffectScript.Clear();
					m_scrTrans.Activate(this, m_screenList[preIdx], false, "");
				}
				break;
			case Common.BTN_EFCT_CHANGE_SCR: // go to other screen, director
				return Common.BTN_EFCT_CHANGE_SCR;
			case Common.BTN_EFCT_EXIT_GAME: // quit game
				return Common.BTN_EFCT_EXIT_GAME; 
			case Common.BTN_EFCT_CHANGE_SCR_EQUAL: // got to specified screen
				// The first word of effectVal names the sibling to switch to; for example "Upgrade
				// 2" selects the child named Upgrade. Activate is given the current child before
				// m_activeIdx changes. If no name matches, the current child stays open.
				string[] target = effectVal.Split(' ');
				
				for (int i=0; i<m_screenList.Count; i++)
				{
					if (m_screenList[i].Name == target[0])
					{
						m_scrTrans.Activate(m_screenList[m_activeIdx], m_screenList[i], true, effectVal);
						m_activeIdx = i;
						break;
					}
				}
				break;
			case Common.BTN_EFCT_RESTART_LEVEL:
				return result;
			default:
				// Codes above BTN_EFCT_LIMIT, the same range kept from parsed scripts, go up
				// unchanged.
				if (result > Common.BTN_EFCT_LIMIT)
				{
					return result;
				}
			break;
			}
			return 0;
		}
		
		
		/***************************************************************************
		 * fill result effect
		 **************************************************************************/
		protected virtual void TouchEventFillResultEffect(Obraria result, 
		                                                  ref string effectVal, ref int effectType, 
		                                                  ref bool isNeedConfirm, ref string formConfirm)
		{
			// Copies the effect fields from the touched element by its type; script buttons and
			// template children also append their script lines to m_pendEffectScript. Any other
			// type keeps TouchEventNow's defaults: BTN_EFCT_NONE and no confirm.
			switch (result.Type) 
			{
				case Common.IMV_TYPE_BUTTON:
				{
					effectVal = ((ImvButton)result).EffectVal;
					effectType = ((ImvButton)result).EffectType;
					isNeedConfirm = ((ImvButton)result).IsNeedConfirm;
					formConfirm = ((ImvButton)result).FormConfirm;	
				}
				break;
				
				case Common.IMV_TYPE_SCRIPT_BUTTON:
				{
					effectVal = ((ImvScriptButton)result).EffectVal;
					effectType = ((ImvScriptButton)result).EffectType;
					isNeedConfirm = ((ImvScriptButton)result).IsNeedConfirm;
					formConfirm = ((ImvScriptButton)result).FormConfirm;	

					for (int i=0; i<((ImvScriptButton)result).EffectScript.Count; i++)
					{
						m_pendEffectScript.Add(((ImvScriptButton)result).EffectScript[i]);
					}
				}
				break;
				
				case Common.IMV_TYPE_TEMPLATE_CHILD:
				{
					effectVal = ((ImvTemplateChild)result).EffectVal;
					effectType = ((ImvTemplateChild)result).EffectType;
					isNeedConfirm = ((ImvTemplateChild)result).IsNeedConfirm;
					formConfirm = ((ImvTemplateChild)result).FormConfirm;	

					for (int i=0; i<((ImvTemplateChild)result).EffectScript.Count; i++)
					{
						m_pendEffectScript.Add(((ImvTemplateChild)result).EffectScript[i]);
					}
				}
				break;
			}
		}
		
		
		/***************************************************************************
		 * Touch Event
		 **************************************************************************/
		protected virtual int TouchEventIsNeedConfirm(string effectVal, int effectType, string formConfirm)
		{
			// The effect is parked, not run; TouchEventChild runs it when the child named by
			// formConfirm closes with a dialog result. If no child has that name, nothing opens
			// and the effect stays parked.
			m_pendEffectType = effectType;
			m_pendEffectVal = effectVal;

			for (int i = 0; i < m_screenList.Count; i++)
			{
				if (m_screenList[i].Name == formConfirm)
				{
					m_activeIdx = i;
					m_scrTrans.Activate(this, m_screenList[i], true, "");
					break;
				}
			}

			return 0;
		}
		
		protected virtual int TouchEventNotNeedConfirm(Obraria result, 
		                                string effectVal, int effectType)
		{
			// Scripts run before the effect, and a non-zero script code is returned instead of
			// effectType. Returning effectType passes BTN_EFCT_CHANGE_SCR or
			// BTN_EFCT_RESTART_LEVEL up just as the effect's own return would.
			int ret = TouchEventExecutePendingEffectScript (result);
			TouchEventExecuteEffect (ref effectVal, 
			                         effectVal, effectType);
			if (ret == 0) 
			{
				return effectType;
			}
			else 
			{
				return ret;
			}
		}

		/// <summary>
		/// Parses each queued line through the profile's script parser, then empties the queue so
		/// every line runs once. Returns 0 if no line gave a code above BTN_EFCT_LIMIT.
		/// </summary>
		protected virtual int TouchEventExecutePendingEffectScript(Obraria result)
		{
			int ret = 0;

			//for template child button script
			for (int i = 0; i < m_pendEffectScript.Count; i++)
			{
				int code = m_profile.ParserScrptBtn.ParseCommand (m_pendEffectScript [i]);
				// Only codes above BTN_EFCT_LIMIT are kept, and a later one overrides an earlier one, so the
				// last such command wins.
				if (code > Common.BTN_EFCT_LIMIT)
				{
					ret = code;
				}
			}
			m_pendEffectScript.Clear ();

			return ret;
		}

		/// <summary>
		/// Runs one effect. Most cases change state in place and return 0; only BTN_EFCT_CHANGE_SCR
		/// and BTN_EFCT_RESTART_LEVEL return their code so callers can leave the screen, and
		/// realEffectVal is set only for BTN_EFCT_CHANGE_SCR.
		/// </summary>
		protected virtual int TouchEventExecuteEffect(ref string realEffectVal, string effectVal, int effectType)
		{
			switch (effectType) 
			{
				// ========================================
				// change screen
				case Common.BTN_EFCT_CHANGE_SCR_NEXT:
				{
					// The first word is the child's name; the full value goes to the transition.
					string[] target = effectVal.Split(' ');

					for (int i = 0; i < m_screenList.Count; i++)
					{
						if (m_screenList[i].Name == target[0])
						{
							m_activeIdx = i;
							m_scrTrans.Activate(this, m_screenList[i], true, effectVal);
							break;
						}
					}
				}
				// ========================================
				// confirm dialog
				break;
				
				case Common.BTN_EFCT_CHANGE_SCR_BACK:
				{
					// Stored so the parent can read it through DialogResult once this screen
					// closes.
					m_dialogResult = effectVal;
				}
				// ========================================
				// dialog delete profile
				break;
				case Common.BTN_EFCT_DELETE_PROFILE:
				{
					// effectVal must be an integer string here and in the index setters below;
					// int.Parse throws otherwise.
					m_profile.DeleteProfile(int.Parse(effectVal));
				}
				// ========================================
				// dialog upgrade
				break;
				
				case Common.BTN_EFCT_SET_UPG_SLCT_IDX:
				{
					m_profile.UpgSelect = int.Parse(effectVal);
				}
				break;
				
				case Common.BTN_EFCT_SET_DCT_SLCT_IDX:
				{
					m_profile.DctSelect = int.Parse(effectVal);
				}
				break;
				
				case Common.BTN_EFCT_SET_AWD_SLCT_IDX:
				{
					m_profile.AwdSelect = int.Parse(effectVal);
				}
				break;
				
				case Common.BTN_EFCT_UPGRADE_SELECTED_UPG:
				{
					m_profile.UpgradeSelectedUpg();
				}
				break;
				
				// ========================================
				// go to map/level/start fight/director
				case Common.BTN_EFCT_CHANGE_SCR:
				{
					realEffectVal = effectVal;
					return Common.BTN_EFCT_CHANGE_SCR;
				}
				// ========================================
				// director
				case Common.BTN_EFCT_RESTART_LEVEL:
				{
					return effectType;
				}
				case Common.BTN_EFCT_KEYBOARD:
				{
					m_profile.KeyboardPressed(effectVal);
				}
				break;
			}
			return 0;
		}

		

		/***************************************************************************
		 * Update
		 **************************************************************************/
		public virtual void Update(float timeLapsed)
		{
		}


		/***************************************************************************
		 * Drawing
		 **************************************************************************/
		public virtual void Draw(float timeLapsed)
		{
			// When m_scrTrans.Draw returns true, it has drawn the frame and normal drawing is
			// skipped.
			if (m_scrTrans.Draw (timeLapsed)) {
				return;
			}

			DrawNormal (timeLapsed);
			if (m_activeIdx != -1)
			{
				// With a child open, this screen draws first, then is dimmed by an untextured
				// black quad with the child's CurtainOpacity as alpha, then the child draws on
				// top. Color and texturing are restored first so the child is not tinted black.
				GL.Disable (All.Texture2D);
				GL.VertexPointer (2, All.Float, 0, m_screenVertices);
				GL.Color4 (0.0f, 0.0f, 0.0f, m_screenList[m_activeIdx].CurtainOpacity);
				GL.DrawArrays (All.TriangleStrip, 0, 4);
				GL.Color4 (1.0f, 1.0f, 1.0f, 1.0f);
				GL.Enable (All.Texture2D);
				GL.EnableClientState (All.VertexArray);
				m_screenList[m_activeIdx].Draw (timeLapsed);
			}
		}


		/***************************************************************************
		 * keyboard backpressed
		 **************************************************************************/
		public virtual bool OnBackPressed()
		{
			// Back closes only the deepest open child: if the open child has nothing open and its
			// name does not start with "ttr", it closes here and the pending effect is dropped;
			// otherwise the press goes one level down. The result is false unless a child's
			// OnBackPressed returns true.
			if (m_activeIdx != -1) 
			{
				if (m_screenList[m_activeIdx].ActiveIdx == -1 &&
				    m_screenList[m_activeIdx].Name.Substring(0, 3) != "ttr")
				{
					int pre = m_activeIdx;
					m_activeIdx = -1;
					m_pendEffectType = Common.BTN_EFCT_NONE;
					m_pendEffectScript.Clear();
					m_scrTrans.Activate(this, m_screenList[pre], false, "");
				}
				else
				{
					return m_screenList[m_activeIdx].OnBackPressed();
				}
			}
			return false;
		}

		public void DrawNormal(float timeLapsed)
		{
			// Elements draw in list order.
			for (int i = 0; i < m_imvMgr.ObrariaList.Count; i++)
			{
				m_imvMgr.ObrariaList[i].Draw(timeLapsed);
			}
		}
		
		// called when current screen need go back to previous screen
		public void ScreenChildDeactivate()
		{
			// Walks down the open children and closes only the deepest, with no transition and no
			// clearing of pending effects.
			if (m_activeIdx == -1)
			{
				return;
			}

			if (m_screenList[m_activeIdx].ActiveIdx == -1)
			{
				m_activeIdx = -1;
			}
			else
			{
				m_screenList[m_activeIdx].ScreenChildDeactivate();
			}
		}
		
		// called by screen trans
		public void ScreenChildActivate(int activeIdx)
		{
			// An index past the list end is ignored; -1 passes the check and closes the child.
			if (m_screenList.Count > activeIdx)
			{
				m_activeIdx = activeIdx;
			}
		}

		/// <summary>
		/// Empties elements and children so Load can fill them again; the managers and pending
		/// fields are kept.
		/// </summary>
		public void Clear()
		{
			m_activeIdx = -1;
			m_curtainOpacity = 0.0f;
			m_imvMgr.ObrariaList.Clear ();
			m_screenList.Clear ();
		}
		
		/// <summary>
		/// Reads this screen's elements, then a child count, then for each child a name line, a
		/// curtain opacity line and that child's own block, read recursively, so children nest
		/// depth-first. Example: a count of 1 followed by "Confirm" and "0.5" builds one child
		/// named Confirm with a half-dark curtain.
		/// </summary>
		public virtual void Load(FontManager fntMgr, TextureManager texMgr, StreamReader sr)
		{
			m_imvMgr.Load (m_profile, fntMgr, texMgr, sr);

			int screenListCount = int.Parse (sr.ReadLine ());
			for (int i = 0; i < screenListCount; i++)
			{
				// The child gets m_fntMgr instead of the fntMgr argument.
				Screen screen = new Screen(m_context, texMgr, m_fntMgr, m_enemyMgr, m_towerMgr, m_bulletMgr, m_profile, sr.ReadLine());
				
				screen.CurtainOpacity = float.Parse (sr.ReadLine ());
				screen.Load (fntMgr, texMgr, sr);
				m_screenList.Add (screen);
			}
		}

		/// <summary>
		/// Runs the element scripts each time the screen is entered, then resets the state and
		/// closes any open child without a transition.
		/// </summary>
		public virtual void OnEnterScreen()
		{
			m_imvMgr.ProcessAllScript ();
			
			m_screenState = Common.SCR_STATE_NONE;
			m_activeIdx = -1;
		}

		public virtual void OnReturnFromBack()
		{
		}
		
		/// <summary>
		/// Opens the named child; with isUseTrans false it appears at once. A name matching no
		/// child changes nothing.
		/// </summary>
		protected void GoToScreen(string screenName, bool isUseTrans)
		{
			for (int i=0; i<m_screenList.Count; i++)
			{
				if (m_screenList[i].Name == screenName)
				{
					m_activeIdx = i;
					if (isUseTrans == true)
					{
						m_scrTrans.Activate(this, m_screenList[i], true, "");
					}
					break;
				}
			}
		}

		public string Name 
		{
			get { return m_name; }
			set { m_name = value; }
		}
		
		public string ActiveName
		{
			// Follows open children down and returns the deepest open screen's name, or this
			// screen's own if none is open.
			get { return (m_activeIdx == -1 ? m_name : m_screenList[m_activeIdx].ActiveName); }
		}
		
		public List<Screen> ActiveScreenList
		{
			// Child list of the deepest open screen, found the same way as ActiveName.
			get { return (m_activeIdx == -1 ? m_screenList : m_screenList[m_activeIdx].ActiveScreenList); }
		}
		
		public List<Screen> ScreenList
		{
			get { return m_screenList; }
		}

		public int ActiveIdx
		{
			get { return m_activeIdx; }
			set { m_activeIdx = value; }
		}

		public float CurtainOpacity
		{ 
			get { return m_curtainOpacity; } 
			set { m_curtainOpacity = value; }
		}
		
		public string DialogResult
		{
			get { return m_dialogResult; }
		}
	}
}
