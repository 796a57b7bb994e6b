// A plain stand-in for the asset-store text renderer Typogenic: a component that keeps the text the game
// sets; drawing it is the renderer's part. Its glyph types the game holds itself (src/Word.cs).
using UnityEngine;

public class TypogenicText : MonoBehaviour
{
	public string Text = "";
}
