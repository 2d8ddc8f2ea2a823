using System.Collections.Generic;

namespace WormTD
{
    /// <summary>
    /// Two-headed titan: on defeat it splits into two type-17 titans, which drift apart sideways
    /// as the clone's do.
    /// </summary>
    public class enyWTDtwinhead : enyWTDclone
    {
        public enyWTDtwinhead(Profile profile, TextureManager texMgr, FontManager fntMgr, ObrariaManager imvMgr, EnemyManager enemyMgr, List<enyWTDnormal> enemyList)
            : base(profile, texMgr, fntMgr, imvMgr, enemyMgr, enemyList)
        {
        }

        protected override void ProcessDeathEffect()
        {
            m_profile.AddEnemyDefeated(m_type);
            LeaveCoinOrMana();
            m_clone1 = SpawnEnemy(Common.ENEMY_TYPE_LARGE, m_posOffset.X, 0);
            m_clone2 = SpawnEnemy(Common.ENEMY_TYPE_LARGE, m_posOffset.X, 0);
        }
    }
}
