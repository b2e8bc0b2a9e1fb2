/*
 * Checks how the game talks to its web services against a StudioServer run in the same process.
 * The constructor gives each test a fresh GameRun data folder and writes remote.xml there for the
 * server, with maxSpeed raised from 16 to 20.5 so that a remote balance can be told from the local
 * one. It also points http_proxy at the server, so the WWW class sends the game's requests there.
 * Tests drive the game through GameRun and then inspect the requests the server recorded and the
 * events FlurryAnalytics logged. Dispose clears the proxy, stops the server, empties
 * GoogleIAB.owned and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using Prime31;
using Xunit;

// The studio's servers run in-process; the game reaches them through http_proxy.
public class ServiceTests : IDisposable {
	readonly GameRun run = new GameRun();
	readonly StudioServer server;

	public ServiceTests() {
		// The folder must exist before remote.xml is written into it two lines below.
		Directory.CreateDirectory(run.data);
		string balance = System.IO.Path.Combine(run.data, "remote.xml");
		// If balance.xml stops containing exactly <maxSpeed>16<, Replace changes nothing and the
		// 20.5 checks in remoteBalance fail.
		File.WriteAllText(balance, File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "data", "balance.xml")).Replace("<maxSpeed>16<", "<maxSpeed>20.5<"));
		server = new StudioServer(0, balance);
		server.Start();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.port);
	}

	public void Dispose() {
		Environment.SetEnvironmentVariable("http_proxy", null);
		server.Stop();
		GoogleIAB.owned.Clear();
		run.Dispose();
	}

	List<StudioServer.Request> posts(string url) {
		// FindAll copies the matches into a new list while the lock is held, so callers can count
		// and index the result afterwards.
		lock(server.posts) return server.posts.FindAll(r => r.url == url);
	}

	static string analytics(string name) {
		KeyValuePair<string, Dictionary<string, string>> e = FlurryAnalytics.loggedEvents.FindLast(p => p.Key == name);
		// A missing event gives the default pair, whose Key is null. Otherwise each parameter
		// prints as a pair, so {Unique: Yes} becomes "[Unique, Yes]".
		return e.Key == null ? null : string.Join(",", e.Value);
	}

	[Fact]
	public void deviceDataAndConnectivity() {
		run.start("wait 3");
		StudioServer.Request post = Assert.Single(posts(Configuration.DATA_SERVICE_URL));
		Assert.Equal(Configuration.SERVICES_AUTORIZATION, post.headers["Authorization"]);
		JsonElement body = JsonDocument.Parse(post.body).RootElement;
		Assert.Equal(OpenUDID.GetUDID(), body.GetProperty("deviceId").GetString());
		Assert.Equal("google", body.GetProperty("platform").GetString());
		Assert.True(Configuration.dataCollected());
		Assert.Equal("[Unique, Yes]", analytics(FlurryEvents.INTERNET_CONNECTIVITY));
		// A second start must not post the device data again, and it reports connectivity under
		// All rather than Unique.
		run.start("wait 3");
		Assert.Single(posts(Configuration.DATA_SERVICE_URL));
		Assert.Equal("[All, Yes]", analytics(FlurryEvents.INTERNET_CONNECTIVITY));
	}

	[Fact]
	public void remoteBalance() {
		string output = run.start("wait 3");
		Assert.Contains("loading local balance XML", output);
		Assert.Equal(16f, Configuration.MAX_SPEED);
		Assert.Contains("<maxSpeed>20.5</maxSpeed>", Configuration.remoteBalance());
		// A device whose locale writes decimals with a comma reads the same speeds.
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE writes 20.5 as 20,5, so the 20.5 read after this start shows the saved balance is
		// parsed the same under a comma locale.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			output = run.start("wait 3");
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
		Assert.Contains("loading saved REMOTE BALANCE", output);
		Assert.Equal(20.5f, Configuration.MAX_SPEED);
		// An answer that is not balance XML (a network's sign-in page) doesn't replace the saved one.
		File.WriteAllText(System.IO.Path.Combine(run.data, "remote.xml"), "<html><body>Sign in to this network<br></body></html>");
		// The first start receives the page and the second loads what was saved, so 20.5
		// afterwards shows the page was not kept.
		run.start("wait 3");
		run.start("wait 3");
		Assert.Equal(20.5f, Configuration.MAX_SPEED);
	}

	[Fact]
	public void pushTokenSentOnce() {
		run.start("wait 3");
		int before = posts(Configuration.DATA_SERVICE_URL).Count;
		run.play("push 0a1bff", "push 0a1bff");
		List<StudioServer.Request> sent = posts(Configuration.DATA_SERVICE_URL);
		Assert.Equal(before + 1, sent.Count);
		// 0a1bff is the bytes 0x0A 0x1B 0xFF. Their 24 bits split into the 6-bit groups 2, 33, 47
		// and 63, which Base64 writes as Chv/.
		Assert.Equal("Chv/", JsonDocument.Parse(sent[sent.Count - 1].body).RootElement.GetProperty("pnToken").GetString());
		Assert.Equal(Configuration.SERVICES_AUTORIZATION, sent[sent.Count - 1].headers["Authorization"]);
		Assert.True(Configuration.pnTokenSent());
	}

	[Fact]
	public void reviewAnswers() {
		run.start("wait 3", "review rate", "review later", "review never");
		List<string> answers = FlurryAnalytics.loggedEvents.FindAll(p => p.Key == FlurryEvents.ASK_FOR_REVIEW).ConvertAll(p => string.Join(",", p.Value));
		Assert.Equal(new string[] {"[Rate, Count]", "[Remind Me Later, Count]", "[Dont Ask Again, Count]"}, answers);
	}

	[Fact]
	public void serverDown() {
		server.Stop();
		// The server is stopped before the start, so every request fails. The game must still
		// reach its title text and leave the collected, sent and balance flags unset.
		string output = run.start("wait 3", "push 0a1bff", "wait 3", "look");
		Assert.Contains("collect data ", output);
		Assert.Contains("faild to connect to internet: ", output);
		Assert.Contains("ERROR remote balance: ", output);
		Assert.Contains("\npush", output);
		Assert.Equal("[Unique, No]", analytics(FlurryEvents.INTERNET_CONNECTIVITY));
		Assert.False(Configuration.dataCollected() || Configuration.pnTokenSent() || Configuration.remoteBalance() != "");
		Assert.Contains("[screen] TapToPlayText: Tap to play", output);
	}

	/// <summary>
	/// Marks the SKU as paid, buys the pack, then plays a short wait so the purchase can finish
	/// before the caller checks.
	/// </summary>
	void buy(string sku, string pack) {
		GoogleIAB.markPaidForTest(sku);
		PurchaseOperations.instance.buyProduct(pack, 1, null, null);
		run.play("wait 0.1");
	}

	[Fact]
	public void paidPurchase() {
		run.start("wait 3");
		int cherries = Configuration.cherries();
		buy("rwsgp_gifts_2", "cherries2");
		Assert.Equal(cherries + 1500, Configuration.cherries());
		Assert.Equal("[Purchase Cherries, rwsgp_gifts_2]", analytics(FlurryEvents.IN_APP_PURCHASES));
		Assert.Equal("[Unique, < 1h]", analytics(FlurryEvents.FIRST_PURCHASE));
		StudioServer.Request post = Assert.Single(posts(Configuration.PURCHASE_DATA_COLLECTION_URL_GOOGLE));
		Dictionary<string, string> form = new Dictionary<string, string>();
		// This parse needs every value URL-encoded, because a raw '=' such as Base64 padding would
		// cut the value short at Split('=')[1].
		foreach(string pair in post.body.Split('&')) form[pair.Split('=')[0]] = WebUtility.UrlDecode(pair.Split('=')[1]);
		Assert.Equal(OpenUDID.GetUDID(), form["udid"]);
		string receipt = Encoding.UTF8.GetString(Convert.FromBase64String(form["receipt"]));
		GooglePurchase p = GoogleIAB.owned[0];
		Assert.StartsWith("signedData={\"orderId\":\"" + p.orderId + "\",\"packageName\":\"" + Configuration.BUNDLE_INDENTIFIER + "\",\"productId\":\"rwsgp_gifts_2\"", receipt);
		Assert.EndsWith(",\"purchaseToken\":\"" + p.purchaseToken + "\"}&signature=" + p.signature, receipt);
	}

	// First and second purchase are logged once each with the play-time bucket, later ones not.
	[Fact]
	public void purchaseAnalytics() {
		run.prefs(() => Configuration.timePurchase(3600));
		run.start("wait 3");
		buy("rwsgp_stars_1", "melons1");
		Assert.Equal("[Purchased Melons, rwsgp_stars_1]", analytics(FlurryEvents.IN_APP_PURCHASES));
		buy("rwsgp_stars_1", "melons1");
		buy("rwsgp_stars_1", "melons1");
		Assert.Equal(3, FlurryAnalytics.loggedEvents.FindAll(e => e.Key == FlurryEvents.IN_APP_PURCHASES).Count);
		Assert.Single(FlurryAnalytics.loggedEvents, e => e.Key == FlurryEvents.FIRST_PURCHASE);
		Assert.Single(FlurryAnalytics.loggedEvents, e => e.Key == FlurryEvents.SECOND_PURCHASE);
		Assert.Equal("[Unique, 1h-1d]", analytics(FlurryEvents.FIRST_PURCHASE));
		Assert.Equal("[Unique, 1h-1d]", analytics(FlurryEvents.SECOND_PURCHASE));
		GoogleIAB.owned.Clear();
		// 60 * 24 * 3600 is 5,184,000 seconds, or 60 days, which the check below expects in the
		// 60d+ bucket. Clearing the unique flag lets a first purchase be logged again.
		run.prefs(() => { Configuration.timePurchase(60 * 24 * 3600); Configuration.flurryUnique(FlurryEvents.UNIQUE + FlurryEvents.FIRST_PURCHASE, false); });
		run.start("wait 3");
		buy("rwsgp_stars_1", "melons1");
		Assert.Equal("[Unique, 60d+]", analytics(FlurryEvents.FIRST_PURCHASE));
	}

	[Fact]
	public void hexTokenToBase64() {
		Assert.Equal("Chv/", UtilsEx.ConvertHexStringToBase64("0a1bff"));
		Assert.Equal("Chv/", UtilsEx.ConvertHexStringToBase64("0A1BFF"));
		Assert.Equal("", UtilsEx.ConvertHexStringToBase64(""));
	}
}
