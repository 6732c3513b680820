using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

// The engine and the game keep their state in statics: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the player does, in this process: the start program's scene table, a new
/// save folder, clicks and drags at the places the game draws things. The constructor starts as
/// a fresh program does; a restart runs the built start program as a separate process.
/// </summary>
public class GameRun : IDisposable {
	public readonly string m_DataDir;

	public GameRun(string _Scene = "Intro") {
		m_DataDir = Path.Combine(Path.GetTempPath(), "algebra-cards-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(m_DataDir);
		Host.Reset();
		Application.persistentDataPath = m_DataDir;
		// What a new process would start with: the chapter menu on its first island in each level
		// design (a victory screen moves it), saved prefs read again, no player loaded.
		foreach (string design in GameDataMgr.Instance.GetLevelDesignLoadersKeys()) {
			GameDataMgr.Instance.SetLevelDesignOrDefault(design);
			ScMenuChap.SetCurrentIsleCurrentLevelDesign(0);
		}
		GOMusicMgr.AddMusicVol(-1);
		GOMusicMgr.AddSoundEffectVol(-1);
		PrefMgr.LoadPrefs();
		PlPlayerMgr.m_CurrentPlayerAvatar = null;
		Program.Start(_Scene);
	}

	public string Scene { get { return Application.loadedLevelName; } }

	public void Wait(float _Seconds) {
		Host.RunSeconds(_Seconds);
	}

	/// <summary>Press and release at X,Y (top-left screen pixels), then a second for the game.</summary>
	public void Click(float _X, float _Y) {
		Host.MouseDown(_X, _Y);
		Host.RunFrames(1);
		Host.MouseUp(_X, _Y);
		Wait(1);
	}

	public void Click(DrawItem _Item) {
		Click(_Item.Rect.center.x, _Item.Rect.center.y);
	}

	/// <summary>Press, move over 0.5 s, release, then a second for the game.</summary>
	public void Drag(float _X1, float _Y1, float _X2, float _Y2) {
		Host.MouseDown(_X1, _Y1);
		Host.RunFrames(1);
		for (int i = 1; i <= 30; i++) {
			Host.MouseMove(_X1 + (_X2 - _X1) * i / 30f, _Y1 + (_Y2 - _Y1) * i / 30f);
			Host.RunFrames(1);
		}
		Host.MouseUp(_X2, _Y2);
		Wait(1);
	}

	public void Drag(DrawItem _From, DrawItem _To) {
		Drag(_From.Rect.center.x, _From.Rect.center.y, _To.Rect.center.x, _To.Rect.center.y);
	}

	public void Key(KeyCode _Key) {
		Host.KeyDown(_Key);
		Wait(1);
	}

	/// <summary>
	/// From the title page: Play, a new profile in the first slot named by the keys of the on-screen
	/// keyboard, then _Button (Play or Practice) to the chapter menu.
	/// </summary>
	public void NewProfile(string _Name, string _Button = "Images/Scene/BtnPlay") {
		Click(Find("Images/Scene/ButPlay"));
		Click(Find("Images/Scene/AvModif"));
		Click(Find("Images/Fx/Tick64"));
		foreach (char letter in _Name) {
			Click(Find(letter.ToString()));
		}
		Click(Find("Images/Fx/Tick64"));
		Click(Find(_Button));
	}

	/// <summary>The items of the last frame whose texture name or text is _Name.</summary>
	public List<DrawItem> FindAll(string _Name) {
		return Host.DrawList.FindAll(item => item.Name == _Name);
	}

	/// <summary>The first item of the last frame whose texture name or text is _Name; fails when none.</summary>
	public DrawItem Find(string _Name) {
		DrawItem item = Host.DrawList.Find(i => i.Name == _Name);
		Assert.True(item != null, "nothing drawn as " + _Name + " in " + Scene + ":\n" + string.Join("\n", Host.DrawList));
		return item;
	}

	public bool Shows(string _Name) {
		return Host.DrawList.Exists(item => item.Name == _Name);
	}

	/// <summary>
	/// Runs the built start program as a new process on this run's save folder, with _Commands on
	/// its standard input; returns what it printed.
	/// </summary>
	public string RunPlayer(string _Scene, params string[] _Commands) {
		string dir = AppContext.BaseDirectory;
		ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(dir, "Player.dll") + "\" --data \"" + m_DataDir + "\" " + _Scene);
		psi.RedirectStandardInput = true;
		psi.RedirectStandardOutput = true;
		psi.WorkingDirectory = dir;
		using (Process p = Process.Start(psi)) {
			p.StandardInput.Write(string.Join("\n", _Commands) + "\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	public void Dispose() {
		Host.Reset();
		Directory.Delete(m_DataDir, true);
	}
}
