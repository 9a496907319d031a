/*
 * Runs the game against a local GameServer.Server for gift codes and against the OpenIAB billing
 * layer for shop purchases. StartServer writes the codes to a temp file and serves them on a
 * loopback port; a test points Engine.ServerAddress at it once the game has started, and stops it
 * in finally. SendCode drives the gift popup and returns its message. A purchase grants its pack
 * when OpenIAB.TestPaysNextPurchase is set before PurchaseItem; buying without it grants nothing.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using GFramework;
using OnePF;
using UnityEngine;
using Xunit;

/// <summary>The game against its server stand-in, its billing stand-in and its video stand-in.</summary>
public class OutsideTests
{
	/// <summary>A server stand-in on a free loopback port with the given event and codes.</summary>
	static GameServer.Server StartServer(string eventName, string codes = "")
	{
		// Port 0 makes the OS pick a free port; the probe stops right away so the server can bind
		// that number.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string file = Path.GetTempFileName();
		// Each line holds a code, its diamonds and its relics, tab separated: GOOD gives 30
		// diamonds and 7 relics below.
		File.WriteAllText(file, codes);
		GameServer.Server server = new GameServer.Server(port, eventName, file);
		server.Start();
		return server;
	}

	/// <summary>Sends a code from the gift code popup and returns the popup's message.</summary>
	static string SendCode(string code)
	{
		PopUpGiftCode popup = SingletonMono<PopupManager>.instance.popUpGiftCode;
		popup.ShowPopup();
		TestGame.Play("wait 0.1");
		// The text is set straight on the input field and the send button's handler invoked, with
		// no input events.
		popup.mInputField.text = code;
		popup.mSendBtn.onClick.Invoke();
		TestGame.Play("wait 0.1");
		string message = popup.mText.text;
		// Closed so the next SendCode opens the popup afresh.
		popup.OnCloseBtn();
		return message;
	}

	[Fact]
	public void GiftCodeAddsItsDiamondsAndRelicsOnceAndAWrongCodeIsRefused()
	{
		GameServer.Server server = StartServer("None", "GOOD\t30\t7\nMORE\t5\t5\n");
		try
		{
			TestGame.StartPastTutorial();
			// Set after the game has started, so requests from here on go to the local server.
			Engine.ServerAddress = server.Address;
			GoldManager gold = SingletonMono<GoldManager>.instance;
			long diamonds = gold.CurrentDiamond, relics = gold.CurrentRelic;

			// Order matters: a wrong code, a first use that pays, the same code again, then a
			// second good code on the same day; only GOOD pays.
			Assert.Equal("This giftcode is wrong! Try another code!", SendCode("NOPE"));
			Assert.Equal("You have get 30 diamond and 7 relic!!!", SendCode("GOOD"));
			Assert.Equal("This giftcode have used!!", SendCode("GOOD"));
			Assert.Equal("You can't use giftcode more than once a day!!", SendCode("MORE"));
			Assert.Equal(diamonds + 30, gold.CurrentDiamond);
			Assert.Equal(relics + 7, gold.CurrentRelic);
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void GiftCodeOfflineShowsTheConnectionMessageAndGrantsNothing()
	{
		TestGame.StartPastTutorial();
		GoldManager gold = SingletonMono<GoldManager>.instance;
		long diamonds = gold.CurrentDiamond;
		// With no local server set, the popup shows the connection message and the diamonds stay
		// the same.
		Assert.Equal("Wrong giftcode!! Please check your code and your connection!!!", SendCode("GOOD"));
		Assert.Equal(diamonds, gold.CurrentDiamond);
	}

	/// <summary>A game past the story that is online, so the billing stand-in has listed the prices.</summary>
	static IAPManager OpenShop()
	{
		TestGame.StartPlaying();
		// The game gets a server address and one second, so billing has listed prices before
		// IsItemLoaded is checked.
		Engine.ServerAddress = "http://127.0.0.1:1";
		TestGame.Play("wait 1");
		return SingletonMono<IAPManager>.instance;
	}

	[Fact]
	public void ShopShowsPricesAndAnUnpaidPurchaseGrantsNothing()
	{
		IAPManager iap = OpenShop();
		Assert.True(iap.IsItemLoaded);
		string price = iap.FindPackage(ShopPackages.DiamondPackID(0)).LocalPrice;
		Assert.False(string.IsNullOrEmpty(price));

		GoldManager gold = SingletonMono<GoldManager>.instance;
		long diamonds = gold.CurrentDiamond, relics = gold.CurrentRelic;
		// Buy is clicked on the first diamond pack and on the starter pack with
		// TestPaysNextPurchase unset, so neither purchase is paid.
		string shown = TestGame.Play("click mDiamondTabBtn;show;click BuyDiamonds1;key escape;press PopUpComboPackManager.SetActivePopUp true;show;click BuyStarterPack;wait 1");
		Assert.Contains("CanvasManager/mUIDiamondTab/BuyDiamonds1/Price: " + price, shown);
		Assert.Contains("PopupManager/mPopUpComboPackManager/txtDiamondsFirstPurchase: +120", shown);
		// No error line in the dump: the unpaid purchases end without an error.
		Assert.DoesNotContain("error:", shown);
		Assert.Equal(diamonds, gold.CurrentDiamond);
		Assert.Equal(relics, gold.CurrentRelic);
		Assert.False(Singleton<SaveGameManager>.instance.LoadIsPayment());
	}

	[Fact]
	public void PaidPurchaseGrantsThePackRecordsThePaymentAndDoublesDiamondsOnVeteranDay()
	{
		IAPManager iap = OpenShop();
		GoldManager gold = SingletonMono<GoldManager>.instance;
		long diamonds = gold.CurrentDiamond, relics = gold.CurrentRelic;

		// The flag is set before each purchase; it is set again before the second one.
		OpenIAB.TestPaysNextPurchase = true;
		iap.PurchaseItem(ShopPackages.ComboPackIDs[0]);
		TestGame.Play("wait 1");
		// The first combo pack gives 500 diamonds and 25 relics.
		Assert.Equal(diamonds + 500, gold.CurrentDiamond);
		Assert.Equal(relics + 25, gold.CurrentRelic);
		Assert.True(Singleton<SaveGameManager>.instance.LoadIsPayment());

		Singleton<VeteranManager>.instance.EnableEventVeteran();
		OpenIAB.TestPaysNextPurchase = true;
		iap.PurchaseItem(ShopPackages.DiamondPackID(0));
		TestGame.Play("wait 1");
		// With the veteran event on, the first diamond pack adds 200 on top of the combo's 500.
		Assert.Equal(diamonds + 500 + 200, gold.CurrentDiamond);
	}
}
