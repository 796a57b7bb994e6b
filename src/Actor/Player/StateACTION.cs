/*
 * Runs the player's attack state. Enter reads the equipped normal or special skill, starts its
 * animation and sound, and either hits the enemy at once or schedules a later hit. Three values
 * share one clock: _stateTimer counts seconds since Enter, _nextMotionTime is when Execute starts
 * handling the pending _nextMotionType, and _waitTime is when Execute hands over to _nextState.
 * Hits that must land on an animation frame use WaitEvent and are fired from OnMessage when an
 * Attack animation event arrives. Some fields are not reset in Enter, so combo progress and the
 * alternating jab animation carry across entries.
 */
using UnityEngine;
using FSM;
using BoxGame;

namespace Actor.Player
{
	public class StateACTION : FSMState<PlayerControl, PlayerControl.States>
	{
		/// <summary>
		/// Seconds since Enter. Execute adds Time.deltaTime to it each frame, and every other timer
		/// in this state is compared against it.
		/// </summary>
		private float _stateTimer;

		/****************
		 * 固有変数
		 ****************/
		public enum ActionType
		{
			NONE = -1,
			Attack = 0,
			Attack_Rerease,
			SPAttack,
			NUM
		};
		/// <summary>
		/// Enter uses whatever value is stored when it runs, and Exit reads it too. Enter has
		/// branches only for Attack and SPAttack.
		/// </summary>
		private ActionType ActType;
		public void setActionType(ActionType type) { ActType = type; }
		
		/// <summary>
		/// The state ends once _stateTimer passes this value. Enter sets it, and it is moved later
		/// on a charged punch release or on an animation-event hit.
		/// </summary>
		private float _waitTime;
		/// <summary>
		/// This is the threshold for handling _nextMotionType in Execute. Enter does not reset it,
		/// so paths that leave the motion at NONE keep the previous entry's value; this has no
		/// effect because NONE matches no case in Execute.
		/// </summary>
		private float _nextMotionTime;
		public enum MotionType
		{
			NONE = -1,
			Attack_Fire = 0,
			SPAttack_Fire,
			WaitEvent,
			NUM
		};
		/// <summary>
		/// NONE means nothing is pending. Attack_Fire and SPAttack_Fire are handled by Execute once
		/// _stateTimer passes _nextMotionTime. WaitEvent is handled only by OnMessage. Each handler
		/// sets NONE again when its action is finished, so the action does not repeat.
		/// </summary>
		private MotionType _nextMotionType = MotionType.NONE;

		//通常攻撃のみ
		private bool _IsBtnReleased;
		/// <summary>
		/// Hit counter for the screw special, and the _stateTimer value before which its next hit
		/// may not fire.
		/// </summary>
		private int _TempHitCount;
		private float _TempHitWaitTime;
		/// <summary>
		/// Not reset in Enter, so successive one-two jabs alternate between the two jab animations
		/// across entries.
		/// </summary>
		private bool parapara = true;

		//	continuousActions
		private int _globalHitCount;
		/// <summary>
		/// _globalHitCount holds the fox combo position (1 to 3) across entries; the cow rush
		/// special resets it to 0 and uses it as its hit index. This elapsed time is reset to zero
		/// by each fox combo hit, and the combo continues only while it stays below
		/// ETC_SP_FOX01_ComboPossibleTime.
		/// </summary>
		public float GlobalLastHitElapsedTime;
		/// <summary>
		/// Skill started by the most recent Enter. The fox combo checks it to chain hits, and
		/// OnMessage uses it to tell which skill an animation event belongs to.
		/// </summary>
		Data.SKILL_TYPE _globalLastHitSkill = Data.SKILL_TYPE.NONE;

		/// <summary>
		/// Every case in Enter sets NEUTRAL. A skill that matches no case keeps the previous value.
		/// </summary>
		private PlayerControl.States _nextState = PlayerControl.States.NEUTRAL;

		public override PlayerControl.States StateID
		{
			get { return PlayerControl.States.ACTION; }
		}
		
		// --- Method

