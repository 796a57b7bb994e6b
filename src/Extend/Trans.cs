/*
 * Moves a GameObject's local position, Euler rotation and scale toward target values, one step per
 * Update for each axis. Each axis stops when it reaches its target, and its speed is then set to
 * 0. Each step is the speed passed through Common.FPS.Value, and an axis that reaches or passes
 * its target snaps to it. The single-axis target setters reload the other target axes from the
 * live transform, and the plain single-axis speed setters zero the other speed axes. The Override
 * variants change one axis only. Rotation progress is tracked in m_TmpRot rather than in the
 * angles Unity reports, so a target may lie past 360 or below 0 to turn more than once. Pause sets
 * a bit in m_Flag that makes Update return at once.
 */
using UnityEngine;

namespace Extend
{
    public class Trans : MonoBehaviour
    {
        //フラグ
        private uint m_Flag = 0;

        //フラグ定義
        public const uint FLAG_PAUSE = (1 << 0);

        //目標座標/角度/拡大率
        private Vector3 m_DstPos = Vector3.zero;
        /// <summary>
        /// Rotation targets are compared with m_TmpRot, not with the live angles, and use the same
        /// unwrapped degrees: a target of 450 from a live angle of 0 turns one and a quarter
        /// circles.
        /// </summary>
        private Vector3 m_DstRot = Vector3.zero;
        /// <summary>
        /// All targets are zero after Reset, so an axis given a speed but no target ends at 0.
        /// </summary>
        private Vector3 m_DstScale = Vector3.zero;

        //加減算用角度
        private Vector3 m_TmpRot = Vector3.zero;

        //加減算用スピード
        private Vector3 m_SpeedPos = Vector3.zero;
        /// <summary>
        /// The setters keep each rotation speed strictly between -360 and 360 by taking the
        /// remainder.
        /// </summary>
        private Vector3 m_SpeedRot = Vector3.zero;
        /// <summary>
        /// The sign of each speed picks the direction; the size is passed through Common.FPS.Value
        /// on every step.
        /// </summary>
        private Vector3 m_SpeedScale = Vector3.zero;

        public Trans() : base()
        {
            // Reset zeroes targets, speeds and tracked angles but leaves m_Flag alone.
            Reset();
        }

