using System;
using System.Collections.Generic;

namespace WormTD {
	public class Profile {
		
		public byte AddUserNameFailCode { get; set; }
		
		//Profile Container
		protected int m_version;
		protected string m_userName;
		protected List<SubProfile> m_subProfileList;
		//05. active profile, not saved
		protected byte m_idx;
		protected ParserScriptText	m_parserScriptText;
		protected ParserScriptButton m_parserScriptButton;
		
		//06. index of selected level, not saved
		protected int m_lvlSelect;
		//07. index of selected subLevel, not saved
		protected int m_subLvlSelect;
		
		//09. index of selected upgrade, not saved
		protected int m_upgSelect;
		
		public byte UpgIdx { get; set; }
		public int UpgPrice { get; set; }
		public float UpgPwr0 { get; set; }
		public float UpgPwr1 { get; set; }
		public float UpgArea0 { get; set; }
		public float UpgArea1 { get; set; }
		public string UpgAbty { get; set; }
		//10. index of selected defence, not saved
		protected int m_dctSelect;
		//11. index of selected award, not saved
		protected int m_awdSelect;
		//12. game speed switch, not saved
		protected byte m_gameSpeed;
		//13
		protected byte m_canNextWave;
		//14
		protected byte m_canNextWaveUmbrella;
		//15
		protected byte m_canNextWaveKnight;
		//16
		protected byte m_canNextWaveWing;
		//17
		protected byte m_newEnemyIdx;
		//18
		protected byte m_newTowerIdx;
		//19
		protected byte m_upgFailState;
		//20
		protected int m_sellPrice;
		
		//21 name of newly created user
		protected string m_editText;
		//22
		protected bool m_isEditTextCursor;
		//23
		protected float m_editTextCursorTime;
		//26
		protected int m_slotSelect;
		//26
		protected int m_slotSelectIdx;
		//27
		protected List<int> m_twrIdxList;
		protected List<bTower> m_twrDataList;
		protected List<bEmblem> m_embDataList;
		
		protected List<List<List<List<int>>>> m_crystalGained;
		
		protected MainActivity m_mainActivity;
		
		public bool isKeyCap { get; set; }
		public bool isKeySyb { get; set; }
		
		//constructor
		public Profile(MainActivity mainActivity) {
			//sign
			m_mainActivity = mainActivity;
			
			m_subProfileList = new List<SubProfile>();
			
			//init default data
			InitData();
			
			//init script parser
			m_parserScriptText = new ParserScriptText(this);
			
			m_parserScriptButton = new ParserScriptButton(this);
		}
		
		//initialize default data
		public void InitData() {
			
			m_userName = "";
			m_editText = "";
			AddUserNameFailCode = 0;
			m_isEditTextCursor = true;
			m_editTextCursorTime = 0.0f;
			isKeyCap = false;
			isKeySyb = false;
			
			m_version = 0;
			//init selected profile
			m_idx = 0;
			
			m_newEnemyIdx = 0;
			m_newTowerIdx = 0;
			m_upgFailState = 0;
			
			//default play value
			ChangeProfileDataReset();
			
			//initialize default emblem data
			InitEmblemData();
			
			//save game object
			m_twrIdxList = new List<int>();
			// 100 tower positions, all starting at SLOT_TYPE_EMPTY, which SellTower and RestartLevel also
			// use for an empty position.
			for (int i = 0; i < 100; i++) {
				m_twrIdxList.Add(Common.SLOT_TYPE_EMPTY);
			}
			
			//Profile 1 Data
			SubProfile profileSet = new SubProfile();
			profileSet.Name = "ARCADIA";
			profileSet.Crystal = 1000;
			// Slot 0 starts with preset scores on the first level of GAME_MODE_EASY.
			profileSet.MapDataList[Common.GAME_MODE_EASY][0].SetScore(0, 2);
			profileSet.MapDataList[Common.GAME_MODE_EASY][0].SetScore(1, 3);
			profileSet.MapDataList[Common.GAME_MODE_EASY][0].SetScore(2, 1);
			m_subProfileList.Add(profileSet);
			
			//Profile 2 Data
			profileSet = new SubProfile();
			profileSet.Name = "Test";
			m_subProfileList.Add(profileSet);
			
			//Profile 3 Data
			profileSet = new SubProfile();
			m_subProfileList.Add(profileSet);
			
			// Must come after the slots are added, because the table size is read from slot 0.
			InitCrystalGainedData();
			
			// Must run after m_twrIdxList and m_subProfileList are filled, because it resets both.
			RestartLevel();
		}
		
