/*
 * Sets the dialogue fields of EnemyCDataBase for this enemy on Awake. EnemyControl's states pick
 * these strings through CData and pass them to LinePostTxt for state entries and neutral
 * sub-states.
 */
using UnityEngine;

namespace Actor.Enemy {
	// デモ敵キャラクター・カニエ
	public class EnemyCData07 : EnemyCDataBase {
		// ボックス男役
		private void Awake() {
			Txt_OpeningEnter = string.Empty;			// 召喚開始時
			Txt_NeutralFromDown = "ニェ カニエーツ…";		// ダウン後の中立ステートに変わった際
			Txt_NeutralNormal_1_FromOpening = "バリバー…";// 立上り後の待機セリフ
			Txt_NeutralNormal_1 = string.Empty;			// 通常状態1
			Txt_NeutralNormal_2 = "ブィール グニェーフ…";			// 通常状態（HP一定以下になったら変化）
			Txt_NeutralRivalStun = "スト ニェ ターク…？";	// 対戦相手がスタン状態の際
			Txt_NeutralNormal_1_Aori = string.Empty;	// 中立1から演出が起きた時
			Txt_NeutralNormal_2_Aori = string.Empty;	// 中立2から演出が起きた時
			Txt_NeutralRivalStunAori = string.Empty;	// 中立スタンから演出が起きた時
			// No Txt_ActionAction_*_Pre field is assigned in this class, so every pre-action line
			// keeps its base-class value.
			Txt_StunEnter = "ニェパドヴィージヌィ…";	// スタン状態開始時
			Txt_DamageEnter = string.Empty;				// 攻撃されてダメージ状態に変わった際
			Txt_DamageEnterLast = string.Empty;			// ダメージ状態に派生した際に攻撃される猶予時間を越してしまった場合
			Txt_DownEnter = "カニエースナ…";				// ダウンした時
			Txt_KOEnter = "トヴォィ ザヴェヴァチ…";		// 相手を倒した時
			Txt_WinEnter = "ハラショー…";			// 自方がKOされて決着がついた時
			Txt_GlobalDoGuard = string.Empty;			// グローバル状態になったときにガードできるものがあるとき
		}
	}
}
