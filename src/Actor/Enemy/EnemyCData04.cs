/*
 * Sets this enemy's dialogue when Unity wakes the component: each inherited Txt_ field gets a line
 * of text or string.Empty. EnemyControl fetches the component with GetComponent<EnemyCDataBase>(),
 * and its states pass these fields to LinePostTxt on state entry, sub-state switches and
 * pre-action moments.
 */
using UnityEngine;

namespace Actor.Enemy {
	// デモ敵キャラクター・チビネコ
	public class EnemyCData04 : EnemyCDataBase {
		// ボタン役
		private void Awake() {
			Txt_OpeningEnter = string.Empty;			// 召喚開始時
			Txt_NeutralFromDown = "ムカつきが止まんねーよ…";		// ダウン後の中立ステートに変わった際
			Txt_NeutralNormal_1_FromOpening = "ネコパンの時間だコラァ！";// 立上り後の待機セリフ
			Txt_NeutralNormal_1 = string.Empty;			// 通常状態1
			Txt_NeutralNormal_2 = "久しぶりに…キレちまった…";			// 通常状態（HP一定以下になったら変化）
			Txt_NeutralRivalStun = "待ってたぜぇ！";		// 対戦相手がスタン状態の際
			Txt_NeutralNormal_1_Aori = string.Empty;	// 中立1から演出が起きた時
			Txt_NeutralNormal_2_Aori = string.Empty;	// 中立2から演出が起きた時
			Txt_NeutralRivalStunAori = string.Empty;	// 中立スタンから演出が起きた時
			// Only actions 09 to 11 get pre-action lines here; every other Txt_ActionAction_*_Pre
			// field keeps whatever value EnemyCDataBase gives it.
			Txt_ActionAction_09_Pre = "んだらぁぁ！！";
			Txt_ActionAction_10_Pre = "やってやんぞコラあっ！！";
			Txt_ActionAction_11_Pre = "疼きやがる…";
			Txt_StunEnter = "！？";						// スタン状態開始時
			Txt_DamageEnter = string.Empty;				// 攻撃されてダメージ状態に変わった際
			Txt_DamageEnterLast = string.Empty;			// ダメージ状態に派生した際に攻撃される猶予時間を越してしまった場合
			Txt_DownEnter = "死られる！？";				// ダウンした時
			Txt_KOEnter = "ヤベェよォ…";					// 相手を倒した時
			Txt_WinEnter = "どーしちゃったぁ！？";				// 自方がKOされて決着がついた時
			Txt_GlobalDoGuard = string.Empty;			// グローバル状態になったときにガードできるものがあるとき
		}
	}
}
