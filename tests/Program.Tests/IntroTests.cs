using System;
using System.Collections.Generic;
using System.Linq;
using DoCoNoid;
using Microsoft.Xna.Framework;
using Xunit;

namespace Program.Tests
{
    public class IntroTests
    {
        static int Resources(Game1 g)
        {
            return g.GraphicsDevice.Get<List<WeakReference>>("_resources").Count;
        }

        // The game starts on the intro in a whole 800x600 window, and drawing it does not
        // pile up graphics resources; Start after the intro delay opens the title.
        [Fact]
        public void StartOnTheIntroOpensTheTitle()
        {
            int resources = 0;
            GameRunner.Play(new Func<Game1, bool>[]
            {
                GameRunner.Wait(10),
                g => (resources = Resources(g)) > 0,
                GameRunner.Wait(20),
                g => { Assert.InRange(Resources(g), 0, resources + 5); return GameRunner.Capture = true; },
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
