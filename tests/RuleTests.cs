using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the moves rest on, played on the shipped levels (PlayLevel.Open), then the
/// equation history and the win check on lines decoded from level text.
/// </summary>
public class RuleTests {
	static Vector2 Card(GameRun _Run, string _Value, int _Which = 0) {
		return PlayLevel.Card(_Run, _Value, _Which);
	}

	static void Drag(GameRun _Run, Vector2 _From, Vector2 _To) {
		PlayLevel.Drag(_Run, _From, _To);
	}

	[Fact]
	public void NumbersAreMergedOppositesMadeZeroAndEachCountsAMove() {
		// x + 1 = 2·3, with the deck card -1 added to both sides
		using (GameRun run = PlayLevel.Open(1, 1)) {
			Drag(run, Card(run, "1_Verso", -1), new Vector2(300, 480));
			Assert.Equal("x + 1 + -1 = [2 * 3] + -1", PlayLevel.Line());
			Assert.Equal("0/4", PlayLevel.Moves(run));
			Drag(run, Card(run, "1"), Card(run, "1_Verso"));
			Assert.Equal("x + 0 = [2 * 3] + -1", PlayLevel.Line());
			Drag(run, Card(run, "2"), Card(run, "3"));
			Assert.Equal("x + 0 = 6 + -1", PlayLevel.Line());
			Drag(run, Card(run, "1_Verso"), Card(run, "6"));
			Assert.Equal("x + 0 = 5", PlayLevel.Line());
			Assert.Equal("3/4", PlayLevel.Moves(run));
		}
	}

	[Fact]
	public void ATermTurnedIntoAProductIsNoLongerATargetOfALaterDrag() {
		// x + 1 = 2·3, the deck card -1; dragging the 1 makes the -1 added a target of that drag
		using (GameRun run = PlayLevel.Open(1, 1)) {
			MainScript.m_Instance.m_LevelInst.m_RuleMgr.SetRuleAttribute("TurnOnlyCard", true, true);
			Drag(run, Card(run, "1_Verso", -1), new Vector2(300, 480));
			Drag(run, Card(run, "1"), new Vector2(150, 450));
			PlayLevel.Click(run, Card(run, "1_Verso", 0));
			Drag(run, Card(run, "1_Verso", -1), new Vector2(150, 330));
			Assert.Equal("x + 1 + [-1 * 1] + -1 = [2 * 3] + -1 + -1", PlayLevel.Line());
			// A -1 dropped on the product's 1 is only moved in its board.
			Host.Events.Clear();
			Drag(run, Card(run, "1_Verso", 1), Card(run, "1", 1));
			Assert.Contains("sound Sons/SndEff_M_MoveInBoard vol 0.51", Host.Events);
		}
	}

	[Fact]
	public void GuidedDeckCardIsAcceptedOnlyOnTheOtherSide() {
		// x + 4 = 7, the deck card -4 in guided form
		using (GameRun run = PlayLevel.Open(1, 2)) {
			Drag(run, Card(run, "4_Verso", -1), Card(run, "4"));
			Assert.Equal("x + 0 = 7", PlayLevel.Line());
			Assert.Equal("1/4", PlayLevel.Moves(run));
			// A tap and a drop on the wrong side are refused, one move each.
			PlayLevel.Click(run, Card(run, "0"));
			Drag(run, Card(run, "4_Verso", -1), new Vector2(300, 480));
			Assert.Equal("x + 0 = 7", PlayLevel.Line());
			Assert.Equal("3/4", PlayLevel.Moves(run));
			Drag(run, Card(run, "4_Verso", -1), run.Find("Images/Fx/gauffre").Rect.center);
			Assert.Equal("x + 0 = 7 + -4", PlayLevel.Line());
			Assert.Equal("4/4", PlayLevel.Moves(run));
			Assert.False(run.Shows("Images/Fx/gauffre"));
			// The guided move, refusals included, is one undo step.
			run.Click(run.Find("Images/Fx/BTNUndo"));
			Assert.Equal("x + 4 = 7", PlayLevel.Line());
			Assert.Equal("0/4", PlayLevel.Moves(run));
		}
	}