		public override void Enter()
		{
			//固有変数の初期化
			_stateTimer = 0;
			// Only per-entry values are reset here. The combo count, combo elapsed time, jab
			// alternation and last-skill fields are left as they are, so they carry over between
			// entries.
			_waitTime = 0;
			_nextMotionType = MotionType.NONE;
			_TempHitCount = 0;
			_TempHitWaitTime = 0;
			_IsBtnReleased = false;

			// Normal attacks take their skill from the player data's equipped normal attack. The
			// skill's AttackPoint array gives the damage for each hit or charge level.
			if (ActType == ActionType.Attack)
			{
				Data.SKILL_TYPE EquippedSkill = Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).EquippedNormalAttack;

				Data.Skill skillData = Data.SkillData.GetInstance().GetSingleSkillData(EquippedSkill);
				switch (EquippedSkill)
				{
					case Data.SKILL_TYPE.N00_PUNCH:
						// The punch hits at once and adds 3 to the special gauge. The state ends
						// after the punch's follow-through time.
						entity.CharaAnim.Play("PC_Attack_Nekopunch");
						
						entity.PlaySE(BattleSoundManager.SE_ID.Attack);
						
						//通常攻撃掛かる
						entity.AttackToEnemy(Messages.Message_Attack.AtkType.NormalLow, skillData.AttackPoint[0]);
						entity.MoveSpecialAttackGuage(3);
						
						_waitTime = PlayerCData.WT_DoAttack_Nekopunch_FS;
						_nextState = PlayerControl.States.NEUTRAL;
						break;
					case Data.SKILL_TYPE.N01_ONETWO_UPPER:
						// When the rival reports a last-hit chance, the finisher replaces the jab:
						// a NormalHi hit using AttackPoint[1] that adds 3 to the gauge instead of
						// 1.
						if (entity.rival.IsLastHitChance())
						{
							entity.CharaAnim.Play("PC_Attack_Onetwo_Finish");
							entity.PlaySE(BattleSoundManager.SE_ID.Attack);
							entity.LinePostTxt(PlayerCData.Txt_EnterAttack_NormalHi);

							//通常攻撃掛かる
							entity.AttackToEnemy(Messages.Message_Attack.AtkType.NormalHi, skillData.AttackPoint[1]);
							entity.MoveSpecialAttackGuage(3);

							_waitTime = PlayerCData.WT_DoAttack_NormalHi;
							_nextState = PlayerControl.States.NEUTRAL;
						}
						else
						{

							// parapara flips on every jab, so consecutive entries play the two jab
							// animations in turn.
							if (parapara)
							{
								parapara = false;
								entity.CharaAnim.Play("PC_Attack_Onetwo");
							}
							else
							{
								parapara = true;
								entity.CharaAnim.Play("PC_Attack_Onetwo_Para");
							}
						
							entity.PlaySE(BattleSoundManager.SE_ID.Attack);
							entity.LinePostTxt(PlayerCData.Txt_EnterAttack_NormalLow);
							
							//通常攻撃掛かる
							entity.AttackToEnemy(Messages.Message_Attack.AtkType.NormalLow, skillData.AttackPoint[0]);
							entity.MoveSpecialAttackGuage(1);
							
							_waitTime = PlayerCData.WT_DoAttack_NormalLow;
							_nextState = PlayerControl.States.NEUTRAL;
						}
						break;

					case Data.SKILL_TYPE.N02_TAME:
						// Only the wind-up plays here. The punch itself fires in Execute after the
						// attack button is released.
						entity.CharaAnim.Play("PC_Attack_Tamepunch_Kamae");
						entity.PlaySE(BattleSoundManager.SE_ID.ChargePunch);
						
						// Zero makes Execute handle Attack_Fire from the first frame whose
						// _stateTimer is above 0, so release checks start right away.
						_nextMotionTime = 0.0f;
						_nextMotionType = MotionType.Attack_Fire;

						// If the button is never released, the state ends after WT_Freeze with no
						// hit. A release replaces this time in Execute.
						_waitTime = PlayerCData.WT_Freeze + _nextMotionTime;
						_nextState = PlayerControl.States.NEUTRAL;
						break;
					case Data.SKILL_TYPE.N03_SHAGAMI:
						entity.CharaAnim.Play("PC_Attack_Shagamipunch");
						
						entity.PlaySE(BattleSoundManager.SE_ID.Attack);

						entity.AttackToEnemy(Messages.Message_Attack.AtkType.NormalLow, skillData.AttackPoint[0]);
						entity.MoveSpecialAttackGuage(2);
						
						_waitTime = PlayerCData.WT_DoAttack_Shagamipunch_FS;
						_nextState = PlayerControl.States.NEUTRAL;
						break;

					case Data.SKILL_TYPE.AN00_FOX_COMBO:
						// The combo continues only when the previous entry was also the fox combo,
						// the count is below ETC_SP_FOX01_ComboMaxNum, and
						// GlobalLastHitElapsedTime is still inside the window; otherwise it
						// restarts at hit 1. Example: last skill fox combo, _globalHitCount 1,
						// inside the window, so NextHitNum is 2 and the second animation plays
						// with AttackPoint[1].
						int NextHitNum = 1;
						if (_globalLastHitSkill != Data.SKILL_TYPE.AN00_FOX_COMBO || _globalHitCount >= PlayerCData.ETC_SP_FOX01_ComboMaxNum)
						{
							NextHitNum = 1;
						}
						else if (GlobalLastHitElapsedTime < PlayerCData.ETC_SP_FOX01_ComboPossibleTime)
						{
							NextHitNum = _globalHitCount + 1;
						}
						else
						{
							NextHitNum = 1;
						}

						// For hits 1 to 3 this stores NextHitNum as the new combo position.
						switch (NextHitNum)
						{
							case 1:
								_globalHitCount = 1;
								break;
							case 2:
								_globalHitCount = 2;
								break;
							case 3:
								_globalHitCount = 3;
								break;
						}

						switch (NextHitNum)
						{
							case 1:

								entity.CharaAnim.Play("PC_ATK_Fox01");

								entity.AttackToEnemy(Messages.Message_Attack.AtkType.NormalLow, skillData.AttackPoint[0]);
								entity.MoveSpecialAttackGuage(1);

								_waitTime = PlayerCData.WT_DoAttack_ATK_FOX01_1;
								_nextState = PlayerControl.States.NEUTRAL;
								break;
							case 2:
								entity.CharaAnim.Play("PC_ATK_Fox01-2");

								entity.AttackToEnemy(Messages.Message_Attack.AtkType.NormalLow, skillData.AttackPoint[1]);
								entity.MoveSpecialAttackGuage(1);

								_waitTime = PlayerCData.WT_DoAttack_ATK_FOX01_2;
								_nextState = PlayerControl.States.NEUTRAL;
								break;
							case 3:
								// The third hit is the finisher: NormalHi, AttackPoint[2] and 3
								// gauge instead of 1.
								entity.CharaAnim.Play("PC_ATK_Fox01-3");

								entity.AttackToEnemy(Messages.Message_Attack.AtkType.NormalHi, skillData.AttackPoint[2]);
								entity.MoveSpecialAttackGuage(3);
								
								_waitTime = PlayerCData.WT_DoAttack_ATK_FOX01_3;
								_nextState = PlayerControl.States.NEUTRAL;
								break;
						}
						// Restarts the combo window from this hit.
						GlobalLastHitElapsedTime = 0.0f;
						break;
					case Data.SKILL_TYPE.AN01_COW_TURN:
						// The cow turn's hit waits for the animation's Attack event in OnMessage.
						// WT_TimeOut ends the state if that event never arrives.
						entity.CharaAnim.Play("PC_ATK_Cow01");

						entity.MoveSpecialAttackGuage(4);

						// With WaitEvent this time has no effect, because Execute has no case for
						// WaitEvent and OnMessage checks only the motion type.
						_nextMotionTime = PlayerCData.WT_Immediately;
						_nextMotionType = MotionType.WaitEvent;

						_waitTime = PlayerCData.WT_TimeOut;
						_nextState = PlayerControl.States.NEUTRAL;
						break;
					case Data.SKILL_TYPE.AN02_PNG_ZUSTUKI:
						// Uses the same event-driven timing as the cow turn; OnMessage fires a
						// NormalHi hit when the event arrives.
						entity.CharaAnim.Play("PC_ATK_Penguin01");

						entity.MoveSpecialAttackGuage(4);

						_nextMotionTime = PlayerCData.WT_Immediately;
						_nextMotionType = MotionType.WaitEvent;

						_waitTime = PlayerCData.WT_TimeOut;
						_nextState = PlayerControl.States.NEUTRAL;
						break;
				}

				// Recorded after the switch, so the fox combo check above still sees the previous
				// entry's skill.
				_globalLastHitSkill = EquippedSkill;
			}

