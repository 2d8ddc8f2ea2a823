using System.Collections.Generic;

namespace WormTD
{
    public class enyWTDtrojan : enyWTDnormal
    {
        public enyWTDtrojan(Profile profile, TextureManager texMgr, FontManager fntMgr, ObrariaManager imvMgr, EnemyManager enemyMgr, List<enyWTDnormal> enemyList)
            : base(profile, texMgr, fntMgr, imvMgr)
        {
        }
    }
}
