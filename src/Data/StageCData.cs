/*
 * Static master tables for the game. Per enemy type they hold the sprite set names, display names,
 * shadow scale and sweat type. Per course they hold fighter scale and speed factors and an ordered
 * list of stages. Static field initializers run in textual order, so the enemy-type tables must
 * stay above the stage arrays, because each Stage constructor reads them. The current-stage
 * helpers read the course and stage index from PlayerDataManager's data for PLAYER_CHARACTER.NONE
 * and index into allStageData.
 */
using System;   //Enum

namespace Data {

		//-------------------------------------------------------------------------------
		//@brief	ステージマスターデータ
		//-------------------------------------------------------------------------------
		public class StageCData {
				//---------------------
				//敵の種類
				public enum ENEMY_TYPE {
						/// <summary>
						/// Every member added here needs an entry in EnemytypeToFighterSpriteSet
						/// and EnemytypeToSupporterSpriteSet, because Stage's constructor indexes
						/// both directly and would throw otherwise.
						/// </summary>
						Dog01 = 0,
						Saru01,
						Fox01,				
						Cow01,				
						Penguin01,		
						Panther01,
						Cat02,
				};
		
				//---------------------
				//敵タイプからスプライトセット参照先を指定
				public static System.Collections.Generic.Dictionary<ENEMY_TYPE, string> EnemytypeToFighterSpriteSet = new System.Collections.Generic.Dictionary<ENEMY_TYPE, string>()
				{ 
					{ ENEMY_TYPE.Dog01, "EnemyDog01SpriteSet" }, 
					{ ENEMY_TYPE.Saru01, "EnemySaru01SpriteSet" }, 
					{ ENEMY_TYPE.Fox01, "EnemyFox01SpriteSet" }, 
					{ ENEMY_TYPE.Cow01, "EnemyCow01SpriteSet" }, 
					{ ENEMY_TYPE.Penguin01, "EnemyPenguin01SpriteSet" }, 
					{ ENEMY_TYPE.Panther01, "EnemyPanther01SpriteSet" }, 
					{ ENEMY_TYPE.Cat02, "EnemyCat02SpriteSet" }, 
				};
		
				/// <summary>
				/// Read by Stage's constructor together with the fighter table above. Both tables
				/// therefore must cover the same enemy types.
				/// </summary>
				public static System.Collections.Generic.Dictionary<ENEMY_TYPE, string> EnemytypeToSupporterSpriteSet = new System.Collections.Generic.Dictionary<ENEMY_TYPE, string>()
				{ 
					{ ENEMY_TYPE.Dog01, "ESupporter01SpriteSet" },
					{ ENEMY_TYPE.Saru01, "ESupporter02SpriteSet" },
					{ ENEMY_TYPE.Fox01, "ESupporter03SpriteSet" },
					{ ENEMY_TYPE.Cow01, "ESupporter04SpriteSet" },
					{ ENEMY_TYPE.Penguin01, "ESupporter05SpriteSet" },
					{ ENEMY_TYPE.Panther01, "ESupporter06SpriteSet" },
					{ ENEMY_TYPE.Cat02, "ESupporter07SpriteSet" },
				};
		
				public static System.Collections.Generic.Dictionary<ENEMY_TYPE, string> EnemytypeToEnemyName = new System.Collections.Generic.Dictionary<ENEMY_TYPE, string>() 
				{ 
					{ ENEMY_TYPE.Dog01, "ブルコ" }, 
					{ ENEMY_TYPE.Saru01, "ヒデヨシ" }, 
					{ ENEMY_TYPE.Fox01, "ツネチカ" },
					{ ENEMY_TYPE.Cow01, "フォード" },
					{ ENEMY_TYPE.Penguin01, "グラタン" },
					{ ENEMY_TYPE.Panther01, "クロサワ" },
					{ ENEMY_TYPE.Cat02, "フィアールカ" },
				};
		
				/// <summary>
				/// Cow01 is the only type scaled to 2.5; every other type uses 1.0.
				/// </summary>
				public static System.Collections.Generic.Dictionary<ENEMY_TYPE , float> EnemytypeToShadowScaleDiameter = new System.Collections.Generic.Dictionary<ENEMY_TYPE, float>() 
				{ 
					{ ENEMY_TYPE.Dog01, 1.0f }, 
					{ ENEMY_TYPE.Saru01, 1.0f }, 
					{ ENEMY_TYPE.Fox01, 1.0f }, 
					{ ENEMY_TYPE.Cow01, 2.5f }, 
					{ ENEMY_TYPE.Penguin01, 1.0f }, 
					{ ENEMY_TYPE.Panther01, 1.0f }, 
					{ ENEMY_TYPE.Cat02, 1.0f }, 
				};
		