        /// <summary>
        /// Each of the nine axes is handled on its own in the same way. A positive speed adds and
        /// stops once the value is at or above the target; a negative speed subtracts and stops
        /// once it is at or below; a zero speed leaves the axis alone. The sign must point toward
        /// the target: a positive speed with the target below the value snaps to the target on the
        /// first step.
        /// </summary>
        public void Update()
        {
            if (ChkFlag(FLAG_PAUSE))
            {
                return;
            }

            //目標座標に達していなければ
            if (dstPosX != posX)
            {
                //正の速度なら加算
                if (speedPosX > 0)
                {
                    // Example: posX 0, dstPosX 10, and Common.FPS.Value returning 4 each frame
                    // give 4, 8, then 12, which passes 10, so posX is set to 10 and the X speed to
                    // 0.
                    posX += Common.FPS.Value(speedPosX);

                    if (dstPosX <= posX)
                    {
                        posX = dstPosX;
                        // The Override setter stops only this axis; speedPosX = 0 would also zero
                        // the Y and Z speeds of a move still running.
                        speedPosXOverride = 0;
                    }
                }
                //負の速度なら減算
                else if (speedPosX < 0)
                {
                    posX += Common.FPS.Value(speedPosX);

                    if (dstPosX >= posX)
                    {
                        posX = dstPosX;
                        speedPosXOverride = 0;
                    }
                }
            }
            else
            {
                // Clearing here also stops an axis whose speed was set while it already sat on its
                // target.
                speedPosXOverride = 0;
            }

            if (dstPosY != posY)
            {
                //正の速度なら加算
                if (speedPosY > 0)
                {
                    posY += Common.FPS.Value(speedPosY);

                    if (dstPosY <= posY)
                    {
                        posY = dstPosY;
                        speedPosYOverride = 0;
                    }
                }
                //負の速度なら減算
                else if (speedPosY < 0)
                {
                    posY += Common.FPS.Value(speedPosY);

                    if (dstPosY >= posY)
                    {
                        posY = dstPosY;
                        speedPosYOverride = 0;
                    }
                }
            }
            else
            {
                speedPosYOverride = 0;
            }

            if (dstPosZ != posZ)
            {
                //正の速度なら加算
                if (speedPosZ > 0)
                {
                    posZ += Common.FPS.Value(speedPosZ);

                    if (dstPosZ <= posZ)
                    {
                        posZ = dstPosZ;
                        speedPosZOverride = 0;
                    }
                }
                //負の速度なら減算
                else if (speedPosZ < 0)
                {
                    posZ += Common.FPS.Value(speedPosZ);

                    if (dstPosZ >= posZ)
                    {
                        posZ = dstPosZ;
                        speedPosZOverride = 0;
                    }
                }
            }
            else
            {
                speedPosZOverride = 0;
            }

            //目標角度に達していなければ
            if (dstEulerRotX != m_TmpRot.x)
            {
                //正の速度なら加算
                if (speedEulerRotX > 0)
                {
                    // _FoldX is read before m_TmpRot moves, so the direction of this step follows
                    // the side of the fold the tracked angle was on at its start.
                    eulerRotX += _FoldX() * Common.FPS.Value(speedEulerRotX);
                    m_TmpRot.x += Common.FPS.Value(speedEulerRotX);

                    if (dstEulerRotX <= m_TmpRot.x)
                    {
                        // _LiveDstX runs before m_TmpRot.x is zeroed because it reads the tracked
                        // angle to pick the side of the fold; with the order swapped it would
                        // always return the unfolded target.
                        eulerRotX = _LiveDstX();
                        speedEulerRotXOverride = 0;
                        // Zeroing the tracked angle ends the run; the next rotation target setter
                        // reloads it from the live angle.
                        m_TmpRot.x = 0;
                    }
                }
                //負の速度なら減算
                else if (speedEulerRotX < 0)
                {
                    eulerRotX += _FoldX() * Common.FPS.Value(speedEulerRotX);
                    m_TmpRot.x += Common.FPS.Value(speedEulerRotX);

                    if (dstEulerRotX >= m_TmpRot.x)
                    {
                        eulerRotX = _LiveDstX();
                        speedEulerRotXOverride = 0;
                        m_TmpRot.x = 0;
                    }
                }
            }
            else
            {
                speedEulerRotXOverride = 0;
            }

            if (dstEulerRotY != m_TmpRot.y)
            {
                //正の速度なら加算
                if (speedEulerRotY > 0)
                {
                    // Y and Z need no fold handling, so the live angle moves by the same step as
                    // the tracked one.
                    eulerRotY += Common.FPS.Value(speedEulerRotY);
                    m_TmpRot.y += Common.FPS.Value(speedEulerRotY);

                    if (dstEulerRotY <= m_TmpRot.y)
                    {
                        // Example: live Y 350, target 370, 10 per step: the tracked angle goes
                        // 360, then 370, and the live Y is set to 370, which Unity reads back as
                        // 10.
                        eulerRotY = dstEulerRotY;
                        speedEulerRotYOverride = 0;
                        m_TmpRot.y = 0;
                    }
                }
                //負の速度なら減算
                else if (speedEulerRotY < 0)
                {
                    eulerRotY += Common.FPS.Value(speedEulerRotY);
                    m_TmpRot.y += Common.FPS.Value(speedEulerRotY);

                    if (dstEulerRotY >= m_TmpRot.y)
                    {
                        eulerRotY = dstEulerRotY;
                        speedEulerRotYOverride = 0;
                        m_TmpRot.y = 0;
                    }
                }
            }
            else
            {
                speedEulerRotYOverride = 0;
            }

            if (dstEulerRotZ != m_TmpRot.z)
            {
                //正の速度なら加算
                if (speedEulerRotZ > 0)
                {
                    eulerRotZ += Common.FPS.Value(speedEulerRotZ);
                    m_TmpRot.z += Common.FPS.Value(speedEulerRotZ);

                    if (dstEulerRotZ <= m_TmpRot.z)
                    {
                        eulerRotZ = dstEulerRotZ;
                        speedEulerRotZOverride = 0;
                        m_TmpRot.z = 0;
                    }
                }
                //負の速度なら減算
                else if (speedEulerRotZ < 0)
                {
                    eulerRotZ += Common.FPS.Value(speedEulerRotZ);
                    m_TmpRot.z += Common.FPS.Value(speedEulerRotZ);

                    if (dstEulerRotZ >= m_TmpRot.z)
                    {
                        eulerRotZ = dstEulerRotZ;
                        speedEulerRotZOverride = 0;
                        m_TmpRot.z = 0;
                    }
                }
            }
            else
            {
                speedEulerRotZOverride = 0;
            }

            // Scale axes follow the same rules as position.
            if (dstScaleX != scaleX)
            {
                //正の速度なら加算
                if (speedScaleX > 0)
                {
                    scaleX += Common.FPS.Value(speedScaleX);

                    if (dstScaleX <= scaleX)
                    {
                        scaleX = dstScaleX;
                        speedScaleXOverride = 0;
                    }
                }
                //負の速度なら減算
                else if (speedScaleX < 0)
                {
                    scaleX += Common.FPS.Value(speedScaleX);

                    if (dstScaleX >= scaleX)
                    {
                        scaleX = dstScaleX;
                        speedScaleXOverride = 0;
                    }
                }
            }
            else
            {
                speedScaleXOverride = 0;
            }

            if (dstScaleY != scaleY)
            {
                //正の速度なら加算
                if (speedScaleY > 0)
                {
                    scaleY += Common.FPS.Value(speedScaleY);

                    if (dstScaleY <= scaleY)
                    {
                        scaleY = dstScaleY;
                        speedScaleYOverride = 0;
                    }
                }
                //負の速度なら減算
                else if (speedScaleY < 0)
                {
                    scaleY += Common.FPS.Value(speedScaleY);

                    if (dstScaleY >= scaleY)
                    {
                        scaleY = dstScaleY;
                        speedScaleYOverride = 0;
                    }
                }
            }
            else
            {
                speedScaleYOverride = 0;
            }

            if (dstScaleZ != scaleZ)
            {
                //正の速度なら加算
                if (speedScaleZ > 0)
                {
                    scaleZ += Common.FPS.Value(speedScaleZ);

                    if (dstScaleZ <= scaleZ)
                    {
                        scaleZ = dstScaleZ;
                        speedScaleZOverride = 0;
                    }
                }
                //負の速度なら減算
                else if (speedScaleZ < 0)
                {
                    scaleZ += Common.FPS.Value(speedScaleZ);

                    if (dstScaleZ >= scaleZ)
                    {
                        scaleZ = dstScaleZ;
                        speedScaleZOverride = 0;
                    }
                }
            }
            else
            {
                speedScaleZOverride = 0;
            }
        }

