using System.Collections.Generic;

namespace WormTD
{
    public class enyWTDtwinhead : enyWTDnormal
    {
        public enyWTDtwinhead(Profile profile, TextureManager texMgr, FontManager fntMgr, ObrariaManager imvMgr, EnemyManager enemyMgr, List<enyWTDnormal> enemyList)
            : base(profile, texMgr, fntMgr, imvMgr)
        {
        }
    }
}
