using System.Collections.Generic;

namespace WormTD
{
    public class enyWTDbutterfly1 : enyWTDnormal
    {
        public enyWTDbutterfly1(Profile profile, TextureManager texMgr, FontManager fntMgr, ObrariaManager imvMgr, List<enyWTDnormal> enemyList)
            : base(profile, texMgr, fntMgr, imvMgr)
        {
        }
    }
}
