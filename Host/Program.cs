// The start: registers the scenes and prefabs, loads "Result" and plays typed commands (see README).
using System;
using UnityStandIn;

public static class Program
{
	public static void Main(string[] args)
	{
		Engine.Reset(args.Length > 0 ? args[0] : Environment.CurrentDirectory);
		Scenes.Register();
		Engine.LoadFirstScene();
		ConsolePlayer.Run(Console.In, Console.Out);
	}
}
