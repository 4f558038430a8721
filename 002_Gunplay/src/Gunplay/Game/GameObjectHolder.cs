/*
 * Builds the pooled objects a match needs and spawns its gameplay controllers. A singleton created
 * on first use loads the effect table. Initialize must run first: it finds the scene's
 * EasyObjectPool and creates EffectCacheRoot, which every Get method reparents into.
 * InitializeCamps loads the CampConfiguration that the leader, banner, mine, vehicle and target
 * setup methods read, so it must run before them. Pools are keyed by prefab name. An empty pool is
 * reserved before any asynchronous load, so each name is registered only once. Stage random buffs
 * keep two parallel template lists plus a shuffled index list, and each drop uses up one index.
 */
using System;
using System.Collections.Generic;
using EvtaRio.Library;
using Gunplay.Feature;
using Gunplay.Data;
using Gunplay.Game;
using MarchingBytes;
using Gunplay.DataTransferObject;
using Gunplay.UI;
using TrueSync;
using UnityEngine;
using Random = UnityEngine.Random;
using WeaponData = Gunplay.DataTransferObject.WeaponData;

namespace Gunplay.Game
{
/// <summary>
/// Process-wide holder reached through Instance. Its pool-backed Get methods return null-reference
/// failures until Initialize has assigned ObjectPool and EffectCacheRoot.
/// </summary>
public class GameObjectHolder
{
    private const int FLY_SKILL_PROJECTILE_CACHE_SIZE = 5;
    private const int PLACE_SKILL_PROJECTILE_CACHE_SIZE = 1;
    private const int SKILL_HIT_CACHE_SIZE = 5;
    private const int SKILL_WALL_HIT_CACHE_SIZE = 5;
    private const int SKILL_AOE_CACHE_SIZE = 5;
    private const int SKILL_CAST_CACHE_SIZE = 5;
    private const int EFFECT_LOOP_CACHE_SIZE = 5;
    private const int EFFECT_AOE_HIT_CACHE_SIZE = 5;

    /// <summary>
    /// Effect table key for the shared skill projectile shell. InitializeSkillProjectiles nests
    /// each skill's own effect inside a copy of this shell and pools it under the skill's
    /// SpawnedEffect name.
    /// </summary>
    private const string SKILL_PROJECTILE_PREFAB_PATH = "SkillProjectile";

    /// <summary>
    /// Format string whose {0} is filled with FLY_EFFECT_LOOP or FLY_EFFECT_GOAL. The resulting
    /// pools are keyed by the bare name, not by the full path.
    /// </summary>
    private const string FLY_EFFECT_PATH = "Prefab/Effect/[Effect_UI]/{0}";
    public const string FLY_EFFECT_LOOP = "Effect_UI_06";
    public const string FLY_EFFECT_GOAL = "Effect_UI_05";

    /// <summary>
    /// These names serve both as resource subpaths (under "Prefab/", or "Prefab/KidnappedBag/" for
    /// the bag) and as pool keys. They are static and writable, so changing one before Initialize
    /// changes both the loaded prefab and the key callers must use.
    /// </summary>
    public static string BagName = "Bag001/Bag001";
    public static string GroundTargetName = "GroundMark/Tag";
    public static string EscortLeaderGroundTargetName = "GroundMark/Tag01";
    public static string GroundShadowName = "GroundMark/Shadow";
    public static string PlayerMarkName = "GroundMark/PlayerMark";
    public static string PlayerAtkRangeName = "GroundMark/AtkRange";
    public static string ReviveName = "Effect/[Effect_BP]/Effect_BP_31_R";
    public static string GuiseName = "Effect/[Effect_BP]/Effect_BP_41_R";
    public static string ElectrTower_Act1_Name = "Effect/[Effect_BP]/Effect_BP_39_01";
    public static string ElectrTower_Act2_Name = "Effect/[Effect_BP]/Effect_BP_39_02";
    public static string ElectrTower_Act3_Name = "Effect/[Effect_BP]/Effect_BP_39_03";
    public const string BOMB = "Effect/[Effect_BP]/Effect_BP_39_04";
    /// <summary>
    /// Backing field for Instance; filled on first access.
    /// </summary>
    private static GameObjectHolder instance;
    /// <summary>
    /// Static, yet it is reassigned and reloaded every time the constructor runs.
    /// </summary>
    public static EffectTable EffectTable;

    public CampConfiguration CampConfiguration { get; private set; }
    public SceneConfiguration SceneConfiguration { get; private set; }
    public InputManager InputManager { get; private set; }
    public BasedControllerManager BasedControllerManager { get; private set; }
    public EasyObjectPool ObjectPool { get; private set; }
    public GameObject EffectCacheRoot { get; private set; }
    /// <summary>
    /// Created fresh by InitializeVehicles. Unlike the other properties, it has a public setter.
    /// </summary>
    public GameObject VehicleRoot { get; set; }

    private GameObject StageRandomBuffRoot;
    private GameObject DropBuffRoot;
    private GameObject LoopBuffRoot;
    /// <summary>
    /// Created inactive by InitializeSceneObjects.
    /// </summary>
    private GameObject SceneObjectsCacheRoot;

    /// <summary>
    /// Shuffled indices into StageDropBuffs and StageLoopBuffs. RandomBuff removes each index it
    /// uses, so every buff can drop at most once until InitializeStageRandomBuff runs again.
    /// </summary>
    public List<int> RandomBuffList;
    private List<StageRandomDropBuffObject> StageDropBuffs;
    private List<GameObject> StageLoopBuffs;

    /// <summary>
    /// Loads the effect table that maps effect names to resource paths for the asynchronous pool
    /// loaders below.
    /// </summary>
    public GameObjectHolder()
    {
        EffectTable = new EffectTable();
        EffectTable.LoadFile();
    }

    /// <summary>
    /// The first read constructs the holder and therefore loads the effect table.
    /// </summary>
    public static GameObjectHolder Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObjectHolder();
            }
            return instance;
        }
    }

