/*
 * A stealth enemy that fades in and out while it is not frozen. Its opacity bounces between 0.2
 * and 1 at 1 per second, and the anti-arrow, anti-cannon and anti-glue flags are set. When frozen,
 * the flags are cleared and it is drawn with the normal color. Draw applies the opacity, draws the
 * base enemy, then resets the color to the global alpha.
 */
using OpenTK.Graphics.ES11;

namespace WormTD
{
    public class enyWTDstealth : enyWTDnormal
    {
        protected float m_opacityNow;

        protected float m_opacityAdder;

        public enyWTDstealth(Profile profile, TextureManager texMgr, FontManager fntMgr,
            ObrariaManager imvMgr)
            : base(profile, texMgr, fntMgr, imvMgr)
        {
            m_opacityNow = 1f;
            // It starts fully visible and fading out.
            m_opacityAdder = -1f;
        }

        public override int Update(float timeLapsed)
        {
            if (m_frostNow <= 0f)
            {
                // The flags are set again on every unfrozen frame and cleared on every frozen one.
                m_isAntiArrow = m_isAntiCannon = m_isAntiGlue = true;
                m_opacityNow += m_opacityAdder * timeLapsed;
                if (m_opacityNow > 1f)
                {
                    m_opacityNow = 1f;
                    m_opacityAdder = -m_opacityAdder;
                }
                // For example, 0.25 - 0.1 gives 0.15, which is clamped to 0.2, and the direction
                // turns back up.
                if (m_opacityNow < 0.2f)
                {
                    m_opacityNow = 0.2f;
                    m_opacityAdder = -m_opacityAdder;
                }
            }
            else
            {
                m_isAntiArrow = m_isAntiCannon = m_isAntiGlue = false;
            }

            return base.Update(timeLapsed);
        }

        public override void Draw()
        {
            if (m_frostNow <= 0f)
                GL.Color4(1f, 1f, 1f, m_opacityNow);

            base.Draw();

            GL.Color4(1f, 1f, 1f, Common.ALPHA);
        }
    }
}
