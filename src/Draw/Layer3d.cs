/*
 * Sets this object's renderer sorting layer from the serialized name at Start, also in the editor.
 */
using UnityEngine;

namespace Draw
{
	[ExecuteInEditMode]
	public class Layer3d : MonoBehaviour
	{
		[SerializeField] string m_SortingLayerName = "Default";

		public void Start()
		{
			GetComponent<Renderer>().sortingLayerName = m_SortingLayerName;
		}
	}
}
