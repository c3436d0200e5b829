/*
 * Serializable slide-object record: its id, slide, animation, name, image flag, three colors and
 * path.
 */
using System;

[Serializable]

public class slideObjectData
{
    public int id;
    public int slide;
    public int anim;
    public string name;
    public bool img;
    public float[] color1, color2, color3;
    public string path;
}
