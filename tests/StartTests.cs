using Xunit;

public class StartTests {
	[Fact]
	public void TitlePageShowsItsButtonsAndPlayLeadsToTheProfiles() {
		using (GameRun run = new GameRun()) {
			Assert.Equal("Intro", run.Scene);
			run.Click(run.Find("Images/Scene/ButPlay"));
			Assert.Equal("ScProfile2", run.Scene);
		}
	}

	[Fact]
	public void ALoadAskedForInTheTitlePagesAwakeHappensAfterItsFade() {
		// The switch sends the title page on to the first level from its Awake, as the stop date does.
		PrefMgr.m_ShowIntro = false;
		try {
			using (GameRun run = new GameRun()) {
				Assert.Equal("MathPlay", run.Scene);
			}
		}
		finally {
			PrefMgr.m_ShowIntro = true;
		}
	}
}