#region Initialize GameObject

    /// <summary>
    /// Each block loads a prefab, instantiates one copy as the pool template and registers it under
    /// its name. The template copy itself stays in the scene. Mode-specific markers are registered
    /// only when the stage's game mode matches, so in any other mode no pool exists under that key.
    /// </summary>
    public void Initialize()
    {
        ObjectPool = GameObject.FindObjectOfType<EasyObjectPool>();
        // Parent for every object handed out by the Get methods below.
        EffectCacheRoot = new GameObject("EffectCacheRoot");

        string path = "";
        GameObject prefab;
        GameObject out_obj;

        path = string.Format("Prefab/KidnappedBag/{0}", BagName);
        prefab = GameObjectSpawner.SpawnPrefabFromResource(path);
        out_obj = GameObject.Instantiate(prefab);
        // Shadows are turned off on the template before pooling, so every pooled bag copy is built
        // from a shadowless template.
        ObjectUtil.DisableShadow(out_obj);
        ObjectPool.CreatePools(BagName, out_obj);

        path = string.Format("Prefab/{0}", GroundTargetName);
        prefab = GameObjectSpawner.SpawnPrefabFromResource(path);
        out_obj = GameObject.Instantiate(prefab);
        ObjectPool.CreatePools(GroundTargetName, out_obj);

        path = string.Format("Prefab/{0}", GroundShadowName);
        prefab = GameObjectSpawner.SpawnPrefabFromResource(path);
        out_obj = GameObject.Instantiate(prefab);
        ObjectPool.CreatePools(GroundShadowName, out_obj);

        path = string.Format("Prefab/{0}", PlayerMarkName);
        prefab = GameObjectSpawner.SpawnPrefabFromResource(path);
        out_obj = GameObject.Instantiate(prefab);
        ObjectPool.CreatePools(PlayerMarkName, out_obj);

        path = string.Format("Prefab/{0}", PlayerAtkRangeName);
        prefab = GameObjectSpawner.SpawnPrefabFromResource(path);
        out_obj = GameObject.Instantiate(prefab);
        ObjectPool.CreatePools(PlayerAtkRangeName, out_obj);

        path = string.Format("Prefab/{0}", ReviveName);
        prefab = GameObjectSpawner.SpawnPrefabFromResource(path);
        out_obj = GameObject.Instantiate(prefab);
        ObjectPool.CreatePools(ReviveName, out_obj);

        // Reads the game mode for each check. MatchData must already hold the stage when
        // Initialize runs.
        if (MatchData.Instance.GetStageGameMode() == GameMode.ESCORT_LEADER)
        {
            path = string.Format("Prefab/{0}", EscortLeaderGroundTargetName);
            prefab = GameObjectSpawner.SpawnPrefabFromResource(path);
            out_obj = GameObject.Instantiate(prefab);
            ObjectPool.CreatePools(EscortLeaderGroundTargetName, out_obj);
        }
        if(MatchData.Instance.GetStageGameMode() == GameMode.SEND_BOMB){
            path = string.Format("Prefab/{0}", BOMB);
            prefab = GameObjectSpawner.SpawnPrefabFromResource(path);
            out_obj = GameObject.Instantiate(prefab);
            ObjectPool.CreatePools(BOMB, out_obj);
        }

        if (MatchData.Instance.GetStageGameMode() == GameMode.GUISE_LEADER)
        {
            path = string.Format("Prefab/{0}", GuiseName);
            prefab = GameObjectSpawner.SpawnPrefabFromResource(path);
            out_obj = GameObject.Instantiate(prefab);
            ObjectPool.CreatePools(GuiseName, out_obj);
        }

        //match_06 電塔
        if (MatchData.Instance.GetStageGameMode() == GameMode.ELECTRIC_TOWER)
        {
            //Act1
            path = string.Format("Prefab/{0}", ElectrTower_Act1_Name);
            prefab = GameObjectSpawner.SpawnPrefabFromResource(path);
            out_obj = GameObject.Instantiate(prefab);
            ObjectPool.CreatePools(ElectrTower_Act1_Name, out_obj);

            //Act2
            path = string.Format("Prefab/{0}", ElectrTower_Act2_Name);
            prefab = GameObjectSpawner.SpawnPrefabFromResource(path);
            out_obj = GameObject.Instantiate(prefab);
            ObjectPool.CreatePools(ElectrTower_Act2_Name, out_obj);

            //Act3
            path = string.Format("Prefab/{0}", ElectrTower_Act3_Name);
            prefab = GameObjectSpawner.SpawnPrefabFromResource(path);
            out_obj = GameObject.Instantiate(prefab);
            ObjectPool.CreatePools(ElectrTower_Act3_Name, out_obj);
 
        }


        // The fly effects load from FLY_EFFECT_PATH but are pooled under the bare effect name.
        path = string.Format(FLY_EFFECT_PATH, FLY_EFFECT_LOOP);
        prefab = GameObjectSpawner.SpawnPrefabFromResource(path);
        out_obj = GameObject.Instantiate(prefab);
        ObjectPool.CreatePools(FLY_EFFECT_LOOP, out_obj);

        path = string.Format(FLY_EFFECT_PATH, FLY_EFFECT_GOAL);
        prefab = GameObjectSpawner.SpawnPrefabFromResource(path);
        out_obj = GameObject.Instantiate(prefab);
        ObjectPool.CreatePools(FLY_EFFECT_GOAL, out_obj);

        // Created last. The leader, banner, vehicle and target setup methods all register
        // controllers with it.
        BasedControllerManager = CreateComponent<BasedControllerManager>("BasedControllerManager");
    }

    /// <summary>
    /// Only drops the pool reference. EffectCacheRoot, the controller manager and the singleton
    /// remain, and any later pooled Get call will dereference a null ObjectPool.
    /// </summary>
    public void Release()
    {
        ObjectPool = null;
    }


    /// <summary>
    /// The resource path is built from the stage setup name. For example, a setup of "Match01"
    /// loads "Prefab/Scene/Match01_CampConfiguration". The leader rooms are set up first, and then
    /// the enemy leader room is hidden.
    /// </summary>
    public void InitializeCamps()
    {
        var path = "Prefab/Scene/" + MatchData.Instance.GetStageSetUp() + "_CampConfiguration";
        var prefab = GameObjectSpawner.SpawnPrefabFromResource(path);
        var out_obj = GameObject.Instantiate(prefab);
        CampConfiguration = out_obj.GetComponent<CampConfiguration>();
        CampConfiguration.InitLeaderRoom();
        CampConfiguration.HidEnemyLeaderRoom();
    }

    /// <summary>
    /// Uses the scene's existing SceneConfiguration rather than loading one. Its UI is initialized
    /// only after the InputManager object has been created.
    /// </summary>
    public void InitializeScene()
    {
        SceneConfiguration = GameComponentFinder.FindComponent<SceneConfiguration>("SceneConfiguration");
        SceneConfiguration.GenerateObstacleSimulators();
        InputManager = CreateComponent<InputManager>("InputManager");
        InputManager.InitializeUI();
    }

    /// <summary>
    /// Only the array's length is used when spawning. SpawnBasedControllers assigns camps from the
    /// loop index, so these two entries produce camps 0 and 1, not 1 and 2.
    /// </summary>
    readonly int[] LeaderCamps = new int[2] {1, 2};

    /// <summary>
    /// Spawns one leader per LeaderCamps entry and registers them all. It then points the HUD
    /// navigation from the local player's transform to every registered controller's transform. The
    /// GameHUD and the local controller must already exist.
    /// </summary>
    public void InitializeLeaders()
    {
        var lLeaderControllers = SpawnBasedControllers(BasedControllerManager.transform, "Prefab/Leader/LeaderController", LeaderCamps);
        BasedControllerManager.AddControllers(lLeaderControllers);

        var pointPos = BasedControllerManager.GetControllerTransforms();

        var localPlayerInput = CharacterInputController.GetLocalController();
        GameHUD gameHUDUI = EvtaRio.Library.UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as Gunplay.UI.GameHUD;
        gameHUDUI.ShowLeaderNavigation(localPlayerInput.transform, pointPos);
    }

    /// <summary>
    /// The cache root is created first. Mines and bombing only warm their skill caches here;
    /// banners are initialized and registered.
    /// </summary>
    public void InitializeSceneObjects()
    {
        SceneObjectsCacheRoot = new GameObject("SceneObjectsCacheRoot");
        SceneObjectsCacheRoot.SetActive(false);
        InitializeMines();
        InitializeBombing();
        InitializeBanners();
    }

    /// <summary>
    /// Runs after InitializeSceneObjects. Mines become ground skills and banners swap their
    /// objects.
    /// </summary>
    public void CreateSceneObjects()
    {
        CreateMines();
        CreateBanners();
    }

    /// <summary>
    /// A null or empty banner list does nothing. Each banner's list position becomes its id, and
    /// the banner is registered as a controller.
    /// </summary>
    public void InitializeBanners()
    {
        var listBanners = CampConfiguration.GetBanners();
        if(listBanners == null){
            return;
        }

        if(listBanners.Count == 0){
            return;
        }

        for (int i = 0; i < listBanners.Count; i++)
        {
            BannerController tBanner = listBanners[i].GetComponent<BannerController>();
            tBanner.Initialize(i);
            BasedControllerManager.AddController(tBanner);
        } 
    }

    /// <summary>
    /// Only pre-warms the pools for each mine's skill. CreateMines places the actual effects later.
    /// </summary>
    public void InitializeMines()
    {
        var listMines = CampConfiguration.GetMines();
        if(listMines == null){
            return;
        }

        if(listMines.Count == 0){
            return;
        }

        for (int i = 0; i < listMines.Count; i++)
        {
            Mines tMine = listMines[i].GetComponent<Mines>();					
            var skillData = SkillDataManager.Instance.Find(tMine.SkillID);
			InitializeSkillRelatedCaches(skillData);
        }
    }

    /// <summary>
    /// Only pre-warms the pools for each bombing object's skill. Nothing here places the bombs.
    /// </summary>
    public void InitializeBombing()
    {
        var listBombings = CampConfiguration.GetBombing();
        if(listBombings == null){
            return;
        }

        if(listBombings.Count == 0){
            return;
        }

        for (int i = 0; i < listBombings.Count; i++)
        {
            Bombing tBombs = listBombings[i].GetComponent<Bombing>();					
            var skillData = SkillDataManager.Instance.Find(tBombs.SkillID);
			InitializeSkillRelatedCaches(skillData);
        }
    }

    /// <summary>
    /// Runs only after InitializeBanners has given each banner its id.
    /// </summary>
    public void CreateBanners()
    {
        var listBanners = CampConfiguration.GetBanners();
        if (listBanners == null)
        {
            return;
        }

        if (listBanners.Count == 0)
        {
            return;
        }

        for (int i = 0; i < listBanners.Count; i++)
        {
            BannerController tBanner = listBanners[i].GetComponent<BannerController>();
            tBanner.ChangeObject();
        }
    }

    /// <summary>
    /// Each mine marker becomes a passive ground-range skill at the marker's position.
    /// </summary>
    public void CreateMines()
    {
        var listMines = CampConfiguration.GetMines();
        if (listMines == null)
        {
            return;
        }

        if (listMines.Count == 0)
        {
            return;
        }

        for (int i = 0; i < listMines.Count; i++)
        {
            Mines tMine = listMines[i].GetComponent<Mines>();
            // Copies the float position into a TrueSync vector for the deterministic skill call.
            TSVector pos = new TSVector(listMines[i].transform.position.x, listMines[i].transform.position.y, listMines[i].transform.position.z);
            SkillService.PassiveRangeOnTheGround(tMine.SkillID, pos);

            // The marker object is destroyed after its position is read, so only the ground skill
            // is left. Unity applies the destruction at the end of the frame.
            GameObject.Destroy(listMines[i]);
        }
    }

    /// <summary>
    /// For each vehicle from the camp configuration, this warms the ammo pool, the pools for its
    /// skill, and its hit and broken effects, and then registers the vehicle. The hit and broken
    /// effects are pooled under their prefab names.
    /// </summary>
    public void InitializeVehicles()
    {
        VehicleRoot = new GameObject("VehicleRoot");

        List<VehicleController> vehicles = CampConfiguration.InitVehicles();

        for (int i = 0; i < vehicles.Count; i++)
        {
            var vehicle = vehicles[i];

            SpawnProjectileControllers(vehicle.StaticVehicleData.AmmoModelName);

            var skillData = SkillDataManager.Instance.Find(vehicle.StaticVehicleData.SkillID);
            InitializeSkillRelatedCaches(skillData);

            if (vehicle.VehicleReference.vehicleHitEffect != null)
            {
                AddParticleCache(vehicle.VehicleReference.vehicleHitEffect.name);
            }

            if (vehicle.VehicleReference.brokenEffect != null)
            {
                AddParticleCache(vehicle.VehicleReference.brokenEffect.name);
            }

            BasedControllerManager.AddController(vehicle);
        }
    }

    /// <summary>
    /// Hides the HUD. It calls gl.Init before GetRandomPos, then scatters LeaderNumber leaders
    /// around one random point. Each leader gets a pooled ground shadow and is added straight to
    /// the manager's Controllers list.
    /// </summary>
    public void InitializeGuiseLeader()
    {
        GameObject r = CampConfiguration.transform.Find("GuiseLeaderRoot").gameObject;
        GuiseLeaderRoot gl = r.GetComponent<GuiseLeaderRoot>();
        // A temporary template instantiated from LeaderPrefab. Every leader is cloned from it, and
        // it is destroyed after the loop.
        GameObject prefan = GameObject.Instantiate(gl.LeaderPrefab);

        GameHUD gameHUDUI = EvtaRio.Library.UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as Gunplay.UI.GameHUD;
        UIManager.HideUI(gameHUDUI);

        gl.Init();
        var pos = gl.GetRandomPos();

        for (int i = 0; i < gl.LeaderNumber; i++)
        {
            // Keeps each leader within 10 units on x and z and forces y to 0. For example, a point
            // at (30, 5, -20) gives x in [20, 40], z in [-30, -10] and y = 0.
            Vector3 tpos = new Vector3(Random.Range(pos.x - 10f, pos.x + 10f), 0, Random.Range(pos.z - 10f, pos.z + 10f));
            GameObject leader = GameObject.Instantiate(prefan);
            leader.transform.localScale = gl.TargetScale;
            GuiseLeaderController leadercon = leader.AddComponent<GuiseLeaderController>();
            leadercon.Spawn(i, tpos, BasedControllerManager.gameObject, GameplayCamp.EnemyCamp);
            gl.GetNowPosObject(pos, ref leadercon.NowPositionObject);

            GameObject shadow = ObjectPool.GetObjectFromPool(GroundShadowName);
            // Passing false keeps the shadow's local offset, so it sits at the leader's origin.
            shadow.transform.SetParent(leader.transform, false);
            BasedControllerManager.Controllers.Add(leader.GetComponent<GuiseLeaderController>());
        }

        GameObject.Destroy(prefan);
    }

    /// <summary>
    /// Uses the same GuiseLeaderRoot as InitializeGuiseLeader, with three differences: every leader
    /// spawns exactly at the random point, each takes the rotation of the "targetSize" child, and
    /// no shadows are added.
    /// </summary>
    public void InitializeFindTreasure()
    {
        GameObject r = CampConfiguration.transform.Find("GuiseLeaderRoot").gameObject;
        GuiseLeaderRoot gl = r.GetComponent<GuiseLeaderRoot>();
        GameObject prefan = GameObject.Instantiate(gl.LeaderPrefab);

        GameHUD gameHUDUI = EvtaRio.Library.UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as Gunplay.UI.GameHUD;
        UIManager.HideUI(gameHUDUI);

        gl.Init();

        GameObject tagaretSize = r.transform.Find("targetSize").gameObject;
        var pos = gl.GetRandomPos();
        var rotation = tagaretSize.transform.rotation;

        // The rotation is read before the child is hidden, and the hidden child is not used again.
        tagaretSize.SetActive(false);

        for(int i = 0; i < gl.LeaderNumber; i++)
        {
            GameObject leader = GameObject.Instantiate(prefan);
            leader.transform.localScale = gl.TargetScale;
            GuiseLeaderController leadercon = leader.AddComponent<GuiseLeaderController>();
            leadercon.Spawn(i, pos, BasedControllerManager.gameObject, GameplayCamp.EnemyCamp);

            leadercon.transform.rotation = rotation;
            gl.GetNowPosObject(pos, ref leadercon.NowPositionObject);
            BasedControllerManager.Controllers.Add(leader.GetComponent<GuiseLeaderController>());

        }

        GameObject.Destroy(prefan);
    }

    /// <summary>
    /// Clones the authored target under the controller manager, initializes the clone at the
    /// configured position and hides the authored original, so only the clone remains active.
    /// </summary>
    public void InitializeEscortTarget()
    {
        GameObject result = CampConfiguration.transform.Find("EscortTargetRoot").gameObject;
        EscortTargetRoot escortTargetRoot = result.GetComponent<EscortTargetRoot>();
        GameObject escortTarget = GameObject.Instantiate(escortTargetRoot.Target);
        escortTarget.transform.SetParent(BasedControllerManager.transform, false);
        escortTarget.name = "EscortTarget";
        EscortTarget et = escortTarget.AddComponent<EscortTarget>();
        et.Initialize(escortTargetRoot.TargetPosition);
        escortTargetRoot.Target.SetActive(false);
        BasedControllerManager.AddController(et);
    }
  
    /// <summary>
    /// The loop index is the camp, cast to byte. In HIJACKED_LEADERS mode the camp's first leader
    /// model is handed to Spawn and then destroyed in the scene. In every other mode the controller
    /// spawns with its default model.
    /// </summary>
    private BasedController[] SpawnBasedControllers(Transform pRoot, string path, int[] camps)
    {
        var controllers = new BasedController[camps.Length];

        GameObject src = GameObjectSpawner.SpawnPrefabFromResource(path);

        for (int i = 0; i < camps.Length; i++)
        {
            // A TrueSync-synced instantiation at the origin. Spawn is expected to place the
            // controller afterwards.
            GameObject obj = TrueSyncHolder.Instance.SyncedInstantiate(src, TSVector.InternalZero, TSQuaternion.identity);
            obj.transform.SetParent(pRoot);
            BasedController controller = obj.GetComponent<BasedController>();
            controller.SetCamp((byte)i);

            GameObject model = null;
            switch (MatchData.Instance.GetStageGameMode())
            {
                case GameMode.HIJACKED_LEADERS:
                    model = CampConfiguration.GetLeaderModel(i,0);
                    break;
                default:
                    break;
            }

            if (null != model)
            {
                controller.Spawn(i, model);
                GameObject.Destroy(model);
            }
            else
            {
                controller.Spawn(i);
            }
            controllers[i] = controller;
        }
        return controllers;
    }

     /// <summary>
     /// Overload for banners. Every controller gets camp 9. In KING_OF_THE_HILL and
     /// ACCUMULATED_SCORE the authored banner itself is passed to Spawn. The controller then copies
     /// the banner's position, scale and local rotation, and model is destroyed at the end of each
     /// iteration.
     /// </summary>
     private BasedController[] SpawnBasedControllers(Transform pRoot, string path, List<GameObject> listBanners)
    {
        var controllers = new BasedController[listBanners.Count];

        GameObject src = GameObjectSpawner.SpawnPrefabFromResource(path);

        for (int i = 0; i < controllers.Length; i++)
        {
            GameObject obj = TrueSyncHolder.Instance.SyncedInstantiate(src, TSVector.InternalZero, TSQuaternion.identity);
            obj.transform.SetParent(pRoot);
            BasedController controller = obj.GetComponent<BasedController>();
            controller.SetCamp((byte)9);

            GameObject model = null;
            switch (MatchData.Instance.GetStageGameMode())
            {
                case GameMode.HIJACKED_LEADERS:
                    model = CampConfiguration.GetLeaderModel(i,0);
                    break;
                case GameMode.KING_OF_THE_HILL:
                case GameMode.ACCUMULATED_SCORE:
                    model = listBanners[i];
                    break;
                default:
                    break;
            }

            if (null != model)
            {
                controller.Spawn(i, model);
            }
            else
            {
                controller.Spawn(i);
            }
            controller.gameObject.transform.position = listBanners[i].transform.position;
            controller.gameObject.transform.localScale = listBanners[i].transform.localScale;
            controller.gameObject.transform.localRotation = listBanners[i].transform.localRotation;

            controllers[i] = controller;
            GameObject.Destroy(model);
        }
        return controllers;
    }
    
