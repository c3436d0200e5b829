/*
 * Holds text content, mirroring Text and Anim into a lazily created textData for saving. The Anim
 * setter also pushes the value onto every wordMesh in the nested word list.
 */
using System.Collections.Generic;

public class TextElement
{
    public List<List<wordMesh>> wordList { get; set; }
    public string text;
    public int anim;
    public bool graphic;
    public AnimsPreviewGraphic graphicSource;
    public textData Data;

    public string Text
    {
        get { return text; }
        set { this.text = value;

            if (Data == null)
            {
                this.Data = new textData();
            }
            Data.text = value;
        }
    }
    public int Anim
    {
        get { return anim; }
        set { this.anim = value;
            if (Data == null)
            {
                this.Data = new textData();
            }
            Data.anim = value;

            // wordList must be assigned before Anim is set, because the loop reads its Count.
            for (int count = 0; count < wordList.Count; count++)
            {
                for (int count2 = 0; count2 < wordList[count].Count; count2++)
                {
                    wordList[count][count2].Animation = value;
                }
            }
        }
    }
}
