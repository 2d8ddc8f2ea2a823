/*
 * Sets up a tower-upgrade button that shows tower0's upgrade cost. It also records the stats
 * before and after the upgrade in its properties. Init lays out a 48x56 quad and click area
 * centered on x, y and fills in the upgrade values from tower0's level. At level 2 the "after"
 * values come from tower1 instead of tower0. The texture name also decides which confirmation form
 * the button names.
 */
using OpenTK.Graphics.ES11;

namespace WormTD
{
    public class WTDbtnTowerUpg : ImvButton
    {
        protected ImvText m_text;

        /// <summary>
        /// Set to tower1's Id.
        /// </summary>
        public byte UpgIdx
        {
            get;
            set;
        }

        /// <summary>
        /// Set to tower0's UpgCost, the same value shown in the text.
        /// </summary>
        public int UpgPrice
        {
            get;
            set;
        }

        /// <summary>
        /// Tower0's current power.
        /// </summary>
        public float UpgPwr0
        {
            get;
            set;
        }

        /// <summary>
        /// The power of the next bullet, or 0 when that slot is null.
        /// </summary>
        public float UpgPwr1
        {
            get;
            set;
        }

        /// <summary>
        /// The current range and the range after the upgrade, taken from the RangeX fields that
        /// match the level.
        /// </summary>
        public float UpgArea0
        {
            get;
            set;
        }

        public float UpgArea1
        {
            get;
            set;
        }

        /// <summary>
        /// The ability after the upgrade; it only changes to tower1's ability at level 2.
        /// </summary>
        public string UpgAbty
        {
            get;
            set;
        }

        public WTDbtnTowerUpg(FontManager fntMgr, TextureManager texMgr, string name)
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

        public void Init(bTower tower0, bTower tower1, float x, float y, string texName)
        {
            LoadTexture("play.png", true, texName);
            LoadPressTexture("play.png", true, texName);

            float width = 24f;
            float height = 28f;

            m_rect = new float[8];
            m_rect[0] = m_rect[4] = m_areaClick[0] = x - width;
            m_rect[1] = m_rect[3] = m_areaClick[1] = y - height;
            m_rect[2] = m_rect[6] = m_areaClick[2] = x + width;
            m_rect[5] = m_rect[7] = m_areaClick[3] = y + height;

            m_text.Text.Add(tower0.UpgCost.ToString());
            m_text.CreateText(x, y + 13f, 15f, -15f, Common.FNT_ALIGN_CENTER, 94, 64, 2, 255);

            UpgIdx = tower1.Id;
            UpgPrice = tower0.UpgCost;
            UpgPwr0 = tower0.Power;

            // For example, a level 1 tower0 gives UpgPwr1 = Bullet[2].Power and areas RangeX1 →
            // RangeX2. Levels other than 0–2 leave UpgPwr1, the areas and the ability as they were
            // before.
            switch (tower0.Level)
            {
                case 0:
                    if (tower0.Bullet[tower0.Level + 1] == null)
                        UpgPwr1 = 0;
                    else
                        UpgPwr1 = tower0.Bullet[tower0.Level + 1].Power;

                    UpgArea0 = tower0.RangeX0;
                    UpgArea1 = tower0.RangeX1;
                    UpgAbty = tower0.Ability;
                    break;
                case 1:
                    if (tower0.Bullet[tower0.Level + 1] == null)
                        UpgPwr1 = 0;
                    else
                        UpgPwr1 = tower0.Bullet[tower0.Level + 1].Power;

                    UpgArea0 = tower0.RangeX1;
                    UpgArea1 = tower0.RangeX2;
                    UpgAbty = tower0.Ability;
                    break;
                // At the last level the comparison moves to tower1's base stats: its first bullet,
                // RangeX0 and its ability.
                case 2:
                    if (tower1.Bullet[0] == null)
                        UpgPwr1 = 0;
                    else
                        UpgPwr1 = tower1.Bullet[0].Power;

                    UpgArea0 = tower0.RangeX2;
                    UpgArea1 = tower1.RangeX0;
                    UpgAbty = tower1.Ability;
                    break;
            }

            m_isNeedConfirm = true;

            // Only this exact texture name selects the locked form; every other name selects the
            // level-up form.
            if (texName == "btnUpgDisabled.png")
                m_formConfirm = "frmUpgLock";
            else
                m_formConfirm = "frmLevelUp";
        }
    }
}