#endregion

#region Projectiles

    /// <summary>
    /// For each TrueSync player, this looks up the equipped weapon and ensures its ammo pool
    /// exists. Weapon type 6 also pools the Weapon_Type6_Effect AOE, and type 8 pools the
    /// Weapon_Type8_Effect AOE. Players who share an ammo model share one pool.
    /// </summary>
    public void InitializeProjectiles()
    {
        for (int i = 0; i < TrueSyncHolder.Instance.Players.Count; i++)
        {
            TSPlayerInfo tsPlayerInfo = TrueSyncHolder.Instance.Players[i];

            var playerController = TrueSyncHolder.Instance.GetPlayer(tsPlayerInfo.Id);
            WeaponData weaponData = MatchData.Instance.GetPlayerStaticDataInfo(playerController.owner.Id).weaponData;
            var weapon = CynoFen.StaticBase<int, Gunplay.Data.WeaponData, WeaponDataManager>
                .Instance.Find(weaponData.Id.ToInt());

            SpawnProjectileControllers(weapon.AmmoModelName);

            if (weapon.Type == 6)
            {
                InitializeProjectilesAOEEffect(tsPlayerInfo);
            }

            if(weapon.Type == 8)
            {
                InitializeProjectilesRPGAOEEffect(tsPlayerInfo);
            }
        }
    }

    /// <summary>
    /// GetNextGrenadeLauncherHitWallCacheObject reads the same config key, so both resolve to this
    /// pool.
    /// </summary>
    public void InitializeProjectilesAOEEffect(TSPlayerInfo pPlayerInfo = null)
    {
        var lConfigData = CynoFen.StaticBase<string, ConfigData, ConfigDataManager>.Instance.Find("Weapon_Type6_Effect");

        AddParticleCache(lConfigData.Text);
    }

    /// <summary>
    /// GetNextRPGHitWallCacheObject reads the same config key, so both resolve to this pool.
    /// </summary>
    public void InitializeProjectilesRPGAOEEffect(TSPlayerInfo pPlayerInfo = null)
    {
        var lConfigData = CynoFen.StaticBase<string, ConfigData, ConfigDataManager>.Instance.Find("Weapon_Type8_Effect");

        AddParticleCache(lConfigData.Text);
    }
    

    /// <summary>
    /// The effect name must match a pool created by AddParticleCache or by one of the pool
    /// creators.
    /// </summary>
    public ParticleSystemExtension GetNextProjectilesAOECacheObject(string effectName)
    {
        GameObject obj = ObjectPool.GetObjectFromPool(effectName);
        obj.transform.SetParent(EffectCacheRoot.transform);
        return obj.GetComponent<ParticleSystemExtension>();
    }

    /// <summary>
    /// A null or empty name falls back to "Projectile". An empty pool is reserved before the
    /// asynchronous load, so repeated calls during loading return early. The real template is added
    /// in the load callback.
    /// </summary>
    public void SpawnProjectileControllers(string pAmmoModelName)
    {
        pAmmoModelName = string.IsNullOrEmpty(pAmmoModelName) ? "Projectile" : pAmmoModelName;
        if (ObjectPool.HasPools(pAmmoModelName))
        {
            return;
        }
        ObjectPool.CreateEmptyPools(pAmmoModelName, 1);

        var path = EffectTable.GetEffectPath(pAmmoModelName);

        GameObjectSpawner.AsyncSpawnFromResource(path, (prefab) =>
        {
            prefab.name = pAmmoModelName;
            ObjectPool.CreatePools(pAmmoModelName, prefab, 1);
        });
    }

    /// <summary>
    /// Uses the same fallback as SpawnProjectileControllers, so a null ammo name resolves to the
    /// "Projectile" pool.
    /// </summary>
    public ProjectileController GetNextProjectileCacheObject(string pAmmoModelName)
    {
        pAmmoModelName = string.IsNullOrEmpty(pAmmoModelName) ? "Projectile" : pAmmoModelName;
        GameObject obj = ObjectPool.GetObjectFromPool(pAmmoModelName);
        obj.transform.SetParent(EffectCacheRoot.transform);
        return obj.GetComponent<ProjectileController>();
    }

