/*
 * Keeps the single shared roster of up to eight race entrants: which athlete sits in each entry
 * slot, one record per race and slot, and for each race the entry slots in finishing order. Entry
 * fills a slot and asks the owned CharaProvider for that slot's display name and face. SetRecord
 * stores a time and by default calls Sort, which rebuilds the ranking that the ranking lookups
 * read. Most methods that take a race fall back to the current race from SetNowRace, and return a
 * none value when that is also unset. Static helpers map conventions and survival win counts to
 * boss and mob athletes.
 */
using System.Collections.Generic;
using SNSSimulator;

namespace Data
{
	#region AthleteList
	public class AthleteList
	{
		// 人数定数
		public const int ENTRY_MAX	 	= 8;
		/// <summary>
		/// Returned for a missing slot or rank, and stored in m_SortedRank for every rank with
		/// nobody in it, so callers must check for it before using a result as an index.
		/// </summary>
		public const int ENTRY_IDX_NONE	= -1;
	
		// シングルトン変数
		public static AthleteList m_Instance = null;
		
		// キャラ別アサイン情報クラス
		private CharaProvider m_CharaProvider = new CharaProvider();
		
		// メンバ情報変数
		private eAthlete[]	 m_Member = new eAthlete[ENTRY_MAX];
		/// <summary>
		/// Indexed [race, entry slot]. Each element is created once in the constructor and later
		/// changed in place by Reset or the pastTime setter, so an object returned by GetRecord
		/// keeps tracking its slot.
		/// </summary>
		private PastTime[,]	 m_PastTime = new PastTime[(int)eRace.Num, ENTRY_MAX];
		/// <summary>
		/// The player's best valid time. SetRecord replaces it with the caller's own PastTime
		/// object, so later changes to that object show through bestTime.
		/// </summary>
		private PastTime	 m_SelfRecord = new PastTime();
		
		/// <summary>
		/// Indexed [race, rank - 1], each cell holding an entry slot or ENTRY_IDX_NONE; only Sort
		/// and EntryReset write it.
		/// </summary>
		private	int[,]		 m_SortedRank = new int[(int)eRace.Num, ENTRY_MAX];
		
		// 今勝負している種目
		private eRace		 m_NowRace = eRace.None;
		
	    // シングルトンなので，外部からのインスタンス生成を禁止する
		private AthleteList()
		{
			// 記録変数の初期化
			for(int i = 0; i < ENTRY_MAX; i++)
			{
				for(int j = 0; j < ((int)eRace.Num); j++)
				{
					// The records must exist before EntryReset runs, because it calls Reset on
					// each of them.
					m_PastTime[j, i] = new PastTime();
				}
			} 
			
			// とりあえず全ての情報を初期化
			EntryReset(true);
		}

		// インスタンスを取得する
		public static AthleteList GetInstance()
		{
			// The first call builds the roster with every slot empty and every record cleared.
			if(m_Instance == null) m_Instance = new AthleteList();
			return m_Instance;
		}
		
		// 今戦っている対戦種目を取得
		public eRace GetNowRace() { return m_NowRace; }

		// 今戦っている対戦種目を設定
		public void SetNowRace(eRace race)
		{
			m_NowRace = race;
		}
		
