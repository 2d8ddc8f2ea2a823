/*
 * Runs the play field of a tower-defense level. It loads the level data, steps the simulation each
 * frame, turns touches into building, selecting, selling and upgrading towers or casting area
 * spells, and draws everything with any open overlay form on top. OnEnterScreen loads the level
 * and RestartLevel opens the equip form. A WTD_START_LEVEL result from a child form then calls
 * StartLevel, which sets m_activeIdx to -1 so Update runs the simulation. While m_activeIdx points
 * at a form, Update only checks for loss or clear, and most touches go to that form. m_updateLock
 * is shared by Update and the touch-driven UseEmblem and NextWave, because all of them walk the
 * enemy list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using OpenTK.Graphics.ES11;
using Android.Content.Res;
using Android.Media;
using Android.Views;
using Android.Content;
using Android.OS;

namespace WormTD
{
	/// <summary>
	/// Game screen whose child forms (equip, pause, info, tutorial hints and others) live in
	/// m_screenList; m_activeIdx selects the one shown, and -1 means none.
	/// </summary>
	public class WTDscreenGame : Screen
	{
		/// <summary>
		/// Tower whose sell and upgrade buttons are shown, or null. SelectTower sets it;
		/// UnselectTower, SellTower and UpgradeTower clear it.
		/// </summary>
		protected bTower m_selectedTower;
		/// <summary>
		/// Refilled from the enemy and object lists on every Draw before it draws them.
		/// </summary>
		protected SortedDraw m_sortedDraw;
		/// <summary>
		/// Name shared by the sell button. OnTouchEvent compares touched names against this and the
		/// upgrade name, and removal goes by these names.
		/// </summary>
		protected String m_nameTowerSell = "TowerSell";
		/// <summary>
		/// Up to two upgrade buttons carry this same name, which is why every removal path calls
		/// Remove with it twice.
		/// </summary>
		protected String m_nameTowerUpg = "TowerUpg";

		/// <summary>
		/// Twelve floats, six 2D vertices forming two triangles for the range marker. DrawRange
		/// rewrites them each frame.
		/// </summary>
		protected float[] m_rect;
		/// <summary>
		/// Texture coordinates matching m_rect vertex for vertex; InitTexture fills them once.
		/// </summary>
		protected float[] m_texUV;
		/// <summary>
		/// Float offset of the range quad inside m_rect; DrawRange passes m_idxTexRange / 2 as the
		/// first vertex because each vertex takes two floats.
		/// </summary>
		protected int m_idxTexRange;
		/// <summary>
		/// Texture id of the atlas holding Range.png. It stays -1 if LoadTextureAtlas does not find
		/// the entry.
		/// </summary>
		protected int m_texDataId;
		/// <summary>
		/// Copied from the wave manager at each unpaused Update and passed to enemy hits and bullet
		/// updates. StartLevel resets it to 0.
		/// </summary>
		protected int m_ghostCount;
		/// <summary>
		/// Centre of the spell range marker. An X of -20000 puts it far off screen, which is how
		/// the marker is hidden.
		/// </summary>
		protected bPointF m_posRange;
		/// <summary>
		/// After LoadTextureAtlas, half the Range.png sprite size in atlas pixels. The height/width
		/// ratio turns a spell area into the vertical semi-axis of its ellipse.
		/// </summary>
		protected float m_rangeWidth;
		protected float m_rangeHeight;

		/// <summary>
		/// Reused every frame by DrawTextWave for the wave counter.
		/// </summary>
		protected ImvText m_imvText;

		/// <summary>
		/// Sound players created once in InitSound. Start() plays each one from here or from the
		/// tower, bullet and wave updates they are handed to.
		/// </summary>
		protected MediaPlayer m_sndArrow;
		protected MediaPlayer m_sndCannon;
		protected MediaPlayer m_sndGlue;
		protected MediaPlayer m_sndExplosion;
		protected MediaPlayer m_sndHit;
		protected MediaPlayer m_sndDead;
		protected MediaPlayer m_sndTada;
		protected MediaPlayer m_sndFrost;
		protected MediaPlayer m_sndMana;
		protected MediaPlayer m_sndGold;

		/// <summary>
		/// Held by Update, UseEmblem and NextWave around every pass that changes enemies or towers.
		/// </summary>
		protected object m_updateLock = new object();

		/// <summary>
		/// The marker starts off screen at X -20000. InitTexture and InitSound run after the base
		/// constructor because they use the texture manager and context it stores.
		/// </summary>
		public WTDscreenGame(Android.Content.Context context, TextureManager texMgr, FontManager fntMgr, EnemyManager enemyMgr, TowerManager towerMgr, BulletManager bulletMgr, Profile profile, string name)
			: base(context, texMgr, fntMgr, enemyMgr, towerMgr, bulletMgr, profile, name)
		{
			m_selectedTower = null;
			m_imvText = new ImvText(fntMgr, texMgr, "txtWaveNow");
			m_sortedDraw = new SortedDraw();
            m_posRange = new bPointF(-20000, 0);

			InitTexture();
			InitSound();
		}

		/// <summary>
		/// Reads the object data first, then a count of child forms. For each form it reads a name
		/// line, a curtain opacity line and that form's own data, in that order. frmEquip is built
		/// as WTDscreenEquip and every other name as a plain Screen.
		/// </summary>
		public override void Load(FontManager fntMgr, TextureManager texMgr, System.IO.StreamReader sr)
		{
			m_imvMgr.Load(m_profile, fntMgr, texMgr, sr);

			int count = Int32.Parse(sr.ReadLine());
			string formName;
			Screen scr;

			for (int i = 0; i < count; i++)
			{
				formName = sr.ReadLine();
				if (formName == "frmEquip")
				{
					scr = new WTDscreenEquip(m_context, texMgr, m_fntMgr, m_enemyMgr, m_towerMgr, m_bulletMgr, m_profile, formName);
				}
				else
				{
					scr = new Screen(m_context, texMgr, m_fntMgr, m_enemyMgr, m_towerMgr, m_bulletMgr, m_profile, formName);
				}
				
				scr.CurtainOpacity = float.Parse(sr.ReadLine());
				scr.Load(fntMgr, texMgr, sr);
				m_screenList.Add(scr);
			}
		}

		/// <summary>
		/// Resets the profile's slot choice, then opens the first form named frmEquip with a
		/// transition. If no such form exists, nothing opens.
		/// </summary>
		protected void RestartLevel()
		{
            m_profile.ResetSlot();
            for (int f = 0; f < m_screenList.Count; f++)
            {
                if (m_screenList[f].Name == "frmEquip")
                {
                    m_activeIdx = f;
					m_scrTrans.Activate(this, m_screenList[f], true, "");
                    return;
                }
            }
		}

		protected void StartLevel()
		{
			// Resets ghosts, waves, bullets, profile and entries. No form is open afterwards,
			// except that tutor step 3 opens its build hint.
			m_ghostCount = 0;
			// Bullets are cleared directly so none from a previous attempt carry into the new one.
			m_waveMgr.StartPlay(m_profile.GameMode);
			m_bulletMgr.BulletList.Clear();
			m_profile.RestartLevel();
			m_imvMgr.RestartLevel();
			// Setting -1 closes any form, so Update runs the simulation again and touches reach
			// the play field.
			m_activeIdx = -1;
			if (m_profile.TutorLvl == 3)
			{
				GoToScreen("ttrBuildTwr", false);
			}
		}

		/// <summary>
		/// Looks up Range.png inside the play.png atlas and stores its UVs for the six marker
		/// vertices.
		/// </summary>
		protected void InitTexture()
		{
			m_rect = new float[12]; //6vectors

			m_texUV = new float[12]; //6vectors
			int idxTex = 0;

			// Moving each UV 0.001 inward keeps sampling inside the sprite so neighbouring atlas
			// images do not bleed into the marker's edges.
			float offset = 0.001f;
			m_texDataId = -1;
			float u0 = 0, v0 = 0, u1 = 0, v1 = 0;
			LoadTextureAtlas("play.png", "Range.png", ref m_texDataId, ref m_rangeWidth, ref m_rangeHeight, ref u0, ref v0, ref u1, ref v1);

			u0 += offset;
			u1 -= offset;
			v0 += offset;
			v1 -= offset;

			// The first triangle is (u0,v0),(u1,v0),(u0,v1) and the second is
			// (u0,v1),(u1,v0),(u1,v1). This matches the corner order DrawRange writes into m_rect.
			m_texUV[0 + idxTex] = u0; m_texUV[1 + idxTex] = v0;
			m_texUV[2 + idxTex] = u1; m_texUV[3 + idxTex] = v0;
			m_texUV[4 + idxTex] = u0; m_texUV[5 + idxTex] = v1;
			m_texUV[6 + idxTex] = u0; m_texUV[7 + idxTex] = v1;
			m_texUV[8 + idxTex] = u1; m_texUV[9 + idxTex] = v0;
			m_texUV[10 + idxTex] = u1; m_texUV[11 + idxTex] = v1;
		}

		protected void InitSound()
		{
			m_sndArrow = MediaPlayer.Create(m_context, WormTD.Resource.Raw.Arrow);
			m_sndCannon = MediaPlayer.Create(m_context, WormTD.Resource.Raw.Cannon);
			m_sndGlue = MediaPlayer.Create(m_context, WormTD.Resource.Raw.Glue);
			m_sndExplosion = MediaPlayer.Create(m_context, WormTD.Resource.Raw.Explotion);
			m_sndHit = MediaPlayer.Create(m_context, WormTD.Resource.Raw.Hit);
			m_sndDead = MediaPlayer.Create(m_context, WormTD.Resource.Raw.DeadEnemy);
			m_sndTada = MediaPlayer.Create(m_context, WormTD.Resource.Raw.Tada);
			m_sndFrost = MediaPlayer.Create(m_context, WormTD.Resource.Raw.Frost);
			m_sndMana = MediaPlayer.Create(m_context, WormTD.Resource.Raw.Mana);
			m_sndGold = MediaPlayer.Create(m_context, WormTD.Resource.Raw.Gold);
		}
	
		/// <summary>
		/// Reads the atlas info file that shares texName's base name. Its first line is skipped,
		/// then come the atlas width and height. Each later line holds a sprite name and four
		/// tokens, each with a three-character prefix before the pixel value: left, top, right,
		/// bottom.
		/// </summary>
		protected void LoadTextureAtlas(String texName, String atlasTex, ref int texId, ref float width, ref float height,
			 ref float u0, ref float v0, ref float u1, ref float v1)
		{
			String[] data;
			StreamReader sr = new StreamReader(m_texMgr.GetContext().Assets.Open(Path.GetFileNameWithoutExtension(texName) + Common.EXT_ATL_INFO));
			sr.ReadLine();
			width = Int32.Parse(sr.ReadLine());
			height = Int32.Parse(sr.ReadLine());

			while (!sr.EndOfStream)
			{
				data = sr.ReadLine().Split(' ');
				if (data[0] == atlasTex)
				{
					// U is pixel/width and V is flipped as 1 - pixel/height. For example, a
					// 1024x512 atlas with left 256 and top 128 gives u0 0.25 and v0 0.75.
					u0 = Int32.Parse(data[1].Substring(3)) / width;
					v0 = 1.0f - (Int32.Parse(data[2].Substring(3)) / height);
					u1 = Int32.Parse(data[3].Substring(3)) / width;
					v1 = 1.0f - (Int32.Parse(data[4].Substring(3)) / height);
					texId = m_texMgr.LoadTexture(texName);
					sr.Close();
					
					// On a match, width and height are reused as half the sprite size. For
					// example, left 256 and right 384 give width 64. If no line matches, the ref
					// values keep the atlas size and the UVs stay untouched.
					width = (float.Parse(data[3].Substring(3)) - Int32.Parse(data[1].Substring(3))) / 2;
					height = -(float.Parse(data[4].Substring(3)) - Int32.Parse(data[2].Substring(3))) / 2;
					break;
				}
			}
			sr.Close();
		}

		/// <summary>
		/// Touches go straight to the play field when no form is open, or at tutor levels 4, 6 and
		/// 7, whose hint forms still let the field take input. Any other touch goes to the active
		/// form through TouchEventChild.
		/// </summary>
		public override int OnTouchEvent(float x, float y, MotionEvent e, ref String effectVal)
		{
			Obraria result = null;
			if (m_activeIdx == -1 || m_profile.TutorLvl == 4 || m_profile.TutorLvl == 6 || m_profile.TutorLvl == 7)
			{
				// While spell slots SLOT_TYPE_FIRE or SLOT_TYPE_FROST are chosen, dragging moves the range marker and
				// releasing casts it.
				if (m_profile.SlotSelect == Common.SLOT_TYPE_FIRE || m_profile.SlotSelect == Common.SLOT_TYPE_FROST)
				{
					m_posRange.X = x;
					m_posRange.Y = y;
					if (e.ActionMasked == MotionEventActions.Up)
					{
						UseEmblem();
						return 0;
					}
				}

				// Hit test over the screen's objects. It returns the touched object, or null for
				// empty space, and on release over empty space the selection is dropped.
				result = m_imvMgr.OnTouchEvent(x, y, e, ref effectVal);
				if (result == null)
				{
					if (e.ActionMasked == MotionEventActions.Up)
					{
						UnselectTower();
					}
					return 0;
				}

				// An upgrade button's figures are copied into the profile before its effect runs.
				if (result is WTDbtnTowerUpg)
				{
					m_profile.UpgIdx = (result as WTDbtnTowerUpg).UpgIdx;
					m_profile.UpgPrice = (result as WTDbtnTowerUpg).UpgPrice;
					m_profile.UpgPwr0 = (result as WTDbtnTowerUpg).UpgPwr0;
					m_profile.UpgPwr1 = (result as WTDbtnTowerUpg).UpgPwr1;
					m_profile.UpgArea0 = (result as WTDbtnTowerUpg).UpgArea0;
					m_profile.UpgArea1 = (result as WTDbtnTowerUpg).UpgArea1;
					m_profile.UpgAbty = (result as WTDbtnTowerUpg).UpgAbty;
				}

				// Touching anything other than the sell or upgrade buttons ends the selection.
				// Touching the selected tower itself only deselects and stops there.
				if (m_selectedTower != null)
				{
					if (result.Name != m_nameTowerSell && result.Name != m_nameTowerUpg)
					{
						if (m_selectedTower == result)
						{
							UnselectTower();
							return 0;
						}
						UnselectTower();
					}
				}
				
				// Tutorial steps go 7 to 8 (close the form), 6 to 7 (open ttrSpeed) and 4 to 5
				// (open ttrUpgrade). The checks run in falling order, so a level raised by one
				// check never matches a later one and a touch advances at most one step.
				if (m_activeIdx != -1)
				{
					if (m_profile.TutorLvl == 7)
					{
						m_profile.TutorLvl = 8;
						m_activeIdx = -1;
					}

					if (m_profile.TutorLvl == 6)
					{
						m_profile.TutorLvl = 7;
						GoToScreen("ttrSpeed", false);
					}

					if (m_profile.TutorLvl == 4)
					{
						m_profile.TutorLvl = 5;
						GoToScreen("ttrUpgrade", false);
					}
                    return TouchEventNow(result, ref effectVal);
				}
                
                return TouchEventNow(result, ref effectVal);
			}
			
			// WTD_START_LEVEL from the form (the replay choice) restarts play and is swallowed.
			// Any other result goes back to the caller.
			int val = TouchEventChild(x, y, e, ref effectVal);

			switch(val)
			{
				case Common.WTD_START_LEVEL:
					//replay
					StartLevel();
					return 0;
			}

			return val;
		}

		/// <summary>
		/// Ellipse test with squared semi-axes. With sqrW 100*100 and sqrH 50*50, the offset
		/// (60,30) gives 0.36+0.36 = 0.72 and counts as inside; points exactly on the edge do not
		/// count.
		/// </summary>
		protected bool IsInRange(float x, float y, float sqrW, float sqrH)
		{
			return ((x * x) / sqrW + (y * y) / sqrH) < 1.0f;
		}

		/// <summary>
		/// Casts the selected fire or frost spell at m_posRange. A release with Y above 395, or too
		/// little mana, cancels without cost: it clears the slot and hides the marker.
		/// </summary>
		protected void UseEmblem()
		{
			if (m_posRange.Y > 395 || m_profile.GetManaNow(0) < m_profile.GetEmblem(m_profile.SlotSelect).Cost)
			{
				m_profile.SlotSelect = 0;
				m_posRange.X = -20000;
				return;
			}

			// m_updateLock is shared with Update, so a spell and a simulation step never run over
			// the enemy list at the same time; it must be released on every path that takes it.
			System.Threading.Monitor.Enter(m_updateLock);

			// Each upgrade level adds 5% to the emblem's base value. For example, area 100 at
			// FIRE_RNG level 4 becomes 100 * 1.2 = 120.
			float power = m_profile.GetEmblem(m_profile.SlotSelect).Power;
			float area = m_profile.GetEmblem(m_profile.SlotSelect).Area;

			float sqrW, sqrH;
			switch(m_profile.SlotSelect)
			{
				case Common.SLOT_TYPE_FIRE://Meteor
					power *= ((m_profile.UpgLevel[Common.UPG_FIRE_PWR] * 0.05f) + 1);
					area *= ((m_profile.UpgLevel[Common.UPG_FIRE_RNG] * 0.05f) + 1);
					// The vertical semi-axis scales area by the sprite's height/width ratio, the
					// same formula Draw uses for the marker, so the hit ellipse matches what was
					// drawn. With area 120 and a half-size of 64x32, the semi-axes are 120 and 60.
					sqrW = area * area;
					sqrH = area * m_rangeHeight / m_rangeWidth;
					sqrH *= sqrH;

					for (int i = 0; i < m_waveMgr.EnemyList.Count; i++)
					{
						if (IsInRange(m_waveMgr.EnemyList[i].PosX - m_posRange.X, m_waveMgr.EnemyList[i].PosY - m_posRange.Y, sqrW, sqrH))
						{
							m_waveMgr.EnemyList[i].Hit(power, m_ghostCount);		
						}	
					}

					// The explosion animation is sized from the same area and placed at the
					// marker.
					WTDglpFrame anim = new WTDglpFrame(m_texMgr, "glpExplotion");
					anim.Init(m_posRange.X, m_posRange.Y, area, area * 166 / 214, "Explotion1.png", 0.5f);
					anim.AddFrame("Explotion2.png");
					anim.AddFrame("Explotion3.png");
					anim.AddFrame("Explotion4.png");
					anim.AddFrame("Explotion4.png");
					m_imvMgr.Add(anim);

					m_sndExplosion.Start();
					break;
				case Common.SLOT_TYPE_FROST:
					//Ice
					power *= ((m_profile.UpgLevel[Common.UPG_FROZEN_PWR] * 0.05f) + 1);
					area *= ((m_profile.UpgLevel[Common.UPG_FROZEN_RNG] * 0.05f) + 1);
					sqrW = area * area;
					sqrH = area * m_rangeHeight / m_rangeWidth;
					sqrH *= sqrH;

					for (int i = 0; i < m_waveMgr.EnemyList.Count; i++)
					{
						if (IsInRange(m_waveMgr.EnemyList[i].PosX - m_posRange.X, m_waveMgr.EnemyList[i].PosY - m_posRange.Y, sqrW, sqrH))
						{
							m_waveMgr.EnemyList[i].Frost(power);
						}
					}
					m_sndFrost.Start();
					break;
			}
			// The cost is read through SlotSelect, so spending must happen before SlotSelect is
			// set to 0.
			m_profile.UseEmblem((byte)m_profile.SlotSelect);
			m_profile.AddManaNow(-m_profile.GetEmblem(m_profile.SlotSelect).Cost);
			m_profile.SlotSelect = 0;
			m_posRange.X = -20000;

			System.Threading.Monitor.Exit(m_updateLock);
		}

		/// <summary>
		/// Lets the base class handle the active form's touch, then reacts to the restart result.
		/// The result is always passed back unchanged.
		/// </summary>
		protected override int TouchEventChild(float x, float y, MotionEvent e, ref String effectVal)
		{
			int result = base.TouchEventChild(x, y, e, ref effectVal);

			switch (result)
			{
                // Result BTN_EFCT_RESTART_LEVEL sends the player back to the equip form for this level.
                case Common.BTN_EFCT_RESTART_LEVEL:
                    RestartLevel();
                    break;
			}

			return result;
		}

		/// <summary>
		/// Runs the script lines queued by the touched object, parsing each into a command.
		/// Selection is ignored while a build or spell slot is chosen, so choosing a spot does not
		/// also select. The queue is cleared so each line runs once, and the result is always 0.
		/// </summary>
		protected override int TouchEventExecutePendingEffectScript(Obraria result)
		{
			for (int i = 0; i < m_pendEffectScript.Count; i++)
			{
				switch (m_profile.ParserScrptBtn.ParseCommand(m_pendEffectScript[i]))
				{
					case Common.WTD_CREATE_TOWER:
						CreateTower(result, m_pendEffectScript[i]);
						break;
					case Common.WTD_SELECT_TOWER:
						//selecting tower state
						if (m_profile.SlotSelect == 0)
						{
							SelectTower((bTower)result);
						}
						break;
					case Common.WTD_NEXT_WAVE:
						//play current wave
						NextWave();
						break;
					default:
						break;
				}
				
			}
			m_pendEffectScript.Clear();
			return 0;
		}

		/// <summary>
		/// Adds the sell and upgrade effects after the base handling. effectVal is a tower name, or
		/// "towerName templateName" for upgrades that replace the tower.
		/// </summary>
		protected override int TouchEventExecuteEffect(ref String realEffectVal, String effectVal, int effectType)
		{
			int result = base.TouchEventExecuteEffect(ref realEffectVal, effectVal, effectType);

			switch (effectType)
			{
				case Common.WTD_SELL_TOWER:
					SellTower(effectVal);
					break;
				case Common.WTD_UPG_TOWER:
					UpgradeTower(effectVal);
					break;
			}

			return result;
		}

		/// <summary>
		/// Builds a tower of the selected slot type on the touched object. It returns without
		/// change if current gold is below the template's cost.
		/// </summary>
		public void CreateTower(Obraria imv, String script)
		{

			if (m_profile.GetGoldNow(0) < m_towerMgr.GetTemplateByType((byte)m_profile.SlotSelect).Cost)
			{
				return;
			}

			String[] tokens = script.Split(' ');

			bTower tower = new bTower(m_profile, m_texMgr, m_fntMgr, imv.Name, m_bulletMgr);
				tower.Clone(m_towerMgr.GetTemplateByType((byte)m_profile.SlotSelect));
				// Script token 1 is a 1-based platform number, stored 0-based. For example, object
				// "platform3" with token "3" gives PlatformIdx 2 and the tower name "platform32".
				tower.PlatformIdx = Int32.Parse(tokens[1]) - 1;
				tower.Name = imv.Name + tower.PlatformIdx;
				// The tower is centred horizontally on the object, one unit left, and offset by
				// 56% of its own height from the object's PosY.
				tower.SetPosX(imv.CenterX - tower.Size.X / 2 - 1);
				tower.SetPosY(imv.PosY - tower.Size.Y * 0.56f);
				m_imvMgr.Add(tower);
				m_profile.CreateTower(tower.Id, tower.PlatformIdx);

		}

		/// <summary>
		/// Marks the tower selected, adds a sell button to its right and, if it has enough
		/// experience, an upgrade choice to its left. Level 1 gets a plain level-up button. At
		/// higher levels the three base types get one replacement button and the _2 types get two
		/// branch buttons. Other ids add no upgrade button on that branch. A tower that fails
		/// IsBuilderUpgradeQualified gets the disabled button.
		/// </summary>
		protected void SelectTower(bTower tower)
		{
			m_selectedTower = tower;
			m_selectedTower.State = Common.WTD_TWR_STATE_SELECT;
			m_profile.SellPrice = tower.SellPrice;
			WTDbtnTowerSell btnSell = new WTDbtnTowerSell(m_fntMgr, m_texMgr, m_nameTowerSell);
			// The sell button carries the tower name in EffectVal, and effect WTD_SELL_TOWER sells the tower
			// with that name.
			btnSell.Init(tower.CenterX + tower.Size.X, tower.CenterY + 2, tower.SellPrice.ToString());
			btnSell.EffectType = Common.WTD_SELL_TOWER;
			btnSell.EffectVal = tower.Name;
			m_imvMgr.Add(btnSell);

			if (tower.IsExpEnough())
			{
				if (IsBuilderUpgradeQualified(tower))
				{
					if (tower.Level > 1)
					{
						switch (tower.Id)
						{
							case Common.SLOT_TYPE_ARROW:
								AddOneUpgradeButton(tower, "btnUpgArrow2.png");
								break;
							case Common.SLOT_TYPE_CANNON:
								AddOneUpgradeButton(tower, "btnUpgCannon2.png");
								break;
							case Common.SLOT_TYPE_GLUE:
								AddOneUpgradeButton(tower, "btnUpgGlue2.png");
								break;
							case Common.SLOT_TYPE_ARROW_2:
								AddTwoUpgradeButton(tower, "btnUpgArrow3a.png", "btnUpgArrow3b.png");
								break;
							case Common.SLOT_TYPE_CANNON_2:
								AddTwoUpgradeButton(tower, "btnUpgCannon3a.png", "btnUpgCannon3b.png");
								break;
							case Common.SLOT_TYPE_GLUE_2:
								AddTwoUpgradeButton(tower, "btnUpgGlue3a.png", "btnUpgGlue3b.png");
								break;
						}
					}
					else
					{
						AddOneUpgradeButton(tower, "btnUpgrade.png");
					}
				}
				else
				{
					AddUpgradeDisbledButton(tower);
				}
			}
		}

		/// <summary>
		/// Ties tower upgrades to the profile's builder upgrade levels. Base types pass at level 1,
		/// or above that once the matching upgrade level is over 0. For _2 types the upgrade level
		/// must exceed Level + 1, so a level 2 tower needs 4. For 3a/3b types it must exceed Level
		/// + 4, so a level 1 tower needs 6. Gold mine and alchemist pass only at level 1, and any
		/// other id fails.
		/// </summary>
		protected bool IsBuilderUpgradeQualified(bTower tower)
		{
			switch (tower.Id)
			{
				case Common.SLOT_TYPE_ARROW:
					return (tower.Level > 1 && m_profile.UpgLevel[Common.UPG_ARROW_UPG] > 0) || tower.Level < 2;
				case Common.SLOT_TYPE_CANNON:
					return (tower.Level > 1 && m_profile.UpgLevel[Common.UPG_CANNON_UPG] > 0) || tower.Level < 2;
				case Common.SLOT_TYPE_GLUE:
					return (tower.Level > 1 && m_profile.UpgLevel[Common.UPG_GLUE_UPG] > 0) || tower.Level < 2;
				case Common.SLOT_TYPE_ARROW_2:
					return m_profile.UpgLevel[Common.UPG_ARROW_UPG] > tower.Level + 1;
				case Common.SLOT_TYPE_CANNON_2:
					return m_profile.UpgLevel[Common.UPG_CANNON_UPG] > tower.Level + 1;
				case Common.SLOT_TYPE_GLUE_2:
					return m_profile.UpgLevel[Common.UPG_GLUE_UPG] > tower.Level + 1;
				case Common.SLOT_TYPE_ARROW_3a://Marksman
				case Common.SLOT_TYPE_ARROW_3b://Incineration
					return m_profile.UpgLevel[Common.UPG_ARROW_UPG] > (tower.Level + 4);
				case Common.SLOT_TYPE_CANNON_3a:
				case Common.SLOT_TYPE_CANNON_3b:
					return m_profile.UpgLevel[Common.UPG_CANNON_UPG] > (tower.Level + 4);
				case Common.SLOT_TYPE_GLUE_3a:
				case Common.SLOT_TYPE_GLUE_3b:
					return m_profile.UpgLevel[Common.UPG_GLUE_UPG] > (tower.Level + 4);
				case Common.SLOT_TYPE_GOLD_MINE:
				case Common.SLOT_TYPE_ALCHEMIST:
					return tower.Level < 2;
			}

			return false;
		}

		protected void NextWave()
		{
			// Runs from a touch, so it takes the same lock as Update before it moves the waves
			// and towers.
			System.Threading.Monitor.Enter(m_updateLock);
			int enemyId = -1;
			// The wave manager returns the time the skip jumped over and may report a newly seen
			// enemy. frmInfo opens only if the profile marks that enemy as new and no form is
			// open.
			float skippedTime = m_waveMgr.NextWave(ref enemyId);
			if (enemyId > -1)
			{
				if (m_profile.SetNewEnemy(enemyId) && m_activeIdx == -1)
				{
					ChangeFormActiveIdx("frmInfo");
				}
			}

			// Each tower is then advanced by the whole skipped time in one step.
			for (int i = 0; i < m_imvMgr.ObrariaList.Count; i++)
			{
				if (m_imvMgr.ObrariaList[i] is bTower)
				{
					(m_imvMgr.ObrariaList[i] as bTower).Update(skippedTime, m_waveMgr.EnemyList, m_imvMgr, m_sndMana, m_sndGold, m_sndArrow, m_sndCannon, m_sndGlue);
				}
			}
			System.Threading.Monitor.Exit(m_updateLock);
		}

		protected void AddUpgradeDisbledButton(bTower tower)
		{
			WTDbtnTowerUpg btnUpg = new WTDbtnTowerUpg(m_fntMgr, m_texMgr, m_nameTowerUpg);
			// Effect WTD_UPG_DISABLED marks a button that shows the upgrade as unavailable. Only WTD_UPG_TOWER upgrades.
			btnUpg.EffectType = Common.WTD_UPG_DISABLED;
			btnUpg.EffectVal = tower.Name;
			// The tower is passed as both the current and the target template.
			btnUpg.Init(tower, tower, tower.CenterX - tower.Size.X, tower.CenterY, "btnUpgDisabled.png");
			m_imvMgr.Add(btnUpg);
		}

		/// <summary>
		/// Above level 1 the button targets template UpgChangeList[0], and EffectVal becomes "name
		/// template", which makes UpgradeTower replace the tower. At level 1 the target is the
		/// tower itself, and the bare name makes UpgradeTower call LevelUp.
		/// </summary>
		protected void AddOneUpgradeButton(bTower tower, String texName)
		{
			WTDbtnTowerUpg btnUpg = new WTDbtnTowerUpg(m_fntMgr, m_texMgr, m_nameTowerUpg);
			btnUpg.EffectType = Common.WTD_UPG_TOWER;
			btnUpg.EffectVal = tower.Name;
			if (tower.Level > 1)
			{
				btnUpg.Init(tower, m_towerMgr.GetTemplateByName(tower.UpgChangeList[0]), tower.CenterX - tower.Size.X, tower.CenterY, texName);
				btnUpg.EffectVal = btnUpg.EffectVal + " " + tower.UpgChangeList[0];
			}
			else
			{
				btnUpg.Init(tower, tower, tower.CenterX - tower.Size.X, tower.CenterY, texName);
			}

			m_imvMgr.Add(btnUpg);
		}

		/// <summary>
		/// Offers the two branches in UpgChangeList, placed 40 units above and below the tower's
		/// centre. Both buttons share m_nameTowerUpg.
		/// </summary>
		protected void AddTwoUpgradeButton(bTower tower, String texName1, String texName2)
		{
			WTDbtnTowerUpg btnUpg = new WTDbtnTowerUpg(m_fntMgr, m_texMgr, m_nameTowerUpg);

			btnUpg.Init(tower, m_towerMgr.GetTemplateByName(tower.UpgChangeList[0]), tower.CenterX - tower.Size.X, tower.CenterY + 40, texName1);
			btnUpg.EffectType = Common.WTD_UPG_TOWER;
			btnUpg.EffectVal = tower.Name + " " + tower.UpgChangeList[0];
			m_imvMgr.Add(btnUpg);

			btnUpg = new WTDbtnTowerUpg(m_fntMgr, m_texMgr, m_nameTowerUpg);
			btnUpg.Init(tower, m_towerMgr.GetTemplateByName(tower.UpgChangeList[1]), tower.CenterX - tower.Size.X, tower.CenterY - 40, texName2);
			btnUpg.EffectType = Common.WTD_UPG_TOWER;
			btnUpg.EffectVal = tower.Name + " " + tower.UpgChangeList[1];
			m_imvMgr.Add(btnUpg);
		}

		/// <summary>
		/// Does nothing when no tower is selected. Otherwise it resets the tower's state and
		/// removes the sell button and both possible upgrade buttons.
		/// </summary>
		protected void UnselectTower()
		{
			if (m_selectedTower == null)
			{
				return;
			}

			m_selectedTower.State = Common.WTD_TWR_STATE_NONE;
			m_selectedTower = null;
			m_imvMgr.Remove(m_nameTowerSell);
			m_imvMgr.Remove(m_nameTowerUpg);
			m_imvMgr.Remove(m_nameTowerUpg);
		}

		/// <summary>
		/// name comes from the sell button's EffectVal. The tower's sell price is credited, its
		/// platform is released in the profile, and the buttons and the tower are removed.
		/// </summary>
		protected void SellTower(String name)
		{
			bTower tower = (bTower)m_imvMgr.GetObraria(name);
			m_profile.AddGoldNow(tower.SellPrice);
			m_profile.SellTower(tower.PlatformIdx);
			m_imvMgr.Remove(m_nameTowerSell);
			m_imvMgr.Remove(m_nameTowerUpg);
			m_imvMgr.Remove(m_nameTowerUpg);
			m_imvMgr.Remove(name);
			m_selectedTower = null;
		}

		/// <summary>
		/// names[0] is the tower and the optional names[1] is a replacement template. Nothing
		/// changes unless gold covers UpgCost and the tower has enough experience. The cost is
		/// deducted before the level-up or the replacement.
		/// </summary>
		protected void UpgradeTower(String name)
		{
			String[] names = name.Split(' ');
			bTower oldTower = (bTower)m_imvMgr.GetObraria(names[0]);

			if (m_profile.GetGoldNow(0) < oldTower.UpgCost || !oldTower.IsExpEnough())
			{
				return;
			}

			m_profile.AddGoldNow(-oldTower.UpgCost);

			if (names.Length == 1)
            {
                oldTower.LevelUp();
            }
            else
			{
				// The replacement keeps the old platform, name and position. It is added after the
				// old tower, so removing by the name removes the old one.
				bTower tower = new bTower(m_profile, m_texMgr, m_fntMgr, names[1], m_bulletMgr);
				tower.Clone(m_towerMgr.GetTemplateByName(names[1]));
				tower.PlatformIdx = oldTower.PlatformIdx;
				tower.Name = oldTower.Name;
				tower.SetPosX(oldTower.PosX);
				tower.SetPosY(oldTower.PosY);
				m_imvMgr.Add(tower);
				m_imvMgr.Remove(names[0]);
			}

			m_imvMgr.Remove(m_nameTowerSell);
			m_imvMgr.Remove(m_nameTowerUpg);
			m_imvMgr.Remove(m_nameTowerUpg);

			// This relies on SelectTower having set m_selectedTower, since the upgrade button only
			// exists while a tower is selected.
			m_selectedTower.State = Common.WTD_TWR_STATE_NONE;
			m_selectedTower = null;
		}

		/// <summary>
		/// Runs once per frame in a fixed order. A paused game does nothing. Zero shield opens the
		/// end form, and a cleared wave set opens frmAreaClear with its bonus and sound; each opens
		/// only while no form is open, so it is not reopened every frame. If any form is open the
		/// frame stops there. Otherwise the simulation steps under the lock.
		/// </summary>
		public override void Update(float timeLapsed)
		{
			if (IsPaused())
			{
				return;
			}

			if (m_profile.GetShieldNow(0) < 1)
			{
				if (m_activeIdx == -1)
				{
					m_profile.SlotSelect = 0;
					m_profile.GameSpeed = 0;
					// Survival mode (GAME_MODE_SURVIVAL) shows its own end form in place of the loss form.
					if (m_profile.GameMode == Common.GAME_MODE_SURVIVAL)
						ChangeFormActiveIdx("frmSurvive");
					else
						ChangeFormActiveIdx("frmYouLose");
				}
				return;
			}

			if (m_waveMgr.IsClear())
			{
				if (m_activeIdx == -1)
				{
					RecheckAreaClearBonus();
					m_profile.SlotSelect = 0;
					m_profile.GameSpeed = 0;
					ChangeFormActiveIdx("frmAreaClear");
					
					m_sndTada.Start();
				}
				return;
			}

			if (m_activeIdx > -1)
			{
				return;
			}

			System.Threading.Monitor.Enter(m_updateLock);

			m_ghostCount = m_waveMgr.GhostCount;

			// Moves the waves; a reported enemy id opens frmInfo the same way NextWave does.
			int enemyId = m_waveMgr.Update(timeLapsed, m_sndDead);
			if (enemyId > -1)
			{
				if (m_profile.SetNewEnemy(enemyId) && m_activeIdx == -1)
				{
					ChangeFormActiveIdx("frmInfo");
				}
			}

			// The wave manager's values are copied into the profile each frame.
			m_profile.CanNextWave = m_waveMgr.CanNextWave();
			m_profile.CanNextWaveUmbrella = m_waveMgr.CanNextWaveUmbrella();
			m_profile.CanNextWaveKnight = m_waveMgr.CanNextWaveKnight();
			m_profile.CanNextWaveWing = m_waveMgr.CanNextWaveWing();

			// At tutorial step 6, once a next wave is possible, the slot choice is cleared and the
			// ttrNext hint opens.
			if (m_profile.CanNextWave > 0 && m_profile.TutorLvl == 6)
			{
				m_profile.SlotSelect = 0;
				GoToScreen("ttrNext", false);
			}

			m_bulletMgr.Update(timeLapsed, m_waveMgr.EnemyList, m_ghostCount, m_sndHit);
			for (int i = 0; i < m_imvMgr.ObrariaList.Count; i++)
			{
				if (m_imvMgr.ObrariaList[i] is bTower)
				{
					(m_imvMgr.ObrariaList[i] as bTower).Update(timeLapsed, m_waveMgr.EnemyList, m_imvMgr, m_sndMana, m_sndGold, m_sndArrow, m_sndCannon, m_sndGlue);
				}
			}

			// Glyphs whose Update returns true are finished and removed. The i-- keeps the element
			// that slides into slot i from being skipped.
			for (int i = 0; i < m_imvMgr.GlyphList.Count; i++)
			{
				if (m_imvMgr.GlyphList[i] is WTDglpGoldMine)
				{
					if((m_imvMgr.GlyphList[i] as WTDglpGoldMine).Update(timeLapsed) == true)
					{
						m_imvMgr.GlyphList.RemoveAt(i);
						i--;
					}
				}
				else if (m_imvMgr.GlyphList[i] is WTDglpFrame)
				{
					if ((m_imvMgr.GlyphList[i] as WTDglpFrame).Update(timeLapsed) == true)
					{
						m_imvMgr.GlyphList.RemoveAt(i);
						i--;
					}
				}
			}
			System.Threading.Monitor.Exit(m_updateLock);
		}

		public void RecheckAreaClearBonus()
		{
			//at this time, we just need to check to reward a new weapon.  This class is already set with all profile parameter
			if (m_profile.GameMode == Common.GAME_MODE_EASY)
			{
				// Only in GAME_MODE_EASY. The first matching level and sub-level unlocks its weapon
				// and returns, so at most one tower is granted per clear.
				if (m_profile.IsWpnLock(Common.SLOT_TYPE_GLUE) && m_profile.LvlSelect == 1 && m_profile.SubLvlSelect == 1)
				{
					m_profile.SetNewTower(Common.SLOT_TYPE_GLUE);
					return;
				}

				if (m_profile.IsWpnLock(Common.SLOT_TYPE_CANNON) && m_profile.LvlSelect == 1 && m_profile.SubLvlSelect == 3)
				{
					m_profile.SetNewTower(Common.SLOT_TYPE_CANNON);
					return;
				}

				if (m_profile.IsWpnLock(Common.SLOT_TYPE_FIRE) && m_profile.LvlSelect == 2 && m_profile.SubLvlSelect == 1)
				{
					m_profile.SetNewTower(Common.SLOT_TYPE_FIRE);
					return;
				}

				if (m_profile.IsWpnLock(Common.SLOT_TYPE_ALCHEMIST) && m_profile.LvlSelect == 2 && m_profile.SubLvlSelect == 2)
				{
					m_profile.SetNewTower(Common.SLOT_TYPE_ALCHEMIST);
					return;
				}

				if (m_profile.IsWpnLock(Common.SLOT_TYPE_GOLD_MINE) && m_profile.LvlSelect == 3 && m_profile.SubLvlSelect == 1)
				{
					m_profile.SetNewTower(Common.SLOT_TYPE_GOLD_MINE);
					return;
				}

				if (m_profile.IsWpnLock(Common.SLOT_TYPE_FROST) && m_profile.LvlSelect == 4 && m_profile.SubLvlSelect == 2)
				{
					m_profile.SetNewTower(Common.SLOT_TYPE_FROST);
					return;
				}
			}

			//otherwise no new tower
			m_profile.SetNewTower(Common.SLOT_TYPE_EMPTY);
		}
		
		/// <summary>
		/// Draws only the first object named "Background", before anything else, so it sits behind
		/// the sorted layer.
		/// </summary>
		protected void DrawFirstLayerObraria(float timeLapsed)
		{
			for (int i = 0; i < m_imvMgr.ObrariaList.Count; i++)
			{
				if (m_imvMgr.ObrariaList[i].Name == "Background")
				{
					m_imvMgr.ObrariaList[i].Draw(timeLapsed);
					return;
				}
			}
		}

		/// <summary>
		/// Draws every object except the background and names containing "platform". Free platforms
		/// are drawn only by DrawModeCreateTower.
		/// </summary>
		protected void DrawLastLayerObraria(float timeLapsed)
		{
			for (int i = 0; i < m_imvMgr.ObrariaList.Count; i++)
			{
				if (m_imvMgr.ObrariaList[i].Name != "Background" && !m_imvMgr.ObrariaList[i].Name.Contains("platform"))
				{
					m_imvMgr.ObrariaList[i].Draw(timeLapsed);
				}
			}
		}

		/// <summary>
		/// Survival mode shows the survival wave count and the score on two parts split by '\r'.
		/// Other modes show progress such as "Wave 3/10".
		/// </summary>
		protected void DrawTextWave(float timeLapsed)
		{
			m_imvText.Font = m_fntMgr.FontList[0];
			m_imvText.CreateText(10, 3, 30, -30, Common.FNT_ALIGN_LEFT, 255, 255, 255, 255);
			if (m_profile.GameMode == Common.GAME_MODE_SURVIVAL)
				m_imvText.CreateText("Wave " + m_waveMgr.SurvivalWaveCount + '\r' + "Score : " + m_profile.GetScoreNow(0));
			else
				m_imvText.CreateText("Wave " + m_waveMgr.WaveNow.ToString() + "/" + m_waveMgr.WaveMax.ToString());
			m_imvText.Draw(timeLapsed);
		}

		/// <summary>
		/// While a screen transition is drawing, it replaces the whole frame. Otherwise layers go
		/// background, depth-sorted enemies and objects, remaining objects, bullets, glyphs, spell
		/// marker, wave text, the form behind its curtain, and last the build-mode overlay.
		/// </summary>
		public override void Draw(float timeLapsed)
		{
			if (m_scrTrans.Draw(timeLapsed) == true)
			{
				return;
			}

			DrawFirstLayerObraria(timeLapsed);

			m_sortedDraw.Refill(m_waveMgr.EnemyList, m_imvMgr.ObrariaList);
			m_sortedDraw.Draw(m_waveMgr.EnemyList, m_imvMgr.ObrariaList, timeLapsed);
			
			DrawLastLayerObraria(timeLapsed);
			
			m_bulletMgr.Draw();

			for (int i = 0; i < m_imvMgr.GlyphList.Count; i++)
			{
				m_imvMgr.GlyphList[i].Draw(timeLapsed);
			}

			if (m_profile.SlotSelect == Common.SLOT_TYPE_FIRE || m_profile.SlotSelect == Common.SLOT_TYPE_FROST)
			{
				// Uses the same 5%-per-level range formula as UseEmblem so the marker outlines the
				// area that will be hit.
				float area = m_profile.GetEmblem(m_profile.SlotSelect).Area * (1 + m_profile.UpgLevel[m_profile.SlotSelect == Common.SLOT_TYPE_FIRE ? Common.UPG_FIRE_RNG : Common.UPG_FROZEN_RNG] * 0.05f);
				DrawRange(area, m_rangeHeight * area / m_rangeWidth);
			}

			DrawTextWave(timeLapsed);

			// A black full-screen quad at the form's CurtainOpacity dims the field. Texturing and
			// the colour are restored before the form draws.
			if (m_activeIdx != -1)
			{
				GL.Disable(All.Texture2D);
				GL.VertexPointer(2, All.Float, 0, m_screenVertices);
				GL.Color4(0f, 0f, 0f, m_screenList[m_activeIdx].CurtainOpacity);
				GL.DrawArrays(All.TriangleStrip, 0, 4);
				GL.Color4(1f, 1f, 1f, 1f);
				GL.Enable(All.Texture2D);
				GL.EnableClientState(All.TextureCoordArray);

				m_screenList[m_activeIdx].Draw(timeLapsed);
			}

			// The build overlay appears only after tutorial step 4 and is drawn last, so it covers
			// even an open form.
			if (m_profile.SlotSelect > 0 && m_profile.TutorLvl > 4)
			{
				DrawModeCreateTower(timeLapsed);
			}
		}

		/// <summary>
		/// Skips drawing if the atlas texture cannot be activated. Otherwise it writes the corners
		/// X±width and Y±height in the order InitTexture gave the UVs and draws two triangles.
		/// </summary>
		protected void DrawRange(float width, float height)
		{
			if (!m_texMgr.ActivateTexture(m_texDataId))
			{
				return;
			}

			m_rect[0 + m_idxTexRange] = m_rect[4 + m_idxTexRange] = m_rect[6 + m_idxTexRange] = m_posRange.X - width;
			m_rect[1 + m_idxTexRange] = m_rect[3 + m_idxTexRange] = m_rect[9 + m_idxTexRange] = m_posRange.Y - height;
			m_rect[2 + m_idxTexRange] = m_rect[8 + m_idxTexRange] = m_rect[10 + m_idxTexRange] = m_posRange.X + width;
			m_rect[5 + m_idxTexRange] = m_rect[7 + m_idxTexRange] = m_rect[11 + m_idxTexRange] = m_posRange.Y + height;
			GL.VertexPointer(2, All.Float, 0, m_rect);
			GL.TexCoordPointer(2, All.Float, 0, m_texUV);
			GL.DrawArrays(All.Triangles, m_idxTexRange / 2, 6);
		}

		/// <summary>
		/// Darkens the screen to 70% black. In spell mode only the veil is drawn. In build mode the
		/// chosen slot's object and the free platforms are redrawn above the veil.
		/// </summary>
		protected void DrawModeCreateTower(float timeLapsed)
		{
			DrawScreenVeil(0, 0, 0, 0.7f);

			if (m_profile.SlotSelect == Common.SLOT_TYPE_FIRE || m_profile.SlotSelect == Common.SLOT_TYPE_FROST)
			{
				return;
			}

			for (int i = 0; i < m_imvMgr.ObrariaList.Count; i++)
			{
				if (m_imvMgr.ObrariaList[i].Name.Contains("cldSlot" + m_profile.SlotSelectIdx))
				{
					m_imvMgr.ObrariaList[i].Draw(timeLapsed);
				}
				if (!(m_imvMgr.ObrariaList[i] is bTower) && m_imvMgr.ObrariaList[i].Name.Contains("platform"))
				{
					// "platform" has 8 characters, so Substring(8) is the 1-based platform number.
					// Only platforms whose TowerIdxList entry is SLOT_TYPE_EMPTY are shown as free spots.
					if (m_profile.TowerIdxList[Int32.Parse(m_imvMgr.ObrariaList[i].Name.Substring(8)) - 1] == Common.SLOT_TYPE_EMPTY)
					{
						m_imvMgr.ObrariaList[i].Draw(timeLapsed);
					}
				}
			}
		}

		/// <summary>
		/// Untextured full-screen quad in the given colour. Texturing, white colour and the texture
		/// coordinate array are turned back on afterwards for later textured draws.
		/// </summary>
		protected void DrawScreenVeil(float r, float g, float b, float a)
		{
			GL.Disable(All.Texture2D);
			GL.VertexPointer(2, All.Float, 0, m_screenVertices);
			GL.Color4(r, g, b, a);
			GL.DrawArrays(All.TriangleStrip, 0, 4);
			GL.Color4(1f, 1f, 1f, 1f);
			GL.Enable(All.Texture2D);
			GL.EnableClientState(All.TextureCoordArray);
		}

		/// <summary>
		/// True only when the active form is the one named frmPaused.
		/// </summary>
		protected bool IsPaused()
		{
			return (m_activeIdx != -1 && m_screenList[m_activeIdx].Name == "frmPaused");
		}

		/// <summary>
		/// Always returns false. When paused, the base class handles the press. With no form open
		/// it opens frmPaused, and with any other form open it does nothing.
		/// </summary>
		public override bool OnBackPressed()
		{
			//ommit back from game btn if this is paused form...
			if (IsPaused())
			{
				base.OnBackPressed();
				return false;
			}

			if (m_activeIdx == -1)
			{
				ChangeFormActiveIdx("frmPaused");
			}

			return false;
		}

		/// <summary>
		/// Opens frmPaused only when no form is open; when already paused or another form is
		/// showing, nothing changes.
		/// </summary>
		public void Pause()
		{
			if (IsPaused())
			{
				return;
			}
			if (m_activeIdx == -1)
			{
				ChangeFormActiveIdx("frmPaused");
			}
		}

        /// <summary>
        /// Activates the first form with the given name through a transition. An unknown name
        /// leaves m_activeIdx unchanged.
        /// </summary>
        protected void ChangeFormActiveIdx(String formName)
        {
            for (int a = 0; a < m_screenList.Count; a++)
            {
                if (m_screenList[a].Name == formName)
                {
                    m_activeIdx = a;
					m_scrTrans.Activate(this, m_screenList[m_activeIdx], true, "");
                    return;
                }
            }
        }

		/// <summary>
		/// Reads a text level file from the root of external storage and returns if it is missing.
		/// The lines are copied to a file of the same name in the app's personal folder and read
		/// back from there.
		/// </summary>
		public void LoadLevelFromSD(String name)
		{
			String path = Android.OS.Environment.ExternalStorageDirectory.Path;
			String file = System.IO.Path.Combine(path, name);
			if (!File.Exists(file))
			{
				return;
			}
			String[] data = File.ReadAllLines(file);

			//write lvl.ldt file to memory so that it will be searchable by streamreader stuff
			String folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			String memory = Path.Combine(folder, name);
			StreamWriter writer = new StreamWriter(memory);
			for (int cnt = 0; cnt < data.Length; cnt++)
			{
				writer.WriteLine(data[cnt]);
			}
			writer.Flush();
			writer.Close();

			//load stuff from txt file...
			StreamReader sr = new StreamReader(memory);

			//Background
			ImvStill ibg = new ImvStill(m_texMgr, sr.ReadLine());
			sr.ReadLine();
			ibg.LoadTexture(sr.ReadLine(), Boolean.Parse(sr.ReadLine()), sr.ReadLine());
			ibg.Load(sr);
			m_imvMgr.Renew(ibg);

			//Platform
			m_imvMgr.RemoveContain("platform");
			int countBtn = Int32.Parse(sr.ReadLine());
			for (int i = 0; i < countBtn; i++)
			{
				ImvScriptButton btn = new ImvScriptButton(m_profile, m_texMgr, sr.ReadLine());
				sr.ReadLine();
				btn.LoadTexture(sr.ReadLine(), Boolean.Parse(sr.ReadLine()), sr.ReadLine());
				btn.Load(sr);
				m_imvMgr.Add(btn);
			}

			//Path
			m_pathMgr.Load(sr);

			//WaveManager 
			m_waveMgr.Load(sr, m_enemyMgr);

			sr.Close();
		}

		/// <summary>
		/// Searches the packed lvl.ldt asset. Its first byte is the level count, and each record
		/// holds a name, the background, a platform count byte, the platforms, the path and the
		/// waves. Names are built in OnEnterScreen, for example mode 1, level 2, sub-level 3 gives
		/// "lv1s02s3.ldt". If no name matches, the stream is closed with nothing changed.
		/// </summary>
		public void LoadLevel(String name)
		{
			BinaryReader br = new BinaryReader(m_context.Assets.Open("lvl.ldt"));
			byte cnt = br.ReadByte();
			String levelName = "";
			String line = "";
			String texName = "";
			for (int i = 0; i < cnt; i++)
			{
				ReadString(br, ref levelName);
				if (levelName == name)
				{
				
					ImvStill ibg;
					bool isAtlas;
					int countBtn;
					ImvScriptButton btn;

					//Background
					ReadString(br, ref line);
					ibg = new ImvStill(m_texMgr, line);
					br.ReadByte();
					ReadString(br, ref texName);
					isAtlas = ReadBool(br);
					ReadString(br, ref line);
					ibg.Load(br);
					ibg.LoadTexture(texName, isAtlas, line);
					m_imvMgr.Renew(ibg);

					//Platform
					m_imvMgr.RemoveContain("platform");
					countBtn = br.ReadByte();
					for (int j = 0; j < countBtn; j++)
					{
						ReadString(br, ref line);
						btn = new ImvScriptButton(m_profile, m_texMgr, line);
						br.ReadByte();
						ReadString(br, ref texName);
						isAtlas = ReadBool(br);
						ReadString(br, ref line);
						btn.Load(br);
						btn.LoadTexture(texName, isAtlas, line);
						m_imvMgr.Add(btn);
					}

					//Path
					m_pathMgr.Load(br);

					//WaveManager 
					m_waveMgr.Load(br, m_enemyMgr);

					br.Close();
					return;
				}
				else
				{
					//skip
					//Background
					ReadString(br, ref line);
					ImvStill ibg = new ImvStill(m_texMgr, line);
					br.ReadByte();
					ReadString(br, ref texName);
					bool isAtlas = ReadBool(br);
					ReadString(br, ref line);
					ibg.LoadTexture(texName, isAtlas, line);
					ibg.Load(br);

					//Platform
					int countBtn = br.ReadByte();
					for (int j = 0; j < countBtn; j++)
					{
						ReadString(br, ref line);
						ImvScriptButton btn = new ImvScriptButton(m_profile, m_texMgr, line);
						br.ReadByte();
						ReadString(br, ref texName);
						isAtlas = ReadBool(br);
						ReadString(br, ref line);
						btn.LoadTexture(texName, isAtlas, line);
						btn.Load(br);
					}

					//Path
					m_pathMgr.LoadSkip(br);

					//WaveManager 
					m_waveMgr.LoadSkip(br, m_enemyMgr);
				}
			}
			br.Close();
		}

		/// <summary>
		/// Reads a one-byte length, 0 to 255, then that many bytes, each taken directly as one
		/// char. For example, bytes 3,'a','b','c' give "abc".
		/// </summary>
		protected void ReadString(BinaryReader br, ref string str)
		{
			byte cnt = br.ReadByte();
			byte[] arr = new byte[cnt];
			br.Read(arr, 0, cnt);
			char[] cArr = new char[cnt];
			for (int i = 0; i < cnt; i++)
			{
				cArr[i] = (char)arr[i];
			}
			str = new string(cArr, 0, cnt);
		}

		/// <summary>
		/// Only a byte equal to 1 is true; every other value is false.
		/// </summary>
		protected bool ReadBool(BinaryReader br)
		{
			return (br.ReadByte() == 1);
		}

		/// <summary>
		/// Loads enemy, bullet and tower templates in that order from etmp.edt, btmp.edt and
		/// ttmp.edt in external storage. Each file is first copied to the personal folder. A
		/// missing file stops the chain, so a missing btmp.edt leaves only the enemies loaded.
		/// </summary>
		protected void LoadTemplateFromSD()
		{
			String name = "etmp.edt";
			String path = Android.OS.Environment.ExternalStorageDirectory.Path;
			String file = System.IO.Path.Combine(path, name);
			if (!File.Exists(file))
			{
				return;
			}
			String[] data = File.ReadAllLines(file);

			//write etmp.edt file to memory so that it will be searchable by streamreader stuff
			String folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			String memory = Path.Combine(folder, name);
			StreamWriter writer = new StreamWriter(memory);
			for (int cnt = 0; cnt < data.Length; cnt++)
			{
				writer.WriteLine(data[cnt]);
			}
			writer.Flush();
			writer.Close();

			//Enemy
			StreamReader sr = new StreamReader(memory);

				m_enemyMgr.Load(sr);
			sr.Close();

			name = "btmp.edt";
			path = Android.OS.Environment.ExternalStorageDirectory.Path;
			file = System.IO.Path.Combine(path, name);
			if (!File.Exists(file))
			{
				return;
			}
			data = File.ReadAllLines(file);

			//write btmp.edt file to memory so that it will be searchable by streamreader stuff
			folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			memory = Path.Combine(folder, name);
			writer = new StreamWriter(memory);
			for (int cnt = 0; cnt < data.Length; cnt++)
			{
				writer.WriteLine(data[cnt]);
			}
			writer.Flush();
			writer.Close();

			//Bullet
			sr = new StreamReader(memory);
				m_bulletMgr.Load(sr);
			sr.Close();

			name = "ttmp.edt";
			path = Android.OS.Environment.ExternalStorageDirectory.Path;
			file = System.IO.Path.Combine(path, name);
			if (!File.Exists(file))
			{
				return;
			}
			data = File.ReadAllLines(file);

			//write ttmp.edt file to memory so that it will be searchable by streamreader stuff
			folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			memory = Path.Combine(folder, name);
			writer = new StreamWriter(memory);
			for (int cnt = 0; cnt < data.Length; cnt++)
			{
				writer.WriteLine(data[cnt]);
			}
			writer.Flush();
			writer.Close();

			//Tower
			sr = new StreamReader(memory);
				m_towerMgr.Load(sr);
				// The profile gets the tower manager's list once the towers are loaded.
				m_profile.TowerDataList = m_towerMgr.TowerList;
			sr.Close();
		}

		/// <summary>
		/// Loads the level named from the profile's game mode, level and sub-level, then opens the
		/// equip form. Play itself starts later through StartLevel.
		/// </summary>
		public override void OnEnterScreen()
		{
			base.OnEnterScreen();
			
			LoadLevel("lv" + m_profile.GameMode + "s" + m_profile.LvlSelect.ToString("00") + "s" + m_profile.SubLvlSelect + ".ldt");
			RestartLevel();
		}

		public override void OnReturnFromBack()
		{
			base.OnReturnFromBack();
		}
	}
}
