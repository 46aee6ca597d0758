using System;
using System.Linq;
using DoCoNoid;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Program.Tests
{
    public class GuideTests
    {
        // Back on the title asks "Exit to Xbox Home?"; Yes (Y) exits once the sync has stopped.
        [Fact]
        public void BackThenYesExitsTheGame()
        {
            GameRunner.Play(GameRunner.ToTitle().Concat(new[]
            {
                GameRunner.OpenExitBox(),
                g => Pad.Release(Pad.Back) && Pad.Press(Pad.Y) && g.gamestate == "exiting",
                g => false, // only the game's own Exit ends the run
            }).ToArray());
        }

        // B cancels the box and the title stays.
        [Fact]
        public void BackThenCancelStaysOnTheTitle()
        {
            GameRunner.Play(GameRunner.ToTitle().Concat(new[]
            {
                GameRunner.OpenExitBox(),
                g => Pad.Release(Pad.Back) && Pad.Press(Pad.B) && !Guide.IsVisible,
                GameRunner.Wait(10),
                g => g.gamestate == "title",
            }).ToArray());
        }

        // The window title follows sign-in and sign-out; sign-out returns to the title.
        [Fact]
        public void SignOutReturnsToTheTitleAndAsksForASignIn()
        {
            GameRunner.Play(GameRunner.ToTitle().Concat(new Func<Game1, bool>[]
            {
                g => g.Window.Title == "Gamer Signed In - " + Environment.UserName,
                g => Pad.Press(Pad.Start) && g.gamestate == "entering",
                g =>
                {
                    SignedInGamer.SignOut();
                    Assert.Equal("No Gamers Signed In", g.Window.Title);
                    Assert.Equal("title", g.gamestate);
                    Assert.Null(g.Get<SignedInGamer>("mPlayer"));
                    return true;
                },
                g => g.Window.Title == "Gamer Signed In - " + Environment.UserName,
            }).ToArray());
        }

        // In trial the level stays at 1 and the Buy icon shows; the full game selects levels.
        [Fact]
        public void LevelSelectIsForTheFullGameOnly()
        {
            try
            {
                GameRunner.Play(GameRunner.ToTitle().Concat(new Func<Game1, bool>[]
                {
                    g => Pad.Press(Pad.Right),
                    GameRunner.Wait(30),
                    g => GameRunner.Capture = true,
                    g =>
                    {
                        Assert.Equal(1, g.Get<int>("selectedLevel"));
                        Assert.Equal(new Color(255, 190, 0), GameRunner.Pixel(260, 440));
                        Pad.Release(Pad.Right);
                        Guide.SimulateTrialMode = false;
                        return true;
                    },
                    g => Pad.Press(Pad.Right) && g.Get<int>("selectedLevel") == 2,
                    g => Pad.Release(Pad.Right) && Pad.Press(Pad.Start) && g.gamestate == "entering",
                    g => g.Get<string>("levelNameString") == "Faster",
                }).ToArray());
            }
            finally { Guide.SimulateTrialMode = true; }
        }

        // Once paid, the trial-end screen drops straight into play.
        [Fact]
        public void PayingOnTheTrialEndScreenDropsIntoPlay()
        {
            try
            {
                GameRunner.Play(GameRunner.ToTitle().Concat(new Func<Game1, bool>[]
                {
                    g =>
                    {
                        // As after clearing level 3 in trial: level 4 is built behind the screen.
                        g.Set("activeLevel", 4);
                        g.getMap();
                        g.buildMap();
                        g.gamestate = "joke";
                        return true;
                    },
                    GameRunner.Wait(10),
                    g => g.gamestate == "joke" && Pad.Press(Pad.X),
                    GameRunner.Wait(10),
                    g => g.gamestate == "joke" && Guide.IsTrialMode && !(Guide.SimulateTrialMode = false),
                    g => g.gamestate == "gameplay" && g.Get<string>("levelString") == "4",
                }).ToArray());
            }
            finally { Guide.SimulateTrialMode = true; }
        }
    }
}