#endregion

#region Bullet Effects

    /// <summary>
    /// Effect table keys for the general bullet hit effects, which are also used as their pool
    /// names.
    /// </summary>
    public const string BULLET_HIT = "hit01";
    public const string BULLET_HIT_WALL = "hit02";
    public const string BULLET_HIT_ELECTR_TOWER = "hit03";

    public void InitializeGeneralBulletEffects()
    {
        CreateGeneralBulletEffectPool(BULLET_HIT);
        CreateGeneralBulletEffectPool(BULLET_HIT_WALL);
        CreateGeneralBulletEffectPool(BULLET_HIT_ELECTR_TOWER);
    }

    /// <summary>
    /// The template gets a ParticleSystemExtension and is stopped before pooling. Pooled copies
    /// therefore stay idle until a caller plays them.
    /// </summary>
    private void CreateGeneralBulletEffectPool(string pEffectName)
    {
        if (ObjectPool.HasPools(pEffectName))
        {
            return;
        }
        ObjectPool.CreateEmptyPools(pEffectName, 1);

        var path = EffectTable.GetEffectPath(pEffectName);

        GameObjectSpawner.AsyncSpawnFromResource(path, (prefab) =>
        {
            prefab.name = pEffectName;
            ParticleSystemExtension pse = prefab.AddComponent<ParticleSystemExtension>();
            pse.Stop();
            ObjectPool.CreatePools(pEffectName, prefab, 1);
        });
    }

    /// <summary>
    /// Defaults to the plain hit pool. Pass BULLET_HIT_ELECTR_TOWER or another pooled name to draw
    /// from that pool instead.
    /// </summary>
    public ParticleSystemExtension GetNextBulletHitCacheObject(string EffectName = BULLET_HIT)
    {
        string name = EffectName;
        GameObject obj = ObjectPool.GetObjectFromPool(name);
        obj.transform.SetParent(EffectCacheRoot.transform);
        return obj.GetComponent<ParticleSystemExtension>();
    }

    public ParticleSystemExtension GetNextBulletHitWallCacheObject()
    {
        string name = BULLET_HIT_WALL;
        GameObject obj = ObjectPool.GetObjectFromPool(name);
        obj.transform.SetParent(EffectCacheRoot.transform);
        return obj.GetComponent<ParticleSystemExtension>();
    }

    /// <summary>
    /// Reads the config entry on every call to resolve the pool name. Unlike the skill Get methods,
    /// this does not play the effect.
    /// </summary>
    public ParticleSystemExtension GetNextGrenadeLauncherHitWallCacheObject()
    {
        var lConfigData = CynoFen.StaticBase<string, ConfigData, ConfigDataManager>.Instance.Find("Weapon_Type6_Effect");
        string name = lConfigData.Text;
        GameObject obj = ObjectPool.GetObjectFromPool(name);
        obj.transform.SetParent(EffectCacheRoot.transform);
        return obj.GetComponent<ParticleSystemExtension>();
    }

    public ParticleSystemExtension GetNextRPGHitWallCacheObject()
    {
        var lConfigData = CynoFen.StaticBase<string, ConfigData, ConfigDataManager>.Instance.Find("Weapon_Type8_Effect");
        string name = lConfigData.Text;
        GameObject obj = ObjectPool.GetObjectFromPool(name);
        obj.transform.SetParent(EffectCacheRoot.transform);
        return obj.GetComponent<ParticleSystemExtension>();
    }

