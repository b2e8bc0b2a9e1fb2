using Xunit;

public class SmokeTests {
	[Fact]
	public void runStarts() {
		using(GameRun run = new GameRun()) {
			string output = run.startRun("wait 2");
			Assert.False(LevelController.instance.paused);
		}
	}
}
