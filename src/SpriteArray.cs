/*
 * Holds a sprite array filled in the Inspector; GetSpriteArray returns that array itself.
 */
using UnityEngine;

public class SpriteArray : MonoBehaviour
{
    // スプライトの配列を返す
    public Sprite[] GetSpriteArray()
    {
        return this.blockSprites;
    }

    // Inspectorで設定するため、アクセス修飾子を public とする。
    public Sprite[] blockSprites;
}
