using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The player profiles: the four-slot profile screen (create, modify, destroy, play, practice), the
/// legacy select and edit screens, and what a restart keeps.
/// </summary>
public class ProfileTests {
	/// <summary>The four slot pictures of the profile screen (eight on the legacy screens), in order.</summary>
	static List<DrawItem> Slots() {
		return Host.DrawList.FindAll(item => item.Kind == "guitexture" && item.Name.StartsWith("Images/Avatars/"));
	}

	/// <summary>One drag on the picture carousel; returns the picture it stops on, the opaque one.</summary>
	static string TurnCarousel(GameRun _Run) {
		_Run.Drag(600, 260, 320, 260);
		_Run.Wait(3);
		return Host.DrawList.Single(item => item.Kind == "texture" && item.Name.StartsWith("Images/Avatars/") && item.Color.a == 1).Name;
	}

	/// <summary>Taps the keys of the on-screen keyboard by their labels (" " is the space bar).</summary>
	static void Type(GameRun _Run, params string[] _Keys) {
		foreach (string key in _Keys) {
			_Run.Click(key == " " ? _Run.FindAll("Images/Fx/gauffre").OrderBy(item => item.Rect.width).Last() : _Run.Find(key));
		}
	}

	/// <summary>Selects the slot, Create, turns the carousel, confirms, types the name and confirms; returns the picture.</summary>
	static string CreateProfile(GameRun _Run, int _Slot, params string[] _Keys) {
		_Run.Click(Slots()[_Slot]);
		_Run.Click(_Run.Find("Images/Scene/AvModif"));
		string picture = TurnCarousel(_Run);
		_Run.Click(_Run.Find("Images/Fx/Tick64"));
		Type(_Run, _Keys);
		_Run.Click(_Run.Find("Images/Fx/Tick64"));
		return picture;
	}

	[Fact]
	public void CreateTypesANameOnTheKeyboardAndSavesThePlayerAndItsSlot() {
		using (GameRun run = new GameRun("ScProfile2")) {
			run.Click(Slots()[1]);
			Assert.False(run.Shows("Play"));
			run.Click(run.Find("Images/Scene/AvModif"));
			string picture = TurnCarousel(run);
			run.Click(run.Find("Images/Fx/Tick64"));
			// A blank name leaves the tick off.
			Type(run, " ");
			run.Click(run.Find("Images/Fx/Tick64"));
			Assert.True(run.Find("Images/Fx/Tick64").Color.a < 1);
			// Caps is on at first; "^" turns it off, so the keys then show small letters.
			Type(run, "<-", "A", "^", "n", "x", "<-", "n");
			Assert.True(run.Shows("> Ann"));
			run.Click(run.Find("Images/Fx/Tick64"));

			Assert.True(run.Shows("Ann"));
			Assert.True(run.Shows("Play"));
			Assert.Equal(picture, Slots()[1].Name);
			string saved = File.ReadAllText(Path.Combine(run.m_DataDir, "PlayerPrefs.json"));
			string file = "Ann_" + picture.Substring("Images/Avatars/avata".Length) + ".txt";
			Assert.Contains("\"PlayerStatus_" + file + "\"", saved);
			Assert.Contains("\"Players\":\"" + file + "\"", saved);
			Assert.Contains("\"Slot1\":\"Ann\"", saved);
		}
	}

	[Fact]
	public void ModifyRenamesTheProfileWithANewPictureAndLeavesNoOldName() {
		using (GameRun run = new GameRun("ScProfile2")) {
			string first = CreateProfile(run, 1, "A", "B");
			run.Click(run.Find("Images/Scene/AvModif"));
			string second = TurnCarousel(run);
			run.Click(run.Find("Images/Fx/Tick64"));
			Assert.True(run.Shows("> AB"));
			Type(run, "<-", "<-", "C", "D");
			run.Click(run.Find("Images/Fx/Tick64"));

			Assert.NotEqual(first, second);
			Assert.Equal(second, Slots()[1].Name);
			Assert.True(run.Shows("CD"));
			Assert.False(run.Shows("AB"));
			// The old name would stay listed as a player of its own (the legacy screen shows the list).
			Assert.Equal(new[] { "CD" }, PlPlayerMgr.GetLPlayer().Select(player => player.m_Name));
		}
	}

	[Fact]
	public void DestroyAsksFirstThenNoKeepsTheProfileAndYesRemovesIt() {
		using (GameRun run = new GameRun("ScProfile2")) {
			CreateProfile(run, 1, "A", "B");
			run.Click(run.Find("Images/Scene/AvSuppr"));
			Assert.True(run.Shows("Delete this profile?"));
			run.Click(run.Find("Images/Fx/Cross64"));
			Assert.True(run.Shows("AB"));

			run.Click(run.Find("Images/Scene/AvSuppr"));
			run.Click(run.Find("Images/Fx/Tick64"));
			Assert.False(run.Shows("AB"));
			Assert.True(run.Shows("Create"));
			// Both are saved, or the profile comes back in its slot after a restart.
			Assert.Empty(PlPlayerMgr.GetLPlayer());
			Assert.Equal("", PreviewLabs.PlayerPrefs.GetString("Slot1"));
		}
	}

