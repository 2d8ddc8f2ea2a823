using System.Collections.Generic;

namespace WormTD
{
    public class enyWTDminion : enyWTDnormal
    {
        public enyWTDminion(Profile profile, TextureManager texMgr, FontManager fntMgr, ObrariaManager imvMgr)
            : base(profile, texMgr, fntMgr, imvMgr)
        {
        }
    }
}
