/*
 * Drives the player fighter as a finite state machine over the States enum. Awake caches scene
 * objects by name. Start resolves the rival, gauges, effect prefabs and sound manager, registers
 * the eleven state objects, enters INIT and installs GLOBAL as the global state. Each frame,
 * Update advances the guard, no-stamina and last-hit timers that the state objects share, then
 * ticks the FSM. Incoming messages go to the FSM, and the states call back into the public helpers
 * here to change HP, stamina and the SP gauge through the shared Param, and to show effects,
 * gauges and supporter lines.
 */
using UnityEngine;
using Data;

namespace Actor.Player
{
public class PlayerControl : ActorControlBase
{
	//パラメータ上の定数
	public const int SPGuageMIN			= 0;
	public const int StaminaMIN			= 0;

	/// <summary>
	/// This stays 0 until InitActorParam copies MaxSP from the player data. Until then,
	/// MoveSpecialAttackGuage returns early on any gain because the gauge is already at or above 0.
	/// </summary>
	public int SPGuageMAX;//初期値は0 battlesceneの初期化で設定する
	/// <summary>
	/// CheckHPIsRunningOut reports true at or below this fraction of MaxHP; with MaxHP 200, that is
	/// 50 HP or less.
	/// </summary>
	private const float HPIsRunningOut	=0.25f;
	/// <summary>
	/// This is the fraction of MaxHP restored by a just defence, and also, with a random spread of
	/// plus or minus 1%, between rounds. With MaxHP 200, a just defence gives (int)(200*0.05) = 10.
	/// </summary>
	private const float JustDefenceHPUP	=0.05f;

	/// <summary>
	/// These are per-instance copies of the PlayerCData defaults; Param.GuardPer switches between
	/// the two as the guard states enter and exit.
	/// </summary>
	public int Def_GuardPer = PlayerCData.ST_DefGuardPer;
	public int Def_DoingGuardPer = PlayerCData.ST_DefDoingGuardPer;
	/// <summary>
	/// Start overwrites this from the stage data, so the PlayerCData value only applies before
	/// Start.
	/// </summary>
	public int StaminaMAX = PlayerCData.ST_DefStamina;

	[HideInInspector] public Animator CharaAnim;
	[HideInInspector] public Common.CameraControl CameraCtl;
	
	[HideInInspector] public Enemy.EnemyControl rival;
	
	private Lib.Audio libAudio;																			//音を鳴らすのに使う

	private GameObject CharaObj;
	private GameObject CharaEffectMiddleObj;
	private Draw.SupporterControl SupporterController;
	private BoxGame.BattleSoundManager _BSM;
	/// <summary>
	/// This counts seconds since the last EnterGuard. Update advances it only while GUARD is
	/// current, and DiffenceCheck compares it to the just-defence window.
	/// </summary>
	private float _guardTime;
	private GameObject JustDefenceEffect;
	private GameObject SPLaunchEffect;
	private SpriteRenderer SweatEffectRend;

	private BoxGame.StateGuageControl DodgeGuageController;
	private BoxGame.StateGuageControl StunGuageController;

	private BoxGame.BoxBattleScene _battleScene;

	/// <summary>
	/// This is false until the first InitActorParam call, which does the full setup; later calls
	/// take the between-round recovery branch instead.
	/// </summary>
	private bool IsInit;
	private bool IsForcePause;//強制的にポーズ状態にしているならTrue
	/// <summary>
	/// ForceAnimePause(true) saves the animator speed here, and ForceAnimePause(false) restores it.
	/// </summary>
	private float _animSpeedBackUp;

	public enum States
	{
		/// <summary>
		/// NONE is -1 so that the real states start at 0; the int overload of ChangeState casts
		/// straight to this enum.
		/// </summary>
		NONE = -1,

		INIT,		//ゲームの初期化完了を待つ
		NEUTRAL,	//通常の状態
		GUARD,		//ガード中
		GUARDSUCCESS,//ガード成功中
		ACTION,		//何かアクション中
		DAMAGE,		//ダメージ
		DOWN,		//ダウン中
		KO,			//
		WIN,

		STOP,

		/// <summary>
		/// GLOBAL is installed through ChangeGlobalState instead of being entered as the current
		/// state.
		/// </summary>
		GLOBAL,		//すべての状態で共通の処理

		NUM
	};
	
	private FSM.FiniteStateMachine<PlayerControl,States> FSM;

	/// <summary>
	/// Both properties read the FSM created in Start; used before Start, they would dereference a
	/// null field.
	/// </summary>
	public States CurrentStateID { get {return FSM.GetCurrentState().StateID;} }
	public States PreviousStateID { get {return FSM.GetPreviousState().StateID;} }
	
