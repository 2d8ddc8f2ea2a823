using System.Collections.Generic;

namespace WormTD
{
    public class enyWTDice : enyWTDnormal
    {
        public enyWTDice(Profile profile, TextureManager texMgr, FontManager fntMgr, ObrariaManager imvMgr)
            : base(profile, texMgr, fntMgr, imvMgr)
        {
        }
    }
}
