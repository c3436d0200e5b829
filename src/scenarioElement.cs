/*
 * Represents one saved scenario as a UI card. It holds the scenario's serializable data, a header
 * plus a list of slides with their elements, and keeps it in sync with runtime slide and element
 * GameObjects. addScenario reads the .dat file and draws the card. openScenario starts the
 * template, and getScenario waits until the template reports ready before rebuilding slides and
 * elements. Saving first writes changed textures as PNGs into the scenario's folder, then
 * serializes the data. A restricted binder limits which types are accepted when reading. Delete
 * and save each need two presses, and opening the card cancels a pending press.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class scenarioElement : MonoBehaviour
{
    /*General Data*/
    public string name;
    public string template;
    public bool license;
    public Texture2D thumbnail;
    public bool scenarioLoaded;
    public bool needSave;
    public scenarioData scenarioFile;

    /// <summary>
    /// These mirror fields in scenarioFile.head. Assign them through the properties below so the
    /// saved header stays in step.
    /// </summary>
    int music;
    Color color1;
    Color color2;
    Color color3;

    int camMode;


    /// <summary>
    /// Keyed by slide ID, so enumeration follows ID order. getScenario and saveImages treat key 1
    /// as the first slide.
    /// </summary>
    SortedDictionary<int, slideClass> slides;
    public SortedDictionary<int, elementClass> elements;

    /// <summary>
    /// Keyed by string. saveImages looks up the first slide's texture under main.Md5Sum("Slide1").
    /// </summary>
    public Dictionary<string, solvoliaTex> textures;
    public Dictionary<int, Sprite> views;

    //view class
    public GameObject imagePrefab;
    public GameObject textPrefab;
    public GameObject slidePrefab;
    public GameObject PlusSlidePrefab;

    public GameObject timeline;
    public GameObject delete;
    public GameObject save;
    /// <summary>
    /// Each pair records whether the delete or save button is in its enlarged "press again to
    /// confirm" state.
    /// </summary>
    bool confirmDeleteBut;
    bool deleteButAnim;

    bool confirmSaveBut;
    bool saveButAnim;

    /// <summary>
    /// Drives hiding the save check mark two seconds after a save completes.
    /// </summary>
    bool checkTempo;
    float time;

    /// <summary>
    /// Set at the end of getScenario. FixedUpdate polls for the scene camera until it exists.
    /// </summary>
    public bool initCam;

    public mainClass main;

    // Use this for initialization
    void Awake()
    {
        // Collections are created only when null. scenarioFile starts with an empty slide list and
        // header, so the property setters can write into the header before any file is read.
        if (slides == null) { slides = new SortedDictionary<int, slideClass>(); }
        if (elements == null) { elements = new SortedDictionary<int, elementClass>(); }
        if (textures == null) { textures = new Dictionary<string, solvoliaTex>(); }
        if (views == null) { views = new Dictionary<int, Sprite>(); }

        main = GameObject.Find("mainClass").GetComponent<mainClass>();

        if (scenarioFile == null) { scenarioFile = new scenarioData(); scenarioFile.slides = new List<slideData>(); scenarioFile.head = new generalData(); }
    }
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {


    }
    void FixedUpdate()
    {
        if (checkTempo)
        {
            time += Time.deltaTime;
            if (time > 2)
            {
                LeanTween.scale(this.transform.Find("checkSave").gameObject, new Vector3(0, 0, 0), .5f);
                checkTempo = false;
                time = 0;
            }

        }
        // Runs once the camera appears. It hides the splash screen, confirms the template camera,
        // and clears the flag so this happens a single time.
        if (initCam)
            if (GameObject.Find("Main Camera") != null)
            {
                main.UI.splashscreen(false);
                main.UI.confirmTemplateCam();
                initCam = false;
            }
    }

    // Properties  

    public SortedDictionary<int, slideClass> Slides { get { return slides; } set { if (value.Count > slides.Count) { scenarioFile.slides.Add(main.UI.currentSlide.data); } slides = value; } }
    /// <summary>
    /// Lazily creates the dictionary, so readers never get null.
    /// </summary>
    public SortedDictionary<int, elementClass> Elements { get { if (elements == null) { elements = new SortedDictionary<int, elementClass>(); } return elements; } set { elements = value; } }
    /// <summary>
    /// CamMode and Cam both read and write the same camMode field and header value.
    /// </summary>
    public int CamMode
    {
        get { return camMode; }
        set { camMode = value; scenarioFile.head.cam = value; }
    }
    public Color Color1
    {
        get { return color1; }
        // Only red, green and blue are stored, as a new 3-float array. For example, Color(1, 0.5,
        // 0, 0.3) saves {1, 0.5, 0}. The setter also starts the UI recolor coroutine and tints the
        // child Image of "ColorTemplate1" when one exists.
        set { color1 = value; scenarioFile.head.color1 = new float[3]; scenarioFile.head.color1[0] = value[0]; scenarioFile.head.color1[1] = value[1]; scenarioFile.head.color1[2] = value[2]; Debug.Log(value); StartCoroutine(main.UI.changeTemplateColor("COLORTEMPLATE1", value)); if (GameObject.Find("ColorTemplate1").GetComponentInChildren<Image>() != null) { GameObject.Find("ColorTemplate1").GetComponentInChildren<Image>().color = value; } }
    }
    public Color Color2
    {
        get { return color2; }
        set { color2 = value; scenarioFile.head.color2 = new float[3]; scenarioFile.head.color2[0] = value[0]; scenarioFile.head.color2[1] = value[1]; scenarioFile.head.color2[2] = value[2]; StartCoroutine(main.UI.changeTemplateColor("COLORTEMPLATE2", value)); if (GameObject.Find("ColorTemplate2").GetComponentInChildren<Image>() != null) { GameObject.Find("ColorTemplate2").GetComponentInChildren<Image>().color = value; } }
    }
    public Color Color3
    {
        get { return color3; }
        set { color3 = value; scenarioFile.head.color3 = new float[3]; scenarioFile.head.color3[0] = value[0]; scenarioFile.head.color3[1] = value[1]; scenarioFile.head.color3[2] = value[2]; StartCoroutine(main.UI.changeTemplateColor("COLORTEMPLATE3", value)); if (GameObject.Find("ColorTemplate3").GetComponentInChildren<Image>() != null) { GameObject.Find("ColorTemplate3").GetComponentInChildren<Image>().color = value; } }
    }
    /// <summary>
    /// Keeps the template field and the header's template name equal.
    /// </summary>
    public string Template { get { return template; } set { template = value; scenarioFile.head.template = value; } }
    public int Music
    {
        get { return music; }
        set { music = value; scenarioFile.head.music = value; }
    }
    public int Cam
    {
        get { return camMode; }
        set { camMode = value; scenarioFile.head.cam = value; }
    }
    public scenarioData Data { get { return scenarioFile; } set { } }

    //General Functions 
    public void attachSlideData(slideData d)
    {
        scenarioFile.slides.Add(d);
    }
    /// <summary>
    /// A click either opens the scenario or cancels a pending delete or save confirmation. Opening
    /// happens only when neither button is armed. Cancelling tweens the armed button back to its
    /// resting position at normal scale.
    /// </summary>
    public void openScenario()
    {
        main.UI.currentScenario = this;
        if (!deleteButAnim && !saveButAnim)
        {
            main.UI.revealTools(false);
            // currentScenario was just set to this, so these are this scenario's textures. The
            // coroutine destroys them before its first yield, which means before the template
            // starts loading.
            StartCoroutine(clearTextures());
            main.UI.currentScenario = this;

            // The template is found by the name stored in the template field.
            main.template.templateList[template].templateLoading();

        }

        if (deleteButAnim)
        {
            LeanTween.move(delete.GetComponent<RectTransform>(), new Vector3(110, 55, 0), .3f).setDelay(0).setEase(LeanTweenType.easeOutQuad);
            LeanTween.scale(delete.GetComponent<RectTransform>(), new Vector2(1, 1), .3f).setDelay(0).setEase(LeanTweenType.easeOutQuad);
            deleteButAnim = false;
        }

        if (saveButAnim)
        {
            LeanTween.move(save.GetComponent<RectTransform>(), new Vector3(50.5f, 55, 0), .3f).setDelay(0).setEase(LeanTweenType.easeOutQuad);
            LeanTween.scale(save.GetComponent<RectTransform>(), new Vector2(1, 1), .3f).setDelay(0).setEase(LeanTweenType.easeOutQuad);
            saveButAnim = false;
        }
    }
    public void animationDetails()
    {

        if (needSave)
        {
            LeanTween.move(GameObject.Find("AnimationDetails2UI").GetComponent<RectTransform>(), new Vector2(0, -36), .2f).setEaseOutCubic();
        }
        else
        {

        }
    }
    /// <summary>
    /// Loads the card image from the scenario's own folder, Save/Scenarios/&lt;name&gt;/, using the
    /// file name saved in the header.
    /// </summary>
    public void createScenarioThumbnail()
    {

        transform.localScale = Vector3.one;
        GetComponentInChildren<Text>().text = name;
        string path = main.relativePathDownload + "Save/Scenarios/" + name + "/";
        thumbnail = main.UI.LoadPNG(path + scenarioFile.head.thumbnail);
        GetComponentInChildren<RawImage>().texture = thumbnail;
    }
    /// <summary>
    /// Order matters here. The Template setter writes into the current scenarioFile, then openFile
    /// replaces scenarioFile with the one read from disk, so the header's template comes from the
    /// file while the template field keeps t. Registering by name overwrites any scenario already
    /// stored under that name.
    /// </summary>
    public void addScenario(string n, string t)
    {
        Template = t;
        license = false;
        name = n;
        main.user.scenarios[name] = this;
        this.gameObject.name = name;
        openFile();
        createScenarioThumbnail();
    }
    /// <summary>
    /// Polls every 0.1 seconds until the current template is ready. It then applies the header
    /// through the properties, so the UI is recolored. A color is applied only when its array has
    /// exactly three entries.
    /// </summary>
    public IEnumerator getScenario()
    {
        while (!main.UI.currentTemplate.readyForScenario)
            yield return new WaitForSeconds(.1f);


        Music = scenarioFile.head.music;
        CamMode = scenarioFile.head.cam;
        if (scenarioFile.head.color1.Length == 3) Color1 = main.floatToColor(scenarioFile.head.color1);
        if (scenarioFile.head.color2.Length == 3) Color2 = main.floatToColor(scenarioFile.head.color2);
        if (scenarioFile.head.color3.Length == 3) Color3 = main.floatToColor(scenarioFile.head.color3);

        main.UI.currentScenario = this;

        for (int i = 0; i < scenarioFile.slides.Count; i++)
        {
            slideClass s = buildSlideGameObject();

            //copy of all the data 

            s.ID = scenarioFile.slides[i].ID;
            // Runtime slides keep a reference to the same slideData that will be saved. Edits made
            // through s.data are what saveFile writes.
            s.View = scenarioFile.slides[i].view;
            s.Timing = scenarioFile.slides[i].time;
            s.camdist = scenarioFile.slides[i].camdist;
            s.delay = scenarioFile.slides[i].delay;
            s.Thumbnail = scenarioFile.slides[i].thumbnail;
            s.data = scenarioFile.slides[i];

            // Writing the private field avoids the Slides setter, which would append
            // currentSlide's data to scenarioFile.slides a second time.
            slides[s.ID] = s;

            main.UI.currentSlide = s;

            // Slides sit 370 units apart starting at 185. For example, the third slide (i = 2)
            // goes to x = 925.
            s.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(185 + 370 * i, 0f, 0f);
            for (int q = 0; q < scenarioFile.slides[i].listE.Count; q++)
            {
                // Element types other than "text", "image" and "slideobject" are skipped. Text and
                // image contents are filled by coroutines that may finish after this loop, while
                // slide objects are filled immediately.
                if (scenarioFile.slides[i].listE[q].type == "text")
                {
                    elementClass obj = buildTextGameObject(s);
                    elementData data = scenarioFile.slides[i].listE[q];
                    StartCoroutine(obj.buildTextFromData(data));
                    s.ListE.Add(obj);
                    elements[obj.ID] = obj;

                }
                if (scenarioFile.slides[i].listE[q].type == "image")
                {
                    elementClass obj = buildImageGameObject(s);
                    elementData data = scenarioFile.slides[i].listE[q];
                    StartCoroutine(obj.buildImageFromData(data));
                    s.ListE.Add(obj);
                    elements[obj.ID] = obj;
                }
                if (scenarioFile.slides[i].listE[q].type == "slideobject")
                {

                    elementClass obj = buildSlideObjectGameObject(s, scenarioFile.slides[i].listE[q].objectData.name);
                    elementData data = scenarioFile.slides[i].listE[q];
                    obj.buildSlideObjectFromData(data);
                    s.ListE.Add(obj);
                    elements[obj.ID] = obj;
                }
            }
        }
        createButtonPlus();
        // timeline was refreshed by buildSlideGameObject and createButtonPlus. Its width reserves
        // one extra 400-unit slot for the plus button, so three slides give 1600.
        timeline.GetComponent<RectTransform>().sizeDelta = new Vector2((scenarioFile.slides.Count + 1) * 400, 300);
        main.UI.UIStart();
        main.UI.currentScenario.scenarioLoaded = true;
        main.UI.currentScenario.initCam = true;
        // Assumes a slide with ID 1 exists. Until this line, currentSlide is the last slide built
        // in the loop.
        main.UI.currentSlide = main.UI.currentScenario.Slides[1];
        main.UI.revealTools(true);
        main.UI.revealSlideElements(main.UI.currentSlide);

    }
    public void createButtonPlus()
    {
        GameObject o = Instantiate(PlusSlidePrefab);
        timeline = GameObject.Find("TimelineContent");
        o.name = "PlusButton";
    }
    /// <summary>
    /// SetParent with worldPositionStays false keeps the prefab's local layout under the slide's
    /// Loc transform. The same holds for image and slide-object elements.
    /// </summary>
    public elementClass buildTextGameObject(slideClass s)
    {
        GameObject o = Instantiate(textPrefab);

        o.transform.SetParent(s.Loc, false);

        return o.GetComponent<elementClass>();
    }
    public elementClass buildImageGameObject(slideClass s)
    {
        GameObject o = Instantiate(imagePrefab);

        o.transform.SetParent(s.Loc, false);

        return o.GetComponent<elementClass>();
    }
    public elementClass buildSlideObjectGameObject(slideClass s, string name)
    {
        // The prefab comes from a scene button named "<name> Thumbnail". Bounds are taken from the
        // first child MeshRenderer right after instantiation, before reparenting.
        GameObject onlyPrefab = GameObject.Find(name + " Thumbnail").GetComponent<slideObjectButton>().prefab;

        GameObject o = Instantiate(onlyPrefab);

        elementClass soobject = o.GetComponent<elementClass>();
        soobject.bounds = o.GetComponentInChildren<MeshRenderer>().bounds;

        o.transform.SetParent(s.Loc, false);

        return soobject;
    }

    /// <summary>
    /// The new slide is not parented here.
    /// </summary>
    public slideClass buildSlideGameObject()
    {
        timeline = GameObject.Find("TimelineContent");
        GameObject o = Instantiate(slidePrefab);
        return o.GetComponent<slideClass>();
    }

    /// <summary>
    /// Reads Save/Scenarios/&lt;name&gt;.dat. FileMode.Open throws if the file does not exist.
    /// scenarioBinder rejects any type it does not allow, raising a SerializationException.
    /// </summary>
    public void openFile()
    {

        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Binder = new scenarioBinder();
        using FileStream saveFile = File.Open(main.relativePathDownload + "Save/Scenarios/" + name + ".dat", FileMode.Open);

        scenarioFile = (scenarioData)formatter.Deserialize(saveFile);
        saveFile.Close();
    }
    public void saveFile()
    {



        StartCoroutine(saveFileProcess());
    }
    /// <summary>
    /// Images are written before the data file, so the header's thumbnail name is up to date when
    /// serialized. File.Create overwrites the previous .dat. Afterwards the check mark pops up, and
    /// checkTempo starts its two-second hide timer in FixedUpdate.
    /// </summary>
    IEnumerator saveFileProcess()
    {
        yield return StartCoroutine(saveImages((bool done) =>
        {

            string path = main.relativePathDownload + "Save/Scenarios/" + name + "/";
            Directory.CreateDirectory(path);

            BinaryFormatter formatter = new BinaryFormatter();
            using FileStream saveFile = File.Create(main.relativePathDownload + "Save/Scenarios/" + name + ".dat");

            formatter.Serialize(saveFile, scenarioFile);
            saveFile.Close();

            LeanTween.scale(this.transform.Find("checkSave").gameObject, new Vector3(1, 1, 1), .5f).setEaseOutBounce();
            checkTempo = true;
        }));


    }
    /// <summary>
    /// Only textures flagged as changed are written. When slide 1 exists, its texture becomes the
    /// card thumbnail and its path is stored in the header for createScenarioThumbnail. done runs
    /// synchronously before the single yield.
    /// </summary>
    IEnumerator saveImages(Action<bool> done)
    {


        foreach (KeyValuePair<string, solvoliaTex> texture in textures)
        {
            if (texture.Value.changed)
            {
                saveImage(texture.Value.img, texture.Value.name);
            }
        }

        if (Slides.ContainsKey(1))
        {
            thumbnail = textures[main.Md5Sum("Slide1")].img;
            Data.head.thumbnail = Slides[1].thumbnailPath;
        }

        done(true);
        yield return null;
    }
    /// <summary>
    /// Encodes to PNG and writes to the scenario folder under the given file name, replacing any
    /// existing file.
    /// </summary>
    public void saveImage(Texture2D img, string file)
    {

        string path = main.relativePathDownload + "Save/Scenarios/" + name + "/";
        Directory.CreateDirectory(path);
        byte[] bytes = img.EncodeToPNG();
        File.WriteAllBytes(path + file, bytes);

    }
    /// <summary>
    /// Removes the scenario from the user's list before destroying its card object.
    /// </summary>
    void deleteAnimation()
    {

        main.user.removeScenarioToUser(name);
        Destroy(this.gameObject);
    }
    /// <summary>
    /// The first press enlarges the button to twice its size and moves it. The second press
    /// deletes. openScenario undoes the first press.
    /// </summary>
    public void deleteButton()
    {
        if (!deleteButAnim)
        {
            LeanTween.move(delete.GetComponent<RectTransform>(), new Vector3(0f, 20, 0), .5f).setDelay(0).setEase(LeanTweenType.easeOutQuad);
            LeanTween.scale(delete.GetComponent<RectTransform>(), new Vector2(2, 2), .5f).setDelay(0).setEase(LeanTweenType.easeOutQuad);
            deleteButAnim = true;

        }
        else
        {

            deleteAnimation();
        }
    }
    /// <summary>
    /// Uses the same two-press pattern as deleteButton, but the confirming press saves instead of
    /// deleting.
    /// </summary>
    public void SaveButton()
    {
        if (!saveButAnim)
        {
            LeanTween.move(save.GetComponent<RectTransform>(), new Vector3(0f, 20, 0), .5f).setDelay(0).setEase(LeanTweenType.easeOutQuad);
            LeanTween.scale(save.GetComponent<RectTransform>(), new Vector2(2, 2), .5f).setDelay(0).setEase(LeanTweenType.easeOutQuad);
            saveButAnim = true;

        }
        else
        {

            // Save the file
            saveFile();
        }
    }
    public void removePopupMenu()
    {
        LeanTween.move(GameObject.Find("DeletePopup").GetComponent<RectTransform>(), new Vector3(50f, 0.4f, -29.5f), .5f).setDelay(0).setEase(LeanTweenType.easeOutQuad);
        delete.GetComponent<Button>().enabled = true;
    }


    /// <summary>
    /// Reattaches each slide's Loc to the scene object named "View" plus its view number. For
    /// example, view 3 uses "View3".
    /// </summary>
    public IEnumerator rebuildViews()
    {
        foreach (KeyValuePair<int, slideClass> slide in Slides)
        {
            slide.Value.Loc = GameObject.Find("View" + slide.Value.View).transform;
        }
        yield return null;
    }

    /// <summary>
    /// Works on main.UI.currentScenario, not necessarily this instance. It destroys each texture
    /// asset, then replaces the dictionary with an empty one.
    /// </summary>
    IEnumerator clearTextures()
    {
        foreach (KeyValuePair<string, solvoliaTex> texture in main.UI.currentScenario.textures)
            Destroy(texture.Value.img);
        main.UI.currentScenario.textures = new Dictionary<string, solvoliaTex>();
        yield return null;
    }
}


