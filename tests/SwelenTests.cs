using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// Drives the component as the start does, with the ad server stand-in serving data/ through http_proxy.
public class SwelenTests {
	static SwelenTests() {
		// The server inherits the test's working directory, so its data folder is the same one the
		// tests read and write.
		Process server = Process.Start("dotnet", "run --file ../../../../stubs/AdServer.cs -- data 18080");
		// Kill(true) ends the whole process tree, including the program that dotnet run launches.
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => server.Kill(true);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:18080");
		// 120 tries 500 ms apart give the server up to 60 seconds; if it never answers, the loop
		// just ends.
		for (int i = 0; i < 120; i++) {
			try {
				new TcpClient("127.0.0.1", 18080).Dispose();
				break;
			} catch (SocketException) {
				Thread.Sleep(500);
			}
		}
	}

	static Swelen start(string slot) {
		Swelen swelen = new Swelen { slotIdentifier = slot, banner_style = new GUIStyle() };
		swelen.SendMessage("Start");
		return swelen;
	}

	static string tap(Swelen swelen, float x, float y) {
		StringWriter output = new StringWriter();
		// Each call installs a fresh writer, so the result holds only this tap's output.
		Console.SetOut(output);
		Event.current = new Event { type = EventType.MouseUp, mousePosition = new Vector2(x, y) };
		swelen.SendMessage("OnGUI");
		return output.ToString();
	}

	[Fact]
	public void StartShowsTheServedImageInEveryState() {
		GUIStyle style = start("sample").banner_style;
		byte[] image = File.ReadAllBytes("data/banner.png");
		foreach (GUIStyleState state in new[] { style.normal, style.active, style.onNormal, style.onActive }) Assert.Equal(image, state.background.bytes);
	}

	[Fact]
	public void TapOnTheAdaptedBannerOpensTheDestination() {
		// This is twice the 320x480 layout size, so adaptPosition doubles every coordinate.
		Screen.width = 640;
		Screen.height = 960;
		Swelen swelen = start("sample");
		Assert.Equal("OpenURL http://shop.example/" + Environment.NewLine, tap(swelen, 320, 910));
		Assert.Equal("", tap(swelen, 320, 450));
		swelen.displayBanner = false;
		Assert.Equal("", tap(swelen, 320, 910));
	}

	[Fact]
	public void UnknownSlotShowsNoImage() {
		Assert.Null(start("unknown").banner_style.normal.background);
	}

	[Theory]
	[InlineData("\"nb_ads\": 1", "\"nb_ads\": 2")]
	[InlineData("\"fixed\"", "\"floating\"")]
	[InlineData("\"put\"", "\"get\"")]
	[InlineData("\"image\"", "\"html\"")]
	public void OnlyOneFixedImageAdIsShown(string sample, string variant) {
		// The server then answers slot "variant" with sample.json changed in this one fragment.
		File.WriteAllText("data/variant.json", File.ReadAllText("data/sample.json").Replace(sample, variant));
		Assert.Null(start("variant").banner_style.normal.background);
	}
}
