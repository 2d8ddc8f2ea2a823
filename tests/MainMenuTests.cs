/*
 * Checks the main menu against the profile it shows. Slot texts are read by running each text
 * element's script through the profile's parser (Shown), and profiles are made by tapping the
 * on-screen keys. Tests that touch the save dispose one GameRun and open another on the same home
 * folder to read the file back. Billing is reached through the activity's service connection,
 * whose handler reports the products asked for and records purchases.
 */
using Xamarin.InAppBilling;
using Xunit;

namespace WormTD.Tests
{
	/// <summary>
	/// The main menu as MainMenu.scr joins it to the profile: profile slots, the create form and
	/// its keyboard, deleting, buying crystals and leaving.
	/// </summary>
	public class MainMenuTests
	{
		static string Shown(GameRun run, string name)
		{
			// Parses the element's script text the way the menu shows it, e.g. "1. Bob" for
			// txtName1 once slot 1 holds Bob.
			return run.Profile.ParseScrptTxt.Parse(((ImvScriptText)run.Element(name)).ScriptText);
		}

		[Fact]
		public void ProfileCreatedByTapsIsReadBackAtTheNextStart()
		{
			string home;
			using (GameRun run = GameRun.AtMainMenu())
			{
				home = run.Home;
				run.TapOn("btnProfile1");
				Assert.Equal("frmCreate", run.ActiveName);
				// key_cap toggles capitals, so these taps type "B", then "o" and "b" after the
				// second toggle, giving "Bob".
				run.TapOn("key_cap", "key_b", "key_cap", "key_o", "key_b", "btnOk");
				Assert.Equal(Common.SCR_MAP_MENU, run.ScreenIdx);
			}
			using (GameRun run = GameRun.AtMainMenu(home))
			{
				Assert.Equal("1. Bob", Shown(run, "txtName1"));
				Assert.Equal("1000 crystals", Shown(run, "txtCrystal1"));
				Assert.Equal("2. Create new profile", Shown(run, "txtName2"));
				// Text after a command is kept whole.
				Assert.Equal("Bob!", run.Profile.ParseScrptTxt.Parse("\\if (|isExist[1]) {|name[1]} {\"\"}\"!\""));
				run.TapOn("btnProfile1");
				Assert.Equal(Common.SCR_MAP_MENU, run.ScreenIdx);
			}
		}

		[Fact]
		public void SaveWithAShorterWeaponListIsReadBack()
		{
			string home;
			using (GameRun run = GameRun.AtMainMenu())
			{
				home = run.Home;
				// As an earlier build with one weapon less wrote it.
				run.Profile.SubProfileList[0].WpnLockList.RemoveAt(20);
				// The values written after the shortened list, the first kill count and the next
				// profile's name, must still land in their places, and the missing weapon must
				// read back as locked.
				run.Profile.SubProfileList[0].EnyTotalList[0] = 7;
				run.Profile.SubProfileList[1].Name = "amy";
				run.Activity.UpdateData();
			}
			using (GameRun run = GameRun.AtMainMenu(home))
			{
				Assert.Equal(7, run.Profile.SubProfileList[0].EnyTotalList[0]);
				Assert.True(run.Profile.SubProfileList[0].IsWpnLock(20));
				Assert.Equal("amy", run.Profile.SubProfileList[1].Name);
			}
		}

		[Fact]
		public void KeysTypeSymbolsCapitalsAndEraseAndCancelSavesNothing()
		{
			using (GameRun run = GameRun.AtMainMenu())
			{
				// Traced: q; symbols on, so q and w give 1 and 2; symbols off; capitals on, so a
				// gives A; back erases it. The result is "q12".
				run.TapOn("btnProfile3", "key_q", "key_syb", "key_q", "key_w", "key_syb", "key_cap", "key_a", "key_bck");
				Assert.Equal("q12", GameRun.Get<string>(run.Profile, "m_editText"));
				run.TapOn("btnCancel");
				Assert.Equal("MainMenu", run.ActiveName);
				Assert.False(run.Profile.IsExist(3));
			}
		}

