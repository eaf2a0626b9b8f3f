// The start: opens the game's main menu on the console and reads one command a line until quit or
// the end of input.
using System;

var host = new Host();
Console.Write(host.Screen());
for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
{
    if (line.Trim() == "") continue;
    if (Console.IsInputRedirected) Console.WriteLine("> " + line);
    try
    {
        Console.Write(host.Run(line));
    }
    catch (Exception exception)
    {
        Console.WriteLine("error: " + exception);
    }
}
