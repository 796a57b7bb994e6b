/*
 * Copies the serialized sorting layer name and order onto the Renderer on this GameObject at Awake
 * and on each inspector edit; because of ExecuteInEditMode this also happens in the editor.
 */
using UnityEngine;

namespace Draw {
	[ExecuteInEditMode]
	public sealed class SortingLayerChanger : MonoBehaviour {
		/// Change Layer Name
		public string m_SortingLayerName = "Default";
		/// Change order
		public int m_OrderInLayer = 0;


		/// call by Awake
		public void Awake(){
			_Apply();
		}
		/// call by OnValidate
		public void OnValidate(){
			_Apply();
		}

		/// change sortingLayerName and orderInLayer
		private void _Apply() {
			this.GetComponent <Renderer>().sortingLayerName = m_SortingLayerName;
			this.GetComponent <Renderer>().sortingOrder = m_OrderInLayer;
		}
		/// sortingLayerName
		public string sortingLayerName {
			// Both properties read and write the Renderer directly and skip the serialized fields,
			// so the next OnValidate puts the field values back.
			get {return this.GetComponent <Renderer>().sortingLayerName;}
			set {this.GetComponent <Renderer>().sortingLayerName = value;}
		}
		/// orderInLayer
		public int orderInLayer {
			get {return this.GetComponent <Renderer>().sortingOrder;}
			set {this.GetComponent <Renderer>().sortingOrder = value;}
		}
	}
}
