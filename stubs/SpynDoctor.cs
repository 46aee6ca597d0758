// REPLACEMENT for the outside score-list component (namespace SpynDoctor), written from the game's
// calls: the top-score list is real (highest first, one best entry a gamertag, at most maxEntries,
// saved and read back whole). The online peer sync is a STAND-IN: OnlineDataSyncManager only
// remembers the gamer and list that start gave it, and stop ends it and calls back.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace SpynDoctor
{
    public class TopScoreEntry
    {
        public string Gamertag { get; private set; }
        public int Score { get; private set; }

        public TopScoreEntry(string gamertag, int score)
        {
            Gamertag = gamertag;
            Score = score;
        }
    }

    public class TopScoreListContainer
    {
        private readonly List<TopScoreEntry>[] lists;
        private readonly int maxEntries;

        public TopScoreListContainer(int numberOfLists, int maxEntries)
        {
            this.maxEntries = maxEntries;
            lists = new List<TopScoreEntry>[numberOfLists];
            for (int i = 0; i < numberOfLists; i++)
                lists[i] = new List<TopScoreEntry>();
        }

        public TopScoreListContainer(BinaryReader reader)
            : this(reader.ReadInt32(), reader.ReadInt32())
        {
            foreach (List<TopScoreEntry> list in lists)
            {
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                    list.Add(new TopScoreEntry(reader.ReadString(), reader.ReadInt32()));
            }
        }

        public void save(BinaryWriter writer)
        {
            writer.Write(lists.Length);
            writer.Write(maxEntries);
            foreach (List<TopScoreEntry> list in lists)
            {
                writer.Write(list.Count);
                foreach (TopScoreEntry entry in list)
                {
                    writer.Write(entry.Gamertag);
                    writer.Write(entry.Score);
                }
            }
        }

        /// <summary>
        /// Keeps one entry a gamertag, its best score, in the list sorted highest first.
        /// </summary>
        public void addEntry(int listIndex, TopScoreEntry entry, OnlineDataSyncManager syncManager)
        {
            List<TopScoreEntry> list = lists[listIndex];
            int old = list.FindIndex(e => e.Gamertag == entry.Gamertag);
            if (old >= 0)
            {
                if (list[old].Score >= entry.Score)
                    return;
                list.RemoveAt(old);
            }
            int at = list.FindIndex(e => e.Score < entry.Score);
            list.Insert(at < 0 ? list.Count : at, entry);
            if (list.Count > maxEntries)
                list.RemoveRange(maxEntries, list.Count - maxEntries);
        }

        /// <summary>
        /// Copies the list from startIndex into page; slots past the list's end stay null.
        /// </summary>
        public void fillPageFromFullList(int listIndex, int startIndex, TopScoreEntry[] page)
        {
            List<TopScoreEntry> list = lists[listIndex];
            for (int i = 0; i < page.Length; i++)
                page[i] = startIndex + i < list.Count ? list[startIndex + i] : null;
        }
    }

    public class OnlineDataSyncManager : GameComponent
    {
        private SignedInGamer gamer;
        private TopScoreListContainer scores;
        private bool running;
        private Action stopped;

        public OnlineDataSyncManager(int gameId, Game game) : base(game)
        {
        }

        public void start(SignedInGamer gamer, TopScoreListContainer scores)
        {
            this.gamer = gamer;
            this.scores = scores;
            running = true;
        }

        /// <summary>Stops the sync; the callback runs on the next update, once it has stopped.</summary>
        public void stop(Action callback, bool waitForSync)
        {
            stopped = callback;
        }

        public override void Update(GameTime gameTime)
        {
            if (stopped != null)
            {
                running = false;
                Action callback = stopped;
                stopped = null;
                callback();
            }
        }
    }
}