	/// <summary>
	/// These are public so the states can set each other's fields; for example, GUARD sets
	/// NEUTRAL's dontGuardTime, and NEUTRAL sets ACTION's action type.
	/// </summary>
	public StateINIT stateINIT = new StateINIT();
	public StateNEUTRAL stateNEUTRAL = new StateNEUTRAL();
	public StateGUARD stateGUARD = new StateGUARD();
	public StateGUARDSUCCESS stateGUARDSUCCESS = new StateGUARDSUCCESS();
	public StateACTION stateACTION = new StateACTION();
	public StateDAMAGE stateDAMAGE = new StateDAMAGE();
	public StateDOWN stateDOWN = new StateDOWN();
	public StateKO stateKO = new StateKO();
	public StateWIN stateWIN = new StateWIN();
	public StateSTOP stateSTOP = new StateSTOP();
	public StateGLOBAL stateGLOBAL = new StateGLOBAL();

	public override void Awake()
	{
		//アニメーションのための要素
		CharaAnim = GameObject.Find("Player_BasePoint").GetComponent<Animator>();
		// Player_BasePoint must contain a Chara child, which in turn holds EffectPointMiddle; hit,
		// just-defence and SP effects spawn around that point.
		CharaObj = GameObject.Find("Player_BasePoint").transform.Find("Chara").gameObject;
		CharaEffectMiddleObj = CharaObj.transform.Find("EffectPointMiddle").gameObject;
		SupporterController = GameObject.Find("PlayerSupporter").GetComponent<Draw.SupporterControl>();
		
		//カメラを制御するためのインスタンス
		CameraCtl = GameObject.Find("Main Camera").GetComponent<Common.CameraControl>();

		//戦闘シーン
		_battleScene = GameObject.Find("GameController").GetComponent<BoxGame.BoxBattleScene>();

		base.Awake();		
	}
	
	public override void Start ()
	{
		// This depends on _battleScene, which Awake cached.
		rival = _battleScene.GetEnemyControllerforPC();

		//ゲージ周り設定
		DodgeGuageController = GameObject.Find("PlayerGuagePanelDodge").GetComponent<BoxGame.StateGuageControl>();
		StunGuageController = GameObject.Find("PlayerGuagePanelStun").GetComponent<BoxGame.StateGuageControl>();

		JustDefenceEffect = (GameObject)Resources.Load("Prefabs/BoxGame/Effect/effect_JustGuard");
		SPLaunchEffect = (GameObject)Resources.Load("Prefabs/BoxGame/Effect/effect_SPlaunch");

		//影のスケール変更
		float scaleScale = PlayerVariousCData.PCtypeToShadowScaleDiameter[PlayerDataManager.GetCurrentPlayerCharacter()];
		// Only the x scale of the Shadow sibling is multiplied by the per-character factor.
		// Vector3 is a struct, so the modified copy must be written back.
		var shadowScale = CharaObj.transform.parent.Find("Shadow").localScale;
		shadowScale.x *= scaleScale;
		CharaObj.transform.parent.Find("Shadow").localScale = shadowScale;
		
		//汗のスケール変更
		if((PlayerVariousCData.SWEAT_TYPE)PlayerVariousCData.PCtypeToSweatType[PlayerDataManager.GetCurrentPlayerCharacter()] == PlayerVariousCData.SWEAT_TYPE.Small)
		{
			// The sweat renderer is chosen once, by the character's sweat type; DisplaySweatEffect
			// later toggles only this renderer.
			SweatEffectRend = CharaObj.transform.Find("EffectPointSweat/effect_Sweat").GetComponent<SpriteRenderer>();
		}
		else
		{
			SweatEffectRend = CharaObj.transform.Find("EffectPointSweatLarge/effect_Sweat").GetComponent<SpriteRenderer>();
		}


		// Resolving the manager here means PlaySE normally finds it ready; PlaySE also resolves it
		// on demand if it is still null.
		if(_BSM == null) getBSM();

		StaminaMAX = StageCData.GetCurrentStageData().PlayerStaminaMax;

		// The FSM is built only after all lookups, because entering INIT immediately uses Param,
		// the animator and messaging.
		this.FSM = new FSM.FiniteStateMachine<PlayerControl,States>(this);
		
		//ステート登録
		this.FSM.RegisterState(stateINIT);
		this.FSM.RegisterState(stateNEUTRAL);
		this.FSM.RegisterState(stateGUARD);
		this.FSM.RegisterState(stateGUARDSUCCESS);
		this.FSM.RegisterState(stateACTION);
		this.FSM.RegisterState(stateDAMAGE);
		this.FSM.RegisterState(stateDOWN);
		this.FSM.RegisterState(stateKO);
		this.FSM.RegisterState(stateWIN);
		this.FSM.RegisterState(stateSTOP);
		this.FSM.RegisterState(stateGLOBAL);
		
		//初期化
		this.FSM.ChangeState(stateINIT);
		this.FSM.ChangeGlobalState(stateGLOBAL);
		
		base.Start();
	}
	
