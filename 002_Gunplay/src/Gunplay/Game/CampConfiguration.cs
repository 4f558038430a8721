/*
 * Holds per-camp map data and answers spatial queries about it. SetCamp builds a fixed array of
 * two CampComposition entries by scanning the child objects named Camp0 and Camp1 for respawn
 * ranges, the leader room, leader models, the prompt text and vehicle spawn boxes. At runtime,
 * Awake replaces each camp's leader list with children that carry a LeaderStateController. The
 * remaining methods pick random spawn points inside collider bounds, test which enemy leader room
 * contains a position, set up LeaderRoom components and spawn vehicles. GetCampLeaderRoom relies
 * on InitLeaderRoom having run first.
 */
using System.Collections.Generic;
using EvtaRio.Library;
using TrueSync;
using UnityEngine;
using Gunplay.Character;
using Gunplay.Feature;
using Gunplay.Game;

namespace Gunplay.Game
{
    [System.Serializable]
    public class CampComposition
    {
        /// <summary>
        /// Candidate respawn areas. One of them is chosen once and stored in RespawnRange when
        /// RandomRespawnType is false.
        /// </summary>
        public List<Collider> RespawnRangeList = new List<Collider>();
        public Collider RespawnRange = null;        // 隊長隨機出生區域
        public Collider LeaderRoom = null;

        public Collider[] VehicleSpawnRanges = null;        // 載具生成區
        public List<GameObject> LeaderModel = null; //隊長模型
        public TextMesh Prompt = null;      //提示
        /// <summary>
        /// Once true, GetRandomCharacterRespawnPoint stops re-choosing from RespawnRangeList and
        /// keeps the stored RespawnRange.
        /// </summary>
        public bool RandomRespawnType = false;

        /// <summary>
        /// Tests the point against the leader room's world-space bounding box, not its exact shape.
        /// A camp without a leader room contains nothing.
        /// </summary>
        public bool IsInCamp(Vector3 pPosition)
        {
            if (LeaderRoom)
            {
                return LeaderRoom.bounds.Contains(pPosition);
            }
            return false;
        }
    }

    /// <summary> 陣營屬性 </summary>
    [System.Serializable]
    public class CampConfiguration : MonoBehaviour
    {
        private const int BASE_TEXT = 91113;
        private const string TEXT_SHADER_NAME = "EvtaRio/3D Text Shader - Cull Back";
        private const string VEHICLE_SPAWN_ROOT_NAME = "VehicleSpawns";
        
        //==屬性值==//
        [SerializeField]
        CampComposition[] Camps = null;

        #region ---- MonoBehaviour Function ----
        void Awake()
        {
            for (int i = 0; i < Camps.Length; i++)
            {
                // Overwrites any leader list from SetCamp with only those children of "Camp{i}"
                // that have a LeaderStateController. A missing camp object logs an error and
                // yields an empty list.
                Camps[i].LeaderModel = SetLeaderModel(i);
            }

        }
        /// <summary> 取得隊長模型 </summary>
        List<GameObject> SetLeaderModel(int camp)
        {
            Transform obj = this.gameObject.transform.Find("Camp" + camp);
            List<GameObject> result = new List<GameObject>();
            if (obj != null)
            {
                for (int i = 0; i < obj.childCount; ++i)
                {
                    LeaderStateController temp = obj.GetChild(i).gameObject.GetComponent<LeaderStateController>();
                    if (temp)
                    {
                        result.Add(temp.gameObject);
                    }
                }
            }
            else
            {
                Debug.LogError(string.Format("Camp{0} not Find!!", camp));
            }

            return result;
        }
        #endregion ---- MonoBehaviour Function ----

        //==運算==//
        public TSVector GetRandomCharacterRespawnPoint(int pIndex)
        {
            var campComposition = Camps[pIndex] as CampComposition;
            // The first call with a non-empty list picks one range at random and then sets the
            // flag. Every later call reuses that range. If the list is empty, the serialized
            // RespawnRange is used as it is.
            if (campComposition.RespawnRangeList.Count > 0 && campComposition.RandomRespawnType == false)
            {
                campComposition.RespawnRange = campComposition.RespawnRangeList[UnityEngine.Random.Range(0, campComposition.RespawnRangeList.Count)];
                campComposition.RandomRespawnType = true;
            }
            return GetRandomPosition(campComposition.RespawnRange);
        }
        
        public TSVector GetRandomRoomSpawnPoint(int pIndex)
        {
            var campComposition = Camps[pIndex] as CampComposition;
            return GetRandomPosition(campComposition.LeaderRoom);
        }

