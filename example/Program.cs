// The start: loads the Menu scene, then passes on one command a line from standard input.
using System;

Commands.Start();

string line;
while((line = Console.ReadLine()) != null)
{
    string output = Commands.Run(line);
    if(output.Length > 0)
    {
        Console.WriteLine(output);
    }
}
