/*
 * Drives one stage-select button on the course screen, drawing a chosen course and stage in one of
 * three states: missing, locked or open. Awake caches the child TextMesh, Renderer and
 * SpriteRenderer components and the UI.Button, so every later call needs Awake to have run.
 * ChangeBtnData only records the course and stage and raises a flag. The next Update then calls
 * _updateBtn once and clears the flag. _updateBtn reads stage data from StageCData and progress
 * from the PlayerDataManager instance for PLAYER_CHARACTER.NONE to pick sprites, texts and whether
 * the button accepts touches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Draw;
using Data;

namespace BoxCourse
{
	public class StageButtonControl : MonoBehaviour
	{
		private const bool	LOGOUTPUT = true;
		
		/// <summary>
		/// Indexes tm_array and tm_rend_array. VS starts at 0, so NUM is 5; it sizes both arrays
		/// and bounds the loops that toggle every text renderer.
		/// </summary>
		private enum TEXTMESH
		{
			NONE = -1,

			VS,
			ENEMY_NAME,
			STAGE_NUM,
			CLEAR_NUM,
			STAR,
			
			NUM
		}

		/// <summary>
		/// Indexes sprite_array, and NUM (2) gives its length.
		/// </summary>
		private enum SPRITE
		{
			NONE = -1,

			ENEMY,
			NEWICON,
			
			NUM
		}
		
		/// <summary>
		/// Button component on this same object, taken in Awake. SetBtnCallback, SetBtnID and
		/// _updateBtn all write through it.
		/// </summary>
		private UI.Button	btnCtrl;
		
		// メンバ変数 //
		private COURSE_TYPE _displayCourse;
		private STAGE_TYPE _displayStage;
		/// <summary>
		/// Set by ChangeBtnData and cleared by Update after one redraw. Several ChangeBtnData calls
		/// in one frame therefore give a single redraw with the last values.
		/// </summary>
		private bool	_changeDisplayFlg;
		
		/// <summary>
		/// Filled in Awake by child name. Each TextMesh and its Renderer come from the same child,
		/// so index i in both arrays refers to one object.
		/// </summary>
		private TextMesh[] tm_array = new TextMesh[(int)TEXTMESH.NUM];
		private Renderer[] tm_rend_array = new Renderer[(int)TEXTMESH.NUM];
		private SpriteRenderer[] sprite_array = new SpriteRenderer[(int)SPRITE.NUM];

		/// <summary>
		/// Maps a stage's enemy type to a sprite file name under Designs/BoxCourse/Textures. An
		/// enemy type not listed here makes the lookup in _updateBtn throw KeyNotFoundException.
		/// </summary>
		static readonly Dictionary<StageCData.ENEMY_TYPE, string> EnemytypeToEnemyPicture = new Dictionary<StageCData.ENEMY_TYPE, string> ()
		{
			{ StageCData.ENEMY_TYPE.Dog01, 			"nekopan_course_frame_enemy1" },
			{ StageCData.ENEMY_TYPE.Saru01, 		"nekopan_course_frame_enemy2" },
			{ StageCData.ENEMY_TYPE.Fox01, 			"nekopan_course_frame_enemy3" },
			{ StageCData.ENEMY_TYPE.Cow01, 			"nekopan_course_frame_enemy4" },
			{ StageCData.ENEMY_TYPE.Penguin01, 	"nekopan_course_frame_enemy5" },
			{ StageCData.ENEMY_TYPE.Panther01, 	"nekopan_course_frame_enemy6" },
			{ StageCData.ENEMY_TYPE.Cat02, 			"nekopan_course_frame_enemy7" }
		};

		/// <summary>
		/// Normal button sprite for each course in the nekopan_course_btn atlas; the pressed sprite
		/// is the same name with "_pressed" appended. It is not consulted for a course's last
		/// stage, which uses the boss sprite, so a course missing here throws only on its other
		/// stages.
		/// </summary>
		static readonly Dictionary<COURSE_TYPE, string> CoursetypeToButtonPicture = new Dictionary<COURSE_TYPE, string>()
		{
			{ COURSE_TYPE.BEGINNER,	"nekopan_course_btn_beginner"},
			{ COURSE_TYPE.LIGHT,		"nekopan_course_btn_light"},
			{ COURSE_TYPE.MIDDLE,		"nekopan_course_btn_middle"},
			{ COURSE_TYPE.HEAVY,		"nekopan_course_btn_heavy"},
			};


		
		/// <summary>
		/// Each child named here must exist directly under this transform. transform.Find returns
		/// null otherwise, and the chained GetComponent call then throws.
		/// </summary>
		private void Awake()
		{
			///////////初期化//////////////
			tm_array[(int)TEXTMESH.VS] 				= this.transform.Find("Text_VS").GetComponent<TextMesh>();
			tm_array[(int)TEXTMESH.ENEMY_NAME]  	= this.transform.Find("Text_EnemyName").GetComponent<TextMesh>();
			tm_array[(int)TEXTMESH.STAGE_NUM]	 	= this.transform.Find("Text_StageNum").GetComponent<TextMesh>();
			tm_array[(int)TEXTMESH.CLEAR_NUM]		= this.transform.Find("Text_ClearNum").GetComponent<TextMesh>();
			tm_array[(int)TEXTMESH.STAR]				= this.transform.Find("Text_Star").GetComponent<TextMesh>();
			
			tm_rend_array[(int)TEXTMESH.VS] 				= this.transform.Find("Text_VS").GetComponent<Renderer>();
			tm_rend_array[(int)TEXTMESH.ENEMY_NAME]  	= this.transform.Find("Text_EnemyName").GetComponent<Renderer>();
			tm_rend_array[(int)TEXTMESH.STAGE_NUM]	 	= this.transform.Find("Text_StageNum").GetComponent<Renderer>();
			tm_rend_array[(int)TEXTMESH.CLEAR_NUM]		= this.transform.Find("Text_ClearNum").GetComponent<Renderer>();
			tm_rend_array[(int)TEXTMESH.STAR]				= this.transform.Find("Text_Star").GetComponent<Renderer>();
			
			sprite_array[(int)SPRITE.ENEMY] = this.transform.Find("Enemy").GetComponent<SpriteRenderer>();
			sprite_array[(int)SPRITE.NEWICON] = this.transform.Find("NewIcon").GetComponent<SpriteRenderer>();
			
			btnCtrl = GetComponent<UI.Button>();
			
		}
		


		private void Start ()
		{
		}


		
		/// <summary>
		/// Defers the redraw requested by ChangeBtnData to the frame loop, so all reads of stage
		/// and player data happen in _updateBtn.
		/// </summary>
		private void Update ()
		{
			if(_changeDisplayFlg)
			{
				_updateBtn();
				_changeDisplayFlg = false;
			}
		}
		
		
		
		/// <summary>
		/// Nothing is drawn here; the button keeps its old look until the next Update.
		/// </summary>
		public void ChangeBtnData(COURSE_TYPE course, STAGE_TYPE stage)
		{
			_displayCourse = course;
			_displayStage = stage;
			_changeDisplayFlg = true;
		}
		
		
		/// <summary>
		/// Replaces any callback already set. Needs Awake to have run, since btnCtrl is null before
		/// it.
		/// </summary>
		public void SetBtnCallback(UI.Button.PushedCallback _ButtonCallback)
		{
			btnCtrl.pushedCallback = _ButtonCallback;
		}
		
		public void SetBtnID(int btnID)
		{
			btnCtrl.ID = btnID;	
		}
			
		
		/// <summary>
		/// The branches are tested in order. A stage with no data is hidden and untouchable. A
		/// stage whose opening check fails is shown grey with its enemy masked and cannot be
		/// touched. Any other stage gets full details and accepts touches.
		/// </summary>
		private void _updateBtn()
		{
    	// 該当ステージが実在しない場合
			if(StageCData.GetStageData(_displayCourse, (int)_displayStage) == null)
			{
					btnCtrl.visible = false;
					btnCtrl.touchable = false;
					// Hides every text, including VS and STAGE_NUM. This method never assigns
					// their text; it only shows or hides them.
					for(int i = 0; i < (int)TEXTMESH.NUM; i++)
					{
						tm_rend_array[i].enabled = false; 
					}
					sprite_array[(int)SPRITE.ENEMY].enabled = false;
					sprite_array[(int)SPRITE.NEWICON].enabled = false;
			}
			// 前のステージを開放していない場合
			else if(!PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).StageOpenCheck(_displayCourse, _displayStage))
			{
				// Normal and pressed states both use the grey sprite, so the locked button looks
				// the same either way.
				btnCtrl.defaultSprite = TextureResource.LoadAtlas("Designs/BoxCourse/Textures/nekopan_course_btn","nekopan_course_btn_gray");
				btnCtrl.pushedSprite = TextureResource.LoadAtlas("Designs/BoxCourse/Textures/nekopan_course_btn","nekopan_course_btn_gray");

				for(int i = 0; i < (int)TEXTMESH.NUM; i++)
				{
					tm_rend_array[i].enabled = true; 
				}

				// Clears the clear count and stars so that values from an earlier open stage do
				// not remain on a reused button.
				tm_array[(int)TEXTMESH.ENEMY_NAME].text = "？？？";
				tm_array[(int)TEXTMESH.CLEAR_NUM].text = String.Empty;
				tm_array[(int)TEXTMESH.STAR].text = String.Empty;
				sprite_array[(int)SPRITE.ENEMY].enabled = false;
				sprite_array[(int)SPRITE.NEWICON].enabled = false;
			
				btnCtrl.visible = true;
				btnCtrl.touchable = false;
			}
			// 開放済みのステージの場合
			else
			{
				Debug_Log_OnScreen.PushLog("_updateBtn" + _displayCourse + _displayStage, LOGOUTPUT);

				string buttonSpriteName;
			
				// The last stage of a course gets the boss sprite. For example, if
				// GetTotalStageNum returns 5, a _displayStage of value 4 gives 4 + 1 = 5 and
				// selects "nekopan_course_btn_boss".
				if(StageCData.GetTotalStageNum(_displayCourse) == (int)(_displayStage + 1))	buttonSpriteName = "nekopan_course_btn_boss";
				else							buttonSpriteName = CoursetypeToButtonPicture[_displayCourse];
				
				btnCtrl.defaultSprite = TextureResource.LoadAtlas("Designs/BoxCourse/Textures/nekopan_course_btn",buttonSpriteName);
				btnCtrl.pushedSprite = TextureResource.LoadAtlas("Designs/BoxCourse/Textures/nekopan_course_btn",buttonSpriteName + "_pressed");

				Stage stageData = StageCData.GetStageData(_displayCourse, (int)_displayStage);
				
				for(int i = 0; i < (int)TEXTMESH.NUM; i++)
				{
					tm_rend_array[i].enabled = true; 
				}
				
				
				// エネミーの名前の表示
				tm_array[(int)TEXTMESH.ENEMY_NAME].text = StageCData.EnemytypeToEnemyName[ stageData.EnemyType ];
				
				// クリア回数の表示
				int currentClearNum = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).GetStageClearNum(_displayCourse, _displayStage);
				// A stage never cleared shows neither a clear count nor any stars.
				if(currentClearNum == 0)
				{
					tm_array[(int)TEXTMESH.CLEAR_NUM].text = String.Empty;
					tm_array[(int)TEXTMESH.STAR].text = String.Empty;
				}
				else
				{
					tm_array[(int)TEXTMESH.CLEAR_NUM].text = "クリア " + currentClearNum.ToString() + "回";
					
					// スターの表示
					string starCollect;
			    // Earned stars are plain and the rest sit inside a rich-text color tag. For
			    // example, a star count of 2 gives two plain stars and one tagged star.
			    switch(PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).GetStageStarNum(_displayCourse, _displayStage))
					{
						case 1: starCollect = "★<color=#77777777>★★</color>"; break;
						case 2: starCollect = "★★<color=#77777777>★</color>"; break;
						case 3: starCollect = "★★★"; break;
							
						// A count of zero, or any count outside 1 to 3, shows all three stars
						// tagged.
						default: starCollect = "<color=#77777777>★★★</color>"; break;
					}
					
					tm_array[(int)TEXTMESH.STAR].text = starCollect;
				}
				
				// エネミーイメージの読み込みと設定
				string enemyPicture = StageButtonControl.EnemytypeToEnemyPicture[ stageData.EnemyType ];
				(sprite_array[(int)SPRITE.ENEMY]).sprite = Resources.Load<Sprite>("Designs/BoxCourse/Textures/" + enemyPicture);
				
				// Enabled again here because the missing and locked branches disable it.
				sprite_array[(int)SPRITE.ENEMY].enabled = true;


				// New のマークを表示するかどうかの判定
				int currentChallengeNum = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).GetStageChallengeNum(_displayCourse, _displayStage);
				// The NEW mark appears only when the stage has been neither challenged nor
				// cleared; either count above zero hides it.
				if(currentChallengeNum == 0 && currentClearNum == 0)
				{
					sprite_array[(int)SPRITE.NEWICON].enabled = true;
				}
				else
				{
					sprite_array[(int)SPRITE.NEWICON].enabled = false;
				}
			
				btnCtrl.visible = true;
				btnCtrl.touchable = true;
			}
			
		}

	}

}
