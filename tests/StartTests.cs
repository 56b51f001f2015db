/*
 * Checks that a new game shows MainMenu after one frame.
 */
using RiverGame.Screens;
using Xunit;

namespace RiverGame.Tests
{
    public class StartTests
    {
        [Fact]
        public void Game1ShowsTheMainMenuAfterItsFirstFrame()
        {
            // NewGame runs the first frame, which loads global content before the menu appears.
            Harness.NewGame();

            MainMenu menu = Assert.IsType<MainMenu>(ScreenManager.CurrentScreen);
            Assert.True(GlobalContent.IsInitialized);
            Assert.True(menu.StartGameButtonVisible);
            Assert.True(menu.ExitGameVisible);
            Assert.False(menu.OkCancelInstanceVisible);
            Assert.False(menu.OptionsInstanceVisible);
        }
    }
}