		// 入場しているアスリート情報全体を初期化する
		// ※記録をリセットしない場合は記録を残すが、今参加してるメンバーのソートはリセット
		public void EntryReset(bool resetRec = true)
		{
			for(int entry_idx = 0; entry_idx < ENTRY_MAX; entry_idx++)
			{
				m_Member[entry_idx] = eAthlete.None;
				// With resetRec false, records survive while member slots are cleared; rankings
				// are always reset, so none points at a slot that is now empty.
				for(int race_idx = 0; race_idx < (int)eRace.Num; race_idx++)
				{
					if(resetRec == true) m_PastTime[race_idx, entry_idx].Reset();
					m_SortedRank[race_idx, entry_idx] = ENTRY_IDX_NONE;
				}
			}

			m_NowRace = eRace.None;

			// キャラをアサインし直すので
			m_CharaProvider.Reset();

			// 更に記録もリセットする
			if(resetRec == true)
			{
				// 生存競技の場合は過去戦績シーンでアサインを変えても記録は変わらないため
				// 一度セットした記録が残る
			
				eGameMode mode = RankData.GetInstance().gameMode;
				int victory = RankData.GetInstance().victoryNum;
				if(mode != eGameMode.Survival || victory == 0)
				{
					m_SelfRecord.Reset();
					// Starting the best time at the maximum makes any first valid time strictly
					// smaller, so SetRecord's comparison accepts it.
					m_SelfRecord.intTime = PastTime.intMaxTime;
				}
			}
		}
		
		// アスリートをエントリー位置へセットする
		public bool Entry(eAthlete athlete, int entry_idx)
		{
			// 添え字の範囲チェック
			if(entry_idx < 0 || entry_idx >= ENTRY_MAX) return false;
			
			// アサイン
			m_Member[entry_idx] = athlete;

			// Provide letters and faces mobs in call order, so entering mobs in a different order
			// changes their names and icons.
			m_CharaProvider.Provide(athlete, entry_idx);
			
			return true;
		}
		
		// アスリートがエントリーしているかどうかを取得する
		public bool IsEntry(int entry_idx)
		{
			if(entry_idx < 0 || entry_idx >= ENTRY_MAX) return false;
			// A slot counts as entered only when it holds something other than eAthlete.None, so
			// Entry with None leaves the slot empty.
			if(m_Member[entry_idx] == eAthlete.None) return false;
			return true;
		}
		
		// エントリーしてる人数を取得する
		public int GetEntryNum()
		{
			int entry_num = 0;
			for(int i = 0; i < ENTRY_MAX; i++)
			{
				if(IsEntry(i)) ++entry_num;
			}
			return entry_num;
		}
		
		// アスリートが何番のインデックスにエントリーしてるかチェック
		public int GetEntryIdxFromAthlete(eAthlete athlete)
		{
			for(int i = 0; i < ENTRY_MAX; i++)
			{
				// Returns the first matching slot. Searching for eAthlete.None finds the first
				// empty slot, and a second copy of the same athlete is never found.
				if(m_Member[i] == athlete) return i;
			}
			return ENTRY_IDX_NONE;
		}
		
		// エントリーした場所からアスリートを取得
		public eAthlete GetAthleteFromEntryIdx(int idx)
		{
			if(idx < 0 || idx >= ENTRY_MAX) return eAthlete.None;
			return m_Member[idx];
		}
		
		// 何位にいるかからアスリートを取得
		public eAthlete GetAthleteFromRanking(int ranking, eRace race = eRace.None)
		{
			// Rankings are 1-based: rank 1 reads column 0 of m_SortedRank.
			if(ranking <= 0 || ranking > ENTRY_MAX) return eAthlete.None;
			
			if(race == eRace.None) race = m_NowRace;
			if(race == eRace.None) return eAthlete.None;
			
			// A rank that nobody holds gives ENTRY_IDX_NONE, which GetAthleteFromEntryIdx turns
			// into eAthlete.None.
			int idx = m_SortedRank[(int)race, ranking - 1];
			return GetAthleteFromEntryIdx(idx);
		}
		
		// 何位にいるかからエントリーインデックスを取得
		public int GetEntryIdxFromRanking(int ranking, eRace race = eRace.None)
		{
			if(ranking <= 0 || ranking > ENTRY_MAX) return ENTRY_IDX_NONE;

			if(race == eRace.None) race = m_NowRace;
			if(race == eRace.None) return ENTRY_IDX_NONE;
			
			return m_SortedRank[(int)race, ranking - 1];
		}
		
