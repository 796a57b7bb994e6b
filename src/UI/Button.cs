/*
 * Turns a GameObject into a two-image push button that passes its ID to a registered callback.
 * Awake rebuilds two hidden child sprite objects, one for the normal image and one for the pressed
 * image. _Apply copies the inspector sprites and sorting settings onto them, and runs again on
 * every OnValidate. The mouse handlers share one flag word: a press sets pushed and may-act,
 * leaving clears may-act, re-entering restores it, and release fires the callback only if may-act
 * is still set.
 */
using UnityEngine;

namespace UI
{
	/// <summary>
	/// With ExecuteInEditMode, Awake also runs in the editor. That is why it deletes earlier
	/// generated children before creating new ones.
	/// </summary>
	[ExecuteInEditMode]
	public sealed class Button : MonoBehaviour
	{
		public delegate void PushedCallback( int id );
		/// <summary>
		/// The callback stays null until pushedCallback is assigned. Until then, a completed press
		/// only resets the images.
		/// </summary>
		private PushedCallback m_Callback;

		// 描画時に使用するオブジェクト
		private GameObject m_Default; // 通常画像を描画
		private SpriteRenderer m_DefaultSprRend;
		private Extend.SpriteRend m_DefaultRend;
		
		private GameObject m_Pushed; // 押下画像を描画
		private SpriteRenderer m_PushedSprRend;
		private Extend.SpriteRend m_PushedRend;
		
		// Inspector上で設定する情報
		public int m_ID = -1; // 管理番号
		public Sprite m_DefaultSprite; // 通常画像
		public Sprite m_PushedSprite; // 押下画像
		public string m_SortingLayerName;
		public int m_OrderInLayer;
		
		
		// フラグ管理
		private uint m_Flag;
		private const uint FLAG_UNABLED = ( 1 << 0 ); // 操作不能
		private const uint FLAG_PUSHED = ( 1 << 1 ); // 押下中である
		/// <summary>
		/// FLAG_ACT_OK is set on press and on re-entry and cleared on exit. OnMouseUp invokes the
		/// callback only while it is set.
		/// </summary>
		private const uint FLAG_ACT_OK = ( 1 << 2 ); // 実行してもよい
		
		
		public void Awake()
		{
			// 子オブジェクトに Extend.SpriteRend コンポーネントがあれば削除
			Extend.SpriteRend spriteRend = transform.gameObject.transform.GetComponent<Extend.SpriteRend>();
			// Removes an existing Extend.SpriteRend on this same object before adding one, so a
			// repeated Awake does not stack a second copy.
			if( spriteRend != null )
			{
				DestroyImmediate( spriteRend );
			}
			
			// 描画キャッシュ用の自作コンポーネント
			transform.gameObject.AddComponent<Extend.SpriteRend>();
			
			
			// 通常用描画オブジェクトの確認
			Transform defTrans = transform.gameObject.transform.Find( "Default Button" );
			if( defTrans != null )
			{
				GameObject defObj = defTrans.gameObject;
				if( defObj != null )
				{
					// The old child is destroyed immediately rather than at frame end, so it is
					// gone before its same-named replacement is created.
					defObj.transform.parent = null;
					DestroyImmediate( defObj );
				}
			}
			
			// 通常用描画オブジェクトを作成
			m_Default = new GameObject( "Default Button" );
			m_Default.transform.parent = transform;
			m_Default.transform.localPosition = Vector3.zero;
			m_Default.transform.localScale = Vector3.one;
			m_Default.hideFlags |= HideFlags.HideInHierarchy; // ヒエラルキーで非表示
			m_DefaultSprRend = m_Default.AddComponent<SpriteRenderer>(); // SpriteRenderer
			m_DefaultRend = m_Default.AddComponent<Extend.SpriteRend>(); // Extend.SpriteRend
			// The resting state shows the normal image and hides the pressed one, which matches
			// cleared flags.
			m_DefaultRend.visible = true; // とりあえず表示に
			
			// 押下用描画オブジェクトの確認
			Transform pushTrans = transform.gameObject.transform.Find( "Pushed Button" );
			if( pushTrans != null )
			{
				GameObject pushObj = pushTrans.gameObject;
				if( pushObj != null )
				{
					pushObj.transform.parent = null;
					DestroyImmediate( pushObj );
				}
			}
			
			// 押下用描画オブジェクトを作成
			m_Pushed = new GameObject( "Pushed Button" );
			m_Pushed.transform.parent = transform;
			m_Pushed.transform.localPosition = Vector3.zero;
			m_Pushed.transform.localScale = Vector3.one;
			m_Pushed.hideFlags |= HideFlags.HideInHierarchy; // ヒエラルキーで非表示
			m_PushedSprRend = m_Pushed.AddComponent<SpriteRenderer>(); // SpriteRenderer
			m_PushedRend = m_Pushed.AddComponent<Extend.SpriteRend>(); // Extend.SpriteRend
			m_PushedRend.visible = false; // とりあえず非表示に
			
			
			// Runs last because the renderers it writes exist only from here on.
			_Apply();
		}
		
