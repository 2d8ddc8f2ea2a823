using System.Collections.Generic;

namespace WormTD
{
    public class enyWTDcyclops : enyWTDnormal
    {
        public enyWTDcyclops(Profile profile, TextureManager texMgr, FontManager fntMgr, ObrariaManager imvMgr)
            : base(profile, texMgr, fntMgr, imvMgr)
        {
        }
    }
}
