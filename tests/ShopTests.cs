/*
 * Drives the upgrade, dictionary and award forms by taps from the map menu, then checks the texts,
 * marks and profile values they show. Shown and Mark read a named element by re-running its
 * scripts against the current profile. Each call therefore reflects profile changes made just
 * before it, even without a tap. The purchase test checks its result a second time in a new run
 * started on the first run's home.
 */
using Xunit;

namespace WormTD.Tests
{
	/// <summary>
	/// The upgrade shop, dictionary and awards: forms of MapMenu.scr, opened from the buttons at the
	/// bottom of the level select screen.
	/// </summary>
	public class ShopTests
	{
		/// <summary>
		/// Parses the element's script text at call time, so the result follows the current profile
		/// rather than a cached value.
		/// </summary>
		static string Shown(GameRun run, string name)
		{
			return run.Profile.ParseScrptTxt.Parse(((ImvScriptText)run.Element(name)).ScriptText);
		}

		/// <summary>The sub-image a mark (an ImvScriptStill) shows now, or "" for none.</summary>
		static string Mark(GameRun run, string name)
		{
			ImvScriptStill mark = (ImvScriptStill)run.Element(name);
			// The first script that parses true wins, and its index picks the matching TexDataList
			// entry, so both lists must stay aligned.
			int i = mark.ScriptList.FindIndex(s => run.Profile.ParserScrptBtn.Parse(s));
			return i < 0 ? "" : mark.TexDataList[i].AtlasTex;
		}

		[Fact]
		public void BuyingAnUpgradeSpendsThePriceRaisesTheLevelAndIsSaved()
		{
			string home;
			int price;
			using (GameRun run = MapMenuTests.AtMapMenu())
			{
				home = run.Home;
				// Gives the entry at index 2 a known balance, so the cost and the remaining
				// balance can be checked exactly.
				run.Profile.SubProfileList[2].Crystal = 1000;
				run.TapOn("btnUpgrade", "btnUpg2");
				Assert.Equal("frmUpg1", run.ActiveName);
				Assert.Equal("To Arms", Shown(run, "txtUpgName"));
				// The price is read from the profile, not written into the test. For example, a
				// price of 300 should show "700 crystals" after buying.
				price = run.Profile.GetUpgCostSelect();
				Assert.Equal("Price " + price + " crystals", Shown(run, "txtUpgCost"));

				run.TapOn("btnBuy");
				Assert.Equal("frmUpg1", run.ActiveName);
				Assert.Equal("Lv 1", Shown(run, "txtUpgLevel2"));
				Assert.Equal((1000 - price) + " crystals", Shown(run, "txtCrystal"));
			}
			// Tapping btnUpg2 selects the upgrade stored at UpgLevel[1]. The new run must still
			// see that level and the reduced balance.
			using (GameRun run = GameRun.AtMainMenu(home))
			{
				Assert.Equal(1, run.Profile.SubProfileList[2].UpgLevel[1]);
				Assert.Equal(1000 - price, run.Profile.SubProfileList[2].Crystal);
			}
		}

		[Fact]
		public void RefusedUpgradeShowsWhyAndPagesTurnAndClose()
		{
			using (GameRun run = MapMenuTests.AtMapMenu())
			{
				run.Profile.SubProfileList[2].Crystal = 0;
				// Buy is tapped with zero crystals before any upgrade is picked, so the level
				// checked afterwards is upgrade 0's.
				run.TapOn("btnUpgrade", "btnBuy");
				Assert.Equal("frmUpgFail", run.ActiveName);
				Assert.Equal("Sorry, not enough crystal", Shown(run, "txtUpgFail"));
				Assert.Equal(0, run.Profile.GetUpgLevel(0));
				run.Back();
				Assert.Equal("frmUpg1", run.ActiveName);

				// Master Builder needs the three builders at level 4 first
				run.Profile.SubProfileList[2].Crystal = 100000;
				run.TapOn("btnNext", "btnUpg10", "btnBuy");
				Assert.Equal("frmUpgFail", run.ActiveName);
				Assert.Equal("Sorry, please complete\rthe requirement first", Shown(run, "txtUpgFail"));
				run.TapOn("btnFailOk");
				Assert.Equal("frmUpg2", run.ActiveName);
				// A refused purchase must leave the balance untouched.
				Assert.Equal(100000, run.Profile.SubProfileList[2].Crystal);

				run.TapOn("btnPrev");
				Assert.Equal("frmUpg1", run.ActiveName);
				run.Back();
				Assert.Equal("MapMenu", run.ActiveName);
				run.TapOn("btnUpgrade", "btnClose");
				Assert.Equal("MapMenu", run.ActiveName);
			}
		}

		[Fact]
		public void DictionaryEntryUnlockedInPlayShowsUnlocked()
		{
			using (GameRun run = MapMenuTests.AtMapMenu())
			{
				run.TapOn("btnDictionary", "btnDct2");
				Assert.Equal("Scuter Worm", Shown(run, "txtDctName"));
				Assert.Equal("lock.png", Mark(run, "dctMark2"));
				Assert.Equal("", Mark(run, "dctMark1"));

				// map 1 sub-level 2 sends a scuter worm (type 1) in its first wave
				run.Back();
				run.TapOn("btnSub2", "btnPlay", "btnStart");
				// Runs enough frames for the first wave to appear, which clears the lock on
				// dictionary entry (1, 0).
				run.Frames(150);
				Assert.False(run.Profile.IsDctLock(1, 0));

				// Jumps straight back to the map menu instead of leaving the level through taps.
				run.Screens.ChangeScreen(Common.SCR_MAP_MENU);
				run.TapOn("btnDictionary", "btnDct2");
				Assert.Equal("modeOn.png", Mark(run, "dctMark2"));
			}
		}

		[Fact]
		public void AwardsShowNameProgressAndLock()
		{
			using (GameRun run = MapMenuTests.AtMapMenu())
			{
				run.TapOn("btnAwards", "btnAwd1");
				Assert.Equal("Builder Apprentice", Shown(run, "txtAwdName"));
				Assert.Equal("", Shown(run, "txtAwdClear"));
				Assert.Equal("lock.png", Mark(run, "awdLockSelect"));

				// Clears the lock flag directly. Because Shown and Mark re-parse, the next reads
				// show the cleared state.
				run.Profile.SubProfileList[2].AwdLockList[0] = false;
				Assert.Equal("-Cleared-     (1000 crystal added)", Shown(run, "txtAwdClear"));
				Assert.Equal("clear.png", Mark(run, "awdLockSelect"));
				Assert.Equal("", Mark(run, "awdMark1"));

				// Two Next taps reach the third award page, where button 42 lives.
				run.TapOn("btnNext", "btnNext", "btnAwd42");
				Assert.Equal("frmAwd3", run.ActiveName);
				Assert.Equal("Master Collector", Shown(run, "txtAwdName"));
				// With only award 1 cleared, the count of the other awards reads 1 of 41.
				Assert.Equal("Collect all other Awards\r(1 of 41)", Shown(run, "txtAwdInfo"));
				Assert.Equal("lock.png", Mark(run, "awdMark42"));
			}
		}
	}
}
