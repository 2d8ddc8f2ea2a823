using System;
using Android.Content;

namespace WormTD
{
	/// <summary>
	/// The level's frmEquip form: weapons go into the slots ("|flopWpn = id") and a button whose
	/// script holds "|startLevel" starts the level (105, handled by WTDscreenGame).
	/// </summary>
	public class WTDscreenEquip : Screen
	{
		public WTDscreenEquip(Context context, TextureManager texMgr, FontManager fntMgr,
		                      EnemyManager enemyMgr, TowerManager towerMgr, BulletManager bulletMgr,
		                      Profile profile, string name)
			: base(context, texMgr, fntMgr, enemyMgr, towerMgr, bulletMgr, profile, name)
		{
		}
	}
}