	public override void Update ()
	{		
		// The timers advance before FSM.Update so the states compare against this frame's values.
		if(CurrentStateID == States.GUARD)
		{
			_guardTime += Time.deltaTime;
			DodgeGuageController.SetValue(_guardTime);
		}
		// The stun timer runs whenever the no-stamina mode is on, whatever the current state;
		// NEUTRAL's Execute ends the stun once the timer passes WT_NoStamina.
		if(stateNEUTRAL.IsNoStaminaMode)
		{
			stateNEUTRAL.noStaminaElapsedTime += Time.deltaTime;
			StunGuageController.SetValue(stateNEUTRAL.noStaminaElapsedTime);
		}
		// This counts up every frame in every state.
		stateACTION.GlobalLastHitElapsedTime += Time.deltaTime;

		this.FSM.Update();
		
		base.Update();
	}
	
	void OnDestroy()
	{
	}

	/// <summary>
	/// This lets callers that hold only the base type switch states by int, which is cast to
	/// States.
	/// </summary>
	public override void ChangeState(int newState)
	{
		ChangeState((States) newState);
	}

	public void ChangeState(States newState)
	{
		FSM.ChangeState (newState);
	}
	
	public override void ReceiveMsg(Messages.Message Msg)
	{
		FSM.OnMessage(Msg);
	}
	
	//パラメータ初期化処理
	public void InitActorParam()
	{
		// The first call does the full setup from player data; every later call applies the
		// between-round recovery instead.
		if(!IsInit)
		{
			//データーから初期値を入手
			PlayerData playerdata = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE);

			SNSSimulator.eID FightersnsCharaType = PlayerVariousCData.GetFighterSNSCharaType();
			SNSSimulator.eID SupporterSNSCharaType = PlayerVariousCData.GetSupporterSNSCharaType();

			//初期化
			Param.Set(FightersnsCharaType, playerdata.MaxHP, playerdata.BaseAttackP, playerdata.BaseDefenceP, Def_GuardPer);
			Param.SNSSupporter = SupporterSNSCharaType;
			Param.IsMuteki = false;
			SPGuageMAX = playerdata.MaxSP;
			Param.SPGuage = playerdata.InitSP;
			Param.Stamina = StaminaMAX;
			IsInit = true;
		}
		else
		{
			//ラウンド間のHP回復
			float randPer = Random.Range(-0.01f, 0.01f);

			PlayerData playerdata = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE);
			// The HP regained is MaxHP times 4% to 6%. For example, MaxHP 200 with randPer 0.005
			// gives (int)(200*0.055) = 11, and the result is then clamped to MaxHP.
			Param.HitPoint += (int)(playerdata.MaxHP
										* (JustDefenceHPUP + randPer));

