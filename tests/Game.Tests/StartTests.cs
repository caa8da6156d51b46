using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void PlayerEntersProcedureLaunch()
        {
            string output = new PlayerRun().Run("wait 0.1\nshow\nquit\n", ("GAME_RESOURCE_MODE", "Unspecified"));
            Assert.Contains("procedure: Game.ProcedureLaunch", output);
        }
    }
}
