/*
 * Shows the battle's status readout every frame: player and enemy hit points, player stamina and
 * special gauge, down counts per round, round number and remaining time. Start looks up text,
 * animator and blink components by scene path and stores them in three arrays indexed by TEXTMESH.
 * It also takes the player and enemy controllers from the BoxBattleScene on the same object.
 * Update reads the controllers' parameters and the scene's round data, formats strings and passes
 * them to updateText. updateText writes only changed text, then replays the change animation or
 * decides again whether the HP, stamina and SP readouts blink.
 */
using UnityEngine;
using UnityEngine.UI;
using Data;
using Draw;


namespace BoxGame
{
	public class StatusDisplayManager : MonoBehaviour
	{
		private Actor.Player.PlayerControl PlayerController;
		private Actor.ActorControlBase EnemyController;


		/// <summary>
		/// Each value except NONE and NUM is an index into typo_array, anim_array and
		/// blinktypo_array, and NUM is the count that sizes them, so a new entry must go before
		/// NUM.
		/// </summary>
		enum TEXTMESH
		{
			NONE = -1,
			PLAYER_NAME = 0,
			PLAYER_HP_TEXT,
			PLAYER_HP_POINT,
			PLAYER_STAMINA_TEXT,
			PLAYER_STAMINA_POINT,
			PLAYER_SP_TEXT,
			PLAYER_SP_POINT,
			PLAYER_DOWN_COUNT,
			PLAYER_EFFECT,
			ENEMY_NAME,
			ENEMY_HP_TEXT,
			ENEMY_HP_POINT,
			ENEMY_DOWN_COUNT,
			ROUND_NUM,
			TIME_COUNT,
			NUM,
		};

		/// <summary>
		/// Only the slots Start assigns are filled and the rest stay null, so a slot must be set
		/// there before Update or updateText touches it.
		/// </summary>
		private TypogenicText[] typo_array = new TypogenicText[(int)TEXTMESH.NUM];
		/// <summary>
		/// Only the HP numbers and down counts get animators, and these cover the slots Update asks
		/// updateText to animate.
		/// </summary>
		private Animator[] anim_array = new Animator[(int)TEXTMESH.NUM];
		private BlinkTypo[] blinktypo_array = new BlinkTypo[(int)TEXTMESH.NUM];

		private BoxBattleScene Scene;

