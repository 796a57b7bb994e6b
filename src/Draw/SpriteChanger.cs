/*
 * Shows one entry of the blockSprites array on a SpriteRenderer. The renderer is looked up lazily,
 * either on this object or on the child at RendererObjPath, and then cached. When ForseSpriteSet
 * is assigned, its SpriteArray component supplies the array at Awake and SetSpriteArray ignores
 * its argument. Callers can only swap the array while ForseSpriteSet is unset.
 */
using UnityEngine;

namespace Draw
{
	//--------------------------------------------------------------------------------
	//	ChangeSprite
	//--------------------------------------------------------------------------------
	public class SpriteChanger : MonoBehaviour
	{

		// モーション差分のコマタイプ
		private enum MOTION_ID
		{
			NONE = -1,
			MovNeutral0 = 0, // ニュートラル
			DefGuard0, // ガード
			DefSake0, // 避け
			AtkLowPre0 = 10, // カニ構え
			AtkLow0, // 下段
			AtkHiPre0 = 13, // 槍構え
			AtkHi0, // 上段
			AtkSpPre0 = 16, // 気構え
			AtkSp0, // 気
			MovDamage0 = 30, // 怯み
			MovStun0, // 体制崩し
			MovWin0 = 33, // 勝利
			MovDown0 = 35, // 落下
			MovDown1, // 段差停止
			MovJump0, // 跳躍落下
			NUM,
		}

		private SpriteRenderer _Renderer;
		public string RendererObjPath = string.Empty;    // レンダラを取得するパス

		public Sprite[]	blockSprites;
		public GameObject ForseSpriteSet;

		//--------------------------------------------------------------------------------
		//	Awake
		//--------------------------------------------------------------------------------
		void Awake()
		{
			getRenderer ();
			changeSpriteArray ();
		}

		//--------------------------------------------------------------------------------
		//	Update
		//--------------------------------------------------------------------------------
		void Update()
		{
		}

		/// <summary>
		/// 参照医する画像を変更
		/// </summary>
		/// <param name="i">The index.</param>
		public void ChangeSprite(int i){
			// Out-of-range indexes and null slots are silently ignored; e.g. with three sprites,
			// ChangeSprite(3) leaves the current sprite shown.
			if (i < 0) {
				return;
			}

			if (i >= blockSprites.Length) {
				return;
			}

			// Repeats the lookup here so a call made while the cached renderer is still null gets
			// another chance to find it.
			getRenderer ();
			if (_Renderer != null && blockSprites [i] != null) {
				_Renderer.sprite = blockSprites [i];
			}
		}

		/// <summary>
		/// 参照するSpriteSetを変更
		/// </summary>
		/// <param name="SpriteSet">Sprite set.</param>
		public void SetSpriteArray(Sprite[] SpriteSet){
			if (ForseSpriteSet != null) {
				return;
			}
			changeSpriteArray (SpriteSet);
		}

		/// <summary>
		/// スプライトセットを指定
		/// </summary>
		/// <param name="SpriteSet">Sprite set.</param>
		private void changeSpriteArray(Sprite[] SpriteSet = null){
			if (ForseSpriteSet != null) {
				// Needs a SpriteArray component on ForseSpriteSet; the forced set always wins over
				// any array passed in.
				blockSprites = ForseSpriteSet.GetComponent<SpriteArray> ().GetSpriteArray ();
				return;
			}

			if (SpriteSet != null) {
				blockSprites = SpriteSet;
			}
		}

		/// <summary>
		/// レンダラを取得
		/// </summary>
		private void getRenderer() {
			if( _Renderer == null ) {
				// An empty path means the renderer sits on this object; otherwise the path is
				// resolved below this transform.
				if( RendererObjPath == string.Empty ) {
					Common.LogHelper.Log( "GetComponent Renderer" );
					_Renderer = GetComponent<SpriteRenderer>();
				}
				else {
					Common.LogHelper.Log( "FindChild(Path) Renderer" );
					_Renderer = gameObject.transform.Find( RendererObjPath ).GetComponent<SpriteRenderer> ();
				}
			}
		}
	}
}
