/*
 * Checks that a new run goes from the logo to a loaded main menu within 120 frames and writes a
 * save file.
 */
using Xunit;

namespace WormTD.Tests
{
	public class StartTests
	{
		[Fact]
		public void LogoLoadsTheRestAndEndsOnTheMainMenu()
		{
			using (GameRun run = new GameRun())
			{
				Assert.Equal(Common.SCR_LOGO, run.ScreenIdx);
				run.Frames(120);
				Assert.True(run.Screens.IsLoaded);
				Assert.Equal(Common.SCR_MAIN_MENU, run.ScreenIdx);
				Assert.True(System.IO.File.Exists(run.SaveFile));
			}
		}
	}
}
