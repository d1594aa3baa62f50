/*
 * A serializable atlas: a texture plus named entries, each with a pixel rect and a UV rect, looked
 * up by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TextureAtlasEntry
{
    public string Name;
    public Rect Rect;
    public Rect UvRect;
}

[Serializable]
public class TextureAtlas
{
    public Texture Texture;
    public List<TextureAtlasEntry> Entries = new List<TextureAtlasEntry>();

    public TextureAtlasEntry FindEntry(string name)
    {
        // A linear search that returns the first entry with that name, or null when there is none.
        return Entries.Find(entry => entry.Name == name);
    }
}
