/*
 * Holds one player's saved progress together with the counters for the match in play. The saved
 * part covers the crystal balance, the upgrade levels and their price tables, level scores for
 * each mode, enemy and tower tallies, the unlock flags for dictionary entries, awards and weapons,
 * and the seven battle slots. The constructor builds every list through the Init methods. Setting
 * IsExist to false runs ResetProfile, which rewrites those same lists in place, so the lists must
 * already exist. Gameplay calls such as AddEnemyDefeated, AddTowerCreated, UpgradeSelectedUpg and
 * ProcessAreaClearAward raise counters and call UnlockAward, which pays crystals through
 * AddCrystal; AddCrystal and UnlockAward can in turn call UnlockAward for the crystal and
 * collect-all awards.
 */
using System;
using System.Collections.Generic;

namespace WormTD
{
	public class SubProfile
	{
		/// <summary>
		/// Set through IsExist, or by the Name setter when it gets a non-empty name; writing false
		/// through IsExist wipes the profile.
		/// </summary>
		protected bool m_isExist;
		protected string m_name;
		
		/// <summary>
		/// Spendable balance. It starts at 0 after construction and at 1000 after ResetProfile, and
		/// it drops through UpgradeSelectedUpg or through AddCrystal with a negative value.
		/// </summary>
		protected long m_crystal;
		/// <summary>
		/// Running total of crystals gained. Only positive AddCrystal calls and the TotalCrystal
		/// setter change it, and award 39 unlocks once it passes 299999.
		/// </summary>
		protected long m_totalCrystal;
		
		/// <summary>
		/// Ten levels per mode; IsModeNormalUnlock uses it to find the last Easy level, index 9.
		/// </summary>
		protected int m_lvlCount;
		// Easy = 0, Normal = 1, Survival = 2
		protected List<List<LvlData>> m_lvlDataList;
		
		/// <summary>
		/// Used directly as the outer index into m_lvlDataList, so it must stay between 0 and 2;
		/// the GameMode setter does not check the value.
		/// </summary>
		protected byte m_gameMode;
		
		// Ingame value, defined max allowed on start level
		protected int m_shieldMax;
		/// <summary>
		/// Current shield for the match; RestartLevel sets it to the base plus the Fortify level.
		/// </summary>
		protected int m_shieldNow;
		/// <summary>
		/// RestartLevel sets it to zero and AddEnemyDefeated adds points for each kind of enemy.
		/// </summary>
		protected int m_scoreNow;
		/// <summary>
		/// In-match gold; RestartLevel sets it from m_goldStart plus the Golden Age bonus.
		/// </summary>
		protected int m_goldNow;
		/// <summary>
		/// Base of 400 that RestartLevel and the Golden Age text in UpgInfo both add 10 per level
		/// to.
		/// </summary>
		protected int m_goldStart;
		/// <summary>
		/// Base mana cap of 1000; the cap used in a match is ManaMaxInGame, which adds the
		/// Abundance bonus.
		/// </summary>
		protected int m_manaMax;
		/// <summary>
		/// Current mana for the match; RestartLevel fills it to ManaMaxInGame.
		/// </summary>
		protected int m_manaNow;
		
		/// <summary>
		/// Kept at 0 by the constructor and ResetProfile; other code changes it only through
		/// TutorLvl.
		/// </summary>
		protected byte m_tutorLvl;
		
		public bool IsUnLockUpgrade;
		public bool IsUnLockAchievement;
		public bool IsUnLockDictionary;
		public bool IsUnLockModeNormal;
		public bool IsUnLockModeHard;
		
		// Upgrade Menu
		protected List<string> m_upgName;
		// Description
		protected List<string> m_upgInfo;
		// Price
		protected List<List<int>> m_upgCost;
		// id = skillIdxOnList
		// value = level base 0
		protected List<int> m_upgLevel;
		
		// Dictionary Menu
		protected List<string> m_dctName;
		// Description
		protected List<string> m_dctInfo;
		// Message
		protected List<string> m_dctMsg;
		/// <summary>
		/// True means locked, because IsDctLock returns the flag unchanged. The weapon list uses
		/// the opposite sense. After construction every entry is false; ResetDictionary locks all
		/// entries except entry 0.
		/// </summary>
		protected List<bool> m_dctLockList;
		// TotalEnemyDefeated
		protected List<int> m_enyTotalList;
		// total times a turret created in All LVL
		protected List<int> m_twrTotalList;
		
		// Achievement Menu
		protected List<string> m_awdName;
		// Description
		protected List<string> m_awdInfo;
		/// <summary>
		/// One flag per award name, 42 in all, where true means still locked; UnlockAward clears a
		/// flag once and pays for it.
		/// </summary>
		protected List<bool> m_awdLockList;
		
		// Editor
		protected List<TowerSlot> m_slotList;
		/// <summary>
		/// True means the weapon is available, so IsWpnLock returns the negated flag. It holds 21
		/// entries and only the first three start true.
		/// </summary>
		protected List<bool> m_wpnLockList;
		/// <summary>
		/// Nine empty strings; their count sets the size of m_twrTotalList, so tower indices must
		/// stay below 9.
		/// </summary>
		protected List<string> m_wpnLockInfoList;
		
		// Sub Profile Data, Init on profile loaded, changed cause by upgrade menu
		public short SkillArrowPow;
		public short SkillArrowSpd;
		public short SkillArrowUpg;
		public short SkillCannonPow;
		public short SkillCannonRng;
		public short SkillCannonUpg;
		public short SkillGluePow;
		public short SkillGlueTime;
		public short SkillGlueUpg;
		public short SkillBuildCost;
		public short SkillWormLeaveExp;
		public short SkillWormLeaveGold;
		public short SkillWormLeaveMana;
		
		public short SkillFirePow;
		public short SkillFireRng;
		public short SkillSlotExtra;
		public short SkillIcePow;
		public short SkillIceRng;
		public short SkillShield;
		public short SkillGoldRate;
		public short SkillGoldStart;
		public short SkillManaRate;
		public short SkillManaStart;
		
		/// <summary>
		/// After construction the crystal balance is 0, every dictionary entry reads unlocked and
		/// every award is locked. ResetProfile gives different starting values: 1000 crystals and a
		/// dictionary locked except entry 0.
		/// </summary>
		public SubProfile()
		{
			m_isExist = false;
			
			m_name = "";
			
			m_gameMode = Common.GAME_MODE_EASY;
			
			// The chained assignment gives the cap and the current value the same starting number.
			m_shieldMax = m_shieldNow = 3;
			m_goldNow = m_goldStart = 400;
			m_manaMax = m_manaNow = 1000;
			
			m_tutorLvl = 0;
			
			// Each Init method creates its own lists, and the Reset methods later only overwrite
			// these lists, never recreate them.
			InitLevel();
			InitSkill();
			InitDictionary();
			InitAward();
			InitSlot();
			
		}
		
		/// <summary>
		/// Returns the profile to fresh-game values while keeping every list object and its length.
		/// The 1000 starting crystals are copied into m_totalCrystal as well, so progress toward
		/// award 39 starts at 1000. Within this class the IsExist setter calls it when given false.
		/// </summary>
		protected void ResetProfile()
		{
			m_name = "";
			m_gameMode = Common.GAME_MODE_EASY;
			// The balance is set directly instead of through AddCrystal, so no crystal award check
			// runs here.
			m_crystal = 1000;
			m_totalCrystal = m_crystal;
			m_shieldMax = m_shieldNow = 3;
			m_goldNow = m_goldStart = 400;
			m_manaMax = m_manaNow = 1000;
			
			m_tutorLvl = 0;
			
			// ResetSlot reads m_upgLevel[17], so it runs after ResetSkill and opens the slots of
			// a profile with no Extra Slot level.
			ResetWpnLock();
			
			// Level records, skill levels, dictionary locks and award locks follow; all of them
			// reuse the lists built by the Init methods.
			ResetLevel();
			ResetSkill();
			ResetSlot();
			ResetDictionary();
			ResetAward();
		}
		
		/// <summary>
		/// Opens the first 3 slots plus one per Extra Slot level (UPG_SLOT), empty (SLOT_TYPE_EMPTY), and locks
		/// the rest (SLOT_TYPE_LOCKED). Example: Extra Slot level 2 opens slots 0 to 4 and locks slots 5 and 6.
		/// Any weapon already placed is dropped.
		/// </summary>
		public void ResetSlot()
		{
			for(int i = 0; i < m_slotList.Count; i++)
			{
				if(i < 3 + m_upgLevel[Common.UPG_SLOT])
				{
					m_slotList[i].Value = Common.SLOT_TYPE_EMPTY;
				}
				else
				{
					m_slotList[i].Value = Common.SLOT_TYPE_LOCKED;
				}
			}
		}
		
		/// <summary>
		/// Only the first three weapons start available.
		/// </summary>
		protected void ResetWpnLock()
		{
			m_wpnLockList[0] = true;
			m_wpnLockList[1] = true;
			m_wpnLockList[2] = true;
			m_wpnLockList[3] = false;
			m_wpnLockList[4] = false;
			m_wpnLockList[5] = false;
			m_wpnLockList[6] = false;
			m_wpnLockList[7] = false;
			m_wpnLockList[8] = false;
			for(int i = 9; i < m_wpnLockList.Count; i++)
			{
				m_wpnLockList[i] = false;
			}
			
			// Tower build counts are cleared here as well, since ResetWpnLock is the only reset
			// step that touches m_twrTotalList.
			for(int i = 0; i < m_twrTotalList.Count; i++)
			{
				m_twrTotalList[i] = 0;
			}
		}
		
