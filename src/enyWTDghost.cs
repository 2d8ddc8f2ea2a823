using System.Collections.Generic;

namespace WormTD
{
    public class enyWTDghost : enyWTDnormal
    {
        public enyWTDghost(Profile profile, TextureManager texMgr, FontManager fntMgr, ObrariaManager imvMgr)
            : base(profile, texMgr, fntMgr, imvMgr)
        {
        }
    }
}
