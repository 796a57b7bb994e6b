/*
 * Item panel variant that blanks its price text and ignores clicks.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemElementBilling : ItemElementBase {
    
    public override void SetData() {
        this.transform.Find( "ImageMoney/TextMoney" ).GetComponent<Text>().text = string.Empty;
    }

    public override void ClickPanel()
    {
    }
}
