/*
 * Tests the scene plumbing driven frame by frame through Frames and BattleWorld: the licence back
 * button, fade timing, the notice and banner downloads, and the red fade loop. The network tests
 * point http_proxy at LocalWeb, a listener on a loopback port chosen by the OS. Its background
 * thread serves files from stubs/Server/www by the host and path asked, so the game's HTTP
 * requests are answered with no real network. Each test starts from BattleWorld.NewScene and a
 * fresh TestFolder. That folder also restores http_proxy afterwards, which lets a test change the
 * proxy freely.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class SceneFrameworkTests : IDisposable
	{
		readonly TestFolder m_Folder = new TestFolder();

		public SceneFrameworkTests()
		{
			BattleWorld.NewScene();
		}

		public void Dispose() { m_Folder.Dispose(); }

		[Fact]
		public void LicenceGoesBackToTitleOnlyInMainModeAndAfterTheFadeOut()
		{
			var back = BattleWorld.Button("Btn/BtnBack", 0);
			new GameObject("LicenseScene").AddComponent<BoxLicense.LicenseScene>();
			// Requests already made are counted first, so the later asserts compare against this
			// count rather than assuming zero.
			int asked = SceneManager.s_Requested.Count;

			// A tap ten frames in is ignored: sixty frames later no sound has played and no scene
			// has been asked for. Only the second, later tap is acted on.
			Frames.Run(10);
			BattleWorld.Tap(back);
			Frames.Run(60);
			Assert.False(BattleWorld.Playing("Common01"));
			Assert.Equal(asked, SceneManager.s_Requested.Count);

			BattleWorld.Tap(back);
			// After one frame the sound and the fade have started, but the scene request waits
			// until the fade has run.
			Frames.Step();
			Assert.True(BattleWorld.Playing("Common01"));
			Assert.True(SingletonMonoBehaviour<FadeCamera>.Instance.fading);
			Assert.Equal(asked, SceneManager.s_Requested.Count);
			Frames.Run(30);
			Assert.Equal("BoxingTitle", SceneManager.s_Requested.Last());
		}

		[Fact]
		public void FadeCameraIsFadingForTheFadeTimeOnly()
		{
			var fade = SingletonMonoBehaviour<FadeCamera>.Instance;
			// The two checks bracket the end of the half-second fade: it is still fading after 25
			// frames and has stopped by 35.
			fade.FadeIn(0.5f);
			Frames.Run(25);
			Assert.True(fade.fading);
			Frames.Run(10);
			Assert.False(fade.fading);
		}

		[Fact]
		public void NoticeListServedThroughTheProxyShowsInTheInfoDialog()
		{
			new GameObject("DialogManager").AddComponent<DialogManager>().NCInfoDialogObj = InfoDialogPrefab();
			var info = new GameObject("Home").AddComponent<TALNOVIO.InfoPopup.InformationControl>();
			using (var web = new LocalWeb(true))
			{
				// The request names the notice server's host, but it connects to the proxy.
				// LocalWeb then answers from the file for that host and path.
				Environment.SetEnvironmentVariable("http_proxy", web.Proxy);
				info.ShowInformation(0);
				RunUntil(() => Texts().Contains("Welcome"));
			}
			// The text checked here was put in the dialog while the server was up. It stays after
			// the server is disposed.
			Assert.Contains("This is a sample notice from the local stand-in server.", Texts());
		}

		[Fact]
		public void NoticeListFailsOnADeadAddressAndOnNoAnswerInTime()
		{
			var info = new GameObject("Home").AddComponent<TALNOVIO.InfoPopup.InformationControl>();
			int failed = 0;
			info.GetInfoFailed = () => failed++;
			// Port 0 makes the OS pick a free port. Stopping the listener straight away leaves an
			// address where nothing accepts, so the connection is refused.
			var dead = new TcpListener(IPAddress.Loopback, 0);
			dead.Start();
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)dead.LocalEndpoint).Port);
			dead.Stop();
			info.ShowInformation(0);
			RunUntil(() => failed > 0);
			// Exactly one failure callback is expected for the refused request.
			Assert.Equal(1, failed);

			// With answer false no Serve thread runs. Connections wait in the listener's queue and
			// no reply ever comes, so only the timeout can end the request.
			using (var web = new LocalWeb(false))
			{
				Environment.SetEnvironmentVariable("http_proxy", web.Proxy);
				info.ShowInformation(0);
				// No failure has been reported after 9 × 60 frames, but one has by 11 × 60. The
				// request's time limit lies between the two.
				Frames.Run(9 * 60);
				Assert.Equal(1, failed);
				Frames.Run(2 * 60);
				Assert.Equal(2, failed);
			}
		}

		[Fact]
		public void RedFadeGoesBackAndForthUntilStopped()
		{
			var red = new GameObject("Red_Fade").AddComponent<Draw.ScreenFadeEffector>();
			var sprite = red.GetComponent<SpriteRenderer>();
			// The sprite starts fully transparent red, so the alpha values checked below come only
			// from the fade.
			sprite.color = new Color(1f, 0f, 0f, 0f);
			red.OnFadeOut();
			Frames.Run(30);
			// The third argument is the decimal precision. Here it needs alpha to round to 1.000,
			// and below it needs roughly 0.45 to 0.55.
			Assert.Equal(1f, sprite.color.a, 3);
			Frames.Run(15);
			Assert.Equal(0.5f, sprite.color.a, 1);
			// After the stop, the alpha stays where the fade had reached. It does not keep moving
			// back toward 1 or 0.
			red.StopFadeLoop();
			Frames.Run(15);
			Assert.Equal(0.5f, sprite.color.a, 1);
		}

		[Fact]
		public void TitleBannersShowTheOtherAppsAndATapOpensItsPage()
		{
			var top = Banner("ImageAppliTop");
			var bottom = Banner("ImageAppliBottom");
			using (var web = new LocalWeb(true))
			{
				Environment.SetEnvironmentVariable("http_proxy", web.Proxy);
				new GameObject("NCInfoManager").AddComponent<NC.InfoDisplay.InformationControl>().ShowNCInfo(false);
				// Both banners are filled asynchronously from the served files, so frames run
				// until both sprites are set.
				RunUntil(() => top.sprite != null && bottom.sprite != null);
			}
			Assert.EndsWith("app01.png", top.sprite.name);
			Assert.EndsWith("app02.png", bottom.sprite.name);
			bottom.GetComponent<UnityEngine.UI.Button>().Press();
			// Pressing the bottom banner opens the page given for the second app. That page is
			// read from the URL list the platform records.
			Assert.Equal("http://store.example/app/sample-app-two", Application.s_OpenedURLs.Last());
		}

		/// <summary>
		/// Collects the text of every UI Text in the scene, so an assert can search all shown
		/// strings at once.
		/// </summary>
		static string[] Texts() { return UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().Select(t => t.text).ToArray(); }

		static UnityEngine.UI.Image Banner(string name)
		{
			// The Button is added first so the Image sits on an object that can be pressed.
			return new GameObject(name, typeof(UnityEngine.UI.Button)).AddComponent<UnityEngine.UI.Image>();
		}

		// The info dialog prefab as the dialog looks itself up.
		internal static GameObject InfoDialogPrefab()
		{
			// The hierarchy is Panel/TextTitle and Panel/ImageCenter/TextMessage and ImageInfo. It
			// has a WWWTimeOut on the root, which is the layout InformationDialog is given through
			// Panel.
			var dialog = new GameObject("InfoDialog", typeof(Canvas), typeof(WWWTimeOut));
			var panel = Child(dialog, "Panel");
			Child(panel, "TextTitle").AddComponent<UnityEngine.UI.Text>();
			var center = Child(panel, "ImageCenter");
			Child(center, "TextMessage").AddComponent<UnityEngine.UI.Text>();
			Child(center, "ImageInfo").AddComponent<UnityEngine.UI.Image>();
			dialog.AddComponent<TALNOVIO.InfoPopup.InformationDialog>().Panel = panel;
			return dialog;
		}

		static GameObject Child(GameObject parent, string name)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent.transform);
			return go;
		}

		// Runs frames until the answer from the local server has come (the request runs on its own thread).
		internal static void RunUntil(Func<bool> done) { BattleWorld.RunUntil(() => { Thread.Sleep(5); return done(); }, 500); }

		// The web stand-in on 127.0.0.1 for one test, reached as the proxy: it answers the file of
		// stubs/Server/www for the host and path asked, or 404; made with answer false, it never answers.
		// A POST's host, path and form body are kept in Posts.
		internal sealed class LocalWeb : IDisposable
		{
			/// <summary>
			/// Port 0 lets the OS pick a free port. Proxy reads the chosen port back from the
			/// endpoint once Start has bound it.
			/// </summary>
			readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);
			public readonly System.Collections.Concurrent.ConcurrentQueue<string> Posts = new System.Collections.Concurrent.ConcurrentQueue<string>();

			public LocalWeb(bool answer)
			{
				m_Listener.Start();
				// The thread is a background thread so it cannot keep the test process alive. With
				// answer false the listener still accepts connections into its queue.
				if (answer) new Thread(Serve) { IsBackground = true }.Start();
			}

			public string Proxy { get { return "http://127.0.0.1:" + ((IPEndPoint)m_Listener.LocalEndpoint).Port; } }

			void Serve()
			{
				var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
				while (!Directory.Exists(Path.Combine(dir.FullName, "stubs/Server/www"))) dir = dir.Parent;
				string root = Path.Combine(dir.FullName, "stubs/Server/www");
				// Dispose stops the listener. That makes the blocked AcceptTcpClient throw a
				// SocketException or an ObjectDisposedException, which the catches swallow, and
				// the thread ends.
				try
				{
					while (true)
					{
						using (var client = m_Listener.AcceptTcpClient())
						using (var stream = client.GetStream())
						{
							var reader = new StreamReader(stream, Encoding.ASCII);
							var uri = new Uri(reader.ReadLine().Split(' ')[1]);
							int length = 0;
							// Headers are read up to the blank line. "Content-Length:" is 15
							// characters, and int.Parse accepts the space left before the number.
							for (string line; (line = reader.ReadLine()) != "";)
								if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15));
							var form = new char[length];
							// The reader is ASCII, so one char is one byte and Content-Length
							// chars make up the whole body.
							reader.ReadBlock(form, 0, length);
							// Only requests with a body, such as a POST form, are recorded, as
							// "host/path?body".
							if (length > 0) Posts.Enqueue(uri.Host + uri.AbsolutePath + "?" + new string(form));
							// Continuing the example, the file served is
							// root/host.example/a/b.txt.
							string file = Path.Combine(root, uri.Host + uri.AbsolutePath);
							byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
							// HTTP/1.0 with "Connection: close" lets the client read to the end,
							// and the using block then closes the stream.
							byte[] head = Encoding.ASCII.GetBytes((File.Exists(file) ? "HTTP/1.0 200 OK" : "HTTP/1.0 404 Not Found")
								+ "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
							stream.Write(head, 0, head.Length);
							stream.Write(body, 0, body.Length);
						}
					}
				}
				catch (SocketException) { }
				catch (ObjectDisposedException) { }
			}

			public void Dispose() { m_Listener.Stop(); }
		}
	}
}
