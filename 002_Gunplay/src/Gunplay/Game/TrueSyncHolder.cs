/*
 * Gives the whole game one lazily created access point to a single match sync manager, built from
 * a prefab in Resources. Callers go through Instance and must call DoInitialization (or
 * DebugSetSyncManager) before anything else, because every other member reads the stored manager.
 * Most members pass straight through to that manager. The holder adds its own logic in three
 * places: looking up a controller by owner, filtering living and active players within a radius,
 * and mapping a camp value to the SelfCamp set (Controllers) or the EnemyCamp set
 * (NoneControllers).
 */
using TrueSync;
using System.Collections.Generic;
using UnityEngine;
using Gunplay.Feature;

namespace Gunplay.Game
{
	public class TrueSyncHolder
	{
		/// <summary>
		/// Both DoInitialization and DebugSetSyncManager load this path with Resources.Load, so the
		/// prefab must sit under a Resources folder at exactly this relative path.
		/// </summary>
		private const string MANAGER_PATH = "Prefab/TrueSync/NoSyncManager";

		/// <summary>
		/// Set on the first read of Instance and never cleared, so every caller shares one holder
		/// and one syncManager.
		/// </summary>
		private static TrueSyncHolder instance;

        private PhysicalUpdater physicalUpdater;

        /// <summary>
        /// Stays null until DoInitialization or DebugSetSyncManager runs; any member that reads it
        /// before then throws a NullReferenceException.
        /// </summary>
        private ITrueSyncManager syncManager;

        private const int ASSERTIVE_CONTROLLER_COUNT = 4;

        private const string CONTROLLER_COUNT_ASSERTION = "The controller count should be 4.";

        /// <summary>
        /// Because the constructor is public, code can also build extra holders that bypass
        /// Instance; each one has its own syncManager, which starts out unset.
        /// </summary>
        public TrueSyncHolder() { }