        /// <summary>
        /// Unity reads an X angle between 90 and 270 degrees back folded, as 180 minus it with Y and
        /// Z turned by 180, so while the tracked angle is there X moves the other way on the live
        /// angle.
        /// </summary>
        private float _FoldX()
        {
            // Adding 360 before the second remainder maps negative tracked angles into 0..360:
            // -100 gives -100, then 260, which lies on the folded side.
            float deg = ((m_TmpRot.x % 360) + 360) % 360;
            return (deg > 90 && deg < 270) ? -1 : 1;
        }

        /// <summary>
        /// The X target as the live angle reads it, on the same side of the fold as the tracked angle.
        /// </summary>
        private float _LiveDstX()
        {
            // Example: a target of 120 while folded is written as 60, the X that Unity reports for
            // an X of 120.
            return (_FoldX() < 0) ? 180 - dstEulerRotX : dstEulerRotX;
        }

        /// <summary>
        /// Jumps every axis that still has a speed straight to its target and stops it, so a
        /// caller can finish an animation at once; an axis with no speed stays where it is.
        /// </summary>
        public void ForceQuit()
        {
            if (speedPos != Vector3.zero)
            {
                // Each component takes the target only where that axis has a speed, so a moving X
                // jumps while a stopped Y keeps its current value.
                pos = new Vector3(speedPosX != 0 ? dstPosX : posX, speedPosY != 0 ? dstPosY : posY, speedPosZ != 0 ? dstPosZ : posZ);
                speedPos = Vector3.zero;
            }

            if (speedEulerRot != Vector3.zero)
            {
                // The X target goes through _LiveDstX, which reads m_TmpRot before it is cleared
                // below.
                eulerRot = new Vector3(speedEulerRotX != 0 ? _LiveDstX() : eulerRotX,
                    speedEulerRotY != 0 ? dstEulerRotY : eulerRotY, speedEulerRotZ != 0 ? dstEulerRotZ : eulerRotZ);
                eulerRotX %= 360;
                eulerRotY %= 360;
                eulerRotZ %= 360;
                speedEulerRot = Vector3.zero;
            }

            // Cleared even when no rotation was running; each rotation target setter reloads it
            // from the live angle before the next run.
            m_TmpRot = Vector3.zero;

            if (speedScale != Vector3.zero)
            {
                scale = new Vector3(speedScaleX != 0 ? dstScaleX : scaleX, speedScaleY != 0 ? dstScaleY : scaleY, speedScaleZ != 0 ? dstScaleZ : scaleZ);
                speedScale = Vector3.zero;
            }
        }

