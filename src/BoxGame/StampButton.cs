/*
 * Drives one stamp button on the panel built by StampPanelManager. A fresh press that lands on
 * this button's own circle collider is reported to the manager if no alert dialog is shown and the
 * manager allows this ButtonID, and the button then shows its pushed sprite. Once the mouse button
 * is up, the release is reported a single time and the icon is set to the normal or grayed sprite
 * the manager asks for. The manager sets ButtonID and calls ChangeSprite right after instantiating
 * the button, and may also rotate or mirror it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Overlay;

namespace BoxGame
{	
	[RequireComponent (typeof (SpriteRenderer))]
	public class StampButton : MonoBehaviour {		
		/****************************************
		 * Public Numbers
		 ***************************************/
		public StampPanelManager.BUTTON_ID ButtonID;

		public Sprite StampButtonGra;
		public Sprite StampButtonGraPushed;		
		public Sprite StampButtonDisableGra;

		/****************************************
		 * Private Numbers
		 ***************************************/
		bool isPushed = false;
		const float buttonMagnification = 0.95f;// ボタン押下時の倍率
		int pushCount = 0;

		StampPanelManager stampPanelManager;		
		Queue<GameObject> GameObjQueue;

		/****************************************
		 * Component
		 ***************************************/
		SpriteRenderer _StampDisableRend;
		SpriteRenderer _StampIconRend;

		/****************************************
		 * Methods
		 ***************************************/
		private void Start()
		{
			stampPanelManager = GameObject.Find("GameController").GetComponent<StampPanelManager>();
			GameObjQueue = new Queue<GameObject>();
		}

		private void Update()
		{
			if( tapChecker() )
			{    
				if( stampPanelManager.isDisableStamp( ButtonID ) == false )
				{
					// タッチスタート処理
					// 押下検知用
					Vector2 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					// The press counts only when the collider found at the touch point is this
					// button's own CircleCollider2D.
					Collider2D collider2d = Physics2D.OverlapPoint(wp);   

					if ( collider2d == GetComponent<CircleCollider2D>())
					{
						getIconRend();
						_StampIconRend.sprite = StampButtonGraPushed;
						stampPanelManager.PushStampEV( ButtonID );
						pushCount++;
                        isPushed = true;
					}
				}
			}

			// This runs on every frame the primary button is not held. isPushed makes the release
			// report happen only once, and the idle icon replaces the pushed sprite set on press.
			if( Input.GetMouseButton (0) == false )
			{
				// タッチ終了処理
				// 離脱検知用
				if( isPushed == true )
				{
					stampPanelManager.ReleaseStampEV( ButtonID );
					isPushed = false;
				}

				// アイコン表示処理
				getIconRend();
				// Gray-out depends only on stamina for ATTACK (see isGrayOutStamp), so buttons
				// disabled for other reasons keep the normal sprite.
				if( stampPanelManager.isGrayOutStamp( ButtonID ) )
				{
					_StampIconRend.sprite = StampButtonDisableGra;
				}
				else
				{				
					_StampIconRend.sprite = StampButtonGra;
				}
			}
		}

		void OnDestroy()
		{
			//フレンドリーなのど飴
			foreach( GameObject DestroyObj in GameObjQueue )
			{
				if( DestroyObj )
					Destroy( DestroyObj );
			}
			GameObjQueue.Clear();
		}		

		public void ChangeSprite( string FilePath )
		{
			getIconRend();
			_StampIconRend.sprite = StampButtonGra;
		}

		/// <summary>
		/// スタンプの画像を回転
		/// </summary>
		public void RandomRotateStamp()
		{
			Quaternion rotation;
			rotation = new Quaternion();
			// Random.Range with ints excludes the upper bound and gives 0 to 3. Multiplied by 90
			// this is 0, 90, 180 or 270 degrees, so a roll of 2 gives a half turn.
			int RandomRot = Random.Range(0,4) % 4 * 90;
	        rotation.eulerAngles = new Vector3(0, 0, RandomRot);
	        
	        transform.rotation = rotation;
		}

		public void ReversalStamp()
		{
			Vector3 current = this.transform.localScale;
			// Negating local x mirrors the stamp horizontally, and a second call restores it.
			current.x = -current.x;
			this.transform.localScale = current;
		}

		/// <summary>
		/// Finds the StampIcon child once and caches its renderer. Each sprite change goes through
		/// here first, so ChangeSprite works right after the manager instantiates the button,
		/// before this button's Start has run.
		/// </summary>
		void getIconRend()
		{
			if( _StampIconRend != null )
				return;
			_StampIconRend = transform.Find("StampIcon").GetComponent<SpriteRenderer>();
		}

		/// <summary>
		/// タップされたかを調べる
		/// </summary>
		/// <returns><c>true</c>, if checker was tapped, <c>false</c> otherwise.</returns>
		private bool tapChecker()
		{
			// モーダルダイアログ表示中は何もさせない
			if( Input.GetMouseButtonDown(0) && !AlertDisplayManager.GetInstance().GetComponent<AlertDisplayManager>().IsDisplay() ) 
			{
				// This is true only on the frame the primary button goes down, so holding it does
				// not repeat the press.
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
