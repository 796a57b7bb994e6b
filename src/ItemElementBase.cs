/*
 * Fills an item panel's child widgets (name, a sprite loaded from the shop item resources, an
 * eternal marker, explanation text) and reports clicks by item number. Subclasses add their own
 * fields through SetData and may replace the click handling.
 */
using UnityEngine;
using UnityEngine.UI;
using Data;

public class ItemElementBase : MonoBehaviour {

    protected int mItemNo;
    public System.Action<int>   mClickAction = null;

    public void SetItemInfo( int itemNo, string name, string imageFile, string explain, bool eternal ) {
        mItemNo = itemNo;
        this.transform.Find( "TextName" ).GetComponent<Text>().text = name;
        Sprite sprite = Resources.Load<Sprite>( "Images/Shop/Items/" + imageFile );
        this.transform.Find( "ImageItem" ).GetComponent< Image >().sprite = sprite;
        this.transform.Find( "ImageEternal" ).GetComponent< Image >().enabled = eternal;
        this.transform.Find( "TextExplain" ).GetComponent<Text>().text = explain;
        // Runs after the shared fields are set, so overrides can rely on them.
        SetData();
    }

    public virtual void SetData() {
    }

    public virtual void ClickPanel() {
        if (mClickAction != null) {
            mClickAction( mItemNo );
        }
    }
}
