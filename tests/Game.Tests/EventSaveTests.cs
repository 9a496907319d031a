/*
 * Event and save tests run the game against a local HTTP listener that answers the game's event
 * poll with a reply the test chooses. Poll makes a poll happen at once by zeroing the poll timer
 * through reflection and stepping the engine a single time. The save tests depend on the directory
 * that StartPastTutorial returns: passing it to TestGame.Start or Restart brings the game back on
 * the same save, so values written on pause, on quit or on the exit question can be checked
 * afterwards. The cheat panel is switched on through an environment variable that is read at
 * restart.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using GFramework;
using UnityEngine;
using Xunit;

/// <summary>Events from the server poll, save and load, settings, the back key and the cheat panel.</summary>
public class EventSaveTests
{
	/// <summary>Answers the game's event poll with Reply, as the game's server would.</summary>
	static class PollServer
	{
		/// <summary>
		/// Read again for each request, so setting it changes the answer to the next poll; the
		/// value is shared by every test in the process.
		/// </summary>
		public static string Reply = "None";
		public static readonly string Address;

		static PollServer()
		{
			// Binding port 0 lets the system choose a free port, which is read and then released
			// so the HttpListener can take it.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Address = "http://127.0.0.1:" + port;
			HttpListener listener = new HttpListener();
			// HttpListener prefixes must end in a slash.
			listener.Prefixes.Add(Address + "/");
			listener.Start();
			// The loop never ends, so the listener answers polls for the whole test process.
			Task.Run(() =>
			{
				while (true)
				{
					// Blocks until the game makes a request.
					HttpListenerContext context = listener.GetContext();
					// The reply is encoded when the request arrives, so it always holds the latest
					// value of Reply.
					byte[] body = Encoding.UTF8.GetBytes(Reply);
					context.Response.OutputStream.Write(body, 0, body.Length);
					// Closing the response sends it to the game.
					context.Response.Close();
				}
			});
		}
	}

	/// <summary>The next poll is due now and the server answers the reply.</summary>
	static void Poll(string reply)
	{
		PollServer.Reply = reply;
		Engine.ServerAddress = PollServer.Address;
		// mTimer is a private instance field; setting it to 0 makes the next poll due, and if the
		// field were renamed GetField would return null and SetValue would throw.
		typeof(OnlineServiceManager).GetField("mTimer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(OnlineServiceManager.instance, 0f);
		// A single step runs the poll that is now due.
		Engine.Step();
	}

	/// <summary>
	/// The noel, halloween and veteran tests all check this one button.
	/// </summary>
	static bool EventBtnShown => SingletonMono<CanvasManager>.instance.mHalloweenBtn.gameObject.activeSelf;

	/// <summary>
	/// Six taps at the middle of the screen kill the first enemy, and the ten-second wait lets its
	/// drops land; the tests expect this to give exactly 1 candy during an event.
	/// </summary>
	const string KillEnemy = "tap 540 900;tap 540 900;tap 540 900;tap 540 900;tap 540 900;tap 540 900;wait 10";

	[Fact]
	public void NoelFromThePollDropsCandyAndTheFirstTierPaysItsDiamonds()
	{
		TestGame.StartPastTutorial();
		PollServer.Reply = "noel";
		Engine.ServerAddress = PollServer.Address;
		// Without Poll, the game's own poll timer has to come due within these 121 seconds.
		TestGame.Play("wait 121");
		Assert.True(OnlineServiceManager.instance.IsOnEventNoel);
		Assert.True(EventBtnShown);

		string shown = TestGame.Play(KillEnemy + ";press OnlineServiceManager.OnEventBtn;show");
		Assert.Contains("popup: PopupNoel", shown);
		Assert.Contains("PopupManager/mPopUpNoel/mNumCurrentCandyTxt: 1 Candy", shown);
		Assert.Contains("PopupManager/mPopUpNoel/mUIElements0/mNumCandyTxt: 10 Candy", shown);
		// One candy is below the first tier's 10, so the collect button stays locked.
		Assert.Contains("button mCollectRewardBtn is not interactable", TestGame.Play("click mCollectRewardBtn"));

		// 1 + 9 = 10 candy reaches the first tier; claiming it pays 20 diamonds, sets
		// mCollectedReward to 0 (the first tier) and leaves the candy at 10.
		SingletonMono<GoldManager>.instance.AddNoelCandy(9);
		shown = TestGame.Play("click mCollectRewardBtn;wait 5;show");
		Assert.DoesNotContain("popup: PopupNoel", shown);
		Assert.Equal(20, SingletonMono<GoldManager>.instance.CurrentDiamond);
		Assert.Equal(0, NoelManager.instance.mCollectedReward);
		Assert.Equal(10, SingletonMono<GoldManager>.instance.CurrentNoelCandy);

		// A boss killed in the event drops an egg, which is no Halloween candy.
		int eggs = SingletonMono<PetManager>.instance.NumNormalEgg;
		TestGame.Play("press CanvasManager.OnFightBossBtn");
		EnemyManager.instance.CurEnemy.Attacked(EnemyManager.instance.CurEnemy.MaxHP, true);
		TestGame.Play("wait 10");
		Assert.Equal(eggs + 1, SingletonMono<PetManager>.instance.NumNormalEgg);
		Assert.Equal(0, SingletonMono<GoldManager>.instance.CurrentHallowenCandy);
	}

	[Fact]
	public void NoelTiersAreClaimedInOrderAndEachOnlyOnce()
	{
		TestGame.StartPastTutorial();
		Poll("noel");
		SingletonMono<GoldManager>.instance.AddNoelCandy(30);
		TestGame.Play("press OnlineServiceManager.OnEventBtn;click mCollectRewardBtn;wait 5");
		// Thirty candy covers the first tier, and the first claim takes only that tier.
		Assert.Equal(0, NoelManager.instance.mCollectedReward);

		// 30 candy reaches the second tier (an egg), not the third.
		int eggs = SingletonMono<PetManager>.instance.NumNormalEgg;
		TestGame.Play("press OnlineServiceManager.OnEventBtn;click mCollectRewardBtn;wait 1");
		Assert.Equal(1, NoelManager.instance.mCollectedReward);
		Assert.Equal(eggs + 1, SingletonMono<PetManager>.instance.NumNormalEgg);
		TestGame.Play("press OnlineServiceManager.OnEventBtn");
		// A direct claim at 30 candy cannot reach the third tier, so both the claimed index and
		// the candy stay unchanged.
		NoelManager.instance.GetReward();
		Assert.Equal(1, NoelManager.instance.mCollectedReward);
		Assert.Equal(30, SingletonMono<GoldManager>.instance.CurrentNoelCandy);
	}

	[Fact]
	public void HalloweenBringsTheWitchAndItsEndBringsBackTheFairy()
	{
		TestGame.StartPastTutorial();
		// Fairies fly only from map 10, and the witch needs one to replace.
		SingletonMono<Gameplay>.instance.Map = 10;
		Poll("halloween");
		Assert.True(OnlineServiceManager.instance.IsOnEventHalloween);
		Assert.True(EventBtnShown);
		TestGame.Play("wait 41");
		Assert.Contains("Halloween/witch", TestGame.Find<FairyController>().name);
		Assert.Contains("popup: PopUpHalloween", TestGame.Play("press OnlineServiceManager.OnEventBtn;show"));
		TestGame.Play("key escape");
		// A killed enemy's dropped candy counts toward the Halloween rewards; it is no egg.
		int eggs = SingletonMono<PetManager>.instance.NumNormalEgg;
		TestGame.Play(KillEnemy);
		Assert.Equal(1, SingletonMono<GoldManager>.instance.CurrentHallowenCandy);
		Assert.Equal(eggs, SingletonMono<PetManager>.instance.NumNormalEgg);

		// Polling None ends the event; the witch is destroyed so the next spawn, 41 seconds later,
		// must be the normal fairy prefab.
		Poll("None");
		Assert.False(OnlineServiceManager.instance.IsOnEventHalloween);
		Assert.False(EventBtnShown);
		UnityEngine.Object.Destroy(TestGame.Find<FairyController>().gameObject);
		TestGame.Play("wait 41");
		Assert.Equal("Prefabs/Fairy/fairy(Clone)", TestGame.Find<FairyController>().name);
	}

	[Fact]
	public void VeteranDoublesTheShopLabelsAndAnUnknownReplyEndsEveryEvent()
	{
		TestGame.StartPastTutorial();
		Poll("veteran");
		Assert.True(VeteranManager.instance.IsVeteranDay);
		Assert.True(EventBtnShown);
		string shown = TestGame.Play("press OnlineServiceManager.OnEventBtn;show");
		Assert.Contains("popup: PopupVeteran", shown);
		shown = TestGame.Play("press PopupVeteran.OnGoToShopBtn;show");
		Assert.DoesNotContain("popup: PopupVeteran", shown);
		// While veteran day is on, the shop shows doubled diamond labels.
		Assert.Contains("Veteran Day: X2 diamonds received", shown);

		// One event at a time: noel ends the veteran day and keeps the shared button.
		Poll("noel");
		Assert.False(VeteranManager.instance.IsVeteranDay);
		Assert.True(OnlineServiceManager.instance.IsOnEventNoel);
		Assert.True(EventBtnShown);

		// A reply that is not an event name ends the current event and hides the button, and
		// pressing it opens no popup.
		Poll("maintenance");
		Assert.False(OnlineServiceManager.instance.IsOnEventNoel);
		Assert.False(EventBtnShown);
		shown = TestGame.Play("press OnlineServiceManager.OnEventBtn;show");
		Assert.DoesNotContain("popup: PopupNoel", shown);
		Assert.DoesNotContain("popup: PopupVeteran", shown);
	}

	[Fact]
	public void PauseSavesAndARestartWithoutQuitLoadsIt()
	{
		// StartPastTutorial returns the save directory that later restarts reuse.
		string dir = TestGame.StartPastTutorial();
		Poll("noel");
		TestGame.Play(KillEnemy);
		SingletonMono<GoldManager>.instance.AddNoelCandy(9);
		// "pause" writes the save; TestGame.Start on the same directory without a quit must load
		// it.
		TestGame.Play("press OnlineServiceManager.OnEventBtn;click mCollectRewardBtn;wait 5;pause");

		TestGame.Start(dir);
		string shown = TestGame.Play("show");
		// No tutorial story on reload shows that the save was read.
		Assert.Null(TestGame.Find<TutorialStory>());
		Assert.Contains("CanvasManager/mTotalGold: 1", shown);
		Assert.Equal(20, SingletonMono<GoldManager>.instance.CurrentDiamond);
		Assert.Equal(10, SingletonMono<GoldManager>.instance.CurrentNoelCandy);
		Assert.Equal(0, NoelManager.instance.mCollectedReward);
	}

	[Fact]
	public void SettingsCycleTheSoundLevelsKeepThemAndOpenTheRateLink()
	{
		string dir = TestGame.StartPastTutorial();
		// Two back keys close the popups that are open at start before the settings are opened.
		string shown = TestGame.Play("wait 2;key escape;key escape;press PopUpSetting.OnBtnSetting;show");
		Assert.Contains("popup: PopUpSetting", shown);
		Assert.Contains("TOSoundManager/txtSoundMusic: Music: Mid", shown);
		Assert.Contains("TOSoundManager/txtSFX: SFX: High", shown);

		// One press each: music goes from Mid to High and SFX from High to Off; two more music
		// presses reach Slow and one more SFX press reaches Slow.
		shown = TestGame.Play("press TOSoundManager.ChangeSoundMusic;press TOSoundManager.ChangeSoundSFX;show");
		Assert.Contains("Music: High", shown);
		Assert.Contains("SFX: Off", shown);
		shown = TestGame.Play("press TOSoundManager.ChangeSoundMusic;press TOSoundManager.ChangeSoundMusic;press TOSoundManager.ChangeSoundSFX;show");
		Assert.Contains("Music: Slow", shown);
		Assert.Contains("SFX: Slow", shown);

		TextWriter console = Console.Out;
		StringWriter opened = new StringWriter();
		// The rating link is written to the console, so console output is captured for the
		// assertion.
		Console.SetOut(opened);
		try
		{
			TestGame.Play("press PopUpSetting.OpenlinkRating");
		}
		finally
		{
			// Restored in finally so later tests do not write into this StringWriter when Play
			// throws.
			Console.SetOut(console);
		}
		Assert.Contains("play.google.com/store/apps/details", opened.ToString());
		TestGame.Play("quit");

		// The levels chosen must survive a quit and a restart.
		TestGame.Start(dir);
		shown = TestGame.Play("wait 2;show");
		Assert.Contains("TOSoundManager/txtSoundMusic: Music: Slow", shown);
		Assert.Contains("TOSoundManager/txtSFX: SFX: Slow", shown);
	}

	[Fact]
	public void BackKeyClosesTheTopPopupThenAsksAndYesQuitsWithASave()
	{
		string dir = TestGame.StartPastTutorial();
		string shown = TestGame.Play("press PopUpSetting.OnBtnSetting;show");
		// Popups are listed topmost first; carriage returns are removed so the match works with
		// either line ending.
		Assert.Contains("popup: PopUpSetting\npopup: PopupBase\npopup: PopUpDailyReward", shown.Replace("\r", ""));
		shown = TestGame.Play("key escape;show");
		Assert.DoesNotContain("popup: PopUpSetting", shown);
		Assert.Contains("popup: PopupBase", shown);
		shown = TestGame.Play("key escape;key escape;show");
		Assert.DoesNotContain("popup:", shown);
		// With no popup open, the back key asks whether to exit.
		Assert.Contains("popup: PopUpQuestionExitGame", TestGame.Play("key escape;show"));

		// No closes the question; the back key asks again; Yes quits and nothing after it runs.
		shown = TestGame.Play("press PopUpQuestionExitGame.OnBtnNo;show");
		Assert.DoesNotContain("popup:", shown);
		SingletonMono<GoldManager>.instance.AddDiamond(3);
		// After Yes nothing more runs, so the echo of the "show" command never appears, and the 3
		// diamonds added just before must be in the save.
		shown = TestGame.Play("key escape;press PopUpQuestionExitGame.OnBtnYes;show");
		Assert.DoesNotContain("> show", shown);

		TestGame.Start(dir);
		Assert.Equal(3, SingletonMono<GoldManager>.instance.CurrentDiamond);
	}

	[Fact]
	public void CheatPanelOpensWithSettingsOnlyWhenShownAndAddsWhatItsCodeNames()
	{
		string dir = TestGame.StartPastTutorial();
		CanvasManager canvas = SingletonMono<CanvasManager>.instance;
		TestGame.Play("press PopUpSetting.OnBtnSetting");
		Assert.False(canvas.panelCheat.activeSelf);
		TestGame.Play("key escape");

		// The variable is set only around the restart and then cleared, so later tests start
		// without the cheat panel.
		Environment.SetEnvironmentVariable("GAME_CHEAT", "1");
		TestGame.Restart(dir);
		Environment.SetEnvironmentVariable("GAME_CHEAT", null);
		canvas = SingletonMono<CanvasManager>.instance;
		TestGame.Play("press PopUpSetting.OnBtnSetting");
		Assert.True(canvas.panelCheat.activeSelf);
		// The suffix picks the item: D diamonds, R relics, C noel candy, E both egg kinds (2E
		// gives 2 normal and 2 legend eggs), no suffix gold; the empty entry changes none of the
		// counts checked below.
		TestGame.Play("type inputField 40D;press PopUpCheat.AddGoldToCheat;type inputField 5R;press PopUpCheat.AddGoldToCheat;"
			+ "type inputField 12C;press PopUpCheat.AddGoldToCheat;type inputField 2E;press PopUpCheat.AddGoldToCheat;"
			+ "type inputField 300;press PopUpCheat.AddGoldToCheat;type inputField ;press PopUpCheat.AddGoldToCheat");
		GoldManager gold = SingletonMono<GoldManager>.instance;
		Assert.Equal(40, gold.CurrentDiamond);
		Assert.Equal(5, gold.CurrentRelic);
		Assert.Equal(12, gold.CurrentNoelCandy);
		Assert.Equal(2, SingletonMono<PetManager>.instance.NumNormalEgg);
		Assert.Equal(2, SingletonMono<PetManager>.instance.NumLegendEgg);
		Assert.Contains("CanvasManager/mTotalGold: 300", TestGame.Play("show"));

		// The back key closes the panel with the settings; deleting the save keeps later saves out.
		TestGame.Play("key escape");
		Assert.False(canvas.panelCheat.activeSelf);
		// After DeleteSave, neither the pause nor the quit writes a save, so the next start shows
		// the tutorial again with 0 diamonds.
		TestGame.Play("press PopUpSetting.OnBtnSetting;press PopUpCheat.DeleteSave;pause;quit");
		TestGame.Start(dir);
		Assert.NotNull(TestGame.Find<TutorialStory>());
		Assert.Equal(0, SingletonMono<GoldManager>.instance.CurrentDiamond);
	}
}
