/*
 * Adds named animations to a texture atlas, each one a list of integer frames. FindAnimation
 * returns the first animation whose name matches exactly, or null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TextureAtlasAnimation
{
    public string Name;
    public List<int> Frames = new List<int>();
}

[Serializable]
public class AnimatedTextureAtlas : TextureAtlas
{
    public List<TextureAtlasAnimation> Animations = new List<TextureAtlasAnimation>();

    public TextureAtlasAnimation FindAnimation(string name)
    {
        return Animations.Find(animation => animation.Name == name);
    }
}
