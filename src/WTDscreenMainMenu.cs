using System;
using Android.Content;

namespace WormTD
{
	/// <summary>
	/// Screen 1, MainMenu.scr: profiles, crystals and leaving the game.
	/// </summary>
	public class WTDscreenMainMenu : Screen
	{
		public WTDscreenMainMenu(Context context, TextureManager texMgr, FontManager fntMgr,
		                         EnemyManager enemyMgr, TowerManager towerMgr, BulletManager bulletMgr,
		                         Profile profile, string name)
			: base(context, texMgr, fntMgr, enemyMgr, towerMgr, bulletMgr, profile, name)
		{
		}

		public override bool OnBackPressed()
		{
			// Back at the main menu with no form open leaves the game.
			if (m_activeIdx == -1)
			{
				return true;
			}
			return base.OnBackPressed();
		}
	}
}
