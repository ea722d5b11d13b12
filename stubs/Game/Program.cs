// Stand-in for the game: a console program started in the game folder. It loads every .dll in
// scripts/, creates each class that derives from GTA.Script, and reads the player's moves from
// standard input, one command a line, until "quit" or the end of input. README.md lists them.
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using GTA;
using GTA.Math;

static class Program
{
    static void Main()
    {
        Host.Output = Console.WriteLine;
        foreach (Script script in Host.Start(Path.Combine(Host.GameFolder, "scripts")))
            Console.WriteLine("loaded " + script.GetType().FullName);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (words.Length > 0) Run(words);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("? " + line + " (" + e.Message + ")");
            }
        }
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "tick": Host.Tick(w.Length > 1 ? int.Parse(w[1]) : 1); break;
            case "go": Host.Go(At(w, 1)); break;
            case "enter": Host.Enter(); break;
            case "leave": Host.Leave(); break;
            case "kill": Host.Kill(); break;
            case "press": Host.Press(Parse<GTA.Control>(w[1])); break;
            case "hold": Host.Hold(Parse<GTA.Control>(w[1])); break;
            case "release": Host.Release(Parse<GTA.Control>(w[1])); break;
            case "key": Host.Key(Parse<Keys>(w[1])); break;
            case "road": Host.Road(At(w, 1), int.Parse(w[4]), w.Length > 5 && w[5] == "off"); break;
            case "abort": Host.Abort(); break;
            default: Console.WriteLine("? " + w[0] + ": tick [N], go X Y Z, enter, leave, kill, press|hold|release CONTROL, key KEY, road X Y Z FLAGS [off], abort, quit"); break;
        }
    }

    static T Parse<T>(string name) => (T)Enum.Parse(typeof(T), name, true);

    static Vector3 At(string[] w, int i) => new Vector3(float.Parse(w[i], CultureInfo.InvariantCulture),
        float.Parse(w[i + 1], CultureInfo.InvariantCulture), float.Parse(w[i + 2], CultureInfo.InvariantCulture));
}
