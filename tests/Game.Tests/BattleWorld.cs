/*
 * Builds the battle scene in code: each object that the battle scripts find by name is created at
 * that path with the components they read, and each prefab they load is registered in Resources as
 * an inactive template. Build resets the shared singletons and save data, and sets the player's
 * save, course and stage. It then creates the objects and prefabs and finally activates a
 * GameController carrying BoxBattleScene and its managers. Fight seeds Random, builds, and runs
 * frames past the round announcement until both fighters stand in NEUTRAL. The other helpers step
 * frames, press stamp buttons, tap UI buttons and end announcements. Controller and Scene are
 * static and are replaced by the next Build.
 */
using System;
using System.IO;
using System.Linq;
using Actor.Enemy;
using Actor.Player;
using BoxGame;
using Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Random = UnityEngine.Random;

namespace Game.Tests
{
	// The battle scene (BoxingGame) as its scripts look it up by name, with the prefabs the scene
	// instantiates registered in Resources: there are no scene or prefab files here.
	static class BattleWorld
	{
		/// <summary>
		/// Set by the last Build; tests reach the player and enemy through Scene.
		/// </summary>
		public static GameObject Controller;
		public static BoxBattleScene Scene;

		public static void Build(int enemyPower, int enemyHP, COURSE_TYPE course, STAGE_TYPE stage, AI_Type ai)
		{
			// Clears the scene requests left by earlier tests, so assertions on s_Requested see
			// only this fight's.
			SceneManager.s_Requested.Clear();
			Lib.Audio.DestroyInstance();
			Analyze.PlayerAnalyzer.DestroyInstance();
			DataRulesTests.FreshFighters();	// Cat the fighter, whatever tests before left
			var save = new PlayerDataForSave();	// a save at the EXP cap with every news item read: the result is one panel
			PlayerData.SetParamToPlayerDataForSave(save, PLAYER_CHARACTER.Cat01);
			save._PlayerExp = 40576;
			for (int i = 0; i < save._CheckedEvent.Length; i++) save._CheckedEvent[i] = true;
			SaveLoadManager.GetInstance().PlayerData = save;
			// UpdateLoad pulls the save installed just above into Cat's player data, so the save
			// has to be set first.
			PlayerData.GetInstance(PLAYER_CHARACTER.Cat01).UpdateLoad();
			// The course and stage set here decide what StageCData returns below, and with it the
			// enemy prefab and sprite-set paths.
			PlayerDataManager.GetDataInstance().SetGameStart(course, stage);

			var line = Make("LINE Simulator", typeof(SNSSimulator.LINESimulator)).GetComponent<SNSSimulator.LINESimulator>();
			// One bubble template serves both the other side's messages and the player's own.
			line.m_MsgPrefab = line.m_MsgSelfPrefab = Bubble("LINEMessage", typeof(SNSSimulator.LINEMessage));
			line.m_StampPrefab = line.m_StampSelfPrefab = Bubble("LINEStamp", typeof(SNSSimulator.LINEStamp));
			line.m_AnnouncePrefab = Bubble("LINEAnnounce", typeof(SNSSimulator.LINEAnnounce));
			Make("Main Camera", typeof(Camera), typeof(Common.CameraControl));
			foreach (var side in new[] { "Player", "Enemy" })
			{
				Make(side + "_BasePoint", typeof(Animator), typeof(Draw.SpriteChanger));
				Make(side + "_BasePoint/Shadow");
				foreach (var p in new[] { "CharaEntity", "EffectPointTop", "EffectPointMiddle" }) Make(side + "_BasePoint/Chara/" + p);
				Make(side + "_BasePoint/Chara/EffectPointSweat/effect_Sweat", typeof(SpriteRenderer));
				Make(side + "_BasePoint/Chara/EffectPointSweatLarge/effect_Sweat", typeof(SpriteRenderer));
				Make(side + "Supporter", typeof(Draw.SpriteChanger), typeof(Draw.SupporterControl));
			}
			// Adds an AnimationMessenger on top of the components from the loop; EnemyPunchLands
			// sends the Attack event through it.
			Make("Enemy_BasePoint", typeof(AnimationMessenger));
			foreach (var g in new[] { "PlayerGuagePanelDodge", "PlayerGuagePanelStun", "EnemyGuagePanel" })
			{
				Make(g + "/Bar", typeof(SpriteRenderer));
				Make(g + "/BarFrame", typeof(SpriteRenderer));
				Make(g + "/Text", typeof(TextMesh));
				// The gauge script is added only once its Bar, BarFrame and Text children exist,
				// since on an active object AddComponent runs the script's Awake at once.
				Make(g).AddComponent<StateGuageControl>();
			}
			foreach (var p in new[] { "StandUpBar", "StandUpPanelBG", "StandUpTapGuide", "StandUpBarFrame" }) Make("StandUpPanel/" + p, typeof(SpriteRenderer));
			Make("StandUpPanel/StandUpPanelTypo", typeof(TypogenicText));
			Make("StandUpPanel").AddComponent<StandUpPanelControl>();
			Make("StatusDisplay/Text-Stage", typeof(TextMesh));
			Make("BackGrounds/SpecialLoopBG", typeof(MeshRenderer));
			Make("BackGrounds/BattleBG", typeof(Draw.SpriteChanger));
			Make("AnnounceTypo", typeof(Animator));
			Make("AnnounceTypo/Typo", typeof(TypogenicText));
			Make("StampPanel");
			Make("SPPanel/FlickGuide", typeof(SpriteRenderer));
			Make("SPPanel/Typo-SPATTACK", typeof(MeshRenderer), typeof(Draw.BlinkTypo));
			Make("SPPanel/StampButtonSP", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Common.Flick), typeof(StampButtonSP))
				.GetComponent<Common.Flick>().rules = new[] { new Common.FlickCallBackRule() };	// deg 0: an upward flick