		protected void InitCrystalGainedData() {
			
			// Indexed as [mode][level][subLevel][stars-1], with 3 modes, 3 sub-levels and 3 star
			// tiers.
			m_crystalGained = new List<List<List<List<int>>>>();
			
			int crystal;
			
			//mode
			for (int i = 0; i < 3; i++) {
				m_crystalGained.Add(new List<List<List<int>>>());
				
				//level
				for (int j = 0; j < m_subProfileList[0].MapDataList[0].Count; j++) {
					m_crystalGained[i].Add(new List<List<int>>());
					
					//subLevel
					for (int k = 0; k < 3; k++) {
						
						//1 star
						if (i == Common.GAME_MODE_NORMAL) crystal = 1000 + 350*j; //normal
						else crystal = 500 + 250*j; //others
						m_crystalGained[i][j].Add(new List<int>());
						m_crystalGained[i][j][k].Add(crystal);
						
						//2 star
						m_crystalGained[i][j][k].Add((int)(crystal*1.5f));
						
						//3 star
						m_crystalGained[i][j][k].Add(crystal*2);
					}
				}
			}
		}
		
		public void ResetSlot() {
			if (m_subProfileList[m_idx] != null) {
				m_subProfileList[m_idx].ResetSlot();
			}
		}
		
		//restart level
		public void RestartLevel() {
			m_gameSpeed = 0;
			m_sellPrice = 0;
			
			for (int i = 0; i < m_twrIdxList.Count; i++) {
				m_twrIdxList[i] = Common.SLOT_TYPE_EMPTY;
			}
			
			//empty all defences
			if (m_subProfileList[m_idx] != null) {
				m_subProfileList[m_idx].RestartLevel();
			}
		}
		
		//initialize default emblem data
		protected void InitEmblemData() {
			
			m_embDataList = new List<bEmblem>();
			m_embDataList.Add(new bEmblem(Common.SLOT_TYPE_FIRE));
			m_embDataList[0].CostList.Add(100);
			m_embDataList[0].PowerList.Add(20);
			m_embDataList[0].AreaList.Add(75);
			
			m_embDataList.Add(new bEmblem(Common.SLOT_TYPE_FROST));
			m_embDataList[1].CostList.Add(100);
			m_embDataList[1].PowerList.Add(5);
			m_embDataList[1].AreaList.Add(75);
		}
		
		//reset data when changed in article gui
		protected void ChangeProfileDataReset() {
			//06
			m_lvlSelect = 0;
			//07
			m_subLvlSelect = 0;
			//09
			m_upgSelect = 0;
			//10
			m_dctSelect = -1;
			//11
			m_awdSelect = 0;
			m_slotSelect = 0;
			m_slotSelectIdx = 0;
		}
		
		public void BuyProduct(int idx) {
			m_mainActivity.BuyProduct(idx);
		}
		
		//delete profile
		public void DeleteProfile(int id) {
			// A positive id is 1-based and selects that slot. Zero or less selects the active
			// slot. Most accessors below follow the same rule.
			if (id > 0) {
				// An id past the slot count is ignored silently; the accessors below do not check
				// the bound.
				if (m_subProfileList.Count > id-1) {
					// The slot is only flagged as deleted, and its data stays in the list.
					m_subProfileList[id-1].IsExist = false;
					
					m_mainActivity.UpdateData(m_subProfileList[id-1], id-1);
				}
			} else {
				if (m_subProfileList.Count > m_idx) {
					m_subProfileList[m_idx].IsExist = false;
					m_mainActivity.UpdateData(m_subProfileList[m_idx], m_idx);
				}
			}
		}
		
		//check if profile is exist
		public bool IsExist(byte id) {
			if (id > 0) {
				return m_subProfileList[id-1].IsExist;
			} else {
				return m_subProfileList[m_idx].IsExist;
			}
		}
		
		//set to true / make exist
		public void ActivateSelectedSubProfile() {
			if (m_subProfileList[m_idx].IsExist == false) {
				m_subProfileList[m_idx].IsExist = true;
			}
		}
		
		//IS MODE NORMAL UNLOCK
		public bool IsModeNormalUnlock(byte id) {
			if (id > 0) {
				return m_subProfileList[id-1].IsModeNormalUnlock();
			} else {
				return m_subProfileList[m_idx].IsModeNormalUnlock();
			}
		}
		
		//IS VILLAGE LOCK
		public bool IsLvlLock(int lvl, byte id) {
			if (id > 0) {
				return m_subProfileList[id-1].IsLvlLock(lvl);
			} else {
				return m_subProfileList[m_idx].IsLvlLock(lvl);
			}
		}
		
