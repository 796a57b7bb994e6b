/*
 * Runs the skill customisation scene, where the player views and equips a normal attack and a
 * special attack for PLAYER_CHARACTER.Cat01. Start wires every button to _ButtonCallback, builds
 * both skill panels and then shows the panel stored in the static _startPanelType, which
 * SetStartPanelType can set before this scene loads. Button presses reach _ButtonCallback, which
 * switches panels, equips skills through PlayerDataManager or leaves for BoxingHome.
 * _changeSkillDisplay redraws the name, the description lines, the equip marker and the two change
 * buttons. It works from the equipped skills and from _showSkillCloseComment, the locked skill
 * whose hint is shown.
 */
using System.Collections.Generic;
using UnityEngine;

using Draw;
using Data;
using static Lib.Audio;

namespace BoxCustomize
{
	public class CustomizeScene : Scene.SceneBase
	{
		private const bool LOGOUTPUT = false;
		
		/// <summary>
		/// Update moves NONE to START to WAIT, one step per frame while in main mode, and then
		/// stays in WAIT.
		/// </summary>
		private enum STEP
		{
			NONE = -1,
			
			START,
			WAIT,
			
			NUM
		}
		
		public enum PANELTYPE
		{
			ATTACK,
			SPECIAL
		}
			
		/// <summary>
		/// Awake fills only SKILLNAME and the three DESCRIPTION entries; the LV and EXP slots stay
		/// null.
		/// </summary>
		private enum TEXTMESH
		{
			NONE = -1,
			
			LV = 0,
			SKILLNAME,
			DESCRIPTION1,
			DESCRIPTION2,
			DESCRIPTION3,
			EXP,
			
			NUM		// this have to be the last member's number
		}
		
		
		/// <summary>
		/// Cast from the int id passed to _ButtonCallback. Attack skill buttons take 10 to 13 and
		/// special skill buttons take 20 to 23, so Num equals 24.
		/// </summary>
		private enum eButton
		{
			None = -1,

			OK = 0,
			ChangeAttack,
			ChangeSpecial,

			Skill_A1 = 10,
			Skill_A2,
			Skill_A3,
			Skill_A4,

			Skill_S1 = 20,
			Skill_S2,
			Skill_S3,
			Skill_S4,
			
			Num,
		}

		/// <summary>
		/// Turns a skill button id into the skill it equips. Only the eight skill buttons have
		/// entries, so _ButtonCallback looks up here only in the skill cases.
		/// </summary>
		static readonly Dictionary<eButton, SKILL_TYPE> BtnToSkill = new Dictionary<eButton, SKILL_TYPE> ()
		{
			{ eButton.Skill_A1, SKILL_TYPE.N00_PUNCH },
			{ eButton.Skill_A2, SKILL_TYPE.N01_ONETWO_UPPER },
			{ eButton.Skill_A3, SKILL_TYPE.N02_TAME },
			{ eButton.Skill_A4, SKILL_TYPE.N03_SHAGAMI },
			{ eButton.Skill_S1, SKILL_TYPE.S00_FLICKER },
			{ eButton.Skill_S2, SKILL_TYPE.S01_GEYSER },
			{ eButton.Skill_S3, SKILL_TYPE.S02_SCREW },
			{ eButton.Skill_S4, SKILL_TYPE.S03_SSWORD }
		};

		/// <summary>
		/// Hierarchy path of each skill's button under its panel object. GameObject.Find uses it to
		/// attach callbacks, darken locked icons and place the equip marker.
		/// </summary>
		static readonly Dictionary<SKILL_TYPE, string> SkillToBtnName = new Dictionary<SKILL_TYPE, string>()
		{
			{ SKILL_TYPE.N00_PUNCH,  "SkillBtnSetAttack/BtnSkillA1"   },
			{ SKILL_TYPE.N01_ONETWO_UPPER, "SkillBtnSetAttack/BtnSkillA2"   },
			{ SKILL_TYPE.N02_TAME, "SkillBtnSetAttack/BtnSkillA3"   },
			{ SKILL_TYPE.N03_SHAGAMI, "SkillBtnSetAttack/BtnSkillA4"   },
			{ SKILL_TYPE.S00_FLICKER, "SkillBtnSetSpecial/BtnSkillS1"   },
			{ SKILL_TYPE.S01_GEYSER, "SkillBtnSetSpecial/BtnSkillS2"   },
			{ SKILL_TYPE.S02_SCREW, "SkillBtnSetSpecial/BtnSkillS3"   },
			{ SKILL_TYPE.S03_SSWORD, "SkillBtnSetSpecial/BtnSkillS4"   }
		};

			
		/// <summary>
		/// Advanced by Update; nothing else in this class reads it.
		/// </summary>
		private STEP step = STEP.NONE;
		
		
		TextMesh[] tm_array = new TextMesh[(int)TEXTMESH.NUM];
		
