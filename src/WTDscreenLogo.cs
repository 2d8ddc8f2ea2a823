using System;
using Android.Content;

namespace WormTD
{
	/// <summary>
	/// Screen 0: shows Logo.scr, then loads the other screens once and goes to the main menu.
	/// </summary>
	public class WTDscreenLogo : Screen
	{
		protected ScreenManager m_scrMgr;

		public WTDscreenLogo(Context context, TextureManager texMgr, FontManager fntMgr,
		                     EnemyManager enemyMgr, TowerManager towerMgr, BulletManager bulletMgr,
		                     Profile profile, string name, ScreenManager scrMgr)
			: base(context, texMgr, fntMgr, enemyMgr, towerMgr, bulletMgr, profile, name)
		{
			m_scrMgr = scrMgr;
		}

		public override void Update(float timeLapsed)
		{
			// State 1: the logo has been drawn once, so the slow load may start behind it.
			if (m_screenState == 1 && !m_scrMgr.IsLoaded)
			{
				m_scrMgr.LoadOther(m_context, m_texMgr);
				m_scrMgr.ChangeScreen(Common.SCR_MAIN_MENU);
			}
		}

		public override void Draw(float timeLapsed)
		{
			base.Draw(timeLapsed);
			m_screenState = 1;
		}
	}
}