		//GET VILLAGE SCORE
		public int GetLvlScore(int lvl, byte subLvl, byte id) {
			if (id > 0) {
				return m_subProfileList[id-1].GetLevelScore(lvl, subLvl);
			} else {
				return m_subProfileList[m_idx].GetLevelScore(lvl, subLvl);
			}
		}
		
		//GET VILLAGE SCORE
		public int GetSubLvlScore(byte subLvl, byte id) {
			if (id > 0) {
				return m_subProfileList[id-1].GetLevelScore(m_lvlSelect, subLvl);
			} else {
				return m_subProfileList[m_idx].GetLevelScore(m_lvlSelect, subLvl);
			}
		}
		
		public bool IsAwdLock(int awd, byte id) {
			if (id > 0) {
				return m_subProfileList[id-1].IsAwdLock(awd);
			} else {
				return m_subProfileList[m_idx].IsAwdLock(awd);
			}
		}
		
		public bool IsAwdLockSelect(byte id) {
			// IsAwdLock counts awards from 1, as AwdSelect does.
			if (id > 0) {
				return m_subProfileList[id-1].IsAwdLock(AwdSelect);
			} else {
				return m_subProfileList[m_idx].IsAwdLock(AwdSelect);
			}
		}
		
		//get dct lock state
		public bool IsDctLock(int dct, byte id) {
			if (id > 0) {
				return m_subProfileList[id-1].IsDctLock(dct);
			} else {
				return m_subProfileList[m_idx].IsDctLock(dct);
			}
		}
		
		//get weapon lock state
		public bool IsWpnLock(int wpn) {
			return !m_subProfileList[m_idx].WpnLockList[wpn];
		}
		
		//check if weapon has been used in battle before
		public bool IsWpnUsed(int wpn) {
			return m_subProfileList[m_idx].IsWpnUsed(wpn);
		}
		
		//flop weapon up/down
		public void FlopWpn(byte wpnId) {
			m_subProfileList[m_idx].FlopWpn(wpnId);
		}
		
		//get selected profile user name
		public string GetName(int id) {
			if (id > 0) {
				return m_subProfileList[id-1].Name;
			} else {
				return m_subProfileList[m_idx].Name;
			}
		}
		
		//change selected profile user name
		//return false if name is currently used by other sub profile
		public bool SetName(int id, string name) {
			//not checking self, adjust id
			if (id > 0) id--;
			else id = m_idx;
			
			//check if name is currently used
			for (int i = 0; i < m_subProfileList.Count; i++) {
				if (i != id) {
					// An empty name never counts as taken, so several slots may be blank at once.
					if (m_subProfileList[i].Name == name && name != "") {
						return false;
					}
				}
			}
			
			m_subProfileList[id].Name = name;
			
			// Persisted only when the rename succeeds.
			m_mainActivity.UpdateData(m_subProfileList[id], id);
			
			return true;
		}
		
		//get crystal number
		public string GetCrystal(int id) {
			if (id > 0) {
				return m_subProfileList[id-1].Crystal.ToString();
			} else {
				return m_subProfileList[m_idx].Crystal.ToString();
			}
		}
		
		//get total crystal number
		public string GetCrystalTotal(int id) {
			if (id > 0) {
				return m_subProfileList[id-1].TotalCrystal.ToString();
			} else {
				return m_subProfileList[m_idx].TotalCrystal.ToString();
			}
		}
		
		//get name of selected upgrade state
		public string GetUpgNameSelect() {
			//selected upg initialized
			if (m_upgSelect < 0) {
				return "";
			} else {
				return m_subProfileList[m_idx].UpgName[m_upgSelect];
			}
		}
		
		//get information string of selected upgrade state
		public string GetUpgInfoSelect() {
			return m_subProfileList[m_idx].UpgInfo(m_upgSelect);
		}
		
		//get cost of selected upgrade state
		public int GetUpgCostSelect() {
			return m_subProfileList[m_idx].UpgCost[m_upgSelect][GetUpgLevelSelect()];
		}
		
		//get level of selected upgrade state
		public int GetUpgLevelSelect() {
			return GetUpgLevel(m_upgSelect);
		}
		
		//get level of input upgrade state
		public int GetUpgLevel(int id) {
			return m_subProfileList[m_idx].UpgLevel[id];
		}
		
		//check if upgrade is currently unable to be upgraded
		public byte IsUpgSelectUpgradable(byte id) {
			if (id > 0) {
				m_upgFailState = m_subProfileList[id-1].IsUpgUpgradable(m_upgSelect);
			} else {
				m_upgFailState = m_subProfileList[m_idx].IsUpgUpgradable(m_upgSelect);
			}
			
			return m_upgFailState;
		}
		