		// タッチ開始
		public void OnMouseDown()
		{
			// While disabled, every mouse handler returns before touching flags or images.
			if( ChkFlag( FLAG_UNABLED ) )
			{
				return;
			}
			
			// 押下中でなければ、押下画像を描画
			if( !ChkFlag( FLAG_PUSHED ) )
			{
				// A press sets both pushed and may-act. A second down while already pushed changes
				// nothing.
				SetFlag( FLAG_PUSHED | FLAG_ACT_OK );
				m_DefaultRend.visible = false;
				m_PushedRend.visible = true;
			}
		}
		
		// ボタン範囲内に再侵入
		public void OnMouseEnter()
		{
			if( ChkFlag( FLAG_UNABLED ) )
			{
				return;
			}
			
			// 押下中であれば、実行許可を出す
			if( ChkFlag( FLAG_PUSHED ) )
			{
				// Re-entry matters only while pushed; plain hovering without a press does nothing.
				SetFlag( FLAG_ACT_OK );
				m_DefaultRend.visible = false;
				m_PushedRend.visible = true;
			}
		}
		
		// ボタン範囲外へ移動
		public void OnMouseExit()
		{
			if( ChkFlag( FLAG_UNABLED ) )
			{
				return;
			}
			
			// 押下中であれば、実行を許可しない
			if( ChkFlag( FLAG_PUSHED ) )
			{
				// Leaving keeps FLAG_PUSHED but clears may-act, so a later OnMouseUp restores the
				// images without firing. For example, press → exit → release does nothing, while
				// press → exit → enter → release fires the callback.
				ResFlag( FLAG_ACT_OK );
				m_DefaultRend.visible = true;
				m_PushedRend.visible = false;
			}
		}
		
		// タッチ終了
		public void OnMouseUp()
		{
			if( ChkFlag( FLAG_UNABLED ) )
			{
				return;
			}
			
			// 押下中であれば
			if( ChkFlag( FLAG_PUSHED ) )
			{
				// The images are reset before the callback runs, so the callback sees the button
				// in its resting look.
				m_DefaultRend.visible = true;
				m_PushedRend.visible = false;
				
				// 実行許可が出れば、コールバック
				if( ChkFlag( FLAG_ACT_OK ) )
				{
					if( m_Callback != null )
					{
						m_Callback( m_ID );
					}
				}
				
				// 実行許可とボタン押下中のフラグをクリア
				ResFlag( FLAG_ACT_OK | FLAG_PUSHED );
			}
		}
		
		
		// Inspector 上でのデータ変更チェック
		public void OnValidate()
		{
			// データ再設定
			_Apply();
		}
		
		
		private void _Apply()
		{
			// These null checks matter because OnValidate can run before Awake has created the
			// renderers.
			if( m_DefaultSprRend != null )
			{
				m_DefaultSprRend.sprite = m_DefaultSprite;
				m_DefaultSprRend.sortingLayerName = m_SortingLayerName;
				m_DefaultSprRend.sortingOrder = m_OrderInLayer;
			}
			
			if( m_PushedSprRend != null )
			{
				m_PushedSprRend.sprite = m_PushedSprite;
				m_PushedSprRend.sortingLayerName = m_SortingLayerName;
				m_PushedSprRend.sortingOrder = m_OrderInLayer;
			}
		}
		
