// One test for each thing the user does in the app, run through the host's scene and commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test drives the app through the app helper and commandRunner commands, then checks scene
/// objects, files saved under app.data and component fields; tests that restart check what survives
/// a reload.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The colours the ColorRed and ColorBlue picks are expected to give, and the fill of the
    /// generated pictures.
    /// </summary>
    static Color red = new Color(1, 0, 0), blue = new Color(0, 0, 1);

    [Fact]
    public void firstStartOfflineWritesTheUserAndBuildsTheDefaultTemplate()
    {
        // Offline first start: the user file is written, the user is new, and the built-in ARROW01
        // template is ready with its seven views.
        app.start();
        Assert.True(File.Exists(app.data + "Save/user.dat"));
        Assert.Equal("new", app.main.user.userStatus);
        Assert.Equal(300, app.main.template.templateList["ARROW01"].imgDisplay.texture.width);
        Assert.Equal(7, app.get<Transform>("ViewsContent").childCount);
        Assert.NotNull(GameObject.Find("View7"));
        Assert.True(app.UI.currentTemplate.readyForScenario);
        // A password set through the command runner must not appear as plain text once the user is
        // saved.
        app.run("set mainClass userClass.Password secret");
        app.main.user.saveUser();
        Assert.DoesNotContain("secret", File.ReadAllText(app.data + "Save/user.dat"));
    }

    [Fact]
    public void firstStartOnlineSavesTheThumbnailsAndViews()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The start runs under a culture whose decimal separator is a comma, so the HDRI check of
        // 1.5 passes only if template numbers are read regardless of the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { app.start(online: true); } finally { CultureInfo.CurrentCulture = culture; }
        Assert.Equal(1.5f, app.main.template.templateList["CITY01"].HDRI);
        Assert.True(File.Exists(app.data + "Save/Thumbnails/CITY01.jpg"));
        // An online start saves the template thumbnail and one picture for each view, numbered 1
        // to 7.
        for (int i = 1; i <= 7; i++) Assert.True(File.Exists(app.data + "Save/Thumbnails/ARROW01/ARROW01-" + i + ".png"));
        Assert.True(app.UI.currentTemplate.templateLoaded);
        Assert.True(app.UI.currentTemplate.readyForScenario);

        // a view that fails to download: the template is ready all the same, and the view is not saved
        string root = Path.Combine(Application.dataPath, "../stubs/content"), content = Directory.CreateTempSubdirectory().FullName;
        foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(content + f.Substring(root.Length)));
            File.Copy(f, content + f.Substring(root.Length));
        }
        // Only view 3 is removed from the copy, so only its download fails.
        File.Delete(content + "/media.example/templates/ARROW01/ARROW01-3.png");
        // Started with no frames run, so nothing downloads before CONTENT_ROOT points at the copy.
        app.start(online: true, frames: 0);
        Environment.SetEnvironmentVariable("CONTENT_ROOT", content);
        app.run("frames 30");
        // The missing view does not stop the template from being ready, and no file is written for
        // it.
        Assert.True(app.UI.currentTemplate.readyForScenario);
        Assert.False(File.Exists(app.data + "Save/Thumbnails/ARROW01/ARROW01-3.png"));
    }

    [Fact]
    public void laterStartRebuildsTemplatesAndListsScenarios()
    {
        app.start(online: true);
        app.scenario();
        // A saved scenario and a restart take the later-start path: the status becomes created and
        // both templates are rebuilt from the list.
        app.restart(online: true);
        Assert.Equal("created", app.main.user.userStatus);
        Assert.Equal(new[] { "ARROW01", "CITY01" }, app.main.template.templateList.Keys.OrderBy(k => k));
        Assert.Equal(168, app.main.template.templateList["CITY01"].imgDisplay.texture.height);
        scenarioElement s = app.get<scenarioElement>("Holiday");
        Assert.Equal("Holiday", s.GetComponentInChildren<Text>().text);
        // Scenario thumbnails are a quarter of the screen width.
        Assert.Equal(Screen.width / 4, s.GetComponentInChildren<RawImage>().texture.width);
        // The save button is pressed twice, as in every save here, and 30 frames let the save and
        // its check mark tween finish, leaving checkSave at full scale.
        app.run("click Holiday scenarioElement.SaveButton", "click Holiday scenarioElement.SaveButton", "frames 30");
        Assert.Equal(Vector3.one, s.transform.Find("checkSave").localScale);
    }

    [Fact]
    public void categoriesKeepOnlyTheirTemplates()
    {
        app.start(online: true);
        Transform list = app.get<Transform>("TemplateContent");
        // Category 2 leaves only CITY01 in the list and moves the underline to x -164, compared to
        // 3 decimal places.
        app.run("click mainClass templateClass.templateCat2", "frames 15");
        Assert.Equal("templateThumb_CITY01", list.GetChild(0).name);
        Assert.Equal(1, list.childCount);
        Assert.Equal(-164, app.get<Transform>("Cat_Underline").localPosition.x, 3);
        // refreshTemplates brings back a single ARROW01 entry, and the list still holds one entry
        // after a restart.
        app.run("click mainClass templateClass.refreshTemplates", "frames 15");
        Assert.Equal("templateThumb_ARROW01", list.GetChild(0).name);
        Assert.Equal(1, list.childCount);
        app.restart(online: true);
        Assert.Equal(1, app.get<Transform>("TemplateContent").childCount);
    }

    [Fact]
    public void newScenarioIsOpenedAndKept()
    {
        app.start();
        // With no name given the scenario is Holiday, the name the later lookups use, and it
        // becomes the current scenario on the default template.
        scenarioElement s = app.scenario();
        Assert.Same(s, app.UI.currentScenario);
        Assert.True(s.scenarioLoaded);
        Assert.Equal("ARROW01", s.template);
        // newScenarioProcess gives the first slide view 1, so its Loc is the View1 transform.
        Assert.Same(GameObject.Find("View1").transform, s.Slides[1].Loc);
        app.restart();
        // After a restart the user's scenario list maps the scenario's name to its template.
        Assert.Equal("ARROW01", app.main.user.scenariosUser()["Holiday"]);
    }

    [Fact]
    public void openScenarioRebuildsItsElements()
    {
        app.start();
        app.scenario();
        elementClass text = app.text("Hi");
        // Selects and drags the text and sets its animation to 13; the next commands colour it
        // red.
        app.run("mouse down myText1 960 540", "mouse drag myText1 1060 600", "set myText1 elementClass.text.Anim 13");
        app.run("click ColorButtonElement ColorObject.openColorPicker", "click ColorRed Colors.colorPickUp");
        app.image(app.png(64, 32, red));
        // The cube stays open in the builder so that its first colour slot can be set blue before
        // the builder is closed.
        app.slideObject("Cube", close: false);
        app.run("click ColorObject1 ColorObject.openColorPicker", "click ColorBlue Colors.colorPickUp", "click mainClass UIClass.elementBuilderButtonDown");
        app.run("set myText1 elementClass.Rotation 30", "set myObj3 elementClass.Rotation 30", "set myObj3 elementClass.Tilt 20");
        app.run("click Holiday scenarioElement.SaveButton", "click Holiday scenarioElement.SaveButton", "frames 5");
        // The position after the drag and the save is kept, to compare with the element rebuilt
        // after the restart.
        Vector3 moved = text.Position;

        app.restart();
        app.run("click Holiday scenarioElement.openScenario", "frames 10");
        Assert.Equal(moved, app.get<elementClass>("myText1").Position);
        elementClass text2 = app.get<elementClass>("myText1");
        wordMesh word = text2.text.wordList[0][0];
        // One tuple compares the first word's text, animation and colour with the text's graphic
        // flag.
        Assert.Equal(("Hi", 13, red, true), (word.Text, word.Animation, word.colorValue, text2.text.graphic));
        elementClass image = app.get<elementClass>("myImage2");
        // A 64 by 32 picture gives scale (1, 1, 0.5): z is height over width, 32 / 64.
        Assert.Equal(new Vector3(1, 1, 0.5f), image.Scale);
        Assert.Equal(64, app.UI.pickUpMaterial(image.gameObject, "Image").mainTexture.width);
        Assert.Equal(blue, app.UI.pickUpMaterial(GameObject.Find("Cube(Clone)"), "COLOR1").color);
        Assert.Equal(text2.rotation, text2.transform.localEulerAngles);
        elementData cube = app.get<elementClass>("Cube(Clone)").data;
        // Rotation and tilt set before the save come back in the cube's data.
        Assert.Equal((30f, 20f), (cube.rotation, cube.tilt));
        Assert.NotNull(GameObject.Find("ToolsBar"));
        Assert.Equal(new Vector3(50, 0, 0), app.get<Transform>("Main Camera").position);
    }

    [Fact]
    public void openScenarioOnAnotherTemplateDownloadsAndLoadsIt()
    {
        app.start(online: true);
        app.scenario();
        app.run("click templateThumb_CITY01 templateElement.templateLoading", "frames 30");
        app.scenario("Trip");
        // Deleting the downloaded CITY01 folder means that opening Trip must download it again.
        Directory.Delete(app.data + "Save/CITY01", true);

        app.restart(online: true);
        app.run("click Trip scenarioElement.openScenario", "frames 40");
        // The path follows getTemplate's layout of name, version, platform and file; the folder is
        // Android because getPlatform returns that for every platform but iPhone.
        Assert.True(File.Exists(app.data + "Save/CITY01/2018/Android/scene.unity3d"));
        Assert.Equal("CITY01", app.UI.currentTemplate.name);
        Assert.True(app.UI.currentScenario.scenarioLoaded);
        Assert.Equal(new Vector3(40, 5, 0), app.get<Transform>("Main Camera").position);
    }

    [Fact]
    public void textElementIsLaidOutRecolouredAndEdited()
    {
        app.start();
        app.scenario();
        // The line break is written as a backslash and n, the form that the command runner's set
        // turns into a new line, so the text has two lines.
        elementClass e = app.text("Hello world\\nHi", close: false);
        wordMesh first = e.text.wordList[0][0];
        Assert.Equal(2, e.text.wordList.Count);
        Assert.Equal(10, first.GetComponentsInChildren<MeshRenderer>().Length);
        // The element's collider is sized to its bounds.
        Assert.Equal(e.bounds.size, e.GetComponent<BoxCollider>().size);

        app.run("click FontGeorgia fontButtonScript.changeFont", "frames 3");
        // Changing the font rebuilds the word objects, so the first word is a new object, and the
        // later line takes the new font as well.
        Assert.NotSame(first, e.text.wordList[0][0]);
        Assert.Equal("Georgia", e.text.wordList[1][0].Font);

        app.run("click ColorButtonElement ColorObject.openColorPicker", "click ColorRed Colors.colorPickUp");
        Assert.All(e.text.wordList.SelectMany(l => l), w => Assert.Equal(red, w.colorValue));

        // The typed text goes into the builder's input field, and updateText replaces both the
        // words and the stored text data.
        app.run("set textBuilder_updateText InputField.text Bye", "click mainClass UIClass.updateText", "frames 3");
        Assert.Equal("Bye", e.text.wordList.Single().Single().Text);
        Assert.Equal("Bye", e.data.textData.text);
    }

    [Fact]
    public void imageElementLoadsItsPictureIntoAFrame()
    {
        app.start();
        app.scenario();
        elementClass e = app.image(app.png(64, 32, red), close: false);
        // The scenario's texture table, keyed by the image path, holds the same texture that the
        // element's Image material shows.
        Texture2D picture = app.UI.currentScenario.textures[e.img.Path].img;
        Assert.Equal(32, e.img.Path.Length);
        Assert.Same(picture, app.UI.pickUpMaterial(e.gameObject, "Image").mainTexture);
        Assert.Equal(new Vector3(1, 1, 0.5f), e.Scale);

        // Choosing a frame makes the frame object the element's first child and keeps the same
        // picture.
        app.run("click Frame2 Thumbnail ImageObjectButton.createImageObject", "frames 1");
        Assert.Equal("Frame2(Clone)", e.transform.GetChild(0).name);
        Assert.Same(picture, app.UI.pickUpMaterial(e.gameObject, "Image").mainTexture);

        // updateImg opens the file dialog and the pick answers it; a 32 by 64 picture gives scale
        // (1, 0.5, 1), y being width over height.
        app.run("click mainClass UIClass.updateImg", "pick " + app.png(32, 64, blue), "frames 3");
        Assert.Equal(new Vector3(1, 0.5f, 1), e.Scale);
        Assert.Equal(64, app.UI.pickUpMaterial(e.gameObject, "Image").mainTexture.height);
    }

    [Fact]
    public void slideObjectGetsAColourSlotPerColourMaterial()
    {
        app.start();
        app.scenario();
        elementClass e = app.slideObject("Cube", close: false);
        // A new slide object opens in edit mode under the current slide's view, and the cube has
        // no third colour slot.
        Assert.True(e.editMode);
        Assert.Same(app.UI.currentSlide.Loc, e.transform.parent);
        Assert.Null(GameObject.Find("ColorObject3"));
        // Colouring slot 2 sets the COLOR2 material, the slot's swatch and objectData.color2,
        // stored as an RGB float array.
        app.run("click ColorObject2 ColorObject.openColorPicker", "click ColorBlue Colors.colorPickUp");
        Assert.Equal(blue, app.UI.pickUpMaterial(e.gameObject, "COLOR2").color);
        Assert.Equal(blue, app.get<Image>("ColorObject2").color);
        Assert.Equal(new float[] { 0, 0, 1 }, e.data.objectData.color2);
    }

    [Fact]
    public void draggingMovesTextAndImages()
    {
        app.start();
        scenarioElement s = app.scenario();
        elementClass text = app.text("Hi");
        Vector3 start = text.Position;
        // Both coordinates move 100 px; the expected offset is pixels / 960 or / 540, times 100 *
        // 60 / 1000: 0.625 in y from the horizontal move and about 1.111 in z from the vertical
        // one.
        app.run("mouse down myText1 960 540", "mouse drag myText1 1060 640");
        Assert.Equal(start + new Vector3(0, 100f / 960 * 100 * 60 / 1000, 100f / 540 * 100 * 60 / 1000), text.Position);
        // Moving an element marks the scenario as needing a save.
        Assert.True(s.needSave);

        elementClass image = app.image(app.png(8, 8, red));
        // An image dragged 100 px left moves 0.625 down in y.
        app.run("mouse down Frame1(Clone) 960 540", "mouse drag Frame1(Clone) 860 540");
        Assert.Equal(new Vector3(0, -100f / 960 * 100 * 60 / 1000, 0), image.Position);
    }

    [Fact]
    public void scaleHandleScalesEachTypeItsWay()
    {
        app.start();
        app.scenario();
        elementClass text = app.text("Hi"), image = app.image(app.png(8, 8, red)), cube = app.slideObject("Cube");
        // Each element is selected, then the scale handle is pressed and dragged 50 px left.
        foreach (string name in new[] { "myText1", "Frame1(Clone)", "myObj3" })
            app.run("mouse down " + name + " 960 540", "mouse down scaleElement 960 540", "mouse drag scaleElement 910 540");
        // The expected scales differ by type: the text to 0.15 in x and y, the image to 1.5 in y
        // and z, the cube to 1.5 in x and y.
        Assert.Equal(new Vector3(0.15f, 0.15f, 0.1f), text.Scale);
        Assert.Equal(new Vector3(1, 1.5f, 1.5f), image.Scale);
        Assert.Equal(new Vector3(1.5f, 1.5f, 1), cube.Scale);
    }

    [Fact]
    public void rotationTiltAndViewTurnAndMoveTheElement()
    {
        app.start();
        app.scenario();
        elementClass e = app.text("Hi");
        // Setting View 2 moves the element under the View2 transform and keeps its local position.
        app.run("set myText1 elementClass.Rotation 30", "set myText1 elementClass.Tilt 20", "set myText1 elementClass.View 2");
        Assert.Equal(30, e.data.rotation);
        Assert.Equal(20, e.data.tilt);
        Assert.Equal(e.rotation, e.transform.localEulerAngles);
        // Comparing rotated vectors rather than quaternions sidesteps q and -q giving the same
        // rotation; the expected order is the base turn, then Rotation about z, then Tilt about y.
        Assert.Equal(Quaternion.Euler(0, 90, 90) * Quaternion.Euler(0, 0, 30) * Quaternion.Euler(0, 20, 0) * Vector3.one, e.transform.localRotation * Vector3.one);
        Assert.Same(GameObject.Find("View2").transform, e.transform.parent);
        Assert.Equal(e.Position, e.transform.localPosition);
        Assert.Equal(2, e.data.view);
    }

    [Fact]
    public void editButtonOpensTheBuilderForTheElement()
    {
        app.start();
        app.scenario();
        elementClass text = app.text("Hi");
        // The edit handle opens the builder for the selected element: the builder slides to y 0,
        // the timeline to the screen height, and the colour picker shows the first word's colour.
        app.run("mouse down myText1 960 540", "click editElement editElement.ediClick", "frames 20");
        Assert.True(text.editMode);
        Assert.False(app.get<Button>("builderMask").enabled);
        Assert.Equal(0, app.get<RectTransform>("elementBuilder").anchoredPosition3D.y, 3);
        Assert.Equal(Screen.height, app.get<RectTransform>("timeline").anchoredPosition3D.y, 3);
        Assert.Equal(-1800, app.get<RectTransform>("elementBuilderMain").anchoredPosition3D.x);
        Assert.Equal(text.text.wordList[0][0].colorValue, app.get<RawImage>("ColorPicker").color);

        app.run("click mainClass UIClass.elementBuilderButtonDown");
        app.image(app.png(8, 8, red));
        // Editing an image shows the delete icon but not the cancel icon, and the earlier text's
        // mesh is hidden.
        app.run("mouse down Frame1(Clone) 960 540", "click editElement editElement.ediClick");
        Assert.Null(GameObject.Find("CancelIcon"));
        Assert.NotNull(GameObject.Find("DeleteIcon"));
        Assert.False(text.GetComponentInChildren<MeshRenderer>().enabled);
    }

    [Fact]
    public void templateColourIsSetOnTheScenarioAndTheTemplate()
    {
        app.start();
        scenarioElement s = app.scenario();
        // A template colour is stored as an RGB float array in the scenario head and is set on the
        // COLORTEMPLATE2 material of the template mesh.
        app.run("click ColorTemplate2 ColorObject.openColorPicker", "click ColorRed Colors.colorPickUp");
        Assert.Equal(new float[] { 1, 0, 0 }, s.Data.head.color2);
        Assert.Equal(red, app.UI.pickUpMaterial(GameObject.Find("TemplateMesh"), "COLORTEMPLATE2").color);
        Assert.Equal(red, app.get<Image>("ColorTemplate2").color);
    }

    [Fact]
    public void saveWritesTheScenarioAndItsImages()
    {
        app.start();
        scenarioElement s = app.scenario();
        app.image(app.png(8, 8, red));
        // The file is deleted first, so that only this save can bring it back.
        File.Delete(app.data + "Save/Scenarios/Holiday.dat");
        app.run("click Holiday scenarioElement.SaveButton", "click Holiday scenarioElement.SaveButton", "frames 30");
        Assert.True(File.Exists(app.data + "Save/Scenarios/Holiday.dat"));
        string[] images = Directory.GetFiles(app.data + "Save/Scenarios/Holiday");
        // The scenario folder holds the slide thumbnail, named by Md5Sum of Slide1, and each image
        // under its path, and the first file decodes as an image.
        Assert.Contains(app.data + "Save/Scenarios/Holiday/" + app.main.Md5Sum("Slide1"), images);
        Assert.Contains(app.data + "Save/Scenarios/Holiday/" + s.Elements[1].img.Path, images);
        Assert.True(new Texture2D(1, 1).LoadImage(File.ReadAllBytes(images[0])));
        Assert.Equal(Vector3.one, s.transform.Find("checkSave").localScale);
        // 130 frames later the check mark has shrunk back to zero.
        app.run("frames 130");
        Assert.Equal(Vector3.zero, s.transform.Find("checkSave").localScale);
    }

    [Fact]
    public void deleteRemovesTheScenarioEverywhere()
    {
        app.start();
        app.scenario();
        // Delete, pressed twice like save, removes the file, the folder and the thumbnail object
        // and, after a restart, the user's entry.
        app.run("click Holiday scenarioElement.deleteButton", "click Holiday scenarioElement.deleteButton", "frames 1");
        Assert.False(File.Exists(app.data + "Save/Scenarios/Holiday.dat"));
        Assert.False(Directory.Exists(app.data + "Save/Scenarios/Holiday"));
        Assert.Null(GameObject.Find("Holiday"));
        app.restart();
        Assert.Empty(app.main.user.scenariosUser());
    }

    [Fact]
    public void playAnimatesEachSlidesElementsFromTheirStart()
    {
        app.start();
        app.scenario();
        elementClass text = app.text("Hi"), image = app.image(app.png(8, 8, red));
        // The text gets graphic animation 13 before play; one frame in, every element sits at its
        // animation start and the image is hidden.
        app.run("click myText1 elementClass.GraphicAnimation 13", "click mainClass playClass.play", "frames 1");
        wordMesh word = text.text.wordList[0][0];
        // The word starts 250 back in z, and the image starts 120 to the left in x.
        Assert.Equal(word.Position + new Vector3(0, 0, -250), word.transform.localPosition);
        Assert.Equal(image.Position + new Vector3(-120, 0, 0), image.transform.localPosition);
        Assert.False(image.GetComponentInChildren<MeshRenderer>().enabled);

        // Twelve frames of the graphic are sampled; the expected list holds each source image for
        // three frames, so it matches only when there are four source images.
        Texture[] frames = new Texture[12];
        for (int i = 0; i < frames.Length; i++) { app.run("frames 1"); frames[i] = text.Graphic.mainTexture; }
        Assert.Equal(text.text.graphicSource.images.SelectMany(picture => new Texture[] { picture, picture, picture }), frames);
        // After 100 more frames the elements rest at their positions, but play still waits out the
        // slide's time; 60 more frames end it.
        app.run("frames 100");
        Assert.Equal(word.Position, word.transform.localPosition);
        Assert.Equal(image.Position, image.transform.localPosition);
        Assert.True(app.UI.play.playing);
        app.run("frames 60");
        Assert.False(app.UI.play.playing);
    }

    [Fact]
    public void leavingAnElementRemakesTheSlideThumbnail()
    {
        app.start();
        scenarioElement s = app.scenario();
        app.text("Hi");
        // Slide thumbnails are keyed by Md5Sum of the slide's name.
        string name = app.main.Md5Sum("Slide1");
        Texture2D before = s.textures[name].img;
        // Leaving the element makes a new thumbnail texture, shows it in SlideThumbnail and
        // records its key on the slide data.
        app.run("mouse exit myText1 960 540");
        Assert.NotSame(before, s.textures[name].img);
        Assert.Same(s.textures[name].img, app.get<RawImage>("SlideThumbnail").texture);
        Assert.Equal(name, s.Slides[1].data.thumbnail);
    }

    [Fact]
    public void animationPreviewsCycleTheirSprites()
    {
        // The preview sprite changes over two frames, while the graphic slot stays empty until a
        // text is open in the builder and then steps through its preview sprites.
        app.start(frames: 2);
        Image preview = app.get<Image>("AnimsPreview"), graphic = app.get<Image>("AnimGraphic1");
        Sprite seen = preview.sprite;
        app.run("frames 2");
        Assert.NotSame(seen, preview.sprite);
        Assert.Null(graphic.sprite);
        app.scenario();
        app.text("Hi", close: false);
        Sprite[] sprites = app.get<AnimsPreviewGraphic>("AnimGraphic1").preview;
        Assert.Same(sprites[1], graphic.sprite);
        app.run("frames 2");
        Assert.Same(sprites[2], graphic.sprite);
    }

    [Fact]
    public void selectingPlacesTheHandlesOnTheElement()
    {
        app.start();
        app.scenario();
        elementClass e = app.text("Hi");
        app.run("mouse down myText1 960 540", "frames 1");
        Transform selection = GameObject.Find("selectionElement").transform;
        // The selection sits at the element's bounds centre scaled by its local scale, with the
        // centre's z as a negative x offset; the scale and edit handles sit 50 px up-right and
        // down-left of its screen point.
        Vector3 center = Vector3.Scale(e.bounds.center, e.transform.localScale);
        Assert.Equal(e.transform.position + new Vector3(-center.z, center.y, 0), selection.position);
        Vector3 screen = app.get<Camera>("Main Camera").WorldToScreenPoint(selection.position);
        Assert.Equal(new Vector3(screen.x + 50, screen.y + 50, 0), app.get<RectTransform>("scaleElement").position);
        Assert.Equal(new Vector3(screen.x - 50, screen.y - 50, 0), app.get<RectTransform>("editElement").position);
    }

    [Fact]
    public void webcamBackgroundShowsThePlayingCamera()
    {
        // One frame after the start, the background shows a playing webcam texture and is turned
        // to Euler (90, 0, 180).
        app.start(frames: 1);
        GameObject background = GameObject.Find("WebcamBackground");
        WebCamTexture camera = (WebCamTexture)background.GetComponent<Renderer>().material.mainTexture;
        Assert.True(camera.isPlaying);
        Assert.Equal("stand-in camera", camera.deviceName);
        Assert.Equal(Quaternion.Euler(90, 0, 180), background.transform.localRotation);
    }

    [Fact]
    public void scenarioPanelsOpenAndClose()
    {
        app.start();
        scenarioElement s = app.scenario();
        RectTransform details = app.get<RectTransform>("AnimationDetails2UI");
        // animationDetails opens the panel to zero; pressed again while the scenario needs saving,
        // the panel moves to y -36.
        app.run("click Holiday scenarioElement.animationDetails", "frames 20");
        Assert.Equal(Vector3.zero, details.anchoredPosition3D);
        s.needSave = true;
        app.run("click Holiday scenarioElement.animationDetails", "frames 20");
        Assert.Equal(new Vector3(0, -36, 0), details.anchoredPosition3D);

        // removePopupMenu turns the disabled delete button back on and moves the popup.
        app.run("set delete Button.enabled false", "click Holiday scenarioElement.removePopupMenu", "frames 30");
        Assert.True(app.get<Button>("delete").enabled);
        Assert.Equal(new Vector3(50, 0.4f, -29.5f), app.get<RectTransform>("DeletePopup").anchoredPosition3D);
    }

    [Fact]
    public void harmlessMistakesAreCaught()
    {
        // Mistakes that must change nothing: a colour slot the arrow lacks, empty lines in a text,
        // and a template download with no content root.
        app.start(online: true);
        app.scenario();
        elementClass arrow = app.slideObject("Arrow", close: false);
        Color before = app.UI.pickUpMaterial(arrow.gameObject, "COLOR1").color;
        // Picking a colour for slot 2 of the arrow leaves its COLOR1 colour as it was.
        app.run("set mainClass UIClass.colorMode ColorObject2", "click ColorRed Colors.colorPickUp");
        Assert.Equal(before, app.UI.pickUpMaterial(arrow.gameObject, "COLOR1").color);

        // The blank middle line leaves no entry in wordList, since each line read here has a first
        // word, and B sits 7 below A.
        elementClass text = app.text("A\\n\\nB");
        Assert.Equal(new[] { 0f, -7f }, text.text.wordList.Select(l => l[0].Position.y));

        GameObject view = GameObject.Find("View1");
        // With CONTENT_ROOT cleared the CITY01 download fails: no folder is left, the old view is
        // gone but a View1 exists, the template stays ready and the text survives.
        Environment.SetEnvironmentVariable("CONTENT_ROOT", null);
        app.run("click templateThumb_CITY01 templateElement.templateLoading", "frames 40");
        Assert.False(Directory.Exists(app.data + "Save/CITY01"));
        // == is used so that a destroyed object counts as null; Assert.Null checks only the
        // reference.
        Assert.True(view == null);
        Assert.NotNull(GameObject.Find("View1"));
        Assert.True(app.UI.currentTemplate.readyForScenario);
        Assert.NotNull(GameObject.Find("myText" + text.ID));
    }
}