		//upgrade selected upgrade state
		public void UpgradeSelectedUpg() {
			m_subProfileList[m_idx].UpgradeSelectedUpg(m_upgSelect);
			
			m_mainActivity.UpdateData(m_subProfileList[m_idx], m_idx);
		}
		
		//get name of selected dct state
		public string GetDctNameSelect() {
			//selected dct initialized
			if (m_dctSelect < 0) {
				return "";
			} else {
				return m_subProfileList[m_idx].DctName[m_dctSelect];
			}
		}
		
		//get information string of selected dct state
		public string GetDctInfoSelect() {
			//selected dct initialized
			if (m_dctSelect < 0) {
				return "";
			} else {
				return m_subProfileList[m_idx].DctInfo[m_dctSelect];
			}
		}
		
		//get name of selected award data
		public string GetAwdNameSelect() {
			return m_subProfileList[m_idx].AwdName[m_awdSelect];
		}
		
		//get info of selected award data
		public string GetAwdInfoSelect() {
			return m_subProfileList[m_idx].GetAwdInfo(m_awdSelect);
		}
		
		//get clear reward of selected award data
		public string GetAwdClearSelect() {
			return m_subProfileList[m_idx].GetAwdClear(m_awdSelect);
		}
		
		//get name of award data
		public string GetAwdName(int id) {
			if (id < 0) {
				return "";
			} else {
				return m_subProfileList[m_idx].AwdName[id];
			}
		}
		
		public byte GetSlotVal(int slotIdx, int id) {
			if (id > 0) {
				return m_subProfileList[id-1].SlotList[slotIdx].Value;
			} else {
				return m_subProfileList[m_idx].SlotList[slotIdx].Value;
			}
		}
		
		//get shield number
		public int GetShieldNow(int id) {
			if (id > 0) {
				return m_subProfileList[id-1].ShieldNow;
			} else {
				return m_subProfileList[m_idx].ShieldNow;
			}
		}
		
		//add shield number
		public void AddShieldNow(int id, int val) {
			if (id > 0) {
				m_subProfileList[id-1].ShieldNow += val;
			} else {
				m_subProfileList[m_idx].ShieldNow += val;
			}
		}
		
		//get score number
		public int GetScoreNow(int id) {
			if (id > 0) {
				return m_subProfileList[id-1].ScoreNow;
			} else {
				return m_subProfileList[m_idx].ScoreNow;
			}
		}
		
		//get gold number
		public int GetGoldNow(int id) {
			if (id > 0) {
				return m_subProfileList[id-1].GoldNow;
			} else {
				return m_subProfileList[m_idx].GoldNow;
			}
		}
		
		//add gold number
		public void AddGoldNow(int value) {
			m_subProfileList[m_idx].GoldNow += value;
		}
		
		//get mana number
		public int GetManaNow(int id) {
			if (id > 0) {
				return m_subProfileList[id-1].ManaNow;
			} else {
				return m_subProfileList[m_idx].ManaNow;
			}
		}
		
		//add mana number
		public void AddManaNow(int value) {
			// Mana is capped at ManaMaxInGame. A negative value is added without a lower bound.
			if (m_subProfileList[m_idx].ManaNow+value > m_subProfileList[m_idx].ManaMaxInGame) {
				m_subProfileList[m_idx].ManaNow = m_subProfileList[m_idx].ManaMaxInGame;
				return;
			}
			
				m_subProfileList[m_idx].ManaNow += value;
		}
		
		//get maximum mana number
		public int GetManaMax(int id) {
			if (id > 0) {
				return m_subProfileList[id-1].ManaMaxInGame;
			} else {
				return m_subProfileList[m_idx].ManaMaxInGame;
			}
		}
		
		//GET TOWER IDX VALUE
		public int GetTowerType(int idx) {
			// An out-of-range index reads as SLOT_TYPE_EMPTY, the empty-position value, and does not throw.
			if (idx < m_twrIdxList.Count) {
				return m_twrIdxList[idx];
			}
			return Common.SLOT_TYPE_EMPTY;
		}
		
		//SET TOWER IDX VALUE
		public void SetTowerType(int idx, int type) {
			// An out-of-range index is ignored.
			if (idx < m_twrIdxList.Count) {
				m_twrIdxList[idx] = type;
			}
		}
		
