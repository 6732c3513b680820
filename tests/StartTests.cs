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
}