		/// <summary>
		/// Per-match start values derived from skill levels. Shield is 3 plus the Fortify level
		/// (UPG_SHIELD). Gold is 400 plus 10 per Golden Age level (UPG_COIN_START), so level 5 starts with 450. Mana is
		/// 1000 plus 25 per Abundance level (UPG_MANA_START).
		/// </summary>
		public void RestartLevel()
		{
			m_shieldNow = m_shieldMax + m_upgLevel[Common.UPG_SHIELD];
			// Going through ManaMaxInGame means each match starts with mana full at the raised
			// cap.
			m_manaNow = ManaMaxInGame;
			m_goldNow = m_goldStart + m_upgLevel[Common.UPG_COIN_START] * 10;
			m_scoreNow = 0;
		}
		
		
		/// <summary>
		/// Calls LvlData.Reset on every record in all three mode lists, keeping the same objects
		/// that InitLevel created.
		/// </summary>
		protected void ResetLevel()
		{
			for(int i = 0; i < m_lvlDataList.Count; i++)
			{
				for(int o = 0; o < m_lvlDataList[i].Count; o++)
				{
					m_lvlDataList[i][o].Reset();
				}
			}
		}
		/// <summary>
		/// Builds three lists of ten new LvlData records each, one list per value of m_gameMode.
		/// Each mode owns separate objects, so scores are tracked per mode while the ten names
		/// repeat across modes.
		/// </summary>
		protected void InitLevel()
		{
			m_lvlCount = 10;
			
			m_lvlDataList = new List<List<LvlData>>();
			for(int m = 0; m < 3; m++)
			{
				m_lvlDataList.Add(new List<LvlData>());
				for(int i = 0; i < m_lvlCount; i++)
				{
					m_lvlDataList[m].Add(new LvlData());
				}
			}
			
			for(int m = 0; m < 3; m++)
			{
				m_lvlDataList[m][0].Name = "Village";
				m_lvlDataList[m][1].Name = "Laboratory";
				m_lvlDataList[m][2].Name = "Mine";
				m_lvlDataList[m][3].Name = "Town 1";
				m_lvlDataList[m][4].Name = "Ruin";
				m_lvlDataList[m][5].Name = "Fort";
				m_lvlDataList[m][6].Name = "Temple";
				m_lvlDataList[m][7].Name = "Forest";
				m_lvlDataList[m][8].Name = "Town 2";
				m_lvlDataList[m][9].Name = "Castle";
			}
		}
		
		/// <summary>
		/// Sets every skill level to zero; the price tables stay as InitSkill built them.
		/// </summary>
		protected void ResetSkill()
		{
			for(int i = 0; i < m_upgLevel.Count; i++)
			{
				m_upgLevel[i] = 0;
			}
		}
		/// <summary>
		/// Builds 23 skill names with matching info strings, a price table for each skill and a
		/// level list, all sharing the same index. The Common.UPG_* constants index into these
		/// lists, and the markers in the info block show where indices 6, 11 and 17 begin.
		/// </summary>
		protected void InitSkill()
		{
			m_upgName = new List<string>();
			m_upgName.Add("Arrow Power");
			m_upgName.Add("To Arms");
			m_upgName.Add("Cannon Power");
			m_upgName.Add("Crater");
			m_upgName.Add("Glue Power");
			m_upgName.Add("Delayer");
			
			m_upgName.Add("Arrow Builder");
			m_upgName.Add("Cannon Builder");
			m_upgName.Add("Glue Builder");
			m_upgName.Add("Master Builder");
			m_upgName.Add("Extra Experience");
			
			m_upgName.Add("Boom");
			m_upgName.Add("Wildfire");
			m_upgName.Add("Digger");
			m_upgName.Add("Extract");
			m_upgName.Add("Frost");
			m_upgName.Add("Blizzard");
			
			m_upgName.Add("Extra Slot");
			m_upgName.Add("Golden Age");
			m_upgName.Add("Abundance");
			m_upgName.Add("Fortify");
			m_upgName.Add("Pilferer");
			m_upgName.Add("Mana Drain");
			
			m_upgInfo = new List<string>();
			m_upgInfo.Add("Increase the power of Arrow type" + '\r' + "Tower by 5%");
			m_upgInfo.Add("Info Arrow Spd Pwr");
			m_upgInfo.Add("Info Cannon Pwr Pwr");
			m_upgInfo.Add("Info Cannon Rng Pwr");
			m_upgInfo.Add("Info Glue Power Up");
			m_upgInfo.Add("Info Glue Duration");
			
			// 6
			m_upgInfo.Add("Info Arrow Upgrade");
			m_upgInfo.Add("Info Cannon Upgrade");
			m_upgInfo.Add("Info Glue Upgrade");
			m_upgInfo.Add("Info Upgrade Cost");
			m_upgInfo.Add("Info Extra Exp");
			
			// 11
			m_upgInfo.Add("Info Fire Power Up");
			m_upgInfo.Add("Info Fire Range Up");
			m_upgInfo.Add("Info Coin Speed Up");
			m_upgInfo.Add("Info Mana Speed Up");
			m_upgInfo.Add("Info Freeze Power Up");
			m_upgInfo.Add("Info Freeze Range Up");
			
			// 17
			m_upgInfo.Add("Info Extra Slot");
			m_upgInfo.Add("Info Extra Coin Start");
			m_upgInfo.Add("Info Extra Mana Start");
			m_upgInfo.Add("Info Extra Shield");
			m_upgInfo.Add("Info Extra Worm Coin");
			m_upgInfo.Add("Info Extra Worm Mana");
			
			m_upgCost = new List<List<int>>();
			// m_upgCost[i][o] is the price of going from level o to o+1, since UpgradeSelectedUpg
			// charges the entry at the current level. The default is 100 + 200 * o, so 0 to 1
			// costs 100 and 3 to 4 costs 700.
			for(int i = 0; i < m_upgName.Count; i++)
			{
				m_upgCost.Add(new List<int>());
				for(int o = 0; o < 50; o++)
				{
					m_upgCost[i].Add(100 + o * 200);
				}
			}
			
			// EtcUpg
			for(int i = 0; i < m_upgCost[Common.UPG_COIN_START].Count; i++)
			{
				m_upgCost[Common.UPG_COIN_START][i] = (i + 1) * 1000;
				m_upgCost[Common.UPG_MANA_START][i] = (i + 1) * 1000;
			}
			// Only the first ten prices are rewritten for the three builder skills and Extra Slot.
			// IsUpgUpgradable caps these skills at level 6 and level 4, so the later default
			// prices are never charged.
			for(int i = 0; i < 10; i++)
			{
				m_upgCost[Common.UPG_ARROW_UPG][i] = (i + 1) * 1000;
				m_upgCost[Common.UPG_GLUE_UPG][i] = (i + 1) * 1000;
				m_upgCost[Common.UPG_CANNON_UPG][i] = (i + 1) * 1000;
				m_upgCost[Common.UPG_SLOT][i] = (i + 1) * 1000;
			}
			// Level Max
			for(int i = 0; i < m_upgCost[Common.UPG_COST].Count; i++)
			{
				// Master Builder costs 1500 per step, so level 2 to 3 costs 4500.
				m_upgCost[Common.UPG_COST][i] = (i + 1) * 1500;
			}
			// Level Max
			for(int i = 0; i < m_upgCost[Common.UPG_STEAL_EXP].Count; i++)
			{
				// Extra Experience and the two steal skills also cost 1500 per step.
				m_upgCost[Common.UPG_STEAL_EXP][i] = (i + 1) * 1500;
				m_upgCost[Common.UPG_STEAL_COIN][i] = (i + 1) * 1500;
				m_upgCost[Common.UPG_STEAL_MANA][i] = (i + 1) * 1500;
			}
			// Level Max
			for(int i = 0; i < m_upgCost[Common.UPG_SHIELD].Count; i++)
			{
				// Fortify costs 750 per step, so level 2 to 3 costs 2250.
				m_upgCost[Common.UPG_SHIELD][i] = (i + 1) * 750;
			}
			
			// Adding one zero level per name keeps m_upgLevel aligned with m_upgName and
			// m_upgCost.
			m_upgLevel = new List<int>();
			for(int i = 0; i < m_upgName.Count; i++)
			{
				m_upgLevel.Add(0);
			}
			
			SkillArrowPow = 0;
			SkillArrowSpd = 0;
			SkillArrowUpg = 0;
			SkillCannonPow = 0;
			SkillCannonRng = 0;
			SkillCannonUpg = 0;
			SkillGluePow = 0;
			SkillGlueTime = 0;
			SkillGlueUpg = 0;
			SkillBuildCost = 0;
			SkillWormLeaveExp = 0;
			SkillWormLeaveGold = 0;
			SkillWormLeaveMana = 0;
			SkillFirePow = 0;
			SkillFireRng = 0;
			SkillSlotExtra = 0;
			SkillIcePow = 0;
			SkillIceRng = 0;
			SkillShield = 0;
			SkillGoldRate = 0;
			SkillGoldStart = 0;
			SkillManaRate = 0;
			SkillManaStart = 0;
		}
		
