// The host: a stand-in for Unity playing the app. It builds the scene (sceneBuilder), then runs the command
// script given as its argument (commandRunner), one command a line.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        sceneBuilder.build();
        foreach (string line in File.ReadAllLines(args[0]))
        {
            string output = commandRunner.run(line);
            if (output != null) Console.WriteLine(output);
        }
    }
}
