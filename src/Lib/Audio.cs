/*
 * Plays background music and sound effects through one persistent GameObject that holds 2 BGM and
 * 10 SE AudioSources, each wrapped in a small state record. Clips are first registered from
 * Resources under an id and a name. PlayBGM and PlaySE then copy a clip and its options onto a
 * named channel or onto the first free one. Update must run every frame to drive fades, scaling
 * volume by the master volume, and to return a channel to Stop when its source ends. GetInstance
 * must be called first so that Awake builds the channel lists before any other call indexes them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lib
{
    public sealed class Audio : MonoBehaviour
    {
        /// <summary>
        /// Lifecycle of one channel. Stop is the only state that auto-assignment in PlayBGM and
        /// PlaySE treats as free. None is returned only by the state getters, for a channel at or
        /// above Num.
        /// </summary>
        public enum eState : int
        {
            None    = -1,
            Stop    = 0,
            FadeIn,
            Play,
            FadeOut,
            Pause,
            Num,
        }

        /// <summary>
        /// Num (2) sizes the BGM player list. All (-1) passes every `Num &lt;= channel` range check
        /// and selects either the every-channel branch or the auto-pick branch of each method.
        /// </summary>
        public enum eBGMChannel : int
        {
            CH0 = 0,
            CH1,

            Num,
            All = -1
        }

        /// <summary>
        /// Channels CH0 to CH7 are shared. SP_CH0 (8) and SP_CH1 (9) can only be reached by naming
        /// them, because auto-assignment in PlaySE stops at FreeCHNum. Num is 10.
        /// </summary>
        public enum eSEChannel : int
        {
            CH0 = 0,
            CH1,
            CH2,
            CH3,
            CH4,
            CH5,
            CH6,
            CH7,
            SP_CH0,     // 優先度高く
            SP_CH1,

            Num,
            All = -1,

            // 汎用チャンネルの総数
            FreeCHNum = eSEChannel.SP_CH0,
        }

        /// <summary>
        /// Playback settings that PlayBGM and PlaySE copy onto a channel. Because this is a struct,
        /// default(stOption) or new stOption() leaves volume and pitch at 0, so build it through
        /// the constructor or one of the two factories.
        /// </summary>
        public struct stOption
        {
            public bool m_bLoop;
            public float m_Volume;
            public float m_Pitch;
            public float m_FadeInTime;
            public float m_FadeOutTime;

            /// <summary>
            /// Full volume, normal pitch and one-second fades; only looping is chosen by the
            /// caller.
            /// </summary>
            public stOption(bool bLoop)
            {
                m_bLoop = bLoop;
                m_Volume = 1.0f;
                m_Pitch = 1.0f;
                m_FadeInTime = 1.0f;
                m_FadeOutTime = 1.0f;
            }

            /// <summary>
            /// BGM keeps the constructor's one-second fade in and fade out.
            /// </summary>
            public static stOption BGMDefault(bool bLoop = false)
            {
                return new stOption(bLoop);

            }

            /// <summary>
            /// Zero fade times make PlaySE start at the option volume directly in Play, and make
            /// StopSE stop at once instead of fading.
            /// </summary>
            public static stOption SEDefault(bool bLoop = false)
            {
                return new stOption(bLoop)
                {
                    m_FadeInTime = 0,
                    m_FadeOutTime = 0,
                };
            }
        }

        /// <summary>
        /// Mutable per-channel record. It is a struct held in a List, so every method copies it
        /// out, edits the copy and writes it back by index. Without the write-back, state changes
        /// are lost, although calls made on m_Source still take effect because AudioSource is a
        /// reference type.
        /// </summary>
        private struct stAudioPlayer
        {
            public AudioSource m_Source;
            public eState m_State;
            public float m_FadeInTime;
            public float m_FadeOutTime;
            /// <summary>
            /// Seconds elapsed in the current fade; reset to 0 when a fade completes.
            /// </summary>
            public float m_PastTime;
            /// <summary>
            /// Target volume from the play option or from ChangeBGMVolume/ChangeSEVolume, before
            /// the master volume is applied.
            /// </summary>
            public float m_MaxVolume;
        }

        /// <summary>
        /// Static, so it is shared by every instance. It tells GetInstance whether the "Audio"
        /// GameObject already exists, and only DestroyInstance clears it.
        /// </summary>
        private static bool s_bCreated = false;

        /// <summary>
        /// Registry entry. Lookups take the first entry whose id or name matches, so a later
        /// duplicate is never played.
        /// </summary>
        private struct stBGM
        {
            public int m_ID;
            public string m_Name;
            public AudioClip m_Clip;
        }

        /// <summary>
        /// Same registry shape as stBGM, for sound effects.
        /// </summary>
        private struct stSE
        {
            public int m_ID;
            public string m_Name;
            public AudioClip m_Clip;
        }

        /// <summary>
        /// Indexed by channel number; Awake fills these once with 2 and 10 entries.
        /// </summary>
        List<stAudioPlayer> m_BGMPlayerList = new List<stAudioPlayer>();
        List<stAudioPlayer> m_SEPlayerList = new List<stAudioPlayer>();

        /// <summary>
        /// Registered clips, kept in registration order.
        /// </summary>
        List<stBGM> m_BGMList = new List<stBGM>();
        List<stSE> m_SEList = new List<stSE>();

        /// <summary>
        /// Clamped to 0..1 by their properties; only the fade steps in Update multiply them in.
        /// </summary>
        float m_BGMMasterVolume = 1.0f;
        float m_SEMasterVolume = 1.0f;

        #region 汎用関数
        // フラグ管理
        uint m_Flag;
        /// <summary>
        /// Bit 1 (value 2) records that mute was last set to true.
        /// </summary>
        const uint FLAG_SYSTEM_OFF = (1 << 1);
        bool ChkFlag(uint flag) { return ((m_Flag & flag) != 0) ? true : false; }
        void ClrFlag() { m_Flag = 0; }
        void SetFlag(uint flag) { m_Flag |= flag; }
        void ResFlag(uint flag) { m_Flag &= ~flag; }
        #endregion

        #region 生成関連
        private Audio() { }

		/// <summary>
		/// On the first call this creates the "Audio" GameObject, and AddComponent runs Awake on
		/// it. Later calls look the object up by that name with GameObject.Find, so the name must
		/// stay "Audio" for this to keep returning the same object.
		/// </summary>
		public static GameObject GetInstance()
        {
            if (s_bCreated)
            {
                return GameObject.Find("Audio");
            }
            else
            {
                var go = new GameObject("Audio");
                go.AddComponent<Audio>();
                s_bCreated = true;
                return go;
            }

        }

        /// <summary>
        /// Destroys the found object and clears the flag, so the next GetInstance builds a fresh
        /// one with empty registries and stopped channels.
        /// </summary>
        public static void DestroyInstance()
        {
            if (s_bCreated)
            {
                GameObject go = GameObject.Find("Audio");
                Destroy(go);
                s_bCreated = false;
            }
        }

		public static bool bCreated
		{
			get{
				return s_bCreated;
			}
		}

        /// <summary>
        /// Adds one AudioSource per BGM channel and one per SE channel, 12 in all, to this
        /// GameObject. The Count checks stop a repeated Awake from adding more sources.
        /// DontDestroyOnLoad keeps the sources and registries alive across scene loads.
        /// </summary>
        public void Awake()
        {
            // 各チャンネルにAudioSourceを追加
            if (0 == m_BGMPlayerList.Count)
            {
                for (int i = 0; i < (int)eBGMChannel.Num; ++i)
                {
                    stAudioPlayer st;

                    // Each channel owns its own source, so channels can sound at the same time.
                    st.m_Source = base.gameObject.AddComponent<AudioSource>();
                    st.m_State = eState.Stop;
                    st.m_FadeInTime = 0;
                    st.m_FadeOutTime = 0;
                    st.m_PastTime = 0;
                    st.m_MaxVolume = 0;
                    m_BGMPlayerList.Add(st);
                }
            }

            if (0 == m_SEPlayerList.Count)
            {
                for (int i = 0; i < (int)eSEChannel.Num; ++i)
                {
                    stAudioPlayer st;

                    st.m_Source = base.gameObject.AddComponent<AudioSource>();
                    st.m_State = eState.Stop;
                    st.m_FadeInTime = 0;
                    st.m_FadeOutTime = 0;
                    st.m_PastTime = 0;
                    st.m_MaxVolume = 0;
                    m_SEPlayerList.Add(st);
                }
            }


            DontDestroyOnLoad(base.gameObject);
        }

        /// <summary>
        /// The getter reads only the flag. The setter mutes or unmutes every source directly and
        /// leaves volumes, states and fades untouched, so a muted channel keeps advancing through
        /// its fade and its clip.
        /// </summary>
        public bool mute
        {
            get { return ChkFlag(FLAG_SYSTEM_OFF); }

            set
            {
                if (value)
                {
                    for (int i = 0; i < (int)eBGMChannel.Num; ++i)
                    {
                        m_BGMPlayerList[i].m_Source.mute = true;
                    }
                    for (int i = 0; i < (int)eSEChannel.Num; ++i)
                    {
                        m_SEPlayerList[i].m_Source.mute = true;
                    }
                    SetFlag(FLAG_SYSTEM_OFF);
                }
                else
                {
                    for (int i = 0; i < (int)eBGMChannel.Num; ++i)
                    {
                        m_BGMPlayerList[i].m_Source.mute = false;
                    }
                    for (int i = 0; i < (int)eSEChannel.Num; ++i)
                    {
                        m_SEPlayerList[i].m_Source.mute = false;
                    }
                    ResFlag(FLAG_SYSTEM_OFF);
                }
            }
        }
        #endregion

        #region 更新関連
        /// <summary>
        /// Advances each channel's fade by Time.deltaTime and writes the resulting volume. Example
        /// fade-in: max volume 0.8, master 0.5, fade-in time 2 s and 0.5 s elapsed give 0.8 × 0.5 ×
        /// 0.5 / 2 = 0.1.
        /// </summary>
        public void Update()
        {
            for (int i = 0; i < (int)eBGMChannel.Num; ++i)
            {
                stAudioPlayer st = m_BGMPlayerList[i];

                if (eState.FadeIn == st.m_State)
                {
                    st.m_PastTime += Time.deltaTime;
                    if (st.m_PastTime >= st.m_FadeInTime)
                    {
                        // On the frame the fade completes, elapsed time resets and the channel
                        // settles in Play at its full scaled volume.
                        st.m_PastTime = 0;
                        st.m_State = eState.Play;
                        st.m_Source.volume = st.m_MaxVolume * m_BGMMasterVolume;
                    }
                    else
                    {
                        st.m_Source.volume = st.m_MaxVolume * m_BGMMasterVolume * st.m_PastTime / st.m_FadeInTime;
                    }
                }
                else if (eState.FadeOut == st.m_State)
                {
                    st.m_PastTime += Time.deltaTime;
                    if (st.m_PastTime >= st.m_FadeOutTime)
                    {
                        // A finished fade-out stops the source and sets its volume to 0. PlayBGM
                        // sets the volume again before the next play.
                        st.m_PastTime = 0;
                        st.m_State = eState.Stop;
                        st.m_Source.Stop();
                        st.m_Source.volume = 0;
                    }
                    else
                    {
                        // Example fade-out: max 0.8, master 0.5, fade-out time 2 s and 1.5 s
                        // elapsed give 0.8 × 0.5 × (2 − 1.5) / 2 = 0.1.
                        st.m_Source.volume = st.m_MaxVolume * m_BGMMasterVolume * (st.m_FadeOutTime - st.m_PastTime) / st.m_FadeOutTime;
                    }
                }

                // IsPlayingBGM reads the stored list entry, not st, and counts FadeIn, Play and
                // FadeOut. A non-looping clip that ended on its own therefore returns to Stop
                // here. Pause is not counted, so a paused source, which reports that it is not
                // playing, keeps its state.
                if (IsPlayingBGM((eBGMChannel)i) && (!st.m_Source.isPlaying))
                {
                    // 再生終了したので止める
                    st.m_State = eState.Stop;
                }

                // Write back the edited copy; see stAudioPlayer.
                m_BGMPlayerList[i] = st;
            }



            // Same fade and end-of-clip handling as the BGM loop, over all 10 SE channels and with
            // the SE master volume.
            for (int i = 0; i < (int)eSEChannel.Num; ++i)
            {
                stAudioPlayer st = m_SEPlayerList[i];

                if (eState.FadeIn == st.m_State)
                {
                    st.m_PastTime += Time.deltaTime;
                    if (st.m_PastTime >= st.m_FadeInTime)
                    {
                        st.m_PastTime = 0;
                        st.m_State = eState.Play;
                        st.m_Source.volume = st.m_MaxVolume * m_SEMasterVolume;
                    }
                    else
                    {
                        st.m_Source.volume = st.m_MaxVolume * m_SEMasterVolume * st.m_PastTime / st.m_FadeInTime;
                    }
                }
                else if (eState.FadeOut == st.m_State)
                {
                    st.m_PastTime += Time.deltaTime;
                    if (st.m_PastTime >= st.m_FadeOutTime)
                    {
                        st.m_PastTime = 0;
                        st.m_State = eState.Stop;
                        st.m_Source.Stop();
                        st.m_Source.volume = 0;
                    }
                    else
                    {
                        st.m_Source.volume = st.m_MaxVolume * m_SEMasterVolume * (st.m_FadeOutTime - st.m_PastTime) / st.m_FadeOutTime;
                    }
                }

                if (IsPlayingSE((eSEChannel)i) && (!st.m_Source.isPlaying))
                {
                    // 再生終了したので止める
                    st.m_State = eState.Stop;
                }

                m_SEPlayerList[i] = st;
            }
        }
        #endregion

        #region BGM操作
        /// <summary>
        /// Loads the clip from a Resources path. A missing asset, or one that is not an AudioClip,
        /// gives a null clip that is still registered. Ids and names are not checked for
        /// duplicates.
        /// </summary>
        public void RegistBGM(int id, string name, string filePath)
        {
            AudioClip clip = Resources.Load(filePath, typeof(AudioClip)) as AudioClip;

            var st = new stBGM
            {
                m_ID = id,
                m_Name = name,
                m_Clip = clip,
            };

            m_BGMList.Add(st);
        }

        /// <summary>
        /// Clears the registry only; clips already assigned to channels keep playing.
        /// </summary>
        public void UnregistBGM()
        {
            m_BGMList.Clear();
        }

        /// <summary>
        /// Removes only the first entry with this id and reports whether one was found.
        /// </summary>
        public bool UnregistBGM(int id)
        {
            for (int i = 0; i < m_BGMList.Count; ++i)
            {
                if (id == m_BGMList[i].m_ID)
                {
                    m_BGMList.Remove(m_BGMList[i]);         
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same as the id overload, matching by name.
        /// </summary>
        public bool UnregistBGM(string name)
        {
            for (int i = 0; i < m_BGMList.Count; ++i)
            {
                if (name == m_BGMList[i].m_Name)
                {
                    m_BGMList.Remove(m_BGMList[i]);
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Returns false when the channel is at or above Num, when All finds no stopped channel, or
        /// when the id is not registered. In each of these cases no channel is changed.
        /// </summary>
        public bool PlayBGM(int id, eBGMChannel channel, stOption option)
        {
            if ((int)eBGMChannel.Num <= (int)channel)
            {
                return false;
            }

            // チャンネルの自動割当て
            if (eBGMChannel.All == channel)
            {
                // Picks the lowest-numbered channel in Stop. Channels that are fading, paused or
                // playing are never taken, so when both are busy the call fails instead of cutting
                // one off.
                for (int i = 0; i < (int)eBGMChannel.Num; ++i)
                {
                    if (eState.Stop == m_BGMPlayerList[i].m_State)
                    {
                        channel = (eBGMChannel)i;
                        break;
                    }
                }
                // Still All means the loop found no stopped channel.
                if (eBGMChannel.All == channel)
                {
                    return false;
                }
            }


            bool bRet = false;
            for (int i = 0; i < m_BGMList.Count; ++i)
            {
                stBGM st = m_BGMList[i];
                if (id == st.m_ID)
                {
                    // A named channel is taken over whatever its state. The options overwrite its
                    // clip, loop, pitch and both fade times.
                    stAudioPlayer ch_st = m_BGMPlayerList[(int)channel];

                    ch_st.m_Source.clip = st.m_Clip;
                    ch_st.m_Source.loop = option.m_bLoop;
                    ch_st.m_Source.pitch = option.m_Pitch;
                    ch_st.m_FadeInTime = option.m_FadeInTime;
                    ch_st.m_FadeOutTime = option.m_FadeOutTime;
                    // A positive fade-in starts silent in FadeIn, and Update ramps the volume
                    // toward m_MaxVolume. A fade-in of zero or less goes straight to Play at the
                    // option volume.
                    if (ch_st.m_FadeInTime > 0)
                    {
                        ch_st.m_Source.volume = 0;
                        ch_st.m_State = eState.FadeIn;
                    }
                    else
                    {
                        ch_st.m_Source.volume = option.m_Volume;
                        ch_st.m_State = eState.Play;
                    }
                    // Stored in both branches, because the fades in Update scale from it.
                    ch_st.m_MaxVolume = option.m_Volume;


                    // Play is called in both branches, so a fade-in starts the clip at volume 0.
                    ch_st.m_Source.Play();

                    m_BGMPlayerList[(int)channel] = ch_st;
                    bRet = true;

                    break;
                }
            }


            return bRet;
        }


        /// <summary>
        /// Name-keyed twin of the id overload, with the same channel choice and start-up.
        /// </summary>
        public bool PlayBGM(string name, eBGMChannel channel, stOption option)
        {
            if ((int)eBGMChannel.Num <= (int)channel)
            {
                return false;
            }

            // チャンネルの自動割当て
            if (eBGMChannel.All == channel)
            {
                for (int i = 0; i < (int)eBGMChannel.Num; ++i)
                {
                    if (eState.Stop == m_BGMPlayerList[i].m_State)
                    {
                        channel = (eBGMChannel)i;
                        break;
                    }
                }
                if (eBGMChannel.All == channel)
                {
                    return false;
                }
            }


            bool bRet = false;
            for (int i = 0; i < m_BGMList.Count; ++i)
            {
                stBGM st = m_BGMList[i];
                if (name == st.m_Name)
                {
                    stAudioPlayer ch_st = m_BGMPlayerList[(int)channel];

                    ch_st.m_Source.clip = st.m_Clip;
                    ch_st.m_Source.loop = option.m_bLoop;
                    ch_st.m_Source.pitch = option.m_Pitch;
                    ch_st.m_FadeInTime = option.m_FadeInTime;
                    ch_st.m_FadeOutTime = option.m_FadeOutTime;
                    if (ch_st.m_FadeInTime > 0)
                    {
                        ch_st.m_Source.volume = 0;
                        ch_st.m_State = eState.FadeIn;
                    }
                    else
                    {
                        ch_st.m_Source.volume = option.m_Volume;
                        ch_st.m_State = eState.Play;
                    }
                    ch_st.m_MaxVolume = option.m_Volume;


                    ch_st.m_Source.Play();

                    m_BGMPlayerList[(int)channel] = ch_st;
                    bRet = true;

                    break;
                }
            }


            return bRet;

        }

        /// <summary>
        /// With a positive fade-out time the channel only enters FadeOut, and Update stops the
        /// source when the fade ends; otherwise it stops now. The fade time used is the one stored
        /// by the last PlayBGM on that channel.
        /// </summary>
        public void StopBGM(eBGMChannel channel)
        {
            if ((int)eBGMChannel.Num <= (int)channel)
            {
                return;
            }

            // All touches every channel, stopped ones included. A stopped channel that has a
            // fade-out time enters FadeOut, and Update returns it to Stop on the next frame
            // because its source is not playing.
            if (eBGMChannel.All == channel)
            {
                for (int i = 0; i < (int)eBGMChannel.Num; ++i)
                {
                    stAudioPlayer st = m_BGMPlayerList[i];
                    if (st.m_FadeOutTime > 0)
                    {
                        st.m_State = eState.FadeOut;
                    }
                    else
                    {
                        st.m_State = eState.Stop;
                        st.m_Source.Stop();
                    }
                    m_BGMPlayerList[i] = st;
                }
            }
            else
            {
                stAudioPlayer st = m_BGMPlayerList[(int)channel];
                if (st.m_FadeOutTime > 0)
                {
                    // フェードアウト付き
                    st.m_State = eState.FadeOut;
                }
                else
                {
                    st.m_State = eState.Stop;
                    st.m_Source.Stop();
                }
                m_BGMPlayerList[(int)channel] = st;
            }
        }

        /// <summary>
        /// Stops immediately, whatever the fade-out time or the current state.
        /// </summary>
        public void ForceStopBGM(eBGMChannel channel)
        {
            if ((int)eBGMChannel.Num <= (int)channel)
            {
                return;
            }

            if (eBGMChannel.All == channel)
            {
                for (int i = 0; i < (int)eBGMChannel.Num; ++i)
                {
                    stAudioPlayer st = m_BGMPlayerList[i];
                    {
                        st.m_State = eState.Stop;
                        st.m_Source.Stop();
                    }
                    m_BGMPlayerList[i] = st;
                }
            }
            else
            {
                stAudioPlayer st = m_BGMPlayerList[(int)channel];
                {
                    st.m_State = eState.Stop;
                    st.m_Source.Stop();
                }
                m_BGMPlayerList[(int)channel] = st;
            }
        }

        /// <summary>
        /// Sets Pause whatever the current state is, except that All leaves stopped channels
        /// stopped. This drops an unfinished fade, because Resume then goes straight to Play at the
        /// current volume.
        /// </summary>
        public void PauseBGM(eBGMChannel channel)
        {
            if ((int)eBGMChannel.Num <= (int)channel)
            {
                return;
            }

            if (eBGMChannel.All == channel)
            {
                for (int i = 0; i < (int)eBGMChannel.Num; ++i)
                {
                    stAudioPlayer st = m_BGMPlayerList[i];
                    if (eState.Stop == st.m_State) continue;
                    st.m_State = eState.Pause;
                    st.m_Source.Pause();
                    m_BGMPlayerList[i] = st;
                }
            }
            else
            {
                stAudioPlayer st = m_BGMPlayerList[(int)channel];
                st.m_State = eState.Pause;
                st.m_Source.Pause();
                m_BGMPlayerList[(int)channel] = st;
            }
        }

        /// <summary>
        /// Only channels in Pause change, and they go to Play; every other state, including Stop,
        /// is written back unchanged.
        /// </summary>
        public void ResumeBGM(eBGMChannel channel)
        {
            if ((int)eBGMChannel.Num <= (int)channel)
            {
                return;
            }

            if (eBGMChannel.All == channel)
            {
                for (int i = 0; i < (int)eBGMChannel.Num; ++i)
                {
                    stAudioPlayer st = m_BGMPlayerList[i];
                    if (eState.Pause == st.m_State)
                    {
                        st.m_State = eState.Play;
                        st.m_Source.Play();
                    }
                    m_BGMPlayerList[i] = st;
                }
            }
            else
            {
                stAudioPlayer st = m_BGMPlayerList[(int)channel];
                if (eState.Pause == st.m_State)
                {
                    st.m_State = eState.Play;
                    st.m_Source.Play();
                }
                m_BGMPlayerList[(int)channel] = st;
            }
        }

        /// <summary>
        /// For All, reports Play if any channel is in Play, FadeIn or FadeOut, and Stop otherwise,
        /// so paused channels read as Stop. A single channel returns its exact state, and a channel
        /// at or above Num returns None.
        /// </summary>
        public eState GetBGMState(eBGMChannel channel)
        {
            if ((int)eBGMChannel.Num <= (int)channel)
            {
                return eState.None;
            }


            if (eBGMChannel.All == channel)
            {
                for (int i = 0; i < (int)eBGMChannel.Num; ++i)
                {
                    if (eState.Play == m_BGMPlayerList[i].m_State)
                    {
                        return eState.Play;
                    }
                    else if (eState.FadeIn == m_BGMPlayerList[i].m_State)
                    {
                        return eState.Play;
                    }
                    else if (eState.FadeOut == m_BGMPlayerList[i].m_State)
                    {
                        return eState.Play;
                    }
                }

                return eState.Stop;
            }
            else
            {
                return m_BGMPlayerList[(int)channel].m_State;
            }
        }

        /// <summary>
        /// True for Play, FadeIn and FadeOut; false for Stop, Pause and None. Update relies on this
        /// to detect clips that ended by themselves.
        /// </summary>
        public bool IsPlayingBGM(eBGMChannel channel)
        {
            eState state = GetBGMState(channel);

            if (eState.Play == state)
            {
                return true;
            }
            else if (eState.FadeIn == state)
            {
                return true;
            }
            else if (eState.FadeOut == state)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only channels in exactly Play change, so a fading channel keeps its old target. The new
        /// value goes to both m_MaxVolume and the source volume, without the master volume. Always
        /// returns true, even when nothing changed or when the channel is at or above Num, where
        /// GetBGMState yields None.
        /// </summary>
        public bool ChangeBGMVolume(eBGMChannel channel, float volume)
        {
            if (eBGMChannel.All == channel)
            {
                for (int i = 0; i < (int)eBGMChannel.Num; ++i)
                {
                    if (eState.Play == GetBGMState((eBGMChannel)i))
                    {
                        stAudioPlayer st = m_BGMPlayerList[i];

                        st.m_MaxVolume = volume;
                        st.m_Source.volume = volume;
                        m_BGMPlayerList[i] = st;
                    }
                }
            }
            else
            {
                if (eState.Play == GetBGMState(channel))
                {
                    stAudioPlayer st = m_BGMPlayerList[(int)channel];

                    st.m_MaxVolume = volume;
                    st.m_Source.volume = volume;
                    m_BGMPlayerList[(int)channel] = st;
                }
            }

            return true;
        }

        /// <summary>
        /// Clamped to 0..1, so 1.5 becomes 1 and −0.2 becomes 0. A new value reaches a channel's
        /// volume only at that channel's next fade step in Update.
        /// </summary>
        public float BGMMasterVolume
        {
            get { return m_BGMMasterVolume; }

            set
            {
                if (value < 0)
                {
                    m_BGMMasterVolume = 0;
                }
                else if (value > 1.0f)
                {
                    m_BGMMasterVolume = 1.0f;
                }
                else
                {
                    m_BGMMasterVolume = value;
                }
            }
        }
        #endregion

        #region SE操作

        /// <summary>
        /// Same loading and registration rules as RegistBGM, into the SE registry.
        /// </summary>
        public void RegistSE(int id, string name, string filePath)
        {
            AudioClip clip = Resources.Load(filePath, typeof(AudioClip)) as AudioClip;

            var st = new stSE
            {
                m_ID = id,
                m_Name = name,
                m_Clip = clip,
            };

            m_SEList.Add(st);
        }

        /// <summary>
        /// Clears the SE registry only; effects already on channels keep playing.
        /// </summary>
        public void UnregistSE()
        {
            m_SEList.Clear();
        }

        /// <summary>
        /// Removes only the first entry with this id; true if one existed.
        /// </summary>
        public bool UnregistSE(int id)
        {
            for (int i = 0; i < m_SEList.Count; ++i)
            {
                if (id == m_SEList[i].m_ID)
                {
                    m_SEList.Remove(m_SEList[i]);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same as the id overload, matching by name.
        /// </summary>
        public bool UnregistSE(string name)
        {
            for (int i = 0; i < m_SEList.Count; ++i)
            {
                if (name == m_SEList[i].m_Name)
                {
                    m_SEList.Remove(m_SEList[i]);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false for a channel at or above Num, for All with no stopped shared channel, or
        /// for an unknown id; in those cases no channel changes.
        /// </summary>
        public bool PlaySE(int id, eSEChannel channel, stOption option)
        {
            if ((int)eSEChannel.Num <= (int)channel)
            {
                return false;
            }

            // チャンネルの自動割当て
            if (eSEChannel.All == channel)
            {
                // Auto-assignment scans only CH0 to CH7 (FreeCHNum is 8), so SP_CH0 and SP_CH1
                // stay reserved for callers that name them.
                for (int i = 0; i < (int)eSEChannel.FreeCHNum; ++i)
                {
                    if (eState.Stop == m_SEPlayerList[i].m_State)
                    {
                        channel = (eSEChannel)i;
                        break;
                    }
                }
                if (eSEChannel.All == channel)
                {
                    return false;
                }
            }


            bool bRet = false;
            for (int i = 0; i < m_SEList.Count; ++i)
            {
                stSE st = m_SEList[i];
                if (id == st.m_ID)
                {
                    stAudioPlayer ch_st = m_SEPlayerList[(int)channel];
                    ch_st.m_Source.clip = st.m_Clip;
                    ch_st.m_Source.loop = option.m_bLoop;
                    ch_st.m_Source.pitch = option.m_Pitch;
                    ch_st.m_FadeInTime = option.m_FadeInTime;
                    ch_st.m_FadeOutTime = option.m_FadeOutTime;
                    // With the zero fade times of SEDefault, the effect starts at once in Play at
                    // the option volume.
                    if (ch_st.m_FadeInTime > 0)
                    {
                        ch_st.m_Source.volume = 0;
                        ch_st.m_State = eState.FadeIn;
                    }
                    else
                    {
                        ch_st.m_Source.volume = option.m_Volume;
                        ch_st.m_State = eState.Play;
                    }
                    ch_st.m_MaxVolume = option.m_Volume;

                    ch_st.m_Source.Play();

                    m_SEPlayerList[(int)channel] = ch_st;
                    bRet = true;
                    break;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Name-keyed twin of the id overload, with the same channel choice and start-up.
        /// </summary>
        public bool PlaySE(string name, eSEChannel channel, stOption option)
        {
            if ((int)eSEChannel.Num <= (int)channel)
            {
                return false;
            }

            // チャンネルの自動割当て
            if (eSEChannel.All == channel)
            {
                for (int i = 0; i < (int)eSEChannel.FreeCHNum; ++i)
                {
                    if (eState.Stop == m_SEPlayerList[i].m_State)
                    {
                        channel = (eSEChannel)i;
                        break;
                    }
                }
                if (eSEChannel.All == channel)
                {
                    return false;
                }
            }


            bool bRet = false;
            for (int i = 0; i < m_SEList.Count; ++i)
            {
                stSE st = m_SEList[i];
                if (name == st.m_Name)
                {
                    stAudioPlayer ch_st = m_SEPlayerList[(int)channel];
                    ch_st.m_Source.clip = st.m_Clip;
                    ch_st.m_Source.loop = option.m_bLoop;
                    ch_st.m_Source.pitch = option.m_Pitch;
                    ch_st.m_FadeInTime = option.m_FadeInTime;
                    ch_st.m_FadeOutTime = option.m_FadeOutTime;
                    if (ch_st.m_FadeInTime > 0)
                    {
                        ch_st.m_Source.volume = 0;
                        ch_st.m_State = eState.FadeIn;
                    }
                    else
                    {
                        ch_st.m_Source.volume = option.m_Volume;
                        ch_st.m_State = eState.Play;
                    }
                    ch_st.m_MaxVolume = option.m_Volume;

                    ch_st.m_Source.Play();

                    m_SEPlayerList[(int)channel] = ch_st;
                    bRet = true;
                    break;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Same rules as StopBGM. All here also covers the two SP channels.
        /// </summary>
        public void StopSE(eSEChannel channel)
        {
            if ((int)eSEChannel.Num <= (int)channel)
            {
                return;
            }


            if (eSEChannel.All == channel)
            {
                for (int i = 0; i < (int)eSEChannel.Num; ++i)
                {
                    stAudioPlayer st = m_SEPlayerList[i];
                    if (st.m_FadeOutTime > 0)
                    {
                        st.m_State = eState.FadeOut;
                    }
                    else
                    {
                        st.m_State = eState.Stop;
                        st.m_Source.Stop();
                    }
                    m_SEPlayerList[i] = st;
                }
            }
            else
            {
                stAudioPlayer st = m_SEPlayerList[(int)channel];
                if (st.m_FadeOutTime > 0)
                {
                    // フェードアウト付き
                    st.m_State = eState.FadeOut;
                }
                else
                {
                    st.m_State = eState.Stop;
                    st.m_Source.Stop();
                }
                m_SEPlayerList[(int)channel] = st;
            }
        }

        /// <summary>
        /// Same behavior as PauseBGM. All spans all ten SE channels and skips stopped ones; a
        /// single channel is set to Pause whatever its state.
        /// </summary>
        public void PauseSE(eSEChannel channel)
        {
            if ((int)eSEChannel.Num <= (int)channel)
            {
                return;
            }

            if (eSEChannel.All == channel)
            {
                for (int i = 0; i < (int)eSEChannel.Num; ++i)
                {
                    stAudioPlayer st = m_SEPlayerList[i];
                    if (eState.Stop == st.m_State) continue;
                    st.m_State = eState.Pause;
                    st.m_Source.Pause();
                    m_SEPlayerList[i] = st;
                }
            }
            else
            {
                stAudioPlayer st = m_SEPlayerList[(int)channel];
                st.m_State = eState.Pause;
                st.m_Source.Pause();
                m_SEPlayerList[(int)channel] = st;
            }
        }

        /// <summary>
        /// Only channels in Pause change, and they go straight to Play without a fade.
        /// </summary>
        public void ResumeSE(eSEChannel channel)
        {
            if ((int)eSEChannel.Num <= (int)channel)
            {
                return;
            }


            if (eSEChannel.All == channel)
            {
                for (int i = 0; i < (int)eSEChannel.Num; ++i)
                {
                    stAudioPlayer st = m_SEPlayerList[i];
                    if (eState.Pause == st.m_State)
                    {
                        st.m_State = eState.Play;
                        st.m_Source.Play();
                    }
                    m_SEPlayerList[i] = st;
                }
            }
            else
            {
                stAudioPlayer st = m_SEPlayerList[(int)channel];
                if (eState.Pause == st.m_State)
                {
                    st.m_State = eState.Play;
                    st.m_Source.Play();
                }
                m_SEPlayerList[(int)channel] = st;
            }
        }

        /// <summary>
        /// Same reporting rules as GetBGMState, over the ten SE channels.
        /// </summary>
        public eState GetSEState(eSEChannel channel)
        {
            if ((int)eSEChannel.Num <= (int)channel)
            {
                return eState.None;
            }


            if (eSEChannel.All == channel)
            {
                for (int i = 0; i < (int)eSEChannel.Num; ++i)
                {
                    if (eState.Play == m_SEPlayerList[i].m_State)
                    {
                        return eState.Play;
                    }
                    else if (eState.FadeIn == m_SEPlayerList[i].m_State)
                    {
                        return eState.Play;
                    }
                    else if (eState.FadeOut == m_SEPlayerList[i].m_State)
                    {
                        return eState.Play;
                    }
                }

                return eState.Stop;
            }
            else
            {
                return m_SEPlayerList[(int)channel].m_State;
            }
        }

        /// <summary>
        /// True for Play, FadeIn and FadeOut. Update uses this to return finished effects to Stop.
        /// </summary>
        public bool IsPlayingSE(eSEChannel channel)
        {
            eState state = GetSEState(channel);

            if (eState.Play == state)
            {
                return true;
            }
            else if (eState.FadeIn == state)
            {
                return true;
            }
            else if (eState.FadeOut == state)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same rules as ChangeBGMVolume: only channels in exactly Play change, the master volume
        /// is not applied, and the result is always true.
        /// </summary>
        public bool ChangeSEVolume(eSEChannel channel, float volume)
        {
            if (eSEChannel.All == channel)
            {
                for (int i = 0; i < (int)eSEChannel.Num; ++i)
                {
                    if (eState.Play == GetSEState((eSEChannel)i))
                    {
                        stAudioPlayer st = m_SEPlayerList[i];

                        st.m_MaxVolume = volume;
                        st.m_Source.volume = volume;
                        m_SEPlayerList[i] = st;
                    }
                }
            }
            else
            {
                if (eState.Play == GetSEState(channel))
                {
                    stAudioPlayer st = m_SEPlayerList[(int)channel];

                    st.m_MaxVolume = volume;
                    st.m_Source.volume = volume;
                    m_SEPlayerList[(int)channel] = st;
                }
            }

            return true;
        }


        /// <summary>
        /// Clamped to 0..1 like BGMMasterVolume, and applied only through the SE fade steps in
        /// Update.
        /// </summary>
        public float SEMasterVolume
        {
            get { return m_SEMasterVolume; }

            set
            {
                if (value < 0)
                {
                    m_SEMasterVolume = 0;
                }
                else if (value > 1.0f)
                {
                    m_SEMasterVolume = 1.0f;
                }
                else
                {
                    m_SEMasterVolume = value;
                }
            }
        }

        #endregion


    }
}