		//calculate how many star you got in this level by shield data
		public byte GetLevelStar() {
			int shieldCurr = GetShieldNow(0);
			// The star threshold includes extra shield gained from upgrade UPG_SHIELD, so buying that
			// upgrade raises the bar for 3 stars.
			int shieldMax = m_subProfileList[m_idx].ShieldMax+m_subProfileList[m_idx].UpgLevel[Common.UPG_SHIELD]; // base + extra gained from upgrage
			// With shieldMax 10: 10 or more gives 3 stars, 5 to 9 gives 2, 1 to 4 gives 1, and 0
			// gives none. Integer division rounds the half down.
			if (shieldCurr >= shieldMax) {
				return 3;
			} else if (shieldCurr >= (shieldMax/2)) {
				return 2;
			} else if (shieldCurr > 0) {
				return 1;
			}
			return 0;
		}
		
		//use emblem
		public void UseEmblem(byte idx) {
			m_subProfileList[m_idx].AddTowerCreated(idx);
		}
		
		//create new tower
		public void CreateTower(byte slotType, int twrIdx) {
			// Only a known tower id charges gold. Gold is spent even when twrIdx is outside the
			// list and the position is not recorded.
			for (int i = 0; i < m_twrDataList.Count; i++) {
				if (m_twrDataList[i].Id == slotType) {
					
					// Gold is not checked here and may go negative; the caller must check
					// affordability.
					m_subProfileList[m_idx].GoldNow -= m_twrDataList[i].Cost;
					m_subProfileList[m_idx].AddTowerCreated(slotType);
					
					if (twrIdx >= m_twrIdxList.Count) {
						break;
					}
					m_twrIdxList[twrIdx] = slotType;
					
					break;
				}
			}
		}
		
		//sell tower
		public void SellTower(int twrIdx) {
			if (twrIdx < m_twrIdxList.Count) {
				m_twrIdxList[twrIdx] = Common.SLOT_TYPE_EMPTY;
			}
		}
		
		public string GetTowerCost(int slotIdx) {
			for (int i = 0; i < m_twrDataList.Count; i++) {
				if (m_twrDataList[i].Id == m_subProfileList[m_idx].SlotList[slotIdx].Value) {
					return m_twrDataList[i].Cost.ToString();
				}
			}
			return "";
		}
		
		public string GetEmblemCost(int slotIdx) {
			for (int i = 0; i < m_embDataList.Count; i++) {
				if (m_embDataList[i].Id == m_subProfileList[m_idx].SlotList[slotIdx].Value) {
					return m_embDataList[i].Cost.ToString();
				}
			}
			return "";
		}
		
		public bEmblem GetEmblem(int slotVal) {
			for (int i = 0; i < m_embDataList.Count; i++) {
				if (m_embDataList[i].Id == slotVal) {
					return m_embDataList[i];
				}
			}
			// Null means the value is not a known emblem id (7 or 8 here).
			return null;
		}
		
		public int GetCrystalGained() {
			//determine gained crystal
			int star = GetLevelStar();
			int crystal;
			
			//star 1 - 3
			if (star > 0) {
				// Star counts 1 to 3 map to reward indices 0 to 2, so star-1 picks the entry; 0
				// stars is handled separately below.
				crystal = m_crystalGained[GameMode][m_lvlSelect][m_subLvlSelect][star-1];
			} 
			//star 0
			else {
				// With no star the player still gets 30% of the 1-star reward, e.g. 500*0.3 = 150
				// for level 0 in Easy or Survival mode.
				crystal = (int)((m_crystalGained[GameMode][m_lvlSelect][m_subLvlSelect][0])*0.3f);
			}
			
			// A negative stored score means this sub-level has not been cleared before, so the
			// full reward is paid only on the first clear.
			if (m_subProfileList[m_idx].MapDataList[m_subProfileList[m_idx].GameMode][m_lvlSelect].GetScore(m_subLvlSelect) < 0) {
				return crystal;
			}
			else {
				// Replaying a cleared sub-level pays 35% of the reward, e.g. 1000 becomes 350.
				return (int)(crystal*0.35f);
			}
		}
		
