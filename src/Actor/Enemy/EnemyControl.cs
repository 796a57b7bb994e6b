/*
 * Drives the enemy fighter: Awake and Start look up scene objects by name, build a
 * FiniteStateMachine with one registered state object per playable States value, and start it at
 * IDLE with GLOBAL as the global state. Update, ChangeState and ReceiveMsg forward to that
 * machine. The state classes call back into the public helpers here to set stats, post lines, play
 * sounds, spawn effects and message the player or scene. DiffenceCheck resolves incoming attacks
 * into hits, guards or chip damage, and AttackToPlayer builds outgoing attacks. Awake must run
 * before Start, because Start uses CharaObj and registers stateACTION.
 */
using UnityEngine;

using Common;
using Actor.Player;
using Messages;
using Data;
using BoxGame;
using FSM;
using Draw;

namespace Actor.Enemy
{
	// 敵キャラクター
	public class EnemyControl : ActorControlBase
	{
		//==================================================
		// Public変数
		//==================================================

		[HideInInspector] public EnemyCDataBase CData = null;		// 敵データ
		/// <summary>
		/// Taken from the Animator on Enemy_BasePoint; StateINIT sets its speed to MoveSpeed and
		/// ForceAnimePause freezes and restores it.
		/// </summary>
		[HideInInspector] public Animator CharaAnim;				// キャラクターのアニメーター
		/// <summary>
		/// Set in Start from BoxBattleScene; StateNEUTRAL reads its Param.Stamina to choose a
		/// sub-state.
		/// </summary>
		[HideInInspector] public PlayerControl rival;				// 対戦相手
		[HideInInspector] public CameraControl CameraCtl;			// カメラ制御クラス

		/// <summary>
		/// The values also travel as ints: ChangeState(int) casts straight back to States, so the
		/// order from IDLE = 0 upward must match any caller that passes numbers.
		/// </summary>
		public enum States
		{
			NONE = -1,
			// 初期化
			IDLE = 0,
			INIT,
			OPENING,
			// 中立
			NEUTRAL,
			// 行動
			ACTION,
			// スタン
			STUN,
			// ダメージ
			DAMAGE,
			// ダウン
			DOWN,
			// K.O.
			KO,
			// 勝利
			WIN,
			// 時間停止
			STOP,
			// グローバル
			GLOBAL,
			/// <summary>
			/// NONE and NUM have no state class and are never registered with the machine.
			/// </summary>
			NUM,
		};

		//==================================================
		// Private変数
		//==================================================

		GameObject CharaObj = null;					// 相手画像ゲームオブジェクト
		GameObject CharaEffectTopObj = null;		// 相手頂点エフェクトゲームオブジェクト
		GameObject CharaEffectMiddleObj = null;		// 相手中央エフェクトゲームオブジェクト
		SupporterControl SupporterController = null;// 応援キャラコントローラ
		BattleSoundManager _BSM = null;	// 再生するBGMマネージャ	

		GameObject ExclamationEffect = null;		// びっくりマークエフェクト
		GameObject GuardEffect = null;				// ガードエフェクト
		GameObject KezuriEffect = null;				// けずりエフェクト
		GameObject SPLaunchEffect = null;			// 必殺技発動エフェクト
		SpriteRenderer SweatEffectRend = null;		// あせディエフェクト
		StateGuageControl StateGuageController = null;	// ステートゲージコントローラクラス

		/// <summary>
		/// Read and written only through LastAtkAttribute; nothing else in this class touches it.
		/// </summary>
		uint _LastAtkAttribute = 0;					// 最後に受けた攻撃の属性

		/// <summary>
		/// Set by the first InitActorParam call, so later rounds take the HP-recovery branch
		/// instead of reloading stats.
		/// </summary>
		bool IsInit = false;						// 初期化したか（コンパネからではなく実行時に決定されるパラメータは、初回時のみ初期化を行う）
		bool IsForcePause = false;					// 強制的に相手の動きを止める。Scene内から操作される。