#endregion

#region Hit

    /// <summary>
    /// A skill id of -1 marks an empty slot and becomes null, which InitializeSkillRelatedCaches
    /// ignores. All three active skill slots are processed the same way.
    /// </summary>
    public void InitializeSkillCaches(int camp, byte pOwnerID, int pCharID)
    {
        var lCharData = CynoFen.StaticBase<int, CharData, CharDataManager>.Instance.Find(pCharID);
        var lSkillData = lCharData.ActiveSkill1 != -1
            ? CynoFen.StaticBase<int, SkillData, SkillDataManager>.Instance.Find(lCharData.ActiveSkill1)
            : null;
        InitializeSkillRelatedCaches(lSkillData);

        lSkillData = lCharData.ActiveSkill2 != -1
            ? CynoFen.StaticBase<int, SkillData, SkillDataManager>.Instance.Find(lCharData.ActiveSkill2)
            : null;
        InitializeSkillRelatedCaches(lSkillData);

        lSkillData = lCharData.ActiveSkill3 != -1
            ? CynoFen.StaticBase<int, SkillData, SkillDataManager>.Instance.Find(lCharData.ActiveSkill3)
            : null;
        InitializeSkillRelatedCaches(lSkillData);
    }

    /// <summary>
    /// This is the only skill Get method that activates the object explicitly. It does not play any
    /// particles.
    /// </summary>
    public SkillProjectileController GetNextSkillProjectileCacheObject(SkillData pSkillData)
    {
        GameObject obj = ObjectPool.GetObjectFromPool(pSkillData.SpawnedEffect);

        obj.SetActive(true);
        obj.transform.SetParent(EffectCacheRoot.transform);

        return obj.GetComponent<SkillProjectileController>();
    }

    /// <summary>
    /// Plays the effect when the object carries a ParticleSystemExtension. Objects without one,
    /// such as pooled spawners, are returned without being played.
    /// </summary>
    public GameObject GetNextSkillHitCacheObject(string pPrefabName)
    {
        GameObject obj = ObjectPool.GetObjectFromPool(pPrefabName);

        obj.transform.SetParent(EffectCacheRoot.transform);

        ParticleSystemExtension pse = obj.GetComponent<ParticleSystemExtension>();
        if (null != pse)
        {
            pse.Play(false);
        }

        return obj;
    }

    /// <summary>
    /// Same pattern as the other skill Get methods, keyed by the skill's WallHitEffect name.
    /// </summary>
    public GameObject GetNextSkillWallHitCacheObject(SkillData pSkillData)
    {
        GameObject obj = ObjectPool.GetObjectFromPool(pSkillData.WallHitEffect);

        obj.transform.SetParent(EffectCacheRoot.transform);

        ParticleSystemExtension pse = obj.GetComponent<ParticleSystemExtension>();
        if (null != pse)
        {
            pse.Play(false);
        }

        return obj;
    }

    /// <summary>
    /// Same pattern as the other skill Get methods, keyed by the skill's AOEEffect name.
    /// </summary>
    public GameObject GetNextSkillAOECacheObject(SkillData pSkillData)
    {
        GameObject obj = ObjectPool.GetObjectFromPool(pSkillData.AOEEffect);

        obj.transform.SetParent(EffectCacheRoot.transform);

        ParticleSystemExtension pse = obj.GetComponent<ParticleSystemExtension>();
        if (null != pse)
        {
            pse.Play(false);
        }

        return obj;
    }

    /// <summary>
    /// Same pattern as the other skill Get methods. The name is normally a skill's
    /// CastEffectSpawner key.
    /// </summary>
    public GameObject GetNextSkillCastCacheObject(string pPrefabName)
    {
        GameObject obj = ObjectPool.GetObjectFromPool(pPrefabName);

        obj.transform.SetParent(EffectCacheRoot.transform);

        ParticleSystemExtension pse = obj.GetComponent<ParticleSystemExtension>();
        if (null != pse)
        {
            pse.Play(false);
        }

        return obj;
    }

    /// <summary>
    /// Same pattern as the other skill Get methods. The name is normally an effect's LoopSpawner
    /// key.
    /// </summary>
    public GameObject GetNextEffectLoopCacheObject(string pPrefabName)
    {
        GameObject obj = ObjectPool.GetObjectFromPool(pPrefabName);

        obj.transform.SetParent(EffectCacheRoot.transform);

        ParticleSystemExtension pse = obj.GetComponent<ParticleSystemExtension>();
        if (null != pse)
        {
            pse.Play(false);
        }

        return obj;
    }

    /// <summary>
    /// Same pattern as the other skill Get methods. The name is normally an effect's AOEHitSpawner
    /// key.
    /// </summary>
    public GameObject GetNextEffectAOEHitCacheObject(string pPrefabName)
    {
        GameObject obj = ObjectPool.GetObjectFromPool(pPrefabName);

        obj.transform.SetParent(EffectCacheRoot.transform);

        ParticleSystemExtension pse = obj.GetComponent<ParticleSystemExtension>();
        if (null != pse)
        {
            pse.Play(false);
        }

        return obj;
    }

    /// <summary>
    /// For each droppable skill id, this pools the skill's hit spawner and the loop spawner of its
    /// first effect id. A null drop list does nothing.
    /// </summary>
    public void InitializeDropEffectCacheRoots()
    {
        if (MatchData.Instance.DropSkillEffectLists != null)
        {
            for (int skillIndex = 0; skillIndex < MatchData.Instance.DropSkillEffectLists.Count; skillIndex++)
            {
                SkillData skillData = null;
                if (CynoFen.StaticBase<int, SkillData, SkillDataManager>.Instance.TryGetValue(System.Linq.Enumerable.ElementAt(MatchData.Instance.DropSkillEffectLists, skillIndex), out skillData))
                {
                    AddParticleSpawnerCache(skillData.HitEffectSpawner);
                }

                EffectData effectData = null;
                if (skillData != null && CynoFen.StaticBase<int, EffectData, EffectDataManager>.Instance.TryGetValue(skillData.EffectIDs[0], out effectData))
                {
                    AddParticleSpawnerCache(effectData.LoopSpawner);
                }
            }
        }
    }

    /// <summary>
    /// A null skill returns immediately. Each Add call skips empty names and names that are already
    /// pooled, so repeating a skill adds nothing. Every effect id contributes its loop and AOE-hit
    /// spawners.
    /// </summary>
    public void InitializeSkillRelatedCaches(SkillData skillData)
    {
        if (skillData == null)
        {
            return;
        }

        InitializeSkillProjectiles(skillData);
        AddParticleCache(skillData.TriggerEffect);
        AddParticleSpawnerCache(skillData.HitEffectSpawner);
        AddParticleCache(skillData.WallHitEffect);
        AddParticleCache(skillData.AOEEffect);
        AddParticleSpawnerCache(skillData.CastEffectSpawner);

        for (int effectIndex = 0; effectIndex < skillData.EffectIDs.Length; effectIndex++)
        {
            var effectData = CynoFen.StaticBase<int, EffectData, EffectDataManager>.Instance.Find(skillData.EffectIDs[effectIndex]);

            AddParticleSpawnerCache(effectData.LoopSpawner);
            AddParticleSpawnerCache(effectData.AOEHitSpawner);
        }
    }

    /// <summary>
    /// Instant skills get no projectile pool when they have no spawned effect or when they track a
    /// target or fire in a fixed direction. For example, an INSTANT skill with TRACKING_TARGET
    /// returns here even if SpawnedEffect is set.
    /// </summary>
    private void InitializeSkillProjectiles(SkillData pSkillData)
    {
        if (pSkillData.SpawnType == (int)SkillSpawnType.INSTANT && (string.IsNullOrEmpty(pSkillData.SpawnedEffect) || 
        pSkillData.SkillTarget == (int)SkillTarget.TRACKING_TARGET || pSkillData.SkillTarget == (int)SkillTarget.FIXED_DIRECTION))
        {
            return;
        }

        if (string.IsNullOrEmpty(pSkillData.SpawnedEffect) || ObjectPool.HasPools(pSkillData.SpawnedEffect))
        {
            return;
        }

        ObjectPool.CreateEmptyPools(pSkillData.SpawnedEffect, 1);

        var path = EffectTable.GetEffectPath(SKILL_PROJECTILE_PREFAB_PATH);

        GameObjectSpawner.AsyncSpawnFromResource(path, (prefab)=>{
            GameObject obj = (GameObject)SkillService.CreateEffectPrefab(pSkillData.SpawnedEffect);
            // The shell is renamed to the SpawnedEffect name so that
            // GetNextSkillProjectileCacheObject finds it by that name.
            prefab.name = pSkillData.SpawnedEffect;
            obj.transform.SetParent(prefab.transform);
            ObjectPool.CreatePools(pSkillData.SpawnedEffect, prefab, 1);
        });
    }

    /// <summary>
    /// Builds the template synchronously, stops it and pools it at size 1. Empty names and names
    /// already pooled are skipped.
    /// </summary>
    private void AddParticleCache(string effectName)
    {
        if (string.IsNullOrEmpty(effectName) || ObjectPool.HasPools(effectName))
        {
            return;
        }

        ObjectPool.CreateEmptyPools(effectName, 1);
        GameObject prefab = (GameObject)SkillService.CreateEffectPrefab(effectName);
        ParticleSystemExtension pse = prefab.AddComponent<ParticleSystemExtension>();

        pse.Stop();
        ObjectPool.CreatePools(effectName, prefab, 1);
    }

    /// <summary>
    /// Each setting of the spawner references a particle prefab. Every prefab not yet pooled gets
    /// its own asynchronous pool keyed by its name. The spawner itself is pooled synchronously
    /// under effectName.
    /// </summary>
    private void AddParticleSpawnerCache(string effectName)
    {
        if (string.IsNullOrEmpty(effectName) || ObjectPool.HasPools(effectName))
        {
            return;
        }

        var ps = SkillService.CreateParticleSpawner(effectName);
        ObjectPool.CreateEmptyPools(effectName, 1);

        for (int i = 0; i < ps.Settings.Length; i++)
        {
            // Declared inside the loop, so each callback captures its own setting.
            ParticleSetting psetting = ps.Settings[i];
            if (!ObjectPool.HasPools(psetting.Prefab.name))
            {
                ObjectPool.CreateEmptyPools(psetting.Prefab.name, 1);            

                var path = EffectTable.GetEffectPath(psetting.Prefab.name);
                GameObjectSpawner.AsyncSpawnFromResource(path, (prefab)=>{
                    ParticleSystemExtension pse = prefab.AddComponent<ParticleSystemExtension>();
                    pse.Stop();
                    ObjectPool.CreatePools(psetting.Prefab.name, prefab, 1);
                });
            } 
        }

        ObjectPool.CreatePools(effectName, ps.gameObject, 1);
    }

