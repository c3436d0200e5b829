// The host's scene, a stand-in for the Unity scenes and prefabs of the app: the objects the scripts look up by
// name, the prefabs their components reference, and a template scene (View1..View7, COLORTEMPLATE1..3) each time
// one is loaded. The sprites and images given to the animation previews are blank placeholders.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the whole host scene through static helpers; there is no instance state apart from the
/// sceneLoaded handler it adds.
/// </summary>
public static class sceneBuilder
{
    public static void build()
    {
        Engine.Reset();
        // Added before any component exists, so a scene load after this, such as the additive one
        // in mainClass.Start, gets View1..View7 and TemplateMesh for slideClass.View and
        // changeTemplateColor to find.
        SceneManager.sceneLoaded += (scene, mode) => templateScene();

        GameObject main = new GameObject("mainClass");
        // The object stays inactive while its components are added and the prefabs are set. As in
        // Unity, no Awake runs until SetActive(true), and by then each Awake's GetComponent finds
        // all its siblings.
        main.SetActive(false);
        main.AddComponent<mainClass>();
        userClass user = main.AddComponent<userClass>();
        main.AddComponent<networkClass>();
        main.AddComponent<UIClass>();
        main.AddComponent<scenarioClass>();
        templateClass template = main.AddComponent<templateClass>();
        main.AddComponent<playClass>();
        user.scenarioPrefab = scenarioPrefab();
        template.templateThumbnailPrefab = templateThumbnailPrefab();
        main.SetActive(true);

        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.transform.localEulerAngles = new Vector3(0, -90, 0);

        // These are the names UIClass, ColorObject and scaleElement look up with GameObject.Find.
        // Each gets a RectTransform through ui, so updateUI and the RectTransform tweens can move
        // it.
        ui("TemplateContent");
        ui("Cat_Underline");
        ui("wheel");
        ui("ViewsContent");
        ui<scrollViews>("ViewScrollview");
        ui("ScenarioContent");
        ui<InputField>("newScenarioName");
        // Tools and Splashscreen each get a child because revealTools and splashscreen switch only
        // the children of the panel they find, never the panel itself.
        ui("ToolsBar", ui("Tools").transform);
        ui("SplashImage", ui("Splashscreen").transform);
        ui("TimelineContent", ui("timeline").transform);
        ui("ObjectList", ui("objectScroll").transform);
        // elementBuilderButtonDown enables this Button again when the builder closes.
        ui<Button>("builderMask");
        ui("AnimationDetails2UI");
        ui("DeletePopup");

        Transform builder = ui("elementBuilderMain", ui("elementBuilder").transform).transform;
        // createText reads the new-text field and updateText reads the update field.
        ui<InputField>("textBuilder_newText", builder);
        ui<InputField>("textBuilder_updateText", builder);
        ui<RawImage>("ColorPicker", builder);
        // ColorObject.openColorPicker copies nameColor into UIClass.colorMode, so this slot sets
        // it to "text".
        ui<Image>("ColorButtonElement", builder).gameObject.AddComponent<ColorObject>().nameColor = "text";
        ui<Image>("ColorObject1", ui("SlideObjectColor", builder).transform).gameObject.AddComponent<ColorObject>();
        ui("CancelIcon", ui("NewImage_Cancel", builder).transform);
        ui("DeleteIcon", ui("NewImage_Delete", builder).transform);
        // UIClass.Start keys fontList by these font names, and createText takes the first key when
        // no text element is selected.
        foreach (string font in new[] { "Arial", "Georgia" }) ui<fontButtonScript>("Font" + font, builder).font = font;

        // Sixteen blank 8x8 sprites stand in for the preview's animation images.
        ui<Image>("AnimsPreview", builder).gameObject.AddComponent<AnimsPreview>().images = sprites(16);
        AnimsPreviewGraphic[] graphics = new AnimsPreviewGraphic[2];
        Transform anims = ui<scrollAnimsGraphic>("Anim2TextScrollBuilder", builder).transform;
        for (int i = 0; i < 2; i++)
        {
            graphics[i] = ui<AnimsPreviewGraphic>("AnimGraphic" + (i + 1), anims);
            graphics[i].gameObject.AddComponent<Image>();
            graphics[i].preview = sprites(4);
            // Each graphic's images are the textures of its own preview sprites.
            graphics[i].images = Array.ConvertAll(graphics[i].preview, s => s.texture);
        }
        anims.GetComponent<scrollAnimsGraphic>().animations = graphics;

        frameButton("Frame1", builder);
        frameButton("Frame2", builder);
        Transform objects = GameObject.Find("ObjectList").transform;
        ui<slideObjectButton>("Cube Thumbnail", objects).prefab = slideObjectPrefab("Cube", "COLOR1", "COLOR2", "CUSTOM_IMAGE");
        ui<slideObjectButton>("Arrow Thumbnail", objects).prefab = slideObjectPrefab("Arrow", "COLOR1");

        Transform picker = ui("ColorUIBuilder").transform;
        // Scaled to zero to keep the colour picker hidden until ColorObject.openColorPicker tweens
        // it to scale 1.
        picker.localScale = Vector3.zero;
        ui<Colors>("ColorRed", picker).thisColor = new Color(1, 0, 0);
        ui<Colors>("ColorBlue", picker).thisColor = new Color(0, 0, 1);
        for (int i = 1; i <= 3; i++)
        {
            // ColorTemplate1..3 get the colours (0.2, 0.5, 0.5), (0.4, 0.5, 0.5) and (0.6, 0.5,
            // 0.5). Each ColorObject is named after its own template.
            ui<Image>("ColorTemplate" + i).color = new Color(0.2f * i, 0.5f, 0.5f);
            GameObject.Find("ColorTemplate" + i).AddComponent<ColorObject>().nameColor = "ColorTemplate" + i;
        }

        // A plain object without a RectTransform; scaleElement turns its world position into a
        // screen point.
        new GameObject("selectionElement").AddComponent<selectionElement>();
        ui<scaleElement>("scaleElement");
        ui<Image>("editElement").gameObject.AddComponent<editElement>();

        GameObject webcam = new GameObject("WebcamBackground");
        webcam.AddComponent<MeshRenderer>().sharedMaterials = new[] { material("Background") };
        webcam.AddComponent<WebcamTexture>();
    }

