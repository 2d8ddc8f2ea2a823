/*
 * Owns the top-level screens and forwards updates, drawing, touches and back presses to the one at
 * m_activeIdx. The constructor builds the shared font and unit managers and four screens in a
 * fixed order, and the Common.SCR_* constants index those positions. LoadLogo fills the logo
 * screen; LoadOther loads unit templates and the other screens from assets and sets IsLoaded. Each
 * top-level switch resets the game speed and calls OnEnterScreen on the new screen.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

using OpenTK;
using OpenTK.Graphics.ES11;

namespace WormTD
{
	public class ScreenManager
	{
		protected Profile m_profile;
		protected FontManager m_fntMgr;
		protected EnemyManager m_enemyMgr;
		protected TowerManager m_towerMgr;
		protected BulletManager m_bulletMgr;

		protected List<Screen> m_screenList;
		protected int m_activeIdx;
		protected bool m_isLoaded;

		/***************************************************************************
		 * Constructor
		 **************************************************************************/
		public ScreenManager(Context context, TextureManager texMgr, Profile profile)
		{
			m_profile = profile;

			m_fntMgr = new FontManager ();
			m_enemyMgr = new EnemyManager (m_profile, texMgr);
			m_bulletMgr = new BulletManager (texMgr);
			// The bullet manager is built first because the tower manager takes it.
			m_towerMgr = new TowerManager (m_profile, texMgr, m_fntMgr, m_bulletMgr);

			m_screenList = new List<Screen>();
			// Only the logo screen gets a reference to this manager.
			WTDscreenLogo logo = new WTDscreenLogo(context, texMgr, m_fntMgr, m_enemyMgr, m_towerMgr, m_bulletMgr, m_profile, "Logo", this);
			m_screenList.Add(logo);
			WTDscreenMainMenu mainMenu = new WTDscreenMainMenu(context, texMgr, m_fntMgr, m_enemyMgr, m_towerMgr, m_bulletMgr, m_profile, "MainMenu");
			m_screenList.Add(mainMenu);
			WTDscreenMapMenu mapMenu = new WTDscreenMapMenu(context, texMgr, m_fntMgr, m_enemyMgr, m_towerMgr, m_bulletMgr, m_profile, "MapMenu");
			m_screenList.Add(mapMenu);
			WTDscreenGame lvl01 = new WTDscreenGame(context, texMgr, m_fntMgr, m_enemyMgr, m_towerMgr, m_bulletMgr, m_profile, "Lvl01");
			m_screenList.Add(lvl01);

			m_isLoaded = false;
			// Starts on the logo screen, which LoadLogo fills.
			m_activeIdx = Common.SCR_LOGO;
		}


		/***************************************************************************
		 * Update
		 **************************************************************************/
		public void Update(float timeLapsed)
		{
			m_screenList[m_activeIdx].Update(timeLapsed);
		}


		/***************************************************************************
		 * Drawing
		 **************************************************************************/
		public void Draw(float timeLapsed)
		{
			m_screenList[m_activeIdx].Draw(timeLapsed);
		}
		
		
		/***************************************************************************
		 * handle keyboard backpressed event
		 **************************************************************************/
		public bool OnBackPressed()
		{
			// True from the screen normally passes up to the caller.
			bool isLeave = m_screenList[m_activeIdx].OnBackPressed();
			// Leaving the map menu goes to the main menu, not out of the game.
			if (isLeave && m_activeIdx == Common.SCR_MAP_MENU)
			{
				ChangeScreen(Common.SCR_MAIN_MENU);
				return false;
			}
			return isLeave;
		}
		
		
		/***************************************************************************
		 * Handling Touch Event
		 **************************************************************************/
		public int OnTouchEvent(float x, float y, MotionEvent e)
		{
			string effectVal = "";

			int result = m_screenList[m_activeIdx].OnTouchEvent(x, y, e, ref effectVal);
			// Only BTN_EFCT_CHANGE_SCR switches top-level screens; all other codes go back to the caller.
			if (result == Common.BTN_EFCT_CHANGE_SCR)
			{	
				// Game speed drops to 0 on every top-level switch, as in ChangeScreen.
				m_profile.GameSpeed = 0;
			
				// get new screen
				switch (effectVal) 
				{
					case "scrLogo":
					{
						m_activeIdx = Common.SCR_LOGO;
						break;
					}
					
					case "scrMain":
					{
						m_activeIdx = Common.SCR_MAIN_MENU;
						break;
					}
					
					case "scrMap":
					{
						m_activeIdx = Common.SCR_MAP_MENU;
						break;
					}
					
					case "scrLvl01":
					{
						m_activeIdx = Common.SCR_LEVEL_01;
						break;
					}
				}

				m_screenList[m_activeIdx].OnEnterScreen();
			}
			return result;
		}
		
		
		/***************************************************************************
		 * change screen
		 **************************************************************************/
		public void ChangeScreen(byte scrId)
		{
			// scrId must be a valid index into m_screenList; it is not checked.
			m_profile.GameSpeed = 0;
			m_activeIdx = scrId;
			m_screenList[m_activeIdx].OnEnterScreen();
		}


		/***************************************************************************
		 * pause
		 **************************************************************************/
		public void Pause()
		{
			// pause leave the game
			if (m_activeIdx == Common.SCR_LEVEL_01)
			{
				((WTDscreenGame)m_screenList[m_activeIdx]).Pause();
			}
		}

		/// <summary>
		/// Loads enemy, bullet and tower templates before the screens and hands the tower list to
		/// the profile. Each .scr file holds a header line whose second word must parse as an int,
		/// a font block, width and height lines that are skipped, then the block read by
		/// Screen.Load.
		/// </summary>
		public void LoadOther(Context context, TextureManager texMgr)
		{
			StreamReader sr = new StreamReader (context.Assets.Open ("etmp.edt"));
			m_enemyMgr.Load (sr);
			sr.Close ();
			
			sr = new StreamReader (context.Assets.Open ("btmp.edt"));
			m_bulletMgr.Load (sr);
			sr.Close ();
			
			sr = new StreamReader (context.Assets.Open ("ttmp.edt"));
			m_towerMgr.Load (sr);
			m_profile.TowerDataList = m_towerMgr.TowerList;
			sr.Close ();
			
			// load MainMenu
			sr = new StreamReader (context.Assets.Open ("MainMenu.scr"));
			int maxPackageCount = int.Parse (sr.ReadLine ().Split (' ')[1]);
			// Fonts from each file go into the one shared FontManager before that file's screen
			// block is read.
			m_fntMgr.Load (texMgr, sr);
			sr.ReadLine (); // width
			sr.ReadLine (); // height
			m_screenList[Common.SCR_MAIN_MENU].Load (m_fntMgr, texMgr, sr);
			sr.Close ();
			
			// load MapMenu
			sr = new StreamReader (context.Assets.Open ("MapMenu.scr"));
			maxPackageCount = int.Parse (sr.ReadLine ().Split (' ')[1]);
			m_fntMgr.Load (texMgr, sr);
			sr.ReadLine (); // width
			sr.ReadLine (); // height
			m_screenList[Common.SCR_MAP_MENU].Load (m_fntMgr, texMgr, sr);
			sr.Close ();
			
			//level 01
			sr = new StreamReader (context.Assets.Open ("Lvl01.scr"));
			maxPackageCount = int.Parse (sr.ReadLine ().Split (' ')[1]);
			m_fntMgr.Load (texMgr, sr);
			sr.ReadLine (); // width
			sr.ReadLine (); // height
			m_screenList[Common.SCR_LEVEL_01].Load (m_fntMgr, texMgr, sr);
			sr.Close ();

			// Set only after every file above has been read; an exception while reading leaves it
			// false.
			m_isLoaded = true;
		}

		/// <summary>
		/// Reads Logo.scr in the same layout as the screen files in LoadOther; it does not set
		/// IsLoaded.
		/// </summary>
		public void LoadLogo(Context context, TextureManager texMgr)
		{
			StreamReader sr = new StreamReader (context.Assets.Open ("Logo.scr"));
			int maxPackageCount = int.Parse (sr.ReadLine ().Split (' ')[1]);
			m_fntMgr.Load (texMgr, sr);
			sr.ReadLine (); // width
			sr.ReadLine (); // height
			m_screenList[Common.SCR_LOGO].Load (m_fntMgr, texMgr, sr);
			sr.Close ();
		}

		/// <summary>
		/// True once LoadOther has finished.
		/// </summary>
		public bool IsLoaded
		{
			get { return m_isLoaded; }
		}
	}
}