			if(Param.HitPoint > playerdata.MaxHP)Param.HitPoint = playerdata.MaxHP;
			Param.Stamina = StaminaMAX;
		}
		// Round data is reset on both branches, so it is reset on every initialization.
		Param.ResetRoundData();
	}
	
	//サウンド再生
	public void PlaySE(BoxGame.BattleSoundManager.SE_ID seid)
	{
		if(_BSM == null) getBSM();

		_BSM.PlaySE(seid);
	}
	
	//攻撃力補整をかけるなど細工をしてから攻撃を発射する
	public void AttackToEnemy(Messages.Message_Attack.AtkType atktype, int skillAtkP, uint _AtkAttribute = 0)
	{
		// The attack percentage and random spread are applied before the value is packed into an
		// Attack message for the enemy.
		int setatk = _setAttackPoint(skillAtkP);
		Messages.Message_Attack AtkObj = new Messages.Message_Attack();
		AtkObj.Type = atktype;
		AtkObj.AtkPower = setatk;
		AtkObj.SetAttribute(_AtkAttribute);
		Messages.Message msg = new Messages.Message(Messages.Message.Actor.Player,
													Messages.Message.Actor.Enemy,
													Messages.Message.MessageType.Attack,
													AtkObj);
		SendMsg(msg);
	}
		
	//ディフェンスの計算、ダメージを入手すると作動
	//返すのはダメージ、JustDefenceだったら-1
	public int DiffenceCheck(int _AtkPower, HitEffectID _hitid, bool IsDefenseImpossible)
	{
		//ガード？
		if(Param.IsMuteki || Random.Range (0,101) < Param.GuardPer)
		{
			// An attack that cannot be defended skips the guard result entirely and is resolved as
			// a hit below, even when invincible or when the roll passed.
			if(!IsDefenseImpossible)
			{
				int dmg;

				//ガード成功なのでディフェンス成功メッセージを送る
				Messages.Message_Attack_Result AtkResultObj = new Messages.Message_Attack_Result();
				// Invincibility gives a normal guard, never a just defence, so it grants no
				// just-defence reward; the guard timer counts only in GUARD, so a guard roll
				// passing in any other state is a normal guard too.
				if (CurrentStateID == States.GUARD && _guardTime < PlayerCData.WT_JustDefenceEffective && !Param.IsMuteki)
				{	//ジャストガード処理
					// The -1 return lets the caller tell a just defence apart from an ordinary
					// guard, which returns 0.
					DisplayJustDefenceEffect();
					AtkResultObj.Type = Messages.Message_Attack_Result.AtkResultType.JustDefence;
					dmg = -1;
				}
				else
				{
					AtkResultObj.Type = Messages.Message_Attack_Result.AtkResultType.Guard;
					dmg = 0;
				}
				Messages.Message msg = new Messages.Message(Messages.Message.Actor.Player,
															Messages.Message.Actor.Enemy,
															Messages.Message.MessageType.AttackResult,
															AtkResultObj);
				MsgMgr.SendMsg(msg);
				return dmg;
			}
		}
		
		//攻撃のダメージ計算。最低1は減る
		int Damage = _AtkPower - Param.DefencePoint;
		// Damage is attack minus DefencePoint, with a floor of 1: attack 12 against defence 20
		// still costs 1 HP, while attack 30 against 20 costs 10.
		if(Damage < 1)
			Damage = 1;
		
		//自分のHPを減らす
		Param.HitPoint -= Damage;
		// HP is floored at 0, and HealthCheck treats 0 or less as down.
		if(Param.HitPoint < 0)
			Param.HitPoint = 0;

		//被ダメージでスタミナを減らす
		MoveStamina(-3);
		
		//ガード失敗なのでディフェンス失敗メッセージを送る
		Messages.Message_Attack_Result AtkResultObj2 = new Messages.Message_Attack_Result();
		// Every hit, including an undefendable one, reports Hit to the enemy and shows the damage
		// number.
		AtkResultObj2.Type = Messages.Message_Attack_Result.AtkResultType.Hit;
		Messages.Message msg2 = new Messages.Message(Messages.Message.Actor.Player,
													Messages.Message.Actor.Enemy,
													Messages.Message.MessageType.AttackResult,
													AtkResultObj2);
		MsgMgr.SendMsg(msg2);
			
		DisplayHitEffect(Damage, _hitid);

		//ダメージ表記のため
		return Damage;
	}

	//ステート変化をメッセージに乗っけて相手に送る
	public void SendStateToEnemy(Messages.Message_State.StateType stateType)
	{
		Messages.Message_State StateObj = new Messages.Message_State();
		StateObj.Type = stateType;
		Messages.Message msg = new Messages.Message(Messages.Message.Actor.Player,
													Messages.Message.Actor.Enemy,
													Messages.Message.MessageType.State,
													StateObj);
		SendMsg(msg);
	}

	//ステート変化をメッセージに乗っけてシーンに送る
	public void SendStateToScene(Messages.Message_State.StateType stateType)
	{
		Messages.Message_State StateObj = new Messages.Message_State();
		StateObj.Type = stateType;
		Messages.Message msg = new Messages.Message(Messages.Message.Actor.Player,
													Messages.Message.Actor.Scene,
													Messages.Message.MessageType.State,
													StateObj);
		SendMsg(msg);
	}

	//スタミナを消費 ガード、被ダメージで使用---------------------------------------------
	public void MoveStamina(int movepoint)
	{
		// Stamina is clamped to the range StaminaMIN to StaminaMAX. With stamina 2, a hit's -3
		// leaves 0, which NEUTRAL's Enter turns into a stun when no stun is already running.
		Param.Stamina += movepoint;
		if(Param.Stamina > StaminaMAX)
			Param.Stamina = StaminaMAX;
		if(Param.Stamina < StaminaMIN)
			Param.Stamina = StaminaMIN;
	}
	
	
	//SPゲージを増減させる -----------------------------------------------------------
	public void MoveSpecialAttackGuage(int movepoint)
	{
		//プラスのときに最大なら増やさない
		if(movepoint > 0 && Param.SPGuage >= SPGuageMAX)	return;

		//変化前にSPが使えたか
		bool previousIsReady = CheckSPAttackIsReady();

		// The gauge is clamped to the range SPGuageMIN to SPGuageMAX; the early return above
		// already skips gains once the gauge is full.
		Param.SPGuage += movepoint;
		if(Param.SPGuage > SPGuageMAX)
			Param.SPGuage = SPGuageMAX;
		if(Param.SPGuage < SPGuageMIN)
			Param.SPGuage = SPGuageMIN;

		//SPGuageを貯めて始めてSPが可能になった場合にサポーター発動、SE発動
		if(!previousIsReady && CheckSPAttackIsReady())
		{
			// This fires only on the transition from not ready to ready. For example, with UseSP
			// 50, a gauge of 45 gaining 10 triggers it, while a gauge of 55 gaining 10 does not.
			LinePostTxtBySupporter(PlayerCData.Txt_Supo_SPCharged);
			PlaySE(BoxGame.BattleSoundManager.SE_ID.GuageMAX);
		}
	}
	
	//ジャストディフェンスによるHP回復関数---------------------------------------
	public void MoveHpByJustDefence()
	{
		PlayerData playerdata = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE);
		
		//すでに最大HPを越えている場合動作しない
		if(Param.HitPoint > playerdata.MaxHP) return;
		
		// This adds a flat 5% of MaxHP. HP exactly at MaxHP passes the check above, and the clamp
		// keeps it at MaxHP.
		Param.HitPoint += (int)(playerdata.MaxHP * JustDefenceHPUP);
		if(Param.HitPoint > playerdata.MaxHP)
			Param.HitPoint = playerdata.MaxHP;
	}
	
	//エフェクト表示　----------------------------------------------------
	public void DisplayHitEffect(int damage, HitEffectID hitid)
	{
		// The effect is indexed by the HitEffectID value; an empty slot skips the effect, and the
		// damage number with it.
		if(HitEffect[(int)hitid] != null)
		{
			float diffYRangeMax = 1.5f;
			// The spawn point is offset randomly within a sphere of radius 1.5 around
			// EffectPointMiddle; the prefab must have a Num child with a TextMesh.
			GameObject outGO = Instantiate(
				HitEffect[(int)hitid],
				CharaEffectMiddleObj.transform.position + Random.insideUnitSphere * diffYRangeMax,
				CharaEffectMiddleObj.transform.rotation)
				as GameObject;
			outGO.transform.Find("Num").GetComponent<TextMesh>().text = "" + damage;
		}
	}
	
	public void DisplayJustDefenceEffect()
	{
		if(JustDefenceEffect != null)
		{
			float diffYRangeMax = 1.5f;
			Instantiate(
					JustDefenceEffect,
					CharaEffectMiddleObj.transform.position + Random.insideUnitSphere * diffYRangeMax,
					CharaEffectMiddleObj.transform.rotation);
		}
	}
	
	public void DisplaySPLaunchEffect()
	{
		if(SPLaunchEffect != null)
		{
			// A radius of 0 removes the random offset, so the SP launch effect appears exactly at
			// EffectPointMiddle.
			float diffYRangeMax = 0;
			Instantiate(
					SPLaunchEffect,
					CharaEffectMiddleObj.transform.position + Random.insideUnitSphere * diffYRangeMax,
					CharaEffectMiddleObj.transform.rotation);
		}
	}

	public void DisplaySweatEffect(bool display)
	{
		if(SweatEffectRend != null)
		{
			SweatEffectRend.enabled = display;
		}
	}
	
	public void ChangeSuppoterPicture(Draw.SupporterControl.SUPPORTER_PICID picid, bool holdPicture = false)
	{
		if(SupporterController == null) return;
		
		SupporterController.ChangePicture(picid, holdPicture);
	}

	//HPが残っていなければfalse
	public bool HealthCheck()
	{
		if(Param.HitPoint <= 0)  return false;
		return true;
	}

	//ガード開始時にジャスガ受付ゲージを表示する
	public void EnterGuard(float GuardTime)
	{
		// Resetting the timer here restarts the just-defence window for each guard; Update then
		// accumulates it while GUARD is current.
		_guardTime = 0;
		// GuardTime sets the gauge duration; GUARD passes WT_DoGuard, the same time after which it
		// leaves the state.
		DodgeGuageController.Display(BoxGame.StateGuageControl.Type.Decrease,
			"DODGE", GuardTime, new Color32(109 , 212 , 255 , 0xff));
	}
	public void ExitGuard()
	{
		DodgeGuageController.UnDisplay();
	}
	public int GetStandUpHP()
	{
		int hpPoint = 1;

		PlayerData playerdata = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE);
		float ratio;
		float randPer = Random.Range(-0.05f, 0.05f);

		// Recovery shrinks with each down: 80%, 65%, 50%, then 35% for any other count, each with
		// a spread of plus or minus 5%. With MaxHP 200 on the second down with randPer -0.02, HP
		// is (int)(200*0.63) = 126.
		switch(Param.TotalDownCount)
		{
		case 1: ratio = 0.8f; break;
		case 2: ratio = 0.65f; break;
		case 3: ratio = 0.5f; break;
		default: ratio = 0.35f; break;
		}
		hpPoint = (int)(playerdata.MaxHP * (ratio + randPer));
		
		return hpPoint;
	}
	public void StartStun(float _StunTime)
	{
		// The gauge runs for _StunTime; NEUTRAL passes WT_NoStamina here and removes the gauge
		// with EndStun.
		StunGuageController.Display(BoxGame.StateGuageControl.Type.Decrease,
			"STUN", _StunTime, new Color32(214 , 42 , 60 , 0xff));
	}
	public void EndStun()
	{
		StunGuageController.UnDisplay();
	}

	public float GetRoundRemainTime()
	{
		return _battleScene.roundData.RemainingTime;
	}
	
	//スペシャルアタックが確定で出せるならtrue、出せないならfalse
	public bool CheckSPAttackIsReady()
	{
		// The SP attack is ready only when a skill is equipped and the gauge holds at least its
		// UseSP cost; with no skill equipped, it is never ready.
		SKILL_TYPE SPSkillType = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).EquippedSpecialAttack;
		
		if(SPSkillType == SKILL_TYPE.NONE)	return false;
		
		Skill skill = SkillData.GetInstance().GetSingleSkillData(SPSkillType);
		
		if(Param.SPGuage >= skill.UseSP)	return true;
		
		return false;
	}

	//HPが25％以下で、まだ倒れていなければtrue
	public bool CheckHPIsRunningOut()
	{
		PlayerData playerdata = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE);

		// This is true when HP is at or below a quarter of MaxHP and above 0; with MaxHP 200, that
		// means 1 to 50 HP.
		if(Param.HitPoint <= playerdata.MaxHP * HPIsRunningOut &&
			HealthCheck())
			return true;

		return false;
	}
	
	//操作ボタン有効時は攻撃ガイドを有りに
	public bool CheckAttackGuideEnable()
	{
		// This returns true only for these five states; INIT, DOWN, KO, WIN and STOP all return
		// false.
		if(CurrentStateID == States.NEUTRAL		||
			CurrentStateID == States.ACTION		||
			CurrentStateID == States.GUARD		||
			CurrentStateID == States.GUARDSUCCESS||
			CurrentStateID == States.DAMAGE)
			return true;
		
		return false;
	}

	//倒れた回数を返す
	public int GetTotalDownCount()
	{
		return Param.TotalDownCount;
	}

	//強制ポーズ→解除ができる
	//コルーチンをポーズするとその間無限に止まるからポーズが解除されなくなる
	//使うときは、コルーチンを使ってないステートだけで呼ぶようにしてください
	public void ForceAnimePause(bool sw)
	{
		//既に同じ状態なら何もしない
		if(sw && IsForcePause) return;
		// A repeated call with the same flag is ignored, so a second pause cannot overwrite the
		// saved speed with 0.
		if(!sw && !IsForcePause) return;

		if(sw)
		{
			// The current speed is saved so that unpausing restores it exactly, whatever it was.
			_animSpeedBackUp = CharaAnim.speed;
			CharaAnim.speed = 0f;
			IsForcePause = true;
		}
		else
		{
			CharaAnim.speed = _animSpeedBackUp;
			_animSpeedBackUp = 0f;
			IsForcePause = false;
		}
	}
	
	//サウンドマネージャーを取得
	private void getBSM()
	{
		_BSM = GameObject.Find ("GameController").GetComponent<BoxGame.BattleSoundManager> ();
	}

	//攻撃力補正をかける
	private int _setAttackPoint(int skillAtkP)
	{
		Common.LogHelper.Log("スキル攻撃力:" + skillAtkP + " 補整率："+Param.AttackPoint+"％");
		// The integer percentage is applied first, then a spread of plus or minus 15%, truncated
		// toward zero. For example, skill 40 at AttackPoint 120 gives 48, and a split of 0.1 adds
		// (int)4.8 = 4, for a total of 52.
		int returnAtk = skillAtkP * Param.AttackPoint / 100;
		float calcAtkSplit = Random.Range(-0.15f, 0.15f);
		returnAtk += (int)(returnAtk * calcAtkSplit);
		return returnAtk;
	}
}


