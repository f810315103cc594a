using System;
using myfristdll;

// Usage: dotnet run --project example -- <shopid> <year> <start month> <end month>
Console.WriteLine(new csdll().tb(args[0], int.Parse(args[1]), int.Parse(args[2]), int.Parse(args[3])));