		private bool ChkFlag( uint flag )
		{
			return ( ( m_Flag & flag ) != 0 );
		}
		private void ClrFlag()
		{
			m_Flag = 0;
		}
		private void SetFlag( uint flag )
		{
			m_Flag |= flag;
		}
		private void ResFlag( uint flag )
		{
			m_Flag &= ~flag;
		}
		
		// アクセサ
		public int ID
		{
			get{ return m_ID; }
			set{ m_ID = value; }
		}
		public bool touchable
		{
			get{ return !ChkFlag( FLAG_UNABLED ); }
			set
			{
				// Changing touchable in either direction cancels any press in progress.
				ResFlag( FLAG_ACT_OK | FLAG_PUSHED );
				if( value )
				{
					// This requires a Collider2D on the object; without one, GetComponent returns
					// null and this line throws.
					transform.GetComponent<Collider2D>().enabled = true;
					ResFlag( FLAG_UNABLED );
				}
				else
				{
					transform.GetComponent<Collider2D>().enabled = false;
					SetFlag( FLAG_UNABLED );
				}
			}
		}
		public PushedCallback pushedCallback
		{
			set{ m_Callback = value; }
		}
		public Color color
		{
			// The getters read only the normal image's renderer, while the setters write both so
			// the two images stay matched.
			get{ return m_DefaultRend.color; }
			set
			{
				m_DefaultRend.color = value;
				m_PushedRend.color = value;
			}
		}
		public float alpha
		{
			get{ return m_DefaultRend.alpha; }
			set
			{
				m_DefaultRend.alpha = value;
				m_PushedRend.alpha = value;
			}
		}
		public Sprite defaultSprite
		{
			// The sprite setters write the renderers, not m_DefaultSprite or m_PushedSprite, so
			// the next _Apply puts the inspector sprites back.
			get{ return m_DefaultSprRend.sprite; }
			set{ m_DefaultSprRend.sprite = value; }
		}
		public Sprite pushedSprite
		{
			get{ return m_PushedSprRend.sprite; }
			set{ m_PushedSprRend.sprite = value; }
		}
		public string sortingLayerName
		{
			get{ return m_DefaultSprRend.sortingLayerName; }
			set
			{
				m_DefaultSprRend.sortingLayerName = value;
				m_PushedSprRend.sortingLayerName = value;
			}
		}
		public int orderInLayer
		{
			get{ return m_DefaultSprRend.sortingOrder; }
			set
			{
				m_DefaultSprRend.sortingOrder = value;
				m_PushedSprRend.sortingOrder = value;
			}
		}
		public bool visible
		{
			// The getter reports only the normal image, so it returns false while the button is
			// held even though the pressed image is shown.
			get{ return m_DefaultRend.visible; }
			set
			{
				if( value )
				{
					// Showing the button restores whichever image matches the current pressed
					// flag.
					if( ChkFlag( FLAG_PUSHED ) )
					{
						m_DefaultRend.visible = false;
						m_PushedRend.visible = true;
					}
					else
					{
						m_DefaultRend.visible = true;
						m_PushedRend.visible = false;
					}
				}
				else
				{
					m_DefaultRend.visible = false;
					m_PushedRend.visible = false;
				}
			}
		}
	}
}
