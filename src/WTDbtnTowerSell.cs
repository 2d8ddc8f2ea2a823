using OpenTK.Graphics.ES11;

namespace WormTD
{
    public class WTDbtnTowerSell : ImvButton
    {
        protected ImvText m_text;

        public WTDbtnTowerSell(FontManager fntMgr, TextureManager texMgr, string name)
            : base(texMgr, name)
        {
            m_text = new ImvText(fntMgr, texMgr, "cost");
            m_text.Font = fntMgr.FontList[0];
        }

        public override void Draw(float timeLapsed)
        {
            base.Draw(timeLapsed);
            m_text.Draw(timeLapsed);
        }

        public void Init(float x, float y, string cost)
        {
            // The button uses the same atlas frame for its normal and pressed looks.
            LoadTexture("play.png", true, "btnSell.png");
            LoadPressTexture("play.png", true, "btnSell.png");

            // These are half-extents, so the quad and its click area span x±24 and y±28 around the
            // given point.
            float width = 24f;
            float height = 28f;

            m_rect = new float[8];
            m_rect[0] = m_rect[4] = m_areaClick[0] = x - width;
            m_rect[1] = m_rect[3] = m_areaClick[1] = y - height;
            m_rect[2] = m_rect[6] = m_areaClick[2] = x + width;
            m_rect[5] = m_rect[7] = m_areaClick[3] = y + height;

            // The cost text is appended to the text list before CreateText lays it out below the
            // center.
            m_text.Text.Add(cost);
            m_text.CreateText(x, y + 13f, 15f, -15f, Common.FNT_ALIGN_CENTER, 94, 64, 2, 255);
            // Marks the button as needing confirmation and names the form used for that.
            m_isNeedConfirm = true;
            m_formConfirm = "frmAreYouSure";
        }
    }
}
