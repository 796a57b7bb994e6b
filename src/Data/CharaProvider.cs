/*
 * Gives each entry slot a display name and a face icon index as athletes are entered, and answers
 * lookups by slot. Reset clears every slot and refills the pool of mob faces, so it must run
 * before a new round of Provide calls. Provide gives the player a fixed name, gives bosses a
 * BOSS_NAME entry chosen by their offset from eAthlete.Agono, and gives mobs a lettered name plus
 * a face drawn from the pool without repeats. Mob letters and faces depend on how many mobs have
 * been provided since the last Reset.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
	public class CharaProvider
	{
		#region CONST
		// スタッフの名前
		public const string PLAYER_F_NAME		= "THE CAT";										// プレイヤーの姓の名前
		public const string PLAYER_S_NAME		= "なの";											// プレイヤーの名の名前
		public const string REFEREE_NAME		= "レフェリー";										// レフェリーの名前
		public const string JUDGE_NAME			= "ジャッジ";										// ジャッジの名前
		public const string PLAYER_NAME			= "プレイヤー";										// プレイヤーの名前
		public const string UNKNOWN_NAME		= "???";											// 不明な名前
		
		// 予選会場の名前
		public const string CHAIRMAN_NAME		= "レフェリー";										// 予選会場のレフェリーの名前
		public const string MERCHANT_NAME		= "ヤマダカメラ店員";								// 予選会場の店員の名前
		public const string CUSTOMER_NAME		= "買い物客";										// 予選会場の客の名前

		// CIA会場の名前
		public const string CIA00_NAME			= "主任研究員";										// CIA会場の研究員
		public const string CIA01_NAME			= "研究員A";										// CIA会場の研究員
		public const string CIA02_NAME			= "研究員B";										// CIA会場の研究員

		// リザルトシーンの用語
		public const string AUDIENCE_NAME		= "観客";											// リザルトシーンの観客の名前
		public const string MOB_NAME			= "アスリート";										// リザルトシーンのモブの名前
		
		// モブ系の設定
		private const int MOB_FACE_ICON_MAX = 9;													// モブのアイコンの最大数
		#endregion
		
		#region VARIABLE
		// 敵の名前
		public static readonly ReadOnlyCollection<string> ENEMY_F_NAME = Array.AsReadOnly(new string[]
		{
			"ブルコ",
			"ヒデヨシ",
			"ツネチカ",
			"フォード",
			"グラタン",
			"クロサワ",
			"フィアールカ",
		});
		public static readonly ReadOnlyCollection<string> ENEMY_S_NAME = Array.AsReadOnly(new string[]
		{
			"イケオ",
			"猿使い",
			"西條 稀",
			"シェフ牛越",
			"ペンギンラヴァー",
			"フィクサー",
			"小雪",
		});
		
		// ボスの名前
		public static readonly ReadOnlyCollection<string> BOSS_NAME = Array.AsReadOnly(new string[]
		{
			"顎野堅",							// アゴ
			"檀史塔",							// タン
			"H.パパス",							// パパス
			"アウストラロ・コウⅡ世",			// コウ
			"Mr.Foo",							// フー
			"顎野専用練習ロボ",					// リベンジアゴ
			"森羅万象超越爬虫類",				// リベンジタン
			"逃げ駆けるさだめの罪人",			// リベンジパパス
			"覇業に怒り狂うコウⅡ世",			// リベンジコウ
			"改良され吹き荒ぶFoo",				// リベンジフー
			"くろちん",							// 生存競技のボス
			"有沢さん",							// 生存競技のボス
		});
		
		// プレイヤー以外の入場しているメンバーの名前
		private int m_ProvidedMobNum;
		/// <summary>
		/// Indexed by entry slot; holds null until Provide fills the slot.
		/// </summary>
		private string[] m_Name = new string[AthleteList.ENTRY_MAX];
		
		// プレイヤー以外の入場しているメンバーの顔アイコン
		private int[] m_FaceIdx = new int[AthleteList.ENTRY_MAX];
		/// <summary>
		/// Face icons not yet handed to a mob; Reset refills it with 0 through MOB_FACE_ICON_MAX -
		/// 1.
		/// </summary>
		private List<int> m_MobFaceList = new List<int>();
		#endregion
		
		#region METHOD
		public CharaProvider()
		{
		}

		// 初期化
		public void Reset()
		{
			for(int i = 0; i < AthleteList.ENTRY_MAX; i++)
			{
				m_Name[i] = null;
				m_FaceIdx[i] = -1;
			}
			
			m_ProvidedMobNum = 0;
			m_MobFaceList.Clear();
			for(int i = 0; i < MOB_FACE_ICON_MAX; i++)
			{
				m_MobFaceList.Add(i);
			}
		}
		
		// アスリートに対して名前と顔を設定する
		public void Provide(eAthlete athlete, int entry_idx)
		{
			// 範囲チェック
			if(entry_idx < 0 || entry_idx >= AthleteList.ENTRY_MAX) return;
			
			
			if(athlete == eAthlete.Player)
			{
				m_Name[entry_idx] = PLAYER_NAME;
				m_FaceIdx[entry_idx] = -1;
			}
			else if(athlete >= eAthlete.Agono && athlete <= eAthlete.Arisawa)
			{
				// モブ以外はボスキャラ扱いでテーブルからもらう
				int boss_idx = (int)athlete - (int)eAthlete.Agono;
				// Relies on the eAthlete values from Agono to Arisawa running in the same order as
				// BOSS_NAME.
				m_Name[entry_idx] = BOSS_NAME[boss_idx];
				m_FaceIdx[entry_idx] = -1;
			}
			else if(athlete >= eAthlete.JapanMob && athlete <= eAthlete.FreeMob)
			{
				// モブの場合は名前にA〜の記号を付け、顔アイコンをランダムで割り振り
				m_Name[entry_idx] = MOB_NAME + ((char)('A' + (char)m_ProvidedMobNum));

				// The first mob is lettered A, the second B, and so on. Once all nine faces have
				// been handed out, every later mob gets face 0.
				int target_idx = 0;
				if(m_MobFaceList.Count > 0)
				{
					// Random.Range with int bounds excludes the upper bound, so every list
					// position can be drawn, and removing the drawn entry keeps faces unique.
					int idx = UnityEngine.Random.Range(0, m_MobFaceList.Count);
					target_idx = m_MobFaceList[idx];
					m_MobFaceList.RemoveAt(idx);
				}
				
				m_FaceIdx[entry_idx] = target_idx;
				
				++m_ProvidedMobNum;
			}
		}
		
		// 名前を取得する
		public string GetName(int entry_idx)
		{
			// Callers must pass a slot from 0 to ENTRY_MAX - 1, because nothing here checks the
			// range.
			return m_Name[entry_idx];
		}
		
		// 顔を取得する
		public int GetFaceIdx(int entry_idx)
		{
			return m_FaceIdx[entry_idx];
		}
		#endregion
	}
}
