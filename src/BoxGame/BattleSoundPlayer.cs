/*
 * Gives each battle sound a parameterless public method that plays it through the
 * BattleSoundManager on the GameObject named GameController. Start looks the manager up once, and
 * any play method that finds the cached reference null looks it up again. Because of that lazy
 * lookup, a play call made before Start still works as long as that object exists.
 */
using UnityEngine;

namespace BoxGame
{
    /// <summary>
    /// <para>戦闘シーンでのサウンドを再生するクラス</para>
    /// </summary>
    public class BattleSoundPlayer : MonoBehaviour
    {
        /// <summary>
        /// Refetched whenever it is null, including after the manager's object is destroyed, since
        /// Unity compares destroyed objects equal to null.
        /// </summary>
        private BattleSoundManager _BSM = null;

        // Use this for initialization
        void Start()
        {
            if(_BSM == null)
            {
                getBSM();
            }
        }


        /// <summary>
        /// Every play method follows the same pattern: make sure _BSM is set, then play one fixed
        /// SE_ID.
        /// </summary>
        public void PlaySE_Down()
        {
            if (_BSM == null)
            {
                getBSM();
            }
            _BSM.PlaySE(BattleSoundManager.SE_ID.Down);
        }

        public void PlaySE_Jump01()
        {
            if (_BSM == null)
            {
                getBSM();
            }
            _BSM.PlaySE(BattleSoundManager.SE_ID.Jump);
        }

        public void PlaySE_Grab()
        {
            if (_BSM == null)
            {
                getBSM();
            }
            _BSM.PlaySE(BattleSoundManager.SE_ID.Grab);
        }

        public void PlaySE_Attack()
        {
            if (_BSM == null)
            {
                getBSM();
            }
            _BSM.PlaySE(BattleSoundManager.SE_ID.Attack);
        }

        public void PlaySE_BackDash()
        {
            if (_BSM == null)
            {
                getBSM();
            }
            _BSM.PlaySE(BattleSoundManager.SE_ID.BackDash);
        }
        public void PlaySE_ChargePunch()
        {
            if (_BSM == null)
            {
                getBSM();
            }
            _BSM.PlaySE(BattleSoundManager.SE_ID.ChargePunch);
        }

        public void PlaySE_Attack2()
        {
            if (_BSM == null)
            {
                getBSM();
            }
            _BSM.PlaySE(BattleSoundManager.SE_ID.Attack2);
        }

        public void PlaySE_Reppu()
        {
            if (_BSM == null)
            {
                getBSM();
            }
            _BSM.PlaySE(BattleSoundManager.SE_ID.Reppu);
        }
        public void PlaySE_KaiserWave()
        {
            if (_BSM == null)
            {
                getBSM();
            }
            _BSM.PlaySE(BattleSoundManager.SE_ID.K_Wave);
        }
        
        private void getBSM()
        {
            // GameObject.Find returns null when no active object has this name, and GetComponent
            // on that null throws. A missing component leaves _BSM null, so the caller's PlaySE
            // throws instead.
            _BSM = GameObject.Find("GameController").GetComponent<BattleSoundManager>();
        }
    }
}