		public void FlushLevelData() {
			//endless mode
			if (m_subProfileList[m_idx].GameMode == Common.GAME_MODE_SURVIVAL) {
				if (m_subProfileList[m_idx].MapDataList[m_subProfileList[m_idx].GameMode][m_lvlSelect].GetScore(m_subLvlSelect) < m_subProfileList[m_idx].ScoreNow) {
					m_subProfileList[m_idx].MapDataList[m_subProfileList[m_idx].GameMode][m_lvlSelect].SetScore(m_subLvlSelect, m_subProfileList[m_idx].ScoreNow);
				}
			}
			//story mode
			else {
				//add crystal
				m_subProfileList[m_idx].AddCrystal(GetCrystalGained());
				
				//set new score
				if (m_subProfileList[m_idx].MapDataList[m_subProfileList[m_idx].GameMode][m_lvlSelect].GetScore(m_subLvlSelect) < GetLevelStar()) {
					m_subProfileList[m_idx].MapDataList[m_subProfileList[m_idx].GameMode][m_lvlSelect].SetScore(m_subLvlSelect, GetLevelStar());
				}
			}
			
			//process achievement
			m_subProfileList[m_idx].ProcessAreaClearAward();
			
			//save profile data
			m_mainActivity.UpdateData(m_subProfileList[m_idx], m_idx);
		}
		
		//add crystal amount
		public void BuyCrystal(int total) {
			m_subProfileList[m_idx].AddCrystal(total);
		}
		
		public void AddEnemyDefeated(byte idx) {
			m_subProfileList[m_idx].AddEnemyDefeated(idx);
		}
		
		//reveal new enemy code
		public bool SetNewEnemy(int enemyIdx) {
			bool isNew = false;
			
			// Returns true only on the first sighting, but m_newEnemyIdx is set either way.
			if (m_subProfileList[m_idx].IsDctLock(enemyIdx) == true) {
				m_subProfileList[m_idx].UnlockDct(enemyIdx);
				isNew = true;
			}
			
			//remember the new enemy
			m_newEnemyIdx = (byte)(enemyIdx);
			
			return isNew;
		}
		
		//set new tower
		public void SetNewTower(int towerIdx) {
			
			if (m_subProfileList[m_idx].IsWpnLock(towerIdx) == true) {
				m_subProfileList[m_idx].UnlockWpn(towerIdx);
			}
			
			//remember the new tower
			m_newTowerIdx = (byte)(towerIdx);
		}
		
		public string GetMaxScore() {
			return m_subProfileList[m_idx].GetLevelScore(m_lvlSelect, 0).ToString();
		}
		
		public string GetNewEnemyName() {
			 // Enemy text is read from slot 0, so the lookup does not depend on the active slot.
			 return m_subProfileList[0].DctName[m_newEnemyIdx];
		}
		
		public string GetNewEnemyInfo() {
			return m_subProfileList[0].DctInfo[m_newEnemyIdx];
		}
		
		public string GetNewEnemyMsg() {
			return m_subProfileList[0].DctMsg[m_newEnemyIdx];
		}
		
		public void Update(float timeLapsed) {
			//update cursor text for enter user name scene
			m_editTextCursorTime += timeLapsed;
			// Toggles the cursor every 0.4 s. The loop keeps the timing right when one frame spans
			// more than one interval.
			while (m_editTextCursorTime > 0.4f) {
				m_editTextCursorTime -= 0.4f;
				
				m_isEditTextCursor = !m_isEditTextCursor;
			}
		}
		
		//add user name in enter user name scene
		public bool AddUserName() {
			// Each attempt starts from AddUserNameFailCode 0 (an empty name); only a name
			// another slot holds sets it to 1.
			AddUserNameFailCode = 0;
			if (m_editText != "") {
				//check if name is currently used
				for (int i = 0; i < 3; i++) {
					if (i != m_idx) {
						if (m_subProfileList[i].Name == m_editText) {
							AddUserNameFailCode = 1;
							return false;
						}
					}
				}
				
				m_subProfileList[m_idx].Name = m_editText;
				// Calls the no-argument UpdateData, unlike the other save calls here, which pass
				// the slot and index.
				m_mainActivity.UpdateData();
				return true;
			}
			
			return false;
		}
		
