/*
 * Holds one progress object per playable character and derives gameplay numbers from it.
 * GetInstance creates each character's PlayerData lazily and caches it in a static dictionary, so
 * every caller shares that instance. Persistent values live in a PlayerDataForSave, which
 * UpdateLoad and UpdateSave swap with SaveLoadManager's slot for that character. A battle flows
 * through SetGameStart, which records course and stage, then SetBattleResult, which rates stars,
 * adds capped EXP, advances the stage and bumps counters. Course, stage and skill unlocks are
 * derived from clear counts and stars. HP, SP and attack are derived from ability points plus
 * character and boost offsets.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Data {
    //プレイヤーデータ

    /// <summary>
    /// プレイヤーのデータを予約します
    /// 
    /// プレイヤーのステータス、キャラクターの解禁状況、技の解禁状況を
    /// 予約し、バトル結果によって更新できます
    /// </summary>
    public class PlayerData {

        //ステータスに関する静的変数↓
        public const int _initialAbilityP = 1;
        /// <summary>
        /// Upper bound for a single ability. MoveAbility and _validationParam both reject values
        /// above it.
        /// </summary>
        public const int _MaxAbilityP = 99; // 99 ポイント
        /// <summary>
        /// The level 1 point total: four abilities at 1 each. _validationParam requires the sum to
        /// equal this plus (level - 1), so level 5 needs 8 points.
        /// </summary>
        private const int _MinTotalAbilityP = 4; // 4 = 初期値(1 * 4)
        /// <summary>
        /// Cap for the per-stage challenge and clear counters in SetBattleResult.
        /// </summary>
        private const int COUNTMAX = 99999; //挑戦回数・クリア回数のカウントMAX
        /// <summary>
        /// MoveItemStockNum clamps each item count to the range 0 to this value.
        /// </summary>
        private const int ITEMSTOCKMAX = 9999;//アイテム所有数のストックMAX
        //基本HP、基本Spの初期値
        private const int _initialHP = 100; //初期値
        /// <summary>
        /// InitSP starts from this and adds SPR and KAI bonuses.
        /// </summary>
        private const int _initialSP = 0; //初期値
        private const int _initialMaxSP = 9999;

        //ステータスによって基本HP、基本Sp、基本攻撃力、基本防御力を
        //決める係数

        //基本攻撃力の初期値
        private const int _initialAttackP = 100; 
        //基本防御力の初期値
        private const int _initialDefeceP = 0;

        /// <summary>
        /// Attack gained per point above 1. For example, POW 5 and KAI 3 give 100 + 4*10 + 2*4 =
        /// 148 BaseAttackP.
        /// </summary>
        private const int _addedAttackPointByPower = 10;
        private const int _addedAttackPointByKiai = 4;

        /// <summary>
        /// HP gained per point above 1. For example, VIT 3 and KAI 2 give 100 + 2*50 + 1*15 = 215
        /// MaxHP.
        /// </summary>
        private const int _addedHpByVitality = 50;
        private const int _addedHpByKiai = 15;

        /// <summary>
        /// Initial SP gained per point above 1. For example, SPR 4 and KAI 2 give 0 + 3*20 + 1*5 =
        /// 65 InitSP.
        /// </summary>
        private const int _addedInitSpBySpirit = 20;
        private const int _addedInitSpByKiai = 5;

        /// <summary>
        /// BoostParamOn adds this amount to one randomly chosen ability.
        /// </summary>
        public const int _addParamNumByPlayAdMovie = 5;

        //EXPのバトル終了時獲得倍率
        private const float _LosersEXPRate = 0.3f;
        /// <summary>
        /// Win bonus on the base EXP: +30% for 3 stars, +10% for 2 stars, nothing for 1 star. A
        /// loss instead keeps only _LosersEXPRate (30%) of the base.
        /// </summary>
        private const float _Star3_EXPAddRate = 0.3f;
        private const float _Star2_EXPAddRate = 0.1f;

        //↑ステータス関係の記述終わり

        //Expの最大値
        private const int EXPMAX = 40576;

        /// <summary>
        /// Cumulative EXP thresholds: entry i is the total EXP at which level i+1 begins, giving 40
        /// levels. The last entry equals EXPMAX, so the EXP cap and the top level coincide.
        /// </summary>
        private static readonly int[] _expForLevelUp = {
            0,      //LV01
            49,     //LV02
            123,    //LV03
            233,    //LV04
            385,    //LV05
            579,    //LV06
            818,    //LV07
            1103,   //LV08
            1436,   //LV09
            1818,   //LV10
            2251,   //LV11
            2735,   //LV12
            3273,   //LV13
            3863,   //LV14
            4509,   //LV15
            5211,   //LV16
            5968,   //LV17
            6784,   //LV18
            7657,   //LV19
            8589,   //LV20
            9581,   //LV21
            10634,  //LV22
            11747,  //LV23
            12922,  //LV24
            14159,  //LV25
            15459,  //LV26
            16823,  //LV27
            18251,  //LV28
            19744,  //LV29
            21301,  //LV30
            22925,  //LV31
            24614,  //LV32
            26371,  //LV33
            28195,  //LV34
            30086,  //LV35
            32046,  //LV36
            34074,  //LV37
            36172,  //LV38
            38339,  //LV39
            40576,  //LV40
        };


        //instanceを保持
        private static Dictionary<PLAYER_CHARACTER, PlayerData> m_Instance = new Dictionary<PLAYER_CHARACTER, PlayerData>();

        //管理しているキャラクター
        private PLAYER_CHARACTER _ManagedCharacter;
        //セーブ対象のデータ
        private PlayerDataForSave _sData;
        //現在の選択コースとステージ
        private COURSE_TYPE _CurrentCourse;
        /// <summary>
        /// Set by SetGameStart. SetBattleResult advances it on a win, or wraps it to STAGE_01 when
        /// the course has no next stage.
        /// </summary>
        private STAGE_TYPE _CurrentStage;
        /// <summary>
        /// Bit flags used only through ChkFlag, SetFlag, ResFlag and ClrFlag.
        /// </summary>
        private uint _flag;
        //キャラクター固有の能力補正
        private int[] _FighterBasicParam = new int[(int)ABILITY_TYPE.NUM];
        //新規予約パラメータ
        private int[] _NewParam = new int[(int)ABILITY_TYPE.NUM];
        //ブースト補正
        private int[] _BoostParam = new int[(int)ABILITY_TYPE.NUM];

        //PlayerData変数にアクセスしないでいい状態が望ましい

        protected PlayerData(PLAYER_CHARACTER character = PLAYER_CHARACTER.Cat01) {
            // The constructor is protected, so instances come from GetInstance, which keeps one
            // instance per character.
            Init(character);
        }
        /// <summary>
        /// シングルトンのインスタンスを取得する。
        /// </summary>
        public static PlayerData GetInstance(PLAYER_CHARACTER character = PLAYER_CHARACTER.Cat01)
        {
            // The first request for a character builds and stores its instance. Later requests
            // return the same object.
            if (!m_Instance.ContainsKey(character))
            {
                m_Instance.Add(character, new PlayerData(character));

            }
            
            return m_Instance[character];
        }

        /// <summary>
        /// 基本的なデータの初期化を行います
        /// </summary>
        private void Init(PLAYER_CHARACTER character = PLAYER_CHARACTER.Cat01) {
            _ManagedCharacter = character;
            // Starts from a fresh save object with default values. UpdateLoad later replaces it
            // with the loaded one.
            _sData = new PlayerDataForSave();
            SetParamToPlayerDataForSave(_sData, character);

            //キャラクターの基本パラメータ設定
            switch (character) {
                // No offsets are set for Cat01, so its abilities count at their raw values.
                case PLAYER_CHARACTER.Cat01:
                    //デフォルトは猫
                    break;

                case PLAYER_CHARACTER.Fox01:
                    _FighterBasicParam[(int)ABILITY_TYPE.POW] = 0;
                    _FighterBasicParam[(int)ABILITY_TYPE.VIT] = 1;
                    _FighterBasicParam[(int)ABILITY_TYPE.SPR] = 0;
                    _FighterBasicParam[(int)ABILITY_TYPE.KAI] = 0;
                    break;

                case PLAYER_CHARACTER.Cow01:
                    //HP上昇することで防御能力上昇
                    _FighterBasicParam[(int)ABILITY_TYPE.POW] = 0;
                    // VIT +2 raises MaxHP by 2*50 = 100 over the same raw points.
                    _FighterBasicParam[(int)ABILITY_TYPE.VIT] = 2;
                    _FighterBasicParam[(int)ABILITY_TYPE.SPR] = 0;
                    _FighterBasicParam[(int)ABILITY_TYPE.KAI] = 0;
                    break;

                case PLAYER_CHARACTER.Penguin01:
                    _FighterBasicParam[(int)ABILITY_TYPE.POW] = 0;
                    _FighterBasicParam[(int)ABILITY_TYPE.VIT] = 1;
                    _FighterBasicParam[(int)ABILITY_TYPE.SPR] = 0;
                    _FighterBasicParam[(int)ABILITY_TYPE.KAI] = 0;
                    break;
            }
        }


        /// <summary>
        /// プレイヤーセーブデータに初期値を設定する
        /// </summary>
        public static void SetParamToPlayerDataForSave(PlayerDataForSave sData, PLAYER_CHARACTER character)
        {
            //ステータス設定
            for (int i = 0; i < sData._PlayerParam.Length; i++)
            {
                // Every ability starts at 1, so the starting total is 4, which is what
                // _validationParam expects at level 1.
                sData._PlayerParam[i] = PlayerData._initialAbilityP;
            }

            //スタミナ計測系
            //猫の予約
            if (character == PLAYER_CHARACTER.Cat01)
            {
                //スタミナ計測系
                sData._CurrentStamina = StaminaData.StaminaMAX;
                // Only Cat01 gets stamina values here. Other characters keep the save object's
                // defaults.
                sData._BaseStaminaTime = DateTime.Now;
                sData._StaminaServiceTime = DateTime.MinValue;
            }

            //スキルのセットアップは全員共通
            switch (character)
            {
                // Each character gets a fixed normal and special attack. Cat01 starts with no
                // special attack, which it unlocks later through SkillOpenCheck.
                case PLAYER_CHARACTER.Cat01:
                    sData._EquippedSkillID[(int)EQUIP_TYPE.NORMAL_ATTACK] = (int)SKILL_TYPE.N00_PUNCH;
                    sData._EquippedSkillID[(int)EQUIP_TYPE.SPECIAL_ATTACK] = (int)SKILL_TYPE.NONE;
                    break;
                case PLAYER_CHARACTER.Fox01:
                    sData._EquippedSkillID[(int)EQUIP_TYPE.NORMAL_ATTACK] = (int)SKILL_TYPE.AN00_FOX_COMBO;
                    sData._EquippedSkillID[(int)EQUIP_TYPE.SPECIAL_ATTACK] = (int)SKILL_TYPE.AS00_FOX_KASANE;
                    break;
                case PLAYER_CHARACTER.Cow01:
                    sData._EquippedSkillID[(int)EQUIP_TYPE.NORMAL_ATTACK] = (int)SKILL_TYPE.AN01_COW_TURN;
                    sData._EquippedSkillID[(int)EQUIP_TYPE.SPECIAL_ATTACK] = (int)SKILL_TYPE.AS01_COW_RUSH;
                    break;
                case PLAYER_CHARACTER.Penguin01:
                    sData._EquippedSkillID[(int)EQUIP_TYPE.NORMAL_ATTACK] = (int)SKILL_TYPE.AN02_PNG_ZUSTUKI;
                    sData._EquippedSkillID[(int)EQUIP_TYPE.SPECIAL_ATTACK] = (int)SKILL_TYPE.AS02_PNG_ASUKA;
                    break;
            }
        }


        /// <summary>
        /// Records which course and stage the coming battle uses. SetBattleResult reads both, so
        /// this call must come first.
        /// </summary>
        public void SetGameStart(COURSE_TYPE _course, STAGE_TYPE _stage) {
            //プレイヤーデータに使用コースとステージを予約する
            if ((int)_course <= (int)COURSE_TYPE.HEAVY) {
                // A course number above HEAVY falls back to BEGINNER.
                this._CurrentCourse = _course;
            } else {
                this._CurrentCourse = COURSE_TYPE.BEGINNER;
            }

            // The stage is checked against the stage count of the course already chosen above. An
            // out-of-range stage falls back to STAGE_01.
            if ((int)_stage < StageCData.GetTotalStageNum(_CurrentCourse)) {
                this._CurrentStage = _stage;
            } else {
                this._CurrentStage = STAGE_TYPE.STAGE_01;
            }
        }




        /// <summary>
        /// Steps run in a fixed order: stars, then EXP, then stage advance, then counters. The
        /// returned record holds both before and after values for display.
        /// </summary>
        public PlayerBattleResult SetBattleResult(GAME_RESULT _gameresult, int _playerDownCount, int _endRoundNum) {
            PlayerBattleResult _battleResult = new PlayerBattleResult();
            ///勝ち負けを登録する
            
            _battleResult.CourseType = this._CurrentCourse;
            _battleResult.StageNum = (int)this._CurrentStage;
            _battleResult.GameResult = _gameresult;
            _battleResult.IsWin = this._WinCheck(_gameresult);
            _battleResult.PlayerDownCount = _playerDownCount;
            _battleResult.EndRound = _endRoundNum;
            
            // Read before _UpdateStarNum, which may raise the stored value in the next line.
            _battleResult.BeforeStarNum = this._sData._StageStarNum[this.GetNumOfArray((int)_battleResult.CourseType, _battleResult.StageNum)];
            // The stage's best star count after this battle. It only ever rises.
            _battleResult.AfterStarNum = this._UpdateStarNum(_battleResult);
            //最新のリザルトデータを計算して登録する
            _battleResult.ThisGameStarNum = this._EvaluationStarNum(_battleResult);
            
            _battleResult.BonusExp = 0;
            // Base EXP comes from the current stage's data and is clamped to the range 0 to
            // EXPMAX.
            int addExp = StageCData.GetCurrentStageData().EXPvalue;
            if (addExp > EXPMAX) {
                addExp = EXPMAX;
            }
            if (addExp < 0) {
                addExp = 0;
            }
            if(!_battleResult.IsWin) {
                // Example with a base of 200: a loss gives 60. A 3-star win adds a 60 bonus for
                // 260, and a 2-star win adds 20 for 220.
                addExp = (int)((float)addExp * _LosersEXPRate);
            } else {
                switch (_battleResult.ThisGameStarNum) {
                    case 3:
                        _battleResult.BonusExp += (int)((float)addExp * _Star3_EXPAddRate);
                        break;
                    case 2:
                        _battleResult.BonusExp += (int)((float)addExp * _Star2_EXPAddRate);
                        break;
                    default:
                        break;
                }
            }

            // The bonus is folded into the total before the cap is checked.
            addExp += _battleResult.BonusExp;
            
            _battleResult.BeforeExp = this._sData._PlayerExp;
            // The level is taken before EXP is added, so BeforeLV and AfterLV can show a level-up.
            _battleResult.BeforeLV = this._GetLevel();

            // Keeps total EXP at EXPMAX or below. For example, at 40500 EXP with 260 earned, only
            // 76 is added and the bonus is reported as 0.
            if (this._sData._PlayerExp + addExp > EXPMAX) {
                addExp = EXPMAX - this._sData._PlayerExp;
                _battleResult.BonusExp = 0;
            }

            this._sData._PlayerExp += addExp;

            _battleResult.AfterExp = this._sData._PlayerExp;
            _battleResult.AfterLV = this._GetLevel();
            
            _battleResult.AddedExp = addExp;
            
            // Only a win moves the stage. Having no next stage wraps back to STAGE_01, and
            // IsCourseClear reads that case.
            if(_battleResult.IsWin) {
                _battleResult.IsNextStageExist = StageCData.IsExistNextStage();
                if(_battleResult.IsNextStageExist) {
                    this._CurrentStage = this._CurrentStage + 1;
                } else {
                    this._CurrentStage = STAGE_TYPE.STAGE_01;
                }
            } else {
                _battleResult.IsNextStageExist = false;
            }

            //挑戦回数をインクリメント
            this._sData._StageChallengeNum[GetNumOfArray((int)_battleResult.CourseType, _battleResult.StageNum)]++;
            //99999で頭打ち
            if (this._sData._StageChallengeNum[GetNumOfArray((int)_battleResult.CourseType, _battleResult.StageNum)] > COUNTMAX) {
                this._sData._StageChallengeNum[GetNumOfArray((int)_battleResult.CourseType, _battleResult.StageNum)] = COUNTMAX;
            }
            //もし勝利なら挑戦回数、クリア回数ともにインクリメント
            else if (_battleResult.IsWin ) {
                //クリア回数をインクリメント
                this._sData._StageClearNum[GetNumOfArray((int)_battleResult.CourseType, _battleResult.StageNum)]++;
                //99999で頭打ち
                if (this._sData._StageClearNum[GetNumOfArray((int)_battleResult.CourseType, _battleResult.StageNum)] > COUNTMAX) {
                    this._sData._StageClearNum[GetNumOfArray((int)_battleResult.CourseType, _battleResult.StageNum)] = COUNTMAX; }
            }

            return _battleResult;
        }

        /// <summary>
        /// 対戦終了後の後片付けです
        /// </summary>
        public void CloseCurrentBattle() {
        }


        /// <summary>
        /// プレイヤーデータをセーブする
        /// </summary>
        public void PlayerDataSave() {
            //SaveLoadManagerに登録、セーブを依頼

            SaveLoadManager.GetInstance().Save();
        }


        /// <summary>
        /// ステータスポイントを変更する
        /// </summary>
        public bool MoveAbility(ABILITY_TYPE atype, int moveP) {
            //登録しようとするステータスが最小未満か最大超かチェックする
            if (this._sData._PlayerParam[(int)atype] + moveP < _initialAbilityP) {
                return false;
            }
            if (this._sData._PlayerParam[(int)atype] + moveP > _MaxAbilityP) {
                return false;
            }

            this._sData._PlayerParam[(int)atype] += moveP;
            return true;
        }

        /// <summary>
        /// コースが開放されているかどうかチェックする
        /// </summary>
        /// <returns>コースが開放されていたらTrue</returns>
        public bool CourseOpenCheck(COURSE_TYPE course) {
            // BEGINNER is always open. Each later course opens once the previous course's last
            // stage (its boss) has been cleared at least once.
            switch (course) {
                case COURSE_TYPE.BEGINNER:
                    return true;
                case COURSE_TYPE.LIGHT:
                    // CourseClearNum builds a new array of boss clear counts on every access.
                    if (CourseClearNum[(int)COURSE_TYPE.BEGINNER] >= 1) { 
                        return true; }
                    break;
                case COURSE_TYPE.MIDDLE:
                    if (CourseClearNum[(int)COURSE_TYPE.LIGHT] >= 1) { 
                        return true; }
                    break;
                case COURSE_TYPE.HEAVY:
                    if (CourseClearNum[(int)COURSE_TYPE.MIDDLE] >= 1) { 
                        return true; }
                    break;
                default:
                    break;
            }
            return false;
        }


        /// <summary>
        /// スキルが開放されているかどうかチェックする
        /// </summary>
        /// <returns>技が開放されていたらTrue</returns>
        public virtual bool SkillOpenCheck(SKILL_TYPE skill) {

            //スキルは猫だけ
            if (this._ManagedCharacter != PLAYER_CHARACTER.Cat01)
            {
                return false;
            }


            switch (skill) {
                case SKILL_TYPE.N00_PUNCH:
                    //基本スキルは常にTrue//ライトネコパンチは常にTrue
                    return true;

                case SKILL_TYPE.S00_FLICKER:
                    // The special S00 unlocks once BEGINNER stage 02 has been cleared at least
                    // once.
                    if (this._sData._StageClearNum[GetNumOfArray(COURSE_TYPE.BEGINNER, STAGE_TYPE.STAGE_02)] >= 1) {
                        return true; }
                    break;

                case SKILL_TYPE.N01_ONETWO_UPPER:
                case SKILL_TYPE.N02_TAME:
                case SKILL_TYPE.N03_SHAGAMI:
                case SKILL_TYPE.S01_GEYSER:
                case SKILL_TYPE.S02_SCREW:
                case SKILL_TYPE.S03_SSWORD:
                    //星の合計が必要数以上であれば開放する
                    if (this._GetTotalStarNum() >= SkillData.SkilltypeToNeedStar[skill])
                    {
                        return true;
                    }
                    break;

                default:
                    return false;
            }
            return false;
        }

        /// <summary>
        /// プレイヤーが勝ったかどうかチェック
        /// </summary>
        public bool WinCheck(GAME_RESULT _result) {
            return this._WinCheck(_result);
        }





        /// <summary>
        /// プレイヤーが通知済みのイベントかどうか問い合わせる
        /// </summary>
        public bool GetEventCheck(EVENT_TYPE etype) {
            // The switch has only a default branch, so every event type is a plain lookup in the
            // saved flags.
            switch (etype) {
                default:
                    return this._sData._CheckedEvent[(int)etype];
            }
        }


        /// <summary>
        /// 通知済みイベントにセットする
        /// </summary>
        public void SetEventCheckedFlag(EVENT_TYPE etype) {
            // The flag lives in the save data, so it persists once that data is saved.
            // EventChecker then stops returning the event.
            this._sData._CheckedEvent[(int)etype] = true;
        }


        /// <summary>
        /// プレイヤーのアイテム所有数を返します
        /// </summary>
        public int GetItemStock(ITEM_TYPE itype) {
            return this._sData._ItemStock[(int)itype];
        }


        /// <summary>
        /// プレイヤーのアイテム所有数を増減させます
        /// </summary>
        public void MoveItemStockNum(ITEM_TYPE itype, int movenum) {
            // Clamps the result to the range 0 to ITEMSTOCKMAX. For example, 9990 + 20 becomes
            // 9999, and 5 - 10 becomes 0.
            int stock = this._sData._ItemStock[(int)itype];
            if (stock + movenum > ITEMSTOCKMAX) {
                stock = ITEMSTOCKMAX;
            } else
                if (stock + movenum < 0) {
                    stock = 0;
                }
                else {
                    stock += movenum;
                }

            this._sData._ItemStock[(int)itype] = stock;
        }


        /// <summary>
        /// 特定レベルの次の経験値が返されます
        /// </summary>
        public int GetExpForLevel(int lv) {
            // For levels 1 to 40 this returns the total EXP at which that level begins, so level 2
            // gives 49. Any other level gives -1.
            if (lv < 1) {
                return -1;
            } 
            else if (lv > _expForLevelUp.Length) {
                return -1;  //範囲外か、最大LVに達している
            } else {
                return _expForLevelUp[lv - 1];
            }

        }
        

        /// <summary>
        /// 現在の星の獲得数を返す
        /// </summary>
        public int GetTotalStarNum() {
            return this._GetTotalStarNum();
        }



        /// <summary>
        /// 現在選択コースの累積挑戦回数を返す
        /// </summary>
        public int GetCourseChallengeNum(COURSE_TYPE course) {
            //ステージ数を集計して変数に登録
            int challengeNum = 0;
            // Sums the challenge counts over the stages that StageCData reports for that course.
            for (int i = 0; i < StageCData.GetTotalStageNum(course); i++) {
                challengeNum += this._sData._StageChallengeNum[GetNumOfArray((int)course, i)];
            }
            return challengeNum;
        }


        /// <summary>
        /// コースのステージ挑戦数を返す
        /// </summary>
        public int GetStageChallengeNum(COURSE_TYPE course, STAGE_TYPE stage) {
            return this._sData._StageChallengeNum[GetNumOfArray(course, stage)];
        }

        /// <summary>
        /// コースのステージクリア数を返す
        /// </summary>
        public int GetStageClearNum(COURSE_TYPE course, STAGE_TYPE stage) {
            return this._sData._StageClearNum[GetNumOfArray(course, stage)];
        }

        /// <summary>
        /// ステージの星の獲得数を返す
        /// </summary>
        public int GetStageStarNum(COURSE_TYPE course, STAGE_TYPE stage) {
            return this._sData._StageStarNum[GetNumOfArray(course, stage)];
        }

        /// <summary>
        /// ステージが開放されているかどうか
        /// </summary>
        public bool StageOpenCheck(COURSE_TYPE course, STAGE_TYPE stage) {
            // A stage in a course that is not open is never open.
            if (!this.CourseOpenCheck(course)) {
                return false; //未開放コースだったらfalse
            }
            //ステージが一つ前のステージをクリアしていればtrue（最初のステージはtrue）
            if ((int)stage == 0) {
                return true;
            }
            if (this._sData._StageClearNum[GetNumOfArray(course, stage - 1)] >= 1) {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 新規予約パラメータに値を書き込みます
        /// </summary>
        public bool SetNewParam(int[] newPlayerParam) {
            // Invalid input is rejected without touching _NewParam. Valid input is copied in, so
            // later changes to the caller's array do not affect it.
            if (!this._validationParam(newPlayerParam)) {
                return false;
            }

            newPlayerParam.CopyTo(this._NewParam, 0);
            return true;
        }

        public bool ApplyNewParam() {
            // Validation runs again because the required total depends on the current level, which
            // may have changed since SetNewParam. _NewParam starts as all zeros, so applying it
            // before any SetNewParam fails.
            if (!this._validationParam(this._NewParam)) {
                return false;
            }
            Debug.Log("ApplyNewParam()");
            this._NewParam.CopyTo(this._sData._PlayerParam,0);
            return true;
        }


        /// <summary>
        /// 検証するだけ
        /// </summary>
        public bool ValidationParam(int[] Param) {
            return this._validationParam(Param);
        }


        /// <summary>
        /// The previous boost is cleared first. The integer overload of Random.Range excludes its
        /// maximum, hence KAI + 1 so that KAI can be picked.
        /// </summary>
        public ABILITY_TYPE BoostParamOn() {
            BoostParamOff();
            int boostedParam = UnityEngine.Random.Range((int)ABILITY_TYPE.POW, (int)ABILITY_TYPE.KAI + 1);
            _BoostParam[boostedParam] = _addParamNumByPlayAdMovie;
            return(ABILITY_TYPE)boostedParam;
        }
        public void BoostParamOff() {
            for (int i = 0; i < _BoostParam.Length; i++) {
                _BoostParam[i] = 0;
            }
            
            return;
        }

        /// <summary>
        /// True while any ability carries a boost.
        /// </summary>
        public bool CheckBoostParam() {
            for (int i = 0; i < _BoostParam.Length; i++ ) {
                if (_BoostParam[i] > 0) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Types not listed in the switch return the placeholder text.
        /// </summary>
        public string GetPlayerParamName(ABILITY_TYPE type) {
            string retStr = "（未設定）";
            switch (type) {
                case ABILITY_TYPE.POW:
                    retStr = "ちから";
                    break;
                case ABILITY_TYPE.SPR:
                    retStr = "せいしん";
                    break;
                case ABILITY_TYPE.KAI:
                    retStr = "きあい";
                    break;
                case ABILITY_TYPE.VIT:
                    retStr = "たいりょく";
                    break;
            }
            return retStr;
        }


        /// <summary>
        /// セーブデータから自分のキャラのプレイヤー情報をロードする
        /// </summary>
        public void UpdateLoad() {
            // Points _sData at the loaded slot for this character. For a character with no case,
            // the current data is kept.
            SaveLoadManager saveLoadMgr = SaveLoadManager.GetInstance();
            switch (this._ManagedCharacter) {
                case PLAYER_CHARACTER.Cat01:
                    this._sData = saveLoadMgr.PlayerData;
                    break;
                case PLAYER_CHARACTER.Fox01:
                    this._sData = saveLoadMgr.AnotherPlayerData_Fox01;
                    break;
                case PLAYER_CHARACTER.Cow01:
                    this._sData = saveLoadMgr.AnotherPlayerData_Cow01;
                    break;
                case PLAYER_CHARACTER.Penguin01:
                    this._sData = saveLoadMgr.AnotherPlayerData_Penguin01;
                    break;
            }
        }

        /// <summary>
        /// セーブデータに自分のキャラクターのプレイ情報をセーブする
        /// </summary>
        public void UpdateSave(){
            // The reverse of UpdateLoad: stores this character's save object into its
            // SaveLoadManager slot.
            SaveLoadManager saveLoadMgr = SaveLoadManager.GetInstance();
            switch (this._ManagedCharacter)
            {
                case PLAYER_CHARACTER.Cat01:
                    saveLoadMgr.PlayerData = this._sData;
                    break;
                case PLAYER_CHARACTER.Fox01:
                    saveLoadMgr.AnotherPlayerData_Fox01 = this._sData;
                    break;
                case PLAYER_CHARACTER.Cow01:
                    saveLoadMgr.AnotherPlayerData_Cow01 = this._sData;
                    break;
                case PLAYER_CHARACTER.Penguin01:
                    saveLoadMgr.AnotherPlayerData_Penguin01 = this._sData;
                    break;
            }
        }
        //↓P R I V A T E↓

        /// <summary>
        /// 経験値を参照して自身のレベルを返す
        /// </summary>
        private int _GetLevel() {
            // The level is the index of the first threshold above current EXP. For example, 130
            // EXP passes 0, 49 and 123 and stops at 233 (index 3), giving level 3. EXP at or above
            // 40576 gives 40.
            for(int i = 0; i < _expForLevelUp.Length; i++){
                if (_expForLevelUp[i] > this._sData._PlayerExp) {
                    return i;
                }
            }
            return _expForLevelUp.Length;
        }


        /// <summary>
        /// プレイヤーが勝ったかどうか
        /// </summary>
        private bool _WinCheck(GAME_RESULT _result) {
            // Only the three WIN results count as a win. Every other GAME_RESULT is a loss.
            if (_result == GAME_RESULT.WIN_KO || _result == GAME_RESULT.WIN_TKO || _result == GAME_RESULT.WIN_JUDGE) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 現在の星の獲得数を返す
        /// </summary>
        private int _GetTotalStarNum() {
            int totalStarNum = 0;
            // Sums every one of the 512 star slots, not only the slots of known stages.
            for(int i = 0; i < this._sData._StageStarNum.Length; i++) {
                totalStarNum += this._sData._StageStarNum[i];
            }
            return totalStarNum;
        }


        /// <summary>
        /// 現在のステージの星の累積を更新し、星の獲得数を返します
        /// </summary>
        private int _UpdateStarNum(PlayerBattleResult result) {
            //星を使用状態から引っ張ってくる
            int starNum = this._EvaluationStarNum(result);

            // Keeps the best rating ever earned on this stage, so a worse replay never lowers it.
            if (this._sData._StageStarNum[GetNumOfArray(this._CurrentCourse, this._CurrentStage)] < starNum) {
                this._sData._StageStarNum[GetNumOfArray(this._CurrentCourse, this._CurrentStage)] = starNum; 
            }

            return this._sData._StageStarNum[GetNumOfArray(this._CurrentCourse, this._CurrentStage)];
        }

        
        
        /// <summary>
        /// リザルトから星の獲得数を計算して返します
        /// </summary>
        private int _EvaluationStarNum(PlayerBattleResult result) {

            int starNum = 0;
            int penalty = 0;
            //負けなら星なし
            if (result.IsWin == false) {
                return 0;
            }

            //最速クリア（2ラウンド以下優先）を優先しつつ、ダウンもなしで星がつくように

            //2ラウンド以上使うと一つ。
            penalty += result.EndRound - 1;
            //ダウン1回につき二つ
            penalty += result.PlayerDownCount * 2;

            if (penalty <= 1) {
                starNum = 3;
            } else if (penalty <= 4) {
                starNum = 2;
            } else {
                starNum = 1;
            }

            return starNum;
        }


        /// <summary>
        /// コース内ボスが撃破されている回数を取得します
        /// </summary>
        private int _GetBossDefeatNum(COURSE_TYPE course) {
            // The boss is the course's last stage, so its clear count is the boss defeat count. A
            // course with no stages gives 0.
            int stageNum = StageCData.GetTotalStageNum(course);
            if (stageNum < 1) {
                return 0;
            }
            STAGE_TYPE stage = (STAGE_TYPE)(stageNum - 1);
            return this._sData._StageClearNum[GetNumOfArray(course, stage)];
        }


        /// <summary>
        /// 特定のステージにおけるプレイヤデータの配列数を返す
        /// </summary>
        private int GetNumOfArray(COURSE_TYPE course, STAGE_TYPE stage) {
            return GetNumOfArray((int)course, (int)stage);
        }


        /// <summary>
        /// 特定のステージにおけるプレイヤデータの配列数を返す
        /// </summary>
        private int GetNumOfArray(int course, int stage) {
            // Flattens a course and stage into one slot as course * STAGE_TYPE.NUM + stage. Either
            // value outside its enum range gives -1.
            if (course < 0) { return -1; }
            if (course >= (int)COURSE_TYPE.NUM) { return -1; }
            if (stage < 0) { return -1; }
            if (stage >= (int)STAGE_TYPE.NUM) { return -1; }

            return (course) * (int)STAGE_TYPE.NUM + stage;
        }


        /// <summary>
        /// Paramが予約できるかどうか確認する
        /// 配列の要素数が合っているか
        /// 配列のそれぞれの要素数が、加ポイント1以上99以下であるか
        /// 配列の要素数を全部足したら「4ポイント + (現在のレベル - 1)ポイント」であるか
        /// </summary>
        private bool _validationParam(int[] Param) {

            //要素数チェック
            if (Param.Length != this._sData._PlayerParam.Length) {
                return false;
            }

            int totalP = 0;
            for (int i = 0; i < this._sData._PlayerParam.Length; i++) {
                // Each ability must lie from 1 to 99.
                if (Param[i] < _initialAbilityP) { //1未満か
                    return false;
                }
                if (Param[i] > _MaxAbilityP) { //99超過
                    return false;
                }
                totalP += Param[i];
            }
            // The total must equal 4 + (level - 1). For example, level 10 requires exactly 13
            // points.
            if (totalP != (_MinTotalAbilityP + (this._GetLevel() - 1))) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// デバッグ専用
        /// </summary>
        private void forseSetLevel(int level) {
        }

        /// <summary>
        /// フラッグを確認する
        /// </summary>
        private bool ChkFlag(uint flag){
            // True if any of the given bits is set.
            return (this._flag & flag) != 0 ? true : false;
        }
        
        /// <summary>
        /// フラグをクリアする
        /// </summary>
        private void ClrFlag() {
            this._flag = 0;
        }

        /// <summary>
        /// フラグセット
        /// </summary>
        private void SetFlag(uint flag) {
            this._flag |= flag;
        }

        /// <summary>
        /// フラグリセット
        /// </summary>
        private void ResFlag(uint flag) {
            // Clears only the given bits and leaves the rest unchanged.
            this._flag &= ~flag;
        }

        //↓P U B L I C(プロパティー)↓


        /// <summary>
        /// 現在のEXPから計算したプレイヤーレベル
        /// </summary>
        public int Level {
            get {
                return this._GetLevel();
            }
            set {
                this.forseSetLevel(value);
            }
        }


        /// <summary>
        /// 現在のEXPの合計
        /// </summary>
        public int Exp {
            get {
                return this._sData._PlayerExp;
            }
            set {
                this._sData._PlayerExp = value;
            }
        }

        /// <summary>
        /// 次のLVアップに必要なExpを返す
        /// </summary>
        public int ExpForLevelUp {
            // Returns the cumulative threshold of the next level, not the EXP still missing. At
            // level 3 this is 233. At level 40 there is no next level, so it returns -1.
            get {
                int level = this._GetLevel();
                if (level < _expForLevelUp.Length) {
                    return _expForLevelUp[this._GetLevel()];
                }else{
                    return -1;
                }
            }
        }

        /// <summary>
        /// Status、つまり能力値（未補正）を返す。
        /// </summary>
        public int[] Ability {
            get {
                // Returns the saved array itself, so writes into it change the save data directly,
                // bypassing MoveAbility's range checks.
                return this._sData._PlayerParam;
            }
        }

        /// <summary>
        /// Statusにキャラクター補正とブースト補正を足した値を返す
        /// </summary>
        public int[] AbilityTotal {
            get {
                // A new array is built on each access: raw points plus character offset plus
                // boost.
                int[] total = new int[(int)ABILITY_TYPE.NUM];
                for (int i = 0; i < (int)ABILITY_TYPE.NUM; i++) {
                    total[i] = this._sData._PlayerParam[i];
                    total[i] += this._FighterBasicParam[i];
                    total[i] += this._BoostParam[i];
                }
                return total;
            }
        }

        /// <summary>
        /// 最大HP
        /// </summary>
        public int MaxHP {
            // Each ability point above 1 adds HP, so every ability at 1 gives exactly 100.
            get {
                int retVal = _initialHP;
                //たいりょくが1を超えた分、ポイント当たりHP増加
                retVal += (this.AbilityTotal[(int)ABILITY_TYPE.VIT] - 1) * _addedHpByVitality;
                //きあいが1を超えた分、ポイント当たりHP増加
                retVal += (this.AbilityTotal[(int)ABILITY_TYPE.KAI] - 1) * _addedHpByKiai;
                return retVal;
            }
        }

        /// <summary>
        /// 最大SP
        /// </summary>
        public int MaxSP {
            get {
                // A fixed value that ability points do not affect.
                return _initialMaxSP;
            }
        }

        /// <summary>
        /// 初期SP
        /// </summary>
        public int InitSP {
            get {
                int retVal = _initialSP;
                //せいしんが1を超えた分で基礎SP増加
                retVal += (this.AbilityTotal[(int)ABILITY_TYPE.SPR] - 1) * _addedInitSpBySpirit;
                //きあいが1を超えた分でさらに増加
                retVal += (this.AbilityTotal[(int)ABILITY_TYPE.KAI] - 1) * _addedInitSpByKiai;
                return retVal;
            }
        }

        /// <summary>
        /// 基礎攻撃力
        /// </summary>
        public int BaseAttackP {
            get {
                int retVal = _initialAttackP;
                //ちからが1を超えた分で増額
                retVal += (this.AbilityTotal[(int)ABILITY_TYPE.POW] - 1) * _addedAttackPointByPower;
                //きあいが1を超えた分でさらに増額
                retVal += (this.AbilityTotal[(int)ABILITY_TYPE.KAI] - 1) * _addedAttackPointByKiai;
                return retVal;
            }
        }

        /// <summary>
        /// 基礎防御力
        /// </summary>
        public int BaseDefenceP {
            get {
                return _initialDefeceP;
            }
        }
        
        public SKILL_TYPE EquippedNormalAttack {
            get {
                return (SKILL_TYPE)this._sData._EquippedSkillID[(int)EQUIP_TYPE.NORMAL_ATTACK];
            }
            set {
                // Values outside the normal-attack range are silently ignored, and the old skill
                // stays equipped.
                if ((int)value < (int)SKILL_TYPE.N_START || (int)value > (int)SKILL_TYPE.N_END) {
                    return;
                }
                this._sData._EquippedSkillID[(int)EQUIP_TYPE.NORMAL_ATTACK] = (int)value;
            }
        }

        public SKILL_TYPE EquippedSpecialAttack {
            get {
                return (SKILL_TYPE)this._sData._EquippedSkillID[(int)EQUIP_TYPE.SPECIAL_ATTACK];
            }
            set {
                // Values outside the special-attack range are silently ignored in the same way.
                if ((int)value < (int)SKILL_TYPE.S_START || (int)value > (int)SKILL_TYPE.S_END) {
                    return;
                }
                this._sData._EquippedSkillID[(int)EQUIP_TYPE.SPECIAL_ATTACK] = (int)value;
            }
        }

        /// <summary>
        /// バトル挑戦合計
        /// </summary>
        public int BattleTotalNum {
            get {
                int retVal = 0;
                // Sums challenges over all slots.
                for (int i = 0; i < this._sData._StageChallengeNum.Length; i++) {
                    retVal += this._sData._StageChallengeNum[i];
                }
                return retVal;
            }
        }

        /// <summary>
        /// バトル勝利合計
        /// </summary>
        public int BattleWinTotalNum {
            get {
                int retVal = 0;
                // Sums clears over all slots, which counts wins on every stage.
                for (int i = 0; i < this._sData._StageClearNum.Length; i++) {
                    retVal += this._sData._StageClearNum[i];
                }
                return retVal;
            }
        }

        /// <summary>
        /// 現在の選択コース
        /// </summary>
        public COURSE_TYPE CurrentCourse {
            get {
                return this._CurrentCourse;
            }
        }

        /// <summary>
        /// 現在選択ステージ
        /// </summary>
        public STAGE_TYPE CurrentStage {
            get {
                return this._CurrentStage;
            }
        }

        /// <summary>
        /// コース毎のボスクリア回数を配列で返す
        /// </summary>
        public int[] CourseClearNum {
            get {
                // Index i holds the last-stage clear count of course i.
                int[] retVal = new int[(int)COURSE_TYPE.NUM];
                for (int i = 0; i < (int)COURSE_TYPE.NUM; i++) {
                    retVal[i] = this._GetBossDefeatNum((COURSE_TYPE)i);
                }
                return retVal;
            }
        }

        //スタミナ系
        public int CurrentStamina {
            get {
                return this._sData._CurrentStamina;
            }

            // Stored as given, with no range check.
            set {
                this._sData._CurrentStamina = value;
            }
        }

        public DateTime BaseStaminaTime {
            get {
                return this._sData._BaseStaminaTime;
            }

            set {
                this._sData._BaseStaminaTime = value;
            }
        }
        public DateTime StaminaServiceTime {
            get {
                return this._sData._StaminaServiceTime;
            }

            set {
                this._sData._StaminaServiceTime = value;
            }
        }

        //戦いのポイント系
        public int CurrentTipsNum {
            get {
                return this._sData._CurrentTipsNum;
            }

            set {
                this._sData._CurrentTipsNum = value;
            }
        }

    }

    /// <summary>
    /// プレイヤーのバトルを予約するクラス
    /// </summary>
    public class PlayerBattleResult {
        //掲示板
        public COURSE_TYPE CourseType;
        /// <summary>
        /// The stage that was played, taken before SetBattleResult advances the current stage.
        /// </summary>
        public int StageNum;

        public GAME_RESULT GameResult;
        public bool IsWin;
        public bool IsNextStageExist;

        public int BeforeExp;
        public int AfterExp;
        public int BeforeLV;
        public int AfterLV;
        public int AddedExp;
        /// <summary>
        /// Reset to 0 when the EXP cap cuts the gain.
        /// </summary>
        public int BonusExp;

        public int BeforeStarNum;
        public int AfterStarNum;
        public int ThisGameStarNum;

        public int PlayerDownCount;
        public int EndRound;

        /// <summary>
        /// True only for a win on a stage with no next stage, meaning the course's last stage.
        /// </summary>
        public bool IsCourseClear {
            get {
                if (IsWin && !IsNextStageExist) {
                    return true;
                } else {
                    return false;
                }
            }
        }

    }


    /// <summary>
    /// プレイヤの状態をセーブするクラス
    /// セーブする値だけここに入ってればOK
    /// </summary>
    public class PlayerDataForSave {
        //プレイヤーデータ記録
        public int _PlayerExp = 0;
        /// <summary>
        /// Indexed by EVENT_TYPE. True means the event has been announced.
        /// </summary>
        public bool[] _CheckedEvent = new bool[(int)EVENT_TYPE.NUM];
        public int[] _PlayerParam = new int[(int)ABILITY_TYPE.NUM];
        /// <summary>
        /// A flat table of 512 per-stage slots addressed through GetNumOfArray, so COURSE_TYPE.NUM
        /// * STAGE_TYPE.NUM must stay at 512 or below.
        /// </summary>
        public int[] _StageClearNum = new int[512];
        public int[] _StageChallengeNum = new int[512];
        public int[] _StageStarNum = new int[512];
        public int[] _ItemStock = new int[(int)ITEM_TYPE.NUM];

        public int[] _EquippedSkillID = new int[(int)EQUIP_TYPE.NUM];

        //スタミナ計測系
        public int _CurrentStamina;
        /// <summary>
        /// Stamina recovery is measured starting from this time.
        /// </summary>
        public DateTime _BaseStaminaTime; //回復開始時間から回復完了時間を計測する
        public DateTime _StaminaServiceTime;//ストア再アクセスでスタミナがすべて回復する時間を計測する

        //Tips系
        public int _CurrentTipsNum;
    }

}
