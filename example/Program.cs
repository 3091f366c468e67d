// The host's part, which the Unity player does: loads Login, then plays the commands of standard input, one a line,
// printing the scene's texts after each.
using System;

Scenes.Start();
Console.Write(Scenes.Texts());
for (string line; (line = Console.ReadLine()) != null;)
{
    try { Scenes.Do(line); }
    catch (Exception e) { Console.WriteLine(e.Message); }
    Console.Write(Scenes.Texts());
}
