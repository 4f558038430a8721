// Stand-in for TrueSync's TSPlayerInfo, ITrueSyncBehaviour and TrueSyncBehaviour: the synced behaviour base the game's NoSyncManager drives.
using UnityEngine;

namespace TrueSync
{
    public class TSPlayerInfo
    {
        public byte Id { get; private set; }
        public string name { get; private set; }

        public TSPlayerInfo(byte pId, string pName)
        {
            Id = pId;
            name = pName;
        }
    }

    public interface ITrueSyncBehaviour
    {
    }

    public class TrueSyncBehaviour : MonoBehaviour, ITrueSyncBehaviour
    {
        public TSPlayerInfo owner;
        public TSPlayerInfo localOwner;
        // Not in stock TrueSync: the game's side (0 self, 1 enemy, ...) set by NoSyncManager and read by the controllers.
        public byte camp;

        private TSTransform _tsTransform;

        // The game's synced prefabs carry a TSTransform beside their behaviours; one is added when it is missing.
        public TSTransform tsTransform
        {
            get
            {
                if (_tsTransform == null)
                {
                    _tsTransform = GetComponent<TSTransform>() ?? gameObject.AddComponent<TSTransform>();
                }
                return _tsTransform;
            }
        }

        public void SetGameInfo(TSPlayerInfo pLocalOwner, int pNumberOfPlayers)
        {
            localOwner = pLocalOwner;
        }

        public virtual void OnSyncedStart() { }
        public virtual void OnSyncedInput() { }
        public virtual void OnPreSyncedUpdate() { }
        public virtual void OnSyncedUpdate() { }
    }
}