/// <summary>
/// Root object written to and read from the .dat file: the slides plus the scenario header.
/// </summary>
[Serializable]
public class scenarioData
{
    public List<slideData> slides;
    public generalData head;
}
/// <summary>
/// Colors are stored as RGB float arrays. getScenario applies one only when it has exactly three
/// entries.
/// </summary>
[Serializable]
public class generalData
{
    public float[] color1;
    public float[] color2;
    public float[] color3;
    public int music;
    public int cam;
    public string template;
    public string thumbnail;
}
/// <summary>
/// Runtime record for a scenario texture. changed marks it for writing by saveImages.
/// </summary>
public class solvoliaTex
{
    public Texture2D img;
    public RawImage rawImg;
    public string name;
    public bool changed;
    public Vector2 dimension;
    public float ratio;

    /// <summary>
    /// Setting Dimension also updates ratio as width over height. For example, 1920×1080 gives
    /// about 1.78. Writing the dimension field directly leaves ratio unchanged.
    /// </summary>
    public Vector2 Dimension
    {
        get { return dimension; }
        set { dimension = value; ratio = value.x / value.y; }
    }

}

/// <summary>
/// Used only when reading scenario files. It resolves each type name against its assembly and
/// throws a SerializationException for unknown or disallowed types.
/// </summary>
sealed class scenarioBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        Type type = Type.GetType(typeName + ", " + assemblyName);
        if (type == null || !isAllowed(type))
            throw new SerializationException("Type not allowed in scenario file: " + typeName);
        return type;
    }

    static bool isAllowed(Type type)
    {
        // Arrays are judged by their element type, so float[] passes because float is primitive.
        // Delegates are refused before the primitive check.
        if (type.IsArray) return isAllowed(type.GetElementType());
        if (typeof(Delegate).IsAssignableFrom(type)) return false;
        if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)) return true;
        // Every generic argument must itself be allowed. A generic type that passes this check
        // still needs to be in System.Collections.Generic or in the same assembly as scenarioData.
        if (type.IsGenericType)
        {
            foreach (Type arg in type.GetGenericArguments())
                if (!isAllowed(arg)) return false;
        }
        if (type.Namespace == "System.Collections.Generic") return true;
        return type.Assembly == typeof(scenarioData).Assembly;
    }
}