		// メンバ変数 //
		private static PANELTYPE _startPanelType = PANELTYPE.ATTACK;
		
		/// <summary>
		/// Panel currently shown. A skill press is ignored unless it belongs to this panel.
		/// </summary>
		private PANELTYPE _currentPanelType;
		
		private GameObject _skillSelectPanelAttack;
		private GameObject _skillSelectPanelSpecial;
			
		/// <summary>
		/// NONE means the text area shows the equipped skill. Any other value is a locked skill
		/// whose unlock hint is shown instead.
		/// </summary>
		private SKILL_TYPE _showSkillCloseComment = SKILL_TYPE.NONE;

		
		// メソッド //
		
		public enum SE_ID {
			NONE = -1,
			
			/// <summary>
			/// Indices passed to RegistSE, UnregistSE and PlaySE; START is an alias for
			/// CommonSubmit at 0.
			/// </summary>
			CommonSubmit = 0,
			CommonCancel,
			CommonSelect,
			CommonSubmitStrong,
			
			NUM, START = 0
		}
		
		
		public override void Awake()
		{
			Debug_Log_OnScreen.Init();
			
			// The text references are taken before base.Awake runs.
			tm_array[(int)TEXTMESH.SKILLNAME] = GameObject.Find("Text_SkillName").GetComponent<TextMesh>();
			tm_array[(int)TEXTMESH.DESCRIPTION1] = GameObject.Find("Text_Description1").GetComponent<TextMesh>();
			tm_array[(int)TEXTMESH.DESCRIPTION2] = GameObject.Find("Text_Description2").GetComponent<TextMesh>();
			tm_array[(int)TEXTMESH.DESCRIPTION3] = GameObject.Find("Text_Description3").GetComponent<TextMesh>();
			
														
			base.Awake();			
		}
			
		
		/// <summary>
		/// _initPanel must run before _changePanel, which uses the panel references _initPanel
		/// stores. _changePanel also ends in _changeCustomizeBtn, so the button sprites are
		/// refreshed a second time.
		/// </summary>
		public override void Start()
		{
			// Start()の中でボタンコールバックの設定 //
			_InitBtn("BtnOK", new UI.Button.PushedCallback(_ButtonCallback));
			_InitBtn("BtnChangeAttack", new UI.Button.PushedCallback(_ButtonCallback));
			_InitBtn("BtnChangeSpecial", new UI.Button.PushedCallback(_ButtonCallback));
			
			_changeCustomizeBtn();

			_initPanel();
			_changePanel(_startPanelType);
			
			base.Start();
			
		} // Start()
			
			
				
		public override void Update()
		{
			base.Update();
			
			// Steps advance only while the base scene reports main mode.
			if(!IsMainMode())	return;
			switch(this.step)
			{
				case STEP.NONE:
					this.step = STEP.START;
					break;
				
				case STEP.START:
					this.step = STEP.WAIT;
					break;
				
				case STEP.WAIT:
					break;
			} // switch
				
		} // Update()
			
		public override void OnDestroy()
		{
			base.OnDestroy();
		}		
			
			
		protected override void OnApplicationQuit()
		{
			base.OnApplicationQuit();
		}
		
			

