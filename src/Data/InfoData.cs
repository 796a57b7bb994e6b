/*
 * Finds which special announcements (course openings and skill unlocks) are due but not yet shown,
 * and holds the display data for each one. EventChecker reads state through PlayerDataManager. An
 * event is added only when two things hold: its notified flag, read through _evCheck, is still
 * false, and its unlock condition is now met. Course events are checked for every character. Skill
 * events are checked only while Cat01 is the current character. Data is a static table of Info
 * records, one per event, each pairing an EVENT_TYPE with title, picture and logo kinds and two
 * text lines.
 */
using UnityEngine;

namespace Data {
    /// <summary>
    /// 新機能ゲットなどの特別演出に関わるデータを扱う
    /// </summary>
    
    public class InfoData {

        //いわゆる「コンストラクタ」です
        public InfoData() {
        }

        /// <summary>
        /// 未通知イベントのチェック
        /// </summary>
        /// <returns>未通知イベントのプールされた配列。要素数ゼロなら全イベント通知済み</returns>
        public static EVENT_TYPE[] EventChecker() {
            // Entries are appended in the order checked below: light, middle and heavy course,
            // then skills N01 to N03 and S00 to S03. The returned array keeps this order.
            System.Collections.Generic.List<EVENT_TYPE> list_ev = new System.Collections.Generic.List<EVENT_TYPE>();
            EVENT_TYPE et = EVENT_TYPE.Open_LightCourse;
            // Testing the notified flag first means an event already flagged never comes back. A
            // condition that is not yet met simply adds nothing this time, so the event can appear
            // on a later call.
            if (!_evCheck(et) && PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).CourseOpenCheck(COURSE_TYPE.LIGHT)) {
                list_ev.Add(et);
            }
            et = EVENT_TYPE.Open_MiddleCourse;
            if (!_evCheck(et) && PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).CourseOpenCheck(COURSE_TYPE.MIDDLE)) {
                list_ev.Add(et);
            }
            et = EVENT_TYPE.Open_HeavyCourse;
            if (!_evCheck(et) && PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).CourseOpenCheck(COURSE_TYPE.HEAVY)) {
                list_ev.Add(et);
            }
            // The seven skill checks are skipped for any other current character, so those
            // characters can only get course events from this method.
            if (PlayerDataManager.GetCurrentPlayerCharacter() == PLAYER_CHARACTER.Cat01) {
                et = EVENT_TYPE.GetSkill_N01;
                if (!_evCheck(et) && PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).SkillOpenCheck(SKILL_TYPE.N01_ONETWO_UPPER)) {
                    list_ev.Add(et);
                }
                et = EVENT_TYPE.GetSkill_N02;
                if (!_evCheck(et) && PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).SkillOpenCheck(SKILL_TYPE.N02_TAME)) {
                    list_ev.Add(et);
                }
                et = EVENT_TYPE.GetSkill_N03;
                if (!_evCheck(et) && PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).SkillOpenCheck(SKILL_TYPE.N03_SHAGAMI)) {
                    list_ev.Add(et);
                }
                et = EVENT_TYPE.GetSkill_S00;
                if (!_evCheck(et) && PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).SkillOpenCheck(SKILL_TYPE.S00_FLICKER)) {
                    list_ev.Add(et);
                }
                et = EVENT_TYPE.GetSkill_S01;
                if (!_evCheck(et) && PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).SkillOpenCheck(SKILL_TYPE.S01_GEYSER)) {
                    list_ev.Add(et);
                }
                et = EVENT_TYPE.GetSkill_S02;
                if (!_evCheck(et) && PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).SkillOpenCheck(SKILL_TYPE.S02_SCREW)) {
                    list_ev.Add(et);
                }
                et = EVENT_TYPE.GetSkill_S03;
                if (!_evCheck(et) && PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).SkillOpenCheck(SKILL_TYPE.S03_SSWORD)) {
                    list_ev.Add(et);
                }
            }
            // Each call returns a new array. A length of zero means nothing is pending.
            return list_ev.ToArray();
        }

        /// <summary>
        /// True means the event is already marked as notified in the save data's _CheckedEvent
        /// flags, which SetEventCheckedFlag sets.
        /// </summary>
        private static bool _evCheck(EVENT_TYPE et) {
            return PlayerDataManager.GetDataInstance(PLAYER_CHARACTER.NONE).GetEventCheck(et);
        }

        /// <summary>
        /// There are ten entries, and each event that EventChecker can return appears exactly once.
        /// Skills come first here while EventChecker lists courses first, so an entry's position
        /// does not match the order of the returned array; match entries by EventType instead.
        /// </summary>
        public static Info[] Data = {
            new Info(EVENT_TYPE.GetSkill_N01, INFO_TITLE_TYPE.NewSkill, INFO_PICTURE_TYPE.NewSkill_Attack02, INFO_LOGO_TYPE.Get, "「猫ワンツーアッパー」ゲット！", "使いやすいコンボ技だよ"),
            new Info(EVENT_TYPE.GetSkill_N02, INFO_TITLE_TYPE.NewSkill, INFO_PICTURE_TYPE.NewSkill_Attack03, INFO_LOGO_TYPE.Get, "「猫ためパンチ」ゲット！",     "最大ための威力はすごいよ"),
            new Info(EVENT_TYPE.GetSkill_N03, INFO_TITLE_TYPE.NewSkill, INFO_PICTURE_TYPE.NewSkill_Attack04, INFO_LOGO_TYPE.Get, "「猫しゃがみパンチ」ゲット！", "とにかく連打！ 手数で押そう"),
            new Info(EVENT_TYPE.GetSkill_S00, INFO_TITLE_TYPE.NewSkill, INFO_PICTURE_TYPE.NewSkill_Special01, INFO_LOGO_TYPE.Get, "「必殺猫フリッカー」ゲット！", "ホームに戻って装備してみよう"),
            new Info(EVENT_TYPE.GetSkill_S01, INFO_TITLE_TYPE.NewSkill, INFO_PICTURE_TYPE.NewSkill_Special02, INFO_LOGO_TYPE.Get, "「必殺猫ゲイザー」ゲット！", "練り上げた気が吹き出すよ"),
            new Info(EVENT_TYPE.GetSkill_S02, INFO_TITLE_TYPE.NewSkill, INFO_PICTURE_TYPE.NewSkill_Special03, INFO_LOGO_TYPE.Get, "「必殺猫スクリュー」ゲット！",     "振り上げた拳が嵐を呼ぶよ"),
            new Info(EVENT_TYPE.GetSkill_S03, INFO_TITLE_TYPE.NewSkill, INFO_PICTURE_TYPE.NewSkill_Special04, INFO_LOGO_TYPE.Get, "「必殺猫オーラソード」ゲット！", "その威力 ガード不能だよ"),
            new Info(EVENT_TYPE.Open_LightCourse, INFO_TITLE_TYPE.NewCourse, INFO_PICTURE_TYPE.NewCourse_Light, INFO_LOGO_TYPE.Go, "ライトコース出現！", "ここからがスタートだよ"),
            new Info(EVENT_TYPE.Open_MiddleCourse, INFO_TITLE_TYPE.NewCourse, INFO_PICTURE_TYPE.NewCourse_Middle, INFO_LOGO_TYPE.Go, "ミドルコース出現！", "さらなる強敵が待ってるよ"),
            new Info(EVENT_TYPE.Open_HeavyCourse, INFO_TITLE_TYPE.NewCourse, INFO_PICTURE_TYPE.NewCourse_Heavy, INFO_LOGO_TYPE.Go, "ヘビーコース出現！", "ヤバげな強敵が待ってるよ"),
        };
    }

    /// <summary>
    /// 新機能ゲットなどの演出に関わる情報
    /// </summary>
    public class Info {
        /// <summary>
        /// The key that ties this entry to the event returned by EventChecker and to its notified
        /// flag.
        /// </summary>
        public EVENT_TYPE EventType;
        public INFO_TITLE_TYPE TitleType;
        public INFO_PICTURE_TYPE PicType;
        public INFO_LOGO_TYPE LogoType;
        public string DescriptionL1;
        public string DescriptionL2;

        /// <summary>
        /// All six arguments are stored as given, with no checks, so null strings stay null.
        /// </summary>
        public Info(EVENT_TYPE eventType, INFO_TITLE_TYPE titleType, INFO_PICTURE_TYPE picType, INFO_LOGO_TYPE logoType, string descriptionL1, string descriptionL2) {
            EventType = eventType;
            TitleType = titleType;
            PicType = picType;
            LogoType = logoType;
            DescriptionL1 = descriptionL1;
            DescriptionL2 = descriptionL2;
        }
    }
}
