using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the moves rest on, played on the shipped levels (PlayLevel.OpenLevel), then the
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
	public void UndoGivesBackTheEarlierLineAndMoveCount() {
		MthCardBk.Start();
		MthCardCardBank.Start();
		IDictionary levels = (IDictionary)MiniJSON.Json.Deserialize(((TextAsset)Resources.Load("LevelAppStore/Chapter1")).text);
		IDictionary level = (IDictionary)((IList)levels["levels"])[1];
		MthLevelPto pto = MthLevelPto.BuildFromJson((IDictionary)level["config"], "Chapter1", "01");
		MthCardLineList history = new MthCardLineList(new Vector2());
		history.Start((MthCardLine)pto.m_EqtLine.Clone());
		// A refused action counts but makes no step.
		history.AddOneMove();
		history.PutEqtLineInMemory();
		Assert.False(history.CanUndo());
		history.GetEqtLine().m_LeftSide.m_LEqtGroupElt.RemoveAt(1);
		history.AddOneMove();
		history.PutEqtLineInMemory();
		// A guided move half done is dropped first.
		history.GetEqtLine().m_RightSide.m_LEqtGroupElt.Clear();
		history.AddOneMove();
		history.CurrentHasChanged();
		history.UndoEqtLine();
		Assert.Equal(1, history.GetEqtLine().m_LeftSide.Count());
		Assert.Equal(1, history.GetEqtLine().m_RightSide.Count());
		Assert.Equal(2, history.GetNbMove());
		history.UndoEqtLine();
		Assert.True(history.GetEqtLine().m_LeftSide.IsIdentic(pto.m_EqtLine.m_LeftSide));
		Assert.Equal(1, history.GetNbMove());
		Assert.False(history.CanUndo());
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
}