	[Fact]
	public void DeckCardMultipliesEveryTermOnceInAutomaticAndGuidedForm() {
		// x / a = b, the deck card a
		using (GameRun run = PlayLevel.Open(2, 2)) {
			RlRuleMgr rules = MainScript.m_Instance.m_LevelInst.m_RuleMgr;
			rules.SetRuleAttribute("DeckToMult", true, true);
			Drag(run, Card(run, "a", -1), Card(run, "x") + new Vector2(64, 0));
			run.Wait(1);
			Assert.Equal("[x * a / a] = [b * a]", PlayLevel.Line());
			Assert.Equal("0/3", PlayLevel.Moves(run));
			run.Click(run.Find("Images/Fx/BTNUndo"));
			rules.SetRuleAttribute("DeckToMult", true, false);
			Drag(run, Card(run, "a", -1), Card(run, "x") + new Vector2(64, 0));
			Assert.Equal("[x * a / a] = [b * Gauffre]", PlayLevel.Line());
			// Undo drops the half-done move first.
			run.Click(run.Find("Images/Fx/BTNUndo"));
			Assert.Equal("[x / a] = b", PlayLevel.Line());
			Drag(run, Card(run, "a", -1), Card(run, "x") + new Vector2(64, 0));
			Drag(run, Card(run, "a", -1), Card(run, "Gauffre"));
			Assert.Equal("[x * a / a] = [b * a]", PlayLevel.Line());
			Assert.Equal("1/3", PlayLevel.Moves(run));
		}
	}

	[Fact]
	public void DeckCardDividesBothSidesInTheShippedAutomaticLevel() {
		// a·x = b, the deck card a
		using (GameRun run = PlayLevel.Open(2, 1)) {
			Drag(run, Card(run, "a", -1), Card(run, "a") + new Vector2(0, 84));
			run.Wait(1);
			Assert.Equal("[a * x / a] = [b / a]", PlayLevel.Line());
			Assert.False(run.Shows("Images/Cartes/Pokemon/Gauffre"));
		}
	}

	[Fact]
	public void InputIsBlockedUntilTheMirroredMoveEnds() {
		// x + 2 = 5: the deck card -2 snapped onto 2 is mirrored by an animated hand
		using (GameRun run = PlayLevel.Open(1, 0)) {
			Vector2 from = Card(run, "2_Verso", -1), to = Card(run, "2");
			Host.MouseDown(from.x, from.y);
			Host.RunFrames(1);
			for (int i = 1; i <= 30; i++) {
				Host.MouseMove(from.x + (to.x - from.x) * i / 30, from.y + (to.y - from.y) * i / 30);
				Host.RunFrames(1);
			}
			Host.MouseUp(to.x, to.y);
			Host.RunFrames(5);
			Host.MouseDown(to.x, to.y);
			Host.RunFrames(1);
			Host.MouseUp(to.x, to.y);
			run.Wait(2);
			Assert.Equal("x + 0 = 5 + -2", PlayLevel.Line());
			PlayLevel.Click(run, Card(run, "0"));
			Assert.Equal("x = 5 + -2", PlayLevel.Line());
		}
	}

	static MthCardLine Decode(string _Left, string _Right) {
		MthCardLine line = new MthCardLine();
		line.m_LeftSide = MthCardDecoder.DecodeAdd(_Left);
		line.m_RightSide = MthCardDecoder.DecodeAdd(_Right);
		return line;
	}

	[Fact]
	public void WinNeedsTheOneXCardAloneAndPositiveOnASide() {
		using (GameRun run = PlayLevel.Open(0, 1)) {
			MthLevelInst level = MainScript.m_Instance.m_LevelInst;
			string[][] lines = {
				new[] { "Key", "C2" }, new[] { "C2", "Key" }, new[] { "Key,N0", "C2" },
				new[] { "-Key", "C2" }, new[] { "mult(C1,Key)", "C2" }, new[] { "Key", "Key" } };
			bool[] won = { true, true, false, false, false, false };
			int[] count = { 1, 1, 1, 1, 1, 2 };
			for (int i = 0; i < lines.Length; i++) {
				level.m_EqtLineList.Start(Decode(lines[i][0], lines[i][1]));
				Assert.Equal(won[i], level.IsWon());
				Assert.Equal(count[i], level.FindAllX().Count);
			}
			level.m_EqtLineList.Start(Decode("C2", "Key"));
			Assert.Same(level.GetEqtLine().m_RightSide.Get(0), level.FindX());
		}
	}

	[Fact]
	public void OnlyADenominatorOnItsEqualNumeratorMakesOneAndALoneOneAboveTheBarStays() {
		// x·a / a = b; the first a drawn is the denominator
		using (GameRun run = PlayLevel.Open(2, 0)) {
			Drag(run, Card(run, "a", 1), Card(run, "a", 0));
			Assert.Equal("[x * a / a] = b", PlayLevel.Line());
			Assert.Equal("0/2", PlayLevel.Moves(run));
			Drag(run, Card(run, "a", 0), Card(run, "a", 1));
			Assert.Equal("[x * 1] = b", PlayLevel.Line());
			// No shipped level leaves a 1 alone above the bar, so that line is set: its tap is
			// refused with a warning, and counted.
			MthLevelInst level = MainScript.m_Instance.m_LevelInst;
			MthCardLine line = Decode("div(N1,C1)", "mult(C2,Key)");
			line.m_LeftSide.Get(0).m_WhereLocal = level.GetEqtLine().m_LeftSide.Get(0).m_WhereLocal;
			line.m_RightSide.Get(0).m_WhereLocal = level.GetEqtLine().m_RightSide.Get(0).m_WhereLocal;
			level.m_EqtLineList.Start(line);
			PlayLevel.Click(run, Card(run, "1"));
			Assert.Equal("[1 / a] = [b * x]", PlayLevel.Line());
			Assert.Equal("1/2", PlayLevel.Moves(run));
			Assert.False(run.Shows("Images/Fx/BTNUndo"));
			Assert.Contains(Host.Events, e => e.Contains("Sons/SndEff_A_WrongSolution_tuer1"));
		}
	}