		//keyboard list pressed
		public void KeyboardPressed(string val) {
			switch(val) {
			case "ent":
				//may not be used as general controller, make it to be used here entirely
				break;
			case "cap":
				isKeyCap = !isKeyCap;
				break;
			case "syb":
				isKeySyb = !isKeySyb;
				break;
			case "bck":
				if (m_editText.Length > 0) {
					m_editText = m_editText.Substring(0, m_editText.Length-1);
				}
				break;
			default:
				//max name character
				if (m_editText.Length <= 9) {
					// The symbol toggle takes priority over caps. Keys with no symbol mapping add
					// nothing while it is on.
					if (isKeySyb == true) {
						switch(val) {
						case "q":
							m_editText += '1';
							break;
						case "w":
							m_editText += '2';
							break;
						case "e":
							m_editText += '3';
							break;
						case "r":
							m_editText += '4';
							break;
						case "t":
							m_editText += '5';
							break;
						case "y":
							m_editText += '6';
							break;
						case "u":
							m_editText += '7';
							break;
						case "i":
							m_editText += '8';
							break;
						case "o":
							m_editText += '9';
							break;
						case "p":
							m_editText += '0';
							break;
						case "a":
							m_editText += '!';
							break;
						case "s":
							m_editText += '@';
							break;
						case "d":
							m_editText += '#';
							break;
						case "f":
							m_editText += '$';
							break;
						case "g":
							m_editText += '%';
							break;
						case "h":
							m_editText += '^';
							break;
						case "j":
							m_editText += '&';
							break;
						case "k":
							m_editText += '*';
							break;
						case "l":
							m_editText += '/';
							break;
						case "z":
							m_editText += '_';
							break;
						case "x":
							m_editText += '=';
							break;
						case "c":
							m_editText += ',';
							break;
						case "v":
							m_editText += '.';
							break;
						case "b":
							m_editText += '(';
							break;
						case "n":
							m_editText += ')';
							break;
						case "m":
							m_editText += '\'';
							break;
						}
					}
					else if (isKeyCap == true) {
						// ToUpper follows the current culture.
						m_editText += val.ToUpper();
					}
					else {
						m_editText += val;
					}
				}
				break;
			}
		}
		
		//script parser get or set
		public ParserScriptText ParseScrptTxt { 
			get {
				return m_parserScriptText; 
			}
		}
		
		//script parser get or set
		public ParserScriptButton ParserScrptBtn { 
			get {
				return m_parserScriptButton; 
			} 
		}
		
		//sub profile list get or set
		public List<SubProfile> SubProfileList {
			get {
				return m_subProfileList;
			}
		}
		
		//pro idx get
		public byte ActiveIdx {
			get { 
				return m_idx; 
			}
			set {
				// The setter takes a 1-based slot number but the getter returns the 0-based index,
				// so the two do not round-trip. A value of 0 wraps to 255.
				m_idx = (byte)(value-1);
				
				// Changing slot clears all menu selections so no index from the previous slot is
				// carried over.
				ChangeProfileDataReset();
			}
		}
		
		//06. lvl select get or set
		public int LvlSelect {
			get { 
				// The selection properties expose 1-based values over 0-based fields. For
				// DctSelect, -1 (nothing selected) reads as 0.
				return m_lvlSelect+1; 
			}
			set {
				m_lvlSelect = value-1;
			}
		}
		
		//07. sub lvl select get or set
		public int SubLvlSelect {
			get { 
				return m_subLvlSelect+1; 
			}
			set {
				m_subLvlSelect = value-1;
			}
		}
		
		//lvl select name
		public string LvlSelectName {
			get {
				return m_subProfileList[m_idx].MapDataList[m_subProfileList[m_idx].GameMode][m_lvlSelect].Name;
			}
		}
		
		//09. upg select get or set
		public int UpgSelect {
			get {
				return m_upgSelect+1; 
			}
			set {
				m_upgSelect = value-1;
			}
		}
		
		//10. dct select get or set
		public int DctSelect {
			get { 
				return m_dctSelect+1; 
			}
			set {
				m_dctSelect = value-1;
			}
		}
		
		//11. awd select get or set
		public int AwdSelect {
			get { 
				return m_awdSelect+1; 
			}
			set {
				m_awdSelect = value-1;
			}
		}
		
		//slot selected, tower config page
		public int SlotSelect {
			get { 
				return m_slotSelect; 
			}
			set {
				m_slotSelect = value;
			}
		}
		
		//slot selected, tower config page
		public int SlotSelectIdx {
			get { 
				return m_slotSelectIdx; 
			}
			set {
				m_slotSelectIdx = value;
			}
		}
		
		//slot config
		public List<int> TowerIdxList {
			get {
				return m_twrIdxList;
			}
		}
		
		public List<bTower> TowerDataList {
			set {
				// Must be set before CreateTower or GetTowerCost is called; the list is null until
				// then.
				m_twrDataList = value;
			}
		}
		
		public byte GameSpeed {
			get {
				return m_gameSpeed;
			}
			set {
				m_gameSpeed = value;
			}
		}
		
		public byte GameMode {
			get {
				return m_subProfileList[m_idx].GameMode;
			} 
			set {
				m_subProfileList[m_idx].GameMode = value;
			}
		}
		
		//tutor
		public byte TutorLvl {
			get {
				return m_subProfileList[m_idx].TutorLvl;
			} 
			set {
				m_subProfileList[m_idx].TutorLvl = value;
				
				// The tutorial level is saved on every set.
				m_mainActivity.UpdateData(m_subProfileList[m_idx], m_idx);
			}
		}
		