		/// <summary>
		/// Locks every dictionary entry except entry 0 and sets every enemy tally to zero.
		/// </summary>
		protected void ResetDictionary()
		{
			for(int i = 0; i < m_dctLockList.Count; i++)
			{
				m_dctLockList[i] = true;
			}
			m_dctLockList[0] = false;
			
			for(int i = 0; i < m_enyTotalList.Count; i++)
			{
				m_enyTotalList[i] = 0;
			}
		}
		/// <summary>
		/// Builds three parallel text lists. Names and info hold 40 entries, enemies first and then
		/// towers and emblems, but messages stop after the 24 enemy entries. The enemy tally list
		/// takes its size from the messages, giving 24 counters indexed by enemy type, and the lock
		/// list takes its size from the names.
		/// </summary>
		protected void InitDictionary()
		{
			m_dctName = new List<string>();
			m_dctName.Add("Worm");
			m_dctName.Add("Scuter Worm");
			m_dctName.Add("Knight Worm");
			m_dctName.Add("Gliding Worm");
			m_dctName.Add("Umbrella Worm");
			
			// 5
			m_dctName.Add("Medic");
			m_dctName.Add("WarDrum");
			m_dctName.Add("Racer");
			m_dctName.Add("Gold Knight");
			m_dctName.Add("FireWorks");
			
			// 10
			m_dctName.Add("Raincoat");
			m_dctName.Add("Stealth Worm");
			m_dctName.Add("Tribe Leader");
			m_dctName.Add("Landworm");
			m_dctName.Add("Superworm");
			
			// 15
			m_dctName.Add("Clone");
			m_dctName.Add("Ice Worm");
			m_dctName.Add("Titan");
			m_dctName.Add("Hydra");
			m_dctName.Add("Trojan Worm");
			
			// 20
			m_dctName.Add("Red Butterfly");
			m_dctName.Add("Green Butterfly");
			m_dctName.Add("Cyclops");
			m_dctName.Add("Ghost");
			m_dctName.Add("Arrow Tower");
			
			// 25
			m_dctName.Add("Arrow Tower");
			m_dctName.Add("Arrow Tower");
			m_dctName.Add("Arrow Tower");
			m_dctName.Add("Cannon Tower");
			m_dctName.Add("Cannon Tower");
			
			// 30
			m_dctName.Add("Cannon Tower");
			m_dctName.Add("Cannon Tower");
			m_dctName.Add("Glue Tower");
			m_dctName.Add("Glue Tower");
			m_dctName.Add("Glue Tower");
			
			// 35
			m_dctName.Add("Glue Tower");
			m_dctName.Add("Gold Mine");
			m_dctName.Add("Alchemist");
			m_dctName.Add("Fire Emblem");
			m_dctName.Add("Frost Emblem");
			
			m_dctInfo = new List<string>();
			m_dctInfo.Add("Large sized Worm, this one is considered the" + '\r' +
			              "basic of enemy type." + '\r' + 
			              '\r' + "pwr: weak    def: normal    spd: normal    skill: -");
			m_dctInfo.Add("The scuter they're using make them faster" + '\r' +
			              "then any other worm." + '\r' +
			              '\r' + "pwr: weak    def: normal    spd: fast      skill: -" + '\r');
			m_dctInfo.Add("The thickness of the knight armor make them" + '\r' +
			              "invulnerable from our arrow attack, but also" + '\r' +
			              "slower their movements." + '\r' +
						  "pwr: weak    def: strong    spd: slow      skill: anti Arrow" + '\r');
			m_dctInfo.Add("They can glide high upon the sky and make" + '\r' +
			              "them beyond the reach of our cannon." + '\r' +
			              '\r' + "pwr: weak   def: normal    spd: fast      skill: anti Cannon" + '\r');
			m_dctInfo.Add("This worm is using an umbrella to protect" + '\r' +
			              "them from the stickiness of our glue bullets." + '\r' +
			              '\r' + "pwr: weak    def: normal    spd: normal    skill: anti Glue" + '\r');
			
			// 5
			m_dctInfo.Add("This worm move pretty fast and heal every" + '\r' + 
			              "kind of worm near them." + '\r' +
			              '\r' + "pwr: weak   def: normal    spd: fast    skill: heal" + '\r');
			m_dctInfo.Add("Some says their the beat of the battle, since" + '\r' +
			              "their drum rhythm make any worm nearby" + '\r' +
			              "become harder to defeat." + '\r' +
			              "pwr: weak   def: normal    spd: normal    skill: def aura" + '\r');
			m_dctInfo.Add("Their tools is the upgraded version of Scuter." + '\r' +
			              "Surely their speed is top-notch." + '\r' +
			              "The helm also make a good defense." + '\r' +
			              "pwr: normal  def: strong   spd: fastest   skill: -" + '\r');
			m_dctInfo.Add("Legendary Worm Knight that has fight through" + '\r' +
			              "countless battle, it have a much thicker armor" + '\r' +
			              "that cannot be pierced by an arrow." + '\r' +
			              "pwr: normal  def: stronger  spd: slower   skill: anti Arrow");
			m_dctInfo.Add("They fly and move faster than Glider Worm." + '\r' +
			              "But riding a fireworks..." + '\r' +
			              "Seriously never try this anywhere." + '\r' +
			              "pwr: normal  def: strong   spd: faster   skill: anti Cannon" + '\r');
			
			// 10
			m_dctInfo.Add("By using a raincoat, surely our glue have no" + '\r' +
			              "effect on them." + '\r' +
			              "But not only that, it also make them stronger." + '\r' +
			              "pwr: normal  def: strong   spd: normal   skill: anti Glue" + '\r');
			m_dctInfo.Add("Invisible one, even though you can see them," + '\r' +
			              "but your tower not. You must find a way to" + '\r' +
			              "make your Towers sees them." + '\r' +
			              "pwr: normal  def: weak   spd: normal   skill: invisible");
			m_dctInfo.Add("They have an ancient knowledge to summon" + '\r' +
			              "any normal landworm and use them as an army." + '\r' +
			              '\r' + "pwr: weak   def: normal   spd: normal   skill: summon");
			m_dctInfo.Add("Normal worm that live under the land of our" + '\r' +
			              "kingdom." + '\r' +
			              "They have no Gold nor Mana." + '\r' +
			              "pwr: weak   def: weakest   spd: normal   skill: -");
			m_dctInfo.Add("The super type of worm." + '\r' +
						  "They're faster and stronger then the basic ones." + '\r' +
			              '\r' + "pwr: normal  def: strong   spd: faster   skill: -");
			
			// 15
			m_dctInfo.Add("They have a dividing techniques." + '\r' + 
			              "After defeated, they're gonna split into basic" + '\r' +
			              "worm and super worm." + '\r' +
			              "pwr: normal  def: normal   spd: normal   skill: divide");
			m_dctInfo.Add("After a long time stranded in the pole, their" + '\r' +
			              "body has become as thick as an ice." + '\r' +
			              "And the crystal ice cube is their shield." + '\r' +
			              "pwr: normal  def: very strong   spd: slow   skill: -");
			m_dctInfo.Add("An enormous one." + '\r' +
			              "Never seen worm this big before." + '\r' +
			              "They're the strongest, powerful but the slowest." + '\r' +
			              "pwr: strong  def: strongest  spd: slowest   skill: -");
			m_dctInfo.Add("Two headed Titan." + '\r' +
			              "The most powerful among others." + '\r' +
			              "After defeated, they splitted into two Titan." + '\r' +
			              "pwr: strongest  def: stronger  spd: slowest   skill: split");
			m_dctInfo.Add("Do not be tricked by their tactics," + '\r' +
			              "The Golden Worm Statue they offered, have" + '\r' +
			              "many type of worm hiding inside waiting to attack." + '\r' +
			              "pwr: strongest  def: strong  spd: slow   skill: Charge");
			
			// 20
			m_dctInfo.Add("Metamorphosis has completed." + '\r' + 
			              "Their huge wing can blow all other worm to go" + '\r' +
			              "faster then ever." + '\r' +
			              "pwr: strong  def: strong  spd: slow   skill: anti Cannon+Blow");
			m_dctInfo.Add("Metamorphosis has completed." + '\r' +
			              "Their huge wing can blow a Healing Wind" + '\r' +
			              "to heal all other worm." + '\r' +
			              "pwr: strong  def: strong  spd: slow   skill: anti Cannon+Heal");
			m_dctInfo.Add("One eyed Titan." + '\r' +
			              "Beware of their rage, their huge hammer can" + '\r' +
			              "stun any nearby Towers." + '\r' +
			              "pwr: strong  def: strongest  spd: slowest   skill: stun");
			m_dctInfo.Add("They bring terror to your Tower, every one of" + '\r' +
			              "them make your Towers weaker by a half." + '\r' +
			              "They cannot be defeated and have no power." + '\r' +
			              "pwr: -      def: -      spd: slowest   skill: terror");
			m_dctInfo.Add("This Towers will shoot an" + '\r' + 
						  "arrow at an instant.");
			
			// 25
			m_dctInfo.Add("This Towers will shoot an" + '\r' + 
						  "arrow at an instant.");
			m_dctInfo.Add("This Towers will shoot an" + '\r' + 
						  "multiple arrow at an instant.");
			m_dctInfo.Add("This Towers will shoot a" + '\r' + 
						  "powerful arrow at an instant.");
			m_dctInfo.Add("This Towers will shoot an" + '\r' + 
						  "cannon at an instant.");
			m_dctInfo.Add("This Towers will shoot an" + '\r' + 
						  "cannon at an instant.");
			
			// 30
			m_dctInfo.Add("This Towers will shoot an" + '\r' + 
						  "multiple cannon at an instant.");
			m_dctInfo.Add("This Towers will shoot a" + '\r' + 
						  "powerful cannon at an instant.");
			m_dctInfo.Add("This Towers will shoot an" + '\r' + 
						  "glue at an instant.");
			m_dctInfo.Add("This Towers will shoot an" + '\r' + 
						  "glue at an instant.");
			m_dctInfo.Add("This Towers will shoot an" + '\r' + 
						  "multiple glue at an instant.");
			
			// 35
			m_dctInfo.Add("This Towers will shoot a" + '\r' + 
						  "powerful glue at an instant.");
			m_dctInfo.Add("Gold Mine can brings gold" + '\r' +
			              "to build Towers or upgrade it.");
			m_dctInfo.Add("Alchemist can brings mana" + '\r' +
			              "to use Emblems.");
			m_dctInfo.Add("Can cast a fire to burn" + '\r' + 
						  "enemy in the choosen area.");
			m_dctInfo.Add("Can turn any enemy in the" + '\r' + 
						  "choosen area to a visible" + '\r' + 
						  "ice statue to stop it's movements" + '\r' + 
			              "for a few seconds.");
			
			m_dctMsg = new List<string>();
			m_dctMsg.Add("Worm");
			m_dctMsg.Add("This worm is riding on a" + '\r' +
			             "some sort of device, that" + '\r' +
						 "make them move faster." + '\r' +
			             "They call it a \"Scuter\".");
			m_dctMsg.Add("Hey, is it real?" + '\r' +
						 "Now they wear a \"Knight's" + '\r' +
			             "Armor\", that protects them" + '\r' +
			             "from \"Arrow Tower\" attack.");
			m_dctMsg.Add("It's a bird, it's a *****," + '\r' +
						 "it's a..... worm??!!?" + '\r' +
			             "They fly high to avoid our" + '\r' +
			             "\"Cannon Tower\" attack.");
			m_dctMsg.Add("Did they able to learn?" + '\r' +
						 "Now they carry something" + '\r' +
						 "to protect them from glue." + '\r' +
			             "They call it an \"Umbrella\".");
			
			// 5
			m_dctMsg.Add("They call it \"Medic\"." + '\r' +
						 "This worm can heal any" + '\r' +
			             "other worm nearby.");
			m_dctMsg.Add("Dum dum dum... the \"Drum\"" + '\r' +
						 "rhythm is Amplifing another" + '\r' +
			             "worms fighting spirit, make" + '\r' +
			             "other worms hard to defeat.");
			m_dctMsg.Add("Vroom vroom... they're so" + '\r' +
						 "noisy, so strong, and so fast" + '\r' +
			             "faster then Scuter." + '\r' +
			             "They call themselves \"Racer\"");
			m_dctMsg.Add("Be careful a \"Golden Knight\"" + '\r' +
						 "is coming, the Golden Armor" + '\r' +
						 "make them stronger, slower," + '\r' +
			             "and harder to defeat.");
			m_dctMsg.Add("Whatever it is, it flies faster" + '\r' +
						 "then Glider Worm." + '\r' +
			             "But riding a fireworks..." + '\r' +
			             "Never try this anywhere.");
			
			// 10
			m_dctMsg.Add("Now they protect all of their" + '\r' +
						 "body from our glue attack" + '\r' + 
						 "by wearing a cloak that they" + '\r' +
			             "called \"Rain Coat\".");
			m_dctMsg.Add("They're almost invisible, we" + '\r' +
						 "can see them but our Tower" + '\r' + 
						 "cannot. We must find a way" + '\r' + 
			             "to \"notify\" our Tower.");
			m_dctMsg.Add("It looks like a leader, since" + '\r' +
						 "it can call another Landworm" + '\r' + 
			             "to \"fight\" for them.");
			m_dctMsg.Add("A normal worm that live in" + '\r' +
						 "our kingdom suddenly come" + '\r' + 
						 "up to the surface and attack" + '\r' + 
			             "us, I smell something fishy.");
			m_dctMsg.Add("It becomes green and angry" + '\r' +
						 "to us, but not only that, it" + '\r' + 
			             "moves faster and stronger." + '\r' + 
			             "Let's call it \"Superworm\".");
			
			// 15
			m_dctMsg.Add("Coloured like zebra, it looks" + '\r' + 
						 "scary. But the people around" + '\r' + 
			             "here says \"It becomes more" + '\r' + 
						 "scarier after defeated.\"");
			m_dctMsg.Add("Worm inside an ice?" + '\r' +
						 "The ice is so thick, makes" + '\r' + 
						 "it so hard to defeated.");
			m_dctMsg.Add("Wow this is too....oo big." + '\r' + 
						 "It far stroonger and haarder" + '\r' + 
			             "to defeat.");
			m_dctMsg.Add("No way, there's still another" + '\r' + 
						 "Titan class worm." + '\r' +
			             "And now it have two heads.");
			m_dctMsg.Add("They give us a \"Huge Golden" + '\r' + 
						 "Worm\" statue as a present." + '\r' +
			             "Shall we take it, or is it" + '\r' + 
			             "just one of their \"tricks\"?");
			
			// 20
			m_dctMsg.Add("They also do metamorphosis?" + '\r' + 
						 "It became a huge Butterfly." + '\r' + 
						 "The huge wing will blow all" + '\r' + 
			             "other worm to go \"Faster\".");
			m_dctMsg.Add("Another Butterfly?" + '\r' + 
						 "People here says that the" + '\r' + 
						 "huge wing can \"Heal\" any" + '\r' + 
			             "other worms.");
			m_dctMsg.Add("A Titan class worm carrying" + '\r' +
						 "a huu..uge hammer." + '\r' + 
						 "Looks like that hammer can" + '\r' + 
			             "\"Stun\" any nearby Towers.");
			m_dctMsg.Add("This jungle become scarier" + '\r' + 
						 "than ever. The spirit of the" + '\r' + 
			             "defeated worm is wandering." + '\r' +
			             "\"Lowering\" all Towers power.");
			
			// Sized from m_dctMsg, so there are 24 counters; AddEnemyDefeated and GetAwdInfo index
			// them by the ENEMY_TYPE constants.
			m_enyTotalList = new List<int>();
			for(int i = 0; i < m_dctMsg.Count; i++)
			{
				m_enyTotalList.Add(0);
			}
			
			// Every entry starts as false, which IsDctLock reads as unlocked.
			m_dctLockList = new List<bool>();
			for(int i = 0; i < m_dctName.Count; i++)
			{
				m_dctLockList.Add(false);
			}
		}
		
