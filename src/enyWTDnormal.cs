/*
 * Models one enemy that walks along a path, takes damage and status effects, pays out coin or mana
 * when it dies, and draws itself as an animated sprite with a life bar. Load reads the enemy's
 * description as text lines and then calls LoadTexture. LoadTexture turns atlas entries into quad
 * UVs for the body frames and for the bar and effect icons. Clone copies a loaded template and
 * shares its UV and vertex arrays, and SetPath must then be called because Update and CalcMovement
 * read m_path. Each game tick calls Update to move the enemy and run down its timers, and Draw to
 * render it. The effects spawned by Frost, Hit and LeaveCoinOrMana are placed at the centre of
 * m_rect, so they appear where the enemy was last drawn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using OpenTK.Graphics.ES11;

namespace WormTD
{
	/// <summary>
	/// Enemy built on bEnemy, which supplies m_name, m_type, m_hpNow, m_hpMax and m_speed. Update
	/// returns 1 when the enemy has reached the end of the path or has finished fading out after
	/// death, and 0 in every other case.
	/// </summary>
	public class enyWTDnormal: bEnemy
	{
		//--------protected---------------------------------------//
		protected Profile m_profile;
		//texture
		protected List<string> m_texLeft;
		/// <summary>
		/// Each of the five lists holds atlas entry names, one per animation frame, for one facing.
		/// LoadTexture places them in m_texUV as blocks of 32 floats in the order left, front,
		/// back, sideFront, sideBack.
		/// </summary>
		protected List<string> m_texFront;
		protected List<string> m_texBack;
		protected List<string> m_texSideFront;
		protected List<string> m_texSideBack;
		//
		protected float[] m_rect = { 0.0f,0.0f,1.0f,0.0f,0.0f,1.0f,1.0f,1.0f};
		protected string m_atlasCoin;
		protected string m_atlasMana;
		//path and movement
		protected bPath m_path;
		/// <summary>
		/// m_moveIdx is the index of the path point the enemy is leaving. m_moveProgress is the
		/// fraction, from 0 to 1, of the way to the next point. m_moveSpeed is the fraction of the
		/// segment covered per time unit.
		/// </summary>
		protected int m_moveIdx;
		protected float m_moveSpeed;
		protected float m_moveProgress;
		/// <summary>
		/// The vector from path point m_moveIdx to the next point, as set by CalcMovement. It
		/// drives the position, the facing and the sprite mirroring.
		/// </summary>
		protected float m_dX,m_dY;
		//data 
		protected int m_lifeBarOffsetY;
		protected int m_lifeBarWidth;
		protected int m_lifeBarHeight;
		protected int m_leavedCoin;
		protected int m_leavedMana;
		//
		protected float m_deathTime;
		/// <summary>
		/// Once hp reaches 0, Update counts m_deathTime down from this value, and Draw uses the
		/// ratio of the two as the sprite's alpha.
		/// </summary>
		protected float m_deathTimeMax;
		//
		protected bool m_isAntiArrow;
		protected bool m_isAntiCannon;
		protected bool m_isAntiGlue;
		protected float m_scale;
		//frame
		protected byte m_frameIdx;
		/// <summary>
		/// Direction of the ping-pong frame animation: true steps the frame index up, false steps
		/// it down.
		/// </summary>
		protected bool m_isFrameUp;
		protected float m_frameTickNow;
		protected float m_frameSpeed;
		/// <summary>
		/// Selects the block of m_texUV to use. This only matches LoadTexture's layout when the
		/// IMG_DIRECTION constants follow this block order and 8*WTD_WORM_FRAME_COUNT equals the
		/// 32-float block spacing.
		/// </summary>
		protected byte m_imageDir;//0:left; 1:front;2:back;3:sideFront;4:sideBack
		//wormUV
		protected float[] m_wormUV = {0.0f,0.0f,1.0f,0.0f,0.0f,1.0f,1.0f,1.0f};
		//affect
		protected float m_delayNow;
		/// <summary>
		/// The delay fields slow movement. Update multiplies movement by m_delayVal while
		/// m_delayNow is positive, and DrawData fades the slowed icon by the ratio of m_delayNow to
		/// m_delayMax.
		/// </summary>
		protected float m_delayMax;
		protected float m_delayVal;
		protected float m_poisonNow;
		protected float m_poisonMax;
		protected float m_poisonVal;
		/// <summary>
		/// Update applies m_poisonDrain*10 damage per time unit while m_poisonNow is positive. For
		/// example, a drain of 2 over 0.5 time units deals 10 before protection.
		/// </summary>
		protected float m_poisonDrain;
		/// <summary>
		/// Remaining freeze time. While it is positive, Update returns before moving the enemy,
		/// before counting down protection, delay and poison, and before animating.
		/// </summary>
		protected float m_frostNow;
		/// <summary>
		/// While m_protectNow is positive, incoming hits are cut by the fraction m_protectVal.
		/// Update clears the value when the timer runs out.
		/// </summary>
		protected float m_protectNow;
		protected float m_protectVal;
		/// <summary>
		/// The heal and speed timers run for one time unit after Heal or SpeedUp. They show an
		/// icon, and the speed timer also triples movement.
		/// </summary>
		protected float m_healTimeNow;
		protected float m_speedTimeNow;
		/// <summary>
		/// Starts true, so hits do nothing until the first Update with a positive timeLapsed clears
		/// it.
		/// </summary>
		protected bool m_isImmune;
		//---------------------------------------------------------------//
		//texture
		protected string m_texName;
		/// <summary>
		/// Update writes m_pos as the path point plus progress along the segment. m_posOffset is
		/// added on top by Draw and by PosX and PosY.
		/// </summary>
		protected bPointF m_pos;
		protected bPointF m_posOffset;
		protected bPointF m_size;
		/// <summary>
		/// Half of m_size*m_scale, set by Load or copied by Clone. It is the half-extent of the
		/// drawn quad.
		/// </summary>
		protected bPointF m_halfDrawSize;
		protected TextureManager m_texMgr;
		protected FontManager m_fntMgr;
		protected ObrariaManager m_imvMgr;
		protected int m_texId;
		/// <summary>
		/// 20*8 floats give five facings of up to four 8-float frame quads each, laid out 32 floats
		/// apart.
		/// </summary>
		protected float[] m_texUV;

		//
		protected int m_texDataId;
		/// <summary>
		/// Seven quads of 12 floats each (two triangles of 2-float vertices), in the order black,
		/// red and yellow bar, then the slowed, poisoned, heal and speed icons. LoadTexture fills
		/// the UVs and DrawData writes the vertices.
		/// </summary>
		protected float[] m_rectData;
		protected float[] m_texDataUV;
		protected bPointF m_sizeLifeBar;
		/// <summary>
		/// Float offsets of the icon quads within m_rectData and m_texDataUV. LoadTexture sets them
		/// to 36, 48, 60 and 72, so DrawData starts drawing at vertex offset/2, for example vertex
		/// 18 for slowed.
		/// </summary>
		protected int m_idxTexSlowed;
		protected int m_idxTexPoisoned;
		protected int m_idxTexHeal;
		protected int m_idxTexSpeed;
		//--------public---------------------------------------//
		public enyWTDnormal (Profile profile,TextureManager texMgr,FontManager fntMgr,ObrariaManager imvMgr):base()
		{
			// The managers are kept for loading textures, creating effect objects and registering
			// them.
			m_profile = profile;
			m_texMgr = texMgr;
			m_fntMgr = fntMgr;
			m_imvMgr = imvMgr;
			m_name = "";
			m_scale = 1.0f;
			m_type = 0;
			
			//texture
			m_texLeft = new List<string>();
			m_texFront = new List<string>();
			m_texBack = new List<string>();
			m_texSideFront = new List<string>();
			m_texSideBack = new List<string>();
			//
			m_pos = new bPointF(0.0f,0.0f);
			m_posOffset = new bPointF(0.0f,0.0f);
			m_size = new bPointF(0.0f,0.0f);
			m_halfDrawSize = new bPointF(0.0f,0.0f);
			//data
			m_path = null;
			
			//
			m_lifeBarOffsetY = 20;
			m_lifeBarWidth = 40;
			m_lifeBarHeight = 10;
			m_leavedCoin = 0;
			m_leavedMana = 0;

			m_atlasCoin = "Coin.png";	
			m_atlasMana = "Mana.png";	
			//
			m_deathTime = m_deathTimeMax= 3.0f;
			
			//
			m_isAntiArrow = m_isAntiCannon = m_isAntiGlue  = false;
			//
			m_texUV = new float[20*8];
			//frame
			m_frameIdx = 0;
			m_frameSpeed = 0.15f;
			m_frameTickNow = 0.0f;
			m_isFrameUp = true;
			//
			m_delayNow = 0.0f;
			m_delayMax = 0.0f;
			m_delayVal = 0.0f;
			
			m_poisonNow = m_poisonMax = 0.0f;
			m_poisonVal = 0.0f;
			m_poisonDrain = 2.0f;

			m_frostNow =  0.0f;
			m_idxTexSlowed = 0;
			m_idxTexPoisoned = 0;
			m_idxTexHeal = 0;
			m_idxTexSpeed = 0;
			m_protectNow  = 0.0f;
			m_protectVal = 0.0f;
			m_healTimeNow = 0.0f;
			m_speedTimeNow = 0.0f;
			
			// A new enemy ignores hits until Update first runs with elapsed time.
			m_isImmune = true;
			m_imageDir = 0;

		}//eee enyWTDnormal

		/// <summary>
		/// Replaces any remaining freeze with timeSpan, even if the remaining time is longer. It
		/// also adds a Frozen effect at the centre of the last drawn quad, and that effect lasts
		/// the same timeSpan.
		/// </summary>
		public virtual void Frost(float timeSpan)
		{
			m_frostNow = timeSpan;
			WTDglpGoldMine effWTD = new WTDglpGoldMine(m_fntMgr,m_texMgr,"Frozen");
			// The centre is taken from m_rect, which Draw updates, so before the first Draw this
			// is the centre of the unit default quad.
			float x = (m_rect[2]+m_rect[0])*0.5f;
			float y = (m_rect[5]+m_rect[1])*0.5f;
			effWTD.Init(x,y,31.0f,28.0f,"Frozen.png","",0,timeSpan,0.5f);
            m_imvMgr.Add(effWTD);
		}//eee Frost

		/// <summary>
		/// Protection is refreshed for one time unit. A value below the active one is ignored, and
		/// an equal value only restarts the timer.
		/// </summary>
		public void Protect(float value)
		{
			// m_protectVal drops to 0 when protection expires in Update, so a weaker value is
			// accepted again after that.
			if(m_protectVal > value)
				return;
			m_protectVal = value;
			m_protectNow = 1.0f;
		}//eee Protect

		/// <summary>
		/// Does nothing for a dead enemy and caps hp at m_hpMax. It also starts the one-unit heal
		/// icon timer.
		/// </summary>
		public void Heal(float value)
		{
			if(m_hpNow <= 0.0f)
				return;
			m_hpNow += value;
			if(m_hpNow > m_hpMax)
				m_hpNow = m_hpMax;
			m_healTimeNow = 1.0f;
		}//eee Heal

		public void SpeedUp()
		{
			m_speedTimeNow = 1.0f;
		}//eee SpeedUp

		//only used in case a hit check, not to use this function to check
		protected float GetHitValFromProtection(float value)
		{
			// Scales damage by (1 - m_protectVal). For example, 40 damage with protection 0.25
			// becomes 30, and protection 1 blocks all damage.
			if(m_protectNow>0.0f)
				return value - m_protectVal*value;
			return value;
		}//eee GetHitValFromProtection

		/// <summary>
		/// Returns true only for the hit that brings hp to 0 or below. Later hits return false
		/// because hp is already 0, so ProcessDeathEffect runs once per death.
		/// </summary>
		public virtual bool Hit(float value,int ghostCount)			//for arrow and cannon
		{
			if(m_isImmune || m_hpNow <= 0.0f)
				return false;
			// After protection, damage is split by ghostCount+1. For example, 30 damage with
			// ghostCount 2 deals 10.
			value = GetHitValFromProtection(value)/(ghostCount+1);
			//
			if((m_hpNow = m_hpNow - value) <= 0.0f)
			{
				// Hp is clamped to 0 so that the death fade in Update and Draw starts from a clean
				// value.
				m_hpNow = 0.0f;
				ProcessDeathEffect();
				return true;
			}
			return false;
		}//eee Hit

		/// <summary>
		/// Resolves one bullet impact. It first applies any area splash to the nearby enemies in
		/// enemyList, then the direct damage scaled by upgrades, then slow or poison if this enemy
		/// survived.
		/// </summary>
		public void Hit(bBullet bullet,List<enyWTDnormal> enemyList, int ghostCount)
		{
			float value;
			float size,area;
			WTDglpGoldMine effWTD;
			float x,y;
			// Only bullets with an Area greater than 0 splash. The splash centre is this enemy's
			// last drawn quad centre.
			if(bullet.Area>0)
			{
				// Every upgrade level adds 5% to range, so area 50 at cannon range level 4 becomes
				// 60.
				area = bullet.Area*(1+m_profile.UpgLevel[Common.UPG_CANNON_RNG]*0.05f);
				value = bullet.AreaDamage*(1+m_profile.UpgLevel[Common.UPG_CANNON_PWR]*0.05f);
                effWTD = new WTDglpGoldMine(m_fntMgr, m_texMgr, "Crack");
				x = (m_rect[2]+m_rect[0])/2;
				y = (m_rect[5]+m_rect[1])/2;
				// Scales the crack effect's height to width in the ratio 43:69.
				size = area*43.0f/69.0f;
				effWTD.Init(x,y,area,size,"effCrack.png","",0,5.0f,0.0f);
				m_imvMgr.Add(effWTD);
				// A square test on both axes, not a circle. An enemy within area on both x and y
				// is hit, and this enemy is hit too if it is in enemyList.
				for(int i=0;i<enemyList.Count;++i) //hit those near enough
				{
					// Enemies marked anti-cannon are skipped by the splash only.
					if(!enemyList[i].IsAntiCannon)
						if(System.Math.Abs(enemyList[i].PosX - x)<area && System.Math.Abs(enemyList[i].PosY - y)<area)
							enemyList[i].Hit(value,ghostCount);
				}
			}

			// Direct damage is the bullet power times (1 + 0.05 per upgrade level) for its type.
			// For example, power 20 at level 3 becomes 23, and an unknown type is unscaled.
			value = bullet.Power;
			switch(bullet.Type)
			{
			case Common.BLT_TYPE_ARROW:
				value = value*(1+m_profile.UpgLevel[Common.UPG_ARROW_PWR]*0.05f);
				break;
			case Common.BLT_TYPE_CANNON:
				value = value*(1+m_profile.UpgLevel[Common.UPG_CANNON_PWR]*0.05f);
				break;
			case Common.BLT_TYPE_GLUE:
				value = value*(1+m_profile.UpgLevel[Common.UPG_GLUE_PWR]*0.05f);
				break;
			}

			// Returns at once if this hit killed the enemy, so no slow or poison is applied to a
			// dead enemy.
			if(Hit(value,ghostCount))
				return;
			
			// Effect duration grows 5% per glue range level. For example, 4 at level 5 becomes 5.
			float tmpTime = bullet.SlowTime*(1+m_profile.UpgLevel[Common.UPG_GLUE_RNG]*0.05f);
			// A poison bullet only replaces the current poison when it lasts longer than the time
			// left and its SlowVal is not lower. A poison bullet that fails this test does not
			// fall through to the slow branch.
			if(bullet.Poison>0 && tmpTime>m_poisonNow && bullet.SlowVal >= m_poisonVal)
			{
				m_poisonNow = tmpTime;
				m_poisonMax = tmpTime;
				m_poisonVal = bullet.SlowVal;
				// UPG_GLUE_PWR also scales BLT_TYPE_GLUE bullet power, so it boosts poison drain as
				// well.
				m_poisonDrain = bullet.Poison*(1+m_profile.UpgLevel[Common.UPG_GLUE_PWR]*0.05f);
			}
			else if(bullet.Poison<=0 && tmpTime>m_delayNow && bullet.SlowVal >= m_delayVal)
			{
				// Non-poison bullets set the slow the same way, longer and not weaker than the
				// current one. The max is stored so the icon can fade.
				m_delayNow = tmpTime;
				m_delayMax = tmpTime;
				m_delayVal = bullet.SlowVal;
			}
		}//eee Hit

		/// <summary>
		/// Pays out mana if the enemy carries any, and otherwise coin, never both. Each gets 5% per
		/// steal upgrade level, truncated to int, so 10 mana at level 2 gives 11.
		/// </summary>
		protected void LeaveCoinOrMana() //maybe mana or coin, including bonus of upgrade research
		{
			if(m_leavedMana > 0)
			{
				int mana = (int)(m_leavedMana*(1.0f + m_profile.UpgLevel[Common.UPG_STEAL_MANA]*0.05f));
				WTDglpGoldMine effWTD = new WTDglpGoldMine(m_fntMgr,m_texMgr,"Mana");
				effWTD.Init((m_rect[2]+m_rect[0])/2,(m_rect[5]+m_rect[1])/2,
				            9.6875f,15.0f,"Mana.png","+"+mana);		
				m_imvMgr.Add(effWTD);
				m_profile.AddManaNow(mana);
			}
			else if(m_leavedCoin > 0)
			{
				int gold = (int)(m_leavedCoin*(1.0f + m_profile.UpgLevel[Common.UPG_STEAL_COIN]*0.05f));
				WTDglpGoldMine effWTD = new WTDglpGoldMine(m_fntMgr,m_texMgr,"GoldCoin");
				effWTD.Init((m_rect[2]+m_rect[0])/2,(m_rect[5]+m_rect[1])/2,
                            15.0f, 15.0f, "Coin.png", "+" + gold);
				m_imvMgr.Add(effWTD);
				m_profile.AddGoldNow(gold);
			}
		}//eee LeaveCoinOrMana

		/// <summary>
		/// Records the kill by enemy type before paying out. Subclasses that override this keep
		/// both steps only by calling it.
		/// </summary>
		protected virtual void ProcessDeathEffect()
		{
			m_profile.AddEnemyDefeated(m_type);
			LeaveCoinOrMana();
		}//eee ProcessDeathEffect

        /// <summary>
        /// Opens the atlas info file named after texName without its extension plus
        /// Common.EXT_ATL_INFO. It finds the line whose first field is atlasTex and writes that
        /// entry's four corner UVs as one 8-float quad at startIdx.
        /// </summary>
        protected void LoadTextureAtlas(string texName, string atlasTex, int startIdx, ref int texId, ref float[] texUV, ref float width, ref float height)
        {
            String[] line;
            // The file is read as: a skipped line, then the atlas pixel width, then its height,
            // then one space-separated line per entry.
            StreamReader sr = new StreamReader(m_texMgr.GetContext().Assets.Open(Path.GetFileNameWithoutExtension(texName) + Common.EXT_ATL_INFO));
            sr.ReadLine(); //for anno
            // Until a match is found, width and height hold the atlas size, which is then used to
            // normalise pixel coordinates.
            width = Int32.Parse(sr.ReadLine());
            height = Int32.Parse(sr.ReadLine());
            while (!sr.EndOfStream)
            {
                // Each coordinate field has three leading characters that Substring(3) drops
                // before parsing.
                line = sr.ReadLine().Split(' ');
                if (line[0] == atlasTex)
                {
                    float u1 = Int32.Parse(line[1].Substring(3)) / width;
                    // V is flipped with 1 - y/height. For example, y 128 in a 512-pixel atlas
                    // gives v 0.75.
                    float v1 = 1 - Int32.Parse(line[2].Substring(3)) / height;
                    float u2 = Int32.Parse(line[3].Substring(3)) / width;
                    float v2 = 1 - Int32.Parse(line[4].Substring(3)) / height;
                    texUV[0 + startIdx] = u1;
                    texUV[1 + startIdx] = v1;
                    texUV[2 + startIdx] = u2;
                    texUV[3 + startIdx] = v1;
                    texUV[4 + startIdx] = u1;
                    texUV[5 + startIdx] = v2;
                    texUV[6 + startIdx] = u2;
                    texUV[7 + startIdx] = v2;
                    texId = m_texMgr.LoadTexture(texName);
                    sr.Close();
                    // On a match, the ref width and height are overwritten with half the entry's
                    // pixel size, the height negated. If no entry matches, the caller receives the
                    // atlas size instead.
                    width = (float.Parse(line[3].Substring(3)) - Int32.Parse(line[1].Substring(3))) / 2.0f;
                    height = -(float.Parse(line[4].Substring(3)) - Int32.Parse(line[2].Substring(3))) / 2.0f;
                    break;
                }
            }
            sr.Close();
        }

        /// <summary>
        /// Same lookup as the overload above, but it returns the raw corner UVs and leaves the quad
        /// layout to the caller.
        /// </summary>
        protected void LoadTextureAtlas(string texName, string atlasTex, ref int texId, ref float width, ref float height, ref float u0, ref float v0, ref float u1, ref float v1)
        {
            String[] line;
            StreamReader sr = new StreamReader(m_texMgr.GetContext().Assets.Open(Path.GetFileNameWithoutExtension(texName) + Common.EXT_ATL_INFO));
            sr.ReadLine(); //for anno
            width = Int32.Parse(sr.ReadLine());
            height = Int32.Parse(sr.ReadLine());
            while (!sr.EndOfStream)
            {
                line = sr.ReadLine().Split(' ');
                if (line[0] == atlasTex)
                {
                    u0 = Int32.Parse(line[1].Substring(3)) / width;
                    v0 = 1 - Int32.Parse(line[2].Substring(3)) / height;
                    u1 = Int32.Parse(line[3].Substring(3)) / width;
                    v1 = 1 - Int32.Parse(line[4].Substring(3)) / height;
                    texId = m_texMgr.LoadTexture(texName);
                    sr.Close();
                    width = (float.Parse(line[3].Substring(3)) - Int32.Parse(line[1].Substring(3))) / 2.0f;
                    height = -(float.Parse(line[4].Substring(3)) - Int32.Parse(line[2].Substring(3))) / 2.0f;
                    break;
                }
            }
            sr.Close();
        }

        /// <summary>
        /// An empty name loads nothing, not even the life-bar and icon arrays. Every matched frame
        /// overwrites m_size with its half extents, so m_size ends as the last matched entry's half
        /// size.
        /// </summary>
        public virtual void LoadTexture (string texName)
		{
			m_texName = texName;
			if (m_texName == "")
				return;

            // Frame i of each facing goes to 8*i within that facing's 32-float block, so a facing
            // can hold at most four frames.
            for (int i = 0; i < m_texLeft.Count; ++i)
                LoadTextureAtlas(m_texName, m_texLeft[i], 8 * i, ref m_texId, ref m_texUV, ref m_size.X, ref m_size.Y);

            for (int i = 0; i < m_texFront.Count; ++i)
                LoadTextureAtlas(m_texName, m_texFront[i], 32 + 8 * i, ref m_texId, ref m_texUV, ref m_size.X, ref m_size.Y);

            for (int i = 0; i < m_texBack.Count; ++i)
                LoadTextureAtlas(m_texName, m_texBack[i], 64 + 8 * i, ref m_texId, ref m_texUV, ref m_size.X, ref m_size.Y);

            for (int i = 0; i < m_texSideFront.Count; ++i)
                LoadTextureAtlas(m_texName, m_texSideFront[i], 96 + 8 * i, ref m_texId, ref m_texUV, ref m_size.X, ref m_size.Y);

            for (int i = 0; i < m_texSideBack.Count; ++i)
                LoadTextureAtlas(m_texName, m_texSideBack[i], 128 + 8 * i, ref m_texId, ref m_texUV, ref m_size.X, ref m_size.Y);

            float u0 = 0.0f, v0 = 0.0f, u1 = 0.0f, v1 = 0.0f;
            float width = 0.0f, height = 0.0f;
            // 14*6 floats is 84, which is exactly seven 12-float quads.
            m_rectData = new float[14 * 6];
            m_texDataUV = new float[14 * 6];
            m_sizeLifeBar = new bPointF(0.0f, 0.0f);
            int idx = 0;
            // The bar colour UVs are pulled 0.001 inward on each side so that filtering at the
            // quad edges samples only the colour region. The icon UVs below are not inset.
            float adjUV = 0.001f;
            // Only the black entry's half size goes into m_sizeLifeBar. The later entries write
            // their sizes into throwaway locals.
            LoadTextureAtlas("play.png", "Black.png", ref m_texDataId, ref m_sizeLifeBar.X, ref m_sizeLifeBar.Y, ref u0, ref v0, ref u1, ref v1);
            u0 = u0 + adjUV;
            u1 = u1 - adjUV;
            v0 = v0 + adjUV;
            v1 = v1 - adjUV;
            m_texDataUV[0 + idx] = u0;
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
            idx = idx + 12;
            LoadTextureAtlas("play.png", "Red.png", ref m_texDataId, ref width, ref height, ref u0, ref v0, ref u1, ref v1);
            u0 = u0 + adjUV;
            u1 = u1 - adjUV;
            v0 = v0 + adjUV;
            v1 = v1 - adjUV;
            m_texDataUV[0 + idx] = u0;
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
            idx = idx + 12;
            LoadTextureAtlas("play.png", "Yellow.png", ref m_texDataId, ref width, ref height, ref u0, ref v0, ref u1, ref v1);
            u0 = u0 + adjUV;
            u1 = u1 - adjUV;
            v0 = v0 + adjUV;
            v1 = v1 - adjUV;
            m_texDataUV[0 + idx] = u0;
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
            // After three bar quads at 0, 12 and 24, the slowed icon starts at float 36. Each
            // following icon is 12 floats further on.
            m_idxTexSlowed = idx = idx + 12;
            LoadTextureAtlas("play.png", "effSplatGreen.png", ref m_texDataId, ref width, ref height, ref u0, ref v0, ref u1, ref v1);
            // Each quad is written as the triangles (u0,v0),(u1,v0),(u0,v1) and
            // (u0,v1),(u1,v0),(u1,v1), matching the vertex order in DrawData.
            m_texDataUV[0 + idx] = u0;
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
            m_idxTexPoisoned = idx = idx + 12;
            LoadTextureAtlas("play.png", "effSplatPurple.png", ref m_texDataId, ref width, ref height, ref u0, ref v0, ref u1, ref v1);
            m_texDataUV[0 + idx] = u0;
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
            m_idxTexHeal = idx = idx + 12;
            LoadTextureAtlas("play.png", "RangeGreen.png", ref m_texDataId, ref width, ref height, ref u0, ref v0, ref u1, ref v1);
            m_texDataUV[0 + idx] = u0;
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
            m_idxTexSpeed = idx = idx + 12;
            LoadTextureAtlas("play.png", "RangeRed.png", ref m_texDataId, ref width, ref height, ref u0, ref v0, ref u1, ref v1);
            m_texDataUV[0 + idx] = u0;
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
		}//eee LoadTexture

		/// <summary>
		/// Builds the quad from the position, offset and half size, and picks the current frame's
		/// UVs by facing. A living enemy is drawn with its life bar and effect icons, a dead one as
		/// a fading sprite alone.
		/// </summary>
		public override void Draw ()
		{
			//texture
			if(!m_texMgr.ActivateTexture(m_texId))
				return;
			//if move up, then image faces side back
			if(m_imageDir == Common.IMG_DIRECTION_NW && m_dY>=0)
				m_imageDir = Common.IMG_DIRECTION_SW;
			//rect
			float leftX;
			// The sprite art faces one way, so the quad is mirrored by swapping the left and right
			// x coordinates. The choice depends on the sign of m_dX, and the sideBack image is
			// mirrored the opposite way. leftX ends up as the screen-left edge in both branches,
			// and the life bar is anchored there.
			if(m_dX<0 && m_imageDir != Common.IMG_DIRECTION_NW || m_dX>=0 && m_imageDir == Common.IMG_DIRECTION_NW)
			{
				m_rect[0] = m_rect[4] = m_pos.X - m_halfDrawSize.X + m_posOffset.X;
				m_rect[1] = m_rect[3] = m_pos.Y - m_halfDrawSize.Y + m_posOffset.Y;
				m_rect[2] = m_rect[6] = m_pos.X + m_halfDrawSize.X + m_posOffset.X;
				m_rect[5] = m_rect[7] = m_pos.Y + m_halfDrawSize.Y + m_posOffset.Y;
				// leftX is the smaller x in both branches, so the life bar starts at the
				// screen-left edge whichever way the sprite is mirrored.
				leftX = m_rect[0];
			}else
			{
				m_rect[0] = m_rect[4] = m_pos.X + m_halfDrawSize.X + m_posOffset.X;
				m_rect[1] = m_rect[3] = m_pos.Y - m_halfDrawSize.Y + m_posOffset.Y;
				m_rect[2] = m_rect[6] = m_pos.X - m_halfDrawSize.X + m_posOffset.X;
				m_rect[5] = m_rect[7] = m_pos.Y + m_halfDrawSize.Y + m_posOffset.Y;
				leftX = m_rect[2];
			}
			//wormUV
			for(int i=0;i<8;++i)
				m_wormUV[i] = m_texUV[i+8*m_frameIdx+m_imageDir*8*Common.WTD_WORM_FRAME_COUNT];

			// m_wormUV is filled from the block m_imageDir*8*WTD_WORM_FRAME_COUNT plus
			// 8*m_frameIdx, so each draw sends GL one 8-float quad.
			GL.VertexPointer(2, All.Float, 0, m_rect);
			GL.TexCoordPointer(2, All.Float, 0, m_wormUV);
			// A dead enemy fades by its remaining death time, so 1.5 left of 3 gives half alpha.
			// The global alpha is restored afterwards and no life bar is drawn.
			if(m_hpNow <= 0.0f)
			{
				GL.Color4(1.0f,1.0f,1.0f,m_deathTime/m_deathTimeMax);
				GL.DrawArrays(All.TriangleStrip, 0, 4);
				GL.Color4(1.0f,1.0f,1.0f,Common.ALPHA);
			}
			else
			{
				GL.DrawArrays (All.TriangleStrip, 0, 4);
				DrawData(leftX);
			}
		}//eee Draw

		/// <summary>
		/// Writes the vertex positions into the shared m_rectData just before each draw call. The
		/// bar and icon placement follows the quad's first vertex y and the given left x.
		/// </summary>
		protected void DrawData(float posX)
		{
			//data
			if(!m_texMgr.ActivateTexture(m_texDataId))
				return;
			//black
			int idx = 0;
			// The black quad extends 1 unit past the bar on every side, forming a border.
			float adjRectX = 1.0f;
			float adjRectY = 1.0f;
			// The bar height is m_sizeLifeBar.Y/2, and it is shifted by -12 from m_rect[1].
			float offsetY = -12.0f;
			m_rectData[0 + idx] = m_rectData[4 + idx] = m_rectData[6 + idx] = posX - adjRectX;
			m_rectData[1 + idx] = m_rectData[3 + idx] = m_rectData[9 + idx] = m_rect[1] + offsetY -adjRectY;
			m_rectData[2 + idx] = m_rectData[8 + idx] = m_rectData[10 + idx] = posX + m_sizeLifeBar.X +adjRectX;
			m_rectData[5 + idx] = m_rectData[7 + idx] = m_rectData[11 + idx] = m_rect[1] + m_sizeLifeBar.Y/2 + offsetY +adjRectY;
			idx = idx + 12;
			//red
			m_rectData[0 + idx] = m_rectData[4 + idx] = m_rectData[6 + idx] = posX;
			m_rectData[1 + idx] = m_rectData[3 + idx] = m_rectData[9 + idx] = m_rect[1] + offsetY;
			m_rectData[2 + idx] = m_rectData[8 + idx] = m_rectData[10 + idx] = posX + m_sizeLifeBar.X;
			m_rectData[5 + idx] = m_rectData[7 + idx] = m_rectData[11 + idx] = m_rect[1] + m_sizeLifeBar.Y/2 + offsetY;
			idx = idx + 12;
			//yellow
			m_rectData[0 + idx] = m_rectData[4 + idx] = m_rectData[6 + idx] = posX;
			m_rectData[1 + idx] = m_rectData[3 + idx] = m_rectData[9 + idx] = m_rect[1] + offsetY;
			// The yellow width is proportional to hp. For example, 30 of 120 hp on a 40-wide bar
			// gives 10.
			m_rectData[2 + idx] = m_rectData[8 + idx] = m_rectData[10 + idx] = posX + m_sizeLifeBar.X*m_hpNow/m_hpMax;
			m_rectData[5 + idx] = m_rectData[7 + idx] = m_rectData[11 + idx] = m_rect[1] + m_sizeLifeBar.Y/2 + offsetY;
			GL.VertexPointer(2, All.Float, 0, m_rectData);
			GL.TexCoordPointer(2, All.Float, 0, m_texDataUV);
			// 18 vertices draw the black, red and yellow quads in that order, so each one covers
			// the one before.
			GL.DrawArrays (All.Triangles, 0, 18);
			//
			float x,y;
			// The slowed and poisoned icons sit at fixed offsets from the bar's left edge and fade
			// as their timers run down.
			if(m_delayNow > 0.0f)
			{
				idx = m_idxTexSlowed;
				x = 10.0f;
				y = 20.0f;
				m_rectData[0 + idx] = m_rectData[4 + idx] = m_rectData[6 + idx] = posX + x;
				m_rectData[1 + idx] = m_rectData[3 + idx] = m_rectData[9 + idx] = m_rect[1] + y;
				m_rectData[2 + idx] = m_rectData[8 + idx] = m_rectData[10 + idx] = posX + 32.5f + x;
				m_rectData[5 + idx] = m_rectData[7 + idx] = m_rectData[11 + idx] = m_rect[1] + 30.5f + y;
				GL.Color4(1.0f,1.0f,1.0f,m_delayNow/m_delayMax*Common.ALPHA);
				// The first-vertex argument is the float offset halved, since every vertex is two
				// floats.
				GL.DrawArrays (All.Triangles, m_idxTexSlowed/2, 6);
				GL.Color4(1.0f,1.0f,1.0f,Common.ALPHA);					
			}
			if(m_poisonNow > 0.0f)
			{
				idx = m_idxTexPoisoned;
				x = 20.0f;
				y = 17.0f;
				m_rectData[0 + idx] = m_rectData[4 + idx] = m_rectData[6 + idx] = posX + x;
				m_rectData[1 + idx] = m_rectData[3 + idx] = m_rectData[9 + idx] = m_rect[1] + y;
				m_rectData[2 + idx] = m_rectData[8 + idx] = m_rectData[10 + idx] = posX + 32.5f + x;
				m_rectData[5 + idx] = m_rectData[7 + idx] = m_rectData[11 + idx] = m_rect[1] + 30.5f + y;
				GL.Color4(1.0f,1.0f,1.0f,m_poisonNow/m_poisonMax*Common.ALPHA);
				GL.DrawArrays (All.Triangles, m_idxTexPoisoned/2, 6);
				GL.Color4(1.0f,1.0f,1.0f,Common.ALPHA);					
			}
			// The speed and heal icons are squares centred on PosX and PosY, 60 and 40 wide. They
			// are drawn at full alpha.
			if(m_speedTimeNow > 0.0f)
			{
				idx = m_idxTexSpeed;
				m_rectData[0 + idx] = m_rectData[4 + idx] = m_rectData[6 + idx] = PosX - 30.0f;
				m_rectData[1 + idx] = m_rectData[3 + idx] = m_rectData[9 + idx] = PosY - 30.0f;
				m_rectData[2 + idx] = m_rectData[8 + idx] = m_rectData[10 + idx] = PosX + 30.0f;
				m_rectData[5 + idx] = m_rectData[7 + idx] = m_rectData[11 + idx] = PosY + 30.0f;
				GL.DrawArrays (All.Triangles, m_idxTexSpeed/2, 6);
			}
			if(m_healTimeNow > 0.0f)
			{
				idx = m_idxTexHeal;
				m_rectData[0 + idx] = m_rectData[4 + idx] = m_rectData[6 + idx] = PosX - 20.0f;
				m_rectData[1 + idx] = m_rectData[3 + idx] = m_rectData[9 + idx] = PosY - 20.0f;
				m_rectData[2 + idx] = m_rectData[8 + idx] = m_rectData[10 + idx] = PosX + 20.0f;
				m_rectData[5 + idx] = m_rectData[7 + idx] = m_rectData[11 + idx] = PosY + 20.0f;
				GL.DrawArrays (All.Triangles, m_idxTexHeal/2, 6);
			}
		}//eee DrawData
		
		/// <summary>
		/// Chooses the facing from the slope of the current segment and advances the ping-pong
		/// animation.
		/// </summary>
		protected void UpdateFrame(float timeLapsed)
		{
			//image dir
			float dirAbs =  System.Math.Abs(m_dY/m_dX);
			// 0.41421 and 2.41421 are tan 22.5° and tan 67.5°, so the segment angle falls into a
			// horizontal, diagonal or vertical band. When dX is 0 the float division gives
			// infinity and the enemy faces back or front. A zero vector gives NaN, which fails
			// every test and ends as front.
			if(dirAbs < 0.41421f)
				m_imageDir = Common.IMG_DIRECTION_W;//left;
			else if(dirAbs < 2.41421f)	
				m_imageDir = Common.IMG_DIRECTION_NW;//sideBack
			else if(m_dY<0.0f)
				m_imageDir = Common.IMG_DIRECTION_N;//back
			else
				m_imageDir = Common.IMG_DIRECTION_S;//front

			//frame
			if(m_texFront.Count > 1)
			{
				m_frameTickNow = m_frameTickNow + timeLapsed;
				// At most one frame step happens per call however much time has built up. The
				// leftover time is kept by subtracting m_frameSpeed rather than resetting to zero.
				if(m_frameTickNow > m_frameSpeed)
				{
					// The front list's count governs every facing. With three frames the sequence
					// runs 0,1,2,1,0,1,2 and so on.
					if(m_isFrameUp)
					{
						if(m_frameIdx > m_texFront.Count-2)
						{	
							m_frameIdx = (byte)(m_frameIdx -1);
							m_isFrameUp = false;
						}else
							m_frameIdx = (byte)(m_frameIdx +1);
					}else
					{
						if(m_frameIdx<1)
						{	
							m_frameIdx = (byte)(m_frameIdx +1);
							m_isFrameUp = true;
						}else
							m_frameIdx = (byte)(m_frameIdx -1);
					}
					m_frameTickNow = m_frameTickNow - m_frameSpeed;
				}
			}
		}//eee UpdateFrame
		
		/// <summary>
		/// Counts down the timers, applies poison, moves the enemy and animates it. It takes shield
		/// points off and returns 1 on reaching the path end, or returns 1 once the death fade
		/// finishes.
		/// </summary>
		public virtual int Update (float timeLapsed)//return 0:normal;1:implode;
		{
			// The first call with a positive time ends the spawn immunity. A call with zero time
			// leaves it on.
			if(timeLapsed > 0)		//just appear
				m_isImmune = false;
			if(m_healTimeNow > 0)
				m_healTimeNow -= timeLapsed;
			if(m_speedTimeNow > 0)
				m_speedTimeNow -= timeLapsed;
			if(m_hpNow > 0)
			{
				// A frozen enemy does not move or animate. The heal and speed timers above still
				// count down.
				if(m_frostNow > 0)
				{
					m_frostNow = m_frostNow - timeLapsed;
					return 0;
				}else
				{
					if(m_protectNow > 0)
					{
						m_protectNow = m_protectNow - timeLapsed;
						if(m_protectNow<=0)
							m_protectVal = 0;
					}
					if(m_delayNow > 0)
					{
						m_delayNow -= timeLapsed;
						if(m_delayNow<=0)
							m_delayVal = 0;
					}
					if(m_poisonNow > 0)
					{
						m_poisonNow = m_poisonNow - timeLapsed;
						// Poison goes through Hit, so it respects protection and immunity and can
						// kill. Movement below still runs this tick, because the hp test came
						// first.
						Hit(m_poisonDrain*10.0f*timeLapsed,0);
						if(m_poisonNow <= 0)
							m_poisonVal = 0;
					}
				}
				//hit the shield and disappear
				float actTimeLapsed = m_moveSpeed * timeLapsed;
				if(m_delayNow > 0.0f)
					actTimeLapsed *= m_delayVal;
				if(m_speedTimeNow > 0.0f)
					actTimeLapsed *= 3;
				// Progress per tick is m_moveSpeed*t, times m_delayVal while slowed and times 3
				// while sped up. For example, speed 50 on a 100-long segment gives 0.5 per time
				// unit, so 0.05 at t 0.1, and 0.025 at delayVal 0.5.
				m_moveProgress += actTimeLapsed;
				// Reaching the next point resets progress to 0 in CalcMovement, and any overshoot
				// is dropped.
				if(m_moveProgress >= 1.0f)
				{
					m_moveIdx += 1;
					CalcMovement();
				}
				// At the last point CalcMovement changes nothing, so progress stays at 1 or more.
				// On the next tick m_moveIdx passes the end and the shield is hit.
				if(m_moveIdx < m_path.PointList.Count)
				{
					//
					m_pos.X = m_dX*m_moveProgress + m_path.PointList[m_moveIdx].X;
					m_pos.Y = m_dY*m_moveProgress + m_path.PointList[m_moveIdx].Y;
				}else
				{
					//hit shield
					switch(m_type)
					{
					case Common.ENEMY_TYPE_RACER:
					case Common.ENEMY_TYPE_GOLD_KNIGHT:
					case Common.ENEMY_TYPE_FIREWORKS:
					case Common.ENEMY_TYPE_RAINCOAT:
					// These eight types take 2 shield points off when they reach the end of the
					// path.
					case Common.ENEMY_TYPE_STEALTH:
					case Common.ENEMY_TYPE_SPECIAL:
					case Common.ENEMY_TYPE_CLONE:
					case Common.ENEMY_TYPE_ICE:
                        m_profile.AddShieldNow(0, -2);
						break;
					// The next four types take 3 shield points off, and the twinhead and trojan
					// take 6. The ghost takes none; every other type takes 1.
					case Common.ENEMY_TYPE_LARGE:
					case Common.ENEMY_TYPE_BUTTERFLY1:
					case Common.ENEMY_TYPE_BUTTERFLY2:
					case Common.ENEMY_TYPE_CYCLOPS:
						m_profile.AddShieldNow(0,-3);
						break;
					case Common.ENEMY_TYPE_TWINHEAD:
					case Common.ENEMY_TYPE_TROJAN:
						m_profile.AddShieldNow(0,-6);
						break;
					// A ghost has no power and takes none.
					case Common.ENEMY_TYPE_GHOST:
						break;
					default:
                        m_profile.AddShieldNow(0, -1);
						break;
					}
					// The caller treats 1 the same for a path end as for a finished fade.
					return 1;//death
				}
				UpdateFrame(timeLapsed);
			}else
            {
                // The fade runs for m_deathTimeMax and returns 1 once m_deathTime drops below 0.
                m_deathTime -= timeLapsed;
                if (m_deathTime < 0.0f)
                {
                    return 1;
                }
            }
			return 0;//normal;
		}//eee Update
		
		/// <summary>
		/// After the base fields it reads the texture name, then five groups of a count followed by
		/// that many frame names, then lines of size and scale, life-bar data, coin and mana, and
		/// three true/false anti flags.
		/// </summary>
		public override void Load(StreamReader sr)
		{
			base.Load(sr);
			m_texName = sr.ReadLine();
			m_texLeft.Clear();
			int frameNum = Int32.Parse(sr.ReadLine());
			for(int i=0;i<frameNum;++i)
				m_texLeft.Add(sr.ReadLine());
			m_texFront.Clear();
			frameNum = Int32.Parse(sr.ReadLine());
			for(int i=0;i<frameNum;++i)
				m_texFront.Add(sr.ReadLine());
			m_texBack.Clear();
			frameNum = Int32.Parse(sr.ReadLine());
			for(int i=0;i<frameNum;++i)
				m_texBack.Add(sr.ReadLine());
			m_texSideFront.Clear();
			frameNum = Int32.Parse(sr.ReadLine());
			for(int i=0;i<frameNum;++i)
				m_texSideFront.Add(sr.ReadLine());
			m_texSideBack.Clear();
			frameNum = Int32.Parse(sr.ReadLine());
			for(int i=0;i<frameNum;++i)
				m_texSideBack.Add(sr.ReadLine());
			String[] line = sr.ReadLine().Split(' ');
			m_size.X = Int32.Parse(line[0]);
			m_size.Y = Int32.Parse(line[1]);
			m_scale = float.Parse(line[2]);
			line = sr.ReadLine().Split(' ');
			m_lifeBarOffsetY = Int32.Parse(line[0]);
			m_lifeBarWidth = Int32.Parse(line[1]);
			m_lifeBarHeight = Int32.Parse(line[2]);
			line = sr.ReadLine().Split(' ');
			m_leavedCoin = Int32.Parse(line[0]);
			m_leavedMana = Int32.Parse(line[1]);
			line = sr.ReadLine().Split(' ');
			// Boolean.Parse accepts "True" or "False" in any case and throws on anything else.
			m_isAntiArrow = Boolean.Parse(line[0]);
			m_isAntiCannon = Boolean.Parse(line[1]);
			m_isAntiGlue = Boolean.Parse(line[2]);
			//
			LoadTexture (m_texName);
			// This step must follow LoadTexture, which overwrites m_size. For example, m_size.X 32
			// at scale 1.5 gives a half draw width of 24.
			m_halfDrawSize.X = m_size.X*m_scale/2.0f;
			m_halfDrawSize.Y = m_size.Y*m_scale/2.0f;
		}//eee Load
		
		/// <summary>
		/// Copies a loaded template and starts at full hp. The UV arrays and m_rectData are shared
		/// by reference, and each DrawData rewrites m_rectData before it draws. Status timers,
		/// frame state and the path are not copied.
		/// </summary>
		public virtual void Clone (enyWTDnormal enemy)
		{
			m_name = enemy.m_name;
			m_type = enemy.m_type;
			m_hpMax = m_hpNow = enemy.m_hpMax;
			m_speed = enemy.m_speed;
			m_texName = enemy.m_texName;

			m_texLeft.Clear();
			for(int i=0;i<enemy.m_texLeft.Count;++i)
				m_texLeft.Add(enemy.m_texLeft[i]);
			m_texFront.Clear();
			for(int i=0;i<enemy.m_texFront.Count;++i)
				m_texFront.Add(enemy.m_texFront[i]);
			m_texBack.Clear();
			for(int i=0;i<enemy.m_texBack.Count;++i)
				m_texBack.Add(enemy.m_texBack[i]);
			m_texSideFront.Clear();
			for(int i=0;i<enemy.m_texSideFront.Count;++i)
				m_texSideFront.Add(enemy.m_texSideFront[i]);
			m_texSideBack.Clear();
			for(int i=0;i<enemy.m_texSideBack.Count;++i)
				m_texSideBack.Add(enemy.m_texSideBack[i]);

			m_size.X = enemy.m_size.X;
			m_size.Y = enemy.m_size.Y;
			m_halfDrawSize.X = enemy.m_halfDrawSize.X;
			m_halfDrawSize.Y = enemy.m_halfDrawSize.Y;
			m_lifeBarOffsetY = enemy.m_lifeBarOffsetY;
			m_lifeBarWidth = enemy.m_lifeBarWidth;
			m_lifeBarHeight = enemy.m_lifeBarHeight;
			m_leavedCoin = enemy.m_leavedCoin;
			m_leavedMana = enemy.m_leavedMana;
			//
			m_isAntiArrow = enemy.m_isAntiArrow;
			m_isAntiCannon = enemy.m_isAntiCannon;
			m_isAntiGlue = enemy.m_isAntiGlue;
			m_scale = enemy.m_scale;
			//
			m_texUV = enemy.m_texUV;
			m_idxTexSlowed = enemy.m_idxTexSlowed;
			m_idxTexPoisoned = enemy.m_idxTexPoisoned;
			m_idxTexHeal = enemy.m_idxTexHeal;
			m_idxTexSpeed = enemy.m_idxTexSpeed;
			//
			m_texId = enemy.m_texId;
			m_texDataId = enemy.m_texDataId;
			m_texDataUV = enemy.m_texDataUV;
			m_rectData = enemy.m_rectData;
			// The life bar is as wide as the drawn sprite and a quarter as tall. For example, size
			// 20 at scale 2 gives 40 by 10, drawn 5 high because DrawData halves the height.
			m_sizeLifeBar.X = m_size.X * m_scale;
			m_sizeLifeBar.Y = m_sizeLifeBar.X/4.0f;
		}//eee Clone
		
		/// <summary>
		/// Starts at the first path point with a random offset in the range -Size/2 to Size/2-1,
		/// for example -10 to 9 when Size is 20. It then computes the first segment.
		/// </summary>
		public void SetPath(bPath path,Random random)
		{
			m_path = path;
			m_moveIdx = 0;
			//
			m_posOffset.X = random.Next(m_path.Size) - m_path.Size/2;
			m_posOffset.Y = random.Next(m_path.Size) - m_path.Size/2;
			//
			m_pos.X = m_path.PointList[m_moveIdx].X + m_posOffset.X;
			m_pos.Y = m_path.PointList[m_moveIdx].Y + m_posOffset.Y;
			//
			CalcMovement();
		} //eee SetPath

		/// <summary>
		/// The same as the random overload, but with the caller's offset, so several enemies can be
		/// placed in formation.
		/// </summary>
		public void SetPath(bPath path,float offsetX, float offsetY)
		{
			m_path = path;
			m_moveIdx = 0;
			//
			m_posOffset.X = offsetX;
			m_posOffset.Y = offsetY;
			//
			m_pos.X = m_path.PointList[m_moveIdx].X + m_posOffset.X;
			m_pos.Y = m_path.PointList[m_moveIdx].Y + m_posOffset.Y;
			//
			CalcMovement();
		} //eee SetPath

		/// <summary>
		/// Sets the segment vector and the progress rate for point m_moveIdx to the next point, and
		/// restarts progress at 0.
		/// </summary>
		public void CalcMovement()
		{
			// With no next point, every movement field is left unchanged.
			if((m_moveIdx + 2) > m_path.PointList.Count)
				return;
			m_dX = m_path.PointList[m_moveIdx + 1].X - m_path.PointList[m_moveIdx].X;
			m_dY = m_path.PointList[m_moveIdx + 1].Y - m_path.PointList[m_moveIdx].Y;
			double vectorLength = System.Math.Sqrt(m_dX*m_dX + m_dY*m_dY);
			// Speed is divided by segment length, so longer segments take proportionally longer. A
			// repeated point has length 0, which gives an infinite rate for a positive speed, so
			// the next Update passes it at once.
			m_moveSpeed = (float)(m_speed/vectorLength);
			m_moveProgress = 0.0f;
		}//eee CalcMovement

		//--------------------------------------------//
		//property
		//--------------------------------------------//
		public String Name
		{
			get{return m_name;}
			set{m_name = value;}
		}
		public byte Type
		{
			get{return m_type;}
			set{m_type = value;}
		}
		public String TexName
		{
			get{return m_texName;}
			set{m_texName = value;}
		}
		/// <summary>
		/// Position including the spawn offset. The splash test and the speed and heal icons use
		/// it.
		/// </summary>
		public float PosX
		{
			get{return m_pos.X + m_posOffset.X;}
		}
		public float PosY
		{
			get{return m_pos.Y + m_posOffset.Y;}
		}
		public float Scale
		{
			get{return m_scale;}
			set{m_scale = value;}
		}
		public float OffsetX
		{	
			get{return m_posOffset.X;}
			set{m_posOffset.X = value;}
		}
		public float OffsetY
		{	
			get{return m_posOffset.Y;}
			set{m_posOffset.Y = value;}
		}
		public List<string> texLeft
		{	
			get{return m_texLeft;}
		}
		public List<string> texFront
		{	
			get{return m_texFront;}
		}
		public List<string> texBack
		{	
			get{return m_texBack;}
		}
        public List<string> texSideFront
		{	
			get{return m_texSideFront;}
		}
		public List<string> texSideBack
		{	
			get{return m_texSideBack;}
		}
		public int LeavedCoin
		{
			get { return m_leavedCoin; }
			set { m_leavedCoin = value; }
		}
		public int LeavedMana
		{
			get { return m_leavedMana; }
			set { m_leavedMana = value; }
		}
        /// <summary>
        /// Setting this bypasses clamping, immunity and death handling.
        /// </summary>
        public float NowHP
        {
            get { return m_hpNow; }
            set { m_hpNow = value; }
        }
        public bool IsAntiArrow
        {
            get { return m_isAntiArrow; }
        }
        public bool IsAntiCannon
        {
            get { return m_isAntiCannon; }
        }
        public bool IsAntiGlue
        {
            get { return m_isAntiGlue; }
        }
        /// <summary>
        /// These setters do not call CalcMovement, so the segment vector and speed stay from the
        /// previous segment until the next point is reached.
        /// </summary>
        public int MoveIdx
        {
            set { m_moveIdx = value; }
        }
        public float MoveProgress
        {
            set { m_moveProgress = value; }
        }
	}//eee enyWTDnormal
}//WormTD
