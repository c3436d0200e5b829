using System;
using System.Collections.Generic;

/// <summary>
/// Serializable so a slide's animation settings and its element list can be stored together. No
/// length is enforced on colorPart.
/// </summary>
[Serializable]
public class slideData
{
    //these are values for the start animations and transitions
    public int ID { get; set; }
    public int view { get; set; } /*type of start animation*/
    public int time { get; set; } /*time of start animation*/
    public int delay { get; set; } /*delay of start animation*/
    public int camdist { get; set; } /*cam dist of start animation*/

    /*list of elements currently in loop*/
    public List<elementData> listE { get; set; }

    /*Color Part*/
    public float[] colorPart { get; set; }

    /*Thumnail name*/
    public string thumbnail { get; set; }

}
