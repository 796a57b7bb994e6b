/*
 * Loads a sprite into the SpriteRenderer on the same GameObject, and reads or writes its tint. The
 * colour members also reach into direct children that carry their own SpriteRend. A load returns
 * false and leaves the current sprite in place when the object has no SpriteRenderer or
 * TextureResource returns nothing. The colour getters return the first value found, checking their
 * own renderer before any children. The setters write their own renderer and then every direct
 * child SpriteRend, which passes the value on down, so one assignment tints a whole subtree.
 */
using UnityEngine;

using Common;
using Draw;

namespace Extend
{
    public class SpriteRend : Rend
    {
        public SpriteRend() : base()
        {
        }

        /// <summary>
        /// 1枚絵ロード
        /// </summary>
        public bool LoadSingle(string filePath)
        {
            // The renderer is looked up on every call, so a SpriteRenderer added or removed after
            // creation is picked up.
            SpriteRenderer renderer = GetComponent<SpriteRenderer>();

            if (renderer == null)
            {
                return false;
            }

            // TextureResource.Load takes the whole path and yields one sprite; a null result
            // returns before the renderer is touched, so the old sprite stays shown.
            Sprite sprite = TextureResource.Load(filePath);
            if (sprite == null)
            {
                return false;
            }

            renderer.sprite = sprite;
            return true;
        }

        /// <summary>
        /// 複数絵ロード
        /// </summary>
        /// <param name="filePath">スプライトグループ名</param>
        /// <param name="spriteName">スプライト名</param>
        /// <param name="spriteIdx">スプライトインデックス</param>
        public bool LoadMultiple(string filePath, string spriteName, int spriteIdx = -1)
        {
            string spriteFullName = spriteName;

            // A negative index, the default, uses spriteName as given; an index of 0 or more is
            // appended after an underscore, so "walk" with index 3 looks up "walk_3".
            if (spriteIdx >= 0)
            {
                spriteFullName += '_' + spriteIdx.ToString();
            }

            return LoadMulti(filePath, spriteFullName);
        }
        /// <summary>
        /// Takes the exact sprite name inside the atlas at filePath and fails under the same
        /// conditions as LoadSingle.
        /// </summary>
        public bool LoadMulti(string filePath, string spriteFullName)
        {
            SpriteRenderer renderer = GetComponent<SpriteRenderer>();

            if (renderer == null)
            {
                return false;
            }

            Sprite sprite = TextureResource.LoadAtlas(filePath, spriteFullName);
            if (sprite == null)
            {
                return false;
            }

            renderer.sprite = sprite;
            return true;
        }

        public override Color color
        {
            get
            {
                SpriteRenderer renderer = GetComponent<SpriteRenderer>();

                if (renderer != null)
                {
                    return renderer.color;
                }

                // foreach over a Transform visits only direct children; deeper levels are reached
                // because the child's own getter repeats this search.
                foreach (Transform child in transform)
                {
                    SpriteRend rend = child.GetComponent<SpriteRend>();

                    if (rend != null)
                    {
                        return rend.color;
                    }
                }

                // White is the fallback for the whole colour, while the channel getters fall back
                // to 0, so an object with no renderer anywhere reads as white yet its red reads 0.
                return Color.white;
            }
            set
            {
                SpriteRenderer renderer = GetComponent<SpriteRenderer>();

                // Unlike the channel setters, the colour is written without clamping, and the
                // children are set as well even when this object has its own renderer.
                if (renderer != null)
                {
                    renderer.color = value;
                }

                foreach (Transform child in transform)
                {
                    SpriteRend rend = child.GetComponent<SpriteRend>();

                    if (rend != null)
                    {
                        rend.color = value;
                    }
                }
            }
        }

