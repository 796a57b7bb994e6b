/*
 * Scrolls the renderer's main texture over time, wrapping each offset into 0..1; at x_speed 0.1
 * and 12 s, the x offset is 1.2, wrapped to 0.2.
 */
using UnityEngine;

namespace Draw
{
    public class BGLoop : MonoBehaviour
    {

        public float x_speed = 0.1f;
        public float y_speed = 0.1f;
        // Update is called once per frame
        void Update()
        {
            float x_offset = Mathf.Repeat(Time.time * this.x_speed, 1.0f);
            float y_offset = Mathf.Repeat(Time.time * this.y_speed, 1.0f);

            Vector2 offset = new Vector2(x_offset, y_offset);

            this.GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", offset);

        }
    }
}
