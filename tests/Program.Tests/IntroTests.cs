using System;
using System.Linq;
using DoCoNoid;
using Microsoft.Xna.Framework;
using Xunit;

namespace Program.Tests
{
    public class IntroTests
    {
        // J1: the game starts on the intro in a whole 800x600 window; Start after the intro delay
        // opens the title.
        [Fact]
        public void StartOnTheIntroOpensTheTitle()
        {
            GameRunner.Play(new Func<Game1, bool>[]
            {
                GameRunner.Wait(30),
                g => GameRunner.Capture = true,
                g =>
                {
                    Assert.Equal("intro", g.gamestate);
                    Color intro = new Color(20, 30, 60);
                    Assert.Equal(intro, GameRunner.Pixel(0, 0));
                    Assert.Equal(intro, GameRunner.Pixel(799, 599));
                    return true;
                },
            }.Concat(GameRunner.ToTitle()).ToArray());
        }
    }
}