				/// <summary>
				/// Cow01 is the only type mapped to 1; all others map to 0.
				/// </summary>
				public static System.Collections.Generic.Dictionary<ENEMY_TYPE , int> EnemytypeToSweatType = new System.Collections.Generic.Dictionary<ENEMY_TYPE, int>() 
				{ 
					{ ENEMY_TYPE.Dog01, 0 }, 
					{ ENEMY_TYPE.Saru01, 0 }, 
					{ ENEMY_TYPE.Fox01, 0 }, 
					{ ENEMY_TYPE.Cow01, 1 }, 
					{ ENEMY_TYPE.Penguin01, 0 }, 
					{ ENEMY_TYPE.Panther01, 0 }, 
					{ ENEMY_TYPE.Cat02, 0 }, 
				};
				
				//---------------------
				//コースごとのファイター側のスケール補正値
				public static System.Collections.Generic.Dictionary<COURSE_TYPE , float> FighterScaleDiameter = new System.Collections.Generic.Dictionary<COURSE_TYPE, float>() 
				{ 
					{ COURSE_TYPE.BEGINNER, 1.2f }, 
					{ COURSE_TYPE.LIGHT, 1.3f }, 
					{ COURSE_TYPE.MIDDLE, 1.4f }, 
					{ COURSE_TYPE.HEAVY, 1.5f }, 
				};

				//コースごとのファイター側のスピード補正値
				public static System.Collections.Generic.Dictionary<COURSE_TYPE , float> FighterSpeedDiameter = new System.Collections.Generic.Dictionary<COURSE_TYPE, float>() 
				{ 
					{ COURSE_TYPE.BEGINNER, 1.0f }, 
					{ COURSE_TYPE.LIGHT, 1.0f }, 
					{ COURSE_TYPE.MIDDLE, 1.0f }, 
					{ COURSE_TYPE.HEAVY, 1.1f }, 
				};
		
		
				//---------------------
				//コースステージ参照テーブル
				private static Stage[] stageData_BEGINNER = {
						new Stage(ENEMY_TYPE.Dog01,		"Enemy_B-1_Ctrl", 0, 99, 60),
						new Stage(ENEMY_TYPE.Fox01,		"Enemy_B-2_Ctrl", 2, 30, 80),
						new Stage(ENEMY_TYPE.Saru01,	"Enemy_B-3_Ctrl", 1, 20, 110),
				};
		
				/// <summary>
				/// Each entry's arguments are enemy type, fighter data file, background picture ID,
				/// player stamina max and experience value. The array position is the stage index
				/// passed to GetStageData.
				/// </summary>
				private static Stage[] stageData_LIGHT = {
						new Stage(ENEMY_TYPE.Dog01,		"Enemy_L-1_Ctrl", 0, 20, 100),
						new Stage(ENEMY_TYPE.Saru01,	"Enemy_L-2_Ctrl", 1, 15, 130),
						new Stage(ENEMY_TYPE.Penguin01,	"Enemy_L-3_Ctrl", 3, 15, 150),
						new Stage(ENEMY_TYPE.Cat02,		"Enemy_L-4_Ctrl", 6, 15, 170),
				};
		
				private static Stage[] stageData_MIDDLE = {
						new Stage(ENEMY_TYPE.Dog01,	"Enemy_M-1_Ctrl", 0, 15, 160),
						new Stage(ENEMY_TYPE.Fox01,	"Enemy_M-2_Ctrl", 2, 15, 250),
						new Stage(ENEMY_TYPE.Penguin01,	"Enemy_M-3_Ctrl", 3, 15, 310),
						new Stage(ENEMY_TYPE.Cow01, "Enemy_M-4_Ctrl", 4, 15, 390)
				};
		
				private static Stage[] stageData_HEAVY = {
						new Stage(ENEMY_TYPE.Dog01,		"Enemy_H-1_Ctrl", 0, 10, 320),
						new Stage(ENEMY_TYPE.Cat02,		"Enemy_H-2_Ctrl", 6, 10, 410),
						new Stage(ENEMY_TYPE.Cow01,		"Enemy_H-3_Ctrl", 4, 10, 480),
						new Stage(ENEMY_TYPE.Panther01, "Enemy_H-4_Ctrl", 5, 10, 550),
				};
		