			// The stamp button template stays inactive; the panel manager gets it twice below, for
			// its two buttons.
			var stamp = Template("StampButton", typeof(StampButton), typeof(CircleCollider2D));
			Make(stamp, "StampIcon", typeof(SpriteRenderer));
			Resources.AddPrefab("Prefabs/BoxGame/StampButton", stamp);
			var result = Template("ResultDisplay");
			Make(result, "BlackBG", typeof(SpriteRenderer));
			Make(result, "ResultPanel", typeof(ResultAnimeControl));
			Make(result, "ResultPanel/ResultLVBar");
			Make(result, "ResultPanel/WinLose", typeof(Draw.SpriteChanger));
			foreach (var t in new[] { "TextExp2", "TextExpBonus", "TextNowLV", "TextAfterLV", "TextNextExp", "TextNewRecore", "TextStar", "TextBattleResult", "TextStaminaDown" })
				Make(result, "ResultPanel/" + t, typeof(TextMesh));
			foreach (var t in new[] { "InfoSubject", "InfoObject", "InfoObjectLogo" }) Make(result, "InfoPanel/" + t, typeof(Draw.SpriteChanger));
			foreach (var t in new[] { "TextInfo1", "TextInfo2" }) Make(result, "InfoPanel/" + t, typeof(TextMesh));
			for (int i = 1; i <= 4; i++)
			{
				Make(result, "LevelUpPanel/TextParam" + i, typeof(TextMesh));
				// The level-up buttons get ids 11 to 14, that is 10 + i for i from 1 to 4.
				Button(result, "LevelUpPanel/BtnParam" + i, 10 + i);
			}
			Make(result, "StaminaPanel");
			Resources.AddPrefab("Prefabs/BoxResult/ResultDisplay", result);
			Prefab("Prefabs/BoxGame/Effect/effect_NumText", typeof(TextMesh));
			Prefab("Prefabs/BoxResult/LevelUp");
			string[] buttons = { "BtnOKWin", "BtnOKLose", "BtnGoNext", "BtnGoHome", "BtnGoContinue" };	// BattleResultControl.eButton 1 to 5
			for (int i = 0; i < buttons.Length; i++)
				Prefab("Prefabs/BoxResult/" + buttons[i], typeof(BoxCollider2D), typeof(UI.Button)).GetComponent<UI.Button>().m_ID = i + 1;

