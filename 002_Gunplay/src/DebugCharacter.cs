/*
 * Builds a preview scene for one character. Start spawns the character and puts the chosen weapon
 * on its right-hand anchor. A coroutine started in Awake first downloads the skill and effect
 * lists to local storage, and only then spawns a dummy enemy and initializes the shared holders.
 * OnGUI draws weapon-type and animation buttons that drive the character's state controller, and
 * Update turns the character by mouse drag and zooms the main camera. A skill runs as a callback
 * chain: cast spawner, a projectile flying to the enemy, then hit, area and looping effects on the
 * enemy; the buff buttons run a similar drop-then-loop chain.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Gunplay.Character;
using Gunplay.Game;
using UnityEngine.AI;
using Gunplay.Data;

public class DebugCharacter : MonoBehaviour {

    #region Instance Variables: 

    // Inspector:
    public GameObject charPrefab;
	public GameObject weaponPrefab;
    public GameObject enemyPrefab;
    public GameObject CastSpawner;
    public GameObject FlyEffect;
    /// <summary>
    /// Copied onto each projectile's DebugFly when PlayFlyParticle spawns it.
    /// </summary>
    public FlyMode flyMode;
    public GameObject HitSpawner;
    public GameObject AOEEffect;
    public GameObject LoopSpawner;
    public GameObject DropBuffEffect;
    public GameObject LoopBuffEffect;

    // Camera:
    [SerializeField]
	private Camera MainCamera;

    /// <summary>
    /// Hidden in Awake. The Skill Camera button swaps which of this camera and MainCamera is
    /// active.
    /// </summary>
    [SerializeField]
    private Camera SkillCamera;
	/// <summary>
	/// Zoom keeps MainCamera's z inside [-20, -1], moving 0.5 for each frame that has scroll input.
	/// </summary>
	private const float CAMERA_MIN_Z = -20f;
	private const float CAMERA_MAX_Z = -1f;
	private const float CAMERA_ZOOM_SPEED = 0.5f;

	// Game Objects:
	private GameObject charGobj;
    /// <summary>
    /// Stays null until LocalLoading runs after both downloads finish, so the enemy is absent
    /// during the first frames even though Start has already run.
    /// </summary>
    private GameObject enemyGobj;
    private GameObject weaponGobj;
    private GameObject castSpawnerGobj;
    /// <summary>
    /// Holds the latest projectile; a projectile's hit callback first sets it to that projectile.
    /// PlayHitAndAOE reads this object and then destroys it.
    /// </summary>
    private GameObject FlyParticleGobj;
    private GameObject DropBuffEffectGobj;
    private GameObject LoopBuffEffectGobj;
    private GameObject HitSpawnerGobj;
    private GameObject AOEParticleGobj;
    /// <summary>
    /// Holds the loop spawner instance, and LoopParticleGobjList the loop particles it emits.
    /// StopLoop destroys both.
    /// </summary>
    private GameObject LoopSpawnerGobj;
    private List<GameObject> LoopParticleGobjList = new List<GameObject>();

    // Scripts:
    private CharacterInputController charInputController;
	private CharacterStateController charStateController;
    private CharacterStateController enemyStateController;
    private Animator charAnimator;
	private WeaponReference weaponRef;

    // Variables:
    private string[] weaponTypeNameArray = new string[] { "Handgun", "Rifle" };
    /// <summary>
    /// Toolbar index: 0 selects the handgun animator layers 1 and 2, and 1 selects the rifle layers
    /// 3 and 4.
    /// </summary>
    private int curAnimType = 0;
    /// <summary>
    /// Holds the index from before this OnGUI pass; layer weights change only when the two values
    /// differ.
    /// </summary>
    private int prevAnimType = 0;
    /// <summary>
    /// Mouse x from the previous frame of a left-button drag. Each frame's difference turns the
    /// character.
    /// </summary>
    private float prevMouseX;
    /// <summary>
    /// Captured in Start; a middle click restores it.
    /// </summary>
    private float cameraDefaultZ;
    /// <summary>
    /// Stepped manually in Update in TrueSync's input, pre-update, update order. Null or disabled
    /// entries are skipped.
    /// </summary>
    private List<TrueSync.TrueSyncBehaviour> behaviourList = new List<TrueSync.TrueSyncBehaviour>();
    private bool DropBuff = false;

    // Delegate:
    private System.Action PlayFlyParticleAction;
    /// <summary>
    /// Cached in Start, so the same delegate instances are subscribed to the spawner callbacks and
    /// invoked by the projectile callbacks.
    /// </summary>
    private System.Action PlayHitAndAOEAction;

    #endregion

    #region Lifecycle

    private void Awake()
    {
        // Starts hidden, so only MainCamera renders.
        SkillCamera.gameObject.SetActive(false);
        // Runs alongside Start over several frames. The enemy and the holders exist only after
        // this coroutine finishes.
        StartCoroutine(StartDownload());
    }

    void Start () {
        // Spawner prefabs that lack a ParticleSpawner are set to null here, so the later checks
        // skip their effects.
        CheckSpawners();
        cameraDefaultZ = MainCamera.transform.position.z;

        #region 角色初始化:

        if (charPrefab != null)
        {
            charGobj = Instantiate(charPrefab);
			charGobj.transform.Rotate(Vector3.up, 180f);
            // The input controller is added at runtime and given owner id 0. Every spawner later
            // takes this id through SetOwnerID.
            charInputController = charGobj.AddComponent<CharacterInputController>();
            charInputController.owner = new TrueSync.TSPlayerInfo(0, string.Empty);
            charStateController = charGobj.GetComponent<CharacterStateController>();
            charAnimator = charGobj.GetComponentInChildren<Animator>();
        }

		// Without a state controller, Start stops here, and OnGUI and Update return at once every
		// frame.
		if (charStateController == null)
		{
			Debug.LogError("生出來的角色上面沒有CharacterStateController，請確認是否為角色Prefab");
			return;
		}

		#endregion

		#region 武器初始化:

		if (weaponPrefab != null)
		{
			// DestroyImmediate is required here: Destroy only takes effect at frame end, so
			// childCount would never drop and this loop would never end.
			while (charStateController.RightWeaponAnchor.childCount != 0)
			{
				DestroyImmediate(charStateController.RightWeaponAnchor.GetChild(0).gameObject);
			}

			// The rotation is reset and the parent set with worldPositionStays false. The weapon
			// then keeps its prefab position as a local offset on the anchor, with no local
			// rotation.
			weaponGobj = Instantiate(weaponPrefab);
			weaponGobj.transform.rotation = Quaternion.identity;
			weaponGobj.transform.SetParent(charStateController.RightWeaponAnchor, false);
			weaponRef = weaponGobj.GetComponentInChildren<WeaponReference>();
		}

		// A missing WeaponReference also ends Start early, before the cast spawner, the cached
		// delegates and IdleState.IsStartBattle are set.
		if(weaponRef == null)
		{
			Debug.LogError("生出來的武器上面沒有WeaponReference，請確認是否為武器Prefab");
            return;
		}

        #endregion

        if (CastSpawner)
        {
            castSpawnerGobj = Instantiate(CastSpawner);
            castSpawnerGobj.transform.SetParent(gameObject.transform.parent);
        }
        PlayFlyParticleAction = PlayFlyParticle;
        PlayHitAndAOEAction = PlayHitAndAOE;
        // Set last, so it becomes true only when both the character and the weapon were set up.
        IdleState.IsStartBattle = true;
    }

    void CheckSpawners()
    {
        if (CastSpawner != null && CastSpawner.GetComponent<ParticleSpawner>() == null)
        {
            CastSpawner = null;
            Debug.LogError("CastSpawner didn't have ParticleSpawner attached!");
        }

        if (HitSpawner != null && HitSpawner.GetComponent<ParticleSpawner>() == null)
        {
            HitSpawner = null;
            Debug.LogError("HitSpawner didn't have ParticleSpawner attached!");
        }

        if (LoopSpawner != null && LoopSpawner.GetComponent<ParticleSpawner>() == null)
        {
            LoopSpawner = null;
            Debug.LogError("LoopSpawner didn't have ParticleSpawner attached!");
        }
    }

    #endregion

    #region UI:
    
	private void UpdateAnimTypeToolbar()
	{
        // The style is rebuilt on every OnGUI call and sized from the screen: at 1080 px height a
        // tab is 54 px tall with font size 27. Every text state is yellow, so selected and
        // unselected tabs differ only in their background.
        var _Style = new GUIStyle("Button");
        _Style.fixedHeight = Screen.height * 0.05f;
        _Style.fontSize = (int)(_Style.fixedHeight * 0.5f);

        _Style.normal.textColor = Color.yellow;
        _Style.active.textColor = Color.yellow;
        _Style.hover.textColor = Color.yellow;
        _Style.focused.textColor = Color.yellow;
        _Style.onNormal.textColor = Color.yellow;
        _Style.onActive.textColor = Color.yellow;
        _Style.onHover.textColor = Color.yellow;
        _Style.onFocused.textColor = Color.yellow;

        prevAnimType = curAnimType;
		curAnimType = GUILayout.Toolbar(curAnimType, weaponTypeNameArray, _Style);

		if (prevAnimType != curAnimType)
		{
			// Each weapon type turns its own pair of layers fully on and the other pair off. Until
			// the first change, the animator's existing weights apply.
			switch (curAnimType)
			{
				case 0:
                    charAnimator.SetLayerWeight(1, 1f); 
					charAnimator.SetLayerWeight(2, 1f); 
					charAnimator.SetLayerWeight(3, 0f);
					charAnimator.SetLayerWeight(4, 0f);
					break;
				case 1:
                    charAnimator.SetLayerWeight(1, 0f);
                    charAnimator.SetLayerWeight(2, 0f);
                    charAnimator.SetLayerWeight(3, 1f);
                    charAnimator.SetLayerWeight(4, 1f);
					break;
			}
		}
	}

    private void UpdateAnimButtons()
	{
        var _Style = new GUIStyle("Button");
        // Buttons take 10% of the screen width and 5% of its height, e.g. 192 by 54 at 1920x1080.
        _Style.fixedWidth = Screen.width * 0.1f;
        _Style.fixedHeight = Screen.height * 0.05f;
        _Style.fontSize = (int)(_Style.fixedHeight * 0.5f);

        var _LabelStyle = new GUIStyle("TextArea");
        _LabelStyle.fixedWidth = Screen.width * 0.1f;
        _LabelStyle.fixedHeight = Screen.height * 0.05f;
        _LabelStyle.fontSize = (int)(_LabelStyle.fixedHeight * 0.7f);

        // Idle

        if (GUILayout.Button("Idle", _Style))
        {
            // Idle simply stops run, attack and carry.
            ResetAnimatorParams();
        }

        // In each row, the second button is evaluated only when the first was not clicked in this
        // event, so one click triggers one action.
        GUILayout.BeginHorizontal();

        // Run
        if (GUILayout.Button("Run", _Style))
        {
            charStateController.PlayRun();

        }
        else if (GUILayout.Button("Stop Run", _Style))
        {
			charStateController.StopRun();
        }

        GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
        
        // Attack
		if (GUILayout.Button("Attack", _Style))
        {
			// Attack first clears carry, then also plays every particle system on the weapon.
			charStateController.StopCarry();
            charStateController.PlayAttack();
            if (weaponRef != null)
            {
                weaponRef.PlayAllParticleSystem();
            }
        }
        else if (GUILayout.Button("Stop Attack", _Style))
        {
			charStateController.StopAttack();
        }

        GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();

        // Carry
        if (GUILayout.Button("Carry", _Style))
        {
            charStateController.PlayCarry();
        }
        else if (GUILayout.Button("Stop Carry", _Style))
        {
            charStateController.StopCarry();
        }

        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();

        // Reload
        if (GUILayout.Button("Reload", _Style))
        {
            // Reload is played with a fixed 1.5 argument. Stop Reload also clears run, attack and
            // carry.
            charStateController.PlayReload(1.5f);
        }
        else if (GUILayout.Button("Stop Reload", _Style))
        {
            charStateController.StopReload();
            ResetAnimatorParams();
        }

        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();

        // Dead
        if (GUILayout.Button("Dead", _Style))
        {
            charStateController.Dead();
        }
        else if (GUILayout.Button("Revive", _Style))
        {
            // Run, attack and carry are cleared before Revive.
            ResetAnimatorParams();
            charStateController.Revive();
        }

        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();

        // Skill
        if (GUILayout.Button("Play Skill", _Style))
        {
            if (CastSpawner && enemyGobj != null)
            {
                // The character turns to face the enemy before casting.
                charGobj.transform.LookAt(enemyGobj.transform);
                // Each click makes a fresh spawner. Every particle it emits is attached to the
                // character by PerformNextCastEffect, and when the spawner ends, PlayFlyParticle
                // launches the projectile.
                var _Spawner = Instantiate(CastSpawner);
                _Spawner.transform.SetParent(gameObject.transform.parent);
                var _Script = _Spawner.GetComponent<ParticleSpawner>();
                _Script.SetOwnerID(charInputController.owner.Id);
                _Script.SetTargetGameObject(charInputController.gameObject);
                _Script.OnParticleSpawnCallback += PerformNextCastEffect;
                _Script.OnEndCallback += PlayFlyParticleAction;
                _Script.BeginSpawn();

            }
        }

        // Stop Skill
        if (GUILayout.Button("Stop Loop", _Style))
        {
            StopLoop();
        }

        if (GUILayout.Button("Skill Camera", _Style))
        {
            if (SkillCamera.gameObject.activeSelf)
            {
                MainCamera.gameObject.SetActive(true);
                SkillCamera.gameObject.SetActive(false);
            }
            else
            {
                MainCamera.gameObject.SetActive(false);
                SkillCamera.gameObject.SetActive(true);
            }
        }

        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();

        // Drop Buff
        if (GUILayout.Button("Drop Buff", _Style))
        {
            // Any earlier loop buff is removed before a new drop starts, so the reference then
            // tracks only the new one.
            if (LoopBuffEffectGobj != null)
            {
                Destroy(LoopBuffEffectGobj);
            }
            if (DropBuffEffect)
            {
                PlayDropBuffParticle();
            }
        }

        // Remove Buff
        if (GUILayout.Button("Kill Buff", _Style))
        {
            Destroy(LoopBuffEffectGobj);
        }

        GUILayout.EndHorizontal();
    }

    private void ResetAnimatorParams()
	{
		charStateController.StopRun();
		charStateController.StopAttack();
		charStateController.StopCarry();
	}

	private void OnGUI()
	{
		// Set only by a successful Start; without it, no UI is drawn.
		if (charStateController == null) { return; }

		UpdateAnimTypeToolbar();

        GUILayout.Space(Screen.height * 0.01f);

		UpdateAnimButtons();
    }

    #endregion

    #region Input

	private void Update()
	{
		if (charStateController == null) { return; }

		// 旋轉角色:
		if(Input.GetMouseButtonDown(0))
		{
			prevMouseX = Input.mousePosition.x;
		}

		if(Input.GetMouseButton(0))
		{
			// One degree per pixel of drag, negated: dragging 10 px to the right turns the
			// character -10 degrees about the up axis.
			var _XDifference = Input.mousePosition.x - prevMouseX;
			charGobj.transform.Rotate(Vector3.up, -_XDifference);
			prevMouseX = Input.mousePosition.x;
		}
		
		// 攝影機Zoom in/out:
		var _NewCameraPos = MainCamera.transform.position;

		// Scrolling up adds 0.5 to z and scrolling down subtracts 0.5. A middle click resets z
		// only in a frame with no scroll input.
		if (Input.mouseScrollDelta.y > 0f)
		{
			_NewCameraPos.z += CAMERA_ZOOM_SPEED;
		}
		else if(Input.mouseScrollDelta.y < 0f)
		{
			_NewCameraPos.z -= CAMERA_ZOOM_SPEED;
		}
		else if (Input.GetMouseButtonDown(2))
		{
			_NewCameraPos.z = cameraDefaultZ;
		}

		// From z = -1.2, one scroll up gives -0.7, which is set back to the -1 limit.
		if (_NewCameraPos.z > CAMERA_MAX_Z)
		{
			_NewCameraPos.z = CAMERA_MAX_Z;
		}
		else if (_NewCameraPos.z < CAMERA_MIN_Z)
		{
			_NewCameraPos.z = CAMERA_MIN_Z;
		}

		MainCamera.transform.position = _NewCameraPos;

        // TrueSync Updateまとめ
        for (int i = 0; i < behaviourList.Count; ++i)
        {
            TrueSync.TrueSyncBehaviour item = behaviourList[i];

            // Each behaviour gets input, pre-update and update, in that order, before the next
            // behaviour is handled.
            if (item != null && item.isActiveAndEnabled )
            {
                item.OnSyncedInput();
                item.OnPreSyncedUpdate();
                item.OnSyncedUpdate();
            }
        }
    }

    #endregion

    #region Logic

    public void PlayFlyParticle()
    {
        // Reached as the cast spawner's end callback. It replays the attack and launches the
        // projectile from the weapon's position, aimed at where the enemy stands at launch and
        // given the enemy as its target.
        charStateController.PlayAttack();
        if (FlyEffect)
        {
            FlyParticleGobj = Instantiate(FlyEffect);
            FlyParticleGobj.transform.position = charGobj.GetComponentInChildren<WeaponReference>().transform.position;
            // The trigger collider lets the projectile meet the enemy's trigger box, after which
            // DebugFly calls PlayHitAndAOE.
            var _Collider = FlyParticleGobj.AddComponent<SphereCollider>();
            _Collider.isTrigger = true;
            var _DebugFly = FlyParticleGobj.AddComponent<DebugFly>();
            _DebugFly.targetPos = enemyGobj.transform.position;
            var _FlyGobj = FlyParticleGobj;
            _DebugFly.TriggerEnterCallBack += () => { FlyParticleGobj = _FlyGobj; PlayHitAndAOEAction(); };
            _DebugFly.flyMode = flyMode;
            _DebugFly.FlyType = true;
            _DebugFly.targetGobj = enemyGobj;

            // 特效朝向調整
            var _AlwaysFacingCameraList = FlyParticleGobj.GetComponentsInChildren<AlwaysFacingCamera>(true);
            // Every AlwaysFacingCamera, inactive children included, gets the character as its
            // owner.
            for (int i = 0; i < _AlwaysFacingCameraList.Length; i++)
            {
                _AlwaysFacingCameraList[i].SetOwner(charGobj.transform);
            }
        }
    }

    private void PlayNextHitEffect(ParticleSpawner pSpawner, ParticleSetting pParticleSetting)
    {
        // Called once per particle the hit spawner emits. The effect is attached to the enemy at
        // the setting's model position and all its particle systems are started; the field keeps
        // only the latest one.
        HitSpawnerGobj = Instantiate(pParticleSetting.Prefab);

        AttachParticleToModelPos(enemyGobj, pParticleSetting, HitSpawnerGobj);

        var _ParticleSystemArray = HitSpawnerGobj.GetComponentsInChildren<ParticleSystem>();
        for (int _Index = 0; _Index < _ParticleSystemArray.Length; _Index++)
        {
            _ParticleSystemArray[_Index].Play();
        }
    }

    private void PlayNextLoopEffect(ParticleSpawner pSpawner, ParticleSetting pParticleSetting)
    {
        // The particle is kept in the list, so LoopSpawnerGobj still holds the spawner for StopLoop.
        var _LoopParticleGobj = Instantiate(pParticleSetting.Prefab);
        LoopParticleGobjList.Add(_LoopParticleGobj);

        AttachParticleToModelPos(enemyGobj, pParticleSetting, _LoopParticleGobj);

        var _ParticleSystemArray = _LoopParticleGobj.GetComponentsInChildren<ParticleSystem>();
        for (int _Index = 0; _Index < _ParticleSystemArray.Length; _Index++)
        {
            _ParticleSystemArray[_Index].Play();
        }
    }

    public void PlayHitAndAOE()
    {
        // The hit point is read from the enemy's chest bone before the projectile is destroyed.
        FlyParticleGobj.GetComponent<DebugFly>().FlyType = false;
        var _HitPos = CharService.GetTransform(enemyGobj.transform, "Bip001 Spine1").position;
        Destroy(FlyParticleGobj);
        if (HitSpawner)
        {
            var _Spawner = Instantiate(HitSpawner);
            _Spawner.transform.SetParent(gameObject.transform.parent);
            var _Script = _Spawner.GetComponent<ParticleSpawner>();
            _Script.SetOwnerID(charInputController.owner.Id);
            _Script.OnParticleSpawnCallback += PlayNextHitEffect;
            _Script.BeginSpawn();
        }

        if (AOEEffect)
        {
            // The previous area effect is replaced, not stacked.
            if (AOEParticleGobj)
            {
                Destroy(AOEParticleGobj);
            }
            AOEParticleGobj = Instantiate(AOEEffect);
            AOEParticleGobj.transform.position = _HitPos;
            // With worldPositionStays false, _HitPos becomes a local position under the parent.
            AOEParticleGobj.transform.SetParent(gameObject.transform.parent, false);
        }
        if (LoopSpawner != null)
        {
            StopLoop();

            // A hit also replaces any running loop spawner. Each particle it emits goes to
            // PlayNextLoopEffect on the enemy.
            LoopSpawnerGobj = Instantiate(LoopSpawner);
            LoopSpawnerGobj.transform.SetParent(gameObject.transform.parent);
            var _Script = LoopSpawnerGobj.GetComponent<ParticleSpawner>();
            _Script.SetOwnerID(charInputController.owner.Id);
            _Script.OnParticleSpawnCallback += PlayNextLoopEffect;
            _Script.BeginSpawn();
        }
    }

    private void StopLoop()
    {
        if (LoopSpawnerGobj != null)
        {
            Destroy(LoopSpawnerGobj);
        }
        for (int _Index = 0; _Index < LoopParticleGobjList.Count; _Index++)
        {
            Destroy(LoopParticleGobjList[_Index]);
        }
        LoopParticleGobjList.Clear();
    }

    #endregion

    #region Download&Load

    IEnumerator StartDownload() // 固定寫法
    {
        // Unity runs each nested download to completion, so both files are saved in order and
        // LocalLoading starts only after both.
        yield return DownloadFile("SkillList");
        yield return DownloadFile("EffectList");
        LocalLoading();
    }

    private void LocalLoading()
    {
        #region 敵人初始化:

        if (enemyPrefab != null)
        {
            enemyGobj = Instantiate(enemyPrefab);
            // The enemy stands 30 units along x, turned 180 degrees, with a 3 by 8.5 by 3 trigger
            // box. Its center at y 4.23 puts the box's bottom at y -0.02.
            enemyGobj.transform.position = new Vector3(30f, 0f, 0f);
            enemyGobj.transform.Rotate(Vector3.up, 180f);
            var _BoxCollider = enemyGobj.AddComponent<BoxCollider>();
            _BoxCollider.isTrigger = true;
            _BoxCollider.size = new Vector3(3.0f, 8.5f, 3.0f);
            _BoxCollider.center = new Vector3(0, 4.23f, 0);
            // The enemy gets an obstacle simulator on the OBSTACLE layer with all its collisions
            // ignored, attached through SceneCollisionBehaviour.
            var _Simulator = new ObstacleSimulator("Enemy");
            _Simulator.SetLayer(LayerMask.NameToLayer("OBSTACLE"));
            CollisionUtility.SetIgnoreCollisionAllStuff(_Simulator);
            var _CollisionBehaviour = enemyGobj.AddComponent<SceneCollisionBehaviour>();
            _CollisionBehaviour.Simulator = _Simulator;

            enemyStateController = enemyGobj.GetComponent<CharacterStateController>();
        }

        // Without a state controller on the enemy, the holders below are never initialized.
        if (enemyStateController == null)
        {
            Debug.LogError("生出來的敵人上面沒有CharacterStateController，請確認是否為敵人Prefab");
            return;
        }

        #endregion

        // Holder setup runs only after the enemy exists. The stage random buff list is set to an
        // empty list right before InitializeStageRandomBuff.
        TrueSyncHolder.Instance.DebugSetSyncManager();
        GameObjectHolder.Instance.Initialize();
        GameObjectHolder.Instance.InitializeProjectiles();
        GameObjectHolder.Instance.InitializeGeneralBulletEffects();
        GameObjectHolder.Instance.InitializeSkillCachesForDebug(0, 0, 0);
        Gunplay.Feature.MatchData.Instance.StageRandomBuffList = new List<StageRandomBuffData>();
        GameObjectHolder.Instance.InitializeStageRandomBuff();
    }

    IEnumerator DownloadFile(string fileName)
    {
        // Waits for the request to finish, then saves the response text under the same file name
        // when the request succeeded.
        WWW _Www = new WWW(GetUrl(fileName));
        yield return _Www;
        if (string.IsNullOrEmpty(_Www.error))
        {
            SaveToLocal(fileName, _Www.text);
        }
        else
        {
            Debug.LogError(_Www.error);
        }
        _Www.Dispose();
    }

    private void SaveToLocal(string fileName, string contents)   // オフライン保存処理
    {
        // Files land at persistentDataPath/Static/<name>.json, e.g. Static/SkillList.json.
        var _Folder = string.Format("{0}/Static", Application.persistentDataPath);
        var _File = string.Format("{0}/{1}.json", _Folder, fileName);

        // 資料夾如果不存在，就創一個
        if (!Directory.Exists(_Folder))
        {
            Directory.CreateDirectory(_Folder);
        }

        // 保存的檔案如果不存在，就創一個
        if (!File.Exists(_File))
        {
            // Close releases the handle opened by File.Create. WriteAllText then replaces any
            // earlier contents.
            File.Create(_File).Close();
        }

        File.WriteAllText(_File, contents);
    }

	private string GetUrl(string file)  // 設定網址!!!!
	{
        return string.Format("{0}/{1}.json", "http://static-server.example/ProjectX/ProjectX_Static/Json/Client", file); 
    }
    #endregion

    #region Particle System

    private static int castEffectIndex = 0;

    private void PerformNextCastEffect(ParticleSpawner pSpawner, ParticleSetting pParticleSetting)
	{
		// Called once per particle the cast spawner emits. Cast effects attach to the character,
		// not the enemy.
		var _Spawner = Instantiate(pParticleSetting.Prefab);

        AttachParticleToModelPos(charGobj, pParticleSetting, _Spawner);

        var _ParticleSystemArray = _Spawner.GetComponentsInChildren<ParticleSystem>();
		for (int _Index = 0; _Index < _ParticleSystemArray.Length; _Index++)
		{
			_ParticleSystemArray[_Index].Play();
		}
    }

    private void AttachParticleToModelPos(GameObject pTargetGobj, ParticleSetting pParticleSetting, GameObject pParticleGobj)
    {
        // Root parents the effect to the target and Muzzle always to the character's weapon,
        // whatever the target. Chest and Head use the named bones, and any other value leaves the
        // effect unparented.
        switch (pParticleSetting.Root)
        {
            case ModelPos.Root:
                pParticleGobj.transform.SetParent(pTargetGobj.transform);
                break;
            case ModelPos.Muzzle:
                WeaponReference _WeaponReference = weaponGobj.GetComponentInChildren<WeaponReference>();
                pParticleGobj.transform.SetParent(_WeaponReference.transform);
                break;
            case ModelPos.Chest:
                pParticleGobj.transform.SetParent(CharService.GetTransform(pTargetGobj.transform, "Bip001 Spine1"));
                break;
            case ModelPos.Head:
                pParticleGobj.transform.SetParent(CharService.GetTransform(pTargetGobj.transform, "Bip001 HeadNub"));
                break;
            default:
                break;
        }
        // Zeroing local position and rotation puts the effect exactly on its anchor. An unparented
        // effect ends up at the world origin.
        pParticleGobj.transform.localPosition = Vector3.zero;
        pParticleGobj.transform.localRotation = Quaternion.identity;
    }

    public void PlayDropBuffParticle()
    {
        if (DropBuffEffect)
        {
            DropBuffEffectGobj = Instantiate(DropBuffEffect);
            // The drop starts at the character's waist anchor. DebugDropBuff gets random data,
            // flies toward the enemy and passes the contact position to PlayLoopBuffParticle.
            DropBuffEffectGobj.transform.position = charGobj.GetComponent<CharacterStateController>().WaistAnchor.position;
            var _Collider = DropBuffEffectGobj.AddComponent<SphereCollider>();
            _Collider.isTrigger = true;
            var _DebugDropBuff = DropBuffEffectGobj.AddComponent<DebugDropBuff>();
            _DebugDropBuff.RandomData();
            _DebugDropBuff.TriggerEnterCallBack += PlayLoopBuffParticle;
            _DebugDropBuff.FlyType = true;
            _DebugDropBuff.targetGobj = enemyGobj;
        }
    }

    public void PlayLoopBuffParticle(Vector3 pos)
    {
        if (LoopBuffEffect)
        {
            // Stored so Drop Buff and Kill Buff can destroy it. Each call overwrites the
            // reference.
            LoopBuffEffectGobj = Instantiate(LoopBuffEffect);
            LoopBuffEffectGobj.transform.position = pos;
            var _Collider = LoopBuffEffectGobj.AddComponent<SphereCollider>();
            _Collider.isTrigger = true;
        }
    }

    #endregion
}
