/*
 * Serializable snapshot of one element: its identity, order, view, slide and delay, its transform
 * as float arrays plus rotation and tilt, and sub-records for text, object and image content.
 */
using System;

[Serializable]
public class elementData
{
    public int ID { get; set; }
    public int order { get; set; }
    public int view { get; set; }
    public string type { get; set; }
    public float[] position { get; set; }
    public float rotation { get; set; }
    public float tilt { get; set; }
    public float[] scale { get; set; }
    public int slide { get; set; }
    public int delay { get; set; }
    public textData textData { get; set; }
    public slideObjectData objectData { get; set; }
    public imageData imageData { get; set; }
}
