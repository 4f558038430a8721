/*
 * A developer menu of button handlers that change the running game. They unlock stages, kill
 * enemies or partners, double or halve the time scale, and drop test mines and bombings near the
 * local player. Others toggle vsync, shadows, pixel lights, resolution and a 30 FPS lock. Update
 * keeps the menu as the last sibling and refreshes its labels every frame, and an optional mini
 * panel shows AI timing and a count of living enemy-camp characters. Awake hides the menu and
 * destroys this object.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using EvtaRio.Library;
using CynoFen;
using TrueSync;

using Gunplay.Data;
using Gunplay.Game;
using Gunplay.AI;
using Gunplay.UI;

public class DevModeUI : MonoBehaviour {
	public GameObject DevMenu;
	public Text TimeScaleText;
	public Image VSyncImage;
	public Image ShadowImage;
	public Image SelfInvincibleImage;
	public Image InvincibleImage;
	public Text PointLightText;
	public GameObject MiniInfo;
	public Text MiniInfoText;

	private ResolutionConverter ResolutionConverter;
	public Text ResolutionText;

	public Text LockFramerateText;

	private void Awake() {
		DevMenu.SetActive(false);

		DestroyObject(gameObject);
	}

	private void Update() {
		// Moving to the last sibling every frame keeps the menu drawn over any UI added to the
		// same parent later.
		transform.SetAsLastSibling();

		UpdateUI();
	}

	public void OnDevMode() {
		DevMenu.SetActive(DevMenu.activeSelf == false);
	}

	/// <summary>
	/// Does nothing unless the battlefield UI is open; afterwards the menu closes.
	/// </summary>
	public void OnUnlockAllStage() {
		if (!UIManager.HasUI("WorldWar/BattlefieldUI")) {
			return;
		}
        BattlefieldUI battlefieldUI = UIManager.GetUI("WorldWar/BattlefieldUI", UIManager.CanvasTarget.MAIN) as BattlefieldUI;
        battlefieldUI.DebugUnlockAllStage();
		DevMenu.SetActive(false);
	}

    private bool IsInGameplayScene() {
        Scene curScene = SceneManager.GetActiveScene();
        return "GamePlay" == curScene.name;
    }

	/// <summary>
	/// Kill commands act only in the scene named "GamePlay", and only when the player camp's
	/// dictionary exists.
	/// </summary>
	public void OnKillAllEmemys() {
        if (!IsInGameplayScene()) {
            return;
        }
        Dictionary<byte, CharacterInputController> dictionary = TrueSyncHolder.Instance.GetEnemysDict(GameplayCamp.PlayerCamp);
        if (dictionary == null) {
            return;
        }

        foreach (CharacterInputController thisEnemy in dictionary.Values)
        {
            thisEnemy.Die();
        }
    }

    public void OnKillAllPartnersExitMe()
    {
        if (!IsInGameplayScene())
        {
            return;
        }
        Dictionary<byte, CharacterInputController> dictionary = TrueSyncHolder.Instance.GetPartnersDict(GameplayCamp.PlayerCamp);
        if (dictionary == null)
        {
            return;
        }

        foreach (CharacterInputController partner in dictionary.Values)
        {
            // Skips the local player's own character by matching IDs.
            if (partner.ID == CharacterInputController.GetLocalController().ID) {
                continue;
            }
            partner.Die();
        }
    }

    public void OnKillAllPartners() {
        if (!IsInGameplayScene()) {
            return;
        }
        Dictionary<byte, CharacterInputController> dictionary = TrueSyncHolder.Instance.GetPartnersDict(GameplayCamp.PlayerCamp);
        if (dictionary == null) {
            return;
        }

        foreach (CharacterInputController partner in dictionary.Values)
        {
            partner.Die();
        }
    }

	public void OnSelfInvincible() {

	}

	public void OnInvincible() {

	}

	/// <summary>
	/// Doubling and halving move through powers of two; snapping to exactly 1 within MathUtil's
	/// tolerance keeps normal speed reachable.
	/// </summary>
	public void OnTimeScaleAdd() {
		Time.timeScale *= 2.0f;
		if (MathUtil.FloatEqual(Time.timeScale, 1.0f)) {
			Time.timeScale = 1.0f;
		}
	}

	public void OnTimeScaleSub() {
		Time.timeScale *= 0.5f;
		if (MathUtil.FloatEqual(Time.timeScale, 1.0f)) {
			Time.timeScale = 1.0f;
		}
	}

	public void OnMines() {
		int mineSkillID = 90001;
		SkillData mineStaticSkillData = SkillDataManager.Instance.Find(mineSkillID);
		// The skill's effect pool is filled on first use so the spawned effect has cached objects.
		if (!GameObjectHolder.Instance.ObjectPool.HasPools(mineStaticSkillData.SpawnedEffect)) {
			GameObjectHolder.Instance.InitializeSkillRelatedCaches(mineStaticSkillData);
		}
		// Reseeding from the current millisecond gives seeds 0 to 999. Integer Random.Range(5, 20)
		// returns 5 to 19, so the spot lands up to 19 units from the player on the ground plane,
		// converted to TrueSync FP values with no height change.
		UnityEngine.Random.seed = System.DateTime.Now.Millisecond;
		Vector2 randomCircle = UnityEngine.Random.insideUnitCircle * UnityEngine.Random.Range(5, 20);
		CharacterInputController controller = CharacterInputController.GetLocalController();
		TSVector randomGroundPos = controller.GetCurrentPosition() + new TSVector(
				(FP)randomCircle.x,
				(FP)0,
				(FP)randomCircle.y);
		SkillService.PassiveRangeOnTheGround(mineSkillID, randomGroundPos);
	}

	public void OnBombing() {
		int bombingSkillID = 90003;
		SkillData bombingStaticSkillData = SkillDataManager.Instance.Find(bombingSkillID);
		if (!GameObjectHolder.Instance.ObjectPool.HasPools(bombingStaticSkillData.SpawnedEffect)) {
			GameObjectHolder.Instance.InitializeSkillRelatedCaches(bombingStaticSkillData);
		}
		UnityEngine.Random.seed = System.DateTime.Now.Millisecond;
		Vector2 randomCircle = UnityEngine.Random.insideUnitCircle * UnityEngine.Random.Range(5, 20);
		CharacterInputController controller = CharacterInputController.GetLocalController();
		TSVector randomGroundPos = controller.GetCurrentPosition() + new TSVector(
				(FP)randomCircle.x,
				(FP)0,
				(FP)randomCircle.y);
		SkillService.Bombing(bombingSkillID, randomGroundPos);
	}

	public void OnVSync() {
		// XOR with 1 flips the lowest bit: 0 and 1 swap, and so do 2 and 3.
		QualitySettings.vSyncCount ^= 1;
	}

	public void OnShadow() {
		bool nextFlag = !SceneLightAndShadow.HasRealTimeShadow();
		SceneLightAndShadow.EnableRealTimeShadow(nextFlag);
	}

	public void PointLightAdd() {
		int count = QualitySettings.pixelLightCount + 1;
		count = Mathf.Clamp(count, 0, 16);
		QualitySettings.pixelLightCount = count;
	}

	public void PointLightSub() {
		int count = QualitySettings.pixelLightCount - 1;
		count = Mathf.Clamp(count, 0, 16);
		QualitySettings.pixelLightCount = count;
	}

	public void OnMiniInfo() {
		MiniInfo.SetActive(MiniInfo.active == false);
	}

	public void SetMiniInfo(string info) {
		MiniInfoText.text = info;
	}

	/// <summary>
	/// The converter on the main camera is looked up once and cached; without one the button does
	/// nothing. HD switches to None and any other setting to HD, then the game's render target is
	/// reset.
	/// </summary>
	public void OnResolution() {
		if (null == ResolutionConverter) {
			ResolutionConverter = Camera.main.GetComponent<ResolutionConverter>();
			if (null == ResolutionConverter) {
				return;
			}
		}

        ResolutionConverter.Resolution nowRes = ResolutionConverter.m_Resolution;
        ResolutionConverter.Resolution nextRes;
        if (nowRes == ResolutionConverter.Resolution.HD) {
            nextRes = ResolutionConverter.Resolution.None;
        } else {
            nextRes = ResolutionConverter.Resolution.HD;
        }
        ResolutionConverter.Apply(nextRes);
        MultiplayGame.Instance.ResetRenderTarget();
	}

	/// <summary>
	/// Locked means vsync every second blank together with a 30 target; any other state is treated
	/// as unlocked and gets locked. Unlocking turns vsync off and sets -1, the platform's default
	/// rate.
	/// </summary>
	public void OnLockFramerate() {
		if (QualitySettings.vSyncCount == 2 && Application.targetFrameRate == 30) {
			QualitySettings.vSyncCount = 0;
			Application.targetFrameRate = -1;
		} else {
			QualitySettings.vSyncCount = 2;
			Application.targetFrameRate = 30;
		}
	}

	/// <summary>
	/// Mini info updates even with the menu closed; the other labels only while the menu is open.
	/// </summary>
	private void UpdateUI() {
		UpdateInfo();
		if (!DevMenu.active) {
			return;
		}

		// The custom format drops leading and trailing zeros: 0.25 shows as ".25" and 2 as "2".
		TimeScaleText.text = string.Format("{0:#,###.##}", Time.timeScale);
		ShadowImage.color = SceneLightAndShadow.HasRealTimeShadow() ? Color.green : Color.white;
		VSyncImage.color = (QualitySettings.vSyncCount != 0) ? Color.green : Color.white;
		PointLightText.text = QualitySettings.pixelLightCount.ToString();

		if (null != ResolutionConverter) {
            ResolutionText.text = (ResolutionConverter.m_Resolution == ResolutionConverter.Resolution.HD) ? "畫質(高)" : "畫質(低)";
		}
		if (QualitySettings.vSyncCount == 2 && Application.targetFrameRate == 30) {
			LockFramerateText.text = "已鎖定 30 FPS";
		} else {
			LockFramerateText.text = "無鎖定 FPS";
		}
	}

	private void UpdateInfo() {
		if (!MiniInfo.active) {
			return;
		}

		string info = string.Empty;
		// The AI timeout is shown to three decimals, followed by the size of the enemy camp's
		// living partners list.
		info += string.Format("NoneControler AI update time : {0:0.000}\n", AIController.NoneControlerUpdateTimeOutTime);
		info += string.Format("NoneController Alive : {0}\n", TrueSyncHolder.Instance.GetAlivePartnersList(GameplayCamp.EnemyCamp).Count);
		SetMiniInfo(info);
	}
}