	[Fact]
	public void TapOnADeckCardTurnsItForNoMove() {
		// x + -a = b, the deck card -a
		using (GameRun run = PlayLevel.Open(0, 2)) {
			// The deck card turns over and back as the level opens.
			run.Wait(2);
			PlayLevel.Click(run, Card(run, "a_Verso", -1));
			Assert.Equal("0/2", PlayLevel.Moves(run));
			Drag(run, Card(run, "a", -1), Card(run, "a_Verso"));
			Assert.Equal("x + 0 = b + a", PlayLevel.Line());
		}
	}

	[Fact]
	public void TapInAProductTurnsThatCardAndAnotherSoTheProductStays() {
		// -x = a, the deck card -1 in guided form
		using (GameRun run = PlayLevel.Open(3, 0)) {
			Drag(run, Card(run, "1_Verso", -1), Card(run, "x_Verso") + new Vector2(64, 0));
			Drag(run, Card(run, "1_Verso", -1), Card(run, "a") + new Vector2(64, 0));
			Assert.Equal("[-x * -1] = [a * -1]", PlayLevel.Line());
			// The partner is another turned card, else for a -1 any other card.
			PlayLevel.Click(run, Card(run, "x_Verso"));
			Assert.Equal("[x * 1] = [a * -1]", PlayLevel.Line());
			PlayLevel.Click(run, Card(run, "1_Verso"));
			Assert.Equal("[x * 1] = [-a * 1]", PlayLevel.Line());
			Assert.Equal("3/3", PlayLevel.Moves(run));
		}
	}

	[Fact]
	public void TapOnALoneCardWrapsItTurnedWithMinusOneOnce() {
		// -x = a
		using (GameRun run = PlayLevel.Open(3, 1)) {
			PlayLevel.Click(run, Card(run, "x_Verso"));
			Assert.Equal("[-1 * x] = a", PlayLevel.Line());
			PlayLevel.Click(run, Card(run, "x"));
			Assert.Equal("[-1 * x] = a", PlayLevel.Line());
			Assert.Equal("1/4", PlayLevel.Moves(run));
		}
	}

	[Fact]
	public void EqualTermDroppedOnAnotherAddsTheirCounts() {
		// x + x = 2·a
		using (GameRun run = PlayLevel.Open(4, 0)) {
			Drag(run, Card(run, "x", 1), Card(run, "x", 0));
			Assert.Equal("[2 * x] = [2 * a]", PlayLevel.Line());
			Assert.Equal("1/6", PlayLevel.Moves(run));
		}
	}

	[Fact]
	public void CardDroppedElsewhereOnItsBoardMovesThereForNoMove() {
		// x + a = b
		using (GameRun run = PlayLevel.Open(0, 1)) {
			Vector2 spot = new Vector2(200, 450);
			Drag(run, Card(run, "x"), spot);
			Assert.True(run.Find("Images/Cartes/Pokemon/x").Rect.Contains(spot));
			Assert.Equal("x + a = b", PlayLevel.Line());
			Assert.Equal("0/2", PlayLevel.Moves(run));
			// Dropped on the other board, it stays on its own.
			Drag(run, Card(run, "x"), new Vector2(700, 450));
			Assert.True(run.Find("Images/Cartes/Pokemon/x").Rect.Contains(spot));
			// Dropped below another card on its vertical line and clear of it, it stays; dropped
			// across the board's right or bottom edge (484, 592), it comes back in as far as the
			// gap the cards keep (30 here).
			Drag(run, Card(run, "x"), new Vector2(110, 130));
			Drag(run, Card(run, "a"), new Vector2(110, 400));
			Assert.Equal(new Vector2(110, 400), Card(run, "a"));
			Drag(run, Card(run, "x"), new Vector2(470, 300));
			Rect r = run.Find("Images/Cartes/Pokemon/x").Rect;
			Assert.True(r.x + r.width * 72 / 128 <= 454, r.ToString());
			Drag(run, Card(run, "x"), new Vector2(200, 585));
			r = run.Find("Images/Cartes/Pokemon/x").Rect;
			Assert.True(r.y + r.height * 72 / 128 <= 562, r.ToString());
		}
	}
}
