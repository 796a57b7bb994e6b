/*
 * Registers the battle sound effects with the shared Lib.Audio component and plays them by enum
 * ID. Start fetches the audio component and binds each SE_ID value, cast to int, to a name and a
 * resource path. PlaySE forwards an ID to that component, so it works only after Start has set
 * _libAudio. OnDestroy walks the whole START to NUM range, stopping sounds and unregistering each
 * ID.
 */
using UnityEngine;
namespace BoxGame
{
    /// <summary>
    /// <para>ゲーム内サウンド、再生や停止</para>
    /// </summary>
    public class BattleSoundManager : MonoBehaviour
    {
        /// <summary>
        /// Stays null until Start runs, so a PlaySE call before Start would dereference null.
        /// </summary>
        private Lib.Audio _libAudio = null;

        /// <summary>
        /// The int values are the keys handed to Lib.Audio. They run upward from START in
        /// declaration order, e.g. Attack 10, Sake 11, K_Wave 33, and NUM is 34. NUM bounds the
        /// loop in OnDestroy, so new IDs belong before NUM.
        /// </summary>
        public enum SE_ID : int
        {
            /// <summary>
            /// NONE lies below START, so OnDestroy never touches it.
            /// </summary>
            NONE = -1,
            // Common
            START = 10,

            /// <summary> 攻撃 </summary>
            Attack = START,

            /// <summary> 頼んだよ</summary>
            Sake,

            /// <summary> 被ダメージ低 </summary>
            HitLow,
            /// <summary> 被ダメージ中 </summary>
            HitMid,

            /// <summary> 被ダメージ大 </summary>
            HitHi,

            /// <summary> スペシャルゲージ最大 </summary>
            GuageMAX,

            /// <summary> ガード </summary>
            Guard,

            /// <summary> スペシャルゲージ小 </summary>
            Piyori,

            /// <summary> ダウン</summary>
            Down,

            /// <summary> ジャンプ </summary>
            Jump,

            /// <summary> タメ </summary>
            Charge,

            /// <summary> 気付き </summary>
            Exclamation,

            /// <summary> ジャスト </summary>
            JustDefence,

            /// <summary> 掴み </summary>
            Grab,

            /// <summary> Kansei 戦闘終了 勝利 </summary>
            Kansei,

            /// <summary> 噴出 </summary>
            Geyser,

            /// <summary> SPフラッシュ </summary>
            SPFlash,

            /// <summary> バックダッシュ </summary>
            BackDash,

            /// <summary> ホール投げ </summary>
            ChargePunch,

            /// <summary> ホール投げ2 </summary>
            Screw,

            /// <summary> スカリデロ:からぶり</summary>
            Karaburi,

            /// <summary> 攻撃２つめ</summary>
            Attack2,

            /// <summary> 攻撃２つめ</summary>
            Reppu,

            /// <summary>カイザーウェイブ</summary>
            K_Wave,

            NUM
        }


        // Use this for initialization
        void Start()
        {            
             // GetInstance returns an object whose Lib.Audio component is fetched here and cached
             // for every later call.
             _libAudio = Lib.Audio.GetInstance().GetComponent<Lib.Audio>();

            // Each registration binds an ID to a name and a resource path under SE/Battle. The
            // path numbers do not follow the enum order; HitLow, for example, uses Battle16.
            _libAudio.RegistSE((int)SE_ID.Attack, "AttackMid", "SE/Battle/Battle00");
            _libAudio.RegistSE((int)SE_ID.Sake, "Sake", "SE/Battle/Battle01");
            _libAudio.RegistSE((int)SE_ID.HitLow, "HitLow", "SE/Battle/Battle16");
            _libAudio.RegistSE((int)SE_ID.HitMid, "HitMid", "SE/Battle/Battle02");
            _libAudio.RegistSE((int)SE_ID.HitHi, "HitHi", "SE/Battle/Battle13");
            _libAudio.RegistSE((int)SE_ID.GuageMAX, "GuageMax", "SE/Battle/Battle03");
            _libAudio.RegistSE((int)SE_ID.Guard, "Guard", "SE/Battle/Battle04");
            _libAudio.RegistSE((int)SE_ID.Down, "Down", "SE/Battle/Battle07");
            _libAudio.RegistSE((int)SE_ID.Piyori, "Piyori", "SE/Battle/Battle08");
            _libAudio.RegistSE((int)SE_ID.Jump, "Jump", "SE/Battle/Battle09");
            _libAudio.RegistSE((int)SE_ID.Charge, "Charge", "SE/Battle/Battle10");
            _libAudio.RegistSE((int)SE_ID.JustDefence, "JustDefence", "SE/Battle/Battle12");
            _libAudio.RegistSE((int)SE_ID.Grab, "Grab", "SE/Battle/Battle14");
            _libAudio.RegistSE((int)SE_ID.Kansei, "Kansei", "SE/Battle/Battle15");
            _libAudio.RegistSE((int)SE_ID.Geyser, "Geyser", "SE/Battle/Battle17");
            _libAudio.RegistSE((int)SE_ID.SPFlash, "SPFlash", "SE/Battle/Battle18");
            _libAudio.RegistSE((int)SE_ID.BackDash, "BackDash", "SE/Battle/Battle19");
            _libAudio.RegistSE((int)SE_ID.ChargePunch, "ChargePunch", "SE/Battle/Battle20");
            _libAudio.RegistSE((int)SE_ID.Screw, "Screw", "SE/Battle/Battle21");
            //スカリデロ:
            _libAudio.RegistSE((int)SE_ID.Karaburi, "Karaburi", "SE/Battle/Battle22");
            _libAudio.RegistSE((int)SE_ID.Attack2, "Karaburi", "SE/Battle/Battle23");
            _libAudio.RegistSE((int)SE_ID.Reppu, "Karaburi", "SE/Battle/Battle24");
            _libAudio.RegistSE((int)SE_ID.K_Wave, "Karaburi", "SE/Battle/Battle25");
        }

        void OnDestroy()
        {
            // Covers IDs 10 to 33. StopSE on all channels runs on every pass, before that pass
            // unregisters its ID.
            for(int id=(int)SE_ID.START; id<(int)SE_ID.NUM; id++)
            {
                _libAudio.StopSE(Lib.Audio.eSEChannel.All);
                _libAudio.UnregistSE(id);            
            }
        }

        /// <summary>
        /// SEを再生するよぉ
        /// </summary>
        public void PlaySE(SE_ID seid)
        {

            // Plays on every channel with the SEDefault(false) options. The enum is cast straight
            // to its int key, so NONE would be passed as -1.
            _libAudio.PlaySE((int)seid, Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault(false));
        }
    }
}
