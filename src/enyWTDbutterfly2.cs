using System.Collections.Generic;

namespace WormTD
{
    public class enyWTDbutterfly2 : enyWTDnormal
    {
        public enyWTDbutterfly2(Profile profile, TextureManager texMgr, FontManager fntMgr, ObrariaManager imvMgr, List<enyWTDnormal> enemyList)
            : base(profile, texMgr, fntMgr, imvMgr)
        {
        }
    }
}
