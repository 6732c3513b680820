using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The chapter and level menus, the progress they show (also after a restart), the chapter and
/// whole-game victories and the Practice level design they open.
/// </summary>
public class MenuTests {
	static bool PlayedLockedSound() {
		return Host.Events.Exists(e => e.StartsWith("sound Sons/locked_chapter_or_level/locked_chapter3"));
	}

	/// <summary>Taps through the tutorial's text when it shows one, once written out.</summary>
	static void SkipTutorial(GameRun _Run) {
		_Run.Wait(3);
		if (Host.DrawList.Exists(item => item.Name.EndsWith("(Tap to continue)"))) {
			_Run.Click(800, 600);
		}
	}

	static string Card(string _Face) {
		return "Images/Cartes/Pokemon/" + _Face;
	}

	/// <summary>A level x + c + (-c) = d at its best: c onto -c, then tap the 0; waits for the score screen.</summary>
	static void WinOpposites(GameRun _Run, string _Face) {
		SkipTutorial(_Run);
		_Run.Drag(_Run.Find(Card(_Face)), _Run.Find(Card(_Face + "_Verso")));
		SkipTutorial(_Run);
		_Run.Click(_Run.Find(Card("0")));
		_Run.Wait(10);
	}

	/// <summary>A level x + c = d with -c in the deck at its best: -c onto the left side (and so the right), then as above.</summary>
	static void WinWithTheDeck(GameRun _Run, string _Face) {
		_Run.Wait(3);
		Vector2 deck = _Run.Find(Card(_Face + "_Verso")).Rect.center;
		_Run.Drag(deck.x, deck.y, 400, 340);
		WinOpposites(_Run, _Face);
	}

	[Fact]
	public void IntroProfileChapterMenuAndLevelMenuLeadIntoTheLevel() {
		using (GameRun run = new GameRun()) {
			run.NewProfile("AB");
			Assert.Equal("ScMenuChap", run.Scene);
			run.Click(run.Find("Images/Scene/ile1"));
			Assert.Equal("ScMenuLevel1", run.Scene);
			run.Click(run.Find("1"));
			run.Wait(2);
			Assert.Equal("MathPlay", run.Scene);
			Assert.True(run.Shows(Card("x")));
		}
	}

	[Fact]
	public void MenusScrollRefuseLockedChaptersAndLevelsAndGoBack() {
		using (GameRun run = new GameRun()) {
			run.NewProfile("AB");
			run.Click(run.Find("Images/Scene/ile1"));
			run.Click(run.Find("2"));
			Assert.Equal("ScMenuLevel1", run.Scene);
			Assert.True(PlayedLockedSound());
			run.Click(run.Find("Images/Fx/BTNBackFull"));
			Assert.Equal("ScMenuChap", run.Scene);

			// A drag to the left brings the second island, locked, toward the centre.
			Rect before = run.Find("Images/Scene/ile2").Rect;
			run.Drag(600, 380, 400, 380);
			Rect after = run.Find("Images/Scene/ile2").Rect;
			Assert.True(after.x < before.x - 100);
			Host.Events.Clear();
			run.Click(run.Find("Images/Scene/ile2"));
			Assert.Equal("ScMenuChap", run.Scene);
			Assert.True(PlayedLockedSound());
		}
	}

	[Fact]
	public void StarsAndTheNextLevelAreSavedNeverLoweredAndShownAfterARestart() {
		using (GameRun run = new GameRun()) {
			run.NewProfile("AB");
			run.Click(run.Find("Images/Scene/ile1"));
			int locked = run.FindAll("Images/fond/kadna").Count;
			run.Click(run.Find("1"));
			WinOpposites(run, "a");
			// The next level at its best, then replayed with the deck card snapped onto a, which
			// costs more moves: two stars this time, and the three saved are kept.
			run.Click(600, 700);
			WinWithTheDeck(run, "a");
			run.Click(run.Find("Images/Fx/BTN04"));
			run.Wait(3);
			run.Drag(run.Find(Card("a_Verso")), run.Find(Card("a")));
			run.Click(run.Find(Card("0")));
			run.Wait(10);
			Assert.Equal(2, run.FindAll("Images/Scene/Etoile").Count);

			string output = run.RunPlayer("Intro", "click 512 430", "click 800 685", "show", "click 515 380", "show");
			string levelMenu = output.Substring(output.IndexOf("scene ScMenuLevel1"));
			Assert.Contains("label \"6/", output);
			Assert.Equal(2, levelMenu.Split("Images/Fx/Etoiles/3Etoiles").Length - 1);
			Assert.Equal(locked - 2, levelMenu.Split("Images/fond/kadna").Length - 1);
		}
	}

