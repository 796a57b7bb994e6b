/*
 * Makes this shadow follow its sibling character horizontally: Start finds the parent's child
 * named by _ObjName, and Update copies that object's x position every frame.
 */
using UnityEngine;

namespace BoxGame
{
	/**
	 * 
	 * キャラの影を動かす
	 * 
	 */
    public class CharaShadow : MonoBehaviour
    {
        private const string _ObjName = "Chara";

        //キャラが持つ影のインスタンス
        GameObject CharaObj;

        void Start()
        {
            // このオブジェクトは2Dモデル化したときのキャラクターの影
            // このスクリプトはこの影の座標をキャラクターの座標と
            // 連動するように制御させる

            //親のオブジェクトからキャラのオブジェクトを持ってくる
			CharaObj = gameObject.transform.parent.Find(_ObjName).gameObject;            
        }

        void Update()
        {
            //キャラの座標を追う x軸の座標だけ！
            transform.position = new Vector3(CharaObj.transform.position.x, this.transform.position.y, this.transform.position.z);
        }
    }
}