			// Special attacks. The scene effect started here is stopped in Exit, which checks the
			// same ActType.
			if (ActType == ActionType.SPAttack)
			{
				//画面の演出開始
				entity.SendStateToScene(Messages.Message_State.StateType.StartSP);

				Data.SKILL_TYPE EquippedSkill = Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).EquippedSpecialAttack;
				Data.Skill skillData = Data.SkillData.GetInstance().GetSingleSkillData(EquippedSkill);
				switch (EquippedSkill)
				{
					case Data.SKILL_TYPE.S00_FLICKER:
						// The player is invincible during the wind-up, and Execute clears the flag
						// when the attack fires. The gauge spends the skill's UseSP.
						entity.Param.IsMuteki = true;
						entity.CharaAnim.Play("PC_SPFlicker_Kamae");
						entity.PlaySE(BattleSoundManager.SE_ID.SPFlash);
						entity.DisplaySPLaunchEffect();

						entity.MoveSpecialAttackGuage(-skillData.UseSP);
						
						//攻撃準備完了!時間経過で攻撃発射へ
						_nextMotionTime = PlayerCData.WT_DoAttack_SPFlicker_Pre;
						_nextMotionType = MotionType.SPAttack_Fire;
						
						//必殺技の場合、このステートにはWaitTimeで終了しますが、実際は相殺システムの関係上waitevent中に相殺する事もありえます。
						//ゆえに、waitTimeは延長しておきます。
						_waitTime = PlayerCData.WT_DoAttack_SPFlicker + _nextMotionTime;
						_nextState = PlayerControl.States.NEUTRAL;

						break;
					case Data.SKILL_TYPE.S01_GEYSER:
						entity.Param.IsMuteki = true;
						entity.CharaAnim.Play("PC_SPGeyser_Kamae");
						entity.LinePostTxt(PlayerCData.Txt_EnterAttack_SPPre);
						entity.PlaySE(BattleSoundManager.SE_ID.SPFlash);
						entity.DisplaySPLaunchEffect();

						entity.MoveSpecialAttackGuage(-skillData.UseSP);
						
						//攻撃準備完了!時間経過で攻撃発射へ
						_nextMotionTime = PlayerCData.WT_DoAttack_SPGeyserPre;
						_nextMotionType = MotionType.SPAttack_Fire;
						
						//必殺技の場合、このステートにはWaitTimeで終了しますが、実際は相殺システムの関係上waitevent中に相殺する事もありえます。
						//ゆえに、waitTimeは延長しておきます。
						_waitTime = PlayerCData.WT_DoAttack_SPGeyser + _nextMotionTime;
						_nextState = PlayerControl.States.NEUTRAL;
						break;
					case Data.SKILL_TYPE.S02_SCREW:
						entity.Param.IsMuteki = true;
						entity.CharaAnim.Play("PC_SPScrew_Kamae");
						entity.PlaySE(BattleSoundManager.SE_ID.SPFlash);
						entity.DisplaySPLaunchEffect();

						entity.MoveSpecialAttackGuage(-skillData.UseSP);
													
						//攻撃準備完了!時間経過で攻撃発射へ
						_nextMotionTime = PlayerCData.WT_DoAttack_SPScrew_Pre;
						_nextMotionType = MotionType.SPAttack_Fire;
						
						//必殺技の場合、このステートにはWaitTimeで終了しますが、実際は相殺システムの関係上waitevent中に相殺する事もありえます。
						//ゆえに、waitTimeは延長しておきます。
						_waitTime = PlayerCData.WT_DoAttack_SPScrew + _nextMotionTime;
						_nextState = PlayerControl.States.NEUTRAL;
						break;
					case Data.SKILL_TYPE.S03_SSWORD:
						// Unlike the other specials, the sword's wind-up leaves the player
						// hittable.
						entity.Param.IsMuteki = false;
						entity.CharaAnim.Play("PC_SPSSword_Kamae");
						entity.PlaySE(BattleSoundManager.SE_ID.SPFlash);
						entity.DisplaySPLaunchEffect();

						entity.MoveSpecialAttackGuage(-skillData.UseSP);

						entity.PlaySE(BattleSoundManager.SE_ID.ChargePunch);

						//攻撃準備完了!時間経過で攻撃発射へ
						_nextMotionTime = PlayerCData.WT_DoAttack_SPSSword_Pre;
						_nextMotionType = MotionType.SPAttack_Fire;
							
						//必殺技の場合、このステートにはWaitTimeで終了しますが、実際は相殺システムの関係上waitevent中に相殺する事もありえます。
						//ゆえに、waitTimeは延長しておきます。
						_waitTime = PlayerCData.WT_DoAttack_SPSSword + _nextMotionTime;
						_nextState = PlayerControl.States.NEUTRAL;
						break;

					case Data.SKILL_TYPE.AS00_FOX_KASANE:
						// Fires on the animation's Attack event rather than on a timer. OnMessage
						// uses one handler for this and the penguin special.
						entity.Param.IsMuteki = true;
						entity.CharaAnim.Play("PC_SP_Fox01");

						entity.PlaySE(BattleSoundManager.SE_ID.SPFlash);
						entity.DisplaySPLaunchEffect();

						entity.MoveSpecialAttackGuage(-skillData.UseSP);

						//SE_SP_FOX02_Hitタイミングで攻撃発射
						_nextMotionTime = PlayerCData.WT_Immediately;
						_nextMotionType = MotionType.WaitEvent;

						//必殺技の場合、このステートにはWaitTimeで終了しますが、実際は相殺システムの関係上waitevent中に相殺する事もありえます。
						//ゆえに、waitTimeは延長しておきます。
						_waitTime = PlayerCData.WT_TimeOut;
						_nextState = PlayerControl.States.NEUTRAL;
						break;
					case Data.SKILL_TYPE.AS01_COW_RUSH:
						entity.Param.IsMuteki = true;
						entity.CharaAnim.Play("PC_SP_Cow01");

						entity.PlaySE(BattleSoundManager.SE_ID.SPFlash);
						entity.DisplaySPLaunchEffect();

						entity.MoveSpecialAttackGuage(-skillData.UseSP);

						// Reset so that the three rush hits in OnMessage use AttackPoint[0], [1]
						// and [2] in turn.
						_globalHitCount = 0;
						//SE_SP_FOX02_Hitタイミングで攻撃発射
						_nextMotionTime = PlayerCData.WT_Immediately;
						_nextMotionType = MotionType.WaitEvent;

						//必殺技の場合、このステートにはWaitTimeで終了しますが、実際は相殺システムの関係上waitevent中に相殺する事もありえます。
						//ゆえに、waitTimeは延長しておきます。
						_waitTime = PlayerCData.WT_TimeOut;
						_nextState = PlayerControl.States.NEUTRAL;
						break;
					case Data.SKILL_TYPE.AS02_PNG_ASUKA:
						entity.Param.IsMuteki = true;
						entity.CharaAnim.Play("PC_SP_Penguin01");

						entity.PlaySE(BattleSoundManager.SE_ID.SPFlash);
						entity.DisplaySPLaunchEffect();

						entity.MoveSpecialAttackGuage(-skillData.UseSP);

						_nextMotionTime = PlayerCData.WT_Immediately;
						_nextMotionType = MotionType.WaitEvent;

						_waitTime = PlayerCData.WT_TimeOut;
						_nextState = PlayerControl.States.NEUTRAL;
						break;
				}

