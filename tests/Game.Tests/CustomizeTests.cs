/*
 * Builds the customize scene with every name its script looks up, starting on the attack or the
 * special panel. Tests check that a tap on an unlocked skill equips it, shows its name and
 * description, and moves the equip icon over its button. A tap on a locked skill instead shows how
 * to unlock it. The constructor resets the fighters, so each unlock comes only from the fights a
 * test records before Build.
 */
using System.Linq;
using BoxCustomize;
using Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	// The customize scene (BoxingCustomize) with the objects its script looks up by name.
	[Collection("Engine")]
	public class CustomizeTests : System.IDisposable
	{
		readonly TestFolder m_Folder = new TestFolder();

		public void Dispose() { m_Folder.Dispose(); }

		public CustomizeTests()
		{
			BattleWorld.NewScene();
			SceneManager.s_Requested.Clear();
			DataRulesTests.FreshFighters();
		}

		static PlayerData Cat { get { return PlayerData.GetInstance(PLAYER_CHARACTER.Cat01); } }

		/// <summary>
		/// SetStartPanelType is called before the component is added, so the scene opens on that
		/// panel; the tests expect the other panel's button set to be gone from the start.
		/// </summary>
		static void Build(CustomizeScene.PANELTYPE start)
		{
			foreach (var t in new[] { "Text_SkillName", "Text_Description1", "Text_Description2", "Text_Description3" }) BattleWorld.Make(t, typeof(TextMesh));
			string[] buttons = { "BtnOK", "BtnChangeAttack", "BtnChangeSpecial" };	// eButton 0 to 2
			for (int i = 0; i < buttons.Length; i++) BattleWorld.Button(buttons[i], i);
			for (int i = 1; i <= 4; i++)
			{
				// Ids 10 to 13 for attack skills and 20 to 23 for specials; x is the button's
				// number and y is 0 or 1, so the icon's expected position follows from the button
				// it marks.
				BattleWorld.Button("SkillBtnSetAttack/BtnSkillA" + i, 9 + i).transform.position = new Vector3(i, 0, 0);
				BattleWorld.Button("SkillBtnSetSpecial/BtnSkillS" + i, 19 + i).transform.position = new Vector3(i, 1, 0);
			}
			BattleWorld.Make("BackGrounds/Panel", typeof(SpriteRenderer), typeof(Draw.SpriteChanger));
			BattleWorld.Make("EquipIcon", typeof(SpriteRenderer));
			CustomizeScene.SetStartPanelType(start);
			new GameObject("GameController").AddComponent<CustomizeScene>();
			Frames.Run(30);	// the fade-in: taps count from here
		}

		static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }
		static SpriteRenderer EquipIcon { get { return GameObject.Find("EquipIcon").GetComponent<SpriteRenderer>(); } }

		[Fact]
		public void AnUnlockedSpecialIsEquippedFromTheSpecialPanelAndOKGoesHome()
		{
			foreach (var stage in new[] { STAGE_TYPE.STAGE_01, STAGE_TYPE.STAGE_02 })	// clearing stage 2 opens the flicker
			{
				Cat.SetGameStart(COURSE_TYPE.BEGINNER, stage);
				Cat.SetBattleResult(GAME_RESULT.WIN_KO, 0, 1);
			}
			Build(CustomizeScene.PANELTYPE.SPECIAL);
			// Opened on the special panel, the attack set no longer exists and no special is
			// equipped yet, so the icon is hidden.
			Assert.Null(GameObject.Find("SkillBtnSetAttack"));
			Assert.False(EquipIcon.enabled);

			BattleWorld.Tap("SkillBtnSetSpecial/BtnSkillS1");
			Assert.Equal(SKILL_TYPE.S00_FLICKER, Cat.EquippedSpecialAttack);
			Assert.Equal("猫フリッカー", Text("Text_SkillName"));
			Assert.Equal("ムチのようにしならせたパンチを繰り出す！", Text("Text_Description2"));
			Assert.True(EquipIcon.enabled);
			// Above the first special button at x 1, y 1: the icon sits 2.5 higher, giving 3.5, as
			// the attack button's y 0 gives 2.5 below.
			Assert.Equal(new Vector3(1, 3.5f, 0), EquipIcon.transform.position);

			// Changing panel shows the equipped punch and moves the icon over the first attack
			// button.
			BattleWorld.Tap("BtnChangeAttack");
			Assert.Equal("猫パンチ", Text("Text_SkillName"));
			Assert.Equal(new Vector3(1, 2.5f, 0), EquipIcon.transform.position);
			BattleWorld.Tap("BtnOK");
			// 30 frames pass after OK before the home scene request appears.
			Frames.Run(30);
			Assert.Equal(new[] { "BoxingHome" }, SceneManager.s_Requested);
		}

		[Fact]
		public void ALockedSkillIsBlackAndATapShowsHowToGetItWithoutEquipping()
		{
			Build(CustomizeScene.PANELTYPE.ATTACK);
			// A fresh fighter owns only the first attack skill: owned buttons are white, locked
			// ones black.
			Assert.Equal(Color.white, GameObject.Find("BtnSkillA1").GetComponent<UI.Button>().color);
			Assert.Equal(Color.black, GameObject.Find("BtnSkillA2").GetComponent<UI.Button>().color);

			BattleWorld.Tap("SkillBtnSetAttack/BtnSkillA2");
			// The tap on a locked skill leaves the punch equipped and puts the unlock hint in the
			// first description line instead.
			Assert.Equal(SKILL_TYPE.N00_PUNCH, Cat.EquippedNormalAttack);
			Assert.Equal("？？？", Text("Text_SkillName"));
			Assert.Equal("（スターを7個集めるとゲットできるよ）", Text("Text_Description1"));
			Assert.Equal("", Text("Text_Description2"));

			BattleWorld.Tap("BtnChangeSpecial");	// a panel change drops the hint: nothing is equipped there
			Assert.Equal("", Text("Text_SkillName"));
			BattleWorld.Tap("SkillBtnSetSpecial/BtnSkillS1");	// the flicker comes with stage progress, not stars
			Assert.Equal(SKILL_TYPE.NONE, Cat.EquippedSpecialAttack);
			Assert.Equal("（ゲームを進めるとゲットできるよ）", Text("Text_Description1"));
			Assert.False(EquipIcon.enabled);
		}
	}
}
