/*
 * Drives the game through GameRun and checks three outputs: the current scene name, the draw list
 * read by Find, FindAll and Shows, and the Host.Events log of sound, url and stats lines. Host and
 * PrefMgr are shared static state, so each check reads what the clicks before it left there.
 * RunPlayer starts a second run over the same saved data, which shows what a restart keeps.
 * StartFirstLevel is shared by the debug-key and statistics tests; it needs a fresh run on the
 * title page.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The title page, options, about, expiry, share, the screenshot walk, the debug keys and the
/// statistics notifications, through the scene table.
/// </summary>
public class OptionTests {
	/// <summary>
	/// The back button image, used by the options, about and level screens alike.
	/// </summary>
	const string Back = "Images/Fx/BTNBackFull";

	[Fact]
	public void TitlePageButtonsLeadToTheirScenesAndQuitEndsTheProgram() {
		// With no scene name the run opens on the title page, where these buttons are drawn.
		using (GameRun run = new GameRun()) {
			run.Click(run.Find("Images/Scene/ButWeb"));
			Assert.Equal("ScAbout", run.Scene);
			run.Click(run.Find(Back));
			run.Click(run.Find("Images/Scene/ButOption"));
			Assert.Equal("ScOption", run.Scene);
			run.Click(run.Find(Back));
			run.Click(run.Find("Images/Scene/ButProfile"));
			Assert.Equal("ScProfileSelect", run.Scene);
			run.Click(run.Find("Images/Scene/BackButton"));
			Assert.Equal("Intro", run.Scene);

			run.Click(run.Find("Images/Scene/ButQuit"));
			// Quit is seen through the host's flag and a stats line, so the test process keeps
			// running.
			Assert.True(Host.QuitRequested);
			Assert.Contains("stats GameQuit", Host.Events);
		}
	}

	[Fact]
	public void AFlagSwitchesEveryLabelOfTheOptionsToThatLanguage() {
		using (GameRun run = new GameRun("ScOption")) {
			Assert.True(run.Shows("Music"));
			run.Click(run.Find("Languages/Flag/Flag_fr"));
			Assert.Equal(TextMgr.Language.French, PrefMgr.GetCurrentLanguage());
			foreach (string label in new[] { "Langue", "Français", "Musique", "Son" }) {
				Assert.True(run.Shows(label), label);
			}
			Assert.False(run.Shows("Music") || run.Shows("Language"));
			// The chosen flag is drawn fully opaque and the others dimmed.
			Assert.Equal(1f, run.Find("Languages/Flag/Flag_fr").Color.a);
			Assert.True(run.Find("Languages/Flag/Flag_en").Color.a < 1f);
		}
	}

	[Fact]
	public void VolumesAreClampedAndUsedAndWithTheLanguageSavedByBackForARestart() {
		using (GameRun run = new GameRun("ScOption")) {
			// Seven taps each on the first + (music) and the second - (sound) are meant to run
			// past both ends; the labels stop at 10 and 0, which map to volumes 1 and 0.
			for (int i = 0; i < 7; i++) {
				run.Click(run.FindAll("+")[0]);
				run.Click(run.FindAll("-")[1]);
			}
			Assert.True(run.Shows("10") && run.Shows("0"));
			Assert.Equal(1f, GOMusicMgr.m_MusicVol);
			Assert.Equal(0f, GOMusicMgr.m_SoundEffectVol);
			run.Click(run.Find("Languages/Flag/Flag_fr"));

			// Back is the step that saves the volumes and the language.
			run.Click(run.Find(Back));
			Assert.Equal("Intro", run.Scene);

			// A fresh run opened on the options scene; its output proves the saved values are
			// loaded back, as labels and as the music volume.
			string output = run.RunPlayer("ScOption", "show");
			Assert.Contains("sound Sons/SndLoop_Game_WhilePlaying vol 1 loop", output);
			Assert.Contains("guitext \"10\" x=460 y=360", output);
			Assert.Contains("guitext \"0\" x=460 y=430", output);
			Assert.Contains("guitext \"Musique\"", output);
		}
	}

	[Fact]
	public void AboutLinksOpenTheirUrlsAndRateOpensTheStorePage() {
		using (GameRun run = new GameRun("ScAbout")) {
			Assert.True(run.Shows("Version: " + PrefMgr.GetFullVersionNumber()));
			run.Click(run.Find("Images/Scene/Privacy"));
			// Takes the last url line, not the last event, since other events may follow the
			// click.
			Assert.Equal("url http://vendor.example/privacy", Host.Events.Last(e => e.StartsWith("url ")));

			run.Click(run.Find("Images/Scene/Rate"));
			Assert.Equal("url macappstore://itunes.apple.com/app/idAPP_ID_OSX", Host.Events.Last());
		}
	}

	[Fact]
	public void TheExpiredScreenShowsTheStopDateWhichNoRunReaches() {
		using (GameRun run = new GameRun("ScGameExpired")) {
			Assert.True(run.Shows(PrefMgr.StopDate.ToLongDateString()));
			// The stop date itself already refuses to run, while one second before still runs, so
			// the bound is exclusive.
			Assert.False(PrefMgr.GameCanRun(PrefMgr.StopDate));
			Assert.True(PrefMgr.GameCanRun(PrefMgr.StopDate.AddSeconds(-1)));
		}
	}

	[Fact]
	public void ShareOnAChapterVictoryOpensTheShareUrlWithTheChapterTexts() {
		using (GameRun run = new GameRun()) {
			// The title page loads the default player the victory screen records the win for.
			Host.LoadScene("ScVictory2");
			// One frame lets the loaded scene draw its buttons before Find looks for them.
			run.Wait(1);
			run.Click(run.Find("Images/Scene/ButFacebook"));
			string url = Host.Events.Last(e => e.StartsWith("url "));
			Assert.StartsWith("url https://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID", url);
			Assert.Contains("DB_Screenshot_Chapter2.png", url);
			Assert.Contains("&name=But...%20But...&caption=this%20was%20Maths%21", url);
			// The share opens a url only, and the victory screen stays.
			Assert.Equal("ScVictory2", run.Scene);
		}
	}

	[Fact]
	public void TheScreenshotWalkWritesOneCaptureAScreenForTheFirstLanguage() {
		using (GameRun run = new GameRun()) {
			// The walk shows the profile screens on a saved profile in the second slot.
			PlPlayerMgr.CreatePlayer("ANN", 2);
			PlPlayerMgr.SetCurrentLevelDesign();
			PrefMgr.m_ASlotAvatarName[1] = "ANN";
			PrefMgr.m_ASlotAvatarTexNum[1] = 2;
			Host.LoadScene("ScreenShots");
			// Enough simulated seconds for the walk to pass every screen listed below.
			run.Wait(55);

			string dir = Path.Combine(FileUtil.GetExternDataPath(), "Screens", "English");
			string[] expected = { "Intro", "ScOption", "ScProfile2", "ScProfile2_Destroy", "ScProfile2_Create",
				"ScProfile2_ChooseDrawing", "ScProfile2_ChooseName", "ScMenuChap", "ScMenuLevel1", "Tuto000_0",
				"Tuto000_4", "Tuto011", "Tuto020", "Tuto030", "Tuto050", "Tuto100", "Tuto120", "Tuto140", "Tuto200",
				"ScVictory1", "ScVictory5", "ScAbout" };
			foreach (string name in expected) {
				Assert.True(File.Exists(Path.Combine(dir, name + ".png")), name);
			}
			// The captures here hold text, so the chapter title drawn on the victory screen can be
			// read back.
			Assert.Contains("Chapter 1", File.ReadAllText(Path.Combine(dir, "ScVictory1.png")));
			Assert.DoesNotContain(Host.Events, e => e.StartsWith("error"));
			Assert.Equal(TextMgr.Language.French, PrefMgr.GetCurrentLanguage());
		}
	}

	[Fact]
	public void KeyDCyclesTheDebugOverlayAndKeyLTheLanguageInALevel() {
		using (GameRun run = new GameRun()) {
			StartFirstLevel(run);
			// D cycles three states: the overlay with the level id and last rules, the id alone,
			// then nothing.
			Assert.False(run.Shows("Chapter1/00"));
			run.Key(KeyCode.D);
			Assert.True(run.Shows("Chapter1/00") && run.Shows("Last rules:"));
			run.Key(KeyCode.D);
			Assert.True(run.Shows("Chapter1/00") && !run.Shows("Last rules:"));
			run.Key(KeyCode.D);
			Assert.False(run.Shows("Chapter1/00"));

			run.Key(KeyCode.L);
			Assert.Equal(TextMgr.Language.French, PrefMgr.GetCurrentLanguage());
		}
	}

	[Fact]
	public void LevelStartUndoResetEndAndQuitReachTheStatisticsService() {
		using (GameRun run = new GameRun()) {
			StartFirstLevel(run);
			// Each tap at (512, 600) clears the tutorial text that would otherwise block the next
			// move or button.
			run.Click(512, 600);
			run.Drag(run.Find("Images/Cartes/Pokemon/a"), run.Find("Images/Cartes/Pokemon/a_Verso"));
			run.Click(512, 600);
			run.Click(run.Find("Images/Fx/BTNUndo"));
			run.Click(512, 600);
			run.Click(run.Find("Images/Fx/BTN04"));
			run.Click(512, 600);
			run.Drag(run.Find("Images/Cartes/Pokemon/a"), run.Find("Images/Cartes/Pokemon/a_Verso"));
			run.Click(512, 600);
			run.Click(run.Find("Images/Cartes/Pokemon/0"));
			run.Wait(5);
			run.Click(run.Find(Back));

			string[] expected = { "LevelStart", "LevelUndo", "LevelReset", "LevelEnd", "LevelQuit" };
			// Exactly these five counter events in this order, each tagged with the level id, and
			// no others.
			Assert.Equal(expected.Select(metric => "stats LevelCounter " + metric + " Chapter1/00 False"),
				Host.Events.Where(e => e.StartsWith("stats LevelCounter")));
			// Solving in the best number of moves reports three stars.
			Assert.Contains("stats LevelAverageAndRanged Stars Chapter1/00 3 False", Host.Events);
		}
	}

	/// <summary>
	/// Creates a profile in the first slot, plays it, and opens the first level of chapter 1.
	/// </summary>
	static void StartFirstLevel(GameRun run) {
		// Any name that opens the chapter menu will do; chapter 1's first level is always open.
		run.NewProfile("A");
		run.Click(run.Find("Images/Scene/ile1"));
		run.Click(run.Find("1"));
		run.Wait(2);
		Assert.Equal("MathPlay", run.Scene);
	}
}
