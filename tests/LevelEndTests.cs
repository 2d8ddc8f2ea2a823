/*
 * Plays levels to their end through GameRun and the PlayTests helpers, then checks what the end,
 * pause, info and tutor forms show and what the profile keeps. A test usually builds a level with
 * PlayTests.InLevel, waits for a form with OpensForm and taps buttons by element name. Two tests
 * start again on the same home folder to read the save back.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace WormTD.Tests
{
	/// <summary>
	/// The end of a level (frmAreaClear, frmYouLose, frmSurvive and Profile.FlushLevelData),
	/// pause, restart, the new-worm form and the tutor steps (Lvl01.scr, WTDscreenGame).
	/// </summary>
	public class LevelEndTests
	{
		/// <summary>Taps an element of the level itself while a form may be open.</summary>
		static void TapLevel(GameRun run, string name)
		{
			// run.Element looks only in the innermost open form, so this takes the element from
			// the level screen's own list instead. The tap reaches the level even while a tutor
			// form is up.
			PlayTests.TapAt(run, PlayTests.Elements(run).First(e => e.Name == name));
		}

		static bool OpensForm(GameRun run, string form, int frames)
		{
			// Returns false if the form is not up within that many frames. The 15 extra frames let
			// its opening transition end before its buttons are tapped.
			bool open = PlayTests.RunUntil(run, () => run.ActiveName == form, frames);
			run.Frames(15);
			return open;
		}

		[Fact]
		public void ClearedLevelPaysSavesTheScoreAndUnlocksTheNextMap()
		{
			string home;
			// Mode 0, sub-level 3, one type-0 worm; the towers on both platforms are expected to
			// clear it.
			using (GameRun run = PlayTests.InLevel(0, 3, new byte[] { 2 }, "0 0"))
			{
				home = run.Home;
				PlayTests.Build(run, 1, 1, 2);
				Assert.True(OpensForm(run, "frmAreaClear", 900));
				Assert.Equal(3, run.Profile.GetLevelStar());
				Assert.Equal("Crystals 1000", PlayTests.Text(run, "txtCrystal"));
				Assert.Equal("CANNON TOWER Unlocked", PlayTests.Text(run, "txtNewTwrName"));
				run.TapOn("btnMap");
				Assert.Equal(Common.SCR_MAP_MENU, run.ScreenIdx);
			}
			// The same home read back: 1000 crystals earned on top of 1000 give 2000, sub-level 3
			// has three stars, map 2 and weapon 3 are unlocked, and one type-0 kill is counted.
			using (GameRun run = GameRun.AtMainMenu(home))
			{
				SubProfile p = run.Profile.SubProfileList[0];
				Assert.Equal(2000, p.Crystal);
				Assert.Equal(3, p.MapDataList[0][0].GetScore(2));
				Assert.False(p.IsLvlLock(1));
				Assert.False(p.IsWpnLock(3));
				Assert.Equal(1, p.EnyTotalList[0]);
			}
		}

		[Fact]
		public void LostLevelPaysLessAndReplays()
		{
			// No weapon is unlocked or placed against three worms, so the level is expected to be
			// lost.
			using (GameRun run = PlayTests.InLevel(0, 1, new byte[0], "0 0, 0 0, 0 0"))
			{
				SubProfile p = run.Profile.SubProfileList[0];
				Assert.True(OpensForm(run, "frmYouLose", 900));
				Assert.Equal("Crystals 150", PlayTests.Text(run, "txtCrystal"));
				run.TapOn("btnReplay");
				Assert.Equal("frmEquip", run.ActiveName);
				// The 150 are already in the profile (1000 + 150), while the score and the lock of
				// the next map stay as they were.
				Assert.Equal(1150, p.Crystal);
				Assert.Equal(0, p.MapDataList[0][0].GetScore(0));
				Assert.True(p.IsLvlLock(1));
				run.TapOn("btnStart");
				Assert.Equal(3, run.Profile.GetShieldNow(0));
			}
		}

		[Fact]
		public void SecondSurvivalRunStartsFromTheFirstWave()
		{
			string scuters = "1 500, 1 300, 1 300";
			// Survival (mode 2): one type-0 worm, then five waves of three type-1 worms each, with
			// entries 500, 300 and 300 ms apart.
			using (GameRun run = PlayTests.InLevel(2, 1, new byte[] { 2 }, "0 3000", scuters, scuters, scuters, scuters, scuters))
			{
				Profile p = run.Profile;
				PlayTests.Build(run, 1, 1);
				Assert.True(OpensForm(run, "frmSurvive", 1800));
				int score = p.GetScoreNow(0);
				Assert.True(score > 0);
				Assert.Equal("Score " + score, PlayTests.Text(run, "txtScore"));
				run.TapOn("btnReplay", "btnStart");
				// Replay has saved the score. The new run has no worms until the next wave sends
				// the first wave's single type-0 worm again.
				Assert.Equal(score, p.SubProfileList[0].MapDataList[2][0].GetScore(0));
				Assert.Empty(PlayTests.Worms(run));
				run.TapOn("btnNextWave");
				Assert.Equal(0, PlayTests.Worms(run).Single().Type);
			}
		}

		[Fact]
		public void BackPauseButtonAndLeavingTheAppPauseTheLevel()
		{
			using (GameRun run = PlayTests.InLevel(0, 1, new byte[] { 2 }, "0 0"))
			{
				run.Frames(30);
				enyWTDnormal worm = PlayTests.Worms(run)[0];
				run.Back();
				Assert.Equal("frmPaused", run.ActiveName);
				float x = worm.PosX;
				run.Frames(30);
				Assert.Equal(x, worm.PosX);
				run.Back();
				Assert.Equal("Lvl01", run.ActiveName);
				Assert.True(worm.PosX > x);
				run.TapOn("btnPause");
				Assert.Equal("frmPaused", run.ActiveName);
				run.TapOn("btnResume");
				Assert.Equal("Lvl01", run.ActiveName);
				// Pausing and resuming the activity, as when the app is left, returns to
				// frmPaused.
				run.Activity.PerformPause();
				run.Activity.PerformResume();
				Assert.Equal("frmPaused", run.ActiveName);
				run.TapOn("btnRestart");
				Assert.Equal("frmEquip", run.ActiveName);
				run.TapOn("eqpWpn2", "btnStart");
				Assert.Equal(400, run.Profile.GetGoldNow(0));
				run.Back();
				run.TapOn("btnMap");
				Assert.Equal(Common.SCR_MAP_MENU, run.ScreenIdx);
			}
		}

		[Fact]
		public void RestartDropsTheBulletsOfTheLastRun()
		{
			using (GameRun run = PlayTests.InLevel(0, 1, new byte[] { 2 }, "0 0, 0 0"))
			{
				PlayTests.Build(run, 1, 1);
				Screen game = GameRun.Get<List<Screen>>(run.Screens, "m_screenList")[Common.SCR_LEVEL_01];
				List<bBullet> bullets = GameRun.Get<BulletManager>(game, "m_bulletMgr").BulletList;
				Assert.True(PlayTests.RunUntil(run, () => bullets.Count > 0, 300));
				run.TapOn("btnPause", "btnRestart");
				float[] a = GameRun.Get<float[]>(run.Element("btnStart"), "m_areaClick");
				// No frame runs after this tap, so the bullets must already be gone by the time
				// the start tap returns.
				run.Touch(Android.Views.MotionEventActions.Down, a[0] + 1, a[1] + 1);
				run.Touch(Android.Views.MotionEventActions.Up, a[0] + 1, a[1] + 1);
				Assert.Empty(bullets);
			}
		}

		[Fact]
		public void NewWormOpensItsInfoFormWhileTheLevelWaits()
		{
			using (GameRun run = PlayTests.InLevel(0, 1, new byte[0], "1 2000"))
			{
				SubProfile p = run.Profile.SubProfileList[0];
				// Marks worm type 1 as not yet met, so its first worm opens frmInfo, clears the
				// mark and holds the level still.
				p.DctLockList[1] = true;
				Assert.True(OpensForm(run, "frmInfo", 90));
				Assert.Equal("Scuter Worm", PlayTests.Text(run, "txtEnyName"));
				Assert.False(p.IsDctLock(1));
				enyWTDnormal worm = PlayTests.Worms(run)[0];
				float x = worm.PosX;
				run.Frames(30);
				Assert.Equal(x, worm.PosX);
				run.TapOn("btnOk");
				Assert.Equal("Lvl01", run.ActiveName);
				Assert.True(worm.PosX > x);
			}
		}

		[Fact]
		public void NewProfileIsTaughtFromBuildingToGameSpeed()
		{
			using (GameRun run = GameRun.AtMainMenu())
			{
				Profile p = run.Profile;
				// Names profile 1 "ann"; a new profile starts the tutor at step 3.
				run.TapOn("btnProfile1", "key_a", "key_n", "key_n", "btnOk");
				Assert.Equal(3, p.TutorLvl);
				run.TapOn("btnMode0", "btnMap1", "btnSub1", "btnPlay", "eqpWpn2", "btnStart");
				Assert.Equal("ttrBuildTwr", run.ActiveName);
				// Back leaves a tutor form open.
				run.Back();
				Assert.Equal("ttrBuildTwr", run.ActiveName);
				run.TapOn("btnTtr");
				Assert.Equal(4, p.TutorLvl);
				// The level takes the next tap; it chooses the slot and brings the upgrade hint.
				TapLevel(run, "cldSlot1");
				Assert.Equal(2, p.SlotSelect);
				Assert.Equal("ttrUpgrade", run.ActiveName);
				run.TapOn("btnTtr");
				Assert.Equal(6, p.TutorLvl);
				Assert.Equal("Lvl01", run.ActiveName);
				run.TapOn("platform1", "cldSlot1");
				// Once a wave waits, the next-wave hint; tapping that button brings the speed hint.
				Assert.True(OpensForm(run, "ttrNext", 300));
				int worms = PlayTests.Worms(run).Count;
				TapLevel(run, "btnNextWave");
				Assert.Equal(worms + 1, PlayTests.Worms(run).Count);
				Assert.Equal("ttrSpeed", run.ActiveName);
				TapLevel(run, "btnSpeed");
				Assert.Equal(8, p.TutorLvl);
				Assert.Equal(1, p.GameSpeed);
				Assert.Equal("Lvl01", run.ActiveName);
			}
		}
	}
}