	[Fact]
	public void WinningAChapterOpensTheNextOne() {
		using (GameRun run = new GameRun()) {
			// This name opens Practice, whose first chapter has two levels.
			run.NewProfile("BONUS", "Images/Scene/BtnPractice");
			run.Click(run.Find("Images/Scene/ile1"));
			run.Click(run.Find("1"));
			WinOpposites(run, "3");
			run.Click(600, 700);
			WinWithTheDeck(run, "c");
			run.Click(600, 700);
			Assert.Equal("ScVictory1", run.Scene);
			Assert.True(run.Shows("Rate this app"));
			run.Click(run.Find("Images/Scene/ButRate"));
			Assert.Equal("url macappstore://itunes.apple.com/app/idAPP_ID_OSX", Host.Events.Last());
			Assert.Equal("ScVictory1", run.Scene);
			run.Click(600, 700);
			Assert.Equal("ScMenuChap", run.Scene);
			Assert.True(run.Shows("Chapter 2"));
			run.Click(run.Find("Images/Scene/ile2"));
			Assert.Equal("ScMenuLevel2", run.Scene);
		}
	}

	[Fact]
	public void WinningTheLastChapterOpensPracticeWhichPlaysItsOwnChapters() {
		using (GameRun run = new GameRun()) {
			run.NewProfile("AB");
			Assert.False(PrefMgr.m_PracticeIsOpen);
			PlPlayerMgr.m_CurrentPlayer.OpenAllUpToChapter(5);
			run.Drag(900, 380, 100, 380);
			run.Click(run.Find("Images/Scene/ile5"));
			Assert.Equal("ScMenuLevel5", run.Scene);
			// The last level, x·a = b with a in the deck: a under the left side, then onto the
			// right side's placeholder, a/a to 1, and tap the 1.
			run.Click(run.Find("3"));
			run.Wait(3);
			Vector2 deck = run.FindAll("Images/Cartes/Transparent/a").Last().Rect.center;
			run.Drag(deck.x, deck.y, 200, 400);
			run.Drag(run.FindAll("Images/Cartes/Transparent/a").Last(), run.Find(Card("Gauffre")));
			run.Drag(run.FindAll("Images/Cartes/Transparent/a")[0], run.FindAll("Images/Cartes/Transparent/a")[1]);
			run.Click(run.Find("Images/Cartes/Transparent/1"));
			run.Wait(10);
			run.Click(600, 700);
			Assert.Equal("ScVictory5", run.Scene);
			Assert.True(run.Shows("Rate this app"));
			run.Click(600, 700);
			Assert.Equal("Intro", run.Scene);

			run.Click(run.Find("Images/Scene/ButPlay"));
			run.Click(run.Find("Images/Scene/BtnPractice"));
			Assert.Equal("ScMenuChap", run.Scene);
			// Practice's chapter book: 6 stars in its first chapter, which has two levels.
			Assert.True(run.Shows("0/6"));
			run.Click(run.Find("Images/Scene/ile1"));
			Assert.True(run.Shows("2") && !run.Shows("3"));
			run.Click(run.Find("1"));
			Assert.True(run.Shows(Card("3_Verso")));
		}
	}

	[Fact]
	public void EveryChapterAndLevelOfBothDesignsAndEveryLanguageFileLoad() {
		using (GameRun run = new GameRun()) {
			foreach (string design in new string[] { "AppStore", "Practice" }) {
				GameDataMgr.Instance.SetLevelDesignOrDefault(design);
				MthChapterBk.Start();
				Assert.Equal(5, MthChapterBk.GetNbChapter());
				for (int chapter = 0; chapter < 5; chapter++) {
					MthChapterMgr.StartChapter(chapter);
					MthLevelBk.m_Inst.StartChapter(MthChapterMgr.m_ChapterCurrent.m_Pto);
					for (int level = 0; level < MthLevelBk.m_Inst.NbLevels(); level++) {
						MthLevelBk.m_Inst.LoadLevelById(MthLevelBk.m_Inst.FindLevelId(level));
					}
				}
			}
			new TextMgr();
			Assert.DoesNotContain(Host.Events, e => e.StartsWith("error"));
		}
	}
}
