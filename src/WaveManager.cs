/*
 * Plays the loaded WaveData entries in order and spawns enemies by copying EnemyManager templates
 * onto PathManager paths. It updates and removes live enemies and answers queries about wave
 * progress. StartPlay is meant to run after Load and starts the first wave. In survival mode, once
 * the list is exhausted, it keeps replaying waves drawn at random from the last five. Update
 * returns the type spawned during that call, or -1.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Android.Media;
namespace WormTD
{
	public class WaveManager
	{
		#region Members
		protected TextureManager m_texMgr;
		protected EnemyManager m_enemyMgr;
		protected PathManager m_pathMgr;
		protected FontManager m_fntMgr;
		protected ObrariaManager m_imvMgr;
		protected List<WaveData> m_waveDataList;
		protected byte m_gameMode = Common.GAME_MODE_EASY;//--- 0:Easy, 1:Normal, 2:Survival
		/// <summary>
		/// Used only in survival mode. It becomes true once the regular list is exhausted and
		/// random replays have begun.
		/// </summary>
		protected bool m_isWaveEnded;
		protected int m_survivalWaveIdx;
		protected int m_survivalWaveCount;
		protected List<enyWTDnormal> m_enemyList;
		protected int m_wavePlayed;
		protected Random m_random;//--- Random seed should be fixed
		/// <summary>
		/// m_random is reseeded in StartPlay, so path choices repeat from play to play.
		/// m_survivalRandom is not reseeded, so the replay order continues from the previous play.
		/// </summary>
		protected Random m_survivalRandom;
		#endregion
		
		#region Constructor/Destructor
		public WaveManager (TextureManager texMgr,EnemyManager enemyMgr,PathManager pathMgr,FontManager fntMgr,ObrariaManager imvMgr)
		{
			m_texMgr = texMgr;
			m_enemyMgr = enemyMgr;
			m_pathMgr = pathMgr;
			m_fntMgr = fntMgr;
			m_imvMgr = imvMgr;
			m_waveDataList = new List<WaveData>();
			m_enemyList = new List<enyWTDnormal>();
			m_wavePlayed = 0;
			m_survivalWaveCount = 1;
			m_gameMode = Common.GAME_MODE_EASY;
			m_random = new Random(128);
			m_survivalRandom = new Random(1024);
		}
		#endregion
		
		#region Public interface
		/// <summary>
		/// Does nothing when no waves are loaded; in that case the game mode also keeps its
		/// previous value.
		/// </summary>
		public void StartPlay(byte gameMode) {
			if(m_waveDataList.Count<1){
				return;
			}
			m_gameMode = gameMode;
			m_isWaveEnded = false;
			m_random = new Random(128);
			m_enemyList.Clear();
			m_wavePlayed = 0;
			m_survivalWaveCount = 1;
			m_survivalWaveIdx = 0;
			m_waveDataList[m_wavePlayed].StartPlay();
		}
		/// <summary>
		/// The class comes from the type byte. Several classes also receive the enemy manager and
		/// the live list, which they can use to spawn or affect other enemies.
		/// </summary>
		public void SpawnEnemy(byte type,string pathName){
			enyWTDnormal newEny=null;
			switch(type){
			default:
				newEny = new enyWTDnormal(m_enemyMgr.profile,m_texMgr,m_fntMgr,m_imvMgr);
				break;
			case Common.ENEMY_TYPE_CLONE:
				newEny = new enyWTDclone(m_enemyMgr.profile,m_texMgr,m_fntMgr,m_imvMgr,m_enemyMgr,m_enemyList);
				break;
			case Common.ENEMY_TYPE_MEDIC:
			case Common.ENEMY_TYPE_DRUM:
				newEny = new enyWTDarea(m_enemyMgr.profile,m_texMgr,m_fntMgr,m_imvMgr,m_enemyList);
				break;
			case Common.ENEMY_TYPE_STEALTH:
				newEny = new enyWTDstealth(m_enemyMgr.profile,m_texMgr,m_fntMgr,m_imvMgr);
				break;
			case Common.ENEMY_TYPE_ICE:
				newEny = new enyWTDice(m_enemyMgr.profile,m_texMgr,m_fntMgr,m_imvMgr);
				break;
			case Common.ENEMY_TYPE_TRIBE:
				newEny = new enyWTDtribe(m_enemyMgr.profile,m_texMgr,m_fntMgr,m_imvMgr,m_enemyMgr,m_enemyList);
				break;
			case Common.ENEMY_TYPE_SMALL:
				newEny = new enyWTDminion(m_enemyMgr.profile,m_texMgr,m_fntMgr,m_imvMgr);
				break;
			case Common.ENEMY_TYPE_TWINHEAD:
				newEny = new enyWTDtwinhead(m_enemyMgr.profile,m_texMgr,m_fntMgr,m_imvMgr,m_enemyMgr,m_enemyList);
				break;
			case Common.ENEMY_TYPE_TROJAN:
				newEny = new enyWTDtrojan(m_enemyMgr.profile,m_texMgr,m_fntMgr,m_imvMgr,m_enemyMgr,m_enemyList);
				break;
			case Common.ENEMY_TYPE_BUTTERFLY1:
				newEny = new enyWTDbutterfly1(m_enemyMgr.profile,m_texMgr,m_fntMgr,m_imvMgr,m_enemyList);
				break;
			case Common.ENEMY_TYPE_BUTTERFLY2:
				newEny = new enyWTDbutterfly2(m_enemyMgr.profile,m_texMgr,m_fntMgr,m_imvMgr,m_enemyList);
				break;
			case Common.ENEMY_TYPE_CYCLOPS:
				newEny = new enyWTDcyclops(m_enemyMgr.profile,m_texMgr,m_fntMgr,m_imvMgr);
				break;
			case Common.ENEMY_TYPE_GHOST:
				newEny = new enyWTDghost(m_enemyMgr.profile,m_texMgr,m_fntMgr,m_imvMgr);
				// Ghost spawns are recorded on the profile through AddEnemyDefeated when they
				// spawn.
				m_enemyMgr.profile.AddEnemyDefeated (type);
				break;
				
			}
			newEny.Clone(m_enemyMgr.GetTemplateByType(type));
			// This tests the profile's mode, not m_gameMode. In normal mode a template MaxHP of 40
			// becomes 40 for current HP and 80 for max HP.
			if(m_enemyMgr.profile.GameMode==Common.GAME_MODE_NORMAL){
				newEny.NowHP = newEny.MaxHP = newEny.MaxHP*2;
			}

			// GetPathByName returns null when no path has that name.
			newEny.SetPath(m_pathMgr.GetPathByName(pathName),m_random);
			m_enemyList.Add(newEny);
		}
		public bool IsClear(){
			// Remaining ghosts do not block clearing. With every wave played and two enemies left
			// that are both ghosts, this returns true.
			return (m_gameMode!=Common.GAME_MODE_SURVIVAL && m_wavePlayed >= m_waveDataList.Count && m_enemyList.Count<=GhostCount);
		}
		public int Update(float timeLapsed,MediaPlayer dead){
			int spawnType = -1;
			if(m_gameMode==Common.GAME_MODE_SURVIVAL){
				if(!m_isWaveEnded){
					if(m_wavePlayed<m_waveDataList.Count && m_waveDataList[m_wavePlayed].Update(timeLapsed,ref spawnType)){
						m_wavePlayed ++;
						m_survivalWaveCount ++;
						if(m_wavePlayed<m_waveDataList.Count){
							m_waveDataList[m_wavePlayed].StartPlay();
						}else{
							// Next(5) yields 0 to 4, so with ten waves the replay index is 5 to 9.
							m_survivalWaveIdx = m_waveDataList.Count-m_survivalRandom.Next(5)-1;
							m_waveDataList[m_survivalWaveIdx].StartPlay();
							m_isWaveEnded = true;
						}
					}
				}else{
					if(m_waveDataList[m_survivalWaveIdx].Update(timeLapsed,ref spawnType)){
						m_survivalWaveCount ++;
						m_survivalWaveIdx = m_waveDataList.Count-m_survivalRandom.Next(5)-1;
						m_waveDataList[m_survivalWaveIdx].StartPlay();
					}
				}
			}else{
				if(m_wavePlayed<m_waveDataList.Count && m_waveDataList[m_wavePlayed].Update(timeLapsed,ref spawnType)){
					m_wavePlayed ++;
					if(m_wavePlayed<m_waveDataList.Count){
						m_waveDataList[m_wavePlayed].StartPlay();
					}
				}
			}
			// An Update result above zero removes the enemy. i-- keeps the following enemy from
			// being skipped, and the death sound starts once per removal.
			for(int i=0;i<m_enemyList.Count;i++){
				if(m_enemyList[i].Update(timeLapsed)>0){
					m_enemyList.RemoveAt(i);
					i--;
					
					dead.Start();
				}
			}
			return spawnType;
		}
		public void Draw(SortedDraw sortedDraw){
			// IdxList entries index m_enemyList and type 0 marks enemies, so the sorted draw must
			// have been built against the list as it stands after the last Update.
			for(int i=0;i<sortedDraw.IdxList.Count;i++){
				if(sortedDraw.TypeList[i]==0){
					m_enemyList[sortedDraw.IdxList[i]].Draw();
				}
			}
		}
		public void Load(StreamReader sr,EnemyManager enemyMgr){
			m_waveDataList.Clear();
			int cnt = int.Parse(sr.ReadLine());
			for(int i=0;i<cnt;i++){
				m_waveDataList.Add(new WaveData(enemyMgr,this));
				m_waveDataList[m_waveDataList.Count-1].Load(sr);
			}
		}
		public void Load(BinaryReader br,EnemyManager enemyMgr){
			m_waveDataList.Clear();
			// The count is a byte, so at most 255 waves are loaded.
			byte cnt = br.ReadByte();
			for(int i=0;i<cnt;i++){
				m_waveDataList.Add(new WaveData(enemyMgr,this));
				m_waveDataList[m_waveDataList.Count-1].Load(br);
			}
		}
		
		public void LoadSkip(BinaryReader br,EnemyManager enemyMgr){
			int cnt = br.ReadByte();
			// One scratch WaveData is reused, because skipping only consumes bytes.
			WaveData tempWaveData = new WaveData(enemyMgr,this);
			for(int i=0;i<cnt;i++){
				tempWaveData.LoadSkip(br);
			}
		}
		#region Next wave
		/// <summary>
		/// The existence checks each scan one wave's type list for either of two types.
		/// </summary>
		protected bool IsUmbrellaExist(int idx){
			for(int i=0;i<m_waveDataList[idx].TypeList.Count;i++){
				if(m_waveDataList[idx].TypeList[i]==Common.ENEMY_TYPE_UMBRELLA || m_waveDataList[idx].TypeList[i]==Common.ENEMY_TYPE_RAINCOAT){
					return true;
				}
			}
			return false;
		}
		protected bool IsKnightExist(int idx){
			for(int i=0;i<m_waveDataList[idx].TypeList.Count;i++){
				if(m_waveDataList[idx].TypeList[i]==Common.ENEMY_TYPE_KNIGHT || m_waveDataList[idx].TypeList[i]==Common.ENEMY_TYPE_GOLD_KNIGHT){
					return true;
				}
			}
			return false;
		}
		protected bool IsWingExist(int idx){
			for(int i=0;i<m_waveDataList[idx].TypeList.Count;i++){
				if(m_waveDataList[idx].TypeList[i]==Common.ENEMY_TYPE_FLIER || m_waveDataList[idx].TypeList[i]==Common.ENEMY_TYPE_FIREWORKS){
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Returns 1 when the current wave has not spawned anything yet. Outside survival, wave 0
		/// never qualifies because m_wavePlayed must be above zero. In survival with m_wavePlayed
		/// at 0, the else branch checks m_survivalWaveIdx, which StartPlay sets to 0, so the first
		/// wave can qualify.
		/// </summary>
		public byte CanNextWave(){
			if(m_gameMode==Common.GAME_MODE_SURVIVAL){
				if(m_wavePlayed>0 && m_wavePlayed<m_waveDataList.Count){
					if(m_waveDataList[m_wavePlayed].PlayIdx==0){
						return 1;
					}
				}else{
					if(m_waveDataList[m_survivalWaveIdx].PlayIdx==0){
						return 1;
					}
				}
			}else{
				if(m_wavePlayed>0 && m_wavePlayed<m_waveDataList.Count && m_waveDataList[m_wavePlayed].PlayIdx==0){
					return 1;
				}
			}
			return 0;
		}
		protected int GetWavePlayedIdx(){
			// During the regular survival waves, wave 0 and the replay phase both resolve to
			// m_survivalWaveIdx. It is 0 until the replays begin.
			if(m_gameMode==Common.GAME_MODE_SURVIVAL){//--- Survival
				if(m_wavePlayed>0 && m_wavePlayed<m_waveDataList.Count){
					return m_wavePlayed;
				}else{
					return m_survivalWaveIdx;
				}
			}else{
				return m_wavePlayed;
			}
		}
		public byte CanNextWaveUmbrella(){
			if(CanNextWave()>0){
				if(IsUmbrellaExist(GetWavePlayedIdx())){
					return 1;
				}
				return 0;
			}
			return 0;
		}
		public byte CanNextWaveKnight(){
			if(CanNextWave()>0){
				if(IsKnightExist(GetWavePlayedIdx())){
					return 1;
				}
				return 0;
			}
			return 0;
		}
		public byte CanNextWaveWing(){
			if(CanNextWave()>0){
				if(IsWingExist(GetWavePlayedIdx())){
					return 1;
				}
				return 0;
			}
			return 0;
		}
		/// <summary>
		/// Skips to the next spawn of the current wave and returns the skipped delay. It returns 0
		/// once every wave has been played.
		/// </summary>
		public float NextWave(ref int spawnType){
			int waveIdx = GetWavePlayedIdx();
			if(waveIdx>=m_waveDataList.Count){
				return 0;
			}
			return m_waveDataList[waveIdx].ProceedToNearestEnemy(ref spawnType);
		}
		#endregion
		#endregion
		
		#region Properties
		public List<WaveData> WaveDataList{
			get{return m_waveDataList;}
		}
		public List<enyWTDnormal> EnemyList{
			get{return m_enemyList;}
		}
		public int WaveNow{
			// This is a one-based number for display. With two waves done and wave 2 untouched it
			// shows 2; after wave 2 spawns it shows 3.
			get{
				if(m_wavePlayed>=m_waveDataList.Count){
					return m_wavePlayed;
				}
				if(m_wavePlayed>0 && m_wavePlayed<m_waveDataList.Count && m_waveDataList[m_wavePlayed].PlayIdx==0){
					return m_wavePlayed;
				}
				return m_wavePlayed+1;
			}
		}
		public int SurvivalWaveCount{
			get{
				// While the next survival wave has not spawned anything, this shows the last
				// finished count instead of the upcoming one.
				if(m_survivalWaveCount>1 && m_waveDataList[GetWavePlayedIdx()].PlayIdx==0){
					return m_survivalWaveCount-1;
				}
				return m_survivalWaveCount;
			}
		}
		public int WaveMax{
			get{return m_waveDataList.Count;}
		}
		public int GhostCount{
			// Counts ghosts by runtime type; IsClear uses the count to ignore ghosts.
			get{
				int ret = 0;
				for(int i=0;i<m_enemyList.Count;i++){
					if(m_enemyList[i] is enyWTDghost){
						ret ++;
					}
				}
				return ret;
			}
		}
		
		#endregion
	}
}
