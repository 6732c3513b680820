// The start program: the host's part that Unity's player would play (scenes, frames, input).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// `dotnet run --project player -- [--data DIR] [SCENE]`: loads Intro, then SCENE (default Intro)
/// while Intro has not sent it on, with saves in DIR, then plays the commands read on standard
/// input, one a line, printing each engine event as it comes. End of input, or the game quitting,
/// ends it.
/// </summary>
public static class Program {
	const string Usage = "usage: click X Y | drag X1 Y1 X2 Y2 | key NAME | wait S | show";
	/// <summary>
	/// Frames run after each input, so the game can react (a scene change fades out first).
	/// </summary>
	const int ReactFrames = 60;
	const int DragFrames = 30;

	public static void Main(string[] _Args) {
		string dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".algebra-cards");
		string scene = "Intro";
		for (int i = 0; i < _Args.Length; i++) {
			if (_Args[i] == "--data" && i + 1 < _Args.Length) {
				dataDir = _Args[++i];
			}
			else {
				scene = _Args[i];
			}
		}
		Directory.CreateDirectory(dataDir);
		Application.persistentDataPath = dataDir;
		Host.OnEvent += Console.WriteLine;
		Start(scene);

		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0) {
				Run(words);
			}
		}
	}

	/// <summary>
	/// Starts as the game does: on Intro, which checks the stop date, then on _Scene unless Intro
	/// sent it on.
	/// </summary>
	public static void Start(string _Scene) {
		Scenes.Register();
		Host.LoadScene("Intro");
		Host.RunFrames(ReactFrames);
		if (Application.loadedLevelName == "Intro" && _Scene != "Intro") {
			Host.LoadScene(_Scene);
			Host.RunFrames(ReactFrames);
		}
	}

	static void Run(string[] _Words) {
		float[] numbers;
		KeyCode key;
		string command = _Words[0];
		if (command == "click" && Numbers(_Words, 2, out numbers)) {
			Host.MouseDown(numbers[0], numbers[1]);
			Host.RunFrames(1);
			Host.MouseUp(numbers[0], numbers[1]);
			Host.RunFrames(ReactFrames);
		}
		else if (command == "drag" && Numbers(_Words, 4, out numbers)) {
			Host.MouseDown(numbers[0], numbers[1]);
			Host.RunFrames(1);
			for (int i = 1; i <= DragFrames; i++) {
				float t = (float)i / DragFrames;
				Host.MouseMove(numbers[0] + (numbers[2] - numbers[0]) * t, numbers[1] + (numbers[3] - numbers[1]) * t);
				Host.RunFrames(1);
			}
			Host.MouseUp(numbers[2], numbers[3]);
			Host.RunFrames(ReactFrames);
		}
		else if (command == "key" && _Words.Length == 2 && Enum.TryParse(_Words[1], true, out key)) {
			Host.KeyDown(key);
			Host.RunFrames(ReactFrames);
		}
		else if (command == "wait" && Numbers(_Words, 1, out numbers)) {
			Host.RunSeconds(numbers[0]);
		}
		else if (command == "show" && _Words.Length == 1) {
			foreach (DrawItem item in Host.DrawList) {
				Console.WriteLine(item);
			}
		}
		else {
			Console.WriteLine(Usage);
		}
	}

	/// <summary>
	/// True when the command has exactly _Count numbers after it.
	/// </summary>
	static bool Numbers(string[] _Words, int _Count, out float[] _Numbers) {
		_Numbers = new float[_Count];
		if (_Words.Length != _Count + 1) {
			return false;
		}
		for (int i = 0; i < _Count; i++) {
			if (!float.TryParse(_Words[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out _Numbers[i])) {
				return false;
			}
		}
		return true;
	}
}