        /// <summary>
        /// Does not touch the transform or the pause flag, so a moving object simply stops where it
        /// is.
        /// </summary>
        public void Reset()
        {
            m_DstPos = Vector3.zero;
            m_DstRot = Vector3.zero;
            m_DstScale = Vector3.zero;
            m_TmpRot = Vector3.zero;
            m_SpeedPos = Vector3.zero;
            m_SpeedRot = Vector3.zero;
            m_SpeedScale = Vector3.zero;
        }

        /// <summary>
        /// Only Update checks this flag; setters, ForceQuit and Reset still act while paused.
        /// </summary>
        public void Pause()
        {
            SetFlag(FLAG_PAUSE);
        }

        public void Resume()
        {
            ResFlag(FLAG_PAUSE);
        }

        public bool ChkFlag(uint flag)
        {
            // True when any bit of flag is set, so a mask of several bits tests for at least one
            // of them.
            return ((m_Flag & flag) != 0) ? true : false;
        }

        public void ClrFlag()
        {
            // Drops every flag, pause included.
            m_Flag = 0;
        }

        public void SetFlag(uint flag)
        {
            m_Flag |= flag;
        }

        public void ResFlag(uint flag)
        {
            // Clears only the bits given and keeps the rest.
            m_Flag &= ~flag;
        }

        public Vector3 pos
        {
            get
            {
                // Local position relative to the parent, not world position.
                return transform.localPosition;
            }
            set
            {
                transform.localPosition = value;
            }
        }

        public float posX
        {
            get
            {
                return transform.localPosition.x;
            }
            set
            {
                Vector3 vec = transform.localPosition;
                vec.x = value;
                transform.localPosition = vec;
            }
        }
        public float posY
        {
            get
            {
                return transform.localPosition.y;
            }
            set
            {
                Vector3 vec = transform.localPosition;
                vec.y = value;
                transform.localPosition = vec;
            }
        }
        public float posZ
        {
            get
            {
                return transform.localPosition.z;
            }
            set
            {
                Vector3 vec = transform.localPosition;
                vec.z = value;
                transform.localPosition = vec;
            }
        }

