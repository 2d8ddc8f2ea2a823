using System.Collections.Generic;

namespace WormTD
{
    /// <summary>
    /// Ice worm: strong and slow (its template), and its crystal ice shield keeps the frost
    /// emblem from freezing it.
    /// </summary>
    public class enyWTDice : enyWTDnormal
    {
        public enyWTDice(Profile profile, TextureManager texMgr, FontManager fntMgr, ObrariaManager imvMgr)
            : base(profile, texMgr, fntMgr, imvMgr)
        {
        }

        public override void Frost(float timeSpan)
        {
        }
    }
}