    // a template scene, as each template's bundle holds one
    static void templateScene()
    {
        // Views stand 100 units apart along z: View1 at 0, View3 at 200, View7 at 600.
        for (int i = 1; i <= 7; i++)
            new GameObject("View" + i).transform.position = new Vector3(0, 0, 100 * (i - 1));
        // The material names COLORTEMPLATE1..3 are what UIClass.changeTemplateColor matches by
        // substring.
        mesh(new GameObject("TemplateMesh"), new Vector3(1, 20, 20), "COLORTEMPLATE1", "COLORTEMPLATE2", "COLORTEMPLATE3");
    }

    static GameObject ui(string name, Transform parent = null)
    {
        // The RectTransform is passed to the constructor, so every UI object has one from the
        // start. SetParent with false keeps the local position, which stays at the origin.
        GameObject g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    static T ui<T>(string name, Transform parent = null) where T : Component
    {
        return ui(name, parent).AddComponent<T>();
    }

    static Material material(string name)
    {
        // pickUpMaterial and changeTemplateColor search by this name.
        return new Material(Shader.Find("Standard")) { name = name };
    }

    static MeshRenderer mesh(GameObject g, Vector3 size, params string[] materials)
    {
        MeshRenderer r = g.AddComponent<MeshRenderer>();
        // No mesh is assigned; the bounds alone give the object its size.
        r.localBounds = new Bounds(Vector3.zero, size);
        r.sharedMaterials = Array.ConvertAll(materials, material);
        return r;
    }

    static GameObject child(GameObject parent, string name)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent.transform, false);
        return g;
    }

    static Sprite[] sprites(int count)
    {
        Sprite[] result = new Sprite[count];
        for (int i = 0; i < count; i++)
            result[i] = Sprite.Create(new Texture2D(8, 8) { name = "blank" + i }, new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f));
        return result;
    }

    static void frameButton(string name, Transform parent)
    {
        ImageObjectButton button = ui<ImageObjectButton>(name + " Thumbnail", parent);
        // Setting a component's name renames its GameObject, so "Frame1 Thumbnail" becomes
        // "Frame1". That is the name addImage stores through
        // FindObjectOfType<ImageObjectButton>().
        button.name = name;
        button.prefab = Engine.Prefab(name);
        button.prefab.AddComponent<imageObjectBehaviour>();
        // The mesh child carries Frame and Image materials, so pickUpMaterial can find either one
        // on the prefab.
        mesh(child(button.prefab, name + "_mesh"), new Vector3(0.5f, 16, 16), "Frame", "Image");
    }

    static GameObject slideObjectPrefab(string name, params string[] materials)
    {
        GameObject prefab = Engine.Prefab(name);
        prefab.AddComponent<elementClass>();
        mesh(child(prefab, name + "_default"), new Vector3(4, 8, 8), materials);
        return prefab;
    }

    static GameObject scenarioPrefab()
    {
        GameObject prefab = Engine.Prefab("ScenarioThumbnail", true);
        scenarioElement s = prefab.AddComponent<scenarioElement>();
        ui<Text>("Name", prefab.transform);
        ui<RawImage>("Thumbnail", prefab.transform);
        // Scaled to zero, so the save check mark starts hidden.
        ui("checkSave", prefab.transform).transform.localScale = Vector3.zero;
        s.delete = ui<Button>("delete", prefab.transform).gameObject;
        s.save = ui<Button>("save", prefab.transform).gameObject;

        GameObject text = Engine.Prefab("Text");
        elementClass e = text.AddComponent<elementClass>();
        // The text prefab's elementClass gets four named materials.
        e.material_face = material("Face");
        e.material_side = material("Side");
        e.material_frame = material("Frame");
        e.Graphic = material("Graphic");
        s.textPrefab = text;
        s.imagePrefab = Engine.Prefab("Image");
        s.imagePrefab.AddComponent<elementClass>();
        s.slidePrefab = Engine.Prefab("Slide", true);
        s.slidePrefab.AddComponent<slideClass>();
        // slideClass.createThumbnail writes into the first RawImage among the slide's children,
        // and this one provides it.
        ui<RawImage>("SlideThumbnail", s.slidePrefab.transform);
        s.PlusSlidePrefab = Engine.Prefab("PlusSlide", true);
        return prefab;
    }

    static GameObject templateThumbnailPrefab()
    {
        GameObject prefab = Engine.Prefab("TemplateThumbnail", true);
        templateElement t = prefab.AddComponent<templateElement>();
        t.imgDisplay = ui<RawImage>("Image", prefab.transform);
        t.textDisplay = ui<Text>("Name", prefab.transform);
        t.viewPrefab = Engine.Prefab("ViewThumbnail", true);
        t.viewPrefab.AddComponent<viewClass>();
        // The view thumbnail prefab gets its own RawImage child, also named Image.
        ui<RawImage>("Image", t.viewPrefab.transform);
        return prefab;
    }
}