		/// <summary>
		/// Registers four sound effects under their SE_ID indices; _UnloadSound removes the same
		/// four.
		/// </summary>
		protected override void _LoadSound()
		{
			m_AudioManager.RegistSE((int)SE_ID.CommonSubmit, null, "SE/Common/Common00");
			m_AudioManager.RegistSE((int)SE_ID.CommonCancel, null, "SE/Common/Common01");
			m_AudioManager.RegistSE((int)SE_ID.CommonSelect, null, "SE/Common/Common02");
			
			m_AudioManager.RegistSE((int)SE_ID.CommonSubmitStrong, null, "SE/Common/Common03");	
		} // LoadSound()
			
		protected override void _UnloadSound()
		{
			m_AudioManager.UnregistSE((int)SE_ID.CommonSubmit); 
			m_AudioManager.UnregistSE((int)SE_ID.CommonCancel);
			m_AudioManager.UnregistSE((int)SE_ID.CommonSelect);
			
			m_AudioManager.UnregistSE((int)SE_ID.CommonSubmitStrong);
		} // _UnloadSound()
			
			
		
		protected override void _GoNextScene(string nextSceneName)
		{
			base._GoNextScene(nextSceneName);
		} // _GoNextScene()

		
	
		/// <summary>
		/// Takes effect the next time this scene's Start runs.
		/// </summary>
		public static void SetStartPanelType(PANELTYPE type)
		{
			_startPanelType = type;
		}
		
		/// <summary>
		/// GameObject.Find returns only active objects, so both panels and all eight skill buttons
		/// must be active here. _changePanel hides one panel afterwards.
		/// </summary>
		private void _initPanel()
		{
			_skillSelectPanelAttack = GameObject.Find ("SkillBtnSetAttack");
			_skillSelectPanelSpecial = GameObject.Find ("SkillBtnSetSpecial");

			// プレイヤーが未開封のスキル情報を黒くする処理
			SKILL_TYPE[] checkSkillList = new SKILL_TYPE[]{
				SKILL_TYPE.N00_PUNCH,
				SKILL_TYPE.N01_ONETWO_UPPER,
				SKILL_TYPE.N02_TAME,
				SKILL_TYPE.N03_SHAGAMI,
				SKILL_TYPE.S00_FLICKER,
				SKILL_TYPE.S01_GEYSER,
				SKILL_TYPE.S02_SCREW,
				SKILL_TYPE.S03_SSWORD
			};

			// Every skill button gets the shared callback. A skill the player has not opened gets
			// its icon tinted opaque black.
			foreach(SKILL_TYPE stype in checkSkillList)
			{
				_InitBtn(SkillToBtnName[stype], new UI.Button.PushedCallback(_ButtonCallback));

				Extend.SpriteRend skillicon = 
					GameObject.Find(SkillToBtnName[stype]).GetComponent<Extend.SpriteRend>();

				if(!PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.Cat01).SkillOpenCheck(stype))
				{
					skillicon.color = new Color32(0, 0, 0, 255);
				}
			}
		}
			
		private void _changePanel(PANELTYPE ptype)
		{
			// Clears any locked-skill hint, so switching panels always shows the equipped skill.
			_showSkillCloseComment = SKILL_TYPE.NONE;

			switch(ptype)
			{
				default: case PANELTYPE.ATTACK:
					GameObject.Find ("BackGrounds/Panel").GetComponent<SpriteChanger> ().ChangeSprite (0);
					_skillSelectPanelAttack.SetActive (true);
					_skillSelectPanelSpecial.SetActive (false);
					break;

				case PANELTYPE.SPECIAL:
					GameObject.Find ("BackGrounds/Panel").GetComponent<SpriteChanger> ().ChangeSprite (1);
					_skillSelectPanelAttack.SetActive (false);
					_skillSelectPanelSpecial.SetActive (true);
					break;
			}
		
			// Runs after the SetActive calls because _changeSkillDisplay finds the equipped
			// skill's button with GameObject.Find, which sees only active objects.
			_changeSkillDisplay (ptype);
			_currentPanelType = ptype;
		}
		



