/*
 * Assigns this enemy's dialogue to the inherited Txt_ fields on Awake. The state classes read them
 * through EnemyControl.CData when entering a state or neutral sub-state, or before an action.
 * Fields given string.Empty mark situations where this enemy has no line.
 */
using UnityEngine;

namespace Actor.Enemy {
	// デモ敵キャラクター・ダクやん
	public class EnemyCData06 : EnemyCDataBase {
		private void Awake() {
			Txt_OpeningEnter = string.Empty;			// 召喚開始時
			Txt_NeutralFromDown = "やるな…";		// ダウン後の中立ステートに変わった際
			Txt_NeutralNormal_1_FromOpening = "来るかい…？";// 立上り後の待機セリフ
			Txt_NeutralNormal_1 = string.Empty;			// 通常状態1
			Txt_NeutralNormal_2 = "そろそろか…";			// 通常状態（HP一定以下になったら変化）
			Txt_NeutralRivalStun = "どうしたァ…？";			// 対戦相手がスタン状態の際
			Txt_NeutralNormal_1_Aori = string.Empty;	// 中立1から演出が起きた時
			Txt_NeutralNormal_2_Aori = string.Empty;	// 中立2から演出が起きた時
			Txt_NeutralRivalStunAori = string.Empty;	// 中立スタンから演出が起きた時
			// Pre-action lines are set for actions 15, 16 and 17 only.
			Txt_ActionAction_15_Pre = "ダブルだ！";
			Txt_ActionAction_16_Pre = "滅びなァ！";
			Txt_ActionAction_17_Pre = "そろそろ楽にしてやらァ…！";
			Txt_StunEnter = "クッ…";						// スタン状態開始時
			Txt_DamageEnter = string.Empty;				// 攻撃されてダメージ状態に変わった際
			Txt_DamageEnterLast = string.Empty;			// ダメージ状態に派生した際に攻撃される猶予時間を越してしまった場合
			Txt_DownEnter = "なん…だと…";				// ダウンした時
			Txt_KOEnter = "まさか…な…";					// 相手を倒した時
			Txt_WinEnter = "出直して来なァ！";				// 自方がKOされて決着がついた時
			Txt_GlobalDoGuard = string.Empty;			// グローバル状態になったときにガードできるものがあるとき
		}
	}
}
