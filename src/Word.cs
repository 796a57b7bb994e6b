/*
 * Unity-serializable data for glyph layout. SerializedDictionary keeps keys and values in two
 * parallel lists so Unity can serialize them, and it finds keys by linear search. TGlyph holds a
 * glyph's rect, offsets, advance and a kerning table keyed by the preceding character. The click
 * event struct carries the source text component, the point and the glyph index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[Serializable()]
public class SerializedDictionary<Key,Value> {
   
    [SerializeField()]
    List<Key> keys = new List<Key>();
 
    [SerializeField()]
    List<Value> values = new List<Value>();
 
    /// <summary>
    /// Counts keys alone, even if values has a different length.
    /// </summary>
    public int Count {get { return keys.Count; }}

    /// <summary>
    /// Missing keys are ignored; the same index is removed from both lists so they stay aligned.
    /// </summary>
    public void Remove(Key key) {
        if (!keys.Contains(key)) return;
 
        var index = keys.IndexOf(key);
        keys.RemoveAt(index);
        values.RemoveAt(index);
    }
 
    public bool TryGetValue(Key key, out Value value) {
        // Mismatched lengths mean the pairing is lost, so both lists are wiped and the lookup
        // fails.
        if (keys.Count != values.Count) {
            keys.Clear();
            values.Clear();
            value = default(Value);
            return false;
        }
 
        if (!keys.Contains(key)) {
            value = default(Value);
            return false;
        }
 
        var i = keys.IndexOf(key);
        value = values[i];
        return true;
    }
 
    /// <summary>
    /// Unlike TryGetValue, this skips the length check; a missing key yields default.
    /// </summary>
    public Value Get(Key key) {
        if (!keys.Contains(key)) return default(Value);
 
        var i = keys.IndexOf(key);
        return values[i];
    }
 
    /// <summary>
    /// New keys are appended and existing ones overwritten in place, so each key appears once.
    /// </summary>
    public void Set(Key key, Value value) {
        if (!keys.Contains(key)) {
            keys.Add(key);
            values.Add(value);
        }
        else {
            var i = keys.IndexOf(key);
            values[i] = value;
        }
    }
}
 
[Serializable()]
public class GlyphDictionary : SerializedDictionary<int,TGlyph> { }

[Serializable()]
public class KerningDictionary : SerializedDictionary<int,float> { }

[Serializable()]
public class TGlyph {
    public Rect rect;
    public float xOffset;
    public float yOffset;
    public float xAdvance;
    public KerningDictionary kerning;
    public TGlyph(Rect rect, float xOffset, float yOffset, float xAdvance) {
        this.rect = rect;
        this.xOffset = xOffset;
        this.yOffset = yOffset;
        this.xAdvance = xAdvance;
    }
    
    /// <summary>
    /// Returns 0 when there is no kerning table or no entry for the previous character, since a
    /// failed TryGetValue writes default 0.
    /// </summary>
    public float GetKerning(int previousChar) {
        float kerning = 0f;
        if (this.kerning == null) return kerning;
        this.kerning.TryGetValue(previousChar, out kerning);
        return kerning;
    }
}

public struct TypogenicGlyphClickEvent
{
    public TypogenicText source;
    public Vector3 point;
    public int index;
    public TypogenicGlyphClickEvent(TypogenicText clickSource, Vector3 clickPoint, int clickIndex)
    {
        source = clickSource;
        point = clickPoint;
        index = clickIndex;
    }
}
