using System.Collections.Generic;

namespace WormTD
{
    /// <summary>
    /// Anti-cannon butterfly whose wings blow the other enemies in its aura faster (effect type 3,
    /// SpeedUp).
    /// </summary>
    public class enyWTDbutterfly1 : enyWTDarea
    {
        public enyWTDbutterfly1(Profile profile, TextureManager texMgr, FontManager fntMgr, ObrariaManager imvMgr, List<enyWTDnormal> enemyList)
            : base(profile, texMgr, fntMgr, imvMgr, enemyList)
        {
        }
    }
}
