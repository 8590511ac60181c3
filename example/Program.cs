// Starts the game at its first scene, the loader, and does the engine's part for that scene: the scene is built as
// a loaded scene is, then frames run until the loader's check is over. The first argument, when given, is the url.
using System;
using System.Threading;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		GameObject scene = new GameObject("Loader");
		scene.active = false;
		LoaderVerify loader = scene.AddComponent<LoaderVerify>();
		if (args.Length > 0) {
			loader.url = args[0];
		}
		scene.active = true;
		do {
			Host.Frame(0.02f);
			Thread.Sleep(20);
		} while (Host.Running(loader) && Host.loadedLevel == null && !Host.quitAsked);
		Console.WriteLine(Host.loadedLevel != null ? "level loaded: " + Host.loadedLevel : "no level loaded: the game stays at the loader");
	}
}
