using System;
using Android.Content;

namespace WormTD
{
	/// <summary>
	/// Screen 2, MapMenu.scr: game mode, map and sub-level, then the level.
	/// </summary>
	public class WTDscreenMapMenu : Screen
	{
		public WTDscreenMapMenu(Context context, TextureManager texMgr, FontManager fntMgr,
		                        EnemyManager enemyMgr, TowerManager towerMgr, BulletManager bulletMgr,
		                        Profile profile, string name)
			: base(context, texMgr, fntMgr, enemyMgr, towerMgr, bulletMgr, profile, name)
		{
		}

		public override bool OnBackPressed()
		{
			// Back with no form open leaves for the main menu, as the layout's back button does;
			// ScreenManager makes the switch.
			if (m_activeIdx == -1)
			{
				return true;
			}
			return base.OnBackPressed();
		}
	}
}