        public Vector3 dstPos
        {
            get
            {
                return m_DstPos;
            }
            set
            {
                m_DstPos = value;
            }
        }
        public float dstPosX
        {
            get
            {
                return m_DstPos.x;
            }
            set
            {
                // Copies the whole current position into the target first. So dstPosX = 10 then
                // dstPosY = 5 leaves X aimed at its current value. By contrast, dstPosX = 10 then
                // dstPosYOverride = 5 aims at (10, 5, current Z).
                m_DstPos = pos;
                m_DstPos.x = value;
            }
        }
        public float dstPosXOverride
        {
            get
            {
                return m_DstPos.x;
            }
            set
            {
                // Changes this target axis alone, keeping the others, so it can add axes after a
                // plain setter.
                m_DstPos.x = value;
            }
        }
        public float dstPosY
        {
            get
            {
                return m_DstPos.y;
            }
            set
            {
                m_DstPos = pos;
                m_DstPos.y = value;
            }
        }
        public float dstPosYOverride
        {
            get
            {
                return m_DstPos.y;
            }
            set
            {
                m_DstPos.y = value;
            }
        }
        public float dstPosZ
        {
            get
            {
                return m_DstPos.z;
            }
            set
            {
                m_DstPos = pos;
                m_DstPos.z = value;
            }
        }
        public float dstPosZOverride
        {
            get
            {
                return m_DstPos.z;
            }
            set
            {
                m_DstPos.z = value;
            }
        }

        public Vector3 speedPos
        {
            get
            {
                return m_SpeedPos;
            }
            set
            {
                m_SpeedPos = value;
            }
        }
        public float speedPosX
        {
            get
            {
                return m_SpeedPos.x;
            }
            set
            {
                // Replaces the whole speed and zeroes Y and Z, so it starts a one-axis move;
                // speedPosX = 2 then speedPosYOverride = 3 gives (2, 3, 0).
                m_SpeedPos = new Vector3(value, 0, 0);
            }
        }
        public float speedPosXOverride
        {
            get
            {
                return m_SpeedPos.x;
            }
            set
            {
                m_SpeedPos.x = value;
            }
        }
        public float speedPosY
        {
            get
            {
                return m_SpeedPos.y;
            }
            set
            {
                m_SpeedPos = new Vector3(0, value, 0);
            }
        }
        public float speedPosYOverride
        {
            get
            {
                return m_SpeedPos.y;
            }
            set
            {
                m_SpeedPos.y = value;
            }
        }
        public float speedPosZ
        {
            get
            {
                return m_SpeedPos.z;
            }
            set
            {
                m_SpeedPos = new Vector3(0, 0, value);
            }
        }
        public float speedPosZOverride
        {
            get
            {
                return m_SpeedPos.z;
            }
            set
            {
                m_SpeedPos.z = value;
            }
        }

        public Vector3 eulerRot
        {
            get
            {
                // Unity returns these angles wrapped into 0..360, whatever value was assigned.
                return transform.localEulerAngles;
            }
            set
            {
                transform.localEulerAngles = value;
            }
        }
        public float eulerRotX
        {
            get
            {
                return transform.localEulerAngles.x;
            }
            set
            {
                Vector3 vec = transform.localEulerAngles;
                vec.x = value;
                transform.localEulerAngles = vec;
            }
        }
        public float eulerRotY
        {
            get
            {
                return transform.localEulerAngles.y;
            }
            set
            {
                Vector3 vec = transform.localEulerAngles;
                vec.y = value;
                transform.localEulerAngles = vec;
            }
        }
        public float eulerRotZ
        {
            get
            {
                return transform.localEulerAngles.z;
            }
            set
            {
                Vector3 vec = transform.localEulerAngles;
                vec.z = value;
                transform.localEulerAngles = vec;
            }
        }