		/// <summary>
		/// Locks every award. Crystals already paid are not taken back here; ResetProfile sets the
		/// balance on its own.
		/// </summary>
		protected void ResetAward()
		{
			for(int i = 0; i < m_awdLockList.Count; i++)
			{
				m_awdLockList[i] = true;
			}
		}
		/// <summary>
		/// Does nothing if the award is already unlocked, so repeated threshold hits in the
		/// counting methods pay only once. Ids 0 to 13 pay 1000, ids 14 to 27 pay 2000 and ids 28
		/// and above pay 3000.
		/// </summary>
		protected void UnlockAward(int id)
		{
			if(m_awdLockList[id])
			{
				// The flag is cleared before AddCrystal runs, so the nested award checks in
				// AddCrystal and below cannot pay this award a second time.
				m_awdLockList[id] = false;
				
				if(id < 14)
				{
					AddCrystal(1000);
				}
				else if(id < 28)
				{
					AddCrystal(2000);
				}
				else
				{
					AddCrystal(3000);
				}
				
				// With 42 awards, more than 40 unlocked while award 41 is still locked means every
				// other award is unlocked. The nested call then pays 3000 and stops, because 41 is
				// no longer locked. For example, unlocking a last missing award 5 pays 1000 and
				// then 3000 more for award 41.
				if(m_awdLockList[41] &&	TotalUnlockedAward > m_awdLockList.Count - 2)
				{
					UnlockAward(41);
				}
			}
		}
		/// <summary>
		/// A negative value only lowers the balance. A positive value raises both the balance and
		/// the lifetime total, and award 39 unlocks once the total reaches 300000. Its 3000 payout
		/// comes back through this method, but 39 is already unlocked by then, so the nesting ends.
		/// </summary>
		public void AddCrystal(int value)
		{
			m_crystal += value;
			if(value > 0)
			{
				m_totalCrystal += value;
				if(m_awdLockList[39] && m_totalCrystal > 299999)
				{
					UnlockAward(39);
				}
			}
		}
		
		/// <summary>
		/// Builds the 42 award names and labels and locks every award. The labels are read here
		/// only as GetAwdInfo's fallback text.
		/// </summary>
		protected void InitAward()
		{
			m_awdName = new List<string>();
			m_awdName.Add("Builder Apprentice");
			m_awdName.Add("Constructor Apprentice");
			m_awdName.Add("The Survivor");
			m_awdName.Add("Worm Buster");
			m_awdName.Add("Scuter Buster");
			
			// 5
			m_awdName.Add("Umbrela Buster");
			m_awdName.Add("Knight Buster");
			m_awdName.Add("Glide Buster");
			m_awdName.Add("WarDrum Buster");
			m_awdName.Add("Landworm Buster");

			// 10
			m_awdName.Add("Tribe Leader Buster");
			m_awdName.Add("Medic Buster");
			m_awdName.Add("Stealth Buster");
			m_awdName.Add("Superworm Buster");
			m_awdName.Add("The Builder");

			// 15
			m_awdName.Add("The Constructor");
			m_awdName.Add("Racer Buster");
			m_awdName.Add("Raincoat Buster");
			m_awdName.Add("Arrow Master");
			m_awdName.Add("Cannon Master");
			
			// 20
			m_awdName.Add("Glue Master");
			m_awdName.Add("Fire Master");
			m_awdName.Add("Frost Master");
			m_awdName.Add("The Digger");
			m_awdName.Add("The Extractor");
			
			// 25
			m_awdName.Add("Gold Knight Buster");
			m_awdName.Add("FireWorks Buster");
			m_awdName.Add("Clone Buster");
			m_awdName.Add("Master Builder");
			m_awdName.Add("Master Constructor");

			// 30
			m_awdName.Add("Ice Worm Buster");
			m_awdName.Add("Skillful Builder");
			m_awdName.Add("Cyclops Buster");
			m_awdName.Add("Red Butterfly Buster");
			m_awdName.Add("Green Butterfly Buster");
			
			// 35
			m_awdName.Add("Hydra Buster");
			m_awdName.Add("Trojan Buster");
			m_awdName.Add("Anti Ghost");
			m_awdName.Add("The UnLocker");
			m_awdName.Add("Crystal Owner");
			
			// 40
			m_awdName.Add("Titan Buster");
			m_awdName.Add("Master Collector");
			
			m_awdInfo = new List<string>();
			m_awdInfo.Add("Builder Apprentice");
			m_awdInfo.Add("Constructor Apprentice");
			m_awdInfo.Add("The Survivor");
			m_awdInfo.Add("Worm Buster");
			m_awdInfo.Add("Scuter Buster");
			
			// 5
			m_awdInfo.Add("Umbrela Buster");
			m_awdInfo.Add("Knight Buster");
			m_awdInfo.Add("Glide Buster");
			m_awdInfo.Add("WarDrum Buster");
			m_awdInfo.Add("Landworm Buster");

			// 10
			m_awdInfo.Add("Tribe Leader Buster");
			m_awdInfo.Add("Medic Buster");
			m_awdInfo.Add("Stealth Buster");
			m_awdInfo.Add("Superworm Buster");
			m_awdInfo.Add("The Builder");

			// 15
			m_awdInfo.Add("The Constructor");
			m_awdInfo.Add("Racer Buster");
			m_awdInfo.Add("Raincoat Buster");
			m_awdInfo.Add("Arrow Master");
			m_awdInfo.Add("Cannon Master");
			
			// 20
			m_awdInfo.Add("Glue Master");
			m_awdInfo.Add("Fire Master");
			m_awdInfo.Add("Frost Master");
			m_awdInfo.Add("The Digger");
			m_awdInfo.Add("The Extractor");
			
			// 25
			m_awdInfo.Add("Gold Knight Buster");
			m_awdInfo.Add("FireWorks Buster");
			m_awdInfo.Add("Clone Buster");
			m_awdInfo.Add("Master Builder");
			m_awdInfo.Add("Master Constructor");

			// 30
			m_awdInfo.Add("Ice Worm Buster");
			m_awdInfo.Add("Skillful Builder");
			m_awdInfo.Add("Cyclops Buster");
			m_awdInfo.Add("Red Butterfly Buster");
			m_awdInfo.Add("Green Butterfly Buster");
			
			// 35
			m_awdInfo.Add("Hydra Buster");
			m_awdInfo.Add("Trojan Buster");
			m_awdInfo.Add("Anti Ghost");
			m_awdInfo.Add("Locked Slot");
			m_awdInfo.Add("Crystal");
			
			// 40
			m_awdInfo.Add("Titan Buster");
			m_awdInfo.Add("Castle");
			
			// Controlled by method base on lvl & class completed.
			m_awdLockList = new List<bool>();
			for(int i = 0; i < m_awdName.Count; i++)
			{
				m_awdLockList.Add(true);
			}
		}
		
