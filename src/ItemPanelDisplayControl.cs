/*
 * Applies inspector-set sprites, a type label and a text colour to the child objects of an item
 * panel, once, on the first Update. The IsnonConsumable flag marks the work as done, so later
 * frames skip it.
 */
using UnityEngine;

public class ItemPanelDisplayControl : MonoBehaviour {
	
	
	public Sprite PanelTx_Eternal;
	public Sprite ItemFrameTx_Eternal;
	public string ItemFrameText_Eternal;
	public Color32 TextColor_Eternal;
	
	private bool IsnonConsumable = false;
	
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!IsnonConsumable){
			
			//プレートテクスチャを変更する
			if(PanelTx_Eternal != null){
				GameObject imagePanel = transform.Find("ImagePanel").gameObject;
				imagePanel.GetComponent<UnityEngine.UI.Image>().sprite = PanelTx_Eternal;
			}
			
			//アイテムの枠テクスチャを変更する
			if(ItemFrameTx_Eternal != null){
				
				GameObject itemFrame = transform.Find("ImageItemFrame").gameObject;
				itemFrame.GetComponent<UnityEngine.UI.Image>().sprite = ItemFrameTx_Eternal;
			}
			
			//種別のテキストを変更する
			GameObject itemFrameText = transform.Find("TextType").gameObject;
			itemFrameText.GetComponent<UnityEngine.UI.Text>().text = ItemFrameText_Eternal;
			
			//説明文の色を変更する
			GameObject itemDetailText = transform.Find("TextExplain").gameObject;
			itemDetailText.GetComponent<UnityEngine.UI.Text>().color = TextColor_Eternal;
			
			//金額の色を変更する
			GameObject moneyText = transform.Find("TextMoney").gameObject;
			moneyText.GetComponent<UnityEngine.UI.Text>().color = TextColor_Eternal;
			
			// Set last, so the block runs once per component instance.
			IsnonConsumable = true;
		}
	
	}
}
