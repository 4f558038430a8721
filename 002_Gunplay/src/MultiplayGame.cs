/*
 * Keeps one ControllerSetting per local player and fans gameplay UI requests out to each
 * controller's ControllerUI, usually passing along that controller's camera. CreateControllers
 * builds the Controllers array, and most instance methods loop over or index it, so it has to run
 * first; Release drops the array and clears the camera flag. Static helpers map a controller index
 * to split-screen viewport rects and canvas offsets: halves for two players, quadrants for three
 * or four. Players are tied to controllers through TrueSyncHolder's id groups, with
 * PlayerGroupType.Alpha as index 0.
 */
using Gunplay.Feature;
using Gunplay.Game;
using Gunplay.UI;
using EvtaRio.Library;
using System.Collections.Generic;
using UnityEngine;

public class MultiplayGame : MonoBehaviorSingleton<MultiplayGame>{
    #region Const Fields
    /// <summary>
    /// Resources paths loaded with Resources.Load; the logo prefab is used only in the three-player
    /// layout.
    /// </summary>
    private const string CONTROLLER_UI_PATH = "Prefab/UI/GamePlay/ControllerUI";
    private const string HP_PANEL_UI_PATH = "Prefab/UI/GamePlay/HPPanel";

    private const string CONTROLLER_LOGO_UI_PATH = "Prefab/UI/GamePlay/ControllerLogoUI";
    #endregion

    #region Static Fields
    /// <summary>
    /// Normalized viewport rects with the origin at the bottom left, so index 0 is the top-left
    /// quadrant, 1 top-right, 2 bottom-left and 3 bottom-right.
    /// </summary>
    public static Rect[] CameraRect4P = new Rect[]{
        new Rect(0f, 0.5f, 0.5f, 0.5f), 
        new Rect(0.5f, 0.5f, 0.5f, 0.5f),
        new Rect(0f, 0f, 0.5f, 0.5f), 
        new Rect(0.5f, 0f, 0.5f, 0.5f)
    };

    /// <summary>
    /// Two full-height halves: index 0 on the left, 1 on the right.
    /// </summary>
    public static Rect[] CameraRect2P = new Rect[]{
        new Rect(0f, 0f, 0.5f, 1f), 
        new Rect(0.5f, 0f, 0.5f, 1f)
    };

    /// <summary>
    /// Layer names per controller index, resolved by GetLayerMask; the order has to match the
    /// controller indices.
    /// </summary>
    public static string[] CameraMask = new string[]{
        "Camera_1P",
        "Camera_2P",
        "Camera_3P",
        "Camera_4P",
    };
    #endregion

    #region Fields
    /// <summary>
    /// Set by InitialCamera and cleared by Release; InitialCamera returns early while it is true.
    /// </summary>
    private bool Initialize = false;
    private ControllerSetting[] Controllers;

    /// <summary>
    /// Screen size relative to the 1280x720 reference, e.g. (1.5, 1.5) on 1920x1080; only
    /// UpdateScreenRatio2 writes it.
    /// </summary>
    private Vector2 CanvasScaler;
    #endregion