//****************************************************
//ステート:INIT
//****************************************************
public class StateINIT:FSM.FSMState<PlayerControl, PlayerControl.States>
{
	public override PlayerControl.States StateID {get{return PlayerControl.States.INIT;}}
	public override void Enter()
	{
		// Parameters are initialized, then both InitEnd and OpeningEnd are reported to the scene
		// at once; the state then waits for GameStart.
		entity.InitActorParam();
		entity.CharaAnim.Play("Common_Neutral");
		entity.SendStateToScene(Messages.Message_State.StateType.InitEnd);
		entity.SendStateToScene(Messages.Message_State.StateType.OpeningEnd);
		
	}
	public override bool OnMessage(Messages.Message msg)
	{
		if(msg.MsgType == Messages.Message.MessageType.State)
		{
			Messages.Message_State StateObj = (Messages.Message_State)msg.MsgObj;
			switch(StateObj.Type)
			{
				// GameStart is the only message INIT handles: it holds the neutral supporter
				// picture and moves to NEUTRAL. Every other message returns false.
				case Messages.Message_State.StateType.GameStart:
				{
					entity.ChangeSuppoterPicture(Draw.SupporterControl.SUPPORTER_PICID.Neutral, true);
					entity.ChangeState(PlayerControl.States.NEUTRAL);
					
					return true;
				}
			}
		}
		return false;
	}
}