        /// <summary>
        /// Samples X and Z uniformly within the collider's axis-aligned bounds and always returns Y
        /// = 0. For bounds from (0,0,0) to (10,3,4), the result lies in x 0 to 10, z 0 to 4.
        /// </summary>
        public TSVector GetRandomPosition(Collider pRange)
        {
            Vector3 from = pRange.bounds.min;
            Vector3 to = pRange.bounds.max;
            FP x = TSRandom.Range(from.x, to.x);
            FP z = TSRandom.Range(from.z, to.z);
            return new TSVector(x, 0, z);
        }

        /// <summary>
        /// Returns the index of the first camp, other than the hostage's own, whose leader room
        /// contains the position. It returns -1 when none does, including when rooms are missing.
        /// </summary>
        public int InOtherCamp(TSVector pHostagePosition, byte pHostageCamp)
        {
            int result = -1;
            for (var i = 0; i < Camps.Length; i++)
            {
                if (i == pHostageCamp)
                    continue;

                var campComposition = Camps[i] as CampComposition;
                if (campComposition.IsInCamp(pHostagePosition.ToVector()))
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        public void SetCamp()
        {
            // Always builds exactly two camps. A missing "Camp{i}" child stops the loop and leaves
            // that slot and any later slot null.
            Camps = new CampComposition[2];
            for (int i = 0; i < Camps.Length; i++)
            {
                var Name = string.Format("Camp{0}", i.ToString());
                CampComposition _Camps = new CampComposition();
                var CampTransform = this.gameObject.transform.Find(Name);
                var Camp = CampTransform != null ? CampTransform.gameObject : null;
                if (Camp==null)
                    break;
                for (int j = 0; j < Camp.transform.childCount; j++)
                {
                    Debug.Log(Camp.transform.GetChild(j).name + ", " + Camp.transform.GetChild(j).name.Contains("RespawnRange"));
                    // Any child whose name contains "RespawnRange" is collected, including the
                    // exact "RespawnRange" child that is also stored separately below.
                    if (Camp.transform.GetChild(j).name.Contains("RespawnRange"))
                    {
                        _Camps.RespawnRangeList.Add(Camp.transform.GetChild(j).GetComponent<Collider>());
                    }
                }
                if (Camp.transform.Find("RespawnRange"))
                {
                    _Camps.RespawnRange = Camp.transform.Find("RespawnRange").GetComponent<Collider>();
                }
                if (Camp.transform.Find("LeaderRoom"))
                {
                    _Camps.LeaderRoom = Camp.transform.Find("LeaderRoom").GetComponent<Collider>();

                    var boxCollider = _Camps.LeaderRoom as BoxCollider;
                    if (boxCollider)
                    {
                        // Only box-shaped leader rooms are adjusted. Their height is forced to 10
                        // while their X and Z extents are kept.
                        boxCollider.size = new Vector3(boxCollider.size.x, 10, boxCollider.size.z);
                    }
                }
                List<GameObject> LeaderModel = new List<GameObject>();
                for (int j = 0; j < Camp.transform.childCount; j++)
                {
                    // Any child with "Leader" in its name counts as a leader model, except the
                    // room itself.
                    if (Camp.transform.GetChild(j).name.Contains("Leader") && Camp.transform.GetChild(j).name != "LeaderRoom")
                    {
                        LeaderModel.Add(Camp.transform.GetChild(j).gameObject);
                    }
                }
                _Camps.LeaderModel = LeaderModel;

                if (Camp.transform.Find("Prompt"))
                {
                    _Camps.Prompt = Camp.transform.Find("Prompt").GetComponent<TextMesh>();
                }

                var vehicleSpawns = Camp.transform.Find(VEHICLE_SPAWN_ROOT_NAME);
                if (vehicleSpawns != null)
                {
                    Collider[] vehicleSpawnColliders = new Collider[vehicleSpawns.childCount];
                    BoxCollider col;
                    int vehicleIndex = 0;
                    foreach (Transform vehicleSpawn in vehicleSpawns)
                    {
                        col = vehicleSpawn.GetComponent<BoxCollider>();
                        // Spawn points without a BoxCollider are logged and skipped, so the filled
                        // slots stay packed at the front of the array.
                        if (col == null)
                        {
                            Debug.LogError("有載具出生點上面沒掛BoxCollider!! 請檢查一下!!");
                            continue;
                        }
                        vehicleSpawnColliders[vehicleIndex] = col;
                        ++vehicleIndex;
                    }
                    // Trims the array to the colliders actually found. For example, three children
                    // with one lacking a BoxCollider give a length of 2.
                    System.Array.Resize(ref vehicleSpawnColliders, vehicleIndex);
                    _Camps.VehicleSpawnRanges = vehicleSpawnColliders;
                }

                Camps[i] = _Camps;
            }
        }

        public List<GameObject> GetBanners()
        {
            return gameObject.FindNamelessGameObjects("Banner");
        }
        public List<GameObject> GetMines()
        {
            return gameObject.FindNamelessGameObjects("Mines");
        }
        public List<GameObject> GetBombing()
        {
            return gameObject.FindNamelessGameObjects("Bombing");
        }
		public List<GameObject> GetEscapeExits()
        {
            return gameObject.FindNamelessGameObjects("EscapeExit");
        }
        /// <summary>
        /// Reads from the leader list built in Awake or SetCamp. Index defaults to the camp's first
        /// leader.
        /// </summary>
        public GameObject GetLeaderModel(int camp, int index = 0)
        {
            return Camps[camp].LeaderModel[index];
        }

        //==隊長房間==//
        public void InitLeaderRoom()
        {
			CampComposition campComposition;
			LeaderRoom leaderRoom;
			for (int i = 0; i < Camps.Length; i++)
			{
				campComposition = Camps[i] as CampComposition;
				// The prompt gets the localized text for key 91113 and the named text shader.
				if (campComposition.Prompt != null)
				{
					campComposition.Prompt.text = EvtaRio.Library.LocalizationManager.Instance.GetLocalizedString(BASE_TEXT);
					campComposition.Prompt.GetComponent<Renderer>().material.shader = Shader.Find(TEXT_SHADER_NAME);
				}

				if (campComposition.LeaderRoom != null)
				{
					// Adds the LeaderRoom component on the room collider's object and tags it with
					// the camp index. GetCampLeaderRoom later looks up this component.
					leaderRoom = campComposition.LeaderRoom.gameObject.AddComponent<LeaderRoom>();
					leaderRoom.camp = (byte)i;
				}
			}
        }

		public void HidEnemyLeaderRoom()
		{
			// The enemy side is hard-coded as the child "Camp1". Its room and prompt are
			// deactivated when found.
			Transform room = this.transform.Find("Camp1").transform.Find("LeaderRoom");
			if (null != room)
			{
				room.gameObject.SetActive(false);
			}

			Transform prompt = this.transform.Find("Camp1").transform.Find("Prompt");
			if (null != prompt)
			{
				prompt.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Sums leader model counts over all camps. Two camps with 3 and 2 leaders give 5.
		/// </summary>
		public int GetCampLength()
        {
            int returnInt = 0;
            for (int i = 0; i < Camps.Length; i++)
            {
                returnInt += Camps[i].LeaderModel.Count;
            }
            return returnInt;
        }

        //==陣營隊長數量==//
        public int GetCampLeaderLength(int camp)
        {
            return Camps[camp].LeaderModel.Count;
        }
        public List<GameObject> GetLeaderModelList(int camp)
        {
            return Camps[camp].LeaderModel;
        }

        public List<VehicleController> InitVehicles()
        {
            List<VehicleController> returnList = new List<VehicleController>();
            CampComposition campComposition;
            Collider[] vehicleSpawnColliders;
            VehicleSpawner vehicleSpawner;
            for (int i = 0; i < Camps.Length; i++)
            {
                campComposition = Camps[i] as CampComposition;
                vehicleSpawnColliders = campComposition.VehicleSpawnRanges;
                if (vehicleSpawnColliders == null)
                    continue;
                // Only spawn boxes that also carry a VehicleSpawner produce a vehicle. Each such
                // box spawns one vehicle per call.
                for (int j = 0; j < vehicleSpawnColliders.Length; j++)
                {
                    vehicleSpawner = vehicleSpawnColliders[j].GetComponent<VehicleSpawner>();
                    if (vehicleSpawner != null)
                    {
                        returnList.Add(vehicleSpawner.SpawnVehicle());
                    }
                }
            }

            return returnList;
        }

        public LeaderRoom GetCampLeaderRoom(byte camp)
        {
            // Returns the component added by InitLeaderRoom, so it has no LeaderRoom to return
            // before that call.
            return Camps[camp].LeaderRoom.gameObject.GetComponent<LeaderRoom>();
        }

        public EscapeExit GetEscapeExit()
        {
            // Transform.Find with a plain name searches only direct children, so the exit must be
            // an immediate child.
            if (gameObject.transform.Find("EscapeExit")!=null)
            {
                return gameObject.transform.Find("EscapeExit").gameObject.GetComponent<EscapeExit>();
            }
            return null;
        }
    }
}