		// In Editor
		protected void InitSlot()
		{
			// Builds the weapon availability flags, 21 entries with the first three true, then the
			// nine info strings that size the tower counters, and then the seven battle slots.
			m_wpnLockList = new List<bool>();
			m_wpnLockList.Add(true);
			m_wpnLockList.Add(true);
			m_wpnLockList.Add(true);
			m_wpnLockList.Add(false);
			m_wpnLockList.Add(false);
			
			// 5
			m_wpnLockList.Add(false);
			m_wpnLockList.Add(false);
			m_wpnLockList.Add(false);
			m_wpnLockList.Add(false);
			m_wpnLockList.Add(false);
			
			// 10
			m_wpnLockList.Add(false);
			m_wpnLockList.Add(false);
			m_wpnLockList.Add(false);
			m_wpnLockList.Add(false);
			m_wpnLockList.Add(false);
			
			// 15
			m_wpnLockList.Add(false);
			m_wpnLockList.Add(false);
			m_wpnLockList.Add(false);
			m_wpnLockList.Add(false);
			m_wpnLockList.Add(false);
			
			// 20
			m_wpnLockList.Add(false);
			
			// Nine entries, and this count alone sets the length of m_twrTotalList.
			m_wpnLockInfoList = new List<string>();
			m_wpnLockInfoList.Add("");
			m_wpnLockInfoList.Add("");
			m_wpnLockInfoList.Add("");
			m_wpnLockInfoList.Add("");
			m_wpnLockInfoList.Add("");
			
			// 5
			m_wpnLockInfoList.Add("");
			m_wpnLockInfoList.Add("");
			m_wpnLockInfoList.Add("");
			m_wpnLockInfoList.Add("");
			
			m_twrTotalList = new List<int>();
			// One build counter per info entry; AddTowerCreated indexes them by SLOT_TYPE value.
			for(int i = 0; i < m_wpnLockInfoList.Count; i++)
			{
				m_twrTotalList.Add(0);
			}
			
			m_slotList = new List<TowerSlot>();
			
			// There are always 7 slots. The starting layout places weapons 2 to 7 in slots 0 to 5
			// and locks slot 6. The first loop's SLOT_TYPE_EMPTY is overwritten right after.
			for(int i = 0; i < 7; i++)
			{
				m_slotList.Add(new TowerSlot());
			}
			
			for(int i = 0; i < 3; i++)
			{
				m_slotList[i].Value = Common.SLOT_TYPE_EMPTY;
			}
			
			m_slotList[0].Value = Common.SLOT_TYPE_ARROW;
			m_slotList[1].Value = Common.SLOT_TYPE_CANNON;
			m_slotList[2].Value = Common.SLOT_TYPE_GLUE;
			
			m_slotList[3].Value = Common.SLOT_TYPE_GOLD_MINE;
			m_slotList[4].Value = Common.SLOT_TYPE_ALCHEMIST;
			m_slotList[5].Value = Common.SLOT_TYPE_FIRE;
			
			m_slotList[6].Value = Common.SLOT_TYPE_LOCKED;
		}
		
		/// <summary>
		/// The first level is always open and every Survival level is open. Any other level is
		/// locked until the previous level in the current mode has a sub-level 2 score of at least
		/// 1; for example, lvl 3 checks m_lvlDataList[m_gameMode][2].GetScore(2).
		/// </summary>
		public bool IsLvlLock(int lvl)
		{
			if(lvl == 0) return false;
			// Survival
			if(m_gameMode == Common.GAME_MODE_SURVIVAL) return false;
			
			return m_lvlDataList[m_gameMode][lvl - 1].GetScore(2) < 1;
		}
		/// <summary>
		/// In Survival, every sub-level other than 0 reports 3. Sub-level 0 reports 3 unless its
		/// stored score is already 3 or more, in which case the stored value is returned, so a
		/// stored 1 shows as 3 and a stored 4 shows as 4. Other modes return the stored score
		/// unchanged.
		/// </summary>
		public int GetLevelScore(int lvl, int subLvl)
		{
			// Survival
			if(m_gameMode == Common.GAME_MODE_SURVIVAL)
			{
				if(subLvl != 0 || (subLvl == 0 && m_lvlDataList[m_gameMode][lvl].GetScore(subLvl) < 3))
				{
					return 3; // Gold Star
				}
			}
			return m_lvlDataList[m_gameMode][lvl].GetScore(subLvl);
		}
		
		/// <summary>
		/// Normal mode opens once the last Easy level, index m_lvlCount - 1, has a sub-level 2
		/// score above 0.
		/// </summary>
		public bool IsModeNormalUnlock()
		{
			// Easy
			return m_lvlDataList[Common.GAME_MODE_EASY][m_lvlCount - 1].GetScore(2) > 0;
		}
		/// <summary>
		/// Argument 0 always reads as unlocked; any other argument n reads award n - 1, so the
		/// argument is one above the award index.
		/// </summary>
		public bool IsAwdLock(int awd)
		{
			if(awd == 0) return false;
			
			return m_awdLockList[awd - 1];
		}
		/// <summary>
		/// Returns true while the entry is locked.
		/// </summary>
		public bool IsDctLock(int dct)
		{
			return m_dctLockList[dct];
		}
		public void UnlockDct(int idx)
		{
			m_dctLockList[idx] = false;
		}
		
		/// <summary>
		/// Negates the stored flag, because true in m_wpnLockList means available.
		/// </summary>
		public bool IsWpnLock(int idx)
		{
			return !m_wpnLockList[idx];
		}
		/// <summary>
		/// Setting true makes the weapon available; calling it again has no further effect.
		/// </summary>
		public void UnlockWpn(int idx)
		{
			m_wpnLockList[idx] = true;
		}
		
		/// <summary>
		/// True when any of the seven slots holds this value.
		/// </summary>
		public bool IsWpnUsed(int wpn)
		{
			for(int i = 0; i < m_slotList.Count; i++)
			{
				if(m_slotList[i].Value == wpn)
				{
					return true;
				}
			}
			return false;
		}
		
		// 0 = OK
		// 1 = Req
		// 2 = Cry
		// 3 = Max
		public byte IsUpgUpgradable(int id)
		{
			// The checks run in order: the level cap, then the price against the balance, then the
			// prerequisites. A capped skill therefore reports 3, and a skill the player cannot
			// afford reports 2 even when its prerequisites are unmet. Because a level above Count
			// - 2, which is 48, counts as max, skills without a lower cap stop at level 49.
			if(m_upgLevel[id] > m_upgCost[id].Count - 2)
			{
				return 3;
			}
			else if(m_upgCost[id][m_upgLevel[id]] > m_crystal)
			{
				return 2;
			}
			else
			{
				// Prerequisites for each skill; the builder and slot cases also set a lower cap
				// after their prerequisites pass.
				switch(id)
				{
				case Common.UPG_COST:
				case Common.UPG_STEAL_EXP:
					// Master Builder and Extra Experience need all three builder skills at level 4
					// or more.
					if(m_upgLevel[Common.UPG_ARROW_UPG] < 4 || m_upgLevel[Common.UPG_CANNON_UPG] < 4 || m_upgLevel[Common.UPG_GLUE_UPG] < 4)
					{
						return 1;
					}
					break;
				case Common.UPG_ARROW_UPG:
					// Arrow Builder needs both arrow skills at level 10 and caps at level 6, since
					// a level above 5 reports 3. The cannon and glue builders below follow the
					// same rule.
					if(m_upgLevel[Common.UPG_ARROW_PWR] < 10 || m_upgLevel[Common.UPG_ARROW_SPD] < 10)
					{
						return 1;
					}
					else if(m_upgLevel[Common.UPG_ARROW_UPG] > 5)
					{
						return 3;
					}
					break;
				case Common.UPG_CANNON_UPG:
					if(m_upgLevel[Common.UPG_CANNON_PWR] < 10 || m_upgLevel[Common.UPG_CANNON_RNG] < 10)
					{
						return 1;
					}
					else if(m_upgLevel[Common.UPG_CANNON_UPG] > 5)
					{
						return 3;
					}
					break;
				case Common.UPG_GLUE_UPG:
					if(m_upgLevel[Common.UPG_GLUE_PWR] < 10 || m_upgLevel[Common.UPG_GLUE_RNG] < 10)
					{
						return 1;
					}
					else if(m_upgLevel[Common.UPG_GLUE_UPG] > 5)
					{
						return 3;
					}
					break;
				case Common.UPG_SLOT:
					// Extra Slot needs both fire skills at level 5 and caps at level 4, which
					// gives 3 + 4 = 7 open slots, all seven that InitSlot creates.
					if(m_upgLevel[Common.UPG_FIRE_PWR] < 5 || m_upgLevel[Common.UPG_FIRE_RNG] < 5)
					{
						return 1;
					}
					else if(m_upgLevel[Common.UPG_SLOT] > 3)
					{
						return 3;
					}
					break;
				case Common.UPG_SHIELD:
					// Fortify needs both frost skills at level 5 and has no cap below 49.
					if(m_upgLevel[Common.UPG_FROZEN_PWR] < 5 || m_upgLevel[Common.UPG_FROZEN_RNG] < 5)
					{
						return 1;
					}
					break;
				case Common.UPG_COIN_START:
					// Golden Age needs the gold production skill at level 10; Abundance below has
					// the same rule with the mana production skill.
					if(m_upgLevel[Common.UPG_COIN_SPEED] < 10)
					{
						return 1;
					}
					break;
				case Common.UPG_MANA_START:
					if(m_upgLevel[Common.UPG_MANA_SPEED] < 10)
					{
						return 1;
					}
					break;
				case Common.UPG_STEAL_COIN:
					// Pilferer needs Extra Slot at level 2 and Golden Age at level 5; Mana Drain
					// below needs Fortify and Abundance at level 5.
					if(m_upgLevel[Common.UPG_SLOT] < 2 || m_upgLevel[Common.UPG_COIN_START] < 5)
					{
						return 1;
					}
					break;
				case Common.UPG_STEAL_MANA:
					if(m_upgLevel[Common.UPG_SHIELD] < 5 || m_upgLevel[Common.UPG_MANA_START] < 5)
					{
						return 1;
					}
					break;
				}
				
				// Skills with no case above have no prerequisite.
				return 0;
			}
		}
		/// <summary>
		/// Charges the price for the current level and then raises the level by one. It checks
		/// nothing itself: IsUpgUpgradable returning 0 is what guarantees the price is affordable
		/// and the level is below its cap.
		/// </summary>
		public void UpgradeSelectedUpg(int id)
		{
			m_crystal -= m_upgCost[id][m_upgLevel[id]];
			m_upgLevel[id] += 1;
			
			switch(id)
			{
			case Common.UPG_ARROW_UPG:
				// Every purchase unlocks the tier 2 tower again, and from level 4 on both tier 3
				// variants too. The first purchase opens ARROW_2 and the fourth opens 3a and 3b.
				if(m_upgLevel[id] > 3)
				{
					UnlockWpn(Common.SLOT_TYPE_ARROW_3a);
					UnlockWpn(Common.SLOT_TYPE_ARROW_3b);
				}
				UnlockWpn(Common.SLOT_TYPE_ARROW_2);
				break;
			case Common.UPG_CANNON_UPG:
				if(m_upgLevel[id] > 3)
				{
					UnlockWpn(Common.SLOT_TYPE_CANNON_3a);
					UnlockWpn(Common.SLOT_TYPE_CANNON_3b);
				}
				UnlockWpn(Common.SLOT_TYPE_CANNON_2);
				break;
			case Common.UPG_GLUE_UPG:
				if(m_upgLevel[id] > 3)
				{
					UnlockWpn(Common.SLOT_TYPE_GLUE_3a);
					UnlockWpn(Common.SLOT_TYPE_GLUE_3b);
				}
				UnlockWpn(Common.SLOT_TYPE_GLUE_2);
				break;
			case Common.UPG_SLOT:
				// Reaching level 4, the cap, unlocks award 38. The slots are not reopened here;
				// ResetSlot works out the open count from this level.
				if(m_upgLevel[id] > 3)
				{
					UnlockAward(38);
				}
				break;
			}
			
			// When all 23 skills have at least one level, award 31 unlocks.
			if(LeveledUpg >= m_upgLevel.Count)
			{
				UnlockAward(31);
			}
		}
		