#endregion

    /// <summary>
    /// Creates a new root-level GameObject to host the component.
    /// </summary>
    private T CreateComponent<T>(string pGameObjectName) where T : MonoBehaviour
    {
        GameObject obj = new GameObject(pGameObjectName);
        return obj.AddComponent<T>();
    }

    /// <summary>
    /// Linear search by TrueSync id. Returns null when no player matches.
    /// </summary>
    private TSPlayerInfo GetTSPlayerInfo(byte ownerID)
    {
        TSPlayerInfo tsPlayerInfo = null;
        for (int j = 0; j < TrueSyncHolder.Instance.Players.Count; j++)
        {
            tsPlayerInfo = TrueSyncHolder.Instance.Players[j];
            if (tsPlayerInfo.Id == ownerID)
            {
                return tsPlayerInfo;
            }
        }
        return null;
    }

#region Debug Methods

    /// <summary>
    /// Pre-warms the pools for every skill in the skill table, whatever character is passed.
    /// </summary>
    public void InitializeSkillCachesForDebug(int camp, byte pOwnerID, int pCharID)
    {
        TSPlayerInfo playerInfo1 = new TSPlayerInfo((byte)0, "Char01");

        if (playerInfo1 == null)
        {
            return;
        }

        var skillDatas = CynoFen.StaticBase<int, SkillData, SkillDataManager>.Instance.ToArray();

        for (int i = 0; i < skillDatas.Length; i++)
        {
            InitializeSkillRelatedCaches(skillDatas[i]);
        }
    }

    /// <summary>
    /// Ensures the ammo pool for one player's weapon. It uses the same lookup as
    /// InitializeProjectiles but pools no AOE effects.
    /// </summary>
    public void CreateEnemyCache(TSPlayerInfo _playerInfo)
    {
        TSPlayerInfo enemyPlayerInfo = _playerInfo;

        var playerController = TrueSyncHolder.Instance.GetPlayer(enemyPlayerInfo.Id);
        WeaponData weaponData = MatchData.Instance.GetPlayerStaticDataInfo(playerController.owner.Id).weaponData;
        var weapon = CynoFen.StaticBase<int, Gunplay.Data.WeaponData, WeaponDataManager>
            .Instance.Find(weaponData.Id.ToInt());
        WeaponUpgradeData lDynamicWeaponData = WeaponUpgradeDataManager.Instance.GetAccumulatedUpgradeData(
                weaponData.Id.ToInt(), weaponData.Level);

        SpawnProjectileControllers(weapon.AmmoModelName);
    }

    public void CreateEnemyHitEffects(TSPlayerInfo _playerInfo)
    {
    }

