/*
 * Holds the state of the running match that the characters share: the owner ids waiting to be
 * broadcast as ready or dead, the revive positions to broadcast, the ids that finished their own
 * initialization, the ids every client knows to be ready, and the kill count. InitialState creates
 * a fresh Data for every match; before that Data is null.
 */
using System.Collections.Generic;
using TrueSync;

namespace Gunplay.Game
{
    public class GameDataHolder
    {
        public class GameData
        {
            public Queue<byte> OwnerReadyQueue = new Queue<byte>();
            public Queue<byte> OwnerDeadQueue = new Queue<byte>();
            public Dictionary<byte, TSVector> OwnerRevivePositions = new Dictionary<byte, TSVector>();

            public int NumberOfKills { get; private set; }

            private HashSet<byte> InitializedOwners = new HashSet<byte>();
            private HashSet<byte> ReadyOwners = new HashSet<byte>();
            private bool AllPlayerReady;

            public bool IsPlayerInitializationOver(byte pOwnerId)
            {
                return InitializedOwners.Contains(pOwnerId);
            }

            public void SetInitializationOver(byte pOwnerId)
            {
                InitializedOwners.Add(pOwnerId);
            }

            /// <summary>
            /// Once every player the match holds has been ready, the match stays ready: players
            /// added later (enemy groups) do not stop it again.
            /// </summary>
            public void SetPlayerReady(byte pOwnerId)
            {
                ReadyOwners.Add(pOwnerId);
                if (ReadyOwners.Count >= TrueSyncHolder.Instance.PlayerCount)
                {
                    AllPlayerReady = true;
                }
            }

            public bool IsAllPlayerReady()
            {
                return AllPlayerReady;
            }

            public void AddNumberOfKills(int pKills)
            {
                NumberOfKills += pKills;
            }
        }

        private static GameDataHolder instance;

        public static GameDataHolder Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameDataHolder();
                }
                return instance;
            }
        }

        public GameData Data { get; private set; }

        public void DoInitialization()
        {
            Data = new GameData();
        }
    }
}
