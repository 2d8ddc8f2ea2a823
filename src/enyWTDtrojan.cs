using System.Collections.Generic;

namespace WormTD
{
    /// <summary>
    /// Golden worm statue with worms hiding inside: on defeat it releases a racer, a gold knight,
    /// a fireworks and a raincoat worm (types 7 to 10) side by side across the path.
    /// </summary>
    public class enyWTDtrojan : enyWTDclone
    {
        public enyWTDtrojan(Profile profile, TextureManager texMgr, FontManager fntMgr, ObrariaManager imvMgr, EnemyManager enemyMgr, List<enyWTDnormal> enemyList)
            : base(profile, texMgr, fntMgr, imvMgr, enemyMgr, enemyList)
        {
        }

        protected override void ProcessDeathEffect()
        {
            m_profile.AddEnemyDefeated(m_type);
            LeaveCoinOrMana();
            // Offsets of -0.3, -0.1, 0.1 and 0.3 of the path size.
            for (int i = 0; i < 4; i++)
                SpawnEnemy((byte)(Common.ENEMY_TYPE_RACER + i), m_posOffset.X, m_path.Size * (i * 0.2f - 0.3f));
        }
    }
}