        public Vector3 dstEulerRot
        {
            get
            {
                return m_DstRot;
            }
            set
            {
                m_DstRot = value;
                // Also seeds all three tracked angles from the live rotation, so targets count on
                // from the current reading: live Y 30 and target 750 turn two full circles.
                m_TmpRot = eulerRot;
            }
        }
        public float dstEulerRotX
        {
            get
            {
                return m_DstRot.x;
            }
            set
            {
                // Seeds the other target axes from the live angles, but only the X tracked angle.
                m_DstRot = eulerRot;
                m_DstRot.x = value;
                m_TmpRot.x = eulerRotX;
            }
        }
        public float dstEulerRotXOverride
        {
            get
            {
                return m_DstRot.x;
            }
            set
            {
                m_DstRot.x = value;
                // Reseeds the X tracked angle from the live X, so a run in progress on this axis
                // restarts its count from the current reading.
                m_TmpRot.x = eulerRotX;
            }
        }
        public float dstEulerRotY
        {
            get
            {
                return m_DstRot.y;
            }
            set
            {
                m_DstRot = eulerRot;
                m_DstRot.y = value;
                m_TmpRot.y = eulerRotY;
            }
        }
        public float dstEulerRotYOverride
        {
            get
            {
                return m_DstRot.y;
            }
            set
            {
                m_DstRot.y = value;
                m_TmpRot.y = eulerRotY;
            }
        }
        public float dstEulerRotZ
        {
            get
            {
                return m_DstRot.z;
            }
            set
            {
                m_DstRot = eulerRot;
                m_DstRot.z = value;
                m_TmpRot.z = eulerRotZ;
            }
        }
        public float dstEulerRotZOverride
        {
            get
            {
                return m_DstRot.z;
            }
            set
            {
                m_DstRot.z = value;
                m_TmpRot.z = eulerRotZ;
            }
        }

        public Vector3 speedEulerRot
        {
            get
            {
                return m_SpeedRot;
            }
            set
            {
                // The C# remainder keeps the sign, so 400 becomes 40 and -400 becomes -40; a speed
                // of exactly 360 becomes 0 and leaves the axis still.
                value.x %= 360;
                value.y %= 360;
                value.z %= 360;
                m_SpeedRot = value;
            }
        }
        public float speedEulerRotX
        {
            get
            {
                return m_SpeedRot.x;
            }
            set
            {
                value %= 360;
                // Like speedPosX, this zeroes the other two rotation speeds.
                m_SpeedRot = new Vector3(value, 0, 0);
            }
        }
        public float speedEulerRotXOverride
        {
            get
            {
                return m_SpeedRot.x;
            }
            set
            {
                value %= 360;
                m_SpeedRot.x = value;
            }
        }
        public float speedEulerRotY
        {
            get
            {
                return m_SpeedRot.y;
            }
            set
            {
                value %= 360;
                m_SpeedRot = new Vector3(0, value, 0);
            }
        }
        public float speedEulerRotYOverride
        {
            get
            {
                return m_SpeedRot.y;
            }
            set
            {
                value %= 360;
                m_SpeedRot.y = value;
            }
        }
        public float speedEulerRotZ
        {
            get
            {
                return m_SpeedRot.z;
            }
            set
            {
                value %= 360;
                m_SpeedRot = new Vector3(0, 0, value);
            }
        }
        public float speedEulerRotZOverride
        {
            get
            {
                return m_SpeedRot.z;
            }
            set
            {
                value %= 360;
                m_SpeedRot.z = value;
            }
        }

