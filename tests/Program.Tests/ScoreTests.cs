/*
 * xUnit tests that drive the game through GameRunner step sequences and check the score lists
 * shown on the HUD and game-over screen, their saving to and loading from the storage container,
 * and the start and stop of the score sync. Each step is a predicate on the running Game1, and
 * private fields are read with Get. Tests that need storage run inside FullGameOnLive, each with
 * its own new temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DoCoNoid;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Program.Tests
{
    public class ScoreTests
    {
        /// <summary>Runs the full game with the profile on Live, storage in a new folder.</summary>
        static void FullGameOnLive(string dataHome, Action run)
        {
            // Storage resolves under this variable, so the save lands in
            // dataHome/DocoContainer/save.txt, as the save test expects.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            Guide.SimulateTrialMode = false;
            SignedInGamer.Profile.IsSignedInToLive = true;
            SignedInGamer.Profile.Privileges.AllowOnlineSessions = true;
            try { run(); }
            finally
            {
                // The flags are reset to these fixed values, not to what they were before, so
                // other tests rely on trial mode and a signed-out profile as the default.
                Guide.SimulateTrialMode = true;
                SignedInGamer.Profile.IsSignedInToLive = false;
                SignedInGamer.Profile.Privileges.AllowOnlineSessions = false;
            }
        }

        static string NewFolder()
        {
            // CreateTempSubdirectory makes a new uniquely named folder with the prefix scores, so
            // no test sees another test's save.
            return Directory.CreateTempSubdirectory("scores").FullName;
        }

        // A game over puts the gamer's score on the HUD and game-over lists; a lower one adds nothing.
        [Fact]
        public void GameOverEntersTheBestScoreOfTheGamerOnce()
        {
            // Entries carry the local user name as the gamer name, so expected strings are built
            // from it.
            string me = Environment.UserName;
            GameRunner.Play(GameRunner.IntoPlay().Concat(GameRunner.GameOver(500)).Concat(new Func<Game1, bool>[]
            {
                g =>
                {
                    // The HUD entry splits name and score over lines, while the game-over entry
                    // keeps them on one line with two spaces.
                    Assert.Equal(me + "\nScore: 500\n", g.Get<List<string>>("scoreList")[0]);
                    Assert.Equal(me + "  Score: 500", g.Get<List<string>>("gameOverScoreList")[0]);
                    return Pad.Press(Pad.A) && g.gamestate == "title";
                },
                g => Pad.Press(Pad.A) && g.gamestate == "gameplay" && Pad.Release(Pad.A),
            }).Concat(GameRunner.GameOver(200)).Concat(new Func<Game1, bool>[]
            {
                g =>
                {
                    // The second game scored 200, below the gamer's 500, so slot 0 still holds 500
                    // and slot 1 stays "No Entry": only a gamer's best score is kept.
                    Assert.Equal(me + "\nScore: 500\n", g.Get<List<string>>("scoreList")[0]);
                    Assert.Equal("No Entry", g.Get<List<string>>("scoreList")[1]);
                    return true;
                },
            }).ToArray());
        }

        // A game over in the full game saves save.txt in DocoContainer; a new run loads it.
        [Fact]
        public void ScoresAreSavedAndLoadedInTheStorageContainer()
        {
            string home = NewFolder();
            string save = Path.Combine(home, "DocoContainer", "save.txt");
            FullGameOnLive(home, () =>
            {
                // The sequence waits until the file exists, so the second run cannot start before
                // the save is written.
                GameRunner.Play(GameRunner.IntoPlay().Concat(GameRunner.GameOver(700)).Concat(new Func<Game1, bool>[]
                {
                    g => File.Exists(save),
                }).ToArray());
                // A second Play is a new run over the same folder, so the 700 can only come from
                // loading save.txt.
                GameRunner.Play(GameRunner.ToTitle().Concat(new Func<Game1, bool>[]
                {
                    g => g.Get<List<string>>("scoreList")[0] == Environment.UserName + "\nScore: 700\n",
                }).ToArray());
            });
        }

        // A missing save.txt gives an empty list.
        [Fact]
        public void AMissingSaveFileGivesAnEmptyList()
        {
            FullGameOnLive(NewFolder(), () => GameRunner.Play(GameRunner.ToTitle().Concat(new Func<Game1, bool>[]
            {
                g => g.Get<object>("mScores") != null,
                GameRunner.Wait(5),
                g =>
                {
                    // After a five-step wait for loading, a ten-entry page taken from the list
                    // must come back all null.
                    SpynDoctor.TopScoreEntry[] page = new SpynDoctor.TopScoreEntry[10];
                    g.Get<SpynDoctor.TopScoreListContainer>("mScores").fillPageFromFullList(0, 0, page);
                    Assert.All(page, Assert.Null);
                    return true;
                },
            }).ToArray()));
        }

        // A container that cannot be opened gives one empty list, kept from then on.
        [Fact]
        public void AContainerThatCannotBeOpenedGivesOneEmptyList()
        {
            string home = NewFolder();
            // A plain file named DocoContainer takes the container's path, so the container cannot
            // be opened as a folder.
            File.WriteAllText(Path.Combine(home, "DocoContainer"), "");
            // The first list seen is captured and compared by reference after the wait, which
            // shows no later list replaces it.
            object scores = null;
            FullGameOnLive(home, () => GameRunner.Play(GameRunner.ToTitle().Concat(new Func<Game1, bool>[]
            {
                g => (scores = g.Get<object>("mScores")) != null,
                GameRunner.Wait(5),
                g => { Assert.Same(scores, g.Get<object>("mScores")); return true; },
            }).ToArray()));
        }

        // Sign-in starts the sync with the list the game holds, and the loaded list once it is
        // loaded; Exit stops it before the game closes.
        [Fact]
        public void SignInStartsTheSyncAndExitStopsIt()
        {
            object sync = null;
            FullGameOnLive(NewFolder(), () => GameRunner.Play(GameRunner.ToTitle().Concat(new Func<Game1, bool>[]
            {
                g =>
                {
                    sync = g.Get<object>("mSyncManager");
                    Assert.True(sync.Get<bool>("running"));
                    Assert.Same(SignedInGamer.Profile, sync.Get<SignedInGamer>("gamer"));
                    return g.Get<object>("mScores") != null;
                },
                g =>
                {
                    // Once loaded, the sync holds the same list object the game holds, not a copy.
                    Assert.Same(g.Get<object>("mScores"), sync.Get<object>("scores"));
                    SignedInGamer.SignOut();
                    return true;
                },
                g => sync.Get<object>("scores") == g.Get<object>("mScores"),
                GameRunner.OpenExitBox(),
                g => Pad.Release(Pad.Back) && Pad.Press(Pad.Y) && g.gamestate == "exiting",
                g => false,
            }).ToArray()));
            // Checked after Play returns, this shows Exit stopped the sync before the game closed.
            Assert.False(sync.Get<bool>("running"));
        }
    }
}
