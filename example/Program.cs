using System;
using UnityEngine;

/// <summary>The start: the loading scene, then the player loop on typed commands from standard input.</summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Start();
		Player.Run(Console.In, Console.Out);
	}
}