				// OnMessage reads this to decide which special an animation event fires.
				_globalLastHitSkill = EquippedSkill;
			}
		}

		public override void Execute()
		{
			// The timer advances before both checks below. In the same frame, the scheduled action
			// is handled before the timeout check.
			_stateTimer += Time.deltaTime;
			
			
			//攻撃発射地点が来た場合、このターンで攻撃を処理するタイプのやつは例外処理
			if (_stateTimer > _nextMotionTime)
			{
				switch (_nextMotionType)
				{
					case MotionType.Attack_Fire:
						Data.SKILL_TYPE EquippedSkill = Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).EquippedNormalAttack;
						Data.Skill skillData = Data.SkillData.GetInstance().GetSingleSkillData(EquippedSkill);
						switch (EquippedSkill)
						{
							case Data.SKILL_TYPE.N02_TAME:
								// A win during the charge jumps straight to WIN without firing the
								// punch.
								if (entity.Param.IsWin)
								{
									entity.ChangeState(PlayerControl.States.WIN);
									return;
								}

								// Nothing happens until the release message arrives. The charge
								// level is simply how far _stateTimer had run at release.
								if (_IsBtnReleased)
								{
									Common.LogHelper.Log("BtnReleaseTime:" + _stateTimer);
									// Bands by hold time, assuming the thresholds ascend. A
									// release before LV2 gives level 1 (AttackPoint[0], 2 gauge).
									// Each later band adds one gauge and moves to the next
									// AttackPoint. Holding past LV5 gives an SP hit with
									// AttackPoint[4], 6 gauge and IsKezuri. Example: a release
									// between LV3 and LV4 plays the LV3 animation with
									// AttackPoint[2] and 4 gauge.
									if (_stateTimer < PlayerCData.ETC_TamepunchTimeLV2)
									{
										entity.CharaAnim.Play("PC_Attack_TamepunchLV1");

										entity.MoveSpecialAttackGuage(2);
										
										entity.PlaySE(BattleSoundManager.SE_ID.Attack);
										entity.AttackToEnemy(Messages.Message_Attack.AtkType.NormalLow, skillData.AttackPoint[0]);
									}
									else if (_stateTimer < PlayerCData.ETC_TamepunchTimeLV3)
									{
										entity.CharaAnim.Play("PC_Attack_TamepunchLV1");
										
										entity.MoveSpecialAttackGuage(3);
										
										entity.PlaySE(BattleSoundManager.SE_ID.Attack);
										entity.AttackToEnemy(Messages.Message_Attack.AtkType.NormalHi, skillData.AttackPoint[1]);
									}
									else if (_stateTimer < PlayerCData.ETC_TamepunchTimeLV4)
									{
										entity.CharaAnim.Play("PC_Attack_TamepunchLV3");
										
										entity.MoveSpecialAttackGuage(4);
										
										entity.PlaySE(BattleSoundManager.SE_ID.Attack);
										entity.AttackToEnemy(Messages.Message_Attack.AtkType.NormalHi, skillData.AttackPoint[2]);
									}
									else if (_stateTimer < PlayerCData.ETC_TamepunchTimeLV5)
									{
										entity.CharaAnim.Play("PC_Attack_TamepunchLV3");
										
										entity.MoveSpecialAttackGuage(5);
										
										entity.PlaySE(BattleSoundManager.SE_ID.Attack);
										entity.AttackToEnemy(Messages.Message_Attack.AtkType.NormalHi, skillData.AttackPoint[3]);
									}
									else
									{
										//5Lv。必殺技。
										entity.CharaAnim.Play("PC_Attack_TamepunchLV5");
										
										entity.MoveSpecialAttackGuage(6);
										entity.PlaySE(BattleSoundManager.SE_ID.Attack);
										entity.AttackToEnemy(Messages.Message_Attack.AtkType.SP, skillData.AttackPoint[4], Messages.Message_Attack.MakeAttributeS(Messages.Message_Attack.Attribute.IsKezuri));
									}

									// Clearing the motion and timing _waitTime from now makes the
									// follow-through start at the release instead of at Enter.
									_nextMotionType = MotionType.NONE;

									_waitTime = _stateTimer + PlayerCData.WT_DoAttack_Tamepunch_FS;
									_IsBtnReleased = false;
								}
								break;

						}
						break;
					case MotionType.SPAttack_Fire:
						EquippedSkill = Data.PlayerDataManager.GetDataInstance(Data.PLAYER_CHARACTER.NONE).EquippedSpecialAttack;
						skillData = Data.SkillData.GetInstance().GetSingleSkillData(EquippedSkill);
						switch (EquippedSkill)
						{
							case Data.SKILL_TYPE.S00_FLICKER:
								// One-shot specials end invincibility, zoom the camera (undone in
								// Exit) and land a single hit. Setting NONE stops them from
								// repeating.
								entity.Param.IsMuteki = false;
								entity.CharaAnim.Play("PC_SPFlicker");
								entity.CameraCtl.SetZoom();
								entity.PlaySE(BattleSoundManager.SE_ID.Attack);

								entity.AttackToEnemy(Messages.Message_Attack.AtkType.SP, skillData.AttackPoint[0],
									Messages.Message_Attack.MakeAttributeS(
										Messages.Message_Attack.Attribute.IsKesigumui
										| Messages.Message_Attack.Attribute.IsBlind));
								_nextMotionType = MotionType.NONE;
								break;
							case Data.SKILL_TYPE.S01_GEYSER:
								entity.Param.IsMuteki = false;
								entity.CharaAnim.Play("PC_SPGeyser");
								entity.CameraCtl.SetZoom();
								entity.PlaySE(BattleSoundManager.SE_ID.Geyser);
								entity.LinePostTxt(PlayerCData.Txt_EnterAttack_SP);
								entity.AttackToEnemy(Messages.Message_Attack.AtkType.SP, skillData.AttackPoint[0],
									Messages.Message_Attack.MakeAttributeS(
										Messages.Message_Attack.Attribute.IsKesigumui
										| Messages.Message_Attack.Attribute.IsBlind));
								_nextMotionType = MotionType.NONE;
								break;
							case Data.SKILL_TYPE.S02_SCREW:

								// The screw lands five hits in total. Count 0 fires at once with
								// the opening animation. Counts 1 to 3 each fire after
								// WT_DoAttack_SPScrew_Interval. Count 4 fires a last hit with
								// Kesigumui and Blind, and count 5 clears the motion. A hit lands
								// only while _stateTimer is still below _waitTime.
								if (_TempHitCount == 0 )
								{
									entity.Param.IsMuteki = false;
									entity.CharaAnim.Play("PC_SPScrew");
									entity.CameraCtl.SetZoom();
									entity.PlaySE(BattleSoundManager.SE_ID.Screw);
									entity.LinePostTxt(PlayerCData.Txt_EnterAttack_SP);

									entity.AttackToEnemy(Messages.Message_Attack.AtkType.SP, skillData.AttackPoint[0],
										Messages.Message_Attack.MakeAttributeS(
											Messages.Message_Attack.Attribute.IsDrunk
											| Messages.Message_Attack.Attribute.IsMotazuki));

									_TempHitCount++;
									// The next hit is allowed only after the interval, measured
									// from this frame.
									_TempHitWaitTime = _stateTimer + PlayerCData.WT_DoAttack_SPScrew_Interval;
								}
								else if(_TempHitCount < 4)
								{
									if (_stateTimer > _TempHitWaitTime)
									{
										entity.AttackToEnemy(Messages.Message_Attack.AtkType.SP, skillData.AttackPoint[0],
										Messages.Message_Attack.MakeAttributeS(
										Messages.Message_Attack.Attribute.IsDrunk
										| Messages.Message_Attack.Attribute.IsMotazuki));

										_TempHitCount++;
										_TempHitWaitTime = _stateTimer + PlayerCData.WT_DoAttack_SPScrew_Interval;
									}
								}
								else if (_TempHitCount == 4)
								{
									if (_stateTimer > _TempHitWaitTime)
									{
										entity.AttackToEnemy(Messages.Message_Attack.AtkType.SP, skillData.AttackPoint[0],
										Messages.Message_Attack.MakeAttributeS(
										Messages.Message_Attack.Attribute.IsKesigumui
										| Messages.Message_Attack.Attribute.IsBlind));

										_TempHitCount++;
										_TempHitWaitTime = _stateTimer + PlayerCData.WT_DoAttack_SPScrew_Interval;
									}
								}
								else
								{
									_nextMotionType = MotionType.NONE;
								}

								break;
							case Data.SKILL_TYPE.S03_SSWORD:
								entity.Param.IsMuteki = false;
								entity.CharaAnim.Play("PC_SPSSword");
								entity.CameraCtl.SetZoom();
								entity.PlaySE(BattleSoundManager.SE_ID.K_Wave);

								entity.AttackToEnemy(Messages.Message_Attack.AtkType.SP, skillData.AttackPoint[0],
									Messages.Message_Attack.MakeAttributeS(
										Messages.Message_Attack.Attribute.IsDrunk
										| Messages.Message_Attack.Attribute.IsKorobi));
								_nextMotionType = MotionType.NONE;

								break;
						}


						
						break;
				}
			}
			
			
			// Ends the action once _stateTimer passes _waitTime. Charged punch releases and event
			// hits move _waitTime later.
			if (_stateTimer > _waitTime)
			{
				entity.ChangeState(_nextState);
				return;
			}
		}

		public override void Exit()
		{
			// Invincibility and zoom are cleared on every exit, including the timeout path where
			// the attack never fired.
			entity.Param.IsMuteki = false;

			entity.CameraCtl.CancelZoom();
			
			// Pairs with the StartSP sent in Enter.
			if (ActType == ActionType.SPAttack)
			{
				entity.SendStateToScene(Messages.Message_State.StateType.StopSP);
			}
		}
		
		public override bool OnMessage(Messages.Message msg)
		{
			// Returns true only for messages it handles: an attack-button release, or an Attack
			// animation event while a WaitEvent hit is pending.
			Common.LogHelper.Log("StateACTION:OnMessage()");
			
			if (msg.MsgType == Messages.Message.MessageType.Button)
			{
				Messages.Message_Button Btn = (Messages.Message_Button)msg.MsgObj;
				Common.LogHelper.Log("MsgBtn.Type" + Btn.Type);
				switch (Btn.Type)
				{
					case Messages.Message_Button.BtnType.Attack_Release:
						// Only a flag is set here. Execute reads it on a later frame while the
						// charged punch is pending.
						_IsBtnReleased = true;

						return true;
				}
			}
			else if (msg.MsgType == Messages.Message.MessageType.AnimationEvent)
			{
				//決まりきった条件なので実行も単純に書けます。
				if (_nextMotionType == MotionType.WaitEvent)
				{
					Common.LogHelper.Log("DO/AnimationEvent " + Time.time);

					Messages.Message_AnimationEvent AnimEv = (Messages.Message_AnimationEvent)msg.MsgObj;
					switch (AnimEv.Type)
					{
						case Messages.Message_AnimationEvent.EventType.Attack:
							

							// The skill comes from _globalLastHitSkill rather than from the
							// equipped data, so normal and special event hits share this switch.
							Data.SKILL_TYPE EquippedSkill = _globalLastHitSkill;
							Data.Skill skillData = Data.SkillData.GetInstance().GetSingleSkillData(EquippedSkill);
							switch (EquippedSkill)
							{
								case Data.SKILL_TYPE.AN01_COW_TURN:
									// The hit lands on the animation frame, and _waitTime is reset
									// from now so the follow-through is timed from the hit.
									entity.AttackToEnemy(Messages.Message_Attack.AtkType.NormalHi, skillData.AttackPoint[0],
											Messages.Message_Attack.MakeAttributeS(
											Messages.Message_Attack.Attribute.IsKezuri));

									_nextMotionTime = PlayerCData.WT_Immediately;
									_nextMotionType = MotionType.NONE;

									//攻撃終了
									_waitTime = _stateTimer + PlayerCData.WT_DoAttack_ATK_COW01;
									break;
								case Data.SKILL_TYPE.AN02_PNG_ZUSTUKI:
									entity.AttackToEnemy(Messages.Message_Attack.AtkType.NormalHi, skillData.AttackPoint[0]);

									_nextMotionTime = PlayerCData.WT_Immediately;
									_nextMotionType = MotionType.NONE;

									//攻撃終了
									_waitTime = _stateTimer + PlayerCData.WT_DoAttack_ATK_PENGUIN01;
									break;
								case Data.SKILL_TYPE.AS00_FOX_KASANE:
								case Data.SKILL_TYPE.AS02_PNG_ASUKA:
									//画面の演出開始
									entity.CameraCtl.SetZoom();
									// The hit lands on the event frame with zoom, and
									// invincibility ends here instead of in Execute.
									entity.AttackToEnemy(Messages.Message_Attack.AtkType.SP, skillData.AttackPoint[0],
											Messages.Message_Attack.MakeAttributeS(
											Messages.Message_Attack.Attribute.IsKesigumui
											| Messages.Message_Attack.Attribute.IsBlind));
									entity.Param.IsMuteki = false;

									_nextMotionTime = PlayerCData.WT_Immediately;
									_nextMotionType = MotionType.NONE;

									//攻撃終了
									_waitTime = _stateTimer + PlayerCData.WT_DoAttack_SP_FOX01;
									break;

								case Data.SKILL_TYPE.AS01_COW_RUSH:

									entity.CameraCtl.SetZoom();
									// Each Attack event is one rush hit, indexed by
									// _globalHitCount, which Enter reset to 0. Indexes 0 and 1 use
									// IsMotazuki. Index 2 finishes with Kesigumui and Blind, ends
									// invincibility and stops waiting for events.
									if (_globalHitCount < 2)
									{
										entity.AttackToEnemy(Messages.Message_Attack.AtkType.SP, skillData.AttackPoint[_globalHitCount],
										Messages.Message_Attack.MakeAttributeS(
										Messages.Message_Attack.Attribute.IsMotazuki));
										
										
									}
									else
									{
										entity.AttackToEnemy(Messages.Message_Attack.AtkType.SP, skillData.AttackPoint[_globalHitCount],
											Messages.Message_Attack.MakeAttributeS(
											Messages.Message_Attack.Attribute.IsKesigumui
											| Messages.Message_Attack.Attribute.IsBlind));
										
										//必殺技演出終了
										entity.Param.IsMuteki = false;

										_nextMotionTime = PlayerCData.WT_Immediately;
										_nextMotionType = MotionType.NONE;

										//攻撃終了
										_waitTime = _stateTimer + PlayerCData.WT_DoAttack_SP_COW01;
									}
									// Incremented after the hit, so the index used always matches
									// the hit just fired.
									_globalHitCount++;
									break;
							}
							// Attack events are reported as handled even when the skill matches no
							// case.
							return true;
					}
				}
			}

			// Other button types and other animation event types reach this line unhandled.
			return false;
		}
	}
}