		// Use this for initialization
		void Start ()
		{
			// The HP and down-count numbers sit under a parent object, and that parent carries the
			// Animator looked up below.
			typo_array[(int)TEXTMESH.PLAYER_HP_POINT] = GameObject.Find("StatusDisplay/Typo1b-HPNum/Typo1-HPNum").GetComponent<TypogenicText>();
			typo_array[(int)TEXTMESH.ENEMY_HP_POINT] = GameObject.Find("StatusDisplay/Typo2b-HPNum/Typo2-HPNum").GetComponent<TypogenicText>();
			typo_array[(int)TEXTMESH.PLAYER_STAMINA_POINT] = GameObject.Find("StatusDisplay/Typo1-PowNum").GetComponent<TypogenicText>();
			typo_array[(int)TEXTMESH.PLAYER_SP_TEXT] = GameObject.Find("StatusDisplay/Typo1-SP").GetComponent<TypogenicText>();
			typo_array[(int)TEXTMESH.PLAYER_SP_POINT] = GameObject.Find("StatusDisplay/Typo1-SPNum").GetComponent<TypogenicText>();
			typo_array[(int)TEXTMESH.PLAYER_EFFECT] = GameObject.Find("StatusDisplay/Typo1-Effect").GetComponent<TypogenicText>();
			typo_array[(int)TEXTMESH.ROUND_NUM] = GameObject.Find("StatusDisplay/Typo3-RoundNum").GetComponent<TypogenicText>();
			typo_array[(int)TEXTMESH.TIME_COUNT] = GameObject.Find("StatusDisplay/Typo3-TimeNum").GetComponent<TypogenicText>();

			typo_array[(int)TEXTMESH.PLAYER_DOWN_COUNT] = GameObject.Find("StatusDisplay/Typo1b-DownCount/Typo1-DownCount").GetComponent<TypogenicText>();
			typo_array[(int)TEXTMESH.ENEMY_DOWN_COUNT] = GameObject.Find("StatusDisplay/Typo2b-DownCount/Typo2-DownCount").GetComponent<TypogenicText>();

			anim_array[(int)TEXTMESH.PLAYER_HP_POINT]			=	GameObject.Find("StatusDisplay/Typo1b-HPNum").GetComponent<Animator>();
			anim_array[(int)TEXTMESH.ENEMY_HP_POINT]			=	GameObject.Find("StatusDisplay/Typo2b-HPNum").GetComponent<Animator>();
			anim_array[(int)TEXTMESH.PLAYER_DOWN_COUNT]		=	GameObject.Find("StatusDisplay/Typo1b-DownCount").GetComponent<Animator>();
			anim_array[(int)TEXTMESH.ENEMY_DOWN_COUNT]			=	GameObject.Find("StatusDisplay/Typo2b-DownCount").GetComponent<Animator>();
			
			blinktypo_array[(int)TEXTMESH.PLAYER_HP_TEXT]		=	GameObject.Find ("StatusDisplay/Typo1-HP").GetComponent<BlinkTypo>();
			blinktypo_array[(int)TEXTMESH.PLAYER_HP_POINT]		=	GameObject.Find ("StatusDisplay/Typo1b-HPNum/Typo1-HPNum").GetComponent<BlinkTypo>();
			blinktypo_array[(int)TEXTMESH.PLAYER_STAMINA_TEXT]	=	GameObject.Find ("StatusDisplay/Typo1-Pow").GetComponent<BlinkTypo>();
			blinktypo_array[(int)TEXTMESH.PLAYER_STAMINA_POINT]	=	GameObject.Find ("StatusDisplay/Typo1-PowNum").GetComponent<BlinkTypo>();
			blinktypo_array[(int)TEXTMESH.PLAYER_SP_TEXT]		=	GameObject.Find ("StatusDisplay/Typo1-SP").GetComponent<BlinkTypo>();
			blinktypo_array[(int)TEXTMESH.PLAYER_SP_POINT]		=	GameObject.Find ("StatusDisplay/Typo1-SPNum").GetComponent<BlinkTypo>();
			
			// The controllers are read once here, so Update relies on the BoxBattleScene on this
			// same object having them ready by this Start.
			this.Scene = this.GetComponent<BoxBattleScene> ();
			this.PlayerController = this.Scene.GetPlayerController();
			this.EnemyController = this.Scene.GetEnemyController();

			SKILL_TYPE skillType = PlayerDataManager.GetDataInstance (PLAYER_CHARACTER.NONE).EquippedSpecialAttack;
			// With no special attack equipped, the SP label and number are blanked here, and
			// Update then skips the SP number, so both stay blank.
			if (skillType == SKILL_TYPE.NONE) {
				typo_array [(int)TEXTMESH.PLAYER_SP_TEXT].Text = string.Empty;
				typo_array [(int)TEXTMESH.PLAYER_SP_POINT].Text = string.Empty;
			}
			// ブーストパラメータが現在発動中でない場合は
			// エフェクト名を表示しない
			if (PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).CheckBoostParam() == false)
			{
				typo_array[(int)TEXTMESH.PLAYER_EFFECT].Text = string.Empty;
			}
		}
		
		// Update is called once per frame
		void Update ()
		{
			string text = string.Empty;
			// Appending the number to the empty string turns it into the text that updateText
			// compares.
			text = string.Empty + PlayerController.Param.HitPoint;
			updateText (TEXTMESH.PLAYER_HP_POINT, text, true);
			text = string.Empty + EnemyController.Param.HitPoint;
			updateText (TEXTMESH.ENEMY_HP_POINT, text, true);
			text = string.Empty + PlayerController.Param.Stamina;
			updateText (TEXTMESH.PLAYER_STAMINA_POINT, text, false);

			SKILL_TYPE skillType = PlayerDataManager.GetDataInstance (PLAYER_CHARACTER.NONE).EquippedSpecialAttack;

			if (skillType != SKILL_TYPE.NONE) {
					text = string.Empty + PlayerController.Param.SPGuage;
					updateText (TEXTMESH.PLAYER_SP_POINT, text, false);
			}

			// Three dots show for zero downs or any value outside 1 to 3. Each down removes one
			// dot from the right, so 2 downs leaves ".  " and 3 leaves nothing.
			switch (PlayerController.Param.DownCountOnRound) {
			case 1: text = ".. ";break;
			case 2: text = ".  ";break;
			case 3: text = string.Empty;break;
				default: text = "...";break;
			}
			updateText(TEXTMESH.PLAYER_DOWN_COUNT, text, true);

			// The enemy's dots drop from the left, mirroring the player's, and the text stays
			// three characters wide at 3 downs. No change animation is requested for it.
			switch (EnemyController.Param.DownCountOnRound) {
			case 1: text = " ..";break;
			case 2: text = "  .";break;
			case 3: text = "   ";break;
			default: text = "...";break;
			}
			updateText(TEXTMESH.ENEMY_DOWN_COUNT, text, false);

			if (Scene.roundData != null) {
				// ラウンド数表示
				text = string.Empty + Scene.roundData.RoundNum;
				updateText (TEXTMESH.ROUND_NUM, text, false);

				// 制限時間表示
				System.TimeSpan time = System.TimeSpan.FromSeconds (Scene.roundData.RemainingTime);
				// For example, 75.4 seconds gives 1 minute and 15 seconds and shows "1:15". Only
				// the minutes and seconds components of the span are used.
				text = string.Format ("{0:D1}:{1:D2}", time.Minutes, time.Seconds);
				updateText (TEXTMESH.TIME_COUNT, text, false);
			}
		}


