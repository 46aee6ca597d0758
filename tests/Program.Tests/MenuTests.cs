using System;
using System.Linq;
using Microsoft.Xna.Framework;
using DoCoNoid;
using Xunit;

namespace Program.Tests
{
    public class MenuTests
    {
        static Func<Game1, bool> Move(int button, int expected)
        {
            bool pressed = false;
            return g =>
            {
                if (!pressed) { pressed = Pad.Press(button); return false; }
                if (g.Get<int>("titleButtons") != expected) return false;
                return Pad.Release(button);
            };
        }

        // Down moves the highlight Start -> How to -> Exit -> Start, Up goes back; menu cues play.
        [Fact]
        public void DownAndUpWrapOverTheThreeItems()
        {
            GameRunner.Play(GameRunner.ToTitle().Concat(new[]
            {
                g => { Assert.Equal(1, g.Get<int>("titleButtons")); return true; },
                Move(Pad.Down, 2), Move(Pad.Down, 3), Move(Pad.Down, 1),
                Move(Pad.Up, 3), Move(Pad.Up, 2),
                g =>
                {
                    GameRunner.Capture = true;
                    return true;
                },
                g =>
                {
                    // The highlighted How to button is drawn white, Start grey.
                    Assert.Equal(new Color(70, 70, 140), GameRunner.Pixel(400, 310));
                    Assert.NotEqual(new Color(70, 70, 140), GameRunner.Pixel(400, 260));
                    return true;
                },
            }).ToArray());
        }

        // How to + A opens the info screen; A there returns to the title.
        [Fact]
        public void HowToShowsTheInfoScreenAndAReturns()
        {
            GameRunner.Play(GameRunner.ToTitle().Concat(new[]
            {
                Move(Pad.Down, 2),
                g => Pad.Press(Pad.A) && g.gamestate == "info",
                g => Pad.Release(Pad.A),
                GameRunner.Wait(30),
                g => Pad.Press(Pad.A) && g.gamestate == "title",
            }).ToArray());
        }
    }
}