		[Fact]
		public void NameAnotherSlotHoldsOpensTheFailureForm()
		{
			using (GameRun run = GameRun.AtMainMenu())
			{
				run.Profile.SubProfileList[0].Name = "bob";
				run.TapOn("btnProfile2", "key_b", "key_o", "key_b", "btnOk");
				Assert.Equal("frmFail", run.ActiveName);
				Assert.Equal("Sorry, that name is\ralready exist", Shown(run, "txtFail"));
				Assert.False(run.Profile.IsExist(2));
				run.TapOn("btnFailOk");
				Assert.Equal("frmCreate", run.ActiveName);
				// Three erasures empty the name, and an empty name opens frmFail with the other
				// message.
				run.TapOn("key_bck", "key_bck", "key_bck", "btnOk");
				Assert.Equal("frmFail", run.ActiveName);
				Assert.Equal("Sorry, the server is\ralready full", Shown(run, "txtFail"));
			}
		}

		[Fact]
		public void DeleteWaitsForYesAndIsSaved()
		{
			string home;
			using (GameRun run = GameRun.AtMainMenu())
			{
				home = run.Home;
				SubProfile amy = run.Profile.SubProfileList[1];
				amy.Name = "amy";
				amy.Crystal = 100000;
				// Buys two skill upgrades so that deleting the profile has something to reset.
				amy.UpgradeSelectedUpg(Common.UPG_ARROW_UPG);
				amy.UpgradeSelectedUpg(Common.UPG_SLOT);
				run.Activity.UpdateData();
				run.TapOn("btnDelete2");
				Assert.Equal("frmDelete", run.ActiveName);
				run.TapOn("btnNo");
				Assert.Equal("MainMenu", run.ActiveName);
				Assert.True(run.Profile.IsExist(2));
				run.TapOn("btnDelete2", "btnYes");
				Assert.Equal("MainMenu", run.ActiveName);
				Assert.False(run.Profile.IsExist(2));
				// Nothing of the skills stays: the builder's weapon and the extra slot are locked.
				Assert.True(amy.IsWpnLock(12));
				Assert.Equal(0, amy.SlotList[3].Value);
			}
			using (GameRun run = GameRun.AtMainMenu(home))
				Assert.False(run.Profile.IsExist(2));
		}

		[Fact]
		public void TransitionEndingExactlyOnTimeEntersItsScreen()
		{
			using (GameRun run = GameRun.AtMainMenu())
			{
				Screen menu = run.Screen;
				menu.ScreenChildActivate(0);
				ScreenTransition trans = new ScreenTransition(0.2f);
				trans.Activate(menu, menu, true, "");
				// Two steps of 0.1 reach the 0.2 duration exactly. ActiveIdx -1 means the child
				// form was closed.
				trans.Draw(0.1f);
				trans.Draw(0.1f);
				Assert.Equal(-1, menu.ActiveIdx);
			}
		}

		[Fact]
		public void UnpaidPurchaseAddsNothingAndRecordedOneAddsCrystals()
		{
			string home;
			using (GameRun run = GameRun.AtMainMenu())
			{
				home = run.Home;
				run.Profile.SubProfileList[0].Name = "bob";
				InAppBillingHandler billing = GameRun.Get<InAppBillingServiceConnection>(run.Activity, "m_serviceConnection").BillingHandler;
				string asked = "";
				// Collects each product id the buy buttons ask for. Here every request ends in
				// this error, and no crystals are added.
				billing.BuyProductError += (code, sku) => asked += sku + " ";
				run.TapOn("btnBuy", "btnBuy0", "btnBuy1", "btnBuy2", "btnBuy3");
				Assert.Equal("crystal_4000 crystal_8000 crystal_16000 crystal_2000 ", asked);
				Assert.Equal("Crystals: 1000", Shown(run, "txtCrystal"));
				// Recording a purchase adds its crystals to the active profile (1000 + 2000), and
				// the new total is saved.
				billing.RecordPurchase("crystal_2000");
				Assert.Equal("Crystals: 3000", Shown(run, "txtCrystal"));
			}
			using (GameRun run = GameRun.AtMainMenu(home))
				Assert.Equal("3000", run.Profile.GetCrystal(1));
		}

		[Fact]
		public void ExitButtonAndBackWithNoFormOpenLeaveTheGame()
		{
			using (GameRun run = GameRun.AtMainMenu())
			{
				run.TapOn("btnExit");
				Assert.True(run.Activity.IsFinishing);
			}
			using (GameRun run = GameRun.AtMainMenu())
			{
				run.TapOn("btnBuy");
				// With the buy form open, Back closes only the form; the second Back leaves the
				// game.
				run.Back();
				Assert.Equal("MainMenu", run.ActiveName);
				Assert.False(run.Activity.IsFinishing);
				run.Back();
				Assert.True(run.Activity.IsFinishing);
			}
		}
	}
}