    /// <summary>
    /// Quadrant centres relative to the centre of a 1280x720 canvas: index 0 gives (-320, 180) and
    /// index 3 gives (320, -180); any other index gives zero.
    /// </summary>
    public static Vector3 UIOffset4P_720P(int controllerIndex){
        switch (controllerIndex){
            case (0):
                return new Vector3(-1280 / 4, 720 / 4, 0);
            case (1):
                return new Vector3(1280 / 4, 720 / 4, 0);
            case (2):
                return new Vector3(-1280 / 4, -720 / 4, 0);
            case (3):
                return new Vector3(1280 / 4, -720 / 4, 0);
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Same quadrants from the live screen size; integer division truncates, so a 1366-pixel width
    /// yields ±341 instead of 341.5.
    /// </summary>
    public static Vector3 UIOffset4P(int controllerIndex){
        switch (controllerIndex){
            case (0):
                return new Vector3(-Screen.width / 4, Screen.height / 4, 0);
            case (1):
                return new Vector3(Screen.width / 4, Screen.height / 4, 0);
            case (2):
                return new Vector3(-Screen.width / 4, -Screen.height / 4, 0);
            case (3):
                return new Vector3(Screen.width / 4, -Screen.height / 4, 0);
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Half-screen centres for a 1280-wide canvas: (-320, 0) and (320, 0); other indices give zero.
    /// </summary>
    public static Vector3 UIOffset2P_720P(int controllerIndex){
        switch (controllerIndex){
            case (0):
                return new Vector3(-1280 / 4, 0, 0);
            case (1):
                return new Vector3(1280 / 4, 0, 0);
        }

        return Vector3.zero;
    }

    public static Vector3 UIOffset2P(int controllerIndex){
        switch (controllerIndex){
            case (0):
                return new Vector3(-Screen.width / 4, 0, 0);
            case (1):
                return new Vector3(Screen.width / 4, 0, 0);
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Three players use the four-quadrant table, which leaves quadrant 3 free; any other count,
    /// including one, gets Rect.zero. An index past the chosen table throws.
    /// </summary>
    public static Rect CameraOffset(int controllerIndex){
        if (MatchData.Instance.PlayerCount == 4 || MatchData.Instance.PlayerCount == 3){
            return CameraRect4P[controllerIndex];
        }else if (MatchData.Instance.PlayerCount == 2){
            return CameraRect2P[controllerIndex];
        }

        return Rect.zero;
    }

    public void CreateControllers(){
        // A count above one is logged as an error and PlayerCount is forced to 1 before the array
        // is sized, so the array built here holds at most one entry.
        if (MatchData.Instance.PlayerCount > 1){
            Debug.LogError("GAME_SPLIT_SCREEN not defined yet, don't play multi-player on this mode");
            MatchData.Instance.PlayerCount = 1;
        }

        Controllers = new ControllerSetting[MatchData.Instance.PlayerCount];

        // Each prefab is loaded once and passed to every controller's Initial.
        GameObject controllerUIPrefab = Resources.Load(CONTROLLER_UI_PATH) as GameObject;
        GameObject hpPanelPrefab = Resources.Load(HP_PANEL_UI_PATH) as GameObject;
        for (int i = 0; i < MatchData.Instance.PlayerCount; i++){
            Controllers[i] = new ControllerSetting();
            Controllers[i].Initial(controllerUIPrefab, hpPanelPrefab, i);
        }

        SetControllerLogoUI();
    }

    public void Release(){
        Controllers = null;
        Initialize = false;
    }

    public void InitialCamera(){
        // The flag is only flipped once; later calls return until Release clears it.
        if (Initialize){
            return;
        }

        Initialize = true;
    }

    public void SetControllerLogoUI()
    {
        // Only the three-player layout has an empty fourth quadrant to fill.
        if (MatchData.Instance.PlayerCount != 3)
            return;

        const int controllerIndex = 3;

        GameObject controllerLogoUIPrefab = Resources.Load(CONTROLLER_LOGO_UI_PATH) as GameObject;
        GameObject controllerLogoUI = GameObject.Instantiate(controllerLogoUIPrefab);
        controllerLogoUI.transform.SetParent(UIManager.MainCanvasTransform);
        // As the first child of the main canvas, the logo is drawn before the other UI there, and
        // so behind it.
        controllerLogoUI.transform.SetAsFirstSibling();
        controllerLogoUI.name = string.Format("ControllerLogoUIP");
        var rectTransform = controllerLogoUI.GetComponent<RectTransform>();
        // Index 3 places the logo at (320, -180), the bottom-right quadrant. The 0.5 scale on a
        // 1280x720 size makes it 640x360, exactly one quadrant.
        controllerLogoUI.transform.localPosition = UIOffset4P_720P(controllerIndex);
        controllerLogoUI.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        rectTransform.sizeDelta = new Vector2(1280f, 720f);
    }

    public void ResetRenderTarget(){
        // Redirects every controller camera to the colour and depth buffers of the
        // ResolutionConverter on the main camera; without that component nothing changes.
        ResolutionConverter resolution = Camera.main.GetComponent<ResolutionConverter>();
        if (null == resolution){
            return;
        }

        for (int i = 0; i < Controllers.Length; i++){
            Controllers[i].Camera.SetTargetBuffers(
                resolution.m_FrameBuffer.colorBuffer,
                resolution.m_FrameBuffer.depthBuffer);
        }
    }

    public ControllerSetting GetControllers(PlayerGroupType groupID){
        // Group ids count up from Alpha, so Alpha selects controller 0 and the next group selects
        // controller 1; a group past the array throws.
        return Controllers[groupID - PlayerGroupType.Alpha];
    }

    public int GetControllersIndex(PlayerGroupType groupID){
        return Controllers[groupID - PlayerGroupType.Alpha].ControllerIndex;
    }

    public ControllerSetting GetControllers(int index){
        return Controllers[index];
    }

    public CharacterInformationGroup GetControllerGroup(int controllerIndex)
    {
		return Controllers[controllerIndex].ControllerUI.PlayerMessageGroup;
    }

    public void CreateHPBar(BaseMinMaxValue pHPData, byte pCamp, Transform pHeadAnchor){
        // Each controller builds its own bar with its own camera, so one HP source gets one bar in
        // every split view.
        for(int i = 0; i < Controllers.Length; i++){
            Controllers[i].ControllerUI.CreateHPBar(pHPData, pCamp, pHeadAnchor, Controllers[i].Camera);
        }
    }

    public void EnableHPBar(BaseMinMaxValue pHPData, bool enable){
        for(int i = 0; i < Controllers.Length; i++){
            GameObject hpBarGobj = Controllers[i].ControllerUI.GetHPBarGobj(pHPData);
            // Only bars whose state differs are toggled; controllers that have no bar for this HP
            // source are skipped.
            if ((null != hpBarGobj) && (hpBarGobj.activeSelf != enable)){
                hpBarGobj.SetActive(enable);
            }
        }
    }

    public void SetHPBarSizeDelta(BaseMinMaxValue pHPData, float size = 3.0f)
    {
        for (int i = 0; i < Controllers.Length; i++)
        {
            GameObject hpBarGobj = Controllers[i].ControllerUI.GetHPBarGobj(pHPData);
            if (null != hpBarGobj)
            {
                RectTransform bar = hpBarGobj.transform as RectTransform;
                // Multiplies the current width instead of setting it: a 100-wide bar becomes 300
                // with the default, and a second call makes it 900.
                float x = bar.sizeDelta.x * size;
                bar.sizeDelta = new Vector2(x, bar.sizeDelta.y);
            }
        }
    }

    public void CreateAutoReloadBar(WeaponPhysicalSimulator pWeaponData, byte pCamp, Transform pHeadAnchor)
    {
        for (int i = 0; i < Controllers.Length; i++) {
            Controllers[i].ControllerUI.CreateAutoReloadBar(pWeaponData, pCamp, pHeadAnchor, Controllers[i].Camera);
        }
    }

    public void EnableAutoReloadBar(WeaponPhysicalSimulator pWeaponData, bool enable) {
        for (int i = 0; i < Controllers.Length; i++) {
            GameObject autoReloadBarGobj = Controllers[i].ControllerUI.GetAutoReloadBarGobj(pWeaponData);
            if ((null != autoReloadBarGobj) && (autoReloadBarGobj.activeSelf != enable)) {
                autoReloadBarGobj.SetActive(enable);
            }
        }
    }

    public void SetAutoReloadBarValueDirectly(WeaponPhysicalSimulator pWeaponData, float value) {
        for (int i = 0; i < Controllers.Length; i++) {
            SliderAnimation sliderAnimation = Controllers[i].ControllerUI.GetAutoReloadBarSliderAnimation(pWeaponData);
            // Skips controllers that have no auto-reload bar for this weapon.
            if (null != sliderAnimation) {
                sliderAnimation.SetValueDirectly(value);
            }
        }
    }

    public void CreateReloadBar(WeaponPhysicalSimulator pWeaponData, byte pCamp, Transform pHeadAnchor){
        for (int i = 0; i < Controllers.Length; i++){
            Controllers[i].ControllerUI.CreateReloadBar(pWeaponData, pCamp, pHeadAnchor, Controllers[i].Camera);
        }
    }

    public void EnableReloadBar(WeaponPhysicalSimulator pWeaponData, bool enable){
        for (int i = 0; i < Controllers.Length; i++){
            GameObject reloadBarGobj = Controllers[i].ControllerUI.GetReloadBarGobj(pWeaponData);
            if ((null != reloadBarGobj) && (reloadBarGobj.activeSelf != enable)){
                reloadBarGobj.SetActive(enable);
            }
        }
    }

    public void InitializedReloadBar(WeaponPhysicalSimulator pWeaponData, Transform pAnchor)
    {
        for (int i = 0; i < Controllers.Length; i++)
        {
            ReloadUI reloadBarReloadUI = Controllers[i].ControllerUI.GetReloadBarReloadUI(pWeaponData);
            // Controllers without a reload bar for this weapon are left out of both the anchor
            // setup and the cooldown updates.
            if (null != reloadBarReloadUI)
            {
                reloadBarReloadUI.Initialized(pAnchor);
            }
        }
    }

    public void SetReloadBarCD(WeaponPhysicalSimulator pWeaponData,float num,bool bo)
    {
        for (int i = 0; i < Controllers.Length; i++)
        {
            ReloadUI reloadBarReloadUI = Controllers[i].ControllerUI.GetReloadBarReloadUI(pWeaponData);
            if (null != reloadBarReloadUI)
            {
                reloadBarReloadUI.SetCD(num,bo);
            }
        }
    }

    public void CreateCharacterMessageUI()
    {
        // Only runs in multiplayer. For controller i, every player id in group Alpha+i is bound to
        // controller i and gets message slot id - 1, so id 1 uses slot 0.
        if (!MatchData.Instance.AreMultiPlayer)
            return;

        for (int i = 0; i < Controllers.Length; ++i)
        {
            byte[] ids = TrueSyncHolder.Instance.GetIdGroup((PlayerGroupType)(i + PlayerGroupType.Alpha));
            foreach (byte id in ids)
            {
                var cic = TrueSyncHolder.Instance.GetPlayer(id);
                cic.ControllerIndex = i;
                Controllers[i].ControllerUI.PlayerMessageGroup.
                    CreateCharacterMessageUI(id - 1, cic);
            }

            // With exactly two players the first entry is selected; with other counts the
            // selection display is only refreshed.
            if (MatchData.Instance.PlayerCount == 2)
                Controllers[i].ControllerUI.PlayerMessageGroup.OnSelectFirst();
            else
                Controllers[i].ControllerUI.PlayerMessageGroup.RefreshSelectStatus();
        }
    }

    public int GetLayerMask(int ControllerIndex)
    {
        // NameToLayer returns a layer index rather than a bit mask, and -1 when the name is not
        // defined.
        return LayerMask.NameToLayer(CameraMask[ControllerIndex]);
    }

    public void UpdateSkillIcon(int ControllerIndex, List<string> listSkillIconName)
    {
        Controllers[ControllerIndex].ControllerUI.UpdateSkillIcon(listSkillIconName);
    }

    public void CreateBOSSIcon(Transform anchor)
    {
        for (int i = 0; i < Controllers.Length; i++)
        {
            Controllers[i].ControllerUI.CreateBOSSIcon(anchor);
        }
    }

    public void UpdateFireFillAmount(int ControllerIndex,float fill)
    {
        Controllers[ControllerIndex].ControllerUI.UpdateFireFillAmount(fill);
    }

    public void InitMaxAmmo(int ControllerIndex,int maxAmmo)
    {
        Controllers[ControllerIndex].ControllerUI.InitMaxAmmo(maxAmmo);
    }

    public void UpdateAmmo(int ControllerIndex, int ammo)
    {
        Controllers[ControllerIndex].ControllerUI.UpdateAmmo(ammo);
    }

    public void UpdateSkillFillAmount(int ControllerIndex, int skillIndex, float fill)
    {
        Controllers[ControllerIndex].ControllerUI.UpdateSkillFillAmount(skillIndex, fill);
    }

	public void CreateHoldReloadUI(CharacterInputController cic, string name)
	{
		for (int i = 0; i < Controllers.Length; i++)
		{
			// Controllers that already show a hold-reload UI for this character are skipped, so
			// repeated calls do not stack duplicates.
			if (Controllers[i].ControllerUI.HasHoldReloadUI(cic))
				continue;

			Controllers[i].ControllerUI.AddReloadTextUIForOccupy(cic, name, Controllers[i].Camera);
		}
	}

	public void DestroyHoldReloadUI(CharacterInputController cic)
	{
		for (int i = 0; i < Controllers.Length; i++)
		{
			Controllers[i].ControllerUI.DestroyHoldReloadUI(cic);
		}
	}

	public void UpdateHoldReloadUI(CharacterInputController cic, float time, float totalTime)
	{
		for (int i = 0; i < Controllers.Length; i++)
		{
			Controllers[i].ControllerUI.UpdateHoldReloadUI(cic, time, totalTime);
		}
	}

	public void DisableStakingButton()
	{
		for (int i = 0; i < Controllers.Length; i++)
		{
			Controllers[i].ControllerUI.DisableStakingButton();
		}
	}

	public void OnAllPlayersExitStakingRange(BasedController basedController)
    {
        // Sends one exit event per registered player, each paired with the same controller.
        foreach(var player in TrueSyncHolder.Instance.Controllers.Values)
        {
            EventCenter.Notify(GameEvent.LOCAL_PLAYER_EXIT_STAKING_RANGE, new BasedControllerEnterRangeEventData(basedController, player));
        }
    }

    public void OnAllPlayersExitStakingRangeImmediate()
    {
        // Unlike the event-based variant, this clears the staking UI on every controller directly
        // and then resets each player's staking id.
        for (int i = 0; i < Controllers.Length; i++)
        {
            Controllers[i].ControllerUI.ClearPlayerExitStakingRange();
        }

        foreach (var player in TrueSyncHolder.Instance.Controllers.Values)
        {
            player.ResetStakingID();
        }
    }

	public void OnAllPlayersExitVehicleRange(BasedController basedController)
	{
		foreach (var player in TrueSyncHolder.Instance.Controllers.Values)
		{
			EventCenter.Notify(GameEvent.LOCAL_PLAYER_EXIT_VEHICLE_RANGE, new BasedControllerEnterRangeEventData(basedController, player));
		}
	}

	public void AddBannerScore(int Score,Transform anchor)
    {
        for (int i = 0; i < Controllers.Length; i++)
        {
            Controllers[i].ControllerUI.AddBannerScore(Score, anchor, Controllers[i].Camera);
        }
    }

    public List<GameObject> AddSayTargetObject(Transform headAnchor)
    {
        List<GameObject> result = new List<GameObject>();
        // Returns one object per controller in controller order, so list index i belongs to
        // controller i.
        for (int i = 0; i < Controllers.Length; i++)
        {
            GameObject go = Controllers[i].ControllerUI.AddSayTargetObject(headAnchor, Controllers[i].Camera);
            result.Add(go);
        }
        return result;
    }

    public List<DialogAnimation> InitializeComicDialog(GameplayCamp campType, Transform headAnchor)
    {
        List<DialogAnimation> result = new List<DialogAnimation>();
        // Same ordering as AddSayTargetObject: entry i belongs to controller i.
        for (int i = 0; i < Controllers.Length; i++)
        {
            DialogAnimation dialogAnimation = Controllers[i].ControllerUI.InitializeComicDialog(
                campType, headAnchor, Controllers[i].Camera);
            result.Add(dialogAnimation);
        }
        return result;
    }

	public bool IsSelect(CharacterInputController cic)
	{
        // With three or more players every character counts as selected. Otherwise the answer
        // comes from the panel of the character's own controller, so its ControllerIndex has to be
        // valid.
        if (MatchData.Instance.PlayerCount >= 3)
            return true;

        return Controllers[cic.ControllerIndex].ControllerUI.PlayerMessageGroup.IsSelect(cic);
	}

	public void SetActive(bool pIsActivated)
    {
        for (int i = 0; i < Controllers.Length; i++)
        {
            Controllers[i].SetActive(pIsActivated);
        }
    }

    private void UpdateScreenRatio2(){
        if (MatchData.Instance.PlayerCount == 1){
            return;
        }

        CanvasScaler = new Vector2(Screen.width / 1280f, Screen.height / 720f);
        for (int i = 0; i < Controllers.Length; i++){
            Vector3 player1Position = Vector3.zero;
                                
            // With three or more players each controller's whole ControllerUI moves to its
            // quadrant; player1Position stays zero, so the offset is used as is. With two players
            // only CanvasScaler is updated.
            if (MatchData.Instance.PlayerCount >= 3){
                Vector3 controlIndexPosition = MultiplayGame.UIOffset4P(i);
                controlIndexPosition += player1Position;
                Controllers[i].ControllerUI.transform.localPosition = controlIndexPosition;
            }
        }
    }

    private void UpdateScreenRatio(){
        if (MatchData.Instance.PlayerCount == 1){
            return;
        }

        Vector2 canvasSize = new Vector2( Screen.width, Screen.height);
        
        // Setting the battle canvas reference resolution to the current screen makes canvas units
        // match the screen-based offsets from UIOffset4P and UIOffset2P.
        UnityEngine.UI.CanvasScaler scaler = UIManager.BattleCanvasTransform.GetComponent<UnityEngine.UI.CanvasScaler>();
        scaler.referenceResolution = canvasSize;

        for (int i = 0; i < MatchData.Instance.PlayerCount; i++)
        {
            byte[] ids = TrueSyncHolder.Instance.GetIdGroup((PlayerGroupType)(i + PlayerGroupType.Alpha));
            // The first id of each group decides which controller's HP panel is placed; an empty
            // group throws here.
            var cic = TrueSyncHolder.Instance.GetPlayer(ids[0]);
            RectTransform rectTransform = Controllers[cic.ControllerIndex].ControllerUI.HPPanel.GetComponent<RectTransform>();
            // Each HP panel covers the full canvas and is then shifted by a quadrant or half
            // offset; on a 1280x720 screen with four players, controller 1's panel moves to (320,
            // 180).
            rectTransform.sizeDelta = canvasSize;

            if (MatchData.Instance.PlayerCount >= 3){
                Controllers[cic.ControllerIndex].ControllerUI.HPPanel.transform.localPosition = MultiplayGame.UIOffset4P(cic.ControllerIndex);
            }else if (MatchData.Instance.PlayerCount == 2){
                Controllers[cic.ControllerIndex].ControllerUI.HPPanel.transform.localPosition = MultiplayGame.UIOffset2P(cic.ControllerIndex);
            }
        }

        // In a full four-player match, controller 3's panel is positioned again explicitly.
        if (Controllers.Length == 4 && MatchData.Instance.PlayerCount == 4)
        {
            Controllers[3].ControllerUI.HPPanel.transform.localPosition = MultiplayGame.UIOffset4P(3);
        }
    }

    /// <summary>
    /// Per-player bundle of camera, UI and bound character. Initial records only the index, but
    /// InitialCamera, SetCameraFollower and SetActive dereference Camera and ControllerUI, so those
    /// have to be set before these calls.
    /// </summary>
    public class ControllerSetting {
        #region Non-seriized Fields
        public Camera Camera;
        public Camera CanvasCamera;
        public ControllerUI ControllerUI;
        private Grayscale Grayscale;
        #endregion

        public CharacterInputController CharacterInputController;
        public int ControllerIndex;

        #region Methods
        public ControllerSetting() {
        }

        private void ControllerSettingControllerSetting() {
        }

        public void Initial(GameObject ControllerUIPrefab, GameObject HPPanelPrefab, int controllerIndex) {
            ControllerIndex = controllerIndex;		  
        }

        /// <summary>
        /// Binds the character and gives it this controller's index before InitMultiGameData runs.
        /// It then reuses or adds a CameraFollower on the camera to follow the character, and
        /// finally initializes the UI.
        /// </summary>
        public void InitialCamera(CharacterInputController cic){

            CharacterInputController = cic;
            CharacterInputController.ControllerIndex = ControllerIndex;
            CharacterInputController.InitMultiGameData();
            var cameraFollower = Camera.gameObject.GetComponent<CameraFollower>();
            if (null == cameraFollower){
                cameraFollower = Camera.gameObject.AddComponent<CameraFollower>();
            }
            cameraFollower.StartFollow(CharacterInputController.gameObject, Camera);

            ControllerUI.DoInitialization();
        }
        
        public void SetCameraFollower(CharacterInputController cic){
            var cameraFollower = Camera.gameObject.GetComponent<CameraFollower>();
            // Does nothing until a follower exists, as after InitialCamera; otherwise it moves the
            // camera toward the character's follow anchor with 0.5 as the move argument.
            if (null == cameraFollower){
                return;
            }

            cameraFollower.MoveTo(cic.StateController.CameraFollowAnchor, 0.5f);
        }

        public void SetActive(bool pIsActivated)
        {
            ControllerUI.gameObject.SetActive(pIsActivated);
        }
        #endregion
    }
}

/// <summary>
/// An agent counts as moving while it has a path and more than its stopping distance left: with a
/// stopping distance of 0.5, a remaining distance of 2 gives true and 0.4 gives false.
/// </summary>
public static class NavMeshAgentExtension {
    public static bool IsMoving(this UnityEngine.AI.NavMeshAgent agent)
    {
        return agent.hasPath && agent.remainingDistance > agent.stoppingDistance;
    }
}
