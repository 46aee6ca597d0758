using System;
using System.Linq;
using Xunit;

namespace Program.Tests
{
    public class IntroTests
    {
        // J1: the game starts on the intro; Start after the intro delay opens the title.
        [Fact]
        public void StartOnTheIntroOpensTheTitle()
        {
            int introFrames = 0;
            GameRunner.Play(GameRunner.ToTitle().Prepend(g =>
            {
                Assert.Equal("intro", g.gamestate);
                Assert.Equal(800, g.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(600, g.GraphicsDevice.PresentationParameters.BackBufferHeight);
                return ++introFrames > 30;
            }).ToArray());
        }
    }
}