		// テキストに文字列を設定する
		void setText(TEXTMESH tmesh, string text)
		{
			typo_array[(int)tmesh].Text = text;
		}

		// テキストに設定されている文字列を返す
		string getText(TEXTMESH tmesh)
		{
			// Returns a copy of the current text, which updateText compares with the new string.
			return (string.Copy(typo_array[(int)tmesh].Text));
		}

		// テキストを更新する
		void updateText(TEXTMESH tmesh, string text, bool DoAnimation = false) {
			// Unchanged text is skipped, so the animation and blink decisions below run only on
			// the frame a value changes, not every frame.
			string prevText;
			prevText = getText (tmesh);

			// 前回の文字列と今回の文字列が違う場合のみに変更を行う
			if (!prevText.Equals(text))
			{
				setText(tmesh, text);
					if (DoAnimation) {
							anim_array [(int)tmesh].Play ("TypoChange");
					}
				// The SP readouts blink while the player's special attack is ready. This check
				// runs again only when the SP number changes.
				if(tmesh == TEXTMESH.PLAYER_SP_TEXT || tmesh == TEXTMESH.PLAYER_SP_POINT) {
						if (PlayerController.CheckSPAttackIsReady() == true) {
								blinktypo_array [(int)TEXTMESH.PLAYER_SP_POINT].StartBlink (0.5f, true);
								blinktypo_array [(int)TEXTMESH.PLAYER_SP_TEXT].StartBlink (0.5f, true);
						} else {
								blinktypo_array [(int)TEXTMESH.PLAYER_SP_POINT].StopBlink ();
								blinktypo_array [(int)TEXTMESH.PLAYER_SP_TEXT].StopBlink ();
						}
				}
				if(tmesh == TEXTMESH.PLAYER_STAMINA_TEXT || tmesh == TEXTMESH.PLAYER_STAMINA_POINT)
				{
						// Blinking starts when the displayed stamina is zero. The check reads back
						// the text just set, so that text must be a plain integer.
						if (int.Parse (getText (TEXTMESH.PLAYER_STAMINA_POINT)) == 0) {
								blinktypo_array [(int)TEXTMESH.PLAYER_STAMINA_POINT].StartBlink (0.5f, true);
								blinktypo_array [(int)TEXTMESH.PLAYER_STAMINA_TEXT].StartBlink (0.5f, true);
						} else {
								blinktypo_array [(int)TEXTMESH.PLAYER_STAMINA_POINT].StopBlink ();
								blinktypo_array [(int)TEXTMESH.PLAYER_STAMINA_TEXT].StopBlink ();
						}
				}
				if(tmesh == TEXTMESH.PLAYER_HP_TEXT || tmesh == TEXTMESH.PLAYER_HP_POINT)
				{
						// HP blinks while the player controller reports HP running out, and this
						// is checked again only when the HP number changes.
						if (PlayerController.CheckHPIsRunningOut () == true) {
								blinktypo_array [(int)TEXTMESH.PLAYER_HP_TEXT].StartBlink (0.5f, true);
								blinktypo_array [(int)TEXTMESH.PLAYER_HP_POINT].StartBlink (0.5f, true);
						} else {
								blinktypo_array [(int)TEXTMESH.PLAYER_HP_TEXT].StopBlink ();
								blinktypo_array [(int)TEXTMESH.PLAYER_HP_POINT].StopBlink ();
						}
				}
			}
		}
	}
}
