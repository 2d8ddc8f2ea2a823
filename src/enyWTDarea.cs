/*
 * Each frame, unless frozen, applies the effect to every other enemy whose offset lies inside an
 * ellipse with half-axes m_areaWidth by m_areaHeight, then runs the base update. Draw draws the
 * aura texture as three centered quads, full size, scaled by a pulsing step, and half that, before
 * drawing the enemy itself. Load, Save and Clone carry the aura texture name, size and effect;
 * Load also caches the squared radii for the range test. The enemy list is shared and is given in
 * through the constructor.
 */
using System;
using System.Collections.Generic;
using OpenTK.Graphics.ES11;
using System.IO;

namespace WormTD
{
    /// <summary>
    /// Enemy with an elliptical aura that shields, heals or speeds up other enemies while it is not
    /// frozen.
    /// </summary>
    public class enyWTDarea : enyWTDnormal
    {
        protected string m_areaTexture;

        /// <summary>
        /// These are half-extents: they set both the drawn aura size and the ellipse radii.
        /// </summary>
        protected int m_areaWidth, m_areaHeight;

        protected byte m_effectType;

        protected float m_effectVal;

        /// <summary>
        /// 12 floats make 6 vertices, two triangles per quad; Draw rewrites them for each of the
        /// three quads.
        /// </summary>
        protected float[] m_areaRect;

        protected float[] m_areaUV;

        /// <summary>
        /// This grows by 0.5 per second, and each time it passes 1 it drops back by 0.5, so after
        /// the first rise it cycles between 0.5 and 1.
        /// </summary>
        protected float m_areaStep;

        protected List<enyWTDnormal> m_enemyList;

        /// <summary>
        /// The squared radii are only computed in Load or copied in Clone; the AreaWidth and
        /// AreaHeight setters do not update them.
        /// </summary>
        protected float m_radSqrX, m_radSqrY;

        public enyWTDarea(Profile profile, TextureManager texMgr, FontManager fntMgr,
            ObrariaManager imvMgr, List<enyWTDnormal> enemyList) : base (profile, texMgr, fntMgr, imvMgr)
        {
            m_areaWidth = 80;
            m_areaHeight = 60;
            m_areaTexture = "";
            m_effectType = Common.ENEMY_AREA_EFFECT_NONE;
            m_effectVal = 0;

            m_areaRect = new float[12];
            m_areaUV = new float[12];
            m_areaStep = 0;
            m_enemyList = enemyList;
        }

        public override int Update(float timeLapsed)
        {
            // While frozen, no effect is applied and the pulse does not advance.
            if (m_frostNow > 0f) return base.Update(timeLapsed);

            // When delayed, healing is scaled by m_delayVal as well as by elapsed time.
            float healDelta = timeLapsed;
            if (m_delayNow > 0)
                healDelta *= m_delayVal;

            m_areaStep += timeLapsed * 0.5f;
            // For example, a step of 0.9 plus 0.5*0.3 gives 1.05, which drops to 0.55.
            while (m_areaStep > 1)
            {
                m_areaStep -= 0.5f;
            }

            for (int i = 0; i < m_enemyList.Count; i++)
            {
                // Skips itself, so the aura never affects its own carrier.
                if (m_enemyList[i] == this) continue;
                // Offsets are taken relative to this enemy.
                if (IsInRange(m_enemyList[i].PosX - PosX, m_enemyList[i].PosY - PosY))
                {
                    switch (m_effectType)
                    {
                        case Common.ENEMY_AREA_EFFECT_PROTECT:
                            // Protect is applied again on every frame that the enemy stays in
                            // range.
                            m_enemyList[i].Protect(m_effectVal);
                            break;
                        case Common.ENEMY_AREA_EFFECT_HEAL://Heal.
                            // The value is per second; with 10 and a delta of 0.1, it heals 1.
                            m_enemyList[i].Heal(m_effectVal * healDelta);
                            break;
                        // SpeedUp takes no argument, so m_effectVal is not used for this case.
                        case 3://SpeedUp.
                            m_enemyList[i].SpeedUp();
                            break;
                    }
                }
            }

            return base.Update(timeLapsed);
        }

        protected bool IsInRange(float x, float y)
        {
            // This is the ellipse test x²/a² + y²/b² < 1, and the boundary is excluded; with a=80,
            // b=60 and an offset of (40,30), 0.25+0.25 = 0.5 is inside.
            return (x * x / m_radSqrX + y * y / m_radSqrY < 1f);
        }