				/// <summary>
				/// This must come after the four arrays. A static initializer that referenced an
				/// array declared later would read it before assignment and store null.
				/// </summary>
				private static System.Collections.Generic.Dictionary<COURSE_TYPE, Stage[]> allStageData = new System.Collections.Generic.Dictionary<COURSE_TYPE, Stage[]>() {
						{ COURSE_TYPE.BEGINNER,			stageData_BEGINNER },
						{ COURSE_TYPE.LIGHT,			stageData_LIGHT },
						{ COURSE_TYPE.MIDDLE,			stageData_MIDDLE },
						{ COURSE_TYPE.HEAVY,			stageData_HEAVY },
				};
		
		
				//---------------------
				//コース名称の定数
				public static System.Collections.Generic.Dictionary<COURSE_TYPE, string> CourseName = new System.Collections.Generic.Dictionary<COURSE_TYPE, string>() { 
						{ COURSE_TYPE.BEGINNER, "ビギナーコース" }, 
						{ COURSE_TYPE.LIGHT, "ライトコース" }, 
						{ COURSE_TYPE.MIDDLE, "ミドルコース" }, 
						{ COURSE_TYPE.HEAVY, "ヘビーコース" } 
				};
		
		
				//---------------------
				//ゲーム状態からコース種別を決定
				public static System.Collections.Generic.Dictionary<PLAYER_GAMESTATE, COURSE_TYPE> StateToType = new System.Collections.Generic.Dictionary<PLAYER_GAMESTATE, COURSE_TYPE>() {
						{ PLAYER_GAMESTATE.GAME_BEGINNER, COURSE_TYPE.BEGINNER },
						{ PLAYER_GAMESTATE.GAME_LIGHT, COURSE_TYPE.LIGHT },
						{ PLAYER_GAMESTATE.GAME_MIDDLE, COURSE_TYPE.MIDDLE },
						{ PLAYER_GAMESTATE.GAME_HEAVY, COURSE_TYPE.HEAVY },
						{ PLAYER_GAMESTATE.OTHERS, COURSE_TYPE.LIGHT },
				};
		
				//---------------------
				//ステージデータを取得関数
				public static Stage GetStageData(COURSE_TYPE course, int stagenum) {
						// The indexer throws KeyNotFoundException for a course that is not a key.
						// The null check below only catches a key mapped to null, and none of the
						// four entries are null.
						Stage[] stages = allStageData[course];

						if(stages == null) {
								return null;
						}

						// An index past the end returns null. A negative stagenum passes this
						// check, and the indexing then throws IndexOutOfRangeException.
						if(stagenum >= stages.Length) return null;

						return stages[stagenum];
				}
		
		
				//--------------------------------------------------
				//現在のステージのデータを取得
				public static Stage GetCurrentStageData() {
						// Both the course and the stage index come from the player data instance
						// fetched for PLAYER_CHARACTER.NONE.
						COURSE_TYPE type = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).CurrentCourse;
						int stageNum = (int)PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).CurrentStage;

						return GetStageData(type, stageNum);
				}

				//--------------------------------------------------
				//現在のステージの次のステージが存在するかを判定
				public static bool IsExistNextStage() {
						COURSE_TYPE type = _getCurrentCourseType();
						int stageNum = (int)PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).CurrentStage;
						// Example: HEAVY has 4 stages. At index 2, 3 < 4 gives true; at index 3, 4
						// < 4 gives false.
						if(stageNum + 1 < allStageData[type].Length) {
								return true;
						}
						return false;
				}

				//--------------------------------------------------
				//ステージの総数を取得
				public static int GetTotalStageNum(COURSE_TYPE course) {
						// Values above HEAVY return 0 without touching the dictionary. Any other
						// value that is not one of the four keys still reaches the indexer and
						// throws.
						if((int)course > (int)COURSE_TYPE.HEAVY) return 0;
						return allStageData[course].Length;
				}
		
				//-------------------------------------------------------------------------------
				//@brief	ステージ状態からコースの種別を取得
				//-------------------------------------------------------------------------------
				private static COURSE_TYPE _getCurrentCourseType() {
						// Reads the same NONE player data instance that GetCurrentStageData uses.
						return PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).CurrentCourse;
				}
		};
}
