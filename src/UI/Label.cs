/*
 * Draws inspector-configured text through a hidden child TextMesh. Awake deletes any previous
 * "Main Text" child and creates a new one carrying a TextMesh plus Extend.Trans and Extend.Rend
 * wrappers. It then calls _Apply, which OnValidate also calls, to push font, size, color, text,
 * anchor and sorting settings onto the mesh. The accessors read and write the live mesh and
 * renderer directly. Runtime changes therefore do not reach the inspector fields, and the next
 * _Apply overwrites them.
 */
using UnityEngine;

namespace UI
{
	[ExecuteInEditMode]
	public sealed class Label : MonoBehaviour
	{
		// 描画時に使用するオブジェクト
		private GameObject m_TextObj; // テキストオブジェクト
		private TextMesh m_Mesh; // テキスト描画メッシュ
		private MeshRenderer m_MeshRend;
		
		private Extend.Trans m_Trans; // Transform ラッパー
		private Extend.Rend m_Rend; // Renderer ラッパー
		
		// Inspector上で設定する情報
		public int m_ID = -1; // 管理番号
		public string m_Text;
		public Font m_Font;
		public int m_FontSize;
		public Color m_FontColor = Color.white; // フォントの色
		public TextAnchor m_Anchor;
		public string m_SortingLayerName;
		public int m_OrderInLayer;
		
		// フラグ管理
		private uint m_Flag;
		
		
		public void Awake()
		{
			// TextObj が存在する場合，ここで以下の処理を行った後削除する．
			Transform trans = transform.gameObject.transform.Find( "Main Text" );
			if( trans != null )
			{
				trans.parent = null;
				DestroyImmediate( trans.gameObject );
			}
			
			// ゲームオブジェクトの作成
			m_TextObj = new GameObject( "Main Text" );
			m_TextObj.transform.parent = transform;
			m_TextObj.transform.localPosition = Vector3.zero;
			m_TextObj.transform.localScale = Vector3.one;
			m_TextObj.hideFlags |= HideFlags.HideInHierarchy; // 非表示
			
			m_Mesh = m_TextObj.AddComponent<TextMesh>();
			// Adding a TextMesh also brings the MeshRenderer it needs, so that renderer is fetched
			// here rather than added.
			m_MeshRend = m_TextObj.GetComponent( "MeshRenderer" ) as MeshRenderer;
			
			m_Trans = m_TextObj.AddComponent<Extend.Trans>();
			m_Rend = m_TextObj.AddComponent<Extend.Rend>();
			
			
			
			
			
			_Apply();
		}
		
		
		// Inspector 上でのデータ変更チェック
		public void OnValidate()
		{
			// パラメータの設定
			_Apply();
		}
		
		
		private void _Apply()
		{
			// テキストデータの設定
			if( m_Mesh != null )
			{
				// フォントの設定
				Font font = null;
				if( m_Font != null )
				{
					font = m_Font;
				}
				else
				{
					// With no font assigned, the built-in Arial font is used.
					font = Resources.GetBuiltinResource( typeof( Font ), "Arial.ttf" ) as Font;
				}
				m_Mesh.font = font;
				
				// メッシュの設定
				if( m_MeshRend != null )
				{
					// The renderer's material must be the font's own material for its glyphs to
					// draw, so it is replaced whenever the font is set.
					m_MeshRend.material = font.material;
				}
				
				// メッシュのフォントサイズを設定
				m_Mesh.fontSize = m_FontSize;
				
				// メッシュのフォント色を設定
				m_Mesh.color = m_FontColor;
				
				// メッシュのテキストを設定
				m_Mesh.text = m_Text;
				
				// アンカーを設定
				m_Mesh.anchor = m_Anchor;
			}
			
			// レイヤー設定
			if( m_TextObj != null )
			{
				// Renderer here finds the same MeshRenderer that comes with the TextMesh.
				m_TextObj.GetComponent<Renderer>().sortingLayerName = m_SortingLayerName;
				m_TextObj.GetComponent<Renderer>().sortingOrder = m_OrderInLayer;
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
		public Extend.Trans trans
		{
			get{ return m_Trans; }
		}
		public Extend.Rend rend
		{
			get{ return m_Rend; }
		}
		public int ID
		{
			// Unlike Button, the ID is read-only here and can only be set in the inspector.
			get{ return m_ID; }
		}
		public string text
		{
			get{ return m_Mesh.text; }
			set{ m_Mesh.text = value; }
		}
		public Color color
		{
			get{ return m_Mesh.color; }
			set{ m_Mesh.color = value; }
		}
		public float alpha
		{
			get{ return m_Mesh.color.a; }
			set
			{
				// Color is a struct, so the copy is changed and assigned back. For example, alpha
				// 0.5 on white gives (1, 1, 1, 0.5).
				Color color = m_Mesh.color;
				color.a = value;
				m_Mesh.color = color;
			}
		}
		public TextAnchor anchor
		{
			get{ return m_Mesh.anchor; }
			set{ m_Mesh.anchor = value; }
		}
		public string sortingLayerName
		{
			get{ return m_TextObj.GetComponent<Renderer>().sortingLayerName; }
			set{ m_TextObj.GetComponent<Renderer>().sortingLayerName = value; }
		}
		public int orderInLayer
		{
			get{ return m_TextObj.GetComponent<Renderer>().sortingOrder; }
			set{ m_TextObj.GetComponent<Renderer>().sortingOrder = value; }
		}
		public bool visible
		{
			// Visibility goes through the Extend.Rend wrapper rather than the MeshRenderer.
			get{ return m_Rend.visible; }
			set{ m_Rend.visible = value; }
		}
	}
}
