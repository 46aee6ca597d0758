/*
 * Checks level building and the sound bank inside a running game: level 1 entered from the title,
 * every map turned into bricks inside the play field, every tip measured with the game's font, and
 * every cue played. Steps read Game1's fields by reflection through GameRunner.
 */
using System;
using System.Collections;
using System.Linq;
using DoCoNoid;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Program.Tests
{
    public class LevelTests
    {
        static int Bricks(int[,] map)
        {
            // Counts the non-zero cells of a map, which are expected to become bricks; the map
            // {{0,1},{2,0}} gives 2.
            return map.Cast<int>().Count(cell => cell != 0);
        }

        // Start on the title enters level 1 "Entrance"; A starts play with e01's bricks.
        [Fact]
        public void StartThenAPlaysLevelOneBuiltFromItsMap()
        {
            GameRunner.Play(GameRunner.ToTitle().Concat(new Func<Game1, bool>[]
            {
                g => Pad.Press(Pad.Start) && g.gamestate == "entering",
                g =>
                {
                    Pad.Release(Pad.Start);
                    Assert.Equal("1", g.Get<string>("levelString"));
                    Assert.Equal("Entrance", g.Get<string>("levelNameString"));
                    return true;
                },
                g => Pad.Press(Pad.A) && g.gamestate == "gameplay",
                g =>
                {
                    // Calls the public parameterless method e01 on the game's map object and
                    // compares its non-zero cells with the bricks that were built.
                    int[,] e01 = (int[,])g.Get<object>("mapClass").GetType().GetMethod("e01").Invoke(g.Get<object>("mapClass"), null);
                    Assert.Equal(Bricks(e01), g.Get<IList>("blockList").Count);
                    return true;
                },
            }).ToArray());
        }

        // The entering screen's font draws every tip that loadInfo holds.
        [Fact]
        public void EveryTipFitsTheFont()
        {
            GameRunner.Play(g =>
            {
                // MeasureString throws on a character the font lacks, unless the font has a
                // default character, so a tip holding such a character fails the step.
                SpriteFont font = g.Get<SpriteFont>("spriteFont");
                foreach (string tip in g.Get<string[]>("infoString"))
                    font.MeasureString(tip);
                return true;
            });
        }

        // Every level 1..30 builds through getMap and buildMap, every brick inside the play field.
        [Fact]
        public void EveryLevelBuildsInsideThePlayField()
        {
            GameRunner.Play(g =>
            {
                // All 30 levels are built in one step. The count check for each level expects
                // buildMap to leave only that level's bricks.
                for (int level = 1; level <= 30; level++)
                {
                    g.Set("activeLevel", level);
                    g.getMap();
                    g.buildMap();
                    Assert.Equal(level.ToString(), g.Get<string>("levelString"));
                    IList blocks = g.Get<IList>("blockList");
                    Assert.True(blocks.Count > 0);
                    Assert.Equal(Bricks(g.Get<int[,]>("map")), blocks.Count);
                    foreach (object block in blocks)
                    {
                        Rectangle r = block.Get<Rectangle>("rectangle");
                        // Top-left corners must lie from 32 to 608 across and from 32 to 480 down.
                        Assert.InRange(r.X, 32, 640 - 32);
                        Assert.InRange(r.Y, 32, 480);
                    }
                }
                return true;
            });
        }
    }

    public class AudioTests
    {
        // The XACT placeholders load, and every cue the game plays exists and plays.
        [Fact]
        public void EveryCueTheGamePlaysExists()
        {
            GameRunner.Play(g =>
            {
                // Any cue that cannot be found or played throws inside the step, and GameRunner
                // reports that as a failure.
                foreach (string cue in "BlockHit Death01 GivePwr GoldBallHit MenuSound01 MenuSound02 MenuSound03 PWR Pause PlayerHit Shot StageStart TwoBlockHit UnPause WallHit WiderGet WiderLoose".Split(' '))
                    g.soundBank.GetCue(cue).Play();
                return true;
            });
        }
    }
}
