/*
 * Checks the loading scene and the course clear scene by building, under their expected names, the
 * objects their scripts look up, then adding the scene component and stepping frames. Scenes are
 * asked for in two places. SceneManager.s_Requested records load requests, and m_Built records the
 * scene handed to the Frames.SceneBuilder hook. A test can therefore tell a started load from the
 * moment the scene is actually built. The constructor resets the world, the request list and the
 * fighters before each test, and Dispose unhooks the builder and removes the folder.
 */
using System;
using System.IO;
using System.Linq;
using BoxClear;
using BoxLoading;
using Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	// The loading scene (BoxingLoading) and the course clear scene (BoxingClear) with the objects their
	// scripts look up by name; a scene load is recorded by the scene builder.
	[Collection("Engine")]
	public class LoadingClearTests : IDisposable
	{
		/// <summary>
		/// Holds the save folder; the loading test looks for XmlData.bin under its Dir.
		/// </summary>
		readonly TestFolder m_Folder = new TestFolder();
		/// <summary>
		/// Name of the last scene given to the builder hook; it stays null until a scene is built,
		/// which is what the "not yet" asserts check.
		/// </summary>
		string m_Built;

		public LoadingClearTests()
		{
			BattleWorld.NewScene();
			SceneManager.s_Requested.Clear();
			DataRulesTests.FreshFighters();
			// The hook records the name and reports success instead of building anything, so frame
			// counts decide when a build shows up.
			Frames.SceneBuilder = name => { m_Built = name; return true; };
		}

		public void Dispose()
		{
			// Unhooked so that a later test in the shared collection never writes into this
			// disposed instance.
			Frames.SceneBuilder = null;
			m_Folder.Dispose();
		}

		/// <summary>
		/// The four fighter pictures chara0 to chara3, loaded once; the tests expect the current
		/// fighter after a reset (Cat01) at index 0 and Cow01 at index 2.
		/// </summary>
		static readonly Sprite[] Charas = Sprites("chara", 4);

		/// <summary>
		/// Loads name+0 up to name+(n-1); for example Sprites("course", 4) yields course0, course1,
		/// course2 and course3.
		/// </summary>
		static Sprite[] Sprites(string name, int n) { return Enumerable.Range(0, n).Select(i => Resources.Load<Sprite>(name + i)).ToArray(); }

		/// <summary>
		/// The scene goes on a "GameController" object. The pictures are set by reflection on the
		/// public fields _spriteChara0 to _spriteChara3, so T must declare all four under exactly
		/// those names.
		/// </summary>
		static T Scene<T>() where T : Scene.SceneBase
		{
			var go = new GameObject("GameController");
			go.SetActive(false);	// the fighter pictures are set before Awake, as the scene file does
			var scene = go.AddComponent<T>();
			for (int i = 0; i < 4; i++) typeof(T).GetField("_spriteChara" + i).SetValue(scene, Charas[i]);
			go.SetActive(true);
			return scene;
		}

		static Sprite SpriteOf(string name) { return GameObject.Find(name).GetComponent<SpriteRenderer>().sprite; }
		static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }

		// The loading scene for the current fighter at a course and stage; returns the icons of the
		// course map prefab at mapPath.
		static GameObject[] Loading(string mapPath, int icons, COURSE_TYPE course, STAGE_TYPE stage, int tips)
		{
			// Course, stage and saved tip are set before any scene object exists, because the
			// scene reads them when it starts.
			PlayerDataManager.GetDataInstance().SetGameStart(course, stage);
			PlayerDataManager.GetDataInstance().CurrentTipsNum = tips;
			foreach (var t in new[] { "Text_Loading", "Text_LoadingProgress", "Text_Tips1", "Text_Tips2", "Text_Tips3", "Text_Stage" }) BattleWorld.Make(t, typeof(TextMesh));
			BattleWorld.Make("Player", typeof(SpriteRenderer));
			BattleWorld.Make("NextEnemy", typeof(SpriteRenderer));
			// The course picture picks from course0 to course3; the light course is expected to
			// show course1.
			BattleWorld.Make("Course", typeof(SpriteRenderer), typeof(Draw.SpriteChanger)).GetComponent<Draw.SpriteChanger>().blockSprites = Sprites("course", 4);
			// The map is a template holding the course icons. Resources.AddPrefab registers it
			// under mapPath so the scene can load the map for its course; the tests use CourseMap4
			// for light and CourseMap3 for beginner.
			var map = BattleWorld.Template("CourseMap", typeof(CourseMapControl));
			// Each icon is a child of the map with its own sprite changer, and each is given icon0
			// and icon1 on the next line.
			var icon = Enumerable.Range(0, icons).Select(i => BattleWorld.Make(map, "Icon" + i, typeof(SpriteRenderer), typeof(Draw.SpriteChanger))).ToArray();
			foreach (var i in icon) i.GetComponent<Draw.SpriteChanger>().blockSprites = Sprites("icon", 2);
			map.GetComponent<CourseMapControl>().MapIcon = icon;
			Resources.AddPrefab(mapPath, map);
			// The scene is added last so that every object it finds already exists; the single
			// Step runs its start-up.
			Scene<LoadingScene>();
			Frames.Step();
			return icon;
		}

		[Fact]
		public void LoadingShowsTheNextFightAndATipThenLoadsTheBattleAfterTheWait()
		{
			PlayerDataManager.ChangePlayerCharater(PLAYER_CHARACTER.Cow01);
			// Cow01 on the light course at stage 3, with a saved tip index of 24.
			var icon = Loading("Prefabs/BoxLoading/CourseMap4", 4, COURSE_TYPE.LIGHT, STAGE_TYPE.STAGE_03, 24);
			Assert.Same(Charas[2], SpriteOf("Player"));
			Assert.Equal("course1", SpriteOf("Course").name);
			Assert.Equal("ステージ 3", Text("Text_Stage"));
			Assert.Equal("nekopan_loading_frame_enemy5", SpriteOf("NextEnemy").name);	// a penguin at stage 3
			// The two stops before stage 3 show icon1 and the stop for stage 3 has no sprite; the
			// next assert shows the fourth stop hidden.
			Assert.Equal(new[] { "icon1", "icon1", null }, icon.Take(3).Select(i => i.GetComponent<SpriteRenderer>().sprite?.name));
			Assert.Equal(new[] { true, true, true, false }, icon.Select(i => i.GetComponent<SpriteRenderer>().enabled));
			Assert.Equal("必殺技や一部の攻撃は", Text("Text_Tips1"));
			Assert.Equal("少しダメージを与えられるよ", Text("Text_Tips3"));
			Assert.Equal(0, PlayerData.GetInstance(PLAYER_CHARACTER.Cow01).CurrentTipsNum);	// the last tip: the next one is the first
			Assert.True(BattleWorld.Playing("Loading00"));

			// After 30 frames the load has been requested but not built; building waits for the
			// timer and the fade-out.
			Frames.Run(30);	// the fade-in, then the load starts and the tip is saved
			Assert.Equal(new[] { "BoxingGame" }, SceneManager.s_Requested);
			// The saved tip reaches disk in the save file inside the test folder.
			Assert.True(File.Exists(Path.Combine(m_Folder.Dir, "XmlData.bin")));
			Frames.Run(4 * 60);
			// After 270 frames (4.5 s at 60 frames a second) nothing has been built yet.
			Assert.Null(m_Built);
			Frames.Run(60);	// the rest of the 4.5 s, then the fade-out
			Assert.Equal("BoxingGame", m_Built);
			Assert.False(BattleWorld.Playing("Loading00"));
		}

		[Fact]
		public void TheBeginnerCourseHasAThreeStopMapAndASavedTipOutOfRangeStartsAgain()
		{
			// A saved tip of 99 lies past the last tip, so the first tip is shown and 1 is saved
			// as the next.
			var icon = Loading("Prefabs/BoxLoading/CourseMap3", 3, COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_01, 99);
			Assert.Same(Charas[0], SpriteOf("Player"));
			Assert.Equal("nekopan_loading_frame_enemy1", SpriteOf("NextEnemy").name);
			Assert.Equal(new[] { true, false, false }, icon.Select(i => i.GetComponent<SpriteRenderer>().enabled));
			Assert.Equal("「アタック」で攻撃して", Text("Text_Tips1"));
			Assert.Equal(1, PlayerData.GetInstance(PLAYER_CHARACTER.Cat01).CurrentTipsNum);
		}

		// The clear scene in a mode; returns its background renderer.
		static SpriteRenderer Clear(ClearScene.Mode mode, ClearScene.EventType shown)
		{
			BattleWorld.Make("BackGrounds/BG", typeof(SpriteRenderer), typeof(Draw.SpriteChanger)).GetComponent<Draw.SpriteChanger>().blockSprites = Sprites("clear", 7);
			BattleWorld.Button("Btn/BtnNext", 0);
			BattleWorld.Make("Canvas/Text", typeof(UnityEngine.UI.Text));
			ClearScene.SceneMode = mode;
			ClearScene.ShowEventType = shown;
			Scene<ClearScene>();
			Frames.Run(30);
			return GameObject.Find("BackGrounds/BG").GetComponent<SpriteRenderer>();
		}

		/// <summary>
		/// The clear message; the gallery test expects it disabled.
		/// </summary>
		static UnityEngine.UI.Text ClearText { get { return GameObject.Find("Canvas/Text").GetComponent<UnityEngine.UI.Text>(); } }

		[Fact]
		public void AHeavyClearShowsTheFightersPictureAndPlaysTheClearMusicOnceThenNextGoesHome()
		{
			PlayerDataManager.ChangePlayerCharater(PLAYER_CHARACTER.Cow01);
			var bg = Clear(ClearScene.Mode.AfterClear, ClearScene.EventType.HeavyCourseClear);
			// Cow01 is fighter 2, so counting up from clear3 gives clear5.
			Assert.Equal("clear5", bg.sprite.name);	// the heavy clear pictures come one per fighter from 3
			Assert.Equal("「ねこぱん！」オールクリア！\nあそんでくれて ありがとう", ClearText.text);
			// Single fails unless exactly one source is playing Clear01.
			var music = GameObject.Find("Audio").GetComponents<AudioSource>().Single(s => s.isPlaying && s.clip.name == "Clear01");
			Assert.False(music.loop);

			// Next stops the clear music at once and plays Common00; the home scene is built only
			// after the 30-frame fade.
			BattleWorld.Tap("Btn/BtnNext");
			Assert.False(music.isPlaying);
			Assert.True(BattleWorld.Playing("Common00"));
			Frames.Run(30);
			Assert.Equal("BoxingHome", m_Built);
		}

		[Fact]
		public void AnotherCourseClearShowsItsOwnPictureWhateverTheFighter()
		{
			PlayerDataManager.ChangePlayerCharater(PLAYER_CHARACTER.Cow01);
			// The light course clear shows clear1 even though Cow01 is the current fighter.
			Assert.Equal("clear1", Clear(ClearScene.Mode.AfterClear, ClearScene.EventType.LightCourseClear).sprite.name);
			Assert.Equal("ライトコース突破！\n休憩も取りつつ遊んでね", ClearText.text);
		}

		[Fact]
		public void TheGalleryShowsTheSelectedFighterWithoutTextAndNextStaysInTheScene()
		{
			// In the gallery the background is the current fighter's picture, not one of the clear
			// pictures.
			var bg = Clear(ClearScene.Mode.Gallery, ClearScene.EventType.BeginnerCourseClear);
			Assert.Same(Charas[0], bg.sprite);
			Assert.False(ClearText.enabled);
			BattleWorld.Tap("Btn/BtnNext");
			// Next in the gallery plays no clear music, and after 60 frames neither a request nor
			// a build has happened.
			Assert.False(BattleWorld.Playing("Clear01"));
			Frames.Run(60);
			Assert.Null(m_Built);
			Assert.Empty(SceneManager.s_Requested);
		}
	}
}