        public Vector3 scale
        {
            get
            {
                return transform.localScale;
            }
            set
            {
                transform.localScale = value;
            }
        }
        public float scaleF
        {
            set
            {
                // Write-only: sets all three scale axes to one value.
                transform.localScale = new Vector3(value, value, value);
            }
        }
        public float scaleX
        {
            get
            {
                return transform.localScale.x;
            }
            set
            {
                Vector3 vec = transform.localScale;
                vec.x = value;
                transform.localScale = vec;
            }
        }
        public float scaleY
        {
            get
            {
                return transform.localScale.y;
            }
            set
            {
                Vector3 vec = transform.localScale;
                vec.y = value;
                transform.localScale = vec;
            }
        }
        public float scaleZ
        {
            get
            {
                return transform.localScale.z;
            }
            set
            {
                Vector3 vec = transform.localScale;
                vec.z = value;
                transform.localScale = vec;
            }
        }

        public Vector3 dstScale
        {
            get
            {
                return m_DstScale;
            }
            set
            {
                m_DstScale = value;
            }
        }
        public float dstScaleF
        {
            set
            {
                // Unlike dstScaleX, sets all three targets at once without reading the current
                // scale.
                m_DstScale = new Vector3(value, value, value);
            }
        }
        public float dstScaleX
        {
            get
            {
                return m_DstScale.x;
            }
            set
            {
                // Copies the current scale first, so the other axes aim at where they are now.
                m_DstScale = scale;
                m_DstScale.x = value;
            }
        }
        public float dstScaleXOverride
        {
            get
            {
                return m_DstScale.x;
            }
            set
            {
                m_DstScale.x = value;
            }
        }
        public float dstScaleY
        {
            get
            {
                return m_DstScale.y;
            }
            set
            {
                m_DstScale = scale;
                m_DstScale.y = value;
            }
        }
        public float dstScaleYOverride
        {
            get
            {
                return m_DstScale.y;
            }
            set
            {
                m_DstScale.y = value;
            }
        }
        public float dstScaleZ
        {
            get
            {
                return m_DstScale.z;
            }
            set
            {
                m_DstScale = scale;
                m_DstScale.z = value;
            }
        }
        public float dstScaleZOverride
        {
            get
            {
                return m_DstScale.z;
            }
            set
            {
                m_DstScale.z = value;
            }
        }

        public Vector3 speedScale
        {
            get
            {
                return m_SpeedScale;
            }
            set
            {
                m_SpeedScale = value;
            }
        }
        public float speedScaleF
        {
            set
            {
                // Gives all three scale axes the same speed, for uniform growth or shrinking.
                m_SpeedScale = new Vector3(value, value, value);
            }
        }
        public float speedScaleX
        {
            get
            {
                return m_SpeedScale.x;
            }
            set
            {
                m_SpeedScale = new Vector3(value, 0, 0);
            }
        }
        public float speedScaleXOverride
        {
            get
            {
                return m_SpeedScale.x;
            }
            set
            {
                m_SpeedScale.x = value;
            }
        }
        public float speedScaleY
        {
            get
            {
                return m_SpeedScale.y;
            }
            set
            {
                m_SpeedScale = new Vector3(0, value, 0);
            }
        }
        public float speedScaleYOverride
        {
            get
            {
                return m_SpeedScale.y;
            }
            set
            {
                m_SpeedScale.y = value;
            }
        }
        public float speedScaleZ
        {
            get
            {
                return m_SpeedScale.z;
            }
            set
            {
                m_SpeedScale = new Vector3(0, 0, value);
            }
        }
        public float speedScaleZOverride
        {
            get
            {
                return m_SpeedScale.z;
            }
            set
            {
                m_SpeedScale.z = value;
            }
        }

        public bool isAnimated
        {
            get
            {
                // Goes false once Update has cleared every speed on arrival, or ForceQuit or Reset
                // has zeroed them; a paused object with speeds still reads true.
                if (speedPos != Vector3.zero)
                {
                    return true;
                }
                if (speedEulerRot != Vector3.zero)
                {
                    return true;
                }
                if (speedScale != Vector3.zero)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
