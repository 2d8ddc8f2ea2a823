using System.Collections.Generic;

namespace WormTD
{
    /// <summary>
    /// Spirit of a defeated worm: it cannot be defeated and has no power (it takes no shield
    /// points). While ghosts walk, tower damage is divided by their count + 1 (GhostCount).
    /// </summary>
    public class enyWTDghost : enyWTDnormal
    {
        public enyWTDghost(Profile profile, TextureManager texMgr, FontManager fntMgr, ObrariaManager imvMgr)
            : base(profile, texMgr, fntMgr, imvMgr)
        {
        }

        public override bool Hit(float value, int ghostCount)
        {
            return false;
        }
    }
}