		/// <summary>
		/// Picks the equipped skill for the given panel and fills the texts from its SkillData
		/// entry or from the locked-skill hint. It then moves or hides the equip marker and
		/// refreshes the change buttons.
		/// </summary>
		private void _changeSkillDisplay(PANELTYPE ptype)
		{
			SKILL_TYPE current;

			switch(ptype)
			{

				default: case PANELTYPE.ATTACK:
					current = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.Cat01).EquippedNormalAttack;
					break;

				case PANELTYPE.SPECIAL:
					current = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.Cat01).EquippedSpecialAttack;
					break;
			}

			if(_showSkillCloseComment == SKILL_TYPE.NONE)
			{
				Skill currentSkill = SkillData.GetInstance().GetSingleSkillData(current);
				tm_array[(int)TEXTMESH.SKILLNAME].text = currentSkill.SkillName;
				// SkillDescription must hold at least three lines, one for each description
				// TextMesh.
				tm_array[(int)TEXTMESH.DESCRIPTION1].text = currentSkill.SkillDescription[0];
				tm_array[(int)TEXTMESH.DESCRIPTION2].text = currentSkill.SkillDescription[1];
				tm_array[(int)TEXTMESH.DESCRIPTION3].text = currentSkill.SkillDescription[2];
			}
			else
			{
				tm_array[(int)TEXTMESH.SKILLNAME].text = "？？？";

				// Stars needed to unlock the hinted skill; a skill missing from
				// SkilltypeToNeedStar makes this throw. A value of 0 gives the progress hint,
				// while 30, for example, produces the star message containing 30.
				int needstars = SkillData.SkilltypeToNeedStar[_showSkillCloseComment];
				if(needstars==0)
				{
					tm_array[(int)TEXTMESH.DESCRIPTION1].text = "（ゲームを進めるとゲットできるよ）";
				}
				else
				{
					tm_array[(int)TEXTMESH.DESCRIPTION1].text = "（スターを"+needstars+"個集めるとゲットできるよ）";
				}
				tm_array[(int)TEXTMESH.DESCRIPTION2].text = string.Empty;
				tm_array[(int)TEXTMESH.DESCRIPTION3].text = string.Empty;
			}

			//装備スキルがないときは表示を変える
			if(current == SKILL_TYPE.NONE)
			{
				// Only the SpriteRenderer is disabled, so the object stays active and the next
				// GameObject.Find("EquipIcon") still finds it.
				GameObject equipIcon = GameObject.Find("EquipIcon");

				equipIcon.GetComponent<SpriteRenderer>().enabled = false;
			}
			else
			{
				GameObject equipIcon = GameObject.Find("EquipIcon");
				GameObject equippedBtn = GameObject.Find(SkillToBtnName[current]);

				// Places the marker 2.5 units above the equipped button's world position, keeping
				// its x and z.
				Vector3 position = new Vector3(equippedBtn.transform.position.x,
				                               equippedBtn.transform.position.y + 2.5f,
				                               equippedBtn.transform.position.z); 

				equipIcon.transform.position = position;
			
				equipIcon.GetComponent<SpriteRenderer>().enabled = true;
			}
			_changeCustomizeBtn();
		}

		/// <summary>
		/// A locked skill is not equipped. It is stored in _showSkillCloseComment so that the
		/// following _changeSkillDisplay shows its unlock hint.
		/// </summary>
		private void _changeEquipedSkill(SKILL_TYPE skill)
		{
			if(!PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.Cat01).SkillOpenCheck(skill))
			{
				_showSkillCloseComment = skill;
				return;
			}

			// These range tests assume N00_PUNCH to N03_SHAGAMI, and S00_FLICKER to S03_SSWORD,
			// are each consecutive in SKILL_TYPE's numeric order. A skill in neither range changes
			// nothing.
			if( skill >= SKILL_TYPE.N00_PUNCH && skill <= SKILL_TYPE.N03_SHAGAMI)
			{
				PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.Cat01).EquippedNormalAttack = skill;
			}
			else if(skill >= SKILL_TYPE.S00_FLICKER && skill <= SKILL_TYPE.S03_SSWORD)
			{
				PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.Cat01).EquippedSpecialAttack = skill;
			}

			_showSkillCloseComment = SKILL_TYPE.NONE;
		}

		/// <summary>
		/// Sets each change button's normal and pressed sprites from SkillData sprite names for its
		/// equipped skill, each button from its own atlas.
		/// </summary>
		private void _changeCustomizeBtn()
		{
			UI.Button btn = null;

			// 通常攻撃ボタンの処理
			btn = GameObject.Find ("BtnChangeAttack").GetComponent<UI.Button> ();
			// Skips the update when the found object has no UI.Button component.
			if (btn != null)
			{
				SKILL_TYPE current = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.Cat01).EquippedNormalAttack;
				string name = SkillData.GetInstance().GetCustomizeButtonSprite(current);

				btn.defaultSprite = TextureResource.LoadAtlas(
					"Designs/BoxCommon/Textures/nekopan_common_custom_btn_attack", name);

				name = SkillData.GetInstance().GetCustomizeButtonPressedSprite(current);
				
				btn.pushedSprite = TextureResource.LoadAtlas(
					"Designs/BoxCommon/Textures/nekopan_common_custom_btn_attack", name);
			}

			// 特殊攻撃ボタンの処理
			btn = GameObject.Find ("BtnChangeSpecial").GetComponent<UI.Button> ();
			if (btn != null)
			{
				SKILL_TYPE current = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.Cat01).EquippedSpecialAttack;

				// With no special skill equipped, the special button keeps whatever sprites it
				// had.
				if (current != SKILL_TYPE.NONE)
				{
					string name = SkillData.GetInstance().GetCustomizeButtonSprite(current);

					btn.defaultSprite = TextureResource.LoadAtlas(
						"Designs/BoxCommon/Textures/nekopan_common_custom_btn_special", name);

					name = SkillData.GetInstance().GetCustomizeButtonPressedSprite(current);
				
					btn.pushedSprite = TextureResource.LoadAtlas(
						"Designs/BoxCommon/Textures/nekopan_common_custom_btn_special", name);
				}
			}
		}


		/**
		 * 	ボタンクリック時の処理の割り当て
		 * 	画面遷移準備～画面遷移もこちらに集約
		 */
		 private void _ButtonCallback(int id)
		 {
			// Presses are ignored unless the base scene reports main mode.
			if(!IsMainMode())	return;
			
			eButton buttonID = (eButton)id;
			switch(buttonID)
			{
				case eButton.OK:
				{
					m_AudioManager.PlaySE((int)SE_ID.CommonSubmitStrong, eSEChannel.All, stOption.SEDefault(false));

					// Plays the strong submit sound, then leaves through the base scene change.
					_GoNextScene("BoxingHome");
		
				}	break;

				case eButton.ChangeAttack:
				{
					m_AudioManager.PlaySE((int)SE_ID.CommonSubmit, eSEChannel.All, stOption.SEDefault(false));
					_changePanel(PANELTYPE.ATTACK);

				}	break;

				case eButton.ChangeSpecial:
				{
					m_AudioManager.PlaySE((int)SE_ID.CommonSubmit, eSEChannel.All, stOption.SEDefault(false));
					_changePanel(PANELTYPE.SPECIAL);

				}	break;



				case eButton.Skill_A1:case eButton.Skill_A2:case eButton.Skill_A3:case eButton.Skill_A4:
				{
					// A press on a panel that is not shown is ignored without a sound.
					if(_currentPanelType != PANELTYPE.ATTACK) break;
					
					m_AudioManager.PlaySE((int)SE_ID.CommonSelect, eSEChannel.All, stOption.SEDefault(false));
					// Equips the skill, or records it when it is locked, before the redraw, so the
					// texts and marker show the result.
					_changeEquipedSkill(BtnToSkill[buttonID]);
					_changeSkillDisplay(PANELTYPE.ATTACK);

				}	break;

				case eButton.Skill_S1:case eButton.Skill_S2:case eButton.Skill_S3:case eButton.Skill_S4:
				{
					if(_currentPanelType != PANELTYPE.SPECIAL) break;
					
					m_AudioManager.PlaySE((int)SE_ID.CommonSelect, eSEChannel.All, stOption.SEDefault(false));
					_changeEquipedSkill(BtnToSkill[buttonID]);
					_changeSkillDisplay(PANELTYPE.SPECIAL);

				}	break;
			}

		 }


	}

}