		/// <summary>
		/// Toggles a weapon in the battle slots. If the weapon is placed, it is removed and the
		/// later weapons shift forward. The last open slot becomes empty (SLOT_TYPE_EMPTY), and a locked slot (SLOT_TYPE_LOCKED)
		/// stops the shift. If the weapon is not placed, it goes into the first empty slot. With no
		/// empty slot, nothing changes.
		/// </summary>
		public void FlopWpn(byte wpnId)
		{
			// Check if Been Used move all behind it forward
			for(int i = 0; i < m_slotList.Count; i++)
			{
				// Example: slots [A, B, C, EMPTY, EMPTY, LOCKED, LOCKED] with B toggled become [A,
				// C, EMPTY, EMPTY, EMPTY, LOCKED, LOCKED]. Each step copies the next slot forward,
				// and the slot just before the first locked one is set empty.
				if(m_slotList[i].Value == wpnId)
				{
					for(int o = i; o < m_slotList.Count; o++)
					{
						if(o < m_slotList.Count - 1)
						{
							if(m_slotList[o + 1].Value == Common.SLOT_TYPE_LOCKED)
							{
								m_slotList[o].Value = Common.SLOT_TYPE_EMPTY;
								return;
							}
							else
							{
								m_slotList[o].Value = m_slotList[o + 1].Value;
							}
						}
						else
						{
							// The seventh slot has no slot after it, so when all seven are open it
							// is set empty directly.
							m_slotList[o].Value = Common.SLOT_TYPE_EMPTY;
						}
					}
					return;
				}
			}
			
			// Check where to put it
			for(int i = 0; i < m_slotList.Count; i++)
			{
				// Locked slots are never EMPTY, so a new weapon only goes into an open slot.
				if(m_slotList[i].Value == Common.SLOT_TYPE_EMPTY)
				{
					m_slotList[i].Value = wpnId;
					return;
				}
			}
		}
		
		/// <summary>
		/// Checks every level and all three sub-levels of the current mode. Gold needs every score
		/// at 3 or more, silver 2 or more and bronze 1 or more.
		/// </summary>
		public void ProcessAreaClearAward()
		{
			bool isGoldClear = true;
			bool isSilverClear = true;
			bool isBronzeClear = true;
			for(int i = 0; i < m_lvlDataList[m_gameMode].Count; i++)
			{
				for(int o = 0; o < 3; o++)
				{
					if(isGoldClear && m_lvlDataList[m_gameMode][i].GetScore(o) < 3) isGoldClear = false;
					if(isSilverClear && m_lvlDataList[m_gameMode][i].GetScore(o) < 2) isSilverClear = false;
					if(m_lvlDataList[m_gameMode][i].GetScore(o) < 1) isBronzeClear = false;
				}
				
				// Once all three flags are false, no later level can change the result, so the
				// scan stops.
				if(!isGoldClear && !isSilverClear && !isBronzeClear)
				{
					break;
				}
			}
			
			switch(m_gameMode)
			{
			case Common.GAME_MODE_EASY: // Easy
				// The tiers nest, because a score of 3 also satisfies the lower thresholds. A
				// first full gold clear on Easy therefore pays 3000 + 2000 + 1000 from awards 28,
				// 14 and 0.
				if(isGoldClear) UnlockAward(28);
				if(isSilverClear) UnlockAward(14);
				if(isBronzeClear) UnlockAward(0);
				break;
			case Common.GAME_MODE_NORMAL: // Normal
				if(isGoldClear) UnlockAward(29);
				if(isSilverClear) UnlockAward(15);
				if(isBronzeClear) UnlockAward(1);
				break;
			case Common.GAME_MODE_SURVIVAL: // Survival
				// Survival ignores the star flags above; award 2 needs a stored sub-level 0 score
				// of 4 or more on every level.
				bool isSurvivalClear = true;
				for(int i = 0; i < m_lvlDataList[m_gameMode].Count; i++)
				{
					if(m_lvlDataList[m_gameMode][i].GetScore(0) < 4)
					{
						isSurvivalClear = false;
					}
				}
				if(isSurvivalClear) UnlockAward(2);
				break;
			}
		}
		
		/// <summary>
		/// The count goes up before the switch, so each threshold test includes this kill; award 3,
		/// for example, unlocks on the 1501st normal worm. Hydra, Clone and Ghost kills are counted
		/// but add no score, and kinds with no case are only counted.
		/// </summary>
		public void AddEnemyDefeated(byte idx)
		{
			m_enyTotalList[idx] += 1;
			switch(idx)
			{
			case Common.ENEMY_TYPE_NORMAL: // Worm
				m_scoreNow += 1;
				if(m_enyTotalList[idx] > 1500) UnlockAward(3);
				break;
			case Common.ENEMY_TYPE_SCUTER: // Scuter Worm
				m_scoreNow += 2;
				if(m_enyTotalList[idx] > 600) UnlockAward(4);
				break;
			case Common.ENEMY_TYPE_UMBRELLA: // Umbrella Worm
				m_scoreNow += 2;
				if(m_enyTotalList[idx] > 600) UnlockAward(5);
				break;
			case Common.ENEMY_TYPE_FLIER: // Gliding Worm
				m_scoreNow += 2;
				if(m_enyTotalList[idx] > 600) UnlockAward(7);
				break;
			case Common.ENEMY_TYPE_KNIGHT: // Knight Worm
				m_scoreNow += 3;
				if(m_enyTotalList[idx] > 600) UnlockAward(6);
				break;
			case Common.ENEMY_TYPE_RACER: // Racer
				m_scoreNow += 5;
				if(m_enyTotalList[idx] > 500) UnlockAward(16);
				break;
			case Common.ENEMY_TYPE_RAINCOAT: // Raincoat
				m_scoreNow += 4;
				if(m_enyTotalList[idx] > 500) UnlockAward(17);
				break;
			case Common.ENEMY_TYPE_FIREWORKS: // FireWorks
				m_scoreNow += 4;
				if(m_enyTotalList[idx] > 500) UnlockAward(26);
				break;
			case Common.ENEMY_TYPE_GOLD_KNIGHT: // Gold Knight
				m_scoreNow += 5;
				if(m_enyTotalList[idx] > 500) UnlockAward(25);
				break;
			case Common.ENEMY_TYPE_SPECIAL: // Superworm
				m_scoreNow += 3;
				if(m_enyTotalList[idx] > 500) UnlockAward(13);
				break;
			case Common.ENEMY_TYPE_DRUM: // WarDrum
				m_scoreNow += 4;
				if(m_enyTotalList[idx] > 500) UnlockAward(8);
				break;
			case Common.ENEMY_TYPE_MEDIC: // Medic
				m_scoreNow += 3;
				if(m_enyTotalList[idx] > 400) UnlockAward(11);
				break;
			case Common.ENEMY_TYPE_STEALTH: // Stealth Worm
				m_scoreNow += 4;
				if(m_enyTotalList[idx] > 400) UnlockAward(12);
				break;
			case Common.ENEMY_TYPE_ICE: // Ice Worm
				m_scoreNow += 6;
				if(m_enyTotalList[idx] > 200) UnlockAward(30);
				break;
			case Common.ENEMY_TYPE_TRIBE: // Tribe Leader
				m_scoreNow += 3;
				if(m_enyTotalList[idx] > 400) UnlockAward(10);
				break;
			case Common.ENEMY_TYPE_SMALL: // Landworm
				m_scoreNow += 1;
				if(m_enyTotalList[idx] > 2000) UnlockAward(9);
				break;
			case Common.ENEMY_TYPE_TROJAN: // Trojan Worm
				m_scoreNow += 7;
				if(m_enyTotalList[idx] > 100) UnlockAward(36);
				break;
			case Common.ENEMY_TYPE_BUTTERFLY1: // Red Butterfly
				m_scoreNow += 8;
				if(m_enyTotalList[idx] > 250) UnlockAward(33);
				break;
			case Common.ENEMY_TYPE_BUTTERFLY2: // Green Butterfly
				m_scoreNow += 8;
				if(m_enyTotalList[idx] > 250) UnlockAward(34);
				break;
			case Common.ENEMY_TYPE_CYCLOPS: // Cyclops
				m_scoreNow += 9;
				if(m_enyTotalList[idx] > 400) UnlockAward(32);
				break;
			case Common.ENEMY_TYPE_LARGE: // Titan
				m_scoreNow += 7;
				if(m_enyTotalList[idx] > 400) UnlockAward(40);
				break;
			case Common.ENEMY_TYPE_TWINHEAD: // Hydra
				if(m_enyTotalList[idx] > 200) UnlockAward(35);
				break;
			case Common.ENEMY_TYPE_CLONE: // Clone
				if(m_enyTotalList[idx] > 500) UnlockAward(27);
				break;
			case Common.ENEMY_TYPE_GHOST: // Ghost
				if(m_enyTotalList[idx] > 250) UnlockAward(37);
				break;
			}
		}
		/// <summary>
		/// Counts one build or use of a tower or emblem, and unlocks the matching award once the
		/// count passes the threshold in its case.
		/// </summary>
		public void AddTowerCreated(byte idx)
		{
			m_twrTotalList[idx] += 1;
			switch(idx)
			{
			case Common.SLOT_TYPE_ARROW: // Arrow Tower
				if(m_twrTotalList[idx] > 500) UnlockAward(18);
				break;
			case Common.SLOT_TYPE_CANNON: // Cannon Tower
				if(m_twrTotalList[idx] > 500) UnlockAward(19);
				break;
			case Common.SLOT_TYPE_GLUE: // Glue Tower
				if(m_twrTotalList[idx] > 500) UnlockAward(20);
				break;
			case Common.SLOT_TYPE_FIRE: // Fire Emblem
				if(m_twrTotalList[idx] > 1000) UnlockAward(21);
				break;
			case Common.SLOT_TYPE_FROST: // Frost Emblem
				if(m_twrTotalList[idx] > 1000) UnlockAward(22);
				break;
			case Common.SLOT_TYPE_GOLD_MINE: // Gold Mine
				if(m_twrTotalList[idx] > 200) UnlockAward(23);
				break;
			case Common.SLOT_TYPE_ALCHEMIST: // Alchemist
				if(m_twrTotalList[idx] > 200) UnlockAward(24);
				break;
			}
		}
		
