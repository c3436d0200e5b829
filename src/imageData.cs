/// <summary>
/// Serializable image record holding the path, animation index and object name.
/// </summary>
[System.Serializable]
public class imageData
{
    public string path;
    public int anim;
    public string objet;
}
