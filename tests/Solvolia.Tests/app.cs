// Test helper: the app started in the host's scene on a fresh data folder, driven by host commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

// the engine stand-in is one global world
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class app
{
    public static string data;

    // a first start on a new data folder; online reads the content stand-in
    public static void start(bool online = false, int frames = 30)
    {
        // Each start gets a new temporary folder; the trailing slash lets file paths be built by
        // concatenation.
        data = Directory.CreateTempSubdirectory().FullName + "/";
        restart(online, frames);
    }

    // a later start on the same data
    public static void restart(bool online = false, int frames = 30)
    {
        // The app is given the folder without the trailing slash.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data.TrimEnd('/'));
        // Null removes the variable, so an offline restart does not keep an earlier online content
        // root.
        Environment.SetEnvironmentVariable("CONTENT_ROOT", online ? Path.Combine(Application.dataPath, "../stubs/content") : null);
        sceneBuilder.build();
        run("frames " + frames);
    }

    // runs host commands, which must throw nothing in the app; returns the last value printed
    public static string run(params string[] lines)
    {
        string printed = null;
        foreach (string line in lines)
        {
            string output = commandRunner.run(line);
            // Keeps only the text after the first " = ".
            if (output != null) printed = output.Substring(output.IndexOf(" = ") + 3);
        }
        // Checked once after all lines, so a failure names the batch, not one command.
        Assert.Empty(Engine.exceptions);
        return printed;
    }

    /// <summary>
    /// A missing object throws instead of returning null.
    /// </summary>
    public static T get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    public static mainClass main { get { return get<mainClass>("mainClass"); } }
    public static UIClass UI { get { return main.UI; } }

    public static scenarioElement scenario(string name = "Holiday")
    {
        run("set newScenarioName InputField.text " + name, "click mainClass scenarioClass.newScenario", "frames 5");
        return get<scenarioElement>(name);
    }

    // an element made and its builder closed
    public static elementClass text(string typed, bool close = true)
    {
        run("set textBuilder_newText InputField.text " + typed, "click mainClass UIClass.createText", "frames 3");
        return closed(close);
    }

    public static elementClass image(string file, bool close = true)
    {
        run("click mainClass UIClass.addImage", "pick " + file, "frames 3");
        return closed(close);
    }

    public static elementClass slideObject(string name, bool close = true)
    {
        run("click " + name + " Thumbnail slideObjectButton.addSlideObject", "frames 3");
        return closed(close);
    }

    static elementClass closed(bool close)
    {
        // Read before the close click.
        elementClass e = UI.currentElement;
        if (close) run("click mainClass UIClass.elementBuilderButtonDown", "frames 30");
        return e;
    }

    // a plain picture file of that size
    public static string png(int width, int height, Color color)
    {
        Texture2D t = new Texture2D(width, height);
        Color[] pixels = t.GetPixels();
        Array.Fill(pixels, color);
        t.SetPixels(pixels);
        // Named by size alone: a second picture of the same size overwrites the first.
        string path = data + width + "x" + height + ".png";
        File.WriteAllBytes(path, t.EncodeToPNG());
        return path;
    }
}