#endregion

#region Stage Random
    /// <summary>
    /// Resets the three lists. Each buff entry creates a drop template and a loop template, and
    /// only a new name gets a pool. An entry whose two pools both exist (a repeated entry) adds
    /// nothing; one with a single existing pool keeps an inactive template for it, so the two lists
    /// pair by index. The shuffled index list is built last.
    /// </summary>
    public void InitializeStageRandomBuff()
    {
        RandomBuffList = new List<int>();
        StageDropBuffs = new List<StageRandomDropBuffObject>();
        StageLoopBuffs = new List<GameObject>();
        
        for (int i = 0; i < MatchData.Instance.StageRandomBuffList.Count; i++)
        {
            GameObject obj = null;
            StageRandomBuffData tStageRandomBuffData = MatchData.Instance.StageRandomBuffList[i];
            if (ObjectPool.HasPools(tStageRandomBuffData.DropEffects) && ObjectPool.HasPools(tStageRandomBuffData.LoopEffects))
            {
                continue;
            }
            //掉落的特效
            if (!ObjectPool.HasPools(tStageRandomBuffData.DropEffects))
            {
                ObjectPool.CreateEmptyPools(tStageRandomBuffData.DropEffects, 1);                
                obj = SkillService.CreateEffectPrefab(tStageRandomBuffData.DropEffects);
                // The drop template carries the skill id and duration, which RandomBuff copies
                // onto each pooled drop.
                StageRandomDropBuffObject tStageRandomDropBuff = obj.AddComponent<StageRandomDropBuffObject>();
                tStageRandomDropBuff.SetSkillID(tStageRandomBuffData.SkillID);
                tStageRandomDropBuff.SetDuration(tStageRandomBuffData.Duration);
                ObjectPool.CreatePools(tStageRandomBuffData.DropEffects, obj, 1);
                StageDropBuffs.Add(tStageRandomDropBuff);
            }
            else
            {
                obj = SkillService.CreateEffectPrefab(tStageRandomBuffData.DropEffects);
                obj.SetActive(false);
                StageRandomDropBuffObject tStageRandomDropBuff = obj.AddComponent<StageRandomDropBuffObject>();
                tStageRandomDropBuff.SetSkillID(tStageRandomBuffData.SkillID);
                tStageRandomDropBuff.SetDuration(tStageRandomBuffData.Duration);
                StageDropBuffs.Add(tStageRandomDropBuff);
            }
            //吸收者的特效
            if (!ObjectPool.HasPools(tStageRandomBuffData.LoopEffects))
            {
                ObjectPool.CreateEmptyPools(tStageRandomBuffData.LoopEffects, 1);                
                obj = SkillService.CreateEffectPrefab(tStageRandomBuffData.LoopEffects);
                ObjectPool.CreatePools(tStageRandomBuffData.LoopEffects, obj, 1);
                StageLoopBuffs.Add(obj);
            }
            else
            {
                obj = SkillService.CreateEffectPrefab(tStageRandomBuffData.LoopEffects);
                obj.SetActive(false);
                StageLoopBuffs.Add(obj);
            }           
        }
        RandomBuffList = GetRandomBuffList();
    }

    /// <summary>
    /// Drops a buff at the dead player's position when the roll is below Drop_Probability and the
    /// index list is not empty. For example, a value of 30 drops when the roll is 0–29. The chosen
    /// index is then removed.
    /// </summary>
    public void RandomBuff(Transform pos, CharacterInputController DeadPlayer)
    {
        int rand = UnityEngine.Random.Range(0, 100); //反正是随机0~100
        if (rand < CynoFen.StaticBase<string, ConfigData, ConfigDataManager>.Instance.Find("Drop_Probability").GetValueToInt() && RandomBuffList.Count != 0)
        {

            int index = UnityEngine.Random.Range(0, RandomBuffList.Count); //影响有哪个随机BUFF 掉落
            // Pools are keyed by template name, so the template's name selects the matching pool.
            StageRandomDropBuffObject tStageRandomDropBuffObject = ObjectPool.GetObjectFromPool(StageDropBuffs[RandomBuffList[index]].name).GetComponent<StageRandomDropBuffObject>();
            tStageRandomDropBuffObject.SetSkillID(StageDropBuffs[RandomBuffList[index]].SkillID);
            tStageRandomDropBuffObject.SetDuration(StageDropBuffs[RandomBuffList[index]].Duration);
            GameObject AbsorbEffects = ObjectPool.GetObjectFromPool(StageLoopBuffs[RandomBuffList[index]].name);
            tStageRandomDropBuffObject.transform.SetParent(EffectCacheRoot.transform);
            AbsorbEffects.transform.SetParent(EffectCacheRoot.transform);
            // The drop starts at the dead player's position and carries its paired absorb effect,
            // its buff index and the dead player.
            tStageRandomDropBuffObject.StartDrop(pos.position, AbsorbEffects,RandomBuffList[index], DeadPlayer);
            RandomBuffList.RemoveAt(index);
            
        }
    }
 
    /// <summary>
    /// Draws the indices 0..count-1 in random order without repeats. For example, a count of 3
    /// might produce [2, 0, 1].
    /// </summary>
    private List<int> GetRandomBuffList()
    {
        
        List<int> r_List = new List<int>();
        List<int> return_List = new List<int>();
        for(int i = 0; i < StageLoopBuffs.Count; i++)
        {
            r_List.Add(i);
        }
        while (r_List.Count !=0)
        {
            int rand = UnityEngine.Random.Range(0, r_List.Count);
            return_List.Add(r_List[rand]);
            r_List.RemoveAt(rand);
        }
        return return_List;
    }