		/// <summary>
		/// Holds the Animator speed saved by ForceAnimePause(true) so ForceAnimePause(false) can
		/// put it back.
		/// </summary>
		float _animSpeedBackUp = 0f;				// アニメーションスピードの一時記憶用

		//==================================================
		// StateMachine
		//==================================================
		// 状態クラスへのリンク.
		public StateACTION_Base stateACTION = null;
		// 動作中の状態.
		private FiniteStateMachine<EnemyControl, States> FSM = null;
		// 各状態クラスの初期化
		public StateIDLE			stateIDLE		= new StateIDLE();
		/// <summary>
		/// These instances exist from construction, but they only become active states once Start
		/// registers them.
		/// </summary>
		public StateINIT			stateINIT		= new StateINIT();
		public StateOPENING			stateOPENING	= new StateOPENING();
		public StateNEUTRAL			stateNEUTRAL	= new StateNEUTRAL();
		public StateSTUN			stateSTUN		= new StateSTUN();
		public StateDAMAGE			stateDAMAGE		= new StateDAMAGE();
		public StateDOWN			stateDOWN		= new StateDOWN();
		public StateKO				stateKO			= new StateKO();
		public StateWIN				stateWIN		= new StateWIN();
		public StateSTOP			stateSTOP		= new StateSTOP();
		public StateGLOBAL			stateGLOBAL		= new StateGLOBAL();

		// state getter
		public States CurrentStateID{
			// FSM is null until Start runs, so reading either getter earlier throws a
			// NullReferenceException.
			get{
				return FSM.GetCurrentState().StateID;
			}
		}
		public States PreviousStateID{
			get{
				// StateNEUTRAL and StateSTUN compare this against DOWN, OPENING and DAMAGE to
				// decide which line to post.
				return FSM.GetPreviousState().StateID;
			}
		}

		//==================================================
		// Public関数
		//==================================================

		//-----------------
		// 初期化
		//-----------------

		// 初期化
		public override void Awake()
		{
			// Objects are found by fixed scene names; if one is missing, Find returns null and the
			// chained call throws here.
			CharaAnim = GameObject.Find("Enemy_BasePoint").GetComponent<Animator>();
			CharaObj = GameObject.Find("Enemy_BasePoint").transform.Find("Chara").gameObject;
			CharaEffectTopObj = CharaObj.transform.Find("EffectPointTop").gameObject;
			CharaEffectMiddleObj = CharaObj.transform.Find("EffectPointMiddle").gameObject;
			SupporterController = GameObject.Find("EnemySupporter").GetComponent<SupporterControl>();
			// The concrete EnemyCData0x component on this same GameObject supplies stats and
			// dialogue.
			CData = this.GetComponent<EnemyCDataBase>();
			// Created here rather than at declaration, and Start registers it, so Awake has to run
			// first.
			stateACTION = new StateACTION();
			CameraCtl = GameObject.Find("Main Camera").GetComponent<CameraControl>();

			// 基本クラスのAwake()
			base.Awake();
		}

