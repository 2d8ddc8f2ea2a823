/*
 * Models one placed tower in a tower-defense game. Each frame it either produces mana or gold on a
 * timer, or fires bullets at living enemies inside an elliptical range, and either way it earns
 * experience toward at most two level-ups. Per-level stats are read from a text stream by Load, or
 * copied from a loaded template by Clone. SetPosX and SetPosY use m_size, so one of those two must
 * run before positioning. LoadTexture builds the overlay buffers, and it must run before Draw
 * because DrawData writes its quads into the array LoadTexture allocates. Discounts and bonuses
 * from the player's Profile upgrade levels are applied at the moment each cost, power, rate or
 * experience threshold is read.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Android.Util;
using Android.Graphics;
using OpenTK.Graphics;
using OpenTK.Graphics.ES11;
using System.IO;
using Android.Media;

namespace WormTD
{
    /// <summary>
    /// The value of m_id picks the behaviour: alchemist and gold mine kinds generate resources,
    /// while the arrow, cannon and glue families attack, each in four variants.
    /// </summary>
    public class bTower: ImvScriptButton
    {
        // id
        protected byte m_id = 1;

        // selection state: WTD_TWR_STATE_SELECT draws the range
        protected byte m_state = Common.WTD_TWR_STATE_NONE;

        // size of range ellipse. Initial value = 320 x 240. Different upgrade level have different value
        protected float[] m_rangeX;
        protected float[] m_rangeY;

        // radius to the power of 2. To be used for collision detection.
        protected float[] m_radSqrX;
        protected float[] m_radSqrY;

        // attack rate. Initial value = 3.0
        protected float[] m_atkRate;

        // gold generation rate and value 
        protected float[] m_goldSpeed;
        protected int[] m_goldVal;

        // mana generation rate and value 
        protected float[] m_manaSpeed;
        protected int[] m_manaVal;

        // log of tower upgrade
        protected List<string> m_upgChangeList;

        // time need to wait to next attack
        protected float m_atkRateNow = 0;

        // real size of tower
        protected bPointF m_size;
        // center position of tower. We can get this value from position, but usually come handy if we keep it here
        protected bPointF m_center;

        // tower ability (bullet power, speed, additional attack, splash, etc). Access to script class to get more concrete value; e.g. attack value
        protected bBullet[] m_bullet;

        // bullet manager to add bullet on tick attack
        protected BulletManager m_bulletMgr;

        // font manager to add exp and gold number
        protected FontManager m_fntMgr;

        // price of tower. Different tower id has different value
        protected int m_cost;

        // string of attack desc
        protected string m_ability;

        // required exp for each level
        protected int[] m_expNext;
        // exp now
        protected int m_expNow;
        // exp value each attack
        protected int m_expAdder;

        // required gold for each upgrade level
        protected int[] m_upgCost;

        // current level
        protected byte m_level = 0;

        // tower center offset (to include platform)
        protected float m_centerOffsetY = 23;

        // upg exp star offset
        protected int m_expOffsetX = 3;
        protected int m_expOffsetY = 17;
        /// <summary>
        /// Set in the constructor from the star offsets, giving 6 and 12 with the default values.
        /// </summary>
        protected int m_expBoxOffsetX;
        protected int m_expBoxOffsetY;
        protected int m_expBoxWidth = 60;
        protected int m_expBoxheight = 10;

        // offsets of the star, range and stop quads in m_rectData and m_texDataUV
        protected int m_idxTexStar = 0;
        protected int m_idxTexRange = 0;
        protected int m_idxTexStop = 0;

        // the platform the tower stands on
        protected int m_platformIdx = 0;

        // time to stop
        protected float m_stopTimeNow = 0;

        /// <summary>
        /// Texture holding all overlay sprites. Every atlas lookup in LoadTexture reads from the
        /// same image and overwrites this id with the same texture.
        /// </summary>
        protected int m_texDataId;
        /// <summary>
        /// Six quads of 12 floats each, laid out as two triangles per quad in the order (left,top),
        /// (right,top), (left,bottom), (left,bottom), (right,top), (right,bottom). The first three
        /// quads are the experience bar; the star, range and stop quads sit at m_idxTex* offsets.
        /// </summary>
        protected float[] m_rectData;
        /// <summary>
        /// Texture coordinates that match m_rectData vertex for vertex. They are written once in
        /// LoadTexture and never changed afterwards.
        /// </summary>
        protected float[] m_texDataUV;
        /// <summary>
        /// Half the width and negative half the height of the ExpBar sprite, in the form
        /// LoadTextureAtlas returns them.
        /// </summary>
        protected bPointF m_sizeExpBar;
		
		/// <summary>
		/// Fills every per-level table with placeholder stats: a 320 x 240 range, a 3 second attack
		/// period, 100 experience and 100 gold per upgrade, and zero gold and mana output. Load is
		/// expected to overwrite these.
		/// </summary>
		public bTower(Profile profile, TextureManager texMgr, FontManager fntMgr, string name, BulletManager bulletMgr)
			 : base(profile, texMgr, name)
		{
            m_fntMgr = fntMgr;
            m_bulletMgr = bulletMgr;
            m_type = Common.IMV_TYPE_SCRIPT_BUTTON;
            m_id = 1;
            m_size = new bPointF(0, 0);
            m_center = new bPointF(0, 0);
            m_rangeX = new float[3];
            m_rangeX[0] = 320;
            m_rangeX[1] = 320;
            m_rangeX[2] = 320;
            m_rangeY = new float[3];
            m_rangeY[0] = 240;
            m_rangeY[1] = 240;
            m_rangeY[2] = 240;
            // Every level's squared semi-axis is taken from level 0's range, so the defaults are
            // 160² = 25600 and 120² = 14400. Load and the Range setters recompute each level from
            // its own range.
            m_radSqrX = new float[3];
            m_radSqrX[0] = (m_rangeX[0] / 2) * (m_rangeX[0] / 2);
            m_radSqrX[1] = (m_rangeX[0] / 2) * (m_rangeX[0] / 2);
            m_radSqrX[2] = (m_rangeX[0] / 2) * (m_rangeX[0] / 2);
            m_radSqrY = new float[3];
            m_radSqrY[0] = (m_rangeY[0] / 2) * (m_rangeY[0] / 2);
            m_radSqrY[1] = (m_rangeY[0] / 2) * (m_rangeY[0] / 2);
            m_radSqrY[2] = (m_rangeY[0] / 2) * (m_rangeY[0] / 2);
            m_atkRate = new float[3];
            m_atkRate[0] = 3;
            m_atkRate[1] = 3;
            m_atkRate[2] = 3;
            m_atkRateNow = 0;

            m_cost = 150;
            m_ability = "-";
            // No bullets until Load resolves the templates by name. Power reports 0 while a slot
            // is still null.
            m_bullet = new bBullet[3];
            for (int i = 0; i < m_bullet.Length; i++)
            {
                m_bullet[i] = null;
            }

            m_pressedIsAtlas = m_isAtlas = true;
            m_expOffsetX = 3;
            m_expOffsetY = 17;
            m_expBoxOffsetX = m_expOffsetX + 3;
            m_expBoxOffsetY = m_expOffsetY - 5;
            m_expBoxWidth = 60;
            m_expBoxheight = 10;
            m_level = 0;
            m_expNow = 0;
            m_expAdder = 3;
            m_expNext = new int[3];
            m_expNext[0] = 100;
            m_expNext[1] = 100;
            m_expNext[2] = 100;
            m_upgCost = new int[3];
            m_upgCost[0] = 100;
            m_upgCost[1] = 100;
            m_upgCost[2] = 100;
            m_goldSpeed = new float[3];
            m_goldVal = new int[3];
            m_manaSpeed = new float[3];
            m_manaVal = new int[3];
            for (int i = 0; i < m_goldSpeed.Length; i++)
            {
                m_goldVal[i] = m_manaVal[i] = 0;
                m_goldSpeed[i] = m_manaSpeed[i] = 0;
            }
            m_upgChangeList = new List<string>();
            // Eight floats for the tower sprite's four triangle-strip corners, filled by SetPosX
            // and SetPosY.
            m_rect = new float[8];
            m_state = Common.WTD_TWR_STATE_NONE;
            // Default click script for the tower. Load clears m_trueScript, so this entry is
            // replaced whenever Load runs.
            m_trueScript.Add("|selectTwr");

            m_idxTexStar = 0;
            m_idxTexRange = 0;
            m_idxTexStop = 0;
            m_platformIdx = 0;

            m_centerOffsetY = 23;
            m_stopTimeNow = 0;
		}

		/// <summary>
		/// Spawns a floating label at the tower centre showing the total produced this frame. For
		/// example, a manaVal of 5 with count 2 shows "+10". Kinds other than alchemist and gold
		/// mine create nothing.
		/// </summary>
		protected void CreateGlyph(ObrariaManager imvMgr, int count)
		{
			switch (m_id)
			{

				case Common.SLOT_TYPE_ALCHEMIST:
					{
						string textToShow = "+" + (m_manaVal[m_level] * count);
						WTDglpGoldMine glyph = new WTDglpGoldMine(m_fntMgr, m_texMgr, "Mana");
						glyph.Init(m_center.X, m_center.Y, 9.6875f, 15, "Mana.png", textToShow);
						imvMgr.Add(glyph);
						break;
					}
				case Common.SLOT_TYPE_GOLD_MINE:
					{
						string textToShow = "+" + (m_goldVal[m_level] * count);
						WTDglpGoldMine glyph = new WTDglpGoldMine(m_fntMgr, m_texMgr, "GoldCoin");
						glyph.Init(m_center.X, m_center.Y, 15, 15, "Coin.png", textToShow);
						imvMgr.Add(glyph);
						break;
					}
			}
		}

        /// <summary>
        /// Advances the tower by tick seconds. While stopped, it only counts down the stop time.
        /// m_atkRateNow is used in two ways: generator kinds count it up toward the period, while
        /// attacking kinds count it down to zero as a cooldown. Each kind plays its own sound
        /// whenever it produces something or fires.
        /// </summary>
        public void Update(float tick, List<enyWTDnormal> enemyList, ObrariaManager imvMgr,
            MediaPlayer alchemist, MediaPlayer gold, MediaPlayer arrow, MediaPlayer cannon, MediaPlayer glue)
        {
            // A stopped tower neither accumulates production time nor cools down. The remaining
            // time is drawn as a pulsing icon by DrawData.
            if (m_stopTimeNow > 0)
            {
                m_stopTimeNow -= tick;
                return;
            }

            int count = 0;
            switch (m_id)
            {
                case Common.SLOT_TYPE_ALCHEMIST:
                    {
                        // The base mana period is shortened by 5% of UpgLevel[UPG_MANA_SPEED] per level.
                        // Example: a manaSpeed of 2 s with UpgLevel[UPG_MANA_SPEED] = 4 gives 2 / 1.2 ≈ 1.67
                        // s.
                        float rate = m_manaSpeed[m_level] / (m_profile.UpgLevel[Common.UPG_MANA_SPEED] * 0.05f + 1f);
                        // The elapsed time is added only while it is still below the period. The
                        // frame in which it reaches the period drains it without adding that
                        // frame's tick. Example: with a period of 2, 1.9 + 0.5 = 2.4 returns, and
                        // the next frame subtracts 2, leaving 0.4 and producing once.
                        if (m_atkRateNow < rate)
                        {
                            m_atkRateNow += tick;
                            return;
                        }
                        // Subtracting whole periods keeps the remainder, so time carries over. A
                        // large backlog pays out several times in one frame, and count records how
                        // many payouts happened for the label.
                        while (m_atkRateNow >= rate)
                        {
                            m_atkRateNow -= rate;
                            m_profile.AddManaNow(m_manaVal[m_level]);
                            // Each payout also earns experience, which moves the bar toward
                            // LevelUp.
                            this.m_expNow += m_expAdder;

                            count++;
                        }
                        CreateGlyph(imvMgr, count);
                        alchemist.Start();
                        return;
                    }
                case Common.SLOT_TYPE_GOLD_MINE:
                    {
                        // Same timing as the mana branch. Here UpgLevel[UPG_COIN_SPEED] shortens the gold
                        // period.
                        float rate = m_goldSpeed[m_level] / (m_profile.UpgLevel[Common.UPG_COIN_SPEED] * 0.05f + 1f);
                        // Works the same way as the mana timer, but with the gold period and the
                        // gold value.
                        if (m_atkRateNow < rate)
                        {
                            m_atkRateNow += tick;
                            return;
                        }
                        while (m_atkRateNow >= rate)
                        {
                            m_atkRateNow -= rate;
                            m_profile.AddGoldNow(m_goldVal[m_level]);
                            this.m_expNow += m_expAdder;

                            count++;
                        }
                        CreateGlyph(imvMgr, count);
                        gold.Start();
                        return;
                    }
                default:
                    {
                        // Cooldown phase. Once it reaches zero or less the tower stays ready, so
                        // it checks targets again every frame until some enemy qualifies.
                        if (m_atkRateNow > 0)
                        {
                            m_atkRateNow -= tick;
                            return;
                        }

                        // For attacking kinds, m_goldSpeed holds the number of extra targets, not
                        // a gold rate; Load divided it by 1000 like a time, so it is scaled back. A
                        // volley stops after bulletCount + 1 enemies. Example: a value of 2 lets
                        // one volley hit up to 3 enemies.
                        int bulletCount = (int)Math.Round(m_goldSpeed[m_level] * 1000);
                        // Scans enemies in list order. Every qualifying enemy gets a bullet until
                        // the extra-target budget runs out, so earlier entries in enemyList take
                        // priority.
                        for (int i = 0; i < enemyList.Count; i++)
                        {
                            if (IsAllowToAttack(enemyList[i]))
                            {
                                // The bullet comes from the current level's template and starts at
                                // the tower centre, without the platform offset used for range
                                // checks.
                                m_bulletMgr.AddBullet(m_bullet[m_level], enemyList[i], m_center.X, m_center.Y);
                                // for upgradable bullet, shoot faster
                                if ((m_id == Common.SLOT_TYPE_ARROW) || (m_id == Common.SLOT_TYPE_ARROW_2) || (m_id == Common.SLOT_TYPE_ARROW_3a) || (m_id == Common.SLOT_TYPE_ARROW_3b))
                                {
                                    // For arrow kinds, the period shrinks with
                                    // UpgLevel[UPG_ARROW_SPD]. Example: a period of 3 with level 4
                                    // gives 3 / 1.2 = 2.5 seconds.
                                    m_atkRateNow = m_atkRate[m_level] / (m_profile.UpgLevel[Common.UPG_ARROW_SPD] * 0.05f + 1f);
                                }
                                else
                                {
                                    // Other families always use the unmodified period of the
                                    // current level.
                                    m_atkRateNow = m_atkRate[m_level];
                                }
                                if (this.m_expNow + m_expAdder < int.MaxValue)
                                {
                                    this.m_expNow += m_expAdder;
                                }
                                bulletCount--;
                                // Setting the index to the list count ends the for loop after this
                                // hit, since the next check fails.
                                if (bulletCount < 0)
                                {
                                    i = enemyList.Count;
                                }

                                // Each hit plays a sound. Cannon kinds use the cannon sound, glue
                                // kinds the glue sound and all other attacking kinds the arrow sound.
                                if ((m_id == Common.SLOT_TYPE_CANNON) || (m_id == Common.SLOT_TYPE_CANNON_2) || (m_id == Common.SLOT_TYPE_CANNON_3a) || (m_id == Common.SLOT_TYPE_CANNON_3b))
                                {
                                    cannon.Start();
                                }
                                else if ((m_id == Common.SLOT_TYPE_GLUE) || (m_id == Common.SLOT_TYPE_GLUE_2) || (m_id == Common.SLOT_TYPE_GLUE_3a) || (m_id == Common.SLOT_TYPE_GLUE_3b))
                                {
                                    glue.Start();
                                }
                                else
                                {
                                    arrow.Start();
                                }
                            }
                        }
                        return;
                    }
            }
        }
		/// <summary>
		/// Decides whether one enemy can be targeted. Dead enemies and enemies immune to this
		/// tower's family are rejected before the range test.
		/// </summary>
		protected bool IsAllowToAttack(enyWTDnormal enemy)
		{
			if (enemy.NowHP <= 0)
				return false;

            if ((m_id == Common.SLOT_TYPE_ARROW) || (m_id == Common.SLOT_TYPE_ARROW_2) || (m_id == Common.SLOT_TYPE_ARROW_3a) || (m_id == Common.SLOT_TYPE_ARROW_3b))
            {
                if (enemy.IsAntiArrow)
                    return false;
            }
            if ((m_id == Common.SLOT_TYPE_CANNON) || (m_id == Common.SLOT_TYPE_CANNON_2) || (m_id == Common.SLOT_TYPE_CANNON_3a) || (m_id == Common.SLOT_TYPE_CANNON_3b))
			{
                if (enemy.IsAntiCannon)
					return false;
			}
			if ((m_id == Common.SLOT_TYPE_GLUE) || (m_id == Common.SLOT_TYPE_GLUE_2) || (m_id == Common.SLOT_TYPE_GLUE_3a) || (m_id == Common.SLOT_TYPE_GLUE_3b))
			{
                if (enemy.IsAntiGlue)
					return false;
			}

			// The offset is measured from the tower centre shifted down by m_centerOffsetY, the
			// same point the range ellipse is drawn around.
			if (!IsInRange(enemy.PosX - m_center.X, enemy.PosY - (m_center.Y + m_centerOffsetY)))
				return false;

			return true;
		}

		/// <summary>
		/// Is given position in range (including center of things, not upper left)
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		protected bool IsInRange(float x, float y)
		{
			// Tests the point against the ellipse equation, with semi-axes at half the range.
			// Example: for a 320 x 240 range, (100, 90) gives 10000/25600 + 8100/14400 ≈ 0.95,
			// which is inside. The comparison is strict, so points exactly on the edge are
			// outside.
			return ((x * x) / m_radSqrX[m_level]) + ((y * y) / m_radSqrY[m_level]) < 1;
		}



        /// <summary>
        /// If the texture cannot be activated, neither the sprite nor any overlay is drawn this
        /// frame.
        /// </summary>
        public override void Draw(float timeLapsed)
        {
            if (!m_texMgr.ActivateTexture(m_texId))
                return;

            // The m_rect corners form a four-vertex triangle strip. SetPosX and SetPosY fill them.
            GL.VertexPointer(2, All.Float, 0, m_rect);
            GL.TexCoordPointer(2, All.Float, 0, m_texUV);
            GL.DrawArrays(All.TriangleStrip, 0, 4);

			DrawData(timeLapsed);
        }

        /// <summary>
        /// Rebuilds the overlay quads in m_rectData from the current position and state, then draws
        /// them. The exp bar is always drawn; stars, range and the stop icon appear only when their
        /// conditions hold.
        /// </summary>
        protected void DrawData(float timeLapsed)
        {
            if (!m_texMgr.ActivateTexture(m_texDataId))
                return;

            // The first three quads are drawn together as 18 vertices: a black inset background, a
            // green fill and the bar frame on top. This order puts the frame over the fill.
            int idx = 0;

            // border and background of exp bar
            float borderWidth = 1;
            float heightGap = 5;
            float heightBorder = 1;
            float posY = 72;

            // Background quad, inset by the border width on the left and right and offset down by
            // posY plus heightGap. Its height comes from m_sizeExpBar.Y, which is negative.
            m_rectData[idx] = m_rectData[4 + idx] = m_rectData[6 + idx] = m_rect[0] + borderWidth;
            m_rectData[1 + idx] = m_rectData[3 + idx] = m_rectData[9 + idx] = m_rect[1] + posY + heightGap;

            m_rectData[2 + idx] = m_rectData[8 + idx] = m_rectData[10 + idx] = m_rect[0] + m_sizeExpBar.X - borderWidth;
            m_rectData[5 + idx] = m_rectData[7 + idx] = m_rectData[11 + idx] = m_rect[1] + m_sizeExpBar.Y + posY - heightBorder;

            // Fill ratio of the experience bar. UpgLevel[UPG_STEAL_EXP] lowers the experience needed by 5%
            // per level, matching IsExpEnough. Example: m_expNext 100 with UpgLevel[UPG_STEAL_EXP] = 2 needs
            // 90, so 45 experience fills half the bar. The ratio is clamped to 0..1 so the fill
            // never overflows the frame.
            float expRatio = m_expNow / (m_expNext[m_level] * (1f - m_profile.UpgLevel[Common.UPG_STEAL_EXP] * 0.05f));
            if (expRatio < 0)
                expRatio = 0;
            if (expRatio > 1)
                expRatio = 1;

            idx += 2 * 6;
            m_rectData[idx] = m_rectData[4 + idx] = m_rectData[6 + idx] = m_rect[0] + borderWidth;
            m_rectData[1 + idx] = m_rectData[3 + idx] = m_rectData[9 + idx] = m_rect[1] + posY + heightGap;

            // The fill spans the inner width scaled by the ratio. Example: with a bar width of 30
            // and a ratio of 0.5, the right edge lands at m_rect[0] + 28 × 0.5 + 1 = m_rect[0] +
            // 15.
            m_rectData[2 + idx] = m_rectData[8 + idx] = m_rectData[10 + idx] = m_rect[0] + (m_sizeExpBar.X - borderWidth * 2) * expRatio + borderWidth;
            m_rectData[5 + idx] = m_rectData[7 + idx] = m_rectData[11 + idx] = m_rect[1] + m_sizeExpBar.Y + posY - heightBorder;

            idx += 2 * 6;
            // Frame quad covering the full bar size with no inset.
            m_rectData[idx] = m_rectData[4 + idx] = m_rectData[6 + idx] = m_rect[0];
            m_rectData[1 + idx] = m_rectData[3 + idx] = m_rectData[9 + idx] = m_rect[1] + posY;

            m_rectData[2 + idx] = m_rectData[8 + idx] = m_rectData[10 + idx] = m_rect[0] + m_sizeExpBar.X;
            m_rectData[5 + idx] = m_rectData[7 + idx] = m_rectData[11 + idx] = m_rect[1] + m_sizeExpBar.Y + posY;

            GL.VertexPointer(2, All.Float, 0, m_rectData);
            GL.TexCoordPointer(2, All.Float, 0, m_texDataUV);
            GL.DrawArrays(All.Triangles, 0 * 6, 18);

            // star
            if (m_level > 1)
            {
                idx = m_idxTexStar;
                posY = 40;
                m_rectData[idx] = m_rectData[4 + idx] = m_rectData[6 + idx] = m_rect[0];
                m_rectData[1 + idx] = m_rectData[3 + idx] = m_rectData[9 + idx] = m_rect[1] + posY;

                m_rectData[2 + idx] = m_rectData[8 + idx] = m_rectData[10 + idx] = m_rect[0] + 23;
                m_rectData[5 + idx] = m_rectData[7 + idx] = m_rectData[11 + idx] = m_rect[1] + 23 + posY;

                GL.VertexPointer(2, All.Float, 0, m_rectData);
                GL.TexCoordPointer(2, All.Float, 0, m_texDataUV);
                // Vertex offsets are float offsets divided by two, because each vertex has two
                // floats.
                GL.DrawArrays(All.Triangles, m_idxTexStar / 2, 6);
            }
            if (m_level > 0)
            {
                idx = m_idxTexStar;
                posY = 50;
                m_rectData[idx] = m_rectData[4 + idx] = m_rectData[6 + idx] = m_rect[0];
                m_rectData[1 + idx] = m_rectData[3 + idx] = m_rectData[9 + idx] = m_rect[1] + posY;

                m_rectData[2 + idx] = m_rectData[8 + idx] = m_rectData[10 + idx] = m_rect[0] + 23;
                m_rectData[5 + idx] = m_rectData[7 + idx] = m_rectData[11 + idx] = m_rect[1] + 23 + posY;

                GL.VertexPointer(2, All.Float, 0, m_rectData);
                GL.TexCoordPointer(2, All.Float, 0, m_texDataUV);
                GL.DrawArrays(All.Triangles, m_idxTexStar / 2, 6);
            }

            // range
            if (m_state == Common.WTD_TWR_STATE_SELECT)
            {
                // The quad spans the full range width and height around the offset centre. The
                // range texture therefore lines up with the ellipse that IsInRange tests.
                idx = m_idxTexRange;

                m_rectData[idx] = m_rectData[4 + idx] = m_rectData[6 + idx] = m_center.X - (m_rangeX[m_level] / 2);
                m_rectData[1 + idx] = m_rectData[3 + idx] = m_rectData[9 + idx] = m_center.Y - (m_rangeY[m_level] / 2) + m_centerOffsetY;

                m_rectData[2 + idx] = m_rectData[8 + idx] = m_rectData[10 + idx] = m_center.X + (m_rangeX[m_level] / 2);
                m_rectData[5 + idx] = m_rectData[7 + idx] = m_rectData[11 + idx] = m_center.Y + (m_rangeY[m_level] / 2) + m_centerOffsetY;

                GL.VertexPointer(2, All.Float, 0, m_rectData);
                GL.TexCoordPointer(2, All.Float, 0, m_texDataUV);
                GL.DrawArrays(All.Triangles, m_idxTexRange / 2, 6);
            }

            // stop
            if (m_stopTimeNow > 0)
            {
                idx = m_idxTexStop;
                posY = 10;
                float width = 32;
                float height = 10;
                // Pulsing: the remaining time in tenths, taken mod 4, gives 0 or 1 for full size
                // and 2 or 3 for 75%. Example: 1.35 s gives 13 % 4 = 1 (full), and 1.45 s gives 14
                // % 4 = 2 (shrunk).
                if ((((int)(m_stopTimeNow * 10)) % 4) > 1)
                {
                    width *= 0.75f;
                    height *= 0.75f;
                }

                // width and height are half-extents around CenterX and CenterY, so at full size
                // the icon spans 64 x 20, moved down by posY.
                m_rectData[idx] = m_rectData[4 + idx] = m_rectData[6 + idx] = CenterX - width;
                m_rectData[1 + idx] = m_rectData[3 + idx] = m_rectData[9 + idx] = CenterY - height + posY;

                m_rectData[2 + idx] = m_rectData[8 + idx] = m_rectData[10 + idx] = CenterX + width;
                m_rectData[5 + idx] = m_rectData[7 + idx] = m_rectData[11 + idx] = CenterY + height + posY;

                GL.VertexPointer(2, All.Float, 0, m_rectData);
                GL.TexCoordPointer(2, All.Float, 0, m_texDataUV);
                GL.DrawArrays(All.Triangles, m_idxTexStop / 2, 6);
            }
        }

        /// <summary>
        /// Copies a template's configuration into this tower. Level, experience, state, position
        /// and cooldowns keep this instance's values.
        /// </summary>
        public override void Clone(Obraria src)
        {
            base.Clone(src);

            bTower srcTower = (bTower)src;
            m_id = srcTower.m_id;
            // These go through the Range setters so the squared semi-axes are recomputed together
            // with the ranges.
            RangeX0 = srcTower.m_rangeX[0];
            RangeY0 = srcTower.m_rangeY[0];
            RangeX1 = srcTower.m_rangeX[1];
            RangeY1 = srcTower.m_rangeY[1];
            RangeX2 = srcTower.m_rangeX[2];
            RangeY2 = srcTower.m_rangeY[2];
            m_ability = srcTower.m_ability;
            m_cost = srcTower.m_cost;
            // Arrays and lists assigned here are shared with the source by reference, not copied.
            // Both towers then read and write the same bullet templates, change log, vertex
            // buffer, UV buffer and bar size.
            m_bullet = srcTower.m_bullet;
            m_expAdder = srcTower.m_expAdder;
            // This copies element by element into this tower's own per-level arrays. It relies on
            // both towers having arrays of the same length as m_atkRate.
            for (int i = 0; i < m_atkRate.Length; i++)
            {
                m_atkRate[i] = srcTower.m_atkRate[i];
                m_expNext[i] = srcTower.m_expNext[i];
                m_upgCost[i] = srcTower.m_upgCost[i];
                m_goldSpeed[i] = srcTower.m_goldSpeed[i];
                m_goldVal[i] = srcTower.m_goldVal[i];
                m_manaSpeed[i] = srcTower.m_manaSpeed[i];
                m_manaVal[i] = srcTower.m_manaVal[i];
            }
            m_upgChangeList = srcTower.m_upgChangeList;
            // The size values are copied into this tower's existing m_size object, so it stays
            // separate from the source.
            m_size.X = srcTower.m_size.X;
            m_size.Y = srcTower.m_size.Y;

            m_texDataId = srcTower.m_texDataId;
            m_rectData = srcTower.m_rectData;
            m_texDataUV = srcTower.m_texDataUV;
            m_sizeExpBar = srcTower.m_sizeExpBar;

            m_idxTexStar = srcTower.m_idxTexStar;
            m_idxTexRange = srcTower.m_idxTexRange;
            m_idxTexStop = srcTower.m_idxTexStop;
            m_platformIdx = srcTower.m_platformIdx;
        }

        /// <summary>
        /// Looks up the sub-image atlasTex in the info file that sits next to texName. On a match
        /// it returns its UVs normalized by the atlas size, with v flipped as 1 minus the fraction,
        /// and returns the texture id. width and height come back as half the sub-image width and
        /// negative half its height.
        /// </summary>
        protected void LoadTextureAtlas(string texName, string atlasTex, ref int texId, 
			ref float width, ref float height, ref float u0, ref float v0, ref float u1, 
            ref float v1)
        {
            StreamReader atInfo = new StreamReader(m_texMgr.GetContext().Assets.Open(Path.GetFileNameWithoutExtension(texName) + Common.EXT_ATL_INFO));
            // Skips the first line of the info file. The next two lines give the atlas pixel size,
            // which the code uses to normalize the UVs.
            atInfo.ReadLine();
            width = int.Parse(atInfo.ReadLine());
            height = int.Parse(atInfo.ReadLine());

            while (!atInfo.EndOfStream)
            {
                string[] data = atInfo.ReadLine().Split(' '); // atlasName x y xmax ymax

                if (data[0] == atlasTex)
                {
                    // The first three characters of each coordinate field are dropped before
                    // parsing.
                    u0 = int.Parse(data[1].Substring(3)) / width;
                    v0 = 1 - int.Parse(data[2].Substring(3)) / height;
                    u1 = int.Parse(data[3].Substring(3)) / width;
                    v1 = 1 - int.Parse(data[4].Substring(3)) / height;
                    texId = m_texMgr.LoadTexture(texName);
                    atInfo.Close();
                    // width and height are overwritten only after the UVs that divide by them have
                    // been computed. Moving these lines earlier would break the normalization.
                    width = (float.Parse(data[3].Substring(3)) - int.Parse(data[1].Substring(3))) / 2;
                    height = -(float.Parse(data[4].Substring(3)) - int.Parse(data[2].Substring(3))) / 2;
                    break;
                }
            }

            // With no matching entry, texId and the UVs keep their incoming values, and width and
            // height are left at the full atlas size.
            atInfo.Close();
        }
        /// <summary>
        /// Fills m_texDataUV with six quads looked up in the play.png atlas: bar background, bar
        /// fill, bar frame, star, range and stop. It records where the last three start, at 36, 48
        /// and 60 floats.
        /// </summary>
        public override void LoadTexture(string texName, bool isAtlas, string texSubName)
        {
            base.LoadTexture(texName, isAtlas, texSubName);

            float u0 =0;
            float v0 =0;
            float u1=0;
            float v1=0;
            float width=0;
            float height=0;
          

            m_rectData = new float[12 * 6];
            m_texDataUV = new float[12 * 6];
            m_sizeExpBar = new bPointF(0, 0);
            int idx = 0;
            // Only the flat-colour background and fill are pulled inward by this amount, so their
            // sampling stays inside their atlas cells.
            float deadSpot = 0.001f;

            // background of exp bar
            LoadTextureAtlas("play.png", "Black.png", ref m_texDataId, ref width, ref height,
                    ref u0, ref v0, ref u1, ref v1);
            u0 += deadSpot;
            u1 -= deadSpot;
            v0 += deadSpot;
            v1 -= deadSpot;

            m_texDataUV[idx] = u0;
            m_texDataUV[1 + idx] = v0;
            m_texDataUV[2 + idx] = u1;
            m_texDataUV[3 + idx] = v0;
            m_texDataUV[4 + idx] = u0;
            m_texDataUV[5 + idx] = v1;
            m_texDataUV[6 + idx] = u0;
            m_texDataUV[7 + idx] = v1;
            m_texDataUV[8 + idx] = u1;
            m_texDataUV[9 + idx] = v0;
            m_texDataUV[10 + idx] = u1;
            m_texDataUV[11 + idx] = v1;

            // foreground of exp bar
            idx += 2 * 6;
            LoadTextureAtlas("play.png", "Green.png", ref m_texDataId, ref width, ref height,
                                ref u0, ref v0, ref u1, ref v1);
            u0 += deadSpot;
            u1 -= deadSpot;
            v0 += deadSpot;
            v1 -= deadSpot;

            m_texDataUV[idx] = u0;
            m_texDataUV[1 + idx] = v0;
            m_texDataUV[2 + idx] = u1;
            m_texDataUV[3 + idx] = v0;
            m_texDataUV[4 + idx] = u0;
            m_texDataUV[5 + idx] = v1;
            m_texDataUV[6 + idx] = u0;
            m_texDataUV[7 + idx] = v1;
            m_texDataUV[8 + idx] = u1;
            m_texDataUV[9 + idx] = v0;
            m_texDataUV[10 + idx] = u1;
            m_texDataUV[11 + idx] = v1;

            // exp bar
            idx += 2 * 6;
            // Only this lookup writes into m_sizeExpBar. DrawData sizes every bar quad from it.
            LoadTextureAtlas("play.png", "ExpBar.png", ref m_texDataId, ref m_sizeExpBar.X, ref m_sizeExpBar.Y,
                                ref u0, ref v0, ref u1, ref v1);
            m_texDataUV[idx] = u0;
            m_texDataUV[1 + idx] = v0;
            m_texDataUV[2 + idx] = u1;
            m_texDataUV[3 + idx] = v0;
            m_texDataUV[4 + idx] = u0;
            m_texDataUV[5 + idx] = v1;
            m_texDataUV[6 + idx] = u0;
            m_texDataUV[7 + idx] = v1;
            m_texDataUV[8 + idx] = u1;
            m_texDataUV[9 + idx] = v0;
            m_texDataUV[10 + idx] = u1;
            m_texDataUV[11 + idx] = v1;

            // Each m_idxTex* value is the float offset of its quad, taken before the UVs are
            // written there.
            m_idxTexStar = idx += 2 * 6;
            LoadTextureAtlas("play.png", "upgStar.png", ref m_texDataId, ref width, ref height,
                                ref u0, ref v0, ref u1, ref v1);
            m_texDataUV[idx] = u0;
            m_texDataUV[1 + idx] = v0;
            m_texDataUV[2 + idx] = u1;
            m_texDataUV[3 + idx] = v0;
            m_texDataUV[4 + idx] = u0;
            m_texDataUV[5 + idx] = v1;
            m_texDataUV[6 + idx] = u0;
            m_texDataUV[7 + idx] = v1;
            m_texDataUV[8 + idx] = u1;
            m_texDataUV[9 + idx] = v0;
            m_texDataUV[10 + idx] = u1;
            m_texDataUV[11 + idx] = v1;

            m_idxTexRange = idx += 2 * 6;
            LoadTextureAtlas("play.png", "Range.png", ref m_texDataId, ref width, ref height,
                                ref u0, ref v0, ref u1, ref v1);
            m_texDataUV[idx] = u0;
            m_texDataUV[1 + idx] = v0;
            m_texDataUV[2 + idx] = u1;
            m_texDataUV[3 + idx] = v0;
            m_texDataUV[4 + idx] = u0;
            m_texDataUV[5 + idx] = v1;
            m_texDataUV[6 + idx] = u0;
            m_texDataUV[7 + idx] = v1;
            m_texDataUV[8 + idx] = u1;
            m_texDataUV[9 + idx] = v0;
            m_texDataUV[10 + idx] = u1;
            m_texDataUV[11 + idx] = v1;

            m_idxTexStop = idx += 2 * 6;
            LoadTextureAtlas("play.png", "Stop.png", ref m_texDataId, ref width, ref height,
                                ref u0, ref v0, ref u1, ref v1);
            m_texDataUV[idx] = u0;
            m_texDataUV[1 + idx] = v0;
            m_texDataUV[2 + idx] = u1;
            m_texDataUV[3 + idx] = v0;
            m_texDataUV[4 + idx] = u0;
            m_texDataUV[5 + idx] = v1;
            m_texDataUV[6 + idx] = u0;
            m_texDataUV[7 + idx] = v1;
            m_texDataUV[8 + idx] = u1;
            m_texDataUV[9 + idx] = v0;
            m_texDataUV[10 + idx] = u1;
            m_texDataUV[11 + idx] = v1;
        }
        /// <summary>
        /// Reads the tower definition line by line. The calls must match the file's exact order,
        /// because each value is read positionally, and int.Parse or bool.Parse throws on any
        /// mismatch.
        /// </summary>
        public override void Load(StreamReader sr)
        {
            string[] data = sr.ReadLine().Split(' ');
            m_size.X = int.Parse(data[0]);
            m_size.Y = int.Parse(data[1]);

            // This line is read and parsed but its value is discarded. It still has to be present
            // to keep the rest of the reads aligned.
            float.Parse(sr.ReadLine()); // not used atm

            data = sr.ReadLine().Split(' ');
            m_areaClick[0] = int.Parse(data[0]);
            m_areaClick[1] = int.Parse(data[1]);
            m_areaClick[2] = int.Parse(data[2]);
            m_areaClick[3] = int.Parse(data[3]);

            data = sr.ReadLine().Split(' ');
            m_effectType = byte.Parse(data[0]);
            m_effectVal = data[1];

            m_isNeedConfirm = bool.Parse(sr.ReadLine());
            m_formConfirm = sr.ReadLine();

            m_scriptText = sr.ReadLine();

            m_trueScript.Clear();
            int count = int.Parse(sr.ReadLine());
            for (int i = 0; i < count; i++)
            {
                m_trueScript.Add(sr.ReadLine());
            }

            m_falseScript.Clear();
            count = int.Parse(sr.ReadLine());
            for (int i = 0; i < count; i++)
            {
                m_falseScript.Add(sr.ReadLine());
            }

            data = sr.ReadLine().Split(' ');
            m_falseEffectType = byte.Parse(data[0]);
            m_falseEffectVal = data[1];

            m_isFalseNeedConfirm = bool.Parse(sr.ReadLine());
            m_falseFormConfirm = sr.ReadLine();

            // ability
            count = int.Parse(sr.ReadLine());
            m_ability = "";
            // Multi-line ability text is joined with '\r' between lines, with none at the end.
            for (int i = 0; i < count; i++)
            {
                if (i > 0)
                    m_ability += '\r';
                m_ability += sr.ReadLine();
            }

            // read cost and exp coef
            data = sr.ReadLine().Split(' ');
            m_cost = int.Parse(data[0]);
            m_expAdder = int.Parse(data[1]);

            // read upg eff coef
            count = int.Parse(sr.ReadLine());
            // At most three level lines fit the per-level arrays. Each line holds nine
            // space-separated values and is followed by a line with the bullet template name.
            for (int i = 0; i < count; i++)
            {
                data = sr.ReadLine().Split(' ');
                // The attack, gold and mana rates are stored in the file scaled by 1000 and
                // divided here. For attacking kinds, Update multiplies the gold field back to get
                // the extra-target count.
                m_atkRate[i] = float.Parse(data[0]) / 1000f;
                m_rangeX[i] = float.Parse(data[1]);
                m_rangeY[i] = float.Parse(data[2]);
                m_expNext[i] = int.Parse(data[3]);
                m_upgCost[i] = int.Parse(data[4]);
                m_goldSpeed[i] = float.Parse(data[5]) / 1000f;
                m_goldVal[i] = int.Parse(data[6]);
                m_manaSpeed[i] = float.Parse(data[7]) / 1000f;
                m_manaVal[i] = int.Parse(data[8]);
                m_bullet[i] = m_bulletMgr.GetTemplateByName(sr.ReadLine());

                // The squared semi-axes are recomputed from each level's own range, because
                // IsInRange reads them directly.
                m_radSqrX[i] = (m_rangeX[i] / 2) * (m_rangeX[i] / 2);
                m_radSqrY[i] = (m_rangeY[i] / 2) * (m_rangeY[i] / 2);
            }

            // upgrade change log
            m_upgChangeList.Clear();
            count = int.Parse(sr.ReadLine());
            for (int i = 0; i < count; i++)
            {
                m_upgChangeList.Add(sr.ReadLine());
            }
        }

        /// <summary>
        /// Places the left edge at val and sets the rect, click area and centre to match. Example:
        /// size 64 at x 100 gives 100..164 and centre 132. m_size must already be loaded.
        /// </summary>
        public void SetPosX(float val)
        {
            m_rect[0] = val;
            m_rect[4] = val;
            m_areaClick[0] = val;
            m_rect[2] = val + m_size.X;
            m_rect[6] = val + m_size.X;
            m_areaClick[2] = val + m_size.X;
            m_center.X = val + m_size.X / 2;
        }
        /// <summary>
        /// The vertical counterpart of SetPosX, filling the top and bottom corners and the centre
        /// Y.
        /// </summary>
        public void SetPosY(float val)
        {
            m_rect[1] = val;
            m_rect[3] = val;
            m_areaClick[1] = val;
            m_rect[5] = val + m_size.Y;
            m_rect[7] = val + m_size.Y;
            m_areaClick[3] = val + m_size.Y;
            m_center.Y = val + m_size.Y / 2;
        }

        /// <summary>
        /// Allows level indices 0 to 2 and only levels up once the experience threshold is met.
        /// Experience restarts at 0, so any surplus above the threshold is dropped.
        /// </summary>
        public void LevelUp()
        {
            if (m_level < (m_upgCost.Length - 1) && IsExpEnough())
            {
                m_expNow = 0;
                m_level++;
            }
        }

        /// <summary>
        /// Keeps the longer of the current and requested stop times, without adding them. Example:
        /// 1.0 remaining followed by Stop(0.5) stays at 1.0.
        /// </summary>
        public void Stop(float value)
        {
            if (m_stopTimeNow < value)
                m_stopTimeNow = value;
        }

        /// <summary>
        /// The threshold is reduced by 5% per UpgLevel[UPG_STEAL_EXP]. Example: 100 with UpgLevel[UPG_STEAL_EXP] = 2
        /// gives 90.
        /// </summary>
        public bool IsExpEnough()
        {
            // Uses the same reduced threshold as the fill ratio in DrawData, so a full bar and a
            // possible level-up happen together.
            return (m_expNow >= m_expNext[m_level] * (1 - m_profile.UpgLevel[Common.UPG_STEAL_EXP] * 0.05f));
        }
        
		#region properties
		public byte Id
		{
			get { return m_id; }
			set { m_id = value; }
		}
        public byte State
		{
			get { return m_state; }
			set { m_state = value; }
		}
        public override string TexName
        {
            get { return base.TexName; }
            // Also sets the pressed-state texture, so pressing the tower shows the same image.
            set { m_pressedTexName = base.TexName = value; }
        }
        public override string AtlasTex
        {
            get { return base.AtlasTex; }
            // Same as TexName: the pressed-state atlas entry is set to the same sub-image.
            set { m_pressedAtlasTex = base.AtlasTex = value; }
        }
        public int Cost
        {
            // Discount of 5% per UpgLevel[UPG_COST], truncated. Example: 150 with UpgLevel[UPG_COST] = 2 gives
            // 135.
            get { return (int)(m_cost * (1f - m_profile.UpgLevel[Common.UPG_COST] * 0.05f)); }
        }
        public float RangeX0
        {
            get { return m_rangeX[0]; }
            set { m_rangeX[0] = value; m_radSqrX[0] = (m_rangeX[0] / 2) * (m_rangeX[0] / 2); }
        }
        public float RangeY0
        {
            get { return m_rangeY[0]; }
            set { m_rangeY[0] = value; m_radSqrY[0] = (m_rangeY[0] / 2) * (m_rangeY[0] / 2); }
        }
        public float RangeX1
        {
            get { return m_rangeX[1]; }
            set { m_rangeX[1] = value; m_radSqrX[1] = (m_rangeX[1] / 2) * (m_rangeX[1] / 2); }
        }
        public float RangeY1
        {
            get { return m_rangeY[1]; }
            set { m_rangeY[1] = value; m_radSqrY[1] = (m_rangeY[1] / 2) * (m_rangeY[1] / 2); }
        }
        public float RangeX2
        {
            get { return m_rangeX[2]; }
            set { m_rangeX[2] = value; m_radSqrX[2] = (m_rangeX[2] / 2) * (m_rangeX[2] / 2); }
        }
        public float RangeY2
        {
            get { return m_rangeY[2]; }
            set { m_rangeY[2] = value; m_radSqrY[2] = (m_rangeY[2] / 2) * (m_rangeY[2] / 2); }
        }
        /// <summary>
        /// Returns the per-level array itself, not a copy, so callers can change the stats in
        /// place.
        /// </summary>
        public float[] AtkRate
        {
            get { return m_atkRate; }
            set { m_atkRate = value; }
        }
        public bBullet[] Bullet
        {
            get { return m_bullet; }
            set { m_bullet = value; }
        }
        public int UpgCost
        {
            // Cost of the next upgrade at the current level, with the same UpgLevel[UPG_COST] discount as
            // Cost.
            get { return (int)(m_upgCost[m_level] * (1f - m_profile.UpgLevel[Common.UPG_COST] * 0.05f)); }
        }
        public float Power
        {
			get
			{
				if (m_bullet[m_level] == null) { return 0; }
				float res = m_bullet[m_level].Power;
                switch(m_id)
                {
                    // The bullet's base power gains 5% per level of the upgrade matching the tower
                    // family, as the damage in enyWTDnormal.Hit does. Other kinds return the base
                    // power unchanged, and no bullet means 0.
                    case Common.SLOT_TYPE_ARROW : case Common.SLOT_TYPE_ARROW_2: case Common.SLOT_TYPE_ARROW_3a: case Common.SLOT_TYPE_ARROW_3b: res *= (1 + m_profile.UpgLevel[Common.UPG_ARROW_PWR] * 0.05f);
                        break;
                    case Common.SLOT_TYPE_CANNON : case Common.SLOT_TYPE_CANNON_2: case Common.SLOT_TYPE_CANNON_3a: case Common.SLOT_TYPE_CANNON_3b: res *= (1 + m_profile.UpgLevel[Common.UPG_CANNON_PWR] * 0.05f);
                        break;
                    case Common.SLOT_TYPE_GLUE : case Common.SLOT_TYPE_GLUE_2: case Common.SLOT_TYPE_GLUE_3a: case Common.SLOT_TYPE_GLUE_3b: res *= (1 + m_profile.UpgLevel[Common.UPG_GLUE_PWR] * 0.05f);
                        break;
                }
				return res;
			}
        }
        public float[] GoldSpeed
        {
            get { return m_goldSpeed; }
            set { m_goldSpeed = value; }
        }
        public int[] GoldVal
        {
            get { return m_goldVal; }
            set { m_goldVal = value; }
        }
        public float[] ManaSpeed
        {
            get { return m_manaSpeed; }
            set { m_manaSpeed = value; }
        }
        public int[] ManaVal
        {
            get { return m_manaVal; }
            set { m_manaVal = value; }
        }
        public List<string> UpgChangeList
        {
            get { return m_upgChangeList; }
        }
        /// <summary>
        /// Refunds 75% of the base cost plus every upgrade bought so far, at undiscounted prices,
        /// truncated toward zero. Example: a cost of 150 at level 2 with upgrades of 100 and 100
        /// gives 350 × 0.75 = 262.
        /// </summary>
        public int SellPrice
        {
            get
            {
                int totalCost = m_cost;
                for (int i = 0; i < m_level; i++)
                {
                    totalCost += m_upgCost[i];
                }
                return (int)(totalCost * 0.75f);
            }
        }
        /// <summary>
        /// Read-only here. LevelUp is the only method shown that raises it.
        /// </summary>
        public byte Level
        {
            get { return m_level; }
        }
        public bPointF Size
        {
            get { return m_size; }
        }
        /// <summary>
        /// Stored for callers. Nothing in this class reads it, and Clone copies it from the
        /// template.
        /// </summary>
        public int PlatformIdx
        {
            get { return m_platformIdx; }
            set { m_platformIdx = value; }
        }
        public string Ability
        {
            get { return m_ability; }
        }
		#endregion
    }
}
