/*
 * Drives the width of an experience bar held in the child object "ResultLVBar", on a scale of 0 to
 * 100 where 100 maps to an x scale of 353. SetEXPGuage jumps straight to a value, while
 * StartAnimeEXPGuage sets a start and an end that Update then walks toward, 3 units per frame. The
 * bar is found in Start, so any value set before then is stored but not drawn until the next draw.
 * Callers can poll IsEXPGuageAnimation to know when the fill has reached its end.
 */
using System;
using UnityEngine;


namespace BoxGame
{
    /// <summary>
    /// リザルトアニメ制御クラス
    /// </summary>
    public class ResultAnimeControl:MonoBehaviour
    {

        // 連続増減タイプ
        public enum GuageType
        {
            /// <summary>
            /// NONE and NUM bracket the real values, so NUM counts them (here 2).
            /// </summary>
            NONE = -1,

            Increase,	// 増加
            Decrease,	// 減少

            NUM
        }

        // EXPゲージ
        private GameObject _EXPGuage;
        // ゲージ用現在値
        private float _GuageCurrentValue;
        // ゲージ用ゴールデータ
        private float _GuageEndValue;
        // ゲージ演出するかフラグ
        private bool _IsGuageAnimation;

        // Use this for initialization
        void Start()
        {
            // Throws if the child is absent; updateEXPGuage only guards against the field being
            // unset before this runs.
            _EXPGuage = transform.Find("ResultLVBar").gameObject;
        }

        // Update is called once per frame
        void Update()
        {
            if (_IsGuageAnimation)
            {
                // The step is per frame, not per second, so the fill speed follows the frame rate;
                // from 0 to 100 it takes 34 frames (33 frames reach 99, the 34th gives 102, which
                // is clamped to 100).
                _GuageCurrentValue += 3f;
                // If the end is below the start, the first frame already passes this test and the
                // bar snaps to the end value.
                if (_GuageCurrentValue > _GuageEndValue)
                {
                    _GuageCurrentValue = _GuageEndValue;
                    updateEXPGuage();
                    // Cleared only after the final draw, so the bar always shows the end value
                    // once polling reports false.
                    _IsGuageAnimation = false;
                }
                else
                {
                    updateEXPGuage();
                }
            }
        }

        public void SetEXPGuage(float Value)
        {
            // Stops any running fill first, or Update would move the bar again on the next frame.
            _IsGuageAnimation = false;
            if (Value < 0f)
            {
                Value = 0f;
            }
            if (Value > 100f)
            {
                Value = 100f;
            }
            _GuageCurrentValue = Value;
            updateEXPGuage();
        }

        /// <summary>
        /// Only the start is raised to 0 and only the end is lowered to 100; out-of-range values on
        /// the other sides are still clamped at draw time.
        /// </summary>
        public void StartAnimeEXPGuage(float StartValue, float EndValue)
        {
            Common.LogHelper.Log("StartAnimeEXPGuage" + StartValue + "/" + EndValue);
            if (StartValue < 0f)
            {
                StartValue = 0f;
            }
            if (EndValue > 100f)
            {
                EndValue = 100f;
            }
            _GuageEndValue = EndValue;
            _GuageCurrentValue = StartValue;
            _IsGuageAnimation = true;
        }

        public bool IsEXPGuageAnimation()
        {
            return _IsGuageAnimation;
        }

        /// <summary>
        /// Clamps the current value to 0..100, turns it into an x scale of value/100*353 (e.g. 50
        /// gives 176.5), and keeps the bar's y and z scale as they are.
        /// </summary>
        private void updateEXPGuage()
        {
            if (_EXPGuage == null)
            {
                return;
            }

            float disp_value = _GuageCurrentValue;

            if (disp_value > 100f)
            {
                disp_value = 100f;
            }
            if (disp_value < 0f)
            {
                disp_value = 0f;
            }

            float scale;

            // Set to Increase on every call, so the bar grows with the value.
            GuageType Type = GuageType.Increase;

            if (Type == GuageType.Decrease)
            {
                scale = (100f - disp_value) / 100f * 353f;
            }
            else
            {
                scale = disp_value / 100f * 353f;
            }

            if (scale < 0f)
            {
                scale = 0f;
            }
            if (scale > 353f)
            {
                scale = 353f;
            }

            _EXPGuage.transform.localScale = new Vector3(scale, _EXPGuage.transform.localScale.y, _EXPGuage.transform.localScale.z);
        }


    }
}