		public byte CanNextWave {
			get { return m_canNextWave; }
			set { m_canNextWave = value; }
		}
		
		public byte CanNextWaveUmbrella {
			get { return m_canNextWaveUmbrella; }
			set { m_canNextWaveUmbrella = value; }
		}
		
		public byte CanNextWaveKnight {
			get { return m_canNextWaveKnight; }
			set { m_canNextWaveKnight = value; }
		}
		
		public byte CanNextWaveWing {
			get { return m_canNextWaveWing; }
			set { m_canNextWaveWing = value; }
		}
		
		public byte NewEnemyIdx {
			get { return m_newEnemyIdx; }
		}
		
		public byte newTowerIdx {
			get { return m_newTowerIdx; }
		}
		
		public int SellPrice {
			get { return m_sellPrice; }
			set { m_sellPrice = value; }
		}
		
		public List<int> UpgLevel {
			get { return m_subProfileList[m_idx].UpgLevel; }
		}
		
		public string UpgFailedInfo {
			get {
				// Codes match the values returned by IsUpgUpgradable. Any other code, including 0,
				// gives an empty message.
				switch (m_upgFailState) {
				case 1:
					return "Sorry, please complete\rthe requirement first";
				case 2:
					return "Sorry, not enough crystal";
				case 3:
					return "The upgrade is already\rat maximum level";
				default:
					return "";
				}
			}
		}
		
		public string NewTowerName {
			get {
				switch (m_newTowerIdx) {
				case Common.SLOT_TYPE_CANNON: //unlock cannon tower
					return "CANNON TOWER Unlocked";
				case Common.SLOT_TYPE_GLUE: //unlock corrosive tower
					return "GLUE TOWER Unlocked";
				case Common.SLOT_TYPE_GOLD_MINE: //unlock gold mine
					return "GOLD MINE Unlocked";
				case Common.SLOT_TYPE_ALCHEMIST: //unlock alchemist
					return "ALCHEMIST Unlocked";
				case Common.SLOT_TYPE_FIRE: //unlock fire emblem
					return "FIRE EMBLEM Unlocked";
				case Common.SLOT_TYPE_FROST: //unlock frost emblem
					return "FROST EMBLEM Unlocked";
				}
				
				return "";
			}
		}
		
		public string NewTowerInfo {
			get {
				switch (m_newTowerIdx) {
				case Common.SLOT_TYPE_CANNON: //unlock cannon tower
					return "More fire power bring onto battle.\rFrom now on we can use cannon,\rto damage any other worms nearby.\rLet's put it in a good use.";
				case Common.SLOT_TYPE_GLUE: //unlock corrosive tower
					return "Our research have a new idea.\rBy using glue as a bullet, we can\rslow down those worms movement.\rHope we can use in the future.\r";
				case Common.SLOT_TYPE_GOLD_MINE: //unlock gold mine
					return "Our researcher has learn from the\rpeople here to build a Gold Mine.\rGold Mine can bring us more gold to\rbuild or upgrade Towers.";
				case Common.SLOT_TYPE_ALCHEMIST: //unlock alchemist
					return "We need Mana to use an Emblem.\rLuckily the Alchemist teached us\rhow to make an Alchemist Tower\rthat can extract Mana.";
				case Common.SLOT_TYPE_FIRE: //unlock fire emblem
					return "As a token of their gratitude, the\rAlchemist gift us the Fire Emblem.\rThis Emblem can create an explosion\rto the enemy by consuming Mana.";
				case Common.SLOT_TYPE_FROST: //unlock frost emblem
					return "Another Emblem has been found.\rFrost Emblem can frost any worms\rinto an ice and will also stop their\rmovements for a few seconds.";
				}
				
				return "";
			}
		}
		
		public int Version {
			get {
				return m_version;
			}
			set {
				m_version = value;
			}
		}
		
		public string UserName {
			get { return m_userName; }
			set { m_userName = value; }
		}
		
		public string EditText {
			get {
				// A cursor or a space is appended so the drawn width stays the same while the
				// cursor blinks.
				if (m_isEditTextCursor == true) {
					return m_editText+'|';
				} else {
					return m_editText+' ';
				}
			}
		}
		
		public string AddUserNameFailInfo {
			get {
				if (AddUserNameFailCode == 1) {
					return "Sorry, that name is\ralready exist";
				}
				// Every code other than 1, including 0, shows the server-full message.
				return "Sorry, the server is\ralready full";
			}
		}
	}
}
