// The rules the app rests on: what a scenario file may hold, text alignment, colour modes, reading a template
// entry, the View setter, and the start offset each animation gives.
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>
/// A serializable type that belongs to the test assembly, not the app; its class name must appear
/// in the message of the exception that refuses it.
/// </summary>
[Serializable]
public class intruder { public string command = "run"; }

public class RuleTests
{
    [Fact]
    public void scenarioFileRefusesATypeFromOutsideTheApp()
    {
        app.start();
        app.scenario();
#pragma warning disable SYSLIB0011
        using (FileStream f = File.Create(app.data + "Save/Scenarios/Holiday.dat")) new BinaryFormatter().Serialize(f, new intruder());
#pragma warning restore SYSLIB0011
        // Building the scene again makes the app read the planted file on the next frame, where
        // exactly one SerializationException must be logged; Assert.Single fails on none or
        // several.
        sceneBuilder.build();
        Engine.Frame();
        Exception refused = Assert.Single(Engine.exceptions);
        Assert.IsType<SerializationException>(refused);
        Assert.Contains("intruder", refused.Message);
    }

    [Fact]
    public void alignmentLinesUpTheLines()
    {
        app.start();
        app.scenario();
        elementClass e = app.text("Hello world\\nHi", close: false);
        wordMesh[] lines = e.text.wordList.Select(l => l.Single()).ToArray();
        // Left edge of a line: its centre x minus half its bounds width.
        Func<wordMesh, float> left = w => w.Position.x - w.bounds.size.x / 2;
        // Width adds one average character to the bounds, e.g. bounds 110 over the 11 characters
        // of "Hello world" gives 110 + 10 = 120.
        Func<wordMesh, float> width = w => w.bounds.size.x + w.bounds.size.x / w.Text.Length;
        // Before any alignment click, both lines share a left edge, compared to four decimal
        // places.
        Assert.Equal(left(lines[0]), left(lines[1]), 4);
        app.run("click textPreview elementClass.CenterText");
        // Centred: each line's midpoint, left plus half its width, lies at x = 0.
        Assert.All(lines, w => Assert.Equal(0, left(w) + width(w) / 2, 4));
        app.run("click textPreview elementClass.RightText");
        Assert.Equal(left(lines[0]) + width(lines[0]), left(lines[1]) + width(lines[1]), 4);
        // Whatever the alignment, the second line sits 7 units below the first.
        Assert.Equal(new[] { 0f, -7f }, lines.Select(w => w.Position.y));
        Assert.Equal(e.bounds.size, e.GetComponent<BoxCollider>().size);
    }

    [Fact]
    public void colourPickerColoursWhatItsModeNames()
    {
        app.start();
        scenarioElement s = app.scenario();
        elementClass cube = app.slideObject("Cube", close: false);
        // template1 keeps Color1 as it was before any pick, to show later picks leave it alone.
        Color red = new Color(1, 0, 0), blue = new Color(0, 0, 1), template1 = s.Color1;
        app.run("click ColorObject1 ColorObject.openColorPicker", "frames 15");
        Assert.Equal(Vector3.one, GameObject.Find("ColorUIBuilder").transform.localScale);
        app.run("click ColorRed Colors.colorPickUp", "frames 15");
        // Picking a colour shrinks the picker back to zero scale after 15 frames; the red lands on
        // the cube's COLOR1 because the picker was opened from ColorObject1.
        Assert.Equal(Vector3.zero, GameObject.Find("ColorUIBuilder").transform.localScale);
        // With colorMode set to ColorObject2, the next pick colours the cube's COLOR2 material
        // instead.
        app.run("set mainClass UIClass.colorMode ColorObject2", "click ColorBlue Colors.colorPickUp");
        Assert.Equal(red, app.UI.pickUpMaterial(cube.gameObject, "COLOR1").color);
        Assert.Equal(blue, app.UI.pickUpMaterial(cube.gameObject, "COLOR2").color);
        // ColorTemplate3 sends the pick to the scenario's Color3, leaving Color1 unchanged.
        app.run("set mainClass UIClass.colorMode ColorTemplate3", "click ColorRed Colors.colorPickUp");
        Assert.Equal((template1, red), (s.Color1, s.Color3));
        // With mode none, a pick changes no material and no template colour.
        app.run("set mainClass UIClass.colorMode none", "click ColorBlue Colors.colorPickUp");
        Assert.Equal((red, blue, red), (app.UI.pickUpMaterial(cube.gameObject, "COLOR1").color, app.UI.pickUpMaterial(cube.gameObject, "COLOR2").color, s.Color3));
    }