//****************************************************
//ステート:NEUTRAL(通常状態）
//****************************************************
public class StateNEUTRAL:FSM.FSMState<PlayerControl, PlayerControl.States>
{
	/// <summary>
	/// GUARD sets this when a guard times out, and Exit clears it, so the lockout applies only to
	/// the NEUTRAL stay right after that timeout.
	/// </summary>
	public float dontGuardTime;//この時間が過ぎるまでガードできない
	/// <summary>
	/// The no-stamina flag and its timer persist across states; PlayerControl.Update advances the
	/// timer whenever the flag is set.
	/// </summary>
	public float noStaminaElapsedTime;
	public bool IsNoStaminaMode = false;

	private float stateTimer;

	public override PlayerControl.States StateID {get{return PlayerControl.States.NEUTRAL;}}
	public override void Enter()
	{
		// The timer is reset on each entry so that the guard lockout is measured from entering
		// NEUTRAL.
		stateTimer = 0.0f;

		//カメラズームを戻す
		entity.CameraCtl.CancelZoom();
		
		//勝利していたら勝利へ
		if(entity.Param.IsWin)
		{
			// The win and down checks come first and return, so the rest of Enter is skipped when
			// leaving straight away.
			entity.ChangeState(PlayerControl.States.WIN);
			return;
		}
		
		//体力が無い場合はダウンへ
		if(!entity.HealthCheck())
		{
			entity.ChangeState(PlayerControl.States.DOWN);
			return;
		}
		// The stun starts only when stamina is exactly 0 and no stun is running, so re-entering
		// NEUTRAL during a stun does not restart its timer.
		if(entity.Param.Stamina == 0 && !IsNoStaminaMode)
		{
			IsNoStaminaMode = true;
			noStaminaElapsedTime = 0.0f;
			entity.StartStun(PlayerCData.WT_NoStamina);
			entity.PlaySE(BoxGame.BattleSoundManager.SE_ID.Piyori);
			entity.LinePostTxtBySupporter(PlayerCData.Txt_Supo_StunStart);
		}
		
		//ステートに応じた台詞
		if(entity.PreviousStateID == PlayerControl.States.GUARD)
		{
			entity.LinePostTxt(PlayerCData.Txt_GuardToNeutral);
		}
		else if(entity.PreviousStateID == PlayerControl.States.DAMAGE)
		{
			entity.LinePostTxt(PlayerCData.Txt_DamageToNeutral);
		}
		else if(entity.PreviousStateID == PlayerControl.States.INIT)
		{
			entity.LinePostTxt(PlayerCData.Txt_InitToNeutral);
		}

		//スタミナ消耗度に応じた表情エフェクト設定
		if(entity.Param.Stamina <= entity.StaminaMAX * 0.3)
		{
			// Sweat shows at 30% stamina or less; for example, 4 of 15 qualifies because the limit
			// is 4.5. Exit and the end of the stun hide it again.
			entity.DisplaySweatEffect(true);
		}

		//最後に
		if(IsNoStaminaMode)
		{
			// Re-entering NEUTRAL during a stun keeps the stun animation.
			entity.CharaAnim.Play("Common_Stun");
		}
		else
		{
			entity.CharaAnim.Play("Common_Neutral");
		}
	}
	
