/*
 * Destroys its own GameObject deadTime seconds after Awake, or at once through
 * DestructImmediately.
 */
namespace Common
{
    using UnityEngine;
    
    /// <summary>
    /// GameObject破棄用.
    /// </summary>
    public class Destruct : MonoBehaviour
    {
        /// <summary>
        /// Read only in Awake, so changing it later does not alter the timer.
        /// </summary>
        public float deadTime = 2.0f; //生存時間.

        void Awake()
        {
            // deadTime後に自身を破棄する
            Destroy (this.gameObject, this.deadTime);
        }

        /// <summary>
        /// 強制破棄.
        /// </summary>
        public void DestructImmediately()
        {
            Destroy (this.gameObject);
        }
    }
}
