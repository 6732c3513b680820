using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a level (MathPlay) as a player does: the level opened through the menus, cards dragged
/// and tapped where the game draws them (shared with RuleTests).
/// </summary>
public static class PlayLevel {
	/// <summary>
	/// A new profile named so that every chapter is open, the chapter's island (remembered as a
	/// chapter victory leaves it), then the level's icon.
	/// </summary>
	public static GameRun Open(int _Chapter, int _Level) {
		GameRun run = new GameRun();
		ScMenuChap.SetCurrentIsleCurrentLevelDesign(_Chapter);
		run.NewProfile("ALLOPEN");
		run.Click(run.Find("Images/Scene/ile" + (_Chapter + 1)));
		run.Click(run.Find((_Level + 1).ToString()));
		Assert.Equal("MathPlay", run.Scene);
		return run;
	}

	/// <summary>
	/// The centre of the visible part of a drawn card (the picture has a shadow margin on its right
	/// and bottom); _Which counts from the end when negative (-1: the deck card, drawn last).
	/// </summary>
	public static Vector2 Card(GameRun _Run, string _Value, int _Which = 0) {
		List<DrawItem> cards = _Run.FindAll("Images/Cartes/Pokemon/" + _Value);
		Assert.True(cards.Count > 0, "no card " + _Value + ":\n" + string.Join("\n", Host.DrawList));
		Rect r = cards[_Which < 0 ? cards.Count + _Which : _Which].Rect;
		return new Vector2(r.x + r.width * 36 / 128, r.y + r.height * 36 / 128);
	}

	public static void Drag(GameRun _Run, Vector2 _From, Vector2 _To) {
		_Run.Drag(_From.x, _From.y, _To.x, _To.y);
	}

	public static void Click(GameRun _Run, Vector2 _At) {
		_Run.Click(_At.x, _At.y);
	}

	/// <summary>The equation being played, e.g. "x + a = b + -a" or "[2 * x / 2] = [a]".</summary>
	public static string Line() {
		MthCardLine line = MainScript.m_Instance.m_LevelInst.GetEqtLine();
		return Text(line.m_LeftSide) + " = " + Text(line.m_RightSide);
	}

	static string Text(MthCardBase _Card) {
		if (_Card is MthCardGroupAdd) {
			return string.Join(" + ", ((MthCardGroupAdd)_Card).m_LEqtGroupElt.Select(e => (e.m_Positiv ? "" : "-") + Text(e.m_Value)));
		}
		if (_Card is MthCardGroupMult) {
			string factors = string.Join("", ((MthCardGroupMult)_Card).m_LEqtGroupElt.Select(e => (e.m_Positiv ? " * " : " / ") + Text(e.m_Value)));
			return "[" + factors.Substring(factors.StartsWith(" * ") ? 3 : 1) + "]";
		}
		return ((MthCardEltStr)_Card).m_StrValue;
	}

	/// <summary>The "moves/best" counter drawn at the top.</summary>
	public static string Moves(GameRun _Run) {
		return Host.DrawList.Single(i => i.Kind == "label" && i.Name.Contains("/")).Name;
	}
}

/// <summary>What a level does: scoring, undo and replay, the tutorial, the next level.</summary>
public class PlayTests {
	static Vector2 Card(GameRun _Run, string _Value, int _Which = 0) {
		return PlayLevel.Card(_Run, _Value, _Which);
	}

	[Fact]
	public void LevelSolvedInItsBestMovesScoresThreeStarsAndATapPlaysTheNext() {
		using (GameRun run = PlayLevel.Open(2, 0)) {
			Assert.Equal("[x * a / a] = b", PlayLevel.Line());
			PlayLevel.Drag(run, Card(run, "a", 0), Card(run, "a", 1));
			Assert.Equal("[x * 1] = b", PlayLevel.Line());
			PlayLevel.Click(run, Card(run, "1"));
			Assert.Equal("x = b", PlayLevel.Line());
			Assert.Equal("2/2", PlayLevel.Moves(run));
			// Undo is not drawn during the win animation, nor taken.
			run.Wait(2);
			Rect undo = MainScript.m_Instance.m_RButtonUndo;
			run.Click(undo.center.x, undo.center.y);
			Assert.StartsWith("x =", PlayLevel.Line());
			run.Wait(5);
			Assert.Equal(3, run.FindAll("Images/Fx/Tick64").Count);
			Assert.Equal(3, run.FindAll("Images/Scene/Etoile").Count);
			Assert.EndsWith("Won stars:3", PlPlayerMgr.m_CurrentPlayer.GetLevelStatus(2, "00").ToString());
			run.Click(512, 600);
			Assert.Equal("[a * x] = b", PlayLevel.Line());
			Assert.Equal("0/2", PlayLevel.Moves(run));
			// An answer holding a factor twice matches the same product in the best solution.
			MthLevelInst level = MainScript.m_Instance.m_LevelInst;
			level.m_Pto.m_BestSolution = MthCardDecoder.DecodeAdd("mult(C2,C2)");
			level.m_EqtLineList.Start(new MthCardLine { m_LeftSide = MthCardDecoder.DecodeAdd("Key"),
				m_RightSide = MthCardDecoder.DecodeAdd("mult(C2,C2)") });
			run.Wait(8);
			Assert.EndsWith("Won stars:3", PlPlayerMgr.m_CurrentPlayer.GetLevelStatus(2, "01").ToString());
		}
	}