	[Fact]
	public void PlayAndPracticeOpenTheChapterMenuWithTheSelectedPlayer() {
		using (GameRun run = new GameRun("ScProfile2")) {
			CreateProfile(run, 1, "A", "B");
			Assert.True(run.Shows("Play"));
			Assert.False(run.Shows("Practice"));
			// This name is a code that opens practice.
			CreateProfile(run, 2, "B", "O", "N", "U", "S");
			run.Click(Slots()[1]);
			run.Click(run.Find("Practice"));
			Assert.Equal("ScMenuChap", run.Scene);
			Assert.Equal("AB", PlPlayerMgr.m_CurrentPlayerAvatar.m_Name);
			Assert.Equal("Practice", PrefMgr.GetSelectedLevelDesignLoaderKey());

			run.Key(KeyCode.Escape);
			run.Click(run.Find("Images/Scene/ButPlay"));
			run.Click(run.Find("Play"));
			Assert.Equal("ScMenuChap", run.Scene);
			Assert.Equal("AB", PlPlayerMgr.m_CurrentPlayerAvatar.m_Name);
			Assert.Equal("AppStore", PrefMgr.GetSelectedLevelDesignLoaderKey());
		}
	}

	[Fact]
	public void LegacyScreensCreateAPlayerWithThePictureTappedThenSelectIt() {
		using (GameRun run = new GameRun()) {
			run.Click(run.Find("Images/Scene/ButProfile"));
			// The first slot is selected at start; a tap on it counts all the same.
			run.Click(Slots()[0]);
			run.Click(run.Find("Images/Scene/BtnEdit"));
			Assert.Equal("ScProfileEdit", run.Scene);
			run.Click(Slots()[0]);
			Assert.Equal(1, run.Find("Play").Color.r);
			run.Click(run.Find("new"));
			// Play then follows the name: a cleared name turns it off.
			foreach (KeyCode key in new[] { KeyCode.Backspace, KeyCode.Backspace, KeyCode.Backspace }) {
				run.Key(key);
			}
			Assert.True(run.Find("Play").Color.r < 1);
			foreach (KeyCode key in new[] { KeyCode.C, KeyCode.A, KeyCode.T }) {
				run.Key(key);
			}
			run.Click(run.Find("Images/Scene/BtnRight"));
			string picture = Slots()[1].Name;
			run.Click(Slots()[1]);
			run.Click(run.Find("Images/Scene/BtnPlay"));
			Assert.Equal("ScMenuChap", run.Scene);
			Assert.True(run.Shows(picture));

			run.Key(KeyCode.Escape);
			run.Click(run.Find("Images/Scene/ButProfile"));
			Assert.True(run.Shows("cat"));
			// An empty slot first leaves no player loaded; then the player's slot and Play.
			run.Click(Slots()[1]);
			run.Click(Slots()[0]);
			run.Click(run.Find("Images/Scene/BtnPlay"));
			Assert.Equal("ScMenuChap", run.Scene);
			Assert.Equal("cat", PlPlayerMgr.m_CurrentPlayerAvatar.m_Name);
			Assert.DoesNotContain(Host.Events, e => e.StartsWith("error"));
		}
	}

	[Fact]
	public void ARestartKeepsTheProfilesTheirSlotsTheSelectionAndTheProgress() {
		using (GameRun run = new GameRun("ScProfile2")) {
			CreateProfile(run, 1, "A", "B");
			run.Click(run.Find("Images/Scene/AvSuppr"));
			run.Click(run.Find("Images/Fx/Tick64"));
			// This name is a code that opens every chapter.
			string picture = CreateProfile(run, 2, "A", "L", "L", "O", "P", "E", "N");
			Vector2 play = run.Find("Images/Scene/BtnPlay").Rect.center;

			string output = run.RunPlayer("ScProfile2", "show", "click " + (int)play.x + " " + (int)play.y, "show");
			Assert.Contains("label \"ALLOPEN\"", output);
			Assert.Contains("guitexture " + picture + " ", output);
			Assert.DoesNotContain("label \"AB\"", output);
			// Play acts on the selected slot; the chapter menu shows every chapter open.
			Assert.Contains("scene ScMenuChap", output);
			Assert.Contains("DragonsDemi/L5_08", output);
			Assert.DoesNotContain("kadna", output);
		}
	}
}
