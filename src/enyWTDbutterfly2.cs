using System.Collections.Generic;

namespace WormTD
{
    /// <summary>
    /// Anti-cannon butterfly whose wings blow a healing wind on the other enemies in its aura
    /// (effect type 2, Heal).
    /// </summary>
    public class enyWTDbutterfly2 : enyWTDarea
    {
        public enyWTDbutterfly2(Profile profile, TextureManager texMgr, FontManager fntMgr, ObrariaManager imvMgr, List<enyWTDnormal> enemyList)
            : base(profile, texMgr, fntMgr, imvMgr, enemyList)
        {
        }
    }
}
