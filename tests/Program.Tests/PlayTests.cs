/*
 * Plays the game through GameRunner steps, checking the paddle, the ball, bricks, pickups, bullet
 * time, game over, level progress, the trial end and pause. Instead of playing a case out, each
 * test sets fields by reflection, drops pickups or moves the ball onto a brick to reach it within
 * a few frames. Tests that turn trial mode off restore it in finally, because
 * Guide.SimulateTrialMode is static and later tests expect trial mode.
 */
using System;
using System.Collections;
using System.Linq;
using DoCoNoid;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Program.Tests
{
    public class PlayTests
    {
        /// <summary>
        /// Joins the step lists, in the order given, into one array.
        /// </summary>
        static Func<Game1, bool>[] Steps(params Func<Game1, bool>[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        /// <summary>
        /// Returns the first ball in play; it throws when the list is empty, so it is only used
        /// after Launch.
        /// </summary>
        static object Ball(Game1 g)
        {
            return g.Get<IList>("ballList")[0];
        }

        static object Player(Game1 g)
        {
            return g.Get<object>("player");
        }

        static int Bricks(Game1 g)
        {
            return g.Get<IList>("blockList").Count;
        }

        /// <summary>A pickup of the given type, as givePower makes it, placed at x, y.</summary>
        static void Drop(Game1 g, string texture, int type, int x, int y)
        {
            // The pickup type is found by name in the game's assembly and built with Activator,
            // which throws MissingMethodException if no constructor fits these arguments.
            Type pwr = typeof(Game1).Assembly.GetType("DoCoNoid.Entities.PWR");
            g.Get<IList>("pwrList").Add(Activator.CreateInstance(pwr, g.Content.Load<Texture2D>("pngs/" + texture), new Rectangle(x, y, 32, 16), 640f, 568f, type, Color.White));
        }

        /// <summary>Leaves one brick and puts the ball on it; the next frame breaks it.</summary>
        static Func<Game1, bool>[] ClearLevel()
        {
            // RemoveAt(1), repeated, leaves only index 0. Clearing twoHits lets the single hit on
            // the next frame remove that brick instead of only marking it.
            return new Func<Game1, bool>[]
            {
                GameRunner.Launch(),
                g =>
                {
                    IList blocks = g.Get<IList>("blockList");
                    while (blocks.Count > 1) blocks.RemoveAt(1);
                    Vector2 brick = blocks[0].Get<Vector2>("position");
                    Ball(g).Set("position", brick + new Vector2(8, 6));
                    blocks[0].Set("twoHits", false);
                    return true;
                },
            };
        }

        // The paddle moves and stops at the wall, Y doubles its speed; A launches a ball that
        // bounces off the paddle and scores 10 for each brick it breaks.
        [Fact]
        public void PaddleAndBallPlayTheLevel()
        {
            float x = 0;
            // Once launched, the ball must rise above y 491 and then break a brick. The paddle is
            // then pushed fully left to 32 and must stay there for 5 frames. Pushed fully right,
            // it moves 7.2 in one frame, or 14.4 with Y held.
            GameRunner.Play(Steps(GameRunner.IntoPlay(), new Func<Game1, bool>[]
            {
                GameRunner.Launch(),
                g => Ball(g).Get<float>("ballYSpeed") < 0 && Ball(g).Get<Vector2>("position").Y < 491,
                g =>
                {
                    // The score stays 0 until a brick breaks; returning false polls again on the
                    // next frame.
                    if (g.Get<int>("score") == 0) return false;
                    // This expects level 1 to start with 110 bricks worth 10 each: with 107 left
                    // the score must be 30.
                    Assert.Equal(10 * (110 - Bricks(g)), g.Get<int>("score"));
                    Assert.True(Ball(g).Get<float>("ballYSpeed") > 0);
                    return true;
                },
                g => Pad.Axis(Pad.LeftX, -32768) && Player(g).Get<float>("playerX") == 32,
                GameRunner.Wait(5),
                g => Player(g).Get<float>("playerX") == 32 && Pad.Axis(Pad.LeftX, 32767),
                g => (x = Player(g).Get<float>("playerX")) > 32,
                g => { Assert.Equal(7.2f, Player(g).Get<float>("playerX") - x, 0.01f); return Pad.Press(Pad.Y); },
                g => (x = Player(g).Get<float>("playerX")) > 0,
                g => { Assert.Equal(14.4f, Player(g).Get<float>("playerX") - x, 0.01f); return Pad.Axis(Pad.LeftX, 0) && Pad.Release(Pad.Y); },
            }));
        }

        // Caught pickups apply, a missed Wider shrinks the paddle, shots spend shells and break
        // bricks, and the extra-ball pickup falls at a score threshold.
        [Fact]
        public void PickupsApplyAndShotsBreakBricks()
        {
            int bricks = 0;
            // A type 2 pickup dropped onto the paddle at y 490 gives 10 shells. X fires one,
            // leaving 9, and once no shot remains one brick is gone, for 10 points.
            GameRunner.Play(Steps(GameRunner.IntoPlay(), new Func<Game1, bool>[]
            {
                GameRunner.Launch(),
                g => { Drop(g, "BulletBrick2", 2, (int)Player(g).Get<float>("playerX"), 490); return true; },
                g => g.Get<int>("shells") == 10 && (bricks = Bricks(g)) > 0 && Pad.Press(Pad.X),
                g => g.Get<int>("shells") == 9 && Pad.Release(Pad.X),
                g => g.Get<IList>("shotList").Count == 0,
                g =>
                {
                    Assert.Equal(bricks - 1, Bricks(g));
                    Assert.Equal(10, g.Get<int>("score"));
                    // A type 5 pickup caught on the paddle widens it to 128. The next one falls at
                    // x 40, y 580, past the paddle, and missing it brings the width back to 64.
                    Drop(g, "WiderBrick", 5, (int)Player(g).Get<float>("playerX"), 490);
                    return true;
                },
                g => Player(g).Get<int>("playerWidth") == 128,
                g => { Drop(g, "WiderBrick", 5, 40, 580); return true; },
                g => Player(g).Get<int>("playerWidth") == 64,
                g =>
                {
                    // Types 1, 3 and 4 land 16 apart across the paddle so that all of them are
                    // caught; the next step waits until the pickup list is empty.
                    int x = (int)Player(g).Get<float>("playerX");
                    Drop(g, "ShieldlBrick", 1, x, 490);
                    Drop(g, "SteelBallBrick", 3, x + 16, 490);
                    Drop(g, "MultiballBrick", 4, x + 32, 490);
                    return true;
                },
                g => g.Get<IList>("pwrList").Count == 0,
                g =>
                {
                    Assert.Equal(8, g.Get<IList>("shieldList").Count);
                    Assert.True(g.steelBool);
                    Assert.Equal(2, g.Get<IList>("ballList").Count);
                    // The next step sets 4 balls left and a score of 5010, then waits for a type 6
                    // pickup to fall.
                    return true;
                },
                g => { g.Set("ballsLeft", 4); g.Set("score", 5010); return true; },
                g => g.Get<IList>("pwrList").Cast<object>().Any(p => p.Get<int>("pwrType") == 6),
            }));
        }

        /// <summary>Puts the ball on the brick; the next frame hits it.</summary>
        static bool Hit(Game1 g, object brick)
        {
            // An offset of 8 right and 4 down from the brick's corner puts the ball inside the
            // brick, so the next frame counts a hit.
            Ball(g).Set("position", brick.Get<Vector2>("position") + new Vector2(8, 4));
            return true;
        }

        // A full combo raises the multiplier; a two-hit brick is marked by its first hit
        // and removed by its second, each scoring 10 x the multiplier; sliding bricks move a pixel
        // a frame and wrap at the wall.
        [Fact]
        public void TwoHitBricksMultiplierAndSlidingBricks()
        {
            object brick = null, slider = null;
            int x = 0;
            GameRunner.Play(Steps(GameRunner.IntoPlay(), new Func<Game1, bool>[]
            {
                GameRunner.Launch(),
                g =>
                {
                    // Removing at index 1 until two bricks remain keeps the first and the last.
                    // The next step waits for the game to raise the multiplier from 2 to 3 and
                    // reset combo to 0.
                    IList blocks = g.Get<IList>("blockList");
                    while (blocks.Count > 2) blocks.RemoveAt(1);
                    brick = blocks[0];
                    brick.Set("twoHits", true);
                    g.Set("combo", 8);
                    g.Set("multiplyer", 2);
                    return true;
                },
                g => g.Get<int>("multiplyer") == 3 && g.Get<int>("combo") == 0 && Hit(g, brick),
                g =>
                {
                    // After the first hit both bricks remain, twoHits is cleared, and the score is
                    // 10 × 3 = 30.
                    Assert.Equal(2, Bricks(g));
                    Assert.False(brick.Get<bool>("twoHits"));
                    Assert.Equal(30, g.Get<int>("score"));
                    return Hit(g, brick);
                },
                g =>
                {
                    // The second hit removes the brick for another 30, making 60. Level 6 is then
                    // built to find a brick that slides right.
                    Assert.Equal(1, Bricks(g));
                    Assert.Equal(60, g.Get<int>("score"));
                    g.Set("activeLevel", 6);
                    g.getMap();
                    g.buildMap();
                    slider = g.Get<IList>("blockList").Cast<object>().First(b => b.Get<bool>("movingRight"));
                    x = slider.Get<Rectangle>("rectangle").X;
                    return true;
                },
                g =>
                {
                    Assert.Equal(x + 1, slider.Get<Rectangle>("rectangle").X);
                    // Rectangle and position are both set to x 608 so that they agree; the next
                    // step waits for the brick to wrap to x 32.
                    slider.Set("rectangle", new Rectangle(608, 0, 32, 16));
                    slider.Set("position", new Vector2(608, 0));
                    return true;
                },
                g => slider.Get<Rectangle>("rectangle").X == 32,
            }));
        }

        // B with one ball and a full meter slows play, blackens the ball and hides the sky;
        // releasing B ends it.
        [Fact]
        public void HoldingBGivesBulletTime()
        {
            GameRunner.Play(Steps(GameRunner.IntoPlay(), new Func<Game1, bool>[]
            {
                g => g.Get<float>("bulletdelay") == 2f,
                GameRunner.Launch(),
                g =>
                {
                    // The ball is parked mid-field at 100, 300 before B is held, with one ball in
                    // play.
                    Ball(g).Set("position", new Vector2(100, 300));
                    return Pad.Press(Pad.B);
                },
                g => g.Get<float>("BulletTime") < 4f && (GameRunner.Capture = true),
                g =>
                {
                    // During bullet time the ball must be black and the pixel at 60, 400 white.
                    // Releasing B must bring BulletTime back to 4 and clear bulletBool.
                    Assert.Equal(Color.Black, Ball(g).Get<Color>("clr"));
                    Assert.Equal(Color.White, GameRunner.Pixel(60, 400));
                    return Pad.Release(Pad.B);
                },
                g => g.Get<float>("BulletTime") == 4f && !g.Get<bool>("bulletBool"),
            }));
        }

        // A fallen last ball costs a ball; at 0 the game is over, and A gives a reset title.
        [Fact]
        public void LosingTheLastBallsEndsTheGame()
        {
            // Dropping the launched ball to y 560 costs one ball, taking ballsLeft from 5 to 4,
            // and empties the list; GameOver(340) then ends the game with that score.
            GameRunner.Play(Steps(GameRunner.IntoPlay(), new Func<Game1, bool>[]
            {
                GameRunner.Launch(),
                g => { Ball(g).Set("position", new Vector2(100, 560)); return true; },
                g => g.Get<int>("ballsLeft") == 4 && g.Get<IList>("ballList").Count == 0,
            }, GameRunner.GameOver(340), new Func<Game1, bool>[]
            {
                g => g.Get<string>("scoreString") == "340" && Pad.Press(Pad.A) && g.gamestate == "title",
                g =>
                {
                    // A on the game-over screen must give back 5 balls, level 1 and a score of 0.
                    Assert.Equal(5, g.Get<int>("ballsLeft"));
                    Assert.Equal(1, g.Get<int>("activeLevel"));
                    Assert.Equal(0, g.Get<int>("score"));
                    return true;
                },
            }));
        }

        // Clearing level 1 enters level 2; in trial, clearing level 3 ends at the trial-end
        // screen, where A enters level 1.
        [Fact]
        public void ClearingLevelsMovesOnUntilTheTrialEnds()
        {
            // Level 2 is entered as Faster and level 3 by its number. After the third clear, the
            // joke state must hold 3 cleared levels, and A then enters level 1.
            GameRunner.Play(Steps(GameRunner.IntoPlay(), ClearLevel(), new Func<Game1, bool>[]
            {
                g => g.gamestate == "entering" && g.Get<string>("levelNameString") == "Faster",
                g => Pad.Press(Pad.A) && g.gamestate == "gameplay" && Pad.Release(Pad.A),
            }, ClearLevel(), new Func<Game1, bool>[]
            {
                g => g.gamestate == "entering" && g.Get<string>("levelString") == "3",
                g => Pad.Press(Pad.A) && g.gamestate == "gameplay" && Pad.Release(Pad.A),
            }, ClearLevel(), new Func<Game1, bool>[]
            {
                g => g.gamestate == "joke" && g.Get<int>("clearedLevels") == 3,
                GameRunner.Wait(5),
                g => Pad.Press(Pad.A) && g.gamestate == "entering" && g.Get<string>("levelString") == "1",
            }));
        }

        // In the full game level 30 wraps to 1, and difficulty rises past 10 cleared levels.
        [Fact]
        public void LevelThirtyWrapsToOneAndDifficultyRises()
        {
            try
            {
                Guide.SimulateTrialMode = false;
                // From level 30 with 10 levels cleared the difficulty is 1.1; clearing that level
                // must enter Entrance with a difficulty of 1.3, and both floats are compared
                // exactly.
                GameRunner.Play(Steps(GameRunner.IntoPlay(), new Func<Game1, bool>[]
                {
                    g => { g.Set("activeLevel", 30); g.Set("clearedLevels", 10); return g.svarighetsGrad == 1.1f; },
                }, ClearLevel(), new Func<Game1, bool>[]
                {
                    g => g.gamestate == "entering" && g.Get<string>("levelNameString") == "Entrance",
                    g => g.svarighetsGrad == 1.3f,
                }));
            }
            finally { Guide.SimulateTrialMode = true; }
        }

        // Start pauses; Resume continues; Exit returns to a reset title, multiplier included.
        [Fact]
        public void PauseResumesOrExitsToTheTitle()
        {
            // Start pauses, and after 25 frames A resumes. With the multiplier set to 3 the game
            // is paused again, Down highlights the second item, and A leads to the title.
            GameRunner.Play(Steps(GameRunner.IntoPlay(), new Func<Game1, bool>[]
            {
                GameRunner.Launch(),
                g => Pad.Press(Pad.Start) && g.gamestate == "paus",
                g => Pad.Release(Pad.Start),
                GameRunner.Wait(25),
                g => Pad.Press(Pad.A) && g.gamestate == "gameplay",
                g => { g.Set("multiplyer", 3); return Pad.Release(Pad.A) && Pad.Press(Pad.Start) && g.gamestate == "paus"; },
                g => Pad.Release(Pad.Start) && Pad.Press(Pad.Down) && g.Get<int>("titleButtons") == 2,
                g => Pad.Release(Pad.Down) && Pad.Press(Pad.A) && g.gamestate == "title",
                g =>
                {
                    // Exiting from pause must reset the balls to 5 and the multiplier to 0, clear
                    // all bricks, and highlight the first item again.
                    Assert.Equal(5, g.Get<int>("ballsLeft"));
                    Assert.Equal(0, g.Get<int>("multiplyer"));
                    Assert.Equal(0, Bricks(g));
                    Assert.Equal(1, g.Get<int>("titleButtons"));
                    return true;
                },
            }));
        }
    }
}