#endregion

#region 3_VS_3
    /// <summary>
    /// Variant for modes with several leaders per camp. The controller count comes from the camp
    /// configuration, not from LeaderCamps.
    /// </summary>
    public void InitializeMoreLeaders()
    {
        var lLeaderControllers = SpawnMoreLeaderControllers(BasedControllerManager.transform, "Prefab/Leader/LeaderController", LeaderCamps);
        BasedControllerManager.AddControllers(lLeaderControllers);
    }

    /// <summary>
    /// Index 0 goes to camp 0 and every later index to camp 1. For example, a camp length of 3
    /// gives camps 0, 1 and 1. When a camp has no models left, the controller is still instantiated
    /// but its slot in the array stays null.
    /// </summary>
    private LeaderController[] SpawnMoreLeaderControllers(Transform pRoot, string path, int[] camps)
    {
        var controllers = new LeaderController[CampConfiguration.GetCampLength()];

        GameObject src = GameObjectSpawner.SpawnPrefabFromResource(path);

        int leaderID = 0;

        for (int i = 0; i < controllers.Length; i++)
        {
            // Only the first controller belongs to camp 0.
            int camp = i == 0 ? 0 :1;

            TSVector spPos;
            spPos = CampConfiguration.GetRandomRoomSpawnPoint(camp);

            GameObject obj = TrueSyncHolder.Instance.SyncedInstantiate(src, TSVector.InternalZero, TSQuaternion.identity);
            obj.transform.SetParent(pRoot);
            LeaderController controller = obj.GetComponent<LeaderController>();
            controller.SetLeaderCampName((byte)camp, leaderID);

            if (CampConfiguration.GetCampLeaderLength(camp) > 0)
            {
                // CampDataの経由して、プレファブを指定用する
                controller.Spawn(leaderID, CampConfiguration.GetLeaderModel(camp, 0));

                controller.gameObject.transform.position = CampConfiguration.GetLeaderModel(camp, 0).transform.position;
                controllers[leaderID] = controller;


                // Destroy is deferred to the end of the frame, but RemoveAt takes effect at once.
                // The next leader of the same camp therefore takes the next model at index 0.
                GameObject.Destroy(CampConfiguration.GetLeaderModel(camp,0));
                CampConfiguration.GetLeaderModelList(camp).RemoveAt(0);
            }

          
            leaderID++;
        }

        return controllers;
    }
    #endregion
}
}
