// The start: does Unity's part. Loads the scene for a window (960 by 510 unless two arguments give
// its width and height), then runs it frame by frame on commands typed on standard input.
using System;
using System.Globalization;
using UnityEngine;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scene.Load(args.Length == 2 ? int.Parse(args[0]) : 960, args.Length == 2 ? int.Parse(args[1]) : 510);

string line;
while (!Engine.quit && (line = Console.ReadLine()) != null) {
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    string command = words.Length > 0 ? words[0] + "/" + words.Length : "";
    if (command == "axis/3" && float.TryParse(words[2], out float value)) {
        Engine.Axis(words[1], value);
    } else if (command == "press/2" && int.TryParse(words[1], out int button)) {
        Engine.Press(button);
    } else if (command == "run/2" && int.TryParse(words[1], out int frames)) {
        for (int i = 0; i < frames && !Engine.quit; i++) {
            Engine.Frame();
        }
    } else if (command == "show/1") {
        Console.Write(Scene.Show());
    } else {
        Console.WriteLine("unknown command: " + line);
    }
}