		/// <summary>
		/// Number of skills with a level above 0, out of 23; award 31 and its progress text both
		/// use it.
		/// </summary>
		protected int LeveledUpg
		{
			get
			{
				int total = 0;
				for(int i = 0; i < m_upgLevel.Count; i++)
				{
					if(m_upgLevel[i] > 0) total++;
				}
				return total;
			}
		}
		
		/// <summary>
		/// Writing false wipes the profile through ResetProfile; writing true only sets the flag.
		/// </summary>
		public bool IsExist
		{
			get{return m_isExist;}
			set
			{
				m_isExist = value;
				if(!m_isExist)
				{
					ResetProfile();
				}
			}
		}
		/// <summary>
		/// A non-empty name marks the profile as existing without any reset; an empty name leaves
		/// the flag as it was.
		/// </summary>
		public string Name
		{
			get{return m_name;}
			set
			{
				m_name = value;
				if(m_name != "") m_isExist = true;
			}
		}
		
		/// <summary>
		/// The value is not checked, yet it serves as an index into m_lvlDataList.
		/// </summary>
		public byte GameMode
		{
			get{return m_gameMode;}
			set{m_gameMode = value;}
		}
		// For UI Count Update Duration
		public long Crystal
		{
			get{return m_crystal;}
			set{m_crystal = value;}
		}
		/// <summary>
		/// The setter writes the total directly and runs no award check.
		/// </summary>
		public long TotalCrystal
		{
			get{return m_totalCrystal;}
			set{m_totalCrystal = value;}
		}
		
		public int ShieldNow
		{
			get{return m_shieldNow;}
			set{m_shieldNow = value;}
		}
		public int ScoreNow
		{
			get{return m_scoreNow;}
			set{m_scoreNow = value;}
		}
		public int GoldNow
		{
			get{return m_goldNow;}
			set{m_goldNow = value;}
		}

		public int ManaMaxInGame
		{
			// Base 1000 plus 25 per Abundance level (UPG_MANA_START). Level 4 gives 1100.
			get{return m_manaMax + m_upgLevel[Common.UPG_MANA_START] * 25;}
		}
		public int ManaNow
		{
			get{return m_manaNow;}
			set{m_manaNow = value;}
		}
		
		/// <summary>
		/// The getter returns the live list. A replacement list must keep three mode lists with at
		/// least ten records each, because IsLvlLock, GetLevelScore and IsModeNormalUnlock index it
		/// that way.
		/// </summary>
		public List<List<LvlData>> MapDataList
		{
			get{return m_lvlDataList;}
			set{m_lvlDataList = value;}
		}
		
		public List<string> UpgName
		{
			get{return m_upgName;}
		}
		/// <summary>
		/// Builds each skill's description from its current level, written as "current -&gt; next".
		/// Master Builder at level 2, for example, shows "90% -&gt; 85%". An index without a case
		/// falls back to m_upgInfo[0].
		/// </summary>
		public string UpgInfo(int idx)
		{
			switch(idx)
			{
			case Common.UPG_ARROW_PWR:
				return "Increase the power of Arrow type" + '\r' +
					"Tower by 5% (" + m_upgLevel[Common.UPG_ARROW_PWR] * 5 + "% -> " + ((m_upgLevel[Common.UPG_ARROW_PWR] + 1) * 5) + "%)";
			case Common.UPG_ARROW_SPD:
				return "Increase the speed of Arrow type" + '\r' +
					"Tower by 5% (" + m_upgLevel[Common.UPG_ARROW_SPD] * 5 + "% -> " + ((m_upgLevel[Common.UPG_ARROW_SPD] + 1) * 5) + "%)";
			case Common.UPG_CANNON_PWR:
				return "Increase the power of Cannon type" + '\r' +
					"Tower by 5% (" + m_upgLevel[Common.UPG_CANNON_PWR] * 5 + "% -> " + ((m_upgLevel[Common.UPG_CANNON_PWR] + 1) * 5) + "%)";
			case Common.UPG_CANNON_RNG:
				return "Increase explosion range of Cannon" + '\r' +
					"type Tower by 5% (" + m_upgLevel[Common.UPG_CANNON_RNG] * 5 + "% -> " + ((m_upgLevel[Common.UPG_CANNON_RNG] + 1) * 5) + "%)";
			case Common.UPG_GLUE_PWR:
				return "Increase the power of Glue type" + '\r' +
					"Tower by 5% (" + m_upgLevel[Common.UPG_GLUE_PWR] * 5 + "% -> " + ((m_upgLevel[Common.UPG_GLUE_PWR] + 1) * 5) + "%)";
			case Common.UPG_GLUE_RNG:
				return "Make the Glue Tower stickiness effect" + '\r' +
					"last 5% longer (" + m_upgLevel[Common.UPG_GLUE_RNG] * 5 + "% -> " + ((m_upgLevel[Common.UPG_GLUE_RNG] + 1) * 5) + "%)";

			case Common.UPG_ARROW_UPG:
				// The builder text shows tower tiers as level + 3 to level + 4, so level 1 shows
				// "4 -> 5", and it switches to the max message at level 6, matching
				// IsUpgUpgradable's cap.
				if(m_upgLevel[Common.UPG_ARROW_UPG] < 6)
					return "Allow Arrow type Tower to be" + '\r' + 
                           "Upgraded to the next level (" + (m_upgLevel[Common.UPG_ARROW_UPG] + 3) + " -> " + (m_upgLevel[Common.UPG_ARROW_UPG] + 4) + ")" + '\r' + 
                           "req: Arrow Pwr 10 & To Arms 10";
				else
					return "Arrow type Tower upgrade now" + '\r' + 
                           "is already at maximum";
			case Common.UPG_CANNON_UPG:
				if(m_upgLevel[Common.UPG_CANNON_UPG] < 6)
					return "Allow Cannon type Tower to be" + '\r' + 
                           "Upgraded to the next level (" + (m_upgLevel[Common.UPG_CANNON_UPG] + 3) + " -> " + (m_upgLevel[Common.UPG_CANNON_UPG] + 4) + ")" + '\r' + 
                           "req: Cannon Pwr 10 & Crater 10";
				else
					return "Cannon type Tower upgrade now" + '\r' + 
                           "is already at maximum";
			case Common.UPG_GLUE_UPG:
				if(m_upgLevel[Common.UPG_GLUE_UPG] < 6)
					return "Allow Glue type Tower to be" + '\r' + 
                           "Upgraded to the next level (" + (m_upgLevel[Common.UPG_GLUE_UPG] + 3) + " -> " + (m_upgLevel[Common.UPG_GLUE_UPG] + 4) + ")" + '\r' + 
                           "req: Glue Pwr 10 & Delayer 10";
				else
					return "GLUE type Tower upgrade now" + '\r' + 
                           "is already at maximum";
			case Common.UPG_COST:
				return "All Tower cost and upgrades become" + '\r' + 
                       "cheaper by 5% (" + (100 - m_upgLevel[Common.UPG_COST] * 5) + "% -> " + (100 - (m_upgLevel[Common.UPG_COST] + 1) * 5) + "%)" + '\r' +
					"req: Arrow, Cannon, Glue Builder 4";
			case Common.UPG_STEAL_EXP:
				return "Gain Extra Exp in every attack" + '\r' + 
					"by 5% (" + m_upgLevel[Common.UPG_STEAL_EXP] * 5 + "% -> " + ((m_upgLevel[Common.UPG_STEAL_EXP] + 1) * 5) + "%)" + '\r' +
					"req: Arrow, Cannon, Glue Builder 4";
			
			case Common.UPG_FIRE_PWR:
				// Fire damage is shown as a base of 20 times (1 + 0.05 per level), cast to int;
				// the range text below uses a base of 75 the same way.
				return "Increase Fire Emblem damage" + '\r' + 
					"by 5% (" + (int)((m_upgLevel[Common.UPG_FIRE_PWR] * 0.05f + 1) * 20) + " -> " + (int)(((m_upgLevel[Common.UPG_FIRE_PWR] + 1) * 0.05f + 1) * 20f) +")";
			case Common.UPG_FIRE_RNG:
				return "Increase Fire Emblem area of" + '\r' + 
					"effect by 5% (" + (int)((m_upgLevel[Common.UPG_FIRE_RNG] * 0.05f + 1) * 75) + " -> " + (int)(((m_upgLevel[Common.UPG_FIRE_RNG] + 1) * 0.05f + 1) * 75f) + ")";
			case Common.UPG_COIN_SPEED:
				return "Speed Up Gold Mine production" + '\r' +
					"by 5% (" + m_upgLevel[Common.UPG_COIN_SPEED] * 5 + "% -> " + ((m_upgLevel[Common.UPG_COIN_SPEED] + 1) * 5) + "%)";
			case Common.UPG_MANA_SPEED:
				return "Speed Up Alchemist production" + '\r' +
					"by 5% (" + m_upgLevel[Common.UPG_MANA_SPEED] * 5 + "% -> " + ((m_upgLevel[Common.UPG_MANA_SPEED] + 1) * 5) + "%)";
			case Common.UPG_FROZEN_PWR:
				// Freeze time is shown with two decimals from a base of 5 seconds; level 0 shows
				// "5.00 sec -> 5.25 sec".
				return "Longer Frost Emblem freeze effect" + '\r' +
					"by 5% (" + ((m_upgLevel[Common.UPG_FROZEN_PWR] * 0.05f + 1) * 5).ToString("0.00") + " sec -> " + (((m_upgLevel[Common.UPG_FROZEN_PWR] + 1) * 0.05f + 1) * 5.0f).ToString("0.00") + " sec)";
			case Common.UPG_FROZEN_RNG:
				return "Increase Frost Emblem area of" + '\r' +
					"effect by 5% (" + (int)((m_upgLevel[Common.UPG_FROZEN_RNG] * 0.05f + 1) * 75) + " -> " + (int)(((m_upgLevel[Common.UPG_FROZEN_RNG] + 1) * 0.05f + 1) * 75f) +")";
			
			case Common.UPG_SLOT:
				// Below the cap of 4 levels the text shows open slots as level + 3; at the cap it
				// switches to the all-unlocked message.
				if(m_upgLevel[Common.UPG_SLOT] < 4)
					return "Gain more Slot to carry more Tower" + '\r' + 
						"into battle (" + (m_upgLevel[Common.UPG_SLOT] + 3) + " -> " + (m_upgLevel[Common.UPG_SLOT] + 4) + ")" + '\r' +
                        "req: Boom 5 & Wildfire 5";
				else
					return "All Slot is already unlocked";
			// Uses the same formula as RestartLevel, so Golden Age level 5 shows "450 -> 460".
			case Common.UPG_COIN_START:
				return "Bring more Gold into the battlefield" + '\r' + 
					"(" + (m_goldStart + m_upgLevel[Common.UPG_COIN_START] * 10) + " -> " + (m_goldStart + (m_upgLevel[Common.UPG_COIN_START] + 1) * 10) + ")" + '\r' +
					"req: Digger 10";
			// Uses the same formula as ManaMaxInGame, so level 4 shows "1100 -> 1125".
			case Common.UPG_MANA_START:
				return "Increase Mana Capacity" + '\r' + 
					"(" + (m_manaMax + m_upgLevel[Common.UPG_MANA_START] * 25) + " -> " + (m_manaMax + (m_upgLevel[Common.UPG_MANA_START] + 1) * 25) + ")" + '\r' +
					"req: Extract 10";
			case Common.UPG_SHIELD:
				// The shield figures add the level to a literal 3, which equals the m_shieldMax
				// value that RestartLevel uses.
				return "Increase Shield total (" + (m_upgLevel[Common.UPG_SHIELD] + 3) + " -> " + (m_upgLevel[Common.UPG_SHIELD] + 4) + ")" + '\r' +
					"req: Frost 5 & Blizzard 5";
			
			case Common.UPG_STEAL_COIN:
				return "Gain Extra Gold from each Worm" + '\r' +
					"defeated by 5% (" + m_upgLevel[Common.UPG_STEAL_COIN] * 5 + "% -> " + ((m_upgLevel[Common.UPG_STEAL_COIN] + 1) * 5) + "%)" + '\r' +
					"req: Extra Slot 2 & Golden Age 5";
			case Common.UPG_STEAL_MANA:
				return "Gain Extra Mana from each Worm" + '\r' +
					"defeated by 5% (" + m_upgLevel[Common.UPG_STEAL_MANA] * 5 + "% -> " + ((m_upgLevel[Common.UPG_STEAL_MANA] + 1) * 5) + "%)" + '\r' +
					"req: Abundance 5 & Fortify 5";
			}
			// Any index without a case returns the first info string.
			return m_upgInfo[0];
		}
		public List<List<int>> UpgCost
		{
			get{return m_upgCost;}
		}
		
