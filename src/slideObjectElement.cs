/*
 * Runtime slide-object state whose setters write through to Data. Unlike imageElement, Data is
 * never created here, so it must be assigned before any setter runs.
 */
using UnityEngine;

public class slideObjectElement
{
    private int anim;
    private string path;
    private string name ;
    private bool img;
    public float ratio;
    public Texture2D texture;
    public slideObjectData Data;

    public bool Image
    {
        get { return img; }
        set { this.img = value;
            Data.img = value;
            if (!value)
            {
                // Goes through the Path setter, so Data.path is blanked as well.
                this.Path = string.Empty;
            }
        }
    }
    public string Name
    {
        get { return name; }
        set { this.name = value;
            Data.name = value;
        }
    }
    public string Path
    {
        get { return path; }
        set { this.path = value;
            Data.path = value;
        }
    }
    public int Animation
    {
        get { return anim; }
        set { this.anim = value;
            Data.anim = value;
        }
    }
}
