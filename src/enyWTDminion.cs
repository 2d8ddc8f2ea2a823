using System.Collections.Generic;

namespace WormTD
{
    /// <summary>
    /// Landworm, the weakest enemy; the tribe leader summons it. It leaves no gold nor mana.
    /// </summary>
    public class enyWTDminion : enyWTDnormal
    {
        public enyWTDminion(Profile profile, TextureManager texMgr, FontManager fntMgr, ObrariaManager imvMgr)
            : base(profile, texMgr, fntMgr, imvMgr)
        {
        }

        protected override void ProcessDeathEffect()
        {
            // The defeat is counted, but no coin or mana is left.
            m_profile.AddEnemyDefeated(m_type);
        }
    }
}
