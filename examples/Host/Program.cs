// Starts the game on the engine stand-in and plays it from the commands typed, one a line, printing
// the screen after each. An argument (MTBeach or ATVBeach) picks the game.
using System;
using UnityEngine;

Game.Start(args.Length > 0 ? Enum.Parse<GameName>(args[0], true) : null);
Engine.Frame(Game.FrameTime);
Console.Write(Game.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
  if (Console.IsInputRedirected)
    Console.WriteLine("> " + line);
  try
  {
    Game.Command(line);
  }
  catch (Exception e)
  {
    Console.WriteLine(e.Message);
  }
  Console.Write(Game.Screen());
}
