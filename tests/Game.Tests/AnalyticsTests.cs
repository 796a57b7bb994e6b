using System;
using System.Collections.Generic;
using System.Linq;
using Analyze;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class AnalyticsTests : IDisposable
	{
		readonly TestFolder m_Folder = new TestFolder();
		readonly SceneFrameworkTests.LocalWeb m_Web = new SceneFrameworkTests.LocalWeb(true);

		public AnalyticsTests()
		{
			BattleWorld.NewScene();
			Environment.SetEnvironmentVariable("http_proxy", m_Web.Proxy);
		}

		public void Dispose()
		{
			// Clears the builder so a later test in the Engine collection doesn't build the title
			// world on a scene load.
			Frames.SceneBuilder = null;
			m_Web.Dispose();
			m_Folder.Dispose();
		}

		// The posted forms, decoded, once count of them have come.
		List<Dictionary<string, string>> Posts(int count)
		{
			SceneFrameworkTests.RunUntil(() => m_Web.Posts.Count >= count);
			// Exact after RunUntil's at-least test, so an extra hit fails the test instead of
			// being ignored.
			Assert.Equal(count, m_Web.Posts.Count);
			Assert.All(m_Web.Posts, p => Assert.StartsWith("www.google-analytics.com/collect?", p));
			// For "…/collect?v=1&t=event" the text after '?' gives v→1 and t→event; values are
			// unescaped, keys are not.
			return m_Web.Posts.Select(p => p.Substring(p.IndexOf('?') + 1).Split('&').Select(f => f.Split('='))
				.ToDictionary(f => f[0], f => Uri.UnescapeDataString(f[1]))).ToList();
		}

		[Fact]
		public void EverySceneStartPostsASessionWithItsScreenView()
		{
			// The builder ignores the name, so Build("BoxingTitle") still sets the active scene's
			// name, which the appview's cd field carries.
			Frames.SceneBuilder = name => { TitleWorld.Build(); return true; };
			SceneManager.Build("BoxingTitle");
			// Three hits: the session's start event, its end event and one appview.
			var posts = Posts(3);
			foreach (var p in posts)
			{
				Assert.Equal("1", p["v"]);
				Assert.Equal("UA-00000000-0", p["tid"]);
				Assert.Equal("Version 1.0.0", p["av"]);
				Assert.Equal(Data.ApplicationManager.GetInstance().appName, p["an"]);
				Assert.Equal(SystemInfo.deviceUniqueIdentifier, p["cid"]);
				Assert.Equal("Japanese", p["ul"]);
			}
			// the session's start and end each go on an event hit of their own: a hit without a type counts for nothing
			Assert.Equal(new[] { "event|session|end|end", "event|session|start|start" },
				posts.Where(p => p.ContainsKey("sc")).Select(p => p["t"] + "|" + p["ec"] + "|" + p["ea"] + "|" + p["sc"]).OrderBy(s => s));
			// The view is the only hit without the session control field sc.
			var view = posts.Single(p => !p.ContainsKey("sc"));
			Assert.Equal("appview", view["t"]);
			Assert.Equal("BoxingTitle", view["cd"]);
		}

		[Fact]
		public void GameEventsPostTheirCategoryActionAndLabelAndUnknownsAreMarked()
		{
			var analyzer = PlayerAnalyzer.GetInstance().GetComponent<PlayerAnalyzer>();
			analyzer.PostEvent(eEventType.Progress, eEventSubType.Light, eEventLabelType.Progress_Lose_Stage3);
			analyzer.PostEvent(eEventType.Progress, eEventSubType.HomeScene, eEventLabelType.Skill_N00);
			// An int label is sent as its number and a string label as it stands, as the expected
			// "12" and "2-3" show.
			analyzer.PostEvent(eEventType.CourseClearLevel, eEventSubType.Heavy, 12);
			analyzer.PostEvent(eEventType.GetStar, eEventSubType.Get3Star, "2-3");
			analyzer.PostEvent(eEventType.Operation, eEventSubType.StaminaChargePU, eEventLabelType.Btn_AnotherApp);
			analyzer.PostEvent(eEventType.GetStar, eEventSubType.Get3Star, eEventLabelType.None);	// not an event of this kind: dropped
			var events = Posts(5);
			// Thirty more frames give the dropped event time to arrive had it been sent; the count
			// must stay at five.
			Frames.Run(30);
			Assert.Equal(5, m_Web.Posts.Count);

			Assert.All(events, e => { Assert.Equal("event", e["t"]); Assert.Equal("1", e["ev"]); });
			Assert.Equal(new[]
			{
				"1.進捗|ライトコース|ステージ3で負け",
				"1.進捗|（未設定）|（未設定）",
				"4.コース初クリア時レベル|ヘビーコース|12",
				"6.スター入手|スター３つ入手|2-3",
				"7.操作|チャージPOPUP|他アプリボタン",
			}.OrderBy(s => s), events.Select(e => e["ec"] + "|" + e["ea"] + "|" + e["el"]).OrderBy(s => s));
		}
	}
}
