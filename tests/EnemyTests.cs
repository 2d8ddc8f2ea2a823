using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit;

namespace WormTD.Tests
{
	public class EnemyTests
	{
		/// <summary>
		/// Loads a text level through LoadLevelFromSD: one path from (0, 240) to (x1, 240) with
		/// no spread and one wave of "type delayMs" entries on it. Starts it as StartLevel does
		/// and makes it the active screen, so frames run the level. Every enemy counts as seen,
		/// so no info form stops the play.
		/// </summary>
		static WaveManager Play(GameRun run, int x1, params string[] wave)
		{
			List<string> lvl = new List<string> { "Background", "0", "level01.png", "False", "",
				"0 0", "854 480", "1 0", "0", "0", "1", "P", "0", "2", "0 240", x1 + " 240", "1", wave.Length.ToString() };
			foreach (string e in wave)
				lvl.Add(e + " P");
			string dir = Path.Combine(run.Home, "sd");
			Directory.CreateDirectory(dir);
			File.WriteAllLines(Path.Combine(dir, "lv.txt"), lvl);
			Environment.SetEnvironmentVariable("WTD_EXTERNAL_STORAGE", dir);
			for (int i = 0; i < 24; i++)
				run.Profile.SetNewEnemy(i);
			WTDscreenGame game = Game(run);
			game.LoadLevelFromSD("lv.txt");
			typeof(WTDscreenGame).GetMethod("StartLevel", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(game, null);
			typeof(ScreenManager).GetField("m_activeIdx", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(run.Screens, (int)Common.SCR_LEVEL_01);
			return GameRun.Get<WaveManager>(game, "m_waveMgr");
		}

		static WTDscreenGame Game(GameRun run)
		{
			return (WTDscreenGame)GameRun.Get<List<Screen>>(run.Screens, "m_screenList")[Common.SCR_LEVEL_01];
		}

		static int Kills(GameRun run, int type)
		{
			return GameRun.Get<List<SubProfile>>(run.Profile, "m_subProfileList")[0].EnyTotalList[type];
		}

		[Fact]
		public void AWaveSpawnsEveryTypeFromItsTemplate()
		{
			using (GameRun run = GameRun.AtMainMenu())
			{
				string[] wave = new string[24];
				for (int i = 0; i < 24; i++)
					wave[i] = i + " 0";
				WaveManager waves = Play(run, 854, wave);
				run.Frames(30);
				List<enyWTDnormal> list = waves.EnemyList;
				Assert.Equal(24, list.Count);
				for (int i = 0; i < 24; i++)
				{
					Assert.Equal(i, list[i].Type);
					Assert.True(list[i].NowHP > 0 && list[i].PosX > 0);
				}
				// The stats follow the dictionary: the landworm is the weakest, ice very strong and slow.
				foreach (enyWTDnormal e in list)
					Assert.True(e == list[13] || e.MaxHP > list[13].MaxHP);
				Assert.True(list[16].MaxHP > list[14].MaxHP && list[16].Speed < list[0].Speed);
			}
		}

		[Fact]
		public void MinionLeavesNoGoldNorManaButAWormDoes()
		{
			using (GameRun run = GameRun.AtMainMenu())
			{
				WaveManager waves = Play(run, 854, "13 0", "0 0");
				run.Frames(3);
				Profile p = run.Profile;
				p.AddManaNow(-p.GetManaNow(0));
				int gold = p.GetGoldNow(0);
				// Not even when its template gives it some.
				waves.EnemyList[0].LeavedCoin = waves.EnemyList[0].LeavedMana = 5;
				Assert.True(waves.EnemyList[0].Hit(1000, 0));
				Assert.Equal(gold, p.GetGoldNow(0));
				Assert.Equal(0, p.GetManaNow(0));
				Assert.Equal(1, Kills(run, 13));
				Assert.True(waves.EnemyList[1].Hit(1000, 0));
				Assert.Equal(gold + 5, p.GetGoldNow(0));
			}
		}

		[Fact]
		public void IceShieldKeepsTheFrostFromStoppingIt()
		{
			using (GameRun run = GameRun.AtMainMenu())
			{
				WaveManager waves = Play(run, 854, "16 0", "0 0");
				run.Frames(3);
				enyWTDnormal ice = waves.EnemyList[0], worm = waves.EnemyList[1];
				float iceX = ice.PosX, wormX = worm.PosX;
				// As the frost emblem does.
				ice.Frost(3);
				worm.Frost(3);
				run.Frames(30);
				Assert.Equal(wormX, worm.PosX);
				Assert.True(ice.PosX > iceX + 20);
			}
		}

		[Fact]
		public void PoisonGlueNeverSlowsAWormItHasPoisoned()
		{
			using (GameRun run = GameRun.AtMainMenu())
			{
				WaveManager waves = Play(run, 854, "0 0");
				run.Frames(3);
				enyWTDnormal worm = waves.EnemyList[0];
				bBullet poison = GameRun.Get<BulletManager>(Game(run), "m_bulletMgr").GetTemplateByName("bltGlueP1");
				worm.Hit(poison, waves.EnemyList, 0);
				worm.Hit(poison, waves.EnemyList, 0);
				Assert.True(GameRun.Get<float>(worm, "m_poisonNow") > 0);
				Assert.Equal(0f, GameRun.Get<float>(worm, "m_delayNow"));
			}
		}

		/// <summary>The twinhead splits into two titans, the trojan releases its hidden worms.</summary>
		[Theory]
		[InlineData(18, new byte[] { 17, 17 })]
		[InlineData(19, new byte[] { 7, 8, 9, 10 })]
		public void DefeatReleasesItsWormsWhereItFell(byte type, byte[] released)
		{
			using (GameRun run = GameRun.AtMainMenu())
			{
				WaveManager waves = Play(run, 854, type + " 0");
				run.Frames(30);
				enyWTDnormal big = waves.EnemyList[0];
				int gold = run.Profile.GetGoldNow(0);
				Assert.True(big.Hit(1000, 0));
				Assert.Equal(gold + 30, run.Profile.GetGoldNow(0));
				Assert.Equal(1, Kills(run, type));
				Assert.Equal(1 + released.Length, waves.EnemyList.Count);
				for (int i = 0; i < released.Length; i++)
				{
					Assert.Equal(released[i], waves.EnemyList[1 + i].Type);
					Assert.Equal(big.PosX, waves.EnemyList[1 + i].PosX, 1);
				}
				// The defeated one fades out; the released ones walk on.
				run.Frames(120);
				Assert.Equal(released.Length, waves.EnemyList.Count);
				Assert.True(waves.EnemyList[0].PosX > big.PosX && waves.EnemyList[0].NowHP > 0);
			}
		}

		[Fact]
		public void RedButterflyBlowsTheOthersFaster()
		{
			using (GameRun run = GameRun.AtMainMenu())
			{
				WaveManager waves = Play(run, 854, "20 0", "0 0");
				run.Frames(31);
				// A worm walks 40 px/s alone; the butterfly (30 px/s) itself is not sped up.
				Assert.True(waves.EnemyList[1].PosX > 100);
				Assert.True(waves.EnemyList[0].PosX < 35);
			}
		}

		[Fact]
		public void GreenButterflyHealsTheOthers()
		{
			using (GameRun run = GameRun.AtMainMenu())
			{
				WaveManager waves = Play(run, 854, "21 0", "0 0");
				run.Frames(3);
				enyWTDnormal worm = waves.EnemyList[1];
				worm.NowHP = 50;
				run.Frames(30);
				// 15 HP a second.
				Assert.InRange(worm.NowHP, 60, 70);
			}
		}

		[Fact]
		public void CyclopsHammerStunsTheTowersNearIt()
		{
			using (GameRun run = GameRun.AtMainMenu())
			{
				WaveManager waves = Play(run, 854, "22 0");
				WTDscreenGame game = Game(run);
				ObrariaManager imvMgr = GameRun.Get<ObrariaManager>(game, "m_imvMgr");
				bTower[] towers = new bTower[2];
				for (int i = 0; i < 2; i++)
				{
					// Gold mines (id 5) fire no bullets; this one pays once in 100 s.
					towers[i] = new bTower(run.Profile, GameRun.Get<TextureManager>(game, "m_texMgr"),
						GameRun.Get<FontManager>(game, "m_fntMgr"), "platform" + i + "0", GameRun.Get<BulletManager>(game, "m_bulletMgr"));
					towers[i].Id = 5;
					towers[i].GoldSpeed[0] = 100;
					towers[i].SetPosX(60 + 340 * i);
					towers[i].SetPosY(200);
					imvMgr.Add(towers[i]);
				}
				// The hammer falls after 5 s (the cyclops is then near x 75) and stuns for 3 s.
				run.Frames(145);
				Assert.Equal(0f, GameRun.Get<float>(towers[0], "m_stopTimeNow"));
				run.Frames(15);
				Assert.InRange(GameRun.Get<float>(towers[0], "m_stopTimeNow"), 2.5f, 3f);
				Assert.Equal(0f, GameRun.Get<float>(towers[1], "m_stopTimeNow"));
			}
		}

		[Fact]
		public void GhostCannotBeDefeatedAndTakesNoShield()
		{
			using (GameRun run = GameRun.AtMainMenu())
			{
				// A 30 px path: the ghost (15 px/s) reaches the shield after 2 s, the worm after
				// it spawns at 4 s.
				WaveManager waves = Play(run, 30, "23 0", "0 4000");
				run.Frames(3);
				enyWTDnormal ghost = waves.EnemyList[0];
				int shield = run.Profile.GetShieldNow(0);
				Assert.False(ghost.Hit(100000, 0));
				Assert.Equal(ghost.MaxHP, ghost.NowHP);
				Assert.Equal(1, Kills(run, 23));
				run.Frames(90);
				Assert.Empty(waves.EnemyList);
				Assert.Equal(shield, run.Profile.GetShieldNow(0));
				run.Frames(60);
				Assert.Equal(shield - 1, run.Profile.GetShieldNow(0));
			}
		}
	}
}