			Prefab("Prefabs/BoxGame/Actor/PlayerCtrl", typeof(PlayerControl));
			// Read after SetGameStart, so it describes the stage the fight takes place on.
			var stageData = StageCData.GetCurrentStageData();
			var enemy = Prefab(stageData.FighterDataFullPath, typeof(EnemyControl), typeof(EnemyCData));
			var data = enemy.GetComponent<EnemyCData>();
			data.ST_SNSCharacter = SNSSimulator.eID.FighterDog;
			data.ST_AIType = ai;
			// Hit points and attack power come from Fight's arguments; defence is always 10.
			data.ST_HitPoint = enemyHP;
			data.ST_AttackPower = enemyPower;
			data.ST_DefencePower = 10;
			foreach (var set in new[] { PlayerVariousCData.GetFighterSpriteSetFullPath(), PlayerVariousCData.SuppoterSpriteSetFullPath(), stageData.FighterSpriteSetFullPath, stageData.SuppoterSpriteSetFullPath })
				Prefab(set, typeof(SpriteArray)).GetComponent<SpriteArray>().blockSprites = new Sprite[0];

			// The controller is built inactive and activated only after every component is added
			// and StampButton and ResultDisplayObjectPrefab are set, so none of the scripts start
			// before they are wired.
			Controller = new GameObject("GameController");
			Controller.SetActive(false);
			Scene = Controller.AddComponent<BoxBattleScene>();
			foreach (var t in new[] { typeof(Messages.MessageManager), typeof(StampPanelManager), typeof(AnnounceManager), typeof(BattleResultControl), typeof(BattleSoundManager), typeof(BoxBattlePauser) })
				Controller.AddComponent(t);
			Controller.GetComponent<StampPanelManager>().StampButton = new[] { stamp, stamp };
			Controller.GetComponent<BattleResultControl>().ResultDisplayObjectPrefab = result;
			Controller.SetActive(true);
		}

		// A fresh world for a scene, the fighters' data kept.
		internal static void NewScene()
		{
			Frames.Reset();
			Lib.Audio.DestroyInstance();
			Analyze.PlayerAnalyzer.DestroyInstance();
		}

