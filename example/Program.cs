// The start: launches the game, then plays the commands read from standard input, one a line,
// and prints what changed on screen after each. The end of input quits as "quit" does.
using System;

var scene = new Scene();
Print();
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    if (Console.IsInputRedirected) Console.WriteLine("> " + line);
    scene.Do(line);
    Print();
}
scene.Do("quit");

void Print() => scene.Changes().ForEach(Console.WriteLine);
