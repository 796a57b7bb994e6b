/*
 * Scales the constant start size of each child particle system by m_Scale, moves its renderer to
 * the Overlay3 sorting layer, and destroys the object after deadTime seconds.
 */
using UnityEngine;

public class ShurikenEffectScale : MonoBehaviour {

    public float deadTime = 2.0f;
	public float m_Scale = 1.0f;

	// Use this for initialization
	void Awake () {
		ParticleSystem[] particles;
		particles = this.gameObject.GetComponentsInChildren<ParticleSystem>();
		for (var i = 0; i < particles.Length; i++) {
			var particle = particles[ i ];
			var mainModule = particle.main;

			var startSize = mainModule.startSize;
			startSize.constant *= m_Scale;
			mainModule.startSize = startSize;

			particle.GetComponent<Renderer>().sortingLayerName = "Overlay3";
		}

		Destroy(this.gameObject, deadTime);
    }
}
