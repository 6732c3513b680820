using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The input rules the level rests on: the gesture recogniser fed once a frame, and the card
/// grammar of the level files.
/// </summary>
public class InputTests {
	[Fact]
	public void APressThatMovesIsADragAndAPressReleasedInPlaceIsAClic() {
		using (GameRun run = new GameRun("ScGameExpired")) {
			MouseUtil mouse = new MouseUtil();
			mouse.AdaptToScreen();
			List<MouseUtil.Evt> events = new List<MouseUtil.Evt>();
			System.Action frame = () => {
				Host.RunFrames(1);
				mouse.Update();
				if (mouse.m_DoEmit) {
					events.Add(mouse.m_CurrentEvt);
				}
			};

			Host.MouseDown(100, 200);
			frame();
			for (int x = 120; x <= 180; x += 20) {
				Host.MouseMove(x, 200);
				frame();
			}
			Host.MouseUp(180, 200);
			frame();
			Assert.Equal(new[] { MouseUtil.Type.DragStart, MouseUtil.Type.DragMove, MouseUtil.Type.DragMove,
				MouseUtil.Type.DragMove, MouseUtil.Type.DragEnd }, events.Select(e => e.m_Type));
			Assert.Equal(new Vector2(100, 200), events[0].m_StartPos);
			Assert.Equal(new Vector2(180, 200), events.Last().m_Pos);

			events.Clear();
			run.Wait(1);
			Host.MouseDown(300, 300);
			frame();
			Host.MouseMove(303, 302);
			frame();
			Host.MouseUp(303, 302);
			frame();
			Assert.Equal(MouseUtil.Type.Clic, Assert.Single(events).m_Type);
		}
	}

	[Fact]
	public void TheCardGrammarNestsSumsProductsAndQuotientsWithTheirSigns() {
		using (GameRun run = new GameRun()) {
			bool positive = false;
			MthCardBase card = MthCardDecoder.Decode(ref positive, " add( Key, -mult(N2, C1), div(mult(Key,C1), -C2) ) ");
			Assert.True(positive);
			Assert.Equal("add(x, -mult(2, a), mult(x, a, /-b))", Describe(card));

			Assert.Equal("-a", Describe(MthCardDecoder.Decode(ref positive, "-C1")));
			MthCardDecoder.Decode(ref positive, "-mult(N3,Key)");
			Assert.False(positive);
		}
	}

	/// <summary>
	/// The decoded tree in the level files' notation: a minus before a negative term or card, a
	/// slash before a denominator.
	/// </summary>
	static string Describe(MthCardBase _Card) {
		MthCardEltStr elt = _Card as MthCardEltStr;
		if (elt != null) {
			return (elt.m_IsRecto ? "" : "-") + elt.m_StrValue.TrimStart('-');
		}
		MthCardGroupBase group = (MthCardGroupBase)_Card;
		bool sum = group is MthCardGroupAdd;
		IEnumerable<string> parts = group.m_LEqtGroupElt.Select(e => (e.m_Positiv ? "" : sum ? "-" : "/") + Describe(e.m_Value));
		return (sum ? "add(" : "mult(") + string.Join(", ", parts) + ")";
	}
}