    [Fact]
    public void templateEntryIsReadInOrderWithDefaultsForMissingValues()
    {
        app.start();
        templateElement t = app.main.template.buildTemplateGameObject();
        // Values are read by position: 0 productID, 1 displayname, 3 name, 4 numViews, 5 cat, 6
        // rebuild, 7 startPoint as "x,y,z", 8 camMode, 9 HDRI; index 2 is not checked.
        t.createTemplate(SimpleJSON.JSONNode.Parse("[5, \"Sea\", \"url\", \"SEA01\", 4, \"3\", 2, \"1,2,3\", 2, 0.5]"));
        Assert.Equal((5, "Sea", "SEA01", "3", 4, 2), (t.productID, t.displayname, t.name, t.cat, t.numViews, t.rebuild));
        Assert.Equal((new Vector3(1, 2, 3), 2, 0.5f), (t.startPoint, t.camMode, t.HDRI));
        Assert.Equal(("templateThumb_SEA01", app.data + "Save/Thumbnails/SEA01.jpg"), (t.gameObject.name, t.path));
        // Only seven values, so startPoint, camMode and HDRI fall back to (-50, 1, 0), 1 and 1.
        t.createTemplate(SimpleJSON.JSONNode.Parse("[6, \"Lake\", \"url\", \"LAKE01\", 1, \"1\", 1]"));
        Assert.Equal((new Vector3(-50, 1, 0), 1, 1f), (t.startPoint, t.camMode, t.HDRI));
        Assert.Equal(3, app.main.user.userTemplatesCount());
    }

    [Fact]
    public void viewSetterLeavesTheElementAloneForItsOwnView()
    {
        app.start();
        app.scenario();
        elementClass e = app.text("Hi");
        // Names count up across element kinds: text 1, image 2, object 3.
        app.run("set myText1 elementClass.View 3");
        e.transform.localPosition = Vector3.zero;
        // Setting the view it already has must neither move the element nor reparent it away from
        // View3.
        app.run("set myText1 elementClass.View 3");
        Assert.Equal(Vector3.zero, e.transform.localPosition);
        Assert.Same(GameObject.Find("View3").transform, e.transform.parent);
    }

    /// <summary>
    /// Shorthand that keeps the offset tables readable.
    /// </summary>
    static Vector3 v(float x, float y, float z) { return new Vector3(x, y, z); }

    // decalText and decalImageOrObj, for animations 1 to 14
    static Vector3[] textStart = { v(0, 0, -250), v(-180, 0, 0), v(180, 0, 0), v(0, 250, 0), v(0, -250, 0), v(0, 0, 180), v(0, 0, -250), v(-180, 0, 0), v(180, 0, 0), v(0, 250, 0), v(0, -250, 0), v(0, 0, 180), Vector3.zero, Vector3.zero };
    /// <summary>
    /// Indexed by animation number minus one; the slide object uses this table too.
    /// </summary>
    static Vector3[] imageStart = { v(-120, 0, 0), v(0, -120, 0), v(0, 120, 0), v(0, 0, 200), v(0, 0, -200), v(-120, 0, 0), v(0, -120, 0), v(0, 120, 0), v(0, 0, 200), v(0, 0, -200), Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero };

    [Fact]
    public void eachAnimationStartsFromItsOffset()
    {
        app.start();
        app.scenario();
        elementClass text = app.text("Hi"), image = app.image(app.png(8, 8, Color.white)), cube = app.slideObject("Cube");
        app.run("set mainClass UIClass.currentSlide.Timing 0");
        for (int anim = 1; anim <= 14; anim++)
        {
            app.run("set myText1 elementClass.text.Anim " + anim, "set myImage2 elementClass.img.Animation " + anim, "set myObj3 elementClass.slideobjet.Animation " + anim);
            // After one frame of play, each element must sit at its resting Position plus its
            // table offset.
            app.run("click mainClass playClass.play", "frames 1");
            wordMesh word = text.text.wordList[0][0];
            // Animations 13 and 14 start from zero scale with no offset; all others start at full
            // scale.
            Vector3 scale = anim > 12 ? Vector3.zero : Vector3.one;
            Assert.Equal((word.Position + textStart[anim - 1], scale), (word.transform.localPosition, word.transform.localScale));
            Assert.Equal((image.Position + imageStart[anim - 1], scale), (image.transform.localPosition, image.transform.localScale));
            // Only the cube's position is checked, not its scale.
            Assert.Equal(cube.Position + imageStart[anim - 1], cube.transform.localPosition);
            // Runs 80 frames before the next animation number is set.
            app.run("frames 80");
        }
    }
}
