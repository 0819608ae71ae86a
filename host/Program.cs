// The start: plays Unity's part for the game. It registers the scenes and prefabs, loads Logo and runs
// the commands read from standard input, or from the script file given as argument, one a line.
using System;
using System.IO;

Scenes.Register();
var commands = new Commands(Console.Out);
commands.Boot();
TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
for (string line; (line = input.ReadLine()) != null && commands.Run(line);) { }