		// SNSIDからアスリートを取得
		public eAthlete GetAthleteFromSNSID(eID id)
		{
			if(LINESimulator.IsAthlete(id) == false) return eAthlete.None;
			int entry_idx = GetEntryIdxFromSNSID(id);
			return GetAthleteFromEntryIdx(entry_idx);
		}
		
		// SNSIDからエントリーインデックスを取得
		public int GetEntryIdxFromSNSID(eID id)
		{
			return ENTRY_IDX_NONE;
		}
		
		// 現在のソート順の何位にいるか取得する
		public int GetRankingFromEntryIdx(int entry_idx, eRace race = eRace.None)
		{
			if(entry_idx < 0 || entry_idx >= ENTRY_MAX) return ENTRY_IDX_NONE;

			if(race == eRace.None) race = m_NowRace;
			if(race == eRace.None) return ENTRY_IDX_NONE;
			
			int i = 0;
			for(i = 0; i < ENTRY_MAX; i++)
			{
				// Linear search of the race's ranking. For example, if the row is {3, 0, 5, -1,
				// …}, slot 0 gives rank 2. A slot that was empty at the last Sort does not appear
				// and gives ENTRY_IDX_NONE.
				if(entry_idx == m_SortedRank[(int)race, i]) return i + 1;
			}
			return ENTRY_IDX_NONE;
		}
		
		// 1位を取った種目の数を取得する
		public int GetTopRankNumFromEntryIdx(int entry_idx)
		{
			// The error value is -1, so callers can tell a bad index from a count of zero.
			if(entry_idx < 0 || entry_idx >= ENTRY_MAX) return ENTRY_IDX_NONE;

			int top_rank_num = 0;
			// Walks eRace.Primary through eRace.End inclusive. A first place counts only without a
			// foul; because Sort puts fouls after every valid or communication time, a foul can
			// come first only when no one in that race has one.
			for(eRace race = eRace.Primary; race <= eRace.End; race++)
			{
				if(GetRankingFromEntryIdx(entry_idx, race) == 1 && IsFoulFromEntryIdx(entry_idx, race) == false)
				{
					top_rank_num++;
				}
			}
			
			return top_rank_num;
		}
		
		// ファールかどうかを得る
		public bool IsFoulFromEntryIdx(int entry_idx, eRace race = eRace.None)
		{
			if(entry_idx < 0 || entry_idx >= ENTRY_MAX) return false;
			
			PastTime time = GetRecord(entry_idx, race);
			return time.foul;
		}
		
		// 記録を得る
		public PastTime GetRecord(int entryIdx, eRace race = eRace.None)
		{
			if(entryIdx < 0) return null;

			if(race == eRace.None) race = m_NowRace;
			if(race == eRace.None) return null;
			
			return m_PastTime[(int)race, entryIdx];
		}
		
		// 記録をセットしつつソート
		public bool SetRecord(PastTime time, int entryIdx, eRace race = eRace.None, bool isSorting = true)
		{
			if(race == eRace.None) race = m_NowRace;
			if(race == eRace.None) return false;
			
			if(entryIdx < 0) return false;
			
			// Copies the fields into the slot's existing object instead of storing the caller's
			// reference.
			m_PastTime[(int)race, entryIdx].pastTime = time;
			// With isSorting false, the ranking stays stale until Sort is called, so several
			// records can be set and then sorted once.
			if(isSorting) Sort(race);
				
			// ※現状生存競技でしか使わないので
			if( GetEntryIdxFromAthlete(eAthlete.Player) == entryIdx	// 自分自身の記録で
			&&  time.isSet == true									// かつセットされてて
			&&  time.foul == false									// フライング、押し間違い、時間切れじゃなくて
			&&  time.communication == false							// コミュニケーション釦での１位じゃない
			&&	time.intTime < m_SelfRecord.intTime					// かつベストタイムを記録して
			)
			{
				m_SelfRecord = time;								// ベストタイムを更新する
			}
			
			return true;
		}
		
