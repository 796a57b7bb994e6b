/*
 * Fills in this enemy's dialogue on Awake by assigning the inherited Txt_ fields. EnemyControl
 * reads them through its CData reference. Its states hand them to LinePostTxt when entering states
 * or switching neutral sub-states, with string.Empty where this enemy has no line.
 */
using UnityEngine;

namespace Actor.Enemy {
	// デモ敵キャラクター・隆のガツ
	public class EnemyCData05 : EnemyCDataBase {
		/// <summary>
		/// Unlike the other data files here, this enemy also sets a taunt for the rival-stun
		/// neutral sub-state.
		/// </summary>
		private void Awake() {
			Txt_OpeningEnter = string.Empty;			// 召喚開始時
			Txt_NeutralFromDown = "俺は…できっから！";		// ダウン後の中立ステートに変わった際
			Txt_NeutralNormal_1_FromOpening = "ぶっころしてやるよ俺が！";//立上り後の待機セリフ
			Txt_NeutralNormal_1 = string.Empty;			// 通常状態1
			Txt_NeutralNormal_2 = "ハアアアア！震えてきた！！";			// 通常状態（HP一定以下になったら変化）
			Txt_NeutralRivalStun = "逃げてるだけじゃねえか！";			// 対戦相手がスタン状態の際
			Txt_NeutralNormal_1_Aori = string.Empty;	// 中立1から演出が起きた時
			Txt_NeutralNormal_2_Aori = string.Empty;	// 中立2から演出が起きた時
			Txt_NeutralRivalStunAori = "ホッヒヒ！";	// 中立スタンから演出が起きた時
			// Pre-action lines are set only for actions 12 and 13.
			Txt_ActionAction_12_Pre = "ああああ…ブチ殺したい…";
			Txt_ActionAction_13_Pre = "これで最後にしてやる…！";
			Txt_StunEnter = "外した！？";						// スタン状態開始時
			Txt_DamageEnter = string.Empty;				// 攻撃されてダメージ状態に変わった際
			Txt_DamageEnterLast = string.Empty;			// ダメージ状態に派生した際に攻撃される猶予時間を越してしまった場合
			Txt_DownEnter = "おいマジか…";				// ダウンした時
			Txt_KOEnter = "死んで来ます！";					// 相手を倒した時
			Txt_WinEnter = "はい弱過ぎ！はい弱い！";				// 自方がKOされて決着がついた時
			Txt_GlobalDoGuard = string.Empty;			// グローバル状態になったときにガードできるものがあるとき
		}
	}
}
