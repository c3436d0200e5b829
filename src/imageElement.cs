/*
 * Runtime image state. The Path, Animation and Object setters also copy their values into an
 * imageData, which is created on first use, so Data is ready for saving. The ratio, texture and
 * gameobjet fields are not mirrored.
 */
using UnityEngine;

public class imageElement
{
    private int anim;
    private string path;
    public float ratio; 
    public Texture2D texture;
    /// <summary>
    /// Stays null until one of the three mirroring setters runs.
    /// </summary>
    public imageData Data;
    public GameObject gameobjet;
    private string objet;


    public string Path
    {
        get { return path; }
        set { this.path = value;
            if (Data == null)
            {
                this.Data = new imageData();
            }
            Data.path = value; }
    }
    public int Animation
    {
        get { return anim; }
        set { this.anim = value;
            if (Data == null)
            {
                this.Data = new imageData();
            }
            Data.anim = value; }
    }

    public string Object
    {
        get { return objet; }
        set
        {
            this.objet = value;
            if (Data == null)
            {
                this.Data = new imageData();
            }
            Data.objet = value;
        }
    }
}