		// 開始
		public override void Start()
		{
			rival = GameObject.Find("GameController").GetComponent<BoxBattleScene>().GetPlayerController();
			StateGuageController = GameObject.Find("EnemyGuagePanel").GetComponent<StateGuageControl>();

			// Resources.Load gives null for a missing prefab; each Display* method checks for that
			// before spawning.
			ExclamationEffect = (GameObject)Resources.Load("Prefabs/BoxGame/Effect/effect_Exclamation");
			GuardEffect = (GameObject)Resources.Load("Prefabs/BoxGame/Effect/effect_Guard");
			KezuriEffect = (GameObject)Resources.Load("Prefabs/BoxGame/Effect/effect_Kezuri");
			SPLaunchEffect = (GameObject)Resources.Load("Prefabs/BoxGame/Effect/effect_SPlaunch");

			//BGM_Player取得
			if(_BSM == null) {
				getBSM();
			}

			//==================================================
			// FSM
			//==================================================
			FSM = new FiniteStateMachine<EnemyControl, States>(this);
			// 各ステートを登録
			FSM.RegisterState(stateIDLE);
			// Each state is registered before the first ChangeState, because later
			// ChangeState(States) calls switch by ID and need the matching state here.
			FSM.RegisterState(stateINIT);
			FSM.RegisterState(stateOPENING);
			FSM.RegisterState(stateNEUTRAL);
			FSM.RegisterState(stateACTION);
			FSM.RegisterState(stateSTUN);
			FSM.RegisterState(stateDAMAGE);
			FSM.RegisterState(stateDOWN);
			FSM.RegisterState(stateKO);
			FSM.RegisterState(stateWIN);
			FSM.RegisterState(stateSTOP);
			FSM.RegisterState(stateGLOBAL);
			// 開始状態を設定
			FSM.ChangeState(stateIDLE);
			// グローバル状態を設定
			FSM.ChangeGlobalState(stateGLOBAL);

			//==================================================
			// GameObjectのスケール調整
			//==================================================
			//初期化
			COURSE_TYPE courseType = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).CurrentCourse;

			//コース別のスケール調整
			float charaScaleDiameter = StageCData.FighterScaleDiameter[courseType];
			// The negative X mirrors the character horizontally; a course diameter of 1.2 gives
			// (-1.2, 1.2, 1).
			Vector3 charaScale = new Vector3 (-charaScaleDiameter, charaScaleDiameter, 1);
			CharaObj.transform.Find("CharaEntity").localScale = charaScale;

			//キャラの影個別スケール
			float enemyTypeScale = StageCData.EnemytypeToShadowScaleDiameter [StageCData.GetCurrentStageData ().EnemyType];
			Vector3 shadowlocalScale = CharaObj.transform.parent.Find("Shadow").localScale;
			// Only the shadow's width is multiplied by the enemy-type factor; its height and depth
			// stay as authored.
			shadowlocalScale .x = shadowlocalScale.x * enemyTypeScale;
			CharaObj.transform.parent.Find("Shadow").localScale = shadowlocalScale;

			//キャラの汗エフェクト個別スケール
			if( StageCData.EnemytypeToSweatType [StageCData.GetCurrentStageData ().EnemyType] != 0){
				// A nonzero sweat type selects the larger sweat anchor; zero uses the normal one.
				SweatEffectRend = CharaObj.transform.Find("EffectPointSweatLarge/effect_Sweat").GetComponent<SpriteRenderer>();
			}else{
				SweatEffectRend = CharaObj.transform.Find("EffectPointSweat/effect_Sweat").GetComponent<SpriteRenderer>();
			}

			// 基本クラスのStart()
			base.Start();
		}

		// 更新
		public override void Update()
		{
			// FSM
			FSM.Update();

			// スタンゲージ制御
			if(stateGLOBAL.GetStunTime() > 0f){
				// The gauge is fed only while stun time is positive; at 0 it keeps its last value
				// until EndStun hides it.
				StateGuageController.SetValue(stateGLOBAL.GetStunTime());
			}
			
			// 基本クラスのUpdate()
			base.Update();
		}

		void OnDestroy() {
		}

		//-----------------
		// 状態系
		//-----------------

		// ステート変更
		public override void ChangeState(int newState)
		{
			// Lets callers that only know the base class pass a plain int, cast to States.
			ChangeState((States)newState);
		}
		public void ChangeState(States newState)
		{
			FSM.ChangeState(newState);
		}

		// メッセージを受け取る
		public override void ReceiveMsg(Messages.Message Msg)
		{
			// Incoming messages go to the machine, which can hand them to the current state's
			// OnMessage (StateOPENING waits there for GameStart).
			FSM.OnMessage(Msg);
		}