		// ソート
		public bool Sort(eRace target_race = eRace.None)
		{
			// 未指定の場合は今の種目でソート
			if(target_race == eRace.None) target_race = m_NowRace;
			if(target_race == eRace.None) return false;
			
			// Sort keys: communication -1 first, then times, then fouls at 5999999+1, then unset
			// records at 5999999+2; empty slots are skipped.
			int foul_time = PastTime.intMaxTime + 1;	// ファールはあとにソートされる
			int non_time = PastTime.intMaxTime + 2;	// 未設定は最後
			int prior_time = -1;						// 優先

			// sort_entry marks the slots still waiting for a rank, and sort_num holds each slot's
			// key.
			eAthlete[] sort_entry = new eAthlete[ENTRY_MAX];
			int[] sort_num = new int[ENTRY_MAX];
			for(int i = 0; i < ENTRY_MAX; i++)
			{
				sort_entry[i] = GetAthleteFromEntryIdx(i);
				if(sort_entry[i] != eAthlete.None)
				{
					if(m_PastTime[(int)target_race, i].communication == true) sort_num[i] = prior_time;
					else if(m_PastTime[(int)target_race, i].foul == true) sort_num[i] = foul_time;
					else if(m_PastTime[(int)target_race, i].isSet == false) sort_num[i] = non_time;
					else sort_num[i] = m_PastTime[(int)target_race, i].intTime;
				}
				else
				{
					// This value is never compared, because empty slots are skipped in the
					// selection loop.
					sort_num[i] = 0;
				}
				
				// Clearing the row first leaves ENTRY_IDX_NONE in every rank past the number of
				// entered athletes.
				m_SortedRank[(int)target_race, i] = ENTRY_IDX_NONE;
			}
			
			// Selection sort: each pass takes the smallest remaining key, and the strict
			// comparison sends ties to the lower slot. Example: slot 0 with time 62345, slot 1
			// with a foul (6000000), slot 2 with communication (-1) and slot 3 empty give the row
			// {2, 0, 1, -1, …}.
			int rank = 0;
			while(true)
			{
				// Starts above every possible key, so the first waiting slot always becomes the
				// candidate.
				int min_time = non_time + 1;
				int min_idx = ENTRY_IDX_NONE;
				for(int i = 0; i < ENTRY_MAX; i++)
				{
					if(sort_entry[i] == eAthlete.None) continue;
					if(min_time > sort_num[i])
					{
						min_idx = i;
						min_time = sort_num[i];
					}
				}
				if(min_idx >= 0)
				{
					m_SortedRank[(int)target_race, rank] = min_idx;
					++rank;
					// Marking the chosen slot None drops it from later passes. The loop stops when
					// nothing is left, after at most ENTRY_MAX ranks.
					sort_entry[min_idx] = eAthlete.None;
					sort_num[min_idx] = 0;
				}
				else
				{
					break;
				}
			}
			
			return true;
		}
		
		// コンベンションからボスを取得する
		public static int GetBossIdx(eConvention conv)
		{
			// Indices 0 to 4 follow the order of the first five BOSS_NAME entries. A convention
			// whose boss is None, such as Free, gives -1.
			eAthlete athlete = GetEntryBoss(conv);
			
			if(athlete == eAthlete.Agono) return 0;
			if(athlete == eAthlete.Tan) return 1;
			if(athlete == eAthlete.Papas) return 2;
			if(athlete == eAthlete.Kou) return 3;
			if(athlete == eAthlete.Foo) return 4;
			
			return -1;
		}
		