		public List<int> UpgLevel
		{
			get{return m_upgLevel;}
		}
		
		public List<string> DctName
		{
			get{return m_dctName;}
		}
		public List<string> DctInfo
		{
			get{return m_dctInfo;}
		}
		public List<string> DctMsg
		{
			get{return m_dctMsg;}
		}
		
		public List<string> AwdName
		{
			get{return m_awdName;}
		}
		/// <summary>
		/// Returns each award's requirement along with live progress taken from the enemy, tower,
		/// skill and crystal counters. The case numbers match the ids passed to UnlockAward, and
		/// any other index falls back to m_awdInfo[0].
		/// </summary>
		public string GetAwdInfo(int idx)
		{
			switch(idx)
			{
			case 0:
				return "Clear all Level in Easy Mode with at least" + '\r' +
					"Bronze Star";
			case 1:
				return "Clear all Level in Normal Mode with at least" + '\r' +
					"Bronze Star";
			case 2:
				return "Play all level in Survival Mode";
			
			case 3:
				return "Defeat at least 1500 Normal Worm" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_NORMAL] + " of 1500)";
			case 4:
				return "Defeat at least 600 Scuter Worm" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_SCUTER] + " of 600)";
			case 5:
				return "Defeat at least 600 Umbrela Worm" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_UMBRELLA] + " of 600)";
			case 6:
				return "Defeat at least 600 Knight Worm" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_KNIGHT] + " of 600)";
			case 7:
				return "Defeat at least 600 Gliding Worm" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_FLIER] + " of 600)";
			case 8:
				return "Defeat at least 500 WarDrum" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_DRUM] + " of 500)";
			case 9:
				return "Defeat at least 2000 Landworm" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_SMALL] + " of 2000)";
			case 10:
				return "Defeat at least 400 Tribe Leader" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_TRIBE] + " of 400)";
			case 11:
				return "Defeat at least 400 Medic" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_MEDIC] + " of 400)";
			case 12:
				return "Defeat at least 400 Stealth" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_STEALTH] + " of 400)";
			case 13:
				return "Defeat at least 500 Superworm" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_SPECIAL] + " of 500)";
			case 14:
				return "Clear all Level in Easy Mode with at least" + '\r' +
					"Silver Star";
			case 15:
				return "Clear all Level in Normal Mode with at least" + '\r' +
					"Silver Star";
			case 16:
				return "Defeat at least 500 Racer Worm" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_RACER] + " of 500)";
			case 17:
				return "Defeat at least 500 Raincoat Worm" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_RAINCOAT] + " of 500)";
			
			case 18:
				return "Build Arrow Tower at least 700 times" + '\r' +
					"(" + m_twrTotalList[Common.SLOT_TYPE_ARROW] + " of 700)";
			case 19:
				return "Build Cannon Tower at least 700 times" + '\r' +
					"(" + m_twrTotalList[Common.SLOT_TYPE_CANNON] + " of 700)";
			case 20:
				return "Build Glue Tower at least 700 times" + '\r' +
					"(" + m_twrTotalList[Common.SLOT_TYPE_GLUE] + " of 700)";
			case 21:
				return "Use Fire Emblem at least 1000 times" + '\r' +
					"(" + m_twrTotalList[Common.SLOT_TYPE_FIRE] + " of 1000)";
			case 22:
				return "Use Frost Emblem at least 1000 times" + '\r' +
					"(" + m_twrTotalList[Common.SLOT_TYPE_FROST] + " of 1000)";
			case 23:
				return "Build Gold Mine at least 200 times" + '\r' +
					"(" + m_twrTotalList[Common.SLOT_TYPE_GOLD_MINE] + " of 200)";
			case 24:
				return "Build Alchemist at least 200 times" + '\r' +
					"(" + m_twrTotalList[Common.SLOT_TYPE_ALCHEMIST] + " of 200)";
			
			case 25:
				return "Defeat at least 500 Gold Knight Worm" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_GOLD_KNIGHT] + " of 500)";
			case 26:
				return "Defeat at least 500 FireWorks" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_FIREWORKS] + " of 500)";
			case 27:
				return "Defeat at least 500 Clone Worm" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_CLONE] + " of 500)";
			
			case 28:
				return "Clear all Level in Easy Mode with at least" + '\r' +
					"Golden Star";
			case 29:
				return "Clear all Level in Normal Mode with at least" + '\r' +
					"Golden Star";
			case 30:
				return "Defeat at least 200 Ice Worm" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_ICE] + " of 200)";
			case 31:
				// Progress is the number of skills with a level above 0, out of all 23 skills.
				return "Master all type of Skill in Upgrade Menu" + '\r' +
					"at least level 1" + '\r' + 
					"(" + LeveledUpg + " of " + m_upgLevel.Count + ")"; 
			case 32:
				return "Defeat at least 400 Cyclops" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_CYCLOPS] + " of 400)";
			case 33:
				return "Defeat at least 250 Red Butterfly" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_BUTTERFLY1] + " of 250)";
			case 34:
				return "Defeat at least 250 Green Butterfly" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_BUTTERFLY2] + " of 250)";
			case 35:
				return "Defeat at least 200 Hydra" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_TWINHEAD] + " of 200)";
			case 36:
				return "Defeat at least 100 Trojan" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_TROJAN] + " of 100)";
			case 37:
				return "Encounter at least 250 Ghost" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_GHOST] + " of 250)";
			
			case 38:
				// Open slots are the Extra Slot level plus 3, out of the seven slots.
				return "Unlock all Slot" + '\r' +
					"(" + (m_upgLevel[Common.UPG_SLOT] + 3) + " of 7)";
			case 39:
				return "Collect 300000 Crystal in total" + '\r' +
					"(" + m_totalCrystal + " of 300000)";
			case 40:
				return "Defeat at least 400 Titan" + '\r' +
					"(" + m_enyTotalList[Common.ENEMY_TYPE_LARGE] + " of 400)";
			case 41:
				// The count comes from TotalUnlockedAward, which includes every unlocked award.
				return "Collect all other Awards" + '\r' +
					"(" + TotalUnlockedAward + " of 41)"; 
			}
			return m_awdInfo[0];
		}
		/// <summary>
		/// Returns an empty string while the award is locked; otherwise it returns text using the
		/// same 1000, 2000 or 3000 tiers that UnlockAward pays.
		/// </summary>
		public string GetAwdClear(int idx)
		{
			if(m_awdLockList[idx]) return "";
			
			if(idx < 14)
			{
				return "-Cleared-     (1000 crystal added)";
			}
			else if(idx < 28)
			{
				return "-Cleared-     (2000 crystal added)";
			}
			else
			{
				return "-Cleared-     (3000 crystal added)";
			}
		}
		
		/// <summary>
		/// Counts the awards whose lock flag is false; award 41's check in UnlockAward depends on
		/// this count.
		/// </summary>
		protected int TotalUnlockedAward
		{
			get
			{
				int total = 0;
				for(int i = 0; i < m_awdLockList.Count; i++)
				{
					if(!m_awdLockList[i]) total++;
				}
				return total;
			}
		}
		
		/// <summary>
		/// These getters return the live lists, so a caller that changes an entry changes the
		/// profile directly.
		/// </summary>
		public List<bool> WpnLockList
		{
			get{return m_wpnLockList;}
		}
		public List<bool> DctLockList
		{
			get{return m_dctLockList;}
		}
		public List<bool> AwdLockList
		{
			get{return m_awdLockList;}
		}
		
		public List<TowerSlot> SlotList
		{
			get{return m_slotList;}
		}
		
		public List<int> EnyTotalList
		{
			get{return m_enyTotalList;}
		}
		public List<int> TwrTotalList
		{
			get{return m_twrTotalList;}
		}
		
		/// <summary>
		/// Base shield only; the in-match value also adds the Fortify level.
		/// </summary>
		public int ShieldMax
		{
			get{return m_shieldMax;}
		}
		/// <summary>
		/// Cleared to 0 by ResetProfile; nothing else in this class changes it.
		/// </summary>
		public byte TutorLvl
		{
			get{return m_tutorLvl;}
			set{m_tutorLvl = value;}
		}

	}
}
