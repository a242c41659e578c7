/*
 * Runs the game's account screens end to end against a real account server hosted in this process.
 * StartServer builds the server on a free loopback port and puts a middleware in front that
 * records each request's form and can answer with a forced status. It then points HttpClient's
 * default proxy at that server, so the scripts' requests to their fixed hosts land there, and
 * registers the given members through it. Each test starts the game, drives it with Play commands
 * and polls with Until, which steps the engine until the reply shows up. Dispose stops the servers
 * and restores the original proxy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using AccountServer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The account server stand-in runs in this process on a free loopback port, and HttpClient's
/// default proxy points the scripts' fixed hosts at it, as http_proxy does for the player.
/// </summary>
public class AccountTests : GameTest {
	/// <summary>
	/// Saved so Dispose can put the process-wide default back, because ProxyTo replaces it for
	/// every HttpClient created afterwards, the scripts' requests included.
	/// </summary>
	readonly IWebProxy proxy = HttpClient.DefaultProxy;
	/// <summary>
	/// Every form the server receives, in order, including the registrations StartServer sends
	/// itself, so a test that asserts Single on it must start the server with no members.
	/// </summary>
	readonly List<IFormCollection> forms = new List<IFormCollection> ();
	readonly List<IDisposable> servers = new List<IDisposable> ();
	/// <summary>
	/// Zero lets requests through to the account server; any other value makes the middleware
	/// answer with that status and the body Service down.
	/// </summary>
	int failStatus;

	/// <summary>
	/// Binding to port 0 lets the OS pick an unused port, which is released again before the caller
	/// binds it.
	/// </summary>
	static int FreePort () {
		TcpListener listener = new TcpListener (IPAddress.Loopback, 0);
		listener.Start ();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop ();
		return port;
	}

	static void ProxyTo (int port) {
		HttpClient.DefaultProxy = new WebProxy ("http://127.0.0.1:" + port);
	}

	void StartServer (params string[] members) {
		int port = FreePort ();
		WebApplication server = AccountServerHost.Build (new[] { "--urls", "http://127.0.0.1:" + port });
		// Reads the form before deciding on failStatus, so requests it refuses are recorded as
		// well.
		server.Use (async (context, next) => {
			forms.Add (await context.Request.ReadFormAsync ());
			if (failStatus == 0) {
				await next ();
			} else {
				context.Response.StatusCode = failStatus;
				await context.Response.WriteAsync ("Service down");
			}
		});
		// Started and proxied before the registrations below, so they reach this server through
		// the same middleware and appear in forms.
		server.StartAsync ().GetAwaiter ().GetResult ();
		servers.Add (server);
		ProxyTo (port);
		foreach (string member in members) {
			using (HttpClient client = new HttpClient ()) {
				// The fixed host is reached through the default proxy, so it needs no name lookup.
				client.PostAsync ("http://api.account.example/mobile/members/register", new FormUrlEncodedContent (new Dictionary<string, string> {
					["fullname"] = "Bo", ["email"] = member, ["password"] = "pw", ["birth_date"] = "1990-01-01", ["gender"] = "0"
				})).Wait ();
			}
		}
	}

	/// <summary>Runs frames until the reply has come back, in real time.</summary>
	static void Until (Func<bool> done) {
		Stopwatch clock = Stopwatch.StartNew ();
		// Each pass advances the game by a 60th of a second and sleeps 5 ms, so game time runs
		// well ahead of real time while the HTTP reply is pending; after 10 s of wall clock the
		// assert below fails.
		while (!done () && clock.ElapsedMilliseconds < 10000) {
			EngineDriver.Step (1F / 60F);
			System.Threading.Thread.Sleep (5);
		}
		Assert.True (done ());
	}

	static T Find<T> (string name) where T : Component {
		return EngineDriver.Objects.First (o => o.name == name).GetComponent<T> ();
	}

	[Fact]
	public void RegisterStoresTheMemberWithItsGenderAndRefusesTheSameEmail () {
		StartServer ();
		Start (true);
		Play ("wait 0.1", "click btnShowRegister", "type NameInput Ann Lee", "type EmailInput ann@example.com",
			"type PassInput secret", "type BirthInput 2000-01-01", "click btnFemale", "click RegButt");
		Until (() => log.Contains ("{\"status\":true,\"message\":\"Member registered\"}"));
		Assert.Equal ("Ann Lee", forms.Single () ["fullname"]);
		// btnFemale is sent as gender 1.
		Assert.Equal ("1", forms.Single () ["gender"]);

		// Sends the same fields again, so the server refuses the email it already stored.
		Play ("click RegButt");
		Until (() => log.Contains ("Email already registered"));
	}

	[Fact]
	public void LoginShowsTheTokenOrTheServerMessage () {
		StartServer ("bo@example.com");
		Start (true);
		Text info = Find<Text> ("InfoTxt");
		Play ("wait 0.1", "type EmailInput bo@example.com", "type PassInput pw", "click LoginButt");
		Until (() => info.text.Length > 0);
		Assert.StartsWith ("LOGIN SUCCESS ::\n{\"access_token\":\"", info.text);

		Play ("type PassInput wrong", "click LoginButt");
		Until (() => info.text.StartsWith ("LOGIN FAIL"));
		Assert.Equal ("LOGIN FAIL :: Invalid email or password", info.text);

		// The middleware now answers 503; the stub's request leaves isError false and puts the
		// status line with its reason phrase into error, which the panel shows after LOGIN FAIL.
		failStatus = 503;
		Play ("type PassInput pw", "click LoginButt");
		Until (() => info.text.Contains ("503"));
		Assert.Equal ("LOGIN FAIL :: HTTP/1.1 503 Service Unavailable", info.text);
	}

	[Fact]
	public void SignInSavesTheLoginAndTheNextStartSkipsThePanel () {
		StartServer ("bo@example.com");
		StartOnMenu ();
		Assert.Contains ("Text txtEmail \"Email\"", Play ("screen"));
		string screen = Play ("type inpEmail bo@example.com", "type inpPassword pw", "screen");
		Assert.DoesNotContain ("txtEmail", screen);
		Assert.DoesNotContain ("txtPassword", screen);

		Play ("click btnLogin");
		Until (() => Game.isLogin);
		Assert.Contains ("Button btnLogin", Play ("screen"));
		// The login button is still shown right after the reply and is gone one second of game
		// time later.
		Assert.DoesNotContain ("btnLogin", Play ("wait 1", "screen"));

		// The saved login lets the next start skip the sign-in panel.
		Play ("quit");
		StartOnMenu ();
		Assert.DoesNotContain ("btnLogin", Play ("screen"));
	}

	[Fact]
	public void WrongPasswordShowsTheServerMessageForThreeSeconds () {
		StartServer ("bo@example.com");
		StartOnMenu ();
		Button login = Find<Button> ("btnLogin");
		Play ("type inpEmail bo@example.com", "type inpPassword bad", "click btnLogin");
		Assert.False (login.interactable);
		Until (() => login.interactable);
		// The message is still shown 2.9 s after the reply and gone by 3.1 s.
		Assert.Contains ("Text txtInfo \"Invalid email or password\"", Play ("wait 2.9", "screen"));
		Assert.DoesNotContain ("txtInfo", Play ("wait 0.2", "screen"));
		Assert.False (Game.isLogin);

		Play ("click btnForgot", "click btnRegister");
		Assert.Contains ("OpenURL https://account.portal.example/forget", log);
		Assert.Contains ("OpenURL https://account.portal.example/register", log);
	}

	[Fact]
	public void UnreachableServerShowsTheErrorAndASilentOneTimesOut () {
		// Nothing listens on this port, so the connection is refused.
		ProxyTo (FreePort ());
		StartOnMenu ();
		Text info = Find<Text> ("txtInfo");
		Play ("type inpEmail bo@example.com", "type inpPassword pw", "click btnLogin");
		Until (() => info.text.Length > 0);
		Assert.Contains ("Connection refused", info.text);

		// The OS accepts connections to this listener into its backlog, but nothing ever answers,
		// so only the script's own timeout ends the wait; the waits below place it between 9.8 and
		// 10.1 seconds of game time.
		TcpListener silent = new TcpListener (IPAddress.Loopback, 0);
		silent.Start ();
		ProxyTo (((IPEndPoint)silent.LocalEndpoint).Port);
		// The first wait lets the refused-connection message run out its display time before the
		// second attempt.
		Play ("wait 3", "click btnLogin", "wait 9.8");
		Assert.False (info.isActiveAndEnabled);
		Play ("wait 0.3");
		Assert.Equal ("Connection timeout", info.text);
		Assert.True (Find<Button> ("btnLogin").interactable);
		silent.Stop ();
	}

	/// <summary>
	/// Servers are stopped before the proxy is restored, and the base Dispose runs last.
	/// </summary>
	public override void Dispose () {
		foreach (IDisposable server in servers)
			server.Dispose ();
		HttpClient.DefaultProxy = proxy;
		base.Dispose ();
	}
}