		// 生存競技の勝利数からボスを取得する
		public static int GetSurvivalBossIdx(int victoryNum)
		{
			// Indices 0 to 11 follow the order of BOSS_NAME.
			eAthlete athlete = GetSurvivalBoss(victoryNum);
			
			if(athlete == eAthlete.Agono) return 0;
			if(athlete == eAthlete.Tan) return 1;
			if(athlete == eAthlete.Papas) return 2;
			if(athlete == eAthlete.Kou) return 3;
			if(athlete == eAthlete.Foo) return 4;
			if(athlete == eAthlete.AgonoR) return 5;
			if(athlete == eAthlete.TanR) return 6;
			if(athlete == eAthlete.PapasR) return 7;
			if(athlete == eAthlete.KouR) return 8;
			if(athlete == eAthlete.FooR) return 9;
			if(athlete == eAthlete.Kurochin) return 10;
			if(athlete == eAthlete.Arisawa) return 11;
			
			return -1;
		}
		
		// コンベンションからモブを取得する
		public static eAthlete GetEntryMob(eConvention conv)
		{
			if(conv == eConvention.Japan) return eAthlete.JapanMob;
			if(conv == eConvention.Asia) return eAthlete.AsiaMob;
			if(conv == eConvention.Europe) return eAthlete.EuropeMob;
			if(conv == eConvention.Africa) return eAthlete.AfricaMob;
			if(conv == eConvention.Free) return eAthlete.FreeMob;
			return eAthlete.None;
		}


		// コンベンションから今回のボスを取得する
		public static eAthlete GetEntryBoss(eConvention conv)
		{
			if(conv == eConvention.Japan) return eAthlete.Agono;
			if(conv == eConvention.Asia) return eAthlete.Tan;
			if(conv == eConvention.Europe) return eAthlete.Papas;
			if(conv == eConvention.Africa) return eAthlete.Kou;
			if(conv == eConvention.Best16) return eAthlete.Tan;
			if(conv == eConvention.Best8) return eAthlete.Kou;
			if(conv == eConvention.SemiFinal) return eAthlete.Foo;
			if(conv == eConvention.Final) return eAthlete.Agono;
			if(conv == eConvention.Free) return eAthlete.None;
			return eAthlete.None;
		}

		// コンベンションからリベンジャーを取得する
		public static List<eAthlete> GetEntryRevenger(eConvention conv)
		{
			List<eAthlete> entryRevenger = new List<eAthlete>();
			// Relies on eConvention's numeric order. It collects the boss of each convention from
			// Japan up to but not including conv, so passing Japan gives an empty list, and a boss
			// can appear more than once.
			for(eConvention nowConv = eConvention.Japan; nowConv < conv; ++nowConv)
			{
				eAthlete revenger = GetEntryBoss(nowConv);
				entryRevenger.Add(revenger);
			}
			return entryRevenger;
		}
		
		// 生存競技で何回目かどうかでボスを取得する
		public static eAthlete GetSurvivalBoss(int victoryNum)
		{
			// From 999 wins onward, the boss no longer cycles.
			if(victoryNum >= 999)
			{
				return eAthlete.Kou;
			}
		
			// Below 999, the twelve bosses repeat; for example, 13 wins gives 13 % 12 = 1, which
			// is Tan. A negative count gives a negative remainder in C#, matches no case and
			// returns None.
			int cycle_idx = victoryNum % 12;
			if(cycle_idx == 0) return eAthlete.Agono;
			if(cycle_idx == 1) return eAthlete.Tan;
			if(cycle_idx == 2) return eAthlete.Papas;
			if(cycle_idx == 3) return eAthlete.Kou;
			if(cycle_idx == 4) return eAthlete.Foo;
			if(cycle_idx == 5) return eAthlete.Arisawa;
			if(cycle_idx == 6) return eAthlete.AgonoR;
			if(cycle_idx == 7) return eAthlete.TanR;
			if(cycle_idx == 8) return eAthlete.PapasR;
			if(cycle_idx == 9) return eAthlete.KouR;
			if(cycle_idx == 10) return eAthlete.FooR;
			if(cycle_idx == 11) return eAthlete.Kurochin;
			
			return eAthlete.None;
		}
		
		public CharaProvider charaProvider
		{
			get{ return m_CharaProvider; }
		}
	
		public PastTime bestTime
		{
			get{ return m_SelfRecord; }
		}
	}
	#endregion
}