	public override void Execute()
	{
		stateTimer += Time.deltaTime;
		
		// The stun ends once the timer passes WT_NoStamina (5 s), and stamina refills to
		// StaminaMAX.
		if(IsNoStaminaMode && noStaminaElapsedTime > PlayerCData.WT_NoStamina)
		{
			IsNoStaminaMode = false;
			noStaminaElapsedTime = 0.0f;
			entity.EndStun();
			entity.Param.Stamina = entity.StaminaMAX;
			entity.DisplaySweatEffect(false);
			//スタン後の画像に戻す
			entity.CharaAnim.Play("Common_Neutral");
		}
		//勝利していたら勝利へ
		if(entity.Param.IsWin)
		{
			entity.ChangeState(PlayerControl.States.WIN);
			return;
		}
	}
	
	public override void Exit ()
	{
		entity.DisplaySweatEffect(false);
		dontGuardTime = 0.0f;
	}
	
	public override bool OnMessage (Messages.Message msg)
	{
		// Every button message counts as handled even when it is ignored, such as Attack_Release
		// or a Defence press during the lockout.
		if(msg.MsgType == Messages.Message.MessageType.Button)
		{
			Messages.Message_Button BtnObj = (Messages.Message_Button)msg.MsgObj;
			switch(BtnObj.Type)
			{
			case Messages.Message_Button.BtnType.Attack:
				// The action type is set before the state change so ACTION has the chosen type
				// when it is entered.
				entity.stateACTION.setActionType(StateACTION.ActionType.Attack);
				entity.ChangeState(PlayerControl.States.ACTION);
				break;
			case Messages.Message_Button.BtnType.Attack_Release:
				break;
			case Messages.Message_Button.BtnType.SP_Attack:
				entity.stateACTION.setActionType(StateACTION.ActionType.SPAttack);
				entity.ChangeState(PlayerControl.States.ACTION);
				break;
			case Messages.Message_Button.BtnType.Defence:
				// The comparison is strictly greater, so a Defence press while stateTimer is still
				// 0 is ignored, even when dontGuardTime is 0.
				if(stateTimer > dontGuardTime)
					entity.ChangeState(PlayerControl.States.GUARD);
				break;
			}
			return true;
		}
		return false;
	}
}