		// Whether a clip plays on one of the sound object's channels.
		internal static bool Playing(string clip)
		{
			return GameObject.Find("Audio").GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip != null && s.clip.name == clip);
		}

		// Builds the scene and runs it to the bell: both fighters in NEUTRAL.
		public static PlayerControl Fight(int enemyPower = 100, int enemyHP = 500, COURSE_TYPE course = COURSE_TYPE.BEGINNER, STAGE_TYPE stage = STAGE_TYPE.STAGE_01, AI_Type ai = AI_Type.Beginner)
		{
			// A fixed seed gives the same random values on every run, so the frames the tests wait
			// for repeat.
			Random.InitState(1);
			Build(enemyPower, enemyHP, course, stage, ai);
			EndAnnouncement("ROUND 1");
			// Frames pass through the announcement's start, and the fight begins only when both
			// controllers report NEUTRAL.
			RunUntil(() => Player.CurrentStateID == PlayerControl.States.NEUTRAL && Enemy.CurrentStateID == EnemyControl.States.NEUTRAL);
			return Player;
		}

		public static void RunUntil(Func<bool> done, int frames = 3600)
		{
			// The condition is checked before each step, so one that is already true steps no
			// frames. After the limit it is checked once more, and TimeoutException is thrown if
			// it still fails; the default of 3600 frames bounds every wait.
			for (int i = 0; i < frames && !done(); i++) Frames.Step();
			if (!done()) throw new TimeoutException("not reached in " + frames + " frames");
		}

		// The enemy's punch animation plays, and its clip's Attack event lands the punch.
		public static void EnemyPunchStarts() { RunUntil(() => Enemy.CharaAnim.currentState == "Enemy_Attack_06_LowPunch2"); Frames.Run(2); }
		/// <summary>
		/// Sends the Attack event directly, so the punch lands at once without waiting for the clip
		/// to reach it.
		/// </summary>
		public static void EnemyPunchLands() { GameObject.Find("Enemy_BasePoint").GetComponent<AnimationMessenger>().SendMsg(AnimationMessenger.MsgType.ATTACK); }

		// A button, pressed and released, once it shows.
		public static void Tap(string button)
		{
			GameObject go = null;
			// go is assigned inside the predicate, so once RunUntil returns it holds the found
			// button.
			RunUntil(() => (go = GameObject.Find(button)) != null);
			Tap(go);
		}
		public static void Tap(GameObject button)
		{
			var b = button.GetComponent<UI.Button>();
			// Down then up, as a real touch would, so the button's release handler runs after its
			// press.
			b.OnMouseDown();
			b.OnMouseUp();
		}

		// What the stamp buttons call when pressed.
		public static void Press(StampPanelManager.BUTTON_ID button) { Controller.GetComponent<StampPanelManager>().PushStampEV(button); }

		/// <summary>
		/// Both are read from the current scene on each access, so they follow whatever controllers
		/// the latest Build made.
		/// </summary>
		public static PlayerControl Player { get { return Scene.GetPlayerController(); } }
		public static EnemyControl Enemy { get { return Scene.GetEnemyControllerforPC(); } }

		// Once the announcement shows, its animation runs out: the animator is back in Idle.
		public static void EndAnnouncement(string text)
		{
			var typo = GameObject.Find("AnnounceTypo");
			// Waits up to 5000 frames for the text. Playing Idle directly then cuts the
			// announcement short instead of waiting for it to finish.
			RunUntil(() => typo.GetComponentInChildren<TypogenicText>().Text == text, 5000);
			typo.GetComponent<Animator>().Play("Base Layer.Idle");
		}

		// Makes (or finds) the object at a path of names, adding components to its last one.
		internal static GameObject Make(string path, params Type[] components) { return Make(null, path, components); }
		/// <summary>
		/// Each name is looked up under the previous one: among the root's children, or among
		/// top-level objects through "/name" when there is no root. A missing link is created and
		/// parented with its local transform kept. For example "Player_BasePoint/Chara/CharaEntity"
		/// finds or makes a chain of three objects. Components go on the last object only, so
		/// calling Make twice on one path adds them twice.
		/// </summary>
		internal static GameObject Make(GameObject root, string path, params Type[] components)
		{
			Transform parent = root == null ? null : root.transform;
			GameObject go = null;
			foreach (var name in path.Split('/'))
			{
				var t = parent == null ? GameObject.Find("/" + name)?.transform : parent.Find(name);
				if (t == null) { t = new GameObject(name).transform; t.SetParent(parent, false); }
				parent = t;
				go = t.gameObject;
			}
			foreach (var c in components) go.AddComponent(c);
			// Every SpriteChanger on the object gets an empty sprite array, including ones added
			// by an earlier call.
			foreach (var c in go.GetComponents<Draw.SpriteChanger>()) c.blockSprites = new Sprite[0];
			return go;
		}

		// A button at a path of names, with the id its scene's eButton gives it.
		internal static GameObject Button(string path, int id) { return Button(null, path, id); }
		internal static GameObject Button(GameObject root, string path, int id)
		{
			// The collider and UI.Button are what Tap presses through.
			var go = Make(root, path, typeof(BoxCollider2D), typeof(UI.Button));
			go.GetComponent<UI.Button>().ID = id;
			return go;
		}

		// A chat bubble with the parts LINEMessage, LINEStamp and LINEAnnounce look up.
		static GameObject Bubble(string name, Type type)
		{
			// The bubble's script and Extend.Trans sit on the template, with each part it looks up
			// as a named child.
			var go = Prefab("Prefabs/SNSSimulator/" + name, type, typeof(Extend.Trans));
			foreach (var p in new[] { "Face Icon", "Word Icon", "Stamp", "Frame" }) Make(go, p, typeof(SpriteRenderer));
			foreach (var p in new[] { "SNS Text1", "SNS Text2", "SNS Text3", "Main Text1", "Main Text2", "Name Text", "Receipt Text", "Time Text" }) Make(go, p, typeof(TextMesh));
			return go;
		}

		// A prefab's template: built inactive, so its scripts don't run, then registered.
		internal static GameObject Template(string name, params Type[] components)
		{
			var go = new GameObject(name);
			go.SetActive(false);
			foreach (var c in components) go.AddComponent(c);
			return go;
		}
		internal static GameObject Prefab(string path, params Type[] components)
		{
			// The template is named after the path's last part, so "Prefabs/BoxResult/LevelUp"
			// gives "LevelUp".
			var go = Template(Path.GetFileName(path), components);
			Resources.AddPrefab(path, go);
			return go;
		}
	}
}
