// Plays Unity's part: builds the demo scene in edit mode, enters play mode and runs frames while
// it reads typed commands (see Commands) from standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        DemoScene.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try { Commands.Run(line); }
            catch (Exception e) { Console.Error.WriteLine("Can't read '" + line + "': " + e.Message); }
        }
    }
}
