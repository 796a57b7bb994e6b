/*
 * Lays out a chat-style message column: Post, Brand and Announce only queue entries, and _Execute,
 * run from OnGUI, turns those queues into instantiated message, stamp and announcement prefabs
 * that are appended to m_ElemList. After each addition, every element's destination is recomputed
 * from bottomY upward, newest first, so the column scrolls up. Update destroys elements that
 * report they have overflowed the top. While FLAG_BOSS_PAUSE is set, new entries go to reserve
 * lists instead, and they are shown without animation on the first _Execute after Resume. Init
 * must run first to set topY and the height limit.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SNSSimulator
{
	//--------------------------------------
	//	LINEの表示を行うクラス
	//	主に、吹き出しや参加者を管理して、
	//	その位置を決定するのが役割
	//--------------------------------------
	public class LINESimulator : MonoBehaviour
	{
		/// <summary>
		/// The icon indices match the numeric suffixes GetFaceIconSpriteName appends: 0 for the
		/// player, 1 for the supporter, 7 for the referee, enemy fighters from 8 and enemy
		/// supporters from 24.
		/// </summary>
		public const int ICON_REFEREE_IDX				= 7;
		public const int ICON_PLAYER_F_IDX				= 0;
		public const int ICON_PLAYER_S_IDX				= 1;
		public const int ICON_ENEMY_F_IDX_START			= 8;	// TABLEに対応
		public const int ICON_ENEMY_S_IDX_START			= 24;	// TABLEに対応


		/// <summary>
		/// Queued entry types are a text post, a stamp (brand) and a speakerless announcement; each
		/// is held until _Execute places it.
		/// </summary>
		private struct stPost
		{
			public eID m_ID;
			public string m_Str;
		};
		private struct stBrand
		{
			public eID m_ID;
			public eStamp m_Stamp;
		};
		private struct stAnnounce
		{ 
			public string m_Str;
		};


		public GameObject			m_MsgPrefab;
		public GameObject			m_MsgSelfPrefab;
		public GameObject			m_StampPrefab;
		public GameObject			m_StampSelfPrefab;
		public GameObject			m_AnnouncePrefab;

		private float				m_TopY;
		private float				m_LimitHeight;
		/// <summary>
		/// Bit set tested with ChkFlag; FLAG_BOSS_PAUSE decides whether _Execute shows new entries
		/// or moves them to the reserve lists.
		/// </summary>
		private uint				m_Flag;

		public const uint			FLAG_BOTTOM_OVERFLOW_OK		= (1<<0);
		public const uint			FLAG_TOP_OVERFLOW_OK		= (1<<1);
		public const uint			FLAG_BOSS_PAUSE				= (1<<2);

		// LINE要素を実際に管理するリスト
		private List<GameObject>	m_ElemList					= new List<GameObject>();

		// 予約システムを使うため、以下のリストに各投稿データを記録する
		private List<stPost>		m_PostList					= new List<stPost>();
		private List<stBrand>		m_BrandList					= new List<stBrand>();
		private List<stAnnounce>	m_AnnounceList				= new List<stAnnounce>();

		// ボス戦の場合、投稿を行わず、
		// ストップさせ、2回目以降の投稿を予約する場合はコチラのリストを使用する
		private List<stPost>		m_ReservePostList			= new List<stPost>();
		private List<stBrand>		m_ReserveBrandList			= new List<stBrand>();
		private List<stAnnounce>	m_ReserveAnnounceList		= new List<stAnnounce>();

		public static bool IsSystem(eID id)					{ if((id == eID.System) || (id == eID.StorySystem))	return true;	return false; }
		public static bool IsJudge(eID id)					{ return false; }
		public static bool IsPlayer(eID id)					{ if(id == eID.FighterCat)					return true;	return false; }
		public static bool IsNPC(eID id)					{ return false;}
		public static bool IsAthlete(eID id)				{ return false;}
		/// <summary>
		/// IsNamed is false only for None, System and StorySystem. Post and Brand reject those ids,
		/// and GetName and GetFaceIconSpriteName return null for them.
		/// </summary>
		public static bool IsNamed(eID id)					{ if((id == eID.None) || (id == eID.System) || (id == eID.StorySystem))	return false;	return true; }
		public static bool IsStoryCharacter(eID id)			{ return false; }
		public static bool IsStoryBoss(eID id)				{ return false; }

		/// <summary>
		/// The player side and the referee have fixed names, while enemy fighters and supporters
		/// read slots 0 to 6 of the CharaProvider name arrays. Any other named id falls through to
		/// null.
		/// </summary>
		public string GetName(eID id)
		{
			if(!IsNamed(id))										return null;


			switch(id)
			{
				case eID.FighterCat:			return "THE CAT";
				case eID.SupporterJK:			return "なの";
				case eID.Referee:				return "レフェリー";

				case eID.FighterDog:			return Data.CharaProvider.ENEMY_F_NAME[0];
				case eID.FighterSaru:			return Data.CharaProvider.ENEMY_F_NAME[1];
				case eID.FighterFox:			return Data.CharaProvider.ENEMY_F_NAME[2];
				case eID.FighterCow:			return Data.CharaProvider.ENEMY_F_NAME[3];
				case eID.FighterPenguin:		return Data.CharaProvider.ENEMY_F_NAME[4];
				case eID.FighterPanther:		return Data.CharaProvider.ENEMY_F_NAME[5];
				case eID.FighterCat2:			return Data.CharaProvider.ENEMY_F_NAME[6];

				case eID.SupporterIKEMEN:		return Data.CharaProvider.ENEMY_S_NAME[0];
				case eID.SupporterNANKIN:		return Data.CharaProvider.ENEMY_S_NAME[1];
				case eID.SupporterMIKO:			return Data.CharaProvider.ENEMY_S_NAME[2];
				case eID.SupporterCHEF:			return Data.CharaProvider.ENEMY_S_NAME[3];
				case eID.SupporterINUIT:		return Data.CharaProvider.ENEMY_S_NAME[4];
				case eID.SupporterBOSS:			return Data.CharaProvider.ENEMY_S_NAME[5];
				case eID.SupporterJK2:			return Data.CharaProvider.ENEMY_S_NAME[6];
			}
			return null;
		}

		// Prefabにすると、リソースから参照できない為、指定箇所はスプライトのpathで指定する
		public static string GetFaceIconSpritePath()
		{
			return "Designs/SNSSimulator/Textures/LINEFaceIcon";
		}
		/// <summary>
		/// Suffix numbers follow the ICON_ constants above; named ids not listed return null, as
		/// unnamed ones do.
		/// </summary>
		public string GetFaceIconSpriteName(eID id)
		{
			string str = "LINEFaceIcon_";

			if(!IsNamed(id))										return null;

			switch(id)
			{
				case eID.FighterCat:		return str + "0";
				case eID.SupporterJK:		return str + "1";
				case eID.Referee:			return str + "7";

				case eID.FighterDog:		return str + "8";
				case eID.FighterSaru:		return str + "9";
				case eID.FighterFox:		return str + "10";
				case eID.FighterCow:		return str + "11";
				case eID.FighterPenguin:	return str + "12";
				case eID.FighterPanther:	return str + "13";
				case eID.FighterCat2:		return str + "14";

				case eID.SupporterIKEMEN:	return str + "24";
				case eID.SupporterNANKIN:	return str + "25";
				case eID.SupporterMIKO:		return str + "26";
				case eID.SupporterCHEF:		return str + "27";
				case eID.SupporterINUIT:	return str + "28";
				case eID.SupporterBOSS:		return str + "29";
				case eID.SupporterJK2:		return str + "30";
			}
			return null;
		}

		public static string GetStampSpritePath()
		{
			return "Designs/SNSSimulator/Textures/LINEStamp";
		}
		/// <summary>
		/// Uses the enum's integer value as the suffix; eStamp.None yields null instead of a name.
		/// </summary>
		public static string GetStampSpriteName(eStamp id)
		{	if(id == eStamp.None)										return null;

			return "LINEStamp_" + (int)id;
		}

		public static string GetWordContainerSpritePath()
		{
			return "Designs/SNSSimulator/Textures/LINEWordIcon";
		}
		/// <summary>
		/// Accepts a line count of 1 to 3 and turns it into a zero-based suffix, e.g. 2 lines in
		/// the player's own bubble gives LINEWordIconSelf_1. Counts outside that range return null.
		/// </summary>
		public static string GetWordContainerSpriteName(int line_num, bool bSelf)
		{
			if(line_num <= 0)															return null;
			if(line_num > 3)															return null;
			line_num -= 1;


			if(bSelf)
			{
				return "LINEWordIconSelf_" + line_num;
			}
			return "LINEWordIcon_" + line_num;
		}
		public static string GetSystemAnnounceSpritePath()
		{
			return "Designs/SNSSimulator/Textures/LINEWordIcon";
		}
		/// <summary>
		/// Only one or two lines are supported: 1 gives LINEAnnounceFrame_0, 2 gives
		/// LINEAnnounceFrame_1, and anything else gives null.
		/// </summary>
		public static string GetSystemAnnounceSpriteName(int line_num)
		{
			if(line_num <= 0)															return null;
			if(line_num > 2)															return null;
			line_num -= 1;
			string str = "LINEAnnounceFrame_";

			return str + line_num;
		}

		public void Update()
		{
			// Walks backwards so a removal does not shift entries still to be visited; each
			// element flagged isOverflowTop is dropped from the list and destroyed.
			for(int i = m_ElemList.Count-1; i >= 0 ; i --)
			{
				GameObject go = m_ElemList[i];
				var elem = go.GetComponent<LINEElement>();
				if(elem.isOverflowTop)
				{
					m_ElemList.Remove(m_ElemList[i]);
					Destroy(go);
				}
			}
		}
		public void OnGUI()
		{
			// OnGUI can run several times per frame, but _Execute empties each queue it places, so
			// later calls in the same frame place nothing twice.
			_Execute();
		}



		/// <summary>
		/// Sets the column's top and height, from which bottomY = topY - height is derived, and
		/// empties every list. Unlike Reset, it does not destroy GameObjects already in m_ElemList.
		/// </summary>
		public void Init(float topY, float height)
		{
			m_TopY = topY;
			m_LimitHeight = height;
			m_ElemList.Clear();

			m_PostList.Clear();
			m_BrandList.Clear();
			m_AnnounceList.Clear();

			m_ReservePostList.Clear();
			m_ReserveBrandList.Clear();
			m_ReserveAnnounceList.Clear();
		}

		/// <summary>
		/// Destroys each placed element before emptying the queues; the pause flag is left as it
		/// is.
		/// </summary>
		public void Reset()
		{
			while(m_ElemList.Count > 0)
			{
				GameObject go = m_ElemList[0];
				m_ElemList.RemoveAt(0);
				Destroy(go);
			}

			m_PostList.Clear();
			m_BrandList.Clear();
			m_AnnounceList.Clear();
			m_ReservePostList.Clear();
			m_ReserveBrandList.Clear();
			m_ReserveAnnounceList.Clear();
		}

		public void Pause()
		{
			SetFlag(FLAG_BOSS_PAUSE);
		}
		public void Resume()
		{
			ResFlag(FLAG_BOSS_PAUSE);
		}
		/// <summary>
		/// Passes ForceQuit to every placed element; _Post, _Brand and _Announce do the same for
		/// the whole column when called without animation.
		/// </summary>
		public void ForceQuit()
		{
			for(int i = 0; i < m_ElemList.Count; i ++)
			{
				GameObject go = m_ElemList[i];
				var elem = go.GetComponent<LINEElement>();
				elem.ForceQuit();
			}
		}
		public bool IsPause()
		{
			return ChkFlag(FLAG_BOSS_PAUSE);
		}

		/// <summary>
		/// True if any element's Extend.Trans reports isAnimated; the loop checks all of them
		/// instead of stopping at the first.
		/// </summary>
		public bool IsAnimating()
		{
			bool isAnimate = false;
			for(int i = 0; i < m_ElemList.Count; i ++)
			{
				GameObject go = m_ElemList[i];
				var trans = go.GetComponent<Extend.Trans>();
				if(trans.isAnimated)			isAnimate = true;
			}
			return isAnimate;
		}


		// 厳密には、投稿予約
		public bool Post(eID id, string msg)
		{
			if(!IsNamed(id))										return false;

			stPost post;
			post.m_ID = id;
			post.m_Str = msg;
			m_PostList.Add(post);

			return true;
		}
		public bool Brand(eID id, eStamp stampID)
		{
			if(!IsNamed(id))										return false;

			stBrand brand;
			brand.m_ID = id;
			brand.m_Stamp = stampID;
			m_BrandList.Add(brand);

			return true;
		}
		/// <summary>
		/// Announcements have no speaker, so there is no id check and the call always succeeds.
		/// </summary>
		public bool Announce(string msg)
		{
			stAnnounce a;
			a.m_Str = msg;
			m_AnnounceList.Add(a);

			return true;
		}

		/// <summary>
		/// Returns true when the entry may be shown now. Since IsJudge returns false for every id,
		/// that is exactly when the simulator is not paused.
		/// </summary>
		private bool _IsSpPostInBossPause(eID id)
		{
			if(!IsPause())												return true;
			if(IsJudge(id))												return true;
			return false;
		}

		// 投稿予約を参照し、投稿を実行する
		private void _Execute()
		{
			// 予約投稿一旦保存リストから、投稿処理を行う
			for(int i = 0; i < m_ReserveBrandList.Count; i ++)
			{
				// Reserved entries are flushed first with animation off, so they land above
				// anything queued in this call. While the simulator is still paused, nothing is
				// posted and the reserve list is kept.
				stBrand b = m_ReserveBrandList[i];
				if(!IsPause())											_Brand(b.m_ID, b.m_Stamp, false);
			}
			if(!IsPause())												m_ReserveBrandList.Clear();

			for(int i = 0; i < m_ReserveAnnounceList.Count; i ++)
			{
				stAnnounce a = m_ReserveAnnounceList[i];
				if(!IsPause())											_Announce(a.m_Str, false);
			}
			if(!IsPause())												m_ReserveAnnounceList.Clear();

			for(int i = 0; i < m_ReservePostList.Count; i ++)
			{
				stPost p = m_ReservePostList[i];
				if(!IsPause())											_Post(p.m_ID, p.m_Str, false);
			}
			if(!IsPause())												m_ReservePostList.Clear();


			// New entries are placed in a fixed order per call: stamps, then announcements, then
			// posts. A stamp queued after a post in the same frame therefore still appears above
			// it.
			for(int i = 0; i < m_BrandList.Count; i ++)
			{
				stBrand b = m_BrandList[i];

				if(_IsSpPostInBossPause(b.m_ID))
				{
					_Brand(b.m_ID, b.m_Stamp, true);
				}else
				{
					// ボスに登場するまで一旦保存
					m_ReserveBrandList.Add(b);
				}
			}
			// The incoming queue is always emptied, since every entry was either placed or moved
			// to the reserve list.
			m_BrandList.Clear();

			for(int i = 0; i < m_AnnounceList.Count; i ++)
			{
				stAnnounce a = m_AnnounceList[i];

				// Announcements test IsPause directly instead of _IsSpPostInBossPause because they
				// carry no speaker id.
				if(!IsPause())
				{
					_Announce(a.m_Str, true);
				}else
				{
					m_ReserveAnnounceList.Add(a);
				}
			}
			m_AnnounceList.Clear();


			for(int i = 0; i < m_PostList.Count; i ++)
			{
				stPost p = m_PostList[i];

				if(_IsSpPostInBossPause(p.m_ID))
				{
					_Post(p.m_ID, p.m_Str, true);
				}else
				{
					// ボスに登場するまで一旦保存
					m_ReservePostList.Add(p);
				}
			}
			m_PostList.Clear();
		}

		/// <summary>
		/// Player posts use the self prefab. The new element starts at topY, and then every
		/// destination is rebuilt from the bottom: a running total starts at bottomY and adds each
		/// height from newest to oldest. For example, topY 100 and height 80 give bottomY 20; a
		/// newest element of height 17 gets 37, and an older one of height 20 gets 57.
		/// </summary>
		private void _Post(eID id, string msg, bool bAnim)
		{
			GameObject go = null;

			if(IsPlayer(id))
			{
				go = Instantiate(m_MsgSelfPrefab) as GameObject;
			}else
			{
				go = Instantiate(m_MsgPrefab) as GameObject;
			}

			// 自分のPrefabを作成し、posYを見て、１台目を画面外に出す
			float posY = topY;
			LINEMessage msgComp = go.GetComponent<LINEMessage>();
			msgComp.SetSimulator(this);
			msgComp.Generate(id, msg, posY);
			m_ElemList.Add(go);


			// posYを次に入力するメッセージのためにズラして、自分の場所にアニメできるようmoveYに設定する
			float destinationY = bottomY;
			for(int i = m_ElemList.Count-1; i >= 0 ; i --)
			{
				GameObject elemGo = m_ElemList[i];
				var elem = elemGo.GetComponent<LINEElement>();
				destinationY += elem.height;
				elem.SetDestination(destinationY);

				// When reserved entries are flushed, ForceQuit is applied to every element, not
				// only the new one, so the whole column is force-finished.
				if(!bAnim)					elem.ForceQuit();
			}
		}

		private void _Brand(eID id, eStamp stampID, bool bAnim)
		{
			GameObject go = null;

			if(IsPlayer(id))
			{
				go = Instantiate(m_StampSelfPrefab) as GameObject;
			}else
			{
				go = Instantiate(m_StampPrefab) as GameObject;
			}

			// 自分のPrefabを作成し、posYを見て、１台目を画面外に出す
			float posY = m_TopY;
			// A stamp starts at the last element's endPosY, or at m_TopY when the column is empty.
			if(m_ElemList.Count > 0)
			{
				GameObject elemGo = m_ElemList[m_ElemList.Count-1];
				var elem = elemGo.GetComponent<LINEElement>();
				posY = elem.endPosY;
			}
			LINEStamp stComp = go.GetComponent<LINEStamp>();
			// SetSimulator has to come before Generate, because LINEStamp.Generate reads
			// m_Simulator for the face icon and the name.
			stComp.SetSimulator(this);
			stComp.Generate(id, stampID, posY);
			m_ElemList.Add(go);


			// posYを次に入力するメッセージのためにズラして、自分の場所にアニメできるようmoveYに設定する
			float destinationY = bottomY;
			for(int i = m_ElemList.Count-1; i >= 0 ; i --)
			{
				GameObject elemGo = m_ElemList[i];
				var elem = elemGo.GetComponent<LINEElement>();
				destinationY += elem.height;
				elem.SetDestination(destinationY);

				if(!bAnim)					elem.ForceQuit();
			}
		}

		private void _Announce(string msg, bool bAnim)
		{
			GameObject go = null;
			go = Instantiate(m_AnnouncePrefab) as GameObject;

			// 自分のPrefabを作成し、posYを見て、１台目を画面外に出す
			float posY = topY;
			// Starts at the last element's endPosY when one exists, otherwise at topY.
			if(m_ElemList.Count > 0)
			{
				var elem = m_ElemList[m_ElemList.Count-1].GetComponent<LINEElement>();
				posY = elem.endPosY;
			}
			LINEAnnounce announceComp = go.GetComponent<LINEAnnounce>();
			announceComp.SetSimulator(this);
			announceComp.Generate(msg, posY);
			m_ElemList.Add(go);

			// posYを次に入力するメッセージのためにズラして、自分の場所にアニメできるようmoveYに設定する
			float destinationY = bottomY;
			// Same bottom-up destination pass as in _Post and _Brand.
			for(int i = m_ElemList.Count-1; i >= 0 ; i --)
			{
				GameObject elemGo = m_ElemList[i];
				var elem = elemGo.GetComponent<LINEElement>();
				destinationY += elem.height;
				elem.SetDestination(destinationY);

				if(!bAnim)					elem.ForceQuit();
			}
		}

		// ゲーム中の登場人物をIDに変換
		public eID GetSNSIDFromEntryIdx(int entry_idx)
		{
			// Returns eID.None for every index.
			return eID.None;
		}


		/// <summary>
		/// ChkFlag is true if any bit of the given mask is set; ResFlag clears only the given bits,
		/// and ClrFlag clears all of them.
		/// </summary>
		public bool ChkFlag(uint flag)				{ return ((m_Flag & flag) != 0) ? true : false; }
		public void ClrFlag()						{ m_Flag = 0; }
		public void SetFlag(uint flag)				{ m_Flag |= flag; }
		public void ResFlag(uint flag)				{ m_Flag &= ~flag; }

		public float topY							{ get{ return m_TopY; } }
		/// <summary>
		/// bottomY lies m_LimitHeight below topY and is the base from which the layout passes stack
		/// element heights.
		/// </summary>
		public float bottomY						{ get{ return m_TopY - m_LimitHeight; } }
	};

}
