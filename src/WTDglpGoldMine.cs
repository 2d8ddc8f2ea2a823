/*
 * Shows a reward popup: a textured quad with a text label at its top-right corner. Over its
 * lifetime the popup drifts along y at m_speed and fades from full alpha down to m_alphaMin.
 * Update adds up the time and reports when it has expired. Draw briefly changes the shared
 * Common.ALPHA so the base quad and the text both fade, then puts the old value back.
 */
using OpenTK.Graphics.ES11;

namespace WormTD
{
    public class WTDglpGoldMine : Obraria
    {
        protected ImvText m_text;

        protected float m_timeNow;

        protected float m_lifeTime;

        protected float m_speed;

        /// <summary>
        /// The alpha reached at the end of the lifetime; it stays 0 unless the longer Init sets it.
        /// </summary>
        protected float m_alphaMin;

        public WTDglpGoldMine(FontManager fntMgr, TextureManager texMgr, string name) : base(texMgr, name)
        {
            // "+50" is only the text object's name; the text it shows comes from Init.
            m_text = new ImvText(fntMgr, texMgr, "+50");
            m_text.Font = fntMgr.FontList[0];

            m_speed = 15;
            m_timeNow = 0;
            m_lifeTime = 3;
        }

        public bool Update(float timeLapsed)
        {
            m_timeNow += timeLapsed;
            return m_timeNow > m_lifeTime;
        }

        public override void Draw(float timeLapsed)
        {
            GL.PushMatrix();
            // The y shift grows as -speed*time, so a speed of 15 after 2 seconds gives -30.
            GL.Translate(0f, -m_speed * m_timeNow, 0f);
            float alpha = Common.ALPHA;
            // Fades linearly; with alphaMin 0.2 at time 1.5 of a lifetime of 3, the alpha is
            // 0.8*0.5+0.2 = 0.6.
            Common.ALPHA = (1f - m_alphaMin) * (1f - m_timeNow / m_lifeTime) + m_alphaMin;
            GL.Color4(1f, 1f, 1f, Common.ALPHA);
            base.Draw(timeLapsed);
            m_text.Draw(timeLapsed);
            // The saved global alpha is put back so later draws are not faded.
            Common.ALPHA = alpha;
            GL.Color4(1f, 1f, 1f, Common.ALPHA);
            GL.PopMatrix();
        }

        public void Init(float x, float y, float width, float height, string texName, string text, float speed, float lifeTime, float alphaMin)
        {
            Init(x, y, width, height, texName, text);

            m_speed = speed;
            m_lifeTime = lifeTime;
            m_alphaMin = alphaMin;
        }

        public void Init(float x, float y, float width, float height, string texName, string text)
        {
            LoadTexture("play.png", true, texName);

            m_rect = new float[8];
            m_rect[0] = m_rect[4] = x - width;
            m_rect[1] = m_rect[3] = y - height;
            m_rect[2] = m_rect[6] = x + width;
            m_rect[5] = m_rect[7] = y + height;

            m_text.Text.Add(text);
            // The text is anchored at the quad's x+width, y-height corner and aligned to the left.
            m_text.CreateText(x + width, y - height, 24, -24, Common.FNT_ALIGN_LEFT, 255, 255, 255, 255);
        }
    }
}