        public override float red
        {
            get
            {
                SpriteRenderer renderer = GetComponent<SpriteRenderer>();

                if (renderer != null)
                {
                    return renderer.color.r;
                }

                foreach (Transform child in transform)
                {
                    SpriteRend rend = child.GetComponent<SpriteRend>();

                    if (rend != null)
                    {
                        return rend.red;
                    }
                }

                // Returned when neither this object nor any direct child SpriteRend can answer.
                return 0f;
            }
            set
            {
                SpriteRenderer renderer = GetComponent<SpriteRenderer>();
                Color color;

                if (renderer != null)
                {
                    color = renderer.color;
                    // The clamp overwrites value itself, so when this object has a renderer the
                    // children receive the clamped number: red = 1.5 stores 1 here and passes 1
                    // on. Without a renderer, the raw value is passed on and each child clamps it
                    // for itself.
                    if (value < 0) value = 0;
                    if (value > 1) value = 1;
                    // Only the red channel changes; green, blue and alpha keep their current
                    // values.
                    color.r = value;
                    renderer.color = color;
                }

                foreach (Transform child in transform)
                {
                    SpriteRend rend = child.GetComponent<SpriteRend>();

                    if (rend != null)
                    {
                        // Recursion through the child's own setter carries the value to every
                        // level below.
                        rend.red = value;
                    }
                }
            }
        }

        public override float green
        {
            get
            {
                SpriteRenderer renderer = GetComponent<SpriteRenderer>();

                if (renderer != null)
                {
                    return renderer.color.g;
                }

                foreach (Transform child in transform)
                {
                    SpriteRend rend = child.GetComponent<SpriteRend>();

                    if (rend != null)
                    {
                        return rend.green;
                    }
                }

                return 0f;
            }
            set
            {
                SpriteRenderer renderer = GetComponent<SpriteRenderer>();
                Color color;

                if (renderer != null)
                {
                    color = renderer.color;
                    // Same clamping and passing on as red, applied to the green channel.
                    if (value < 0) value = 0;
                    if (value > 1) value = 1;
                    color.g = value;
                    renderer.color = color;
                }

                foreach (Transform child in transform)
                {
                    SpriteRend rend = child.GetComponent<SpriteRend>();

                    if (rend != null)
                    {
                        rend.green = value;
                    }
                }
            }
        }

        public override float blue
        {
            get
            {
                SpriteRenderer renderer = GetComponent<SpriteRenderer>();

                if (renderer != null)
                {
                    return renderer.color.b;
                }

                foreach (Transform child in transform)
                {
                    SpriteRend rend = child.GetComponent<SpriteRend>();

                    if (rend != null)
                    {
                        return rend.blue;
                    }
                }

                return 0f;
            }
            set
            {
                SpriteRenderer renderer = GetComponent<SpriteRenderer>();
                Color color;

                if (renderer != null)
                {
                    color = renderer.color;
                    // Same clamping and passing on as red, applied to the blue channel.
                    if (value < 0) value = 0;
                    if (value > 1) value = 1;
                    color.b = value;
                    renderer.color = color;
                }

                foreach (Transform child in transform)
                {
                    SpriteRend rend = child.GetComponent<SpriteRend>();

                    if (rend != null)
                    {
                        rend.blue = value;
                    }
                }
            }
        }

        public override float alpha
        {
            get
            {
                SpriteRenderer renderer = GetComponent<SpriteRenderer>();

                if (renderer != null)
                {
                    return renderer.color.a;
                }

                foreach (Transform child in transform)
                {
                    SpriteRend rend = child.GetComponent<SpriteRend>();

                    if (rend != null)
                    {
                        return rend.alpha;
                    }
                }

                return 0f;
            }
            set
            {
                SpriteRenderer renderer = GetComponent<SpriteRenderer>();
                Color color;

                if (renderer != null)
                {
                    color = renderer.color;
                    // Alpha is held to 0..1 like the other channels, 0 being fully transparent and
                    // 1 opaque.
                    if (value < 0) value = 0;
                    if (value > 1) value = 1;
                    color.a = value;
                    renderer.color = color;
                }

                foreach (Transform child in transform)
                {
                    SpriteRend rend = child.GetComponent<SpriteRend>();

                    if (rend != null)
                    {
                        rend.alpha = value;
                    }
                }
            }
        }
    }
}