		// 管理するパラメータの初期化
		// ※コンパネからではなく実行時に決定されるパラメータは、初回時のみ初期化を行う
		public void InitActorParam()
		{
			// First call: loads all stats from CData, sets MoveSpeed from the current course and
			// makes the enemy invincible until NEUTRAL clears it.
			if(IsInit == false){
				Param.Set(CData.ST_SNSCharacter, CData.ST_HitPoint, CData.ST_AttackPower, CData.ST_DefencePower, CData.ST_GuardPer);

				//速度調整 
				COURSE_TYPE courseType = PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).CurrentCourse;
				Param.MoveSpeed = StageCData.FighterSpeedDiameter[courseType];
				Param.IsMuteki = true;
				
				IsInit = true;
			}else{
				// ラウンド2以降は、HPを少し回復して始める（コンパネに記録してあるHPが上限）
				var randPer =  Random.Range( -0.01f, 0.01f );
				// Later rounds heal 4% to 6% of base HP, truncated: ST_HitPoint 1000 with randPer
				// 0.004 adds (int)(1000 * 0.054) = 54, and the result is capped at ST_HitPoint.
				Param.HitPoint += (int)(CData.ST_HitPoint * (0.05f + randPer));
				if(Param.HitPoint > CData.ST_HitPoint){
					Param.HitPoint = CData.ST_HitPoint;
				}
			}
			
