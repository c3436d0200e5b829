/*
 * Serializable text record holding the string, animation index and word data grouped in nested
 * lists.
 */
using System;
using System.Collections.Generic;

[Serializable]

public class textData
{
    public string text;
    public int anim;
    public List<List<wordData>> words;
}
