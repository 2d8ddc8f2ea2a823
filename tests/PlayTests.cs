/*
 * Plays the level screen at 854 × 480 and checks gold, mana, towers, bullets and spells after taps
 * and frames. Most tests enter through InLevel, which prepares profile 1 on map 1 and may write a
 * small text level to a temporary sd folder and load it. It then equips the weapons and starts.
 * The helpers reach the level's private managers through GameRun.Get, find towers by the name they
 * take from their platform, and fake experience with SetExp so upgrades need not wait for
 * shooting. RunUntil advances one frame at a time until a condition holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Views;
using Xunit;

namespace WormTD.Tests
{
	/// <summary>
	/// Playing a level (Lvl01.scr, WTDscreenGame): the equip form, the HUD, towers and their
	/// bullets, selling and upgrading, gold mines and alchemists, the emblems and game speed.
	/// </summary>
	public class PlayTests
	{
		/// <summary>
		/// Profile 1, every worm already met, with these weapons unlocked enters map 1 in that
		/// mode and sub-level (frmEquip opens). Given waves, the text level of LoadLevelFromSD
		/// takes its place: platform1 below and platform2 above one path along y 240, and the
		/// waves, each entries "type delayMs" apart by commas. Then the weapons are tapped into
		/// the slots in turn and the level started (not when weapons is null).
		/// </summary>
		internal static GameRun InLevel(byte mode, int sub, byte[] weapons, params string[] waves)
		{
			GameRun run = GameRun.AtMainMenu();
			Profile p = run.Profile;
			// Profile index 1 is SubProfileList[0], the one the weapons are unlocked in below.
			p.ActiveIdx = 1;
			p.ActivateSelectedSubProfile();
			p.GameMode = mode;
			p.LvlSelect = 1;
			p.SubLvlSelect = sub;
			// All 24 worm types are marked, so no info form about a new worm stops the level.
			for (int i = 0; i < 24; i++)
				p.SetNewEnemy(i);
			foreach (byte w in weapons ?? new byte[0])
				p.SubProfileList[0].UnlockWpn(w);
			run.Screens.ChangeScreen(Common.SCR_LEVEL_01);
			run.Frames(15);
			if (waves.Length > 0)
			{
				// Element records of the text level. Platform1's click area 368 280 432 320 has
				// its middle at (400, 300) and platform2's at (400, 170); these are the points
				// TapOn taps.
				List<string> lvl = new List<string> { "Background", "0", "level01.png", "False", "", "0 0", "854 480", "1 0", "0", "2" };
				for (int n = 1; n <= 2; n++)
					lvl.AddRange(new[] { "platform" + n, "8", "play.png", "True", "Green.png", "368 " + (n == 1 ? 280 : 150), "64 40", "1 0", "0",
						"", "False", "", n == 1 ? "368 280 432 320" : "368 150 432 190", "0", "", "False", "",
						"\\if ((|sltSelect >1) && (|twrType[" + n + "] =1))", "1", "|createTwr " + n, "0", "0 x", "False", "" });
				// One path named P from (0, 240) to (854, 240), followed by the wave count.
				lvl.AddRange(new[] { "1", "P", "0", "2", "0 240", "854 240", waves.Length.ToString() });
				foreach (string wave in waves)
				{
					string[] entries = wave.Split(',');
					lvl.Add(entries.Length.ToString());
					// Each wave is its entry count and then the entries on path P. For example, "1
					// 500, 1 300" becomes 2, "1 500 P", "1 300 P".
					lvl.AddRange(entries.Select(e => e.Trim() + " P"));
				}
				string dir = Path.Combine(run.Home, "sd");
				Directory.CreateDirectory(dir);
				File.WriteAllLines(Path.Combine(dir, "lv.txt"), lvl);
				// The level reads lv.txt from the folder this variable names.
				Environment.SetEnvironmentVariable("WTD_EXTERNAL_STORAGE", dir);
				Game(run).LoadLevelFromSD("lv.txt");
			}
			if (weapons == null)
				return run;
			// Weapons are tapped in array order, so the first one ends up behind cldSlot1, as
			// Build and the spell tests assume.
			foreach (byte w in weapons)
				run.TapOn("eqpWpn" + w);
			run.TapOn("btnStart");
			return run;
		}

		static GameRun InLevel(byte[] weapons, params string[] entries)
		{
			// Joins the entries into one wave. For example, (new byte[] { 2 }, "0 0", "5 1000")
			// gives the single wave "0 0,5 1000" of two worms; with no entries the packaged level
			// stays.
			return InLevel(0, 1, weapons, entries.Length > 0 ? new[] { string.Join(",", entries) } : new string[0]);
		}

		static WTDscreenGame Game(GameRun run)
		{
			return (WTDscreenGame)GameRun.Get<List<Screen>>(run.Screens, "m_screenList")[Common.SCR_LEVEL_01];
		}

		internal static List<enyWTDnormal> Worms(GameRun run)
		{
			return GameRun.Get<WaveManager>(Game(run), "m_waveMgr").EnemyList;
		}

		internal static List<Obraria> Elements(GameRun run)
		{
			return GameRun.Get<ObrariaManager>(Game(run), "m_imvMgr").ObrariaList;
		}

		static bTower Tower(GameRun run, int platform)
		{
			// A tower is named after its platform plus platform - 1, e.g. "platform10" on platform
			// 1 and "platform21" on platform 2. Returns null when no tower stands there.
			return Elements(run).OfType<bTower>().SingleOrDefault(t => t.Name == "platform" + platform + (platform - 1));
		}

		/// <summary>Chooses slot s, taps the platforms, and drops the choice again.</summary>
		internal static void Build(GameRun run, int slot, params int[] platforms)
		{
			run.TapOn("cldSlot" + slot);
			foreach (int n in platforms)
				run.TapOn("platform" + n);
			run.TapOn("cldSlot" + slot);
		}

		static void SetExp(bTower tower, int exp)
		{
			// Writes the private experience counter so an upgrade is offered at once instead of
			// after shooting.
			typeof(bTower).GetField("m_expNow", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(tower, exp);
		}

		internal static void TapAt(GameRun run, Obraria e)
		{
			float[] a = GameRun.Get<float[]>(e, "m_areaClick");
			run.Tap((a[0] + a[2]) / 2, (a[1] + a[3]) / 2);
		}

		/// <summary>Selects the tower unless it is, taps its upgrade button towards target (or its
		/// first one) and answers the form that opens with the button named.</summary>
		static string Upgrade(GameRun run, int platform, string target, string answer)
		{
			// State 1 is the selected tower showing its buttons. Tapping it again would hide them,
			// so it is tapped only when not selected.
			if (Tower(run, platform).State != 1)
				TapAt(run, Tower(run, platform));
			// Upgrade buttons carry their target at the end of EffectVal, e.g. a value ending in "
			// twrArrow3a".
			WTDbtnTowerUpg btn = Elements(run).OfType<WTDbtnTowerUpg>().First(b => target == null || b.EffectVal.EndsWith(" " + target));
			TapAt(run, btn);
			string form = run.ActiveName;
			run.TapOn(answer);
			return form;
		}

		internal static string Text(GameRun run, string name)
		{
			return GameRun.Get<List<string>>(run.Element(name), "m_text")[0];
		}

		internal static bool RunUntil(GameRun run, Func<bool> done, int frames)
		{
			// done is checked before each frame, so no frame runs if it already holds; it is
			// checked once more after the last frame.
			for (int i = 0; i < frames && !done(); i++)
				run.Frames(1);
			return done();
		}

		[Fact]
		public void EquipFormTogglesUnlockedWeaponsIntoTheSlotsAndStartsTheLevel()
		{
			using (GameRun run = InLevel(null))
			{
				Profile p = run.Profile;
				Assert.Equal("frmEquip", run.ActiveName);
				run.TapOn("eqpWpn2", "eqpWpn3");
				// Slot values after weapon 2 is placed; the eqpWpn3 tap changes nothing here.
				Assert.Equal(new byte[] { 2, 1, 1, 0 }, Enumerable.Range(0, 4).Select(i => p.GetSlotVal(i, 0)));
				run.TapOn("eqpWpn2");
				// Tapping a placed weapon takes it out of its slot again.
				Assert.Equal(1, p.GetSlotVal(0, 0));
				run.TapOn("eqpWpn2", "btnStart");
				Assert.Equal("Lvl01", run.ActiveName);
				run.Frames(60);
				Assert.NotEmpty(Worms(run));
				Assert.Equal("Gold 400", Text(run, "txtGold"));
				Assert.Equal("Shield 3", Text(run, "txtShield"));
				Assert.Equal("Mana 1000/1000", Text(run, "txtMana"));
				Assert.Equal("100", Text(run, "cldSlot1Cost"));
				// An empty slot chooses nothing.
				run.TapOn("cldSlot2");
				Assert.Equal(0, p.SlotSelect);
			}
		}

		[Fact]
		public void EverySlotTypeAndUpgradeTargetHasATowerWithItsBullets()
		{
			using (GameRun run = GameRun.AtMainMenu())
			{
				// The tower templates belong to the screen manager, so they can be checked at the
				// main menu without a level.
				TowerManager towers = GameRun.Get<TowerManager>(run.Screens, "m_towerMgr");
				Assert.Equal(new[] { 2, 3, 4, 5, 6, 12, 13, 14, 15, 16, 17, 18, 19, 20 }, towers.TowerList.Select(t => (int)t.Id).OrderBy(i => i));
				foreach (bTower t in towers.TowerList)
				{
					Assert.All(t.UpgChangeList, name => Assert.NotNull(towers.GetTemplateByName(name)));
					// Gold mines and alchemists shoot nothing; every other tower at each level.
					Assert.All(t.Bullet, b => Assert.Equal(t.Id == 5 || t.Id == 6, b == null));
				}
				// Each base tower and each "2" changes into the next stage.
				Assert.Equal(new[] { 1, 1, 1, 2, 2, 2 }, new byte[] { 2, 3, 4, 12, 13, 14 }.Select(id => towers.GetTemplateByType(id).UpgChangeList.Count));
			}
		}

		[Fact]
		public void TowerIsBuiltOnAFreePlatformForGoldAndNotWithoutEnough()
		{
			using (GameRun run = InLevel(new byte[] { 2 }))
			{
				Profile p = run.Profile;
				run.TapOn("cldSlot1");
				Assert.Equal(2, p.SlotSelect);
				run.TapOn("platform1");
				Assert.Equal(2, Tower(run, 1).Id);
				// 400 starting gold less the 100 the slot shows as its cost.
				Assert.Equal(300, p.GetGoldNow(0));
				Assert.Equal(2, p.TowerIdxList[0]);
				// The strip of platform1 below its tower takes no second tower.
				float[] a = GameRun.Get<float[]>(run.Element("platform1"), "m_areaClick");
				// Traced: platform1's area ends at y 320, so this tap lands at (400, 318).
				run.Tap((a[0] + a[2]) / 2, a[3] - 2);
				Assert.Single(Elements(run).OfType<bTower>());
				// 300 - 250 leaves 50, below the 100 a tower costs, so platform2 stays empty.
				p.AddGoldNow(-250);
				run.TapOn("platform2");
				Assert.Null(Tower(run, 2));
				Assert.Equal(50, p.GetGoldNow(0));
				// Tapping a slot again drops the choice.
				run.TapOn("cldSlot1");
				Assert.Equal(0, p.SlotSelect);
			}
		}

		[Fact]
		public void SoldTowerGivesGoldBackAndFreesItsPlatform()
		{
			using (GameRun run = InLevel(new byte[] { 2 }, "0 60000"))
			{
				Profile p = run.Profile;
				Build(run, 1, 1);
				TapAt(run, Tower(run, 1));
				Assert.Equal(1, Tower(run, 1).State);
				run.TapOn("TowerSell");
				Assert.Equal("frmAreYouSure", run.ActiveName);
				Assert.Equal("You get 75", Text(run, "txtSellPrice"));
				// 75 back of the 100 paid. After No the tower is still selected.
				run.TapOn("btnNo");
				Assert.Equal(1, Tower(run, 1).State);
				run.TapOn("TowerSell", "btnYes");
				Assert.Null(Tower(run, 1));
				Assert.DoesNotContain(Elements(run), e => e.Name == "TowerSell" || e.Name == "TowerUpg");
				// 300 + 75 gold, and TowerIdxList[0] goes back from 2 to 1.
				Assert.Equal(375, p.GetGoldNow(0));
				Assert.Equal(1, p.TowerIdxList[0]);
				// The platform takes a new tower.
				Build(run, 1, 1);
				Assert.NotNull(Tower(run, 1));
			}
		}

		[Fact]
		public void TowersShootWormsDeadForTheirGoldAndMana()
		{
			using (GameRun run = InLevel(new byte[] { 2 }, "0 0", "5 1000"))
			{
				Profile p = run.Profile;
				Build(run, 1, 1, 2);
				// Mana is cut to 500 so the mana a kill pays can show.
				p.AddManaNow(-500);
				BulletManager bullets = GameRun.Get<BulletManager>(Game(run), "m_bulletMgr");
				Assert.True(RunUntil(run, () => bullets.BulletList.Count > 0, 600));
				Assert.True(RunUntil(run, () => Worms(run).Any(w => w.NowHP < w.MaxHP), 60));
				Assert.True(RunUntil(run, () => Worms(run).Count == 0, 900));
				Assert.Equal(1, p.SubProfileList[0].EnyTotalList[0]);
				Assert.Equal(1, p.SubProfileList[0].EnyTotalList[5]);
				// The two towers took 200 of the 400. The two kills bring gold to 205 and mana to
				// 505, and the shield is still 3.
				Assert.Equal(205, p.GetGoldNow(0));
				Assert.Equal(505, p.GetManaNow(0));
				Assert.Equal(3, p.GetShieldNow(0));
			}
		}

		[Fact]
		public void UpgradeInPlaceNeedsExperienceAndGold()
		{
			using (GameRun run = InLevel(new byte[] { 2 }, "0 0", "0 4000", "0 4000", "0 4000"))
			{
				Profile p = run.Profile;
				Build(run, 1, 1);
				bTower tower = Tower(run, 1);
				// No experience yet: only the sell button.
				TapAt(run, tower);
				Assert.NotNull(run.Element("TowerSell"));
				Assert.Null(run.Element("TowerUpg"));
				TapAt(run, tower);
				// Shooting gives experience.
				Assert.True(RunUntil(run, () => tower.IsExpEnough(), 1200));
				// Gold is set to 50, below the 80 price, so the first Yes changes nothing.
				p.AddGoldNow(-p.GetGoldNow(0) + 50);
				p.SubProfileList[0].UpgLevel[Common.UPG_ARROW_PWR] = 2;
				TapAt(run, tower);
				run.TapOn("TowerUpg");
				Assert.Equal("frmLevelUp", run.ActiveName);
				Assert.Equal("Price 80", Text(run, "txtUpgPrice"));
				Assert.Equal("Power 27.5 > 35", Text(run, "txtUpgPwr"));
				Assert.Equal("Range 300 > 320", Text(run, "txtUpgArea"));
				run.TapOn("btnYes");
				Assert.Equal(0, tower.Level);
				Assert.Equal(50, p.GetGoldNow(0));
				p.AddGoldNow(100);
				run.TapOn("TowerUpg", "btnYes");
				Assert.Equal(1, tower.Level);
				// 150 - 80 = 70. The level-up spends the experience, so IsExpEnough is false
				// again.
				Assert.Equal(70, p.GetGoldNow(0));
				Assert.False(tower.IsExpEnough());
			}
		}

		[Fact]
		public void BranchUpgradesReplaceTheTowerOnceTheBuilderUpgradeIsBought()
		{
			using (GameRun run = InLevel(new byte[] { 2 }, "0 60000"))
			{
				Profile p = run.Profile;
				List<int> upg = p.SubProfileList[0].UpgLevel;
				p.AddGoldNow(5000);
				Build(run, 1, 1, 2);
				for (int i = 0; i < 2; i++)
				{
					SetExp(Tower(run, 1), 1000);
					Upgrade(run, 1, null, "btnYes");
				}
				Assert.Equal(2, Tower(run, 1).Level);
				// Level 2 without the arrow builder: the locked form, and nothing changes.
				SetExp(Tower(run, 1), 1000);
				// Upgrade returns the form that opened, read before it was answered.
				Assert.Equal("frmUpgLock", Upgrade(run, 1, null, "btnOk"));
				Assert.Equal(2, Tower(run, 1).Id);
				// Buying the arrow builder skill opens the branch upgrade for the tower.
				upg[Common.UPG_ARROW_UPG] = 5;
				// Chosen again, it offers the upgrade.
				TapAt(run, Tower(run, 1));
				int gold = p.GetGoldNow(0);
				Assert.Equal("frmLevelUp", Upgrade(run, 1, "twrArrow2", "btnYes"));
				// The change to twrArrow2 costs 160 and gives a new tower, id 12, at level 0.
				Assert.Equal(gold - 160, p.GetGoldNow(0));
				Assert.Equal(12, Tower(run, 1).Id);
				Assert.Equal(0, Tower(run, 1).Level);
				for (int i = 0; i < 2; i++)
				{
					SetExp(Tower(run, 1), 1000);
					Upgrade(run, 1, null, "btnYes");
				}
				SetExp(Tower(run, 1), 1000);
				Upgrade(run, 1, "twrArrow3a", "btnYes");
				Assert.Equal(15, Tower(run, 1).Id);
				// The other branch, on platform 2.
				for (int i = 0; i < 6; i++)
				{
					SetExp(Tower(run, 2), 1000);
					Upgrade(run, 2, i == 5 ? "twrArrow3b" : null, "btnYes");
				}
				Assert.Equal(18, Tower(run, 2).Id);
				// Each replacement keeps its platform's name, so it is drawn once, sorted.
				Assert.Equal(2, Elements(run).Count(e => e.Name.StartsWith("platform") && e is bTower));
				Assert.Equal(new[] { 0, 1 }, new[] { Tower(run, 1).PlatformIdx, Tower(run, 2).PlatformIdx });
			}
		}

		[Fact]
		public void MultipleShotTowerHitsThreeWormsInOneVolley()
		{
			using (GameRun run = InLevel(new byte[] { 2 }, "0 15000", "0 0", "0 0", "0 0"))
			{
				// The builder skill is bought first, so the six upgrades reach twrArrow3a as on
				// platform 1 in the branch test.
				run.Profile.SubProfileList[0].UpgLevel[Common.UPG_ARROW_UPG] = 5;
				run.Profile.AddGoldNow(5000);
				Build(run, 1, 1);
				for (int i = 0; i < 6; i++)
				{
					SetExp(Tower(run, 1), 1000);
					Upgrade(run, 1, i == 5 ? "twrArrow3a" : null, "btnYes");
				}
				Assert.Equal(15, Tower(run, 1).Id);
				BulletManager bullets = GameRun.Get<BulletManager>(Game(run), "m_bulletMgr");
				// The first volley finds one worm in range, the next all three.
				Assert.True(RunUntil(run, () => bullets.BulletList.Count > 1, 900));
				// Three bullets at once, one for each worm then in range.
				Assert.Equal(3, bullets.BulletList.Count);
			}
		}

		[Fact]
		public void GoldMineAndAlchemistPayOverTime()
		{
			using (GameRun run = InLevel(new byte[] { 5, 6 }, "0 60000"))
			{
				Profile p = run.Profile;
				Build(run, 1, 1);
				Build(run, 2, 2);
				p.AddManaNow(-500);
				// 400 less 300 for both buildings leaves 100.
				Assert.Equal(100, p.GetGoldNow(0));
				Assert.True(RunUntil(run, () => p.GetGoldNow(0) > 100, 155));
				// One payment of 15 gold, and below it one of 20 mana, comes within 155 frames.
				// 160 more frames bring one more of each, giving 130 and 540.
				Assert.Equal(115, p.GetGoldNow(0));
				Assert.True(RunUntil(run, () => p.GetManaNow(0) > 500, 155));
				Assert.Equal(520, p.GetManaNow(0));
				run.Frames(160);
				Assert.Equal(130, p.GetGoldNow(0));
				Assert.Equal(540, p.GetManaNow(0));
			}
		}

		[Fact]
		public void IncomeTimerPaysWhenItEqualsTheRate()
		{
			using (GameRun run = InLevel(new byte[] { 5 }, "0 60000"))
			{
				Build(run, 1, 1);
				bTower mine = Tower(run, 1);
				Profile p = run.Profile;
				// The income timer starts at 0. The first Update below advances it by 5 and the
				// next two by nothing.
				typeof(bTower).GetField("m_atkRateNow", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mine, 0f);
				// Update is called directly, outside the frame loop, with the level's worms and
				// elements.
				for (int i = 0; i < 3; i++)
					mine.Update(i == 0 ? 5f : 0f, Worms(run), GameRun.Get<ObrariaManager>(Game(run), "m_imvMgr"), null, new Android.Media.MediaPlayer(), null, null, null);
				Assert.Equal(265, p.GetGoldNow(0));
			}
		}

		[Fact]
		public void MeteorHitsAndFrostFreezesTheWormsWhereReleasedForMana()
		{
			using (GameRun run = InLevel(new byte[] { 7, 8 }, "0 0", "0 0"))
			{
				Profile p = run.Profile;
				run.Frames(60);
				enyWTDnormal worm = Worms(run)[0];
				run.TapOn("cldSlot1");
				Assert.Equal(7, p.SlotSelect);
				// The touch goes down away from the worm and is dragged onto it. The meteor lands
				// where the finger is lifted, costing 100 mana and leaving the worm at 80 HP.
				run.Touch(MotionEventActions.Down, 400, 100);
				run.Touch(MotionEventActions.Move, worm.PosX, worm.PosY);
				run.Touch(MotionEventActions.Up, worm.PosX, worm.PosY);
				Assert.Equal(80, worm.NowHP);
				Assert.Equal(900, p.GetManaNow(0));
				Assert.Equal(0, p.SlotSelect);
				run.TapOn("cldSlot2");
				// Frost costs another 100 mana. The frozen worm keeps its x for 60 frames and
				// moves again within 120 more.
				run.Tap(worm.PosX, worm.PosY);
				Assert.Equal(800, p.GetManaNow(0));
				float x = worm.PosX;
				run.Frames(60);
				Assert.Equal(x, worm.PosX);
				Assert.True(RunUntil(run, () => worm.PosX > x, 120));
			}
		}

		[Fact]
		public void SpellReleasedInTheBottomBarOrWithoutManaIsCancelled()
		{
			using (GameRun run = InLevel(new byte[] { 7 }, "0 0"))
			{
				Profile p = run.Profile;
				run.Frames(60);
				enyWTDnormal worm = Worms(run)[0];
				run.TapOn("cldSlot1");
				run.Touch(MotionEventActions.Down, worm.PosX, worm.PosY);
				// Lifted at y 430, in the bottom bar: the slot choice is dropped and no mana is
				// spent.
				run.Touch(MotionEventActions.Up, worm.PosX, 430);
				Assert.Equal(0, p.SlotSelect);
				Assert.Equal(1000, p.GetManaNow(0));
				p.AddManaNow(-950);
				run.TapOn("cldSlot1");
				// With 50 mana the spell does not fire: no mana is spent and the worm keeps full
				// HP.
				run.Tap(worm.PosX, worm.PosY);
				Assert.Equal(0, p.SlotSelect);
				Assert.Equal(50, p.GetManaNow(0));
				Assert.Equal(worm.MaxHP, worm.NowHP);
			}
		}

		[Fact]
		public void SpeedButtonRunsTheLevelTwiceAsFast()
		{
			using (GameRun run = InLevel(new byte[0], "0 0"))
			{
				// Two frames first, so the first worm is out before its x is read.
				run.Frames(2);
				enyWTDnormal worm = Worms(run)[0];
				float x = worm.PosX;
				run.Frames(30);
				float step = worm.PosX - x;
				run.TapOn("btnSpeed");
				Assert.Equal(1, run.Profile.GameSpeed);
				x = worm.PosX;
				run.Frames(30);
				// The same 30 frames at speed 1 cover twice the distance, to one decimal place.
				Assert.Equal(2 * step, worm.PosX - x, 1);
				run.TapOn("btnSpeed");
				Assert.Equal(0, run.Profile.GameSpeed);
			}
		}
	}
}
