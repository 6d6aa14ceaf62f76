/*
 * Drives the menus in process through the harness: the logo intro and caption, news, quit, solo,
 * sound options and ship selection. Level loads come a little after the button, so tests check the
 * old level just before the new one. News comes over HTTP through a local listener acting as the
 * proxy.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void IntroTypesTheWarningAndSkipLoadsTheMainMenu()
	{
		Harness game = new Harness("LogoIntro").Run("wait 3");
		string text = game.Find<EasyFontTextMesh>("Text Display").Text;
		Assert.StartsWith(">>> Warning! <<<\nTHIS", text);
		// At three seconds the warning is still being typed, 40 to 50 characters in.
		Assert.InRange(text.Length, 40, 50);
		game.Run("press SkipButton", "wait 2");
		// The menu is not yet loaded 2 s after the skip, but is by 2.3 s.
		Assert.Equal("LogoIntro", Application.loadedLevelName);
		game.Run("wait 0.3");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void CaptionTypesInCapitalsThenTipsOverAndGoes()
	{
		Harness game = new Harness("LogoIntro").Run("wait 20.5");
		TextMesh caption = game.Find<TextMesh>("Caption");
		Assert.StartsWith("PROCYON", caption.text);
		game.Run("wait 5");
		Assert.Equal("PROCYON SYSTEM\nTHE FIFTH YEAR OF THE WAR", caption.text);
		game.Run("wait 2.5");
		// Tipping over shows as a pitch of 50 to 60 degrees before the caption is removed.
		Assert.InRange(caption.transform.localEulerAngles.x, 50, 60);
		game.Run("wait 2.1");
		Assert.Null(GameObject.Find("Caption"));
	}

	[Fact]
	public void NewsShowsInCapitalsQuitQuitsAndSoloLoadsTheHangar()
	{
		TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
		proxy.Start();
		proxy.AcceptTcpClientAsync().ContinueWith(t =>
		{
			using(TcpClient client = t.Result)
			{
				StreamReader request = new StreamReader(client.GetStream());
				// The headers are read up to the blank line before the fixed 15-byte body is sent.
				while(request.ReadLine() != "") {}
				client.GetStream().Write(Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: 15\r\n\r\nAll quiet here."));
			}
		});
		// WWW reads http_proxy at each request, so setting it before the menu loads sends the news
		// request here.
		Environment.SetEnvironmentVariable("http_proxy", "http://" + proxy.LocalEndpoint);
		try
		{
			Harness game = new Harness("MainMenu");
			EasyFontTextMesh news = game.Find<EasyFontTextMesh>("News");
			// The request runs on a real background task, so frames are paced with real sleeps, up
			// to about 3 s.
			for(int i = 0; i < 300 && news.Text == ""; i++) { game.Frames(1); Thread.Sleep(10); }
			Assert.Equal("ALL QUIET HERE.", news.Text);
			game.Run("press QuitButton", "wait 1.2");
			// Quit must only raise the flag: the menu keeps running, so Solo can still be pressed.
			Assert.True(Engine.quitRequested);
			game.Run("press SoloButton", "wait 1.2");
			Assert.Equal("HumanShipSelect", Application.loadedLevelName);
		}
		finally
		{
			Environment.SetEnvironmentVariable("http_proxy", null);
			proxy.Stop();
		}
	}

	[Fact]
	public void SoundDefaultRestoresVolumesAndDoneLetsTheMenuOpenItAgain()
	{
		Harness game = new Harness("MainMenu").Run("press OptionsButton", "button Sound", "wait 0.1", "set Music Volume 30.7", "set Voice Volume 5", "wait 0.1");
		// 30.7 shows as 30%, not 31%, while the second music source gets 0.307.
		Assert.Contains(GUI.LastFrame, item => item.text == "30%");
		Assert.Equal(0.307f, GameObject.Find("Music").GetComponents<AudioSource>()[1].volume, 3);
		game.Run("button Default", "wait 0.1", "button Back", "wait 0.1", "button Done", "wait 0.1");
		Assert.Equal(new[] { 65f, 100f, 100f }, new[] { SoundOptionsMenu.musicVolume, SoundOptionsMenu.soundVolume, SoundOptionsMenu.voiceVolume });
		Assert.Null(GameObject.Find("OptionsMenu(Clone)"));
		game.Run("press OptionsButton", "wait 0.1");
		Assert.NotNull(GameObject.Find("OptionsMenu(Clone)"));
		Assert.Equal("", game.Find<EasyFontTextMesh>("News").Text);
	}

	[Fact]
	public void NextCyclesBoomslangToCopperheadAndFlyRefusesDiamondback()
	{
		// The ship choice is static and outlives a test, so it is set here and reset at the end.
		HumanShipSelect.playerShip = HumanShipSelect.ShipChoice.Boomslang;
		Harness game = new Harness("HumanShipSelect").Run("press NextButton_01", "wait 1");
		// GameObject.Find serves as the predicate through Object's bool conversion, keeping only
		// the names that exist.
		Assert.Equal(new[] { "LaunchBay_Copperhead", "Copperhead_Display" }, Array.FindAll(new[] { "LaunchBay_Boomslang", "LaunchBay_Copperhead", "Boomslang_Display", "Copperhead_Display" }, n => GameObject.Find(n)));
		Assert.Equal("A=21 COPPERHEAD", game.Find<EasyFontTextMesh>("ShipName").Text);
		Assert.Equal("ATTACK PATROL", game.Find<EasyFontTextMesh>("ShipRole").Text);
		game.Run("wait 1", "press NextButton_01", "wait 2", "press FlyButton_01", "wait 6");
		Assert.NotNull(GameObject.Find("NoFlyWarning"));
		Assert.Equal("HumanShipSelect", Application.loadedLevelName);
		// After a reload the level must show Diamondback, the choice left by the refused Fly.
		Engine.LoadLevel("HumanShipSelect");
		game.Frames(1);
		Assert.NotNull(GameObject.Find("LaunchBay_Diamondback"));
		Assert.NotNull(GameObject.Find("Diamondback_Display"));
		HumanShipSelect.playerShip = HumanShipSelect.ShipChoice.Boomslang;
	}
}