			// 各ラウンド中に内でリセットすべき変数を初期化
			Param.ResetRoundData();
		}

		// Soundを再生
		public void PlaySE(BattleSoundManager.SE_ID seid)
		{
			// The sound manager is looked up lazily, so PlaySE works even if called before Start
			// has fetched it.
			if(_BSM == null) {
				getBSM();
			}
			_BSM.PlaySE(seid);
		}

		// 自分の攻撃属性情報を設定（攻撃側が処理）
		public void AttackToPlayer(ENEMYSKILL_TYPE skilltype)
		{
			// 攻撃力計算
			float power = Param.AttackPoint * SkillData.EnemySkilltypeToAttackPower[skilltype];
			// ランダムプレッシャー加味
			var randDamage =  Random.Range( -0.15f, 0.15f );
			// The ±15% adjustment is truncated before it is added: power 200 with randDamage 0.1
			// gains 20, but power 7 with 0.1 gains (int)0.7 = 0.
			power += (int)(power * randDamage);
			// 攻撃属性設定
			Messages.Message_Attack.Attribute attribute = SkillData.EnemySkilltypeToAttackAttribute[skilltype];

			// メッセージ作成
			Messages.Message_Attack AtkMsg = new Messages.Message_Attack();
			AtkMsg.Type	 = SkillData.EnemySkilltypeToAttackType[skilltype];

			// 攻撃力設定
			AtkMsg.AtkPower = (int) power;

			// その他属性を設定
			AtkMsg.SetAttribute(attribute);

			// メッセージ発行
			Messages.Message msg = new Message(Messages.Message.Actor.Enemy, Messages.Message.Actor.Player, Messages.Message.MessageType.Attack, AtkMsg);
			// The message is addressed from Enemy to Player; the base class does the delivery.
			SendMsg(msg);
		}

		// 守備判定（被攻撃側が処理）
		public bool DiffenceCheck(Messages.Message_Attack msgAtk, HitEffectID _hid, ref int ref_damagepoint)
		{
			// Returns true on a hit and false on a guard or while invincible; the HP actually lost
			// is written to ref_damagepoint (0 when invincible or on a clean guard).
			bool isHit = true;

			// ダメージ計算
			int damagepoint = 0;

			// 攻撃力計算
			int power = msgAtk.AtkPower;

			// 無敵状態なら終了
			if(Param.IsMuteki){
				// While invincible nothing else happens: no result message, effect or sound.
				ref_damagepoint = 0;
				return false;
			}

			// ガード（防御不可属性の攻撃は防げない）
			if(Random.Range(0, 101) < Param.GuardPer && msgAtk.ChkAttribute(Message_Attack.Attribute.IsDefenseImpossible) == false){
				// Random.Range(0, 101) on ints yields 0 to 100, so GuardPer 30 guards on 30 of 101
				// rolls and GuardPer 0 (set by StateSTUN) never guards.
				isHit = false;
			}

			if(isHit) // ヒット
			{
				// 攻撃結果メッセージを送る
				Messages.Message_Attack_Result ResultMsg = new Message_Attack_Result();
				// The Hit result is sent to the player before any damage is worked out.
				ResultMsg.Type = Message_Attack_Result.AtkResultType.Hit;
				
				// メッセージ送信
				Messages.Message msg = new Message(Messages.Message.Actor.Enemy, Messages.Message.Actor.Player, Messages.Message.MessageType.AttackResult, ResultMsg);
				MsgMgr.SendMsg(msg);

				// カウンタの場合は問答無用の大ダメージを所定の攻撃力に上書き
				if(Param.IsCounterOK){
					// A counter replaces the attack power with 9999 before defence is subtracted
					// and also shakes the camera.
					power = 9999;
					CameraCtl.Shake(CameraControl.SHAKE_TYPE.Hi);
				}

				// 攻撃力 - 防御力でダメージ計算
				damagepoint = power - Param.DefencePoint;
				// Damage is at least 1: power 40 against defence 50 gives -10, which becomes 1.
				if(damagepoint <= 0){
					damagepoint = 1;
				}

				// ダメージを与える
				Param.HitPoint -= damagepoint;
				// HP is clamped at 0, which makes HealthCheck return false.
				if(Param.HitPoint < 0) {
					Param.HitPoint = 0;
				}

				// ヒットEFF表示
				DisplayHitEffect(damagepoint, _hid);

				// ヒットSE再生
				switch(_hid) {
					// HitExHi shares the HitHi sound, and any other ID falls back to the mid hit
					// sound.
					case HitEffectID.HitHi:
					case HitEffectID.HitExHi:
						PlaySE(BattleSoundManager.SE_ID.HitHi);
						break;
					case HitEffectID.HitMid:
						PlaySE(BattleSoundManager.SE_ID.HitMid);
						break;
					case HitEffectID.HitLow:
						PlaySE(BattleSoundManager.SE_ID.HitLow);
						break;
					default:
						PlaySE(BattleSoundManager.SE_ID.HitMid);
						break;
				}

			}else{ // ガード
				// 攻撃結果メッセージを送る
				Messages.Message_Attack_Result ResultMsg = new Message_Attack_Result();
				ResultMsg.Type = Message_Attack_Result.AtkResultType.Guard;
				
				// メッセージ送信
				Messages.Message msg = new Message(Messages.Message.Actor.Enemy, Messages.Message.Actor.Player, Messages.Message.MessageType.AttackResult, ResultMsg);
				MsgMgr.SendMsg(msg);

				// 削りガード属性が非0の場合は少数ダメージを入れる
				if(msgAtk.ChkAttribute(Message_Attack.Attribute.IsKezuri)){
					// 攻撃力 - 防御力でダメージ計算
					damagepoint = power - Param.DefencePoint;
					// Chip damage is (power - defence) floored at 1, then integer-divided by 10
					// and floored at 1 again: power 150 with defence 50 gives 100, then 10; power
					// 55 gives 5, then 0, then 1.
					if(damagepoint <= 0){
						damagepoint = 1;
					}

					//削りガードのダメージ計算
					damagepoint /= 10;
					if(damagepoint <= 0){
						damagepoint = 1;
					}

					// ダメージを与える
					Param.HitPoint -= damagepoint;
					// Chip damage can never finish the enemy: HP that would reach 0 or below is
					// left at 1.
					if(Param.HitPoint <= 0) {
						Param.HitPoint = 1;
					}
					DisplayKezuriEffect();
				}else{
					// A guard without the chip attribute costs no HP.
					damagepoint = 0;
					DisplayGuardEffect();
				}

				// ガードSE再生
				PlaySE(BattleSoundManager.SE_ID.Guard);
			}

			// Written on both the hit and guard paths, so the caller always receives the final
			// damage value.
			ref_damagepoint = damagepoint;

			// 攻撃結果
			return isHit;
		}

		// 自分の状態情報を相手に送る
		public void SendStateToPlayer(Message_State.StateType stateType)
		{
			// メッセージ作成
			Messages.Message_State StateMsg = new Messages.Message_State();
			StateMsg.Type	 = stateType;

			// メッセージ発行
			Messages.Message msg = new Message(Messages.Message.Actor.Enemy, Messages.Message.Actor.Player, Messages.Message.MessageType.State, StateMsg);
			SendMsg(msg);
		}

		// 自分の状態情報をシーンに送る
		public void SendStateToScene(Message_State.StateType stateType)
		{
			// メッセージ作成
			Messages.Message_State StateMsg = new Messages.Message_State();
			// Used to report InitEnd, OpeningEnd and StartSP to the scene.
			StateMsg.Type	 = stateType;

			// メッセージ発行
			Messages.Message msg = new Message(Messages.Message.Actor.Enemy, Messages.Message.Actor.Scene, Messages.Message.MessageType.State, StateMsg);
			SendMsg(msg);
		}

		//-----------------
		// 表示系
		//-----------------

		// ヒットエフェクト表示
		public void DisplayHitEffect(int damage, HitEffectID hitid)
		{
			// エフェクト表示
			if(HitEffect[(int) hitid] != null){
				// Spawned at a random point within 1.5 units of the middle effect anchor; the
				// prefab needs a child named Num with a TextMesh, which shows the damage.
				float Range = 1.5f;
				GameObject obj = (GameObject) Instantiate(HitEffect[(int)hitid], CharaEffectMiddleObj.transform.position + Random.insideUnitSphere * Range, CharaEffectMiddleObj.transform.rotation);
				obj.transform.Find("Num").GetComponent<TextMesh>().text = "" + damage;
			}
		}

		// びっくりマーク表示
		public void DisplayExclamationEffect()
		{
			// エフェクト表示
			if(ExclamationEffect != null){
				Instantiate(ExclamationEffect, CharaEffectTopObj.transform.position, CharaEffectTopObj.transform.rotation);
			}
		}

		// ガードマーク表示
		public void DisplayGuardEffect()
		{
			// エフェクト表示
			if(GuardEffect != null){
				float Range = 1.5f;
				Instantiate(GuardEffect, CharaEffectMiddleObj.transform.position + Random.insideUnitSphere * Range, CharaEffectMiddleObj.transform.rotation);
			}
		}

		// 削りマーク表示
		public void DisplayKezuriEffect()
		{
			// エフェクト表示
			if(KezuriEffect != null){
				float Range = 1.5f;
				Instantiate(KezuriEffect, CharaEffectMiddleObj.transform.position + Random.insideUnitSphere * Range, CharaEffectMiddleObj.transform.rotation);
			}
		}

		// 必殺技発動マーク表示
		public void DisplaySPLaunchEffect(bool UseSE = true)
		{
			// SE再生
			if(UseSE){
				// Passing false skips the flash sound, but the effect and the StartSP message to
				// the scene still go out.
				PlaySE(BattleSoundManager.SE_ID.SPFlash);
			}

			// EFF再生
			if(SPLaunchEffect != null){
				// Range 0 places the effect exactly on the middle anchor, unlike the scattered
				// hit, guard and chip effects.
				float Range = 0f;
				Instantiate(SPLaunchEffect, CharaEffectMiddleObj.transform.position + Random.insideUnitSphere * Range, CharaEffectMiddleObj.transform.rotation);
			}

			// スタートしたメッセージを送る
			SendStateToScene(Message_State.StateType.StartSP);
		}

		// 汗エフェクト表示
		public void DisplaySweatEffect(bool display)
		{
			// エフェクト再生
			if(SweatEffectRend != null){
				// The renderer is chosen in Start, so calls made before Start do nothing.
				SweatEffectRend.enabled = display;
			}
		}

		// HP判定
		public int	GetStandUpHP()
		{
			// Stand-up HP is 90%, 80% or 70% of base HP for the first, second or third down and
			// 60% otherwise (including 0), shifted by up to ±5%; ST_HitPoint 1000, second down,
			// randPer -0.02 gives (int)(1000 * 0.78) = 780.
			int hp = 1;

			// 最大HPから起き上がりHPを抽出
			float percent;
			var randPer =  Random.Range( -0.05f, 0.05f );
			switch(Param.TotalDownCount){
			case 1:percent = 0.9f;break;
			case 2:percent = 0.8f;break;
			case 3:percent = 0.7f;break;
			default:percent = 0.6f;break;
			}
			hp = (int)(CData.ST_HitPoint * (percent + randPer));
			return hp;
		}
		
		// StateGuage呼び出し
		public void StartStun(float _StunTime){
			// Shows a red increasing STUN gauge; Update then feeds it the remaining stun time each
			// frame.
			StateGuageController.Display(StateGuageControl.Type.Increase, "STUN",  _StunTime, new Color32(214, 42, 60, 255));
		}
		public void EndStun(){
			StateGuageController.UnDisplay();
		}

		// HPが残っているかどうか
		public bool HealthCheck(){
			// Zero or negative HP counts as having no health left.
			if(Param.HitPoint <= 0){
				return false;
			}else{
				return true;
			}
		}

		// スタン状態かどうか
		public bool	StunCheck(){
			// The DAMAGE state also counts as stunned here.
			if(CurrentStateID == States.STUN || CurrentStateID == States.DAMAGE ){
				return true;
			}else{
				return false;
			}
		}

		// ダメージ派生で追撃できるチャンスがあるかどうか
		public bool IsLastHitChance()
		{
			// True once the remaining stun time drops below the shared WT_DamageLastHitTime limit.
			if(stateGLOBAL.GetStunTime() < EnemyCDataBase.WT_DamageLastHitTime){
				return true;
			}else{
				return false;
			}
		}

		// 応援キャラ画像変更
		public void	ChangeSuppoterPicture(SupporterControl.SUPPORTER_PICID picid, bool holdPicture = false)
		{
			if(SupporterController == null){
				return;
			}else{
				SupporterController.ChangePicture(picid, holdPicture);
			}
		}

		// 強制アニメポーズ
		// Sceneから操作される
		public void ForceAnimePause(bool sw)
		{
			// 強制ポーズ中にポーズを指示された
			if(sw == true && IsForcePause == true){
				// Repeated pause or resume calls return early, so a second pause cannot overwrite
				// the saved speed with 0.
				return;
			}

			// 強制ポーズ解除中にポーズ解除を指示された
			if(sw == false && IsForcePause == false){
				return;
			}

			if(sw == true){
				_animSpeedBackUp = CharaAnim.speed;
				CharaAnim.speed = 0f;
				IsForcePause = true;
			}else{
				CharaAnim.speed = _animSpeedBackUp;
				_animSpeedBackUp = 0f;
				IsForcePause = false;
			}
		}

		//==================================================
		// Getter / Setter
		//==================================================

		public uint LastAtkAttribute {
			get { 
				return _LastAtkAttribute; 
			}
			set { 
				_LastAtkAttribute = value; 
			}
		}

		private void getBSM() {
			_BSM = GameObject.Find("GameController").GetComponent<BattleSoundManager>();
		}
	}
}
