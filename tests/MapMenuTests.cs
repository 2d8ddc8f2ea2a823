/*
 * Drives the level select screen from a fresh profile 3. It checks which maps, sub-levels and
 * modes can be chosen and what WTDscreenGame.LoadLevel puts in the level: background, platforms,
 * paths and waves, read through private fields with GameRun.Get. Scores are written straight into
 * the profile with SetScore, which unlocks maps and modes without playing them. The last test
 * loads every name the menu can build and checks the whole pack.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace WormTD.Tests
{
	/// <summary>
	/// The level select screen (MapMenu.scr, WTDscreenMapMenu) and the level pack it leads to
	/// (lvl.ldt, read by WTDscreenGame.LoadLevel).
	/// </summary>
	public class MapMenuTests
	{
		/// <summary>The map menu with profile 3 made as the main menu makes it.</summary>
		internal static GameRun AtMapMenu()
		{
			GameRun run = GameRun.AtMainMenu();
			// Profile 3 is SubProfileList[2], which SetScore writes.
			run.Profile.ActiveIdx = 3;
			run.Profile.ActivateSelectedSubProfile();
			run.Screens.ChangeScreen(Common.SCR_MAP_MENU);
			run.Frames(15);
			return run;
		}

		static Obraria Element(Screen screen, string name)
		{
			return GameRun.Get<ObrariaManager>(screen, "m_imvMgr").GetObraria(name);
		}

		static List<bPath> Paths(Screen game)
		{
			return GameRun.Get<PathManager>(game, "m_pathMgr").PathList;
		}

		static List<WaveData> Waves(Screen game)
		{
			return GameRun.Get<WaveManager>(game, "m_waveMgr").WaveDataList;
		}

		static void SetScore(GameRun run, int mode, int lvl, int sub, int stars)
		{
			// Map and sub-level count from 1 here and from 0 in the profile. For example,
			// SetScore(run, 0, 1, 3, 1) gives one star to sub-level 3 of map 1 in mode 0.
			run.Profile.SubProfileList[2].MapDataList[mode][lvl - 1].SetScore(sub - 1, stars);
		}

		[Fact]
		public void PlayLoadsTheChosenLevelAndOpensItsEquipForm()
		{
			using (GameRun run = AtMapMenu())
			{
				run.TapOn("btnMode0", "btnMap1", "btnSub1", "btnPlay");
				Assert.Equal(Common.SCR_LEVEL_01, run.ScreenIdx);
				Assert.Equal("frmEquip", run.ActiveName);
				Assert.Equal("level01.png", GameRun.Get<string>(Element(run.Screen, "Background"), "m_texName"));
				// One path from (0, 220) to (854, 220), its points flattened to x, y pairs. There
				// are two waves, each of two type-0 worms.
				Assert.Equal(new[] { 0, 220, 854, 220 }, Paths(run.Screen).Single().PointList.SelectMany(p => new[] { (int)p.X, (int)p.Y }));
				Assert.Equal(new[] { "0 0", "0 0" }, Waves(run.Screen).Select(w => string.Join(" ", w.TypeList)));
				// a platform builds only while a tower slot is chosen
				run.TapOn("btnStart", "platform1");
				Assert.DoesNotContain(GameRun.Get<ObrariaManager>(run.Screen, "m_imvMgr").ObrariaList, o => o is bTower);

				// another map and sub-level: its own background, paths and waves
				SetScore(run, 0, 1, 3, 1);
				run.Screens.ChangeScreen(Common.SCR_MAP_MENU);
				run.TapOn("btnMap2", "btnSub3", "btnPlay");
				Assert.Equal(Common.SCR_LEVEL_01, run.ScreenIdx);
				Assert.Equal("frmEquip", run.ActiveName);
				Assert.Equal("level02.png", GameRun.Get<string>(Element(run.Screen, "Background"), "m_texName"));
				Assert.Equal(150, (int)Paths(run.Screen).Single().PointList[0].Y);
				Assert.Equal(5, Waves(run.Screen).Count);
				Assert.Equal(2, Waves(run.Screen).SelectMany(w => w.TypeList).Max());
			}
		}

		[Fact]
		public void LockedMapsAndModesCannotBeChosenAndTheStarsShowTheScores()
		{
			using (GameRun run = AtMapMenu())
			{
				// On a fresh profile map 2 and modes 1 and 2 are locked, so none of these taps
				// changes the choice.
				run.TapOn("btnMap2", "btnMode1", "btnMode2");
				Assert.Equal(1, run.Profile.LvlSelect);
				Assert.Equal(0, run.Profile.GameMode);

				SetScore(run, 0, 1, 3, 1);
				run.TapOn("btnMap2");
				Assert.Equal(2, run.Profile.LvlSelect);
				Assert.Equal("Map 2 - Laboratory", run.Profile.ParseScrptTxt.Parse(((ImvScriptText)Element(run.Screen, "txtLvlName")).ScriptText));

				// normal and survival open once the last easy map is cleared; a mode starts at map 1
				SetScore(run, 0, 10, 3, 2);
				run.TapOn("btnMode2");
				Assert.Equal(2, run.Profile.GameMode);
				Assert.Equal(1, run.Profile.LvlSelect);
				run.TapOn("btnMode0", "btnMap1");

				// stars of map 1: none, none, one
				List<string> shown = new List<string>();
				for (int sub = 1; sub <= 3; sub++)
				{
					ImvScriptStill star = (ImvScriptStill)Element(run.Screen, "subStar" + sub);
					// The shown texture is the one whose script the button parser first finds
					// true. With one star on sub-level 3, that gives the list below.
					shown.Add(star.TexDataList[star.ScriptList.FindIndex(s => run.Profile.ParserScrptBtn.Parse(s))].AtlasTex);
				}
				Assert.Equal(new[] { "star0.png", "star0.png", "star1.png" }, shown);
			}
		}

		[Fact]
		public void BackKeyAndBackButtonReturnToTheMainMenu()
		{
			using (GameRun run = AtMapMenu())
			{
				// Back on this screen goes to the main menu rather than leaving the game.
				run.Back();
				Assert.Equal(Common.SCR_MAIN_MENU, run.ScreenIdx);
				Assert.False(run.Activity.IsFinishing);

				run.Screens.ChangeScreen(Common.SCR_MAP_MENU);
				run.TapOn("btnBack");
				Assert.Equal(Common.SCR_MAIN_MENU, run.ScreenIdx);
			}
		}

		[Fact]
		public void UnknownLevelNameLeavesTheLevelAsItWas()
		{
			using (GameRun run = AtMapMenu())
			{
				run.TapOn("btnPlay");
				WTDscreenGame game = (WTDscreenGame)run.Screen;
				bPath path = Paths(game).Single();
				WaveData wave = Waves(game)[0];
				Obraria background = Element(game, "Background");

				// There is no file of that name, so the level keeps the very same path, wave and
				// background objects.
				game.LoadLevel("lv9s99s9.ldt");
				Assert.Same(path, Paths(game).Single());
				Assert.Same(wave, Waves(game)[0]);
				Assert.Same(background, Element(game, "Background"));
			}
		}

		[Fact]
		public void EveryLevelTheMenuCanChooseHasItsBackgroundPlatformsPathsAndWaves()
		{
			using (GameRun run = AtMapMenu())
			{
				run.TapOn("btnPlay");
				WTDscreenGame game = (WTDscreenGame)run.Screen;
				HashSet<int> types = new HashSet<int>();
				for (int mode = 0; mode < 3; mode++)
					for (int lvl = 1; lvl <= 10; lvl++)
						for (int sub = 1; sub <= 3; sub++)
						{
							// For example, mode 0, map 1, sub 3 gives "lv0s01s3.ldt" with
							// background "level01.png"; 3 × 10 × 3 makes 90 files.
							string name = "lv" + mode + "s" + lvl.ToString("00") + "s" + sub + ".ldt";
							game.LoadLevel(name);
							Assert.Equal("level" + lvl.ToString("00") + ".png", GameRun.Get<string>(Element(game, "Background"), "m_texName"));

							List<Obraria> platforms = GameRun.Get<ObrariaManager>(game, "m_imvMgr").ObrariaList.FindAll(o => o.Name.Contains("platform"));
							Assert.InRange(platforms.Count, 1, 9);
							for (int n = 0; n < platforms.Count; n++)
							{
								// Platforms are numbered from 1 in list order, and each one's
								// script builds on its own number.
								Assert.Equal("platform" + (n + 1), platforms[n].Name);
								Assert.Equal(new[] { "|createTwr " + (n + 1) }, GameRun.Get<List<string>>(platforms[n], "m_trueScript"));
							}

							// survival loops over the last five waves, so it needs five
							Assert.NotEmpty(Paths(game));
							Assert.InRange(Waves(game).Count, mode == 2 ? 5 : 2, 9);
							foreach (WaveData wave in Waves(game))
							{
								// Every path a wave names must exist in the level's path manager.
								Assert.All(wave.PathList, p => Assert.NotNull(GameRun.Get<PathManager>(game, "m_pathMgr").GetPathByName(p)));
								types.UnionWith(wave.TypeList.Select(t => (int)t));
							}
						}
				// Over all 90 levels, the worm types used are exactly 0 to 23.
				Assert.Equal(Enumerable.Range(0, 24), types.OrderBy(t => t));
			}
		}
	}
}