	[Fact]
	public void LevelSolvedInMoreMovesThanBestScoresFewerStars() {
		using (GameRun run = PlayLevel.Open(0, 1)) {
			// The deck card snapped onto its opposite makes 0 and is mirrored: 2 moves; a plain
			// drop would add it to both sides for none.
			PlayLevel.Drag(run, Card(run, "a_Verso", -1), Card(run, "a"));
			Assert.Equal("x + 0 = b + -a", PlayLevel.Line());
			PlayLevel.Click(run, Card(run, "0"));
			Assert.Equal("3/2", PlayLevel.Moves(run));
			run.Wait(6);
			Assert.Equal(2, run.FindAll("Images/Fx/Tick64").Count);
			Assert.Single(run.FindAll("Images/Fx/Cross64"));
			Assert.Equal(2, run.FindAll("Images/Scene/Etoile").Count);
		}
	}

	[Fact]
	public void UndoStepsBackReplayRestartsAndBackLeaves() {
		using (GameRun run = PlayLevel.Open(0, 1)) {
			Assert.False(run.Shows("Images/Fx/BTNUndo"));
			PlayLevel.Drag(run, Card(run, "a_Verso", -1), Card(run, "a"));
			Assert.Equal("x + 0 = b + -a", PlayLevel.Line());
			run.Click(run.Find("Images/Fx/BTNUndo"));
			Assert.Equal("x + a = b", PlayLevel.Line());
			Assert.Equal("0/2", PlayLevel.Moves(run));
			Assert.False(run.Shows("Images/Fx/BTNUndo"));
			PlayLevel.Drag(run, Card(run, "a_Verso", -1), new Vector2(300, 480));
			Assert.Equal("x + a + -a = b + -a", PlayLevel.Line());
			run.Click(run.Find("Images/Fx/BTN04"));
			Assert.Equal("x + a = b", PlayLevel.Line());
			// A second tap on Back during the fade leaves only once.
			Rect back = run.Find("Images/Fx/BTNBackFull").Rect;
			Host.MouseDown(back.center.x, back.center.y);
			Host.RunFrames(1);
			Host.MouseUp(back.center.x, back.center.y);
			Host.RunFrames(6);
			run.Click(back.center.x, back.center.y);
			Assert.Equal("ScMenuLevel1", run.Scene);
			Assert.Single(Host.Events.FindAll(e => e.Contains("LevelQuit")));
		}
	}

	[Fact]
	public void TutorialBlocksPlayUntilTappedAndHintShowsTheMoveAgain() {
		using (GameRun run = PlayLevel.Open(0, 0)) {
			System.Func<string, bool> text = start => Host.DrawList.Exists(i => i.Name.StartsWith(start));
			Assert.True(text("Drag a card"));
			PlayLevel.Drag(run, Card(run, "a"), Card(run, "a_Verso"));
			Assert.Equal("x + a + -a = b", PlayLevel.Line());
			Assert.False(run.Shows("Images/Fx/BTN05"));
			run.Click(512, 600);
			Assert.False(text("Drag a card"));
			Assert.True(run.Shows("Images/Fx/Tap"));
			run.Wait(3);
			Assert.False(run.Shows("Images/Fx/Tap"));
			run.Click(run.Find("Images/Fx/BTN05"));
			Assert.True(run.Shows("Images/Fx/Tap"));
			run.Wait(3);
			PlayLevel.Drag(run, Card(run, "a"), Card(run, "a_Verso"));
			Assert.Equal("x + 0 = b", PlayLevel.Line());
			Assert.True(text("Tap the 0"));
			// Undo back to the start shows the first text again, until a tap.
			run.Click(512, 600);
			run.Click(run.Find("Images/Fx/BTNUndo"));
			Assert.Equal("x + a + -a = b", PlayLevel.Line());
			run.Wait(2);
			Assert.True(text("Drag a card"));
			run.Click(512, 600);
			Assert.False(text("Drag a card"));
			Assert.True(run.Shows("Images/Fx/Tap"));
		}
	}
}
