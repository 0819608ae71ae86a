// The start: plays Unity's part for the game. It registers the scenes and prefabs, loads Logo (or the
// scene given with --scene NAME) and runs the commands read from standard input, or from the script file
// given as argument, one a line; the end of the commands quits the game as `quit` does.
using System;
using System.IO;

Scenes.Register();
var commands = new Commands(Console.Out);
int first = args.Length > 1 && args[0] == "--scene" ? 2 : 0;
commands.Boot(first > 0 ? args[1] : "Logo");
TextReader input = args.Length > first ? File.OpenText(args[first]) : Console.In;
for (string line; (line = input.ReadLine()) != null && commands.Run(line);) { }
if (!UnityEngine.Application.QuitRequested) commands.Run("quit");