        public static TrueSyncHolder Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TrueSyncHolder();
                }
                return instance;
            }
        }

        public void DoInitialization()
        {
            // Unity appends "(Clone)" to instantiated objects, so the next line renames the object
            // to a fixed name.
            var obj = GameObject.Instantiate(Resources.Load<GameObject>(MANAGER_PATH));
            obj.name = "NoSyncManager";

            // The prefab must carry a NoSyncManager component. If it doesn't, syncManager is null
            // and the next line throws.
            syncManager = obj.GetComponent<NoSyncManager>();
            // The manager's own setup runs only on this path; DebugSetSyncManager assigns the
            // manager without calling it.
            syncManager.DoInitialization();
        }

        public TrueSyncConfig Config
        {
            get { return syncManager.Config; }
        }

        public FP DeltaTime
        {
            get { return syncManager.DeltaTime; }
        }

        public int Ticks
        {
            get { return syncManager.Ticks; }
        }

        public int PlayerCount
        {
            get { return syncManager.PlayerCount; }
        }

        public FP Time
        {
            get { return syncManager.Time; }
        }

        public List<TSPlayerInfo> Players
        {
            get { return syncManager.Players; }
        }

        /// <summary>
        /// GetPartnersDict and GetEnemysDict treat this dictionary as the SelfCamp side and
        /// NoneControllers as the EnemyCamp side.
        /// </summary>
        public Dictionary<byte, CharacterInputController> Controllers
        {
            get { return syncManager.Controllers; }
        }

        public Dictionary<byte, CharacterInputController> NoneControllers
        {
            get { return syncManager.NoneControllers; }
        }

        /// <summary>
        /// The living subsets change only through AddAliveControllers, RemoveAliveControllers and
        /// the matching NoneControllers methods further down.
        /// </summary>
        public List<CharacterInputController> AliveControllers
        {
            get { return syncManager.AliveControllers; }
        }

        public List<CharacterInputController> AliveNoneControllers
        {
            get { return syncManager.AliveNoneControllers; }
        }

        //Begin TSSyncManager Interface method
        public int GetControllerCount()
        {
            // Counts only the SelfCamp dictionary, so the count leaves out NoneControllers.
            int cotrollerCnt = Controllers.Count;
            return cotrollerCnt;
        }

        public CharacterInputController GetControler(byte Id)
        {
            return syncManager.GetControler(Id);
        }

        /// <summary>
        /// Scans the controllers one by one and returns the first whose owner Id matches, or null
        /// if none does. Every controller must have a non-null owner, or the comparison throws. If
        /// two owners share an Id, the one returned depends on dictionary enumeration order.
        /// </summary>
        public CharacterInputController GetControlerByOwnrID(byte OwnrID)
        {
            foreach (var Item in syncManager.Controllers)
            {
	            if (Item.Value.owner.Id == OwnrID)
                {
                    return Item.Value;
                }
            }

            return null;
        }

        public CharacterInputController GetNoneControler(byte Id)
        {
            return syncManager.GetNoneControler(Id);
        }

        public TSPlayerInfo LocalPlayer
        {
            get { return syncManager.LocalPlayer; }
            set
            {
                syncManager.LocalPlayer = value;
            }
        }

        public ITrueSyncBehaviour GetPlayer(int playerId)
        {
            return syncManager.GetPlayer(playerId);
        }

        /// <summary>
        /// Overload resolution picks this version for byte arguments. The "as" cast returns null
        /// when the behaviour is missing or isn't a CharacterInputController; passing an int picks
        /// the untyped overload above.
        /// </summary>
        public CharacterInputController GetPlayer(byte playerId)
        {
            return syncManager.GetPlayer(playerId) as CharacterInputController;
        }

        public CharacterInputController GetSameGroupPlayer(byte pPlayerId)
        {
            return syncManager.GetSameGroupPlayer(pPlayerId);
        }


        public void AddCharacterAtferInitStaticData(CharacterInputController cic)
        {
            syncManager.AddCharacterAtferInitStaticData(cic);
        }

        public void AddNPCPlayer(PlayerStaticDataInfo playerInfo)
        {
            syncManager.AddNPCPlayer(playerInfo);
        }

        public Dictionary<byte, CharacterInputController> GetPlayerDict()
        {
            return syncManager.GetPlayerDict();
        }

        /// <summary>
        /// Squares the radius once so IsClosest_Fast gets a squared limit; for example, a distance
        /// of 5 passes 25. Dead controllers and those with an inactive GameObject are skipped. The
        /// result is a new dictionary, so callers can change it without touching the manager's
        /// dictionary.
        /// </summary>
        public Dictionary<byte, CharacterInputController> GetCloserPlayerDict(UnityEngine.Vector3 pos, float distance)
        {
            var dis = distance * distance;
            var playerDict = new Dictionary<byte, CharacterInputController>();
            var tmp_PlayerDict = syncManager.GetPlayerDict();
            foreach (var kv in tmp_PlayerDict)
            {
             var controller = kv.Value;

                if (controller.IsDead || !controller.gameObject.activeSelf)
                {
					continue;
                }

                if (controller.transform.position.IsClosest_Fast(pos, dis))
                {
                    playerDict.Add(kv.Key, kv.Value);
                }
            }

            return playerDict;
        }

        /// <summary>
        /// Uses the same filter as GetCloserPlayerDict but returns only the controllers. Their
        /// order follows the manager dictionary's enumeration order.
        /// </summary>
        public List<CharacterInputController> GetCloserPlayerList(UnityEngine.Vector3 pos, float distance)
        {
            var dis = distance * distance;
            var playerList = new List<CharacterInputController>();
            var tmp_PlayerDict = syncManager.GetPlayerDict();
            foreach (CharacterInputController playerItem in tmp_PlayerDict.Values)
            {
                if (playerItem.IsDead || !playerItem.gameObject.activeSelf)
                {
					continue;
                }

                if (playerItem.transform.position.IsClosest_Fast(pos, dis))
                {
                    playerList.Add(playerItem);
                }
            }

            return playerList;
        }

        public GameObject SyncedInstantiate(GameObject prefab, TSVector position, TSQuaternion rotation)
        {
            return syncManager.SyncedInstantiate(prefab, position, rotation);
        }

        public GameObject SyncedInstantiate(GameObject prefab)
        {
            // Spawns at the origin with identity rotation; callers move the object afterwards if
            // needed.
            return syncManager.SyncedInstantiate(prefab, TSVector.InternalZero, TSQuaternion.identity);
        }

        public void UpdateCoroutines()
        {
            syncManager.UpdateCoroutines();
        }

        /// <summary>
        /// Casts the raw byte straight to GameplayCamp, so a byte that matches neither SelfCamp nor
        /// EnemyCamp returns null.
        /// </summary>
        public Dictionary<byte, CharacterInputController> GetPartnersDict(byte camp)
        {
            return GetPartnersDict((GameplayCamp)camp);
        }

        /// <summary>
        /// SelfCamp allies are Controllers and EnemyCamp allies are NoneControllers. Any other camp
        /// returns null, so callers must check for it.
        /// </summary>
        public Dictionary<byte, CharacterInputController> GetPartnersDict(GameplayCamp camp)
        {
            if (camp == GameplayCamp.SelfCamp)
            {
                return syncManager.Controllers;
            }
            else if (camp == GameplayCamp.EnemyCamp)
            {
                return syncManager.NoneControllers;
            }

            return null;
        }

        public Dictionary<byte, CharacterInputController> GetEnemysDict(byte camp)
        {
            return GetEnemysDict((GameplayCamp)camp);
        }

        /// <summary>
        /// The mirror of GetPartnersDict: each camp gets the other side's dictionary, and any other
        /// camp value returns null.
        /// </summary>
        public Dictionary<byte, CharacterInputController> GetEnemysDict(GameplayCamp camp)
        {
            if (camp == GameplayCamp.SelfCamp)
            {
                return syncManager.NoneControllers;
            }
            else if (camp == GameplayCamp.EnemyCamp)
            {
                return syncManager.Controllers;
            }

            return null;
        }

        public List<CharacterInputController> GetAlivePartnersList(byte camp)
        {
            return GetAlivePartnersList((GameplayCamp)camp);
        }

        /// <summary>
        /// Uses the same camp mapping as GetPartnersDict, but returns the living lists that the
        /// Add/Remove alive methods maintain.
        /// </summary>
        public List<CharacterInputController> GetAlivePartnersList(GameplayCamp camp)
        {
            if (camp == GameplayCamp.SelfCamp)
            {
                return syncManager.AliveControllers;
            }
            else if (camp == GameplayCamp.EnemyCamp)
            {
                return syncManager.AliveNoneControllers;
            }

            return null;
        }

        public List<CharacterInputController> GetAliveEnemysList(byte camp)
        {
            return GetAliveEnemysList((GameplayCamp)camp);
        }

        /// <summary>
        /// The mirror of GetAlivePartnersList: SelfCamp gets the living NoneControllers and
        /// EnemyCamp gets the living Controllers. Any other value returns null.
        /// </summary>
        public List<CharacterInputController> GetAliveEnemysList(GameplayCamp camp)
        {
            if (camp == GameplayCamp.SelfCamp)
            {
                return syncManager.AliveNoneControllers;
            }
            else if (camp == GameplayCamp.EnemyCamp)
            {
                return syncManager.AliveControllers;
            }

            return null;
        }

        private T CreateComponent<T>(string pGameObjectName) where T : MonoBehaviour
        {
            GameObject obj = new GameObject(pGameObjectName);
            return obj.AddComponent<T>();
        }

        /// <summary>
        /// Builds the same prefab but skips the manager's DoInitialization. It replaces syncManager
        /// without destroying the earlier manager object, so calling it twice leaves two managers
        /// in the scene.
        /// </summary>
        public void DebugSetSyncManager()
        {
            var obj = GameObject.Instantiate(Resources.Load<GameObject>(MANAGER_PATH));
            obj.name = "NoSyncManager";
            syncManager = obj.GetComponent<NoSyncManager>();
        }

        public void RemoveCharactersDict(byte Id)
        {
            syncManager.RemoveCharactersDict(Id);
        }

        /// <summary>
        /// Takes the camp as a raw byte and passes it on unchanged, unlike the camp helpers above.
        /// </summary>
        public int GetAllCampNumber(byte camp)
        {
            return syncManager.GetAllCampNumber(camp);
        }

        public int GetAllDeadCampNumber(byte camp)
        {
            return syncManager.GetAllDeadCampNumber(camp);
        }

        public GameObject GetCharacterRoot()
        {
            return syncManager.CharacterRoot;
        }

        public void SetEscortTarget(EscortTarget et){
            syncManager.SetEscortTarget(et);
        }

        public EscortTarget GetEscortTarget(){
            return syncManager.GetEscortTarget();
        }

        /// <summary>
        /// Together with the three methods below, these are the holder's only calls that change the
        /// lists behind AliveControllers and AliveNoneControllers, which the alive ally and enemy
        /// queries return.
        /// </summary>
        public void AddAliveControllers(CharacterInputController cic)
        {
            syncManager.AddAliveControllers(cic);
        }

        public void RemoveAliveControllers(CharacterInputController cic)
        {
            syncManager.RemoveAliveControllers(cic);
        }

        public void AddAliveNoneControllers(CharacterInputController cic)
        {
            syncManager.AddAliveNoneControllers(cic);
        }

        public void RemoveAliveNoneControllers(CharacterInputController cic)
        {
            syncManager.RemoveAliveNoneControllers(cic);
        }

        /// <summary>
        /// Passes the group type through and returns the manager's id array as is.
        /// </summary>
        public byte[] GetIdGroup( PlayerGroupType pType)
        {
            return syncManager.GetIdGroup(pType);
        }
		
        /// <summary>
        /// Returns a controller's previous neighbour id in its group, as the manager works it out;
        /// GetNextIdInGroup below returns the next one.
        /// </summary>
        public byte GetPreviousIdInGroup(CharacterInputController pCurrentController)
        {
             return syncManager.GetPreviousIdInGroup(pCurrentController);
        }
        public byte GetNextIdInGroup(CharacterInputController pCurrentController)
        {
            return syncManager.GetNextIdInGroup(pCurrentController);
        }
        public PlayerGroupType GetPlayerGroup(byte pPlayerId)
        {
            return syncManager.GetPlayerGroup(pPlayerId);
        }
    }
}