//****************************************************
//ステート:GUARD
//****************************************************
public class StateGUARD:FSM.FSMState<PlayerControl, PlayerControl.States>
{
	private float stateTimer;

	public override PlayerControl.States StateID {get{return PlayerControl.States.GUARD;}}
	public override void Enter()
	{
		stateTimer = 0.0f;
		
		//台詞
		entity.LinePostTxt(PlayerCData.Txt_EnterGuard);

		//アニメーション
		entity.CharaAnim.Play("PC_Sake");
		entity.PlaySE(BoxGame.BattleSoundManager.SE_ID.Sake);
		
		//ガード成功率
		entity.Param.GuardPer = entity.Def_DoingGuardPer;

		//ジャスガ受付ゲージ表示
		entity.EnterGuard(PlayerCData.WT_DoGuard);
	}
	
	public override void Execute()
	{
		stateTimer += Time.deltaTime;
		
		// Leaving GUARD by timeout, rather than after a guard, sets NEUTRAL's guard lockout to
		// WT_DontGuard.
		if(stateTimer > PlayerCData.WT_DoGuard)
		{
			entity.stateNEUTRAL.dontGuardTime = PlayerCData.WT_DontGuard;
			entity.ChangeState(PlayerControl.States.NEUTRAL);
			return;
		}
	}
	
	/// <summary>
	/// Exit restores Def_GuardPer, undoing the raised rate set in Enter, so any way out of GUARD
	/// drops back to the baseline guard chance.
	/// </summary>
	public override void Exit ()
	{
		//ジャスガ受付ゲージをしまう
		entity.ExitGuard();
		
		//ガード成功率
		entity.Param.GuardPer = entity.Def_GuardPer;
	}
}


//****************************************************
//ステート:GUARDSUCCESS
//****************************************************
public class StateGUARDSUCCESS:FSM.FSMState<PlayerControl, PlayerControl.States>
{
	/// <summary>
	/// Enter reads this flag to choose the just-defence or the normal sound and animation, so it
	/// must be set before the state is entered.
	/// </summary>
	public bool IsJustDefence;
	private float stateTimer;

	public override PlayerControl.States StateID {get{return PlayerControl.States.GUARDSUCCESS;}}
	public override void Enter()
	{
		stateTimer = 0.0f;
		
		//アニメーション
		if(IsJustDefence)
		{
			entity.PlaySE(BoxGame.BattleSoundManager.SE_ID.JustDefence);
			entity.CharaAnim.Play("PC_Sake_Just");
		}
		else
		{
			entity.PlaySE(BoxGame.BattleSoundManager.SE_ID.Karaburi);
			entity.CharaAnim.Play("PC_Sake_Success");
		}
		
		//ガード成功率
		entity.Param.GuardPer = entity.Def_DoingGuardPer;
	}
	
	public override void Execute()
	{
		stateTimer += Time.deltaTime;
		
		// The state returns to NEUTRAL after WT_DoGuardSuccess (0.3 s); this path does not set the
		// guard lockout.
		if(stateTimer > PlayerCData.WT_DoGuardSuccess)
		{
			entity.ChangeState(PlayerControl.States.NEUTRAL);
			return;
		}
	}
	
	public override void Exit ()
	{
		//ガード成功率いじった場合はもとに戻す
		entity.Param.GuardPer = entity.Def_GuardPer;
	}
}
}