        public override void Draw()
        {
            // If activation fails, both the aura and the enemy are skipped.
            if (!m_texMgr.ActivateTexture(m_texId)) return;
            // GL ES 1.1 client arrays are read when DrawArrays runs, so filling m_areaRect after
            // setting the pointer still works.
            GL.VertexPointer(2, All.Float, 0, m_areaRect);
            GL.TexCoordPointer(2, All.Float, 0, m_areaUV);

            // The vertices run left-top, right-top, left-bottom, then left-bottom, right-top,
            // right-bottom, matching the UV order in Load.
            m_areaRect[0] = m_areaRect[4] = m_areaRect[6] = PosX - m_areaWidth;
            m_areaRect[1] = m_areaRect[3] = m_areaRect[9] = PosY - m_areaHeight;
            m_areaRect[2] = m_areaRect[8] = m_areaRect[10] = PosX + m_areaWidth;
            m_areaRect[5] = m_areaRect[7] = m_areaRect[11] = PosY + m_areaHeight;

            GL.DrawArrays(All.Triangles, 0, 6);

            // With a width of 80 and a step of 0.8, this quad spans ±64 along x and the next one
            // ±32.
            m_areaRect[0] = m_areaRect[4] = m_areaRect[6] = PosX - m_areaWidth * m_areaStep;
            m_areaRect[1] = m_areaRect[3] = m_areaRect[9] = PosY - m_areaHeight * m_areaStep;
            m_areaRect[2] = m_areaRect[8] = m_areaRect[10] = PosX + m_areaWidth * m_areaStep;
            m_areaRect[5] = m_areaRect[7] = m_areaRect[11] = PosY + m_areaHeight * m_areaStep;

            GL.DrawArrays(All.Triangles, 0, 6);

            m_areaRect[0] = m_areaRect[4] = m_areaRect[6] = PosX - m_areaWidth * m_areaStep * 0.5f;
            m_areaRect[1] = m_areaRect[3] = m_areaRect[9] = PosY - m_areaHeight * m_areaStep * 0.5f;
            m_areaRect[2] = m_areaRect[8] = m_areaRect[10] = PosX + m_areaWidth * m_areaStep * 0.5f;
            m_areaRect[5] = m_areaRect[7] = m_areaRect[11] = PosY + m_areaHeight * m_areaStep * 0.5f;

            GL.DrawArrays(All.Triangles, 0, 6);

            // The enemy is drawn last, so it sits on top of its aura.
            base.Draw();
        }

        public override void Load(StreamReader sr)
        {
            base.Load(sr);

            // After the base data come three lines: the texture name, "width height", then "type
            // value"; Save writes them in the same order.
            m_areaTexture = sr.ReadLine();

            string[] line = sr.ReadLine().Split(' ');
            m_areaWidth = int.Parse(line[0]);
            m_areaHeight = int.Parse(line[1]);

            line = sr.ReadLine().Split(' ');
            m_effectType = byte.Parse(line[0]);
            m_effectVal = float.Parse(line[1]);
            m_radSqrX = m_areaWidth * m_areaWidth;
            m_radSqrY = m_areaHeight * m_areaHeight;

            float width = 0f;
            float height = 0f;
            float u0 = 0f;
            float u1 = 0f;
            float v0 = 0f;
            float v1 = 0f;
            // Only the UV bounds of the atlas sub-texture are used; the returned width and height
            // are ignored.
            LoadTextureAtlas("worm2.png", m_areaTexture, ref m_texId,
                ref width, ref height, ref u0, ref v0, ref u1, ref v1);

            // The UVs form two triangles that cover the sub-texture.
            m_areaUV[0] = u0;
            m_areaUV[1] = v0;
            m_areaUV[2] = u1;
            m_areaUV[3] = v0;
            m_areaUV[4] = u0;
            m_areaUV[5] = v1;

            m_areaUV[6] = u0;
            m_areaUV[7] = v1;
            m_areaUV[8] = u1;
            m_areaUV[9] = v0;
            m_areaUV[10] = u1;
            m_areaUV[11] = v1;
        }

        public override void Save(StreamWriter sw)
        {
            base.Save(sw);

            sw.WriteLine(m_areaTexture);

            sw.WriteLine(m_areaWidth + " " + m_areaHeight);
            sw.WriteLine(m_effectType + " " + m_effectVal);
        }

        public override void Clone(enyWTDnormal enemy)
        {
            base.Clone(enemy);

            // m_areaRect and m_areaStep are not copied, and m_enemyList stays the list given to
            // this instance's constructor.
            enyWTDarea srcArea = (enyWTDarea)enemy;

            m_areaWidth = srcArea.m_areaWidth;
            m_areaHeight = srcArea.m_areaHeight;
            m_areaTexture = srcArea.m_areaTexture;
            m_effectType = srcArea.m_effectType;
            m_effectVal = srcArea.m_effectVal;
            m_radSqrX = srcArea.m_radSqrX;
            m_radSqrY = srcArea.m_radSqrY;

            for (int i = 0; i < 12; i++)
            {
                m_areaUV[i] = srcArea.m_areaUV[i];
            }
        }

        public int AreaWidth { get { return this.m_areaWidth; } set { this.m_areaWidth = value; } }

        public int AreaHeight { get { return this.m_areaHeight; } set { this.m_areaHeight = value; } }

        public string AreaTexture { get { return this.m_areaTexture; } set { this.m_areaTexture = value; } }

        public byte EffectType { get { return this.m_effectType; } set { this.m_effectType = value; } }

        public float EffectValue { get { return this.m_effectVal; } set { this.m_effectVal = value; } }
    }
}
