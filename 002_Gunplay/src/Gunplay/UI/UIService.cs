/*
 * Static helpers shared by the UI. They load row prefabs from Resources by UIType, load and cache
 * icon sprites built from texture assets, size scroll content for grid layouts, show common
 * dialogs, convert between world and canvas positions, and play a pooled fly-to-target effect.
 * Sprites sit in one static dictionary keyed by folder path plus icon name, and both PreloadSprite
 * and LoadSprite fill it, so each texture becomes a Sprite once and is reused on later loads. The
 * confirm dialog and the GameHUD are fetched from UIManager on first use and kept in static
 * fields. In-flight fly effects are tracked in a static list so they can be shown, hidden or
 * dropped as a group.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using EvtaRio.Library;
using System;
using Gunplay.UI;
using DG.Tweening;
using Gunplay.Game;

namespace Gunplay.UI
{
    /// <summary>
    /// UI與一些顯示相關的Service
    /// </summary>
    public class UIService
    {
        /// <summary>
        /// Each value maps to one prefab path in LoadUI.
        /// </summary>
        public enum UIType
        {
            StageItemUI,
            BattlefieldGoodsItemUI,
            SimpleRewardItemUI,
            RankRewardItemUI,
            PlayerScoreItemUI,
            PersonalTaskItemUI,
			ActivityStageItemUI,
            CharacterInformationUI,
            TopInfoUI,
            SimpleIconUI,
            BattlefieldChannelItemUI,
            BottomTextIconUI,
            AccessoryIconUI
        }

        /// <summary>
        /// Resources folders; each is joined directly to an icon name, which is why each one ends
        /// in a slash.
        /// </summary>
        private const string BATTLEFIELD_GOODS_ICON_PATH = "Image/BattlefieldGoods/";
        private const string CHAR_HEAD_ICON_PATH = "Image/CharHead/";
        private const string RANK_ICON_PATH = "Image/Rank/";
        private const string SKILL_ICON_PATH = "Image/Skill/";
        private const string CHAR_IMAGE_PATH = "Image/Character/";
        private const string WEAPON_ICON_PATH = "Image/Weapon/";
        private const string EQUIP_ICON_PATH = "Image/Equip/";
        private const string RESOURCE_ICON_PATH = "Image/Resource/";
        private const string MATERIAL_ICON_PATH = "Image/Material/";
        private const string ACCESSORY_ICON_PATH = "Image/Accessory/";
        private const string MAIL_ICON_PATH = "Image/Mail/";
        private const string CG_PATH = "Image/CG/";

        /// <summary>
        /// Sprite cache keyed by folder plus name, for example "Image/Skill/" + "Fire"; nothing in
        /// this class removes entries, so they stay for the rest of the session.
        /// </summary>
        private static Dictionary<string, Sprite> spriteDict = new Dictionary<string, Sprite>();
        private static ConfirmUI confirmUI;

        /// <summary>
        /// Particle duration of the goal effect, read from the first pooled instance and then
        /// reused; 0 means it has not been read yet.
        /// </summary>
        private static float flyEffectGoalDuration;
        private static Vector2 tempScrollAnchoredPos;
        /// <summary>
        /// Loop effects that are still flying; PlayFlyEffect creates the list on first use.
        /// </summary>
        private static List<GameObject> flyEffectLoopList;

        /// <summary>
        /// Returns the prefab asset itself; callers such as the list UIs Instantiate copies from
        /// it.
        /// </summary>
        public static GameObject LoadUI(UIType uiType)
        {
            GameObject prefab = null;
            string path = string.Empty;
            switch (uiType)
            {
                case UIType.StageItemUI:
                    path = "Prefab/UI/WorldWar/StageItemUI";
                    break;
                case UIType.BattlefieldGoodsItemUI:
                    path = "Prefab/UI/WorldWar/BattlefieldGoodsItemUI";
                    break;
                case UIType.SimpleRewardItemUI:
                    path = "Prefab/UI/Common/SimpleRewardItemUI";
                    break;
                case UIType.RankRewardItemUI:
                    path = "Prefab/UI/WorldWar/RankRewardItemUI";
                    break;
                case UIType.PlayerScoreItemUI:
                    path = "Prefab/UI/WorldWar/PlayerScoreItemUI";
                    break;
                case UIType.PersonalTaskItemUI:
                    path = "Prefab/UI/WorldWar/PersonalTaskItemUI";
                    break;
			case UIType.ActivityStageItemUI:
                    path = "Prefab/UI/WorldWar/ActivityStageItemUI";
                    break;
                case UIType.CharacterInformationUI:
                    path = "Prefab/UI/GamePlay/CharacterInformationUI";
                    break;
                case UIType.TopInfoUI:
                    path = "Prefab/UI/Common/TopInfoUI";
                    break;
                case UIType.SimpleIconUI:
                    path = "Prefab/UI/Common/SimpleIconUI";
                    break;
                case UIType.BattlefieldChannelItemUI:
                    path = "Prefab/UI/WorldWar/BattlefieldChannelItemUI";
                    break;
                case UIType.BottomTextIconUI:
                    path = "Prefab/UI/Common/BottomTextIconUI";
                    break;
                case UIType.AccessoryIconUI:
                    path = "Prefab/UI/Common/AccessoryIconUI";
                    break;
            }
            prefab = Resources.Load<GameObject>(path);
            return prefab;
        }

        /// <summary>
        /// Fills the cache without touching any Image and calls the callback on a cache hit, on a
        /// failed load and on a successful load, so a caller waiting on it is notified in each of
        /// those cases.
        /// </summary>
        private static void PreloadSprite(string pPath, string pIconName, System.Action pOnPreloadDoneCallback)
        {
            string spriteKey = pPath + pIconName;
            if (spriteDict.ContainsKey(spriteKey))
            {
                if (pOnPreloadDoneCallback != null) pOnPreloadDoneCallback();
            }
            else
            {
                ResourceLoader.LoadFrom(ResourceLoader.LoadMode.RESOURCES, pPath, pIconName, delegate (string pName, UnityEngine.Object pObj)
                {
                    if (pObj == null)
                    {
                        UnityEngine.Debug.LogError("LoadSprite( " + pName + " ) can't find the resource!!!");
                        if (pOnPreloadDoneCallback != null) pOnPreloadDoneCallback();
                        return;
                    }

                    // Checked again because another load for the same key may have filled the
                    // entry while this one was pending.
                    if (!spriteDict.ContainsKey(spriteKey))
                    {
                        spriteDict.Add(spriteKey, CreateSprite(pObj));
                    }

                    if (pOnPreloadDoneCallback != null) pOnPreloadDoneCallback();
                });
            }
        }

        /// <summary>
        /// On a cache hit the sprite is set at once; otherwise it is set when the loader's callback
        /// runs, and a failed load only logs and leaves the Image as it was.
        /// </summary>
        private static void LoadSprite(Image pImage, string pPath, string pIconName)
        {
            string spriteKey = pPath + pIconName;
            if (spriteDict.ContainsKey(spriteKey))
            {
                pImage.sprite = spriteDict[spriteKey];
                pImage.enabled = true; // 將Image的Enable關閉，是避免在還沒有設定sprite前顯示預設圖案
            }
            else
            {
                ResourceLoader.LoadFrom(ResourceLoader.LoadMode.RESOURCES, pPath, pIconName, delegate (string pName, UnityEngine.Object pObj)
                {
                    if (pObj == null)
                    {
                        UnityEngine.Debug.LogError("LoadSprite( " + pName + " ) can't find the resource!!!");
                        return;
                    }

                    if (pImage == null) return; //加這個判斷是因為有的UI只要求顯示一次, 就會直接破壞掉,所以如果掛上去瞬間就被破壞掉,就會有空指標

                    if (!spriteDict.ContainsKey(spriteKey))
                    {
                        spriteDict.Add(spriteKey, CreateSprite(pObj));
                    }

                    pImage.sprite = spriteDict[spriteKey];
                    pImage.enabled = true; // 將Image的Enable關閉，是避免在還沒有設定sprite前顯示預設圖案
                });
            }
        }

        /// <summary>
        /// Wraps the whole texture with a centred pivot; the loaded asset must be a Texture2D,
        /// because the cast result is used directly.
        /// </summary>
        private static Sprite CreateSprite(UnityEngine.Object pObj)
        {
            Texture2D texture = pObj as Texture2D;
            return Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        public static void LoadBattlefieldGoodsIcon(Image pImage, string pGoodsIconName)
        {
            LoadSprite(pImage, BATTLEFIELD_GOODS_ICON_PATH, pGoodsIconName);
        }

        public static void LoadCharHeadIcon(Image pImage, string pCharIconName)
        {
            LoadSprite(pImage, CHAR_HEAD_ICON_PATH, pCharIconName);
        }

        public static void LoadRankIcon(Image pImage, string pCharIconName)
        {
            LoadSprite(pImage, RANK_ICON_PATH, pCharIconName);
        }

        public static void LoadSkillIcon(Image pImage, string pSkillIconName)
        {
            LoadSprite(pImage, SKILL_ICON_PATH, pSkillIconName);
        }

        public static void PreloadCharPortrait(string pCharName, System.Action pOnPreloadDoneCallback = null)
        {
            PreloadSprite(CHAR_IMAGE_PATH, pCharName, pOnPreloadDoneCallback);
        }

        public static void LoadCharPortrait(Image pImage, string pCharName)
        {
            LoadSprite(pImage, CHAR_IMAGE_PATH, pCharName);
        }

        public static void LoadWeaponIcon(Image pImage, string pWeaponIconName)
        {
            LoadSprite(pImage, WEAPON_ICON_PATH, pWeaponIconName);
        }

        public static void LoadEquipIcon(Image pImage, string pEquipIconName)
        {
            LoadSprite(pImage, EQUIP_ICON_PATH, pEquipIconName);
        }

        public static void LoadAccessoryIcon(Image pImage, string pAccessoryIconName)
        {
            LoadSprite(pImage, ACCESSORY_ICON_PATH, pAccessoryIconName);
        }

        public static void LoadCG(Image pImage, string pImageName)
        {
            LoadSprite(pImage, CG_PATH, pImageName);
        }

        /// <summary>
        /// Only Coin and Diamond map to icon names; any other type logs an error and returns
        /// without touching the image.
        /// </summary>
        public static void LoadResourceIcon(Image pImage, ResourceType pType)
        {
            string iconName = string.Empty;
            switch (pType)
            {
                case ResourceType.Coin:
                    iconName = "Money_Icon";
                    break;
                case ResourceType.Diamond:
                    iconName = "Crystal_Icon";
                    break;
                default:
                    Debug.LogError("ResourceType " + pType + " has no corresponding icon!!");
                    return;
            }
            LoadSprite(pImage, RESOURCE_ICON_PATH, iconName);
        }

        /// <summary>
        /// Only System and Reward map to icon names; any other type logs an error and returns
        /// without touching the image.
        /// </summary>
        public static void LoadMailIcon(Image pImage, MailType pType)
        {
            string iconName = string.Empty;
            switch (pType)
            {
                case MailType.System:
                    iconName = "Latter01_Icon";
                    break;
                case MailType.Reward:
                    iconName = "Latter02_Icon";
                    break;
                default:
                    Debug.LogError("MailType " + pType + " has no corresponding icon!!");
                    return;
            }
            LoadSprite(pImage, MAIL_ICON_PATH, iconName);
        }

        public static void LoadMaterialIcon(Image pImage, string pMaterialIconName)
        {
            LoadSprite(pImage, MATERIAL_ICON_PATH, pMaterialIconName);
        }

        /// <summary>
        /// Logos are read from the same folder as CG images.
        /// </summary>
        public static void LoadLogo(Image pImage, string pImageName)
        {
            LoadSprite(pImage, CG_PATH, pImageName);
        }

        /// <summary>
        /// Width is cells times count, plus spacing times (count - 1), plus left and right padding,
        /// plus the extra width. For example, 3 cells of 100 with spacing 10 and padding 5 + 5 give
        /// 300 + 20 + 10 = 330. Only the x part of sizeDelta changes.
        /// </summary>
        public static void AdjustScrollRectContentWidth(RectTransform pRectTrans, GridLayoutGroup pContentGridLayoutGroup, int pItemCount, float pExtraWidth = 0.0f)
        {
            float width = 0;
            width = pContentGridLayoutGroup.cellSize.x * pItemCount + pContentGridLayoutGroup.spacing.x * (pItemCount - 1); // 伸縮width = cell_width*count + spacing*(count-1)
            width += (pContentGridLayoutGroup.padding.left + pContentGridLayoutGroup.padding.right); // width += padding
            width += pExtraWidth;
            Vector2 newSize = new Vector2(width, pRectTrans.sizeDelta.y);
            pRectTrans.sizeDelta = newSize;
        }

        /// <summary>
        /// Same formula on the vertical axis, with every item treated as its own row. For example,
        /// 4 cells 80 high with spacing 20 and padding 10 + 10 give 320 + 60 + 20 = 400.
        /// </summary>
        public static void AdjustScrollRectContentHeight(RectTransform pRectTrans, GridLayoutGroup pContentGridLayoutGroup, int pItemCount, float pExtraHeight = 0.0f)
        {
            float height = 0;
            height = pContentGridLayoutGroup.cellSize.y * pItemCount + pContentGridLayoutGroup.spacing.y * (pItemCount - 1); // 伸縮height = cell_height*count + spacing*(count-1)
            height += (pContentGridLayoutGroup.padding.top + pContentGridLayoutGroup.padding.bottom); // height += padding
            height += pExtraHeight;
            Vector2 newSize = new Vector2(pRectTrans.sizeDelta.x, height);
            pRectTrans.sizeDelta = newSize;
        }

        /// <summary>
        /// The dialog instance is fetched once and cached; every call sets its type, text,
        /// parameter and both callbacks again before showing it.
        /// </summary>
        public static void ShowConfirmUI(ConfirmUI.UIType pUIType, string pText, object pParam = null, Action<object> pOnConfirmBtnCallback = null, Action<object> pOnCancelBtnCallback = null)
        {
            if (confirmUI == null)
            {
                confirmUI = UIManager.GetUI("Common/ConfirmUI", UIManager.CanvasTarget.MAIN) as ConfirmUI;
            }
            confirmUI.SetUI(pUIType, pText, pParam, pOnConfirmBtnCallback, pOnCancelBtnCallback);
            UIManager.ShowUI("Common/ConfirmUI");
        }

        /// <summary>
        /// Picks a name from a fixed array by index; valid indexes are 0 to 4, and any other index
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static string GetFakeIconName(int pIndex)
        {
            string[] iconName = { "TestGoods001", "TestGoods002", "TestGoods003", "TestGoods004", "TestGoods005" };
            return iconName[pIndex];
        }

        /// <summary>
        /// Same pattern with four names, so valid indexes are 0 to 3.
        /// </summary>
        public static string GetFakeCharHeadIconName(int pIndex)
        {
            string[] iconName = { "TestCharHead01", "TestCharHead02", "TestCharHead04", "TestCharHead09" };
            return iconName[pIndex];
        }

        /// <summary>
        /// Same pattern with three names, so valid indexes are 0 to 2.
        /// </summary>
        public static string GetFakeRankIconName(int pIndex)
        {
            string[] iconName = { "TestRank01", "TestRank02", "TestRank03" };
            return iconName[pIndex];
        }

        public static void ShowLoadingUI()
        {
            UIManager.GetUI("Loading/LoadingUI", UIManager.CanvasTarget.MAIN);
            UIManager.ShowUI("Loading/LoadingUI");
        }

        public static void HideLoadingUI()
        {
            UIManager.HideUI("Loading/LoadingUI");
        }

        /// <summary>
        /// Plays the click sound, shows the tips panel, then places the panel at the mouse
        /// position.
        /// </summary>
        public static void ShowTipsUI(int titleID, int contentID, string Properties = null)
        {
            EvtaRio.Library.AudioController.Instance.PlayDefaultClick();
            TipsUI ui = UIManager.GetUI("Common/TipsUI", UIManager.CanvasTarget.MAIN) as TipsUI;
            UIManager.ShowUI("Common/TipsUI");
            // The mouse becomes a 0 to 1 viewport point, which is scaled to 1280 by 720 with y
            // shifted to run from -720 at the bottom to 0 at the top; the screen centre gives
            // (640, -360).
            Vector3 tPos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
            tPos.x *= 1280;
            tPos.y -= 1;
            tPos.y *= 720f;
            ui.Init(tPos, titleID, contentID, Properties);
        }

        public static void HideTipsUI()
        {
            EvtaRio.Library.AudioController.Instance.PlayDefaultCancel();
            UIManager.HideUI("Common/TipsUI");
        }

        /// <summary>
        /// Maps a world point into r's local space: the viewport point minus r's pivot, doubled,
        /// then scaled by half of r's size. With pivot (0.5, 0.5) and a 1280-wide rect, viewport x
        /// 0.75 gives 0.5 * 640 = 320.
        /// </summary>
        public static Vector2 WorldToUI(RectTransform r, Vector3 pos)
        {
            Vector2 vUIPos;
            Vector2 viewPortPos = (Vector2)Camera.main.WorldToViewportPoint(pos);
            Vector2 proportionalPos = viewPortPos - r.pivot;//這邊不知道為何當pivot = (0.5,0.5) 按等比例設定時應該要-0.5看起來才會是正確的，但是卻不需要
            proportionalPos *= 2f;
            float width = r.rect.width / 2;
            float height = r.rect.height / 2;

            vUIPos = new Vector2(proportionalPos.x * width, proportionalPos.y * height);
            return vUIPos;
        }

        /// <summary>
        /// Reverses WorldToUI for a centred pivot: it divides by half the rect size, maps -1..1
        /// back to 0..1 viewport, and uses uiPos.z as the distance from the camera. For example, x
        /// 320 in a 1280-wide rect gives viewport x 0.75.
        /// </summary>
        public static Vector3 UIToWorld(RectTransform r, Vector3 uiPos)
        {
            float width = r.rect.width / 2;
            float height = r.rect.height / 2;
            Vector3 targetPos = new Vector3((uiPos.x / width + 1f) / 2f, (uiPos.y / height + 1f) / 2f, uiPos.z);
            return Camera.main.ViewportToWorldPoint(targetPos);
        }

        /// <summary>
        /// Does nothing when there is no object pool. Otherwise it takes a loop effect from the
        /// pool, places it on the main canvas at the world point's canvas position and tweens it to
        /// the target. On arrival the loop effect is swapped for a goal effect, which goes back to
        /// the pool after its particle duration. pOnGoalCallback runs on arrival, not when the goal
        /// effect ends.
        /// </summary>
        public static void PlayFlyEffect(Vector3 pWorldPos, Transform pTarget, float pDuation = 0.5f, Action pOnGoalCallback = null)
        {
			if (GameObjectHolder.Instance.ObjectPool != null)
            {
				Debug.Log(WorldToUI(UIManager.MainCanvasTransform, pWorldPos));
                Vector3 viewPortPos = Camera.main.WorldToViewportPoint(pWorldPos);
                Vector3 uiPos = UIManager.GetMainCanvasCamera().ViewportToWorldPoint(viewPortPos);
                GameObject flyEffectLoop = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool("Effect_UI_06");
                if(flyEffectLoopList == null)
                {
                    flyEffectLoopList = new List<GameObject>();
                }
                flyEffectLoopList.Add(flyEffectLoop);
                flyEffectLoop.transform.SetParent(UIManager.MainCanvasTransform);
                flyEffectLoop.transform.localPosition = WorldToUI(UIManager.MainCanvasTransform, pWorldPos);            
                // SetUpdate(false) runs the flight on scaled time, so it pauses while
                // Time.timeScale is 0.
                flyEffectLoop.transform.DOMove(pTarget.position, pDuation).SetUpdate(false).OnComplete(() => {
                    GameObject flyEffectGoal = GameObjectHolder.Instance.ObjectPool.GetObjectFromPool("Effect_UI_05");
                    if (flyEffectGoalDuration == 0.0f)
                    {
                        flyEffectGoalDuration = flyEffectGoal.GetComponentInChildren<ParticleSystem>().main.duration;
                    }
                    flyEffectGoal.transform.SetParent(UIManager.MainCanvasTransform);
                    // The goal effect appears where the loop effect ended.
                    flyEffectGoal.transform.localPosition = flyEffectLoop.transform.localPosition;
                    GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(flyEffectLoop);
                    flyEffectLoopList.Remove(flyEffectLoop);
                    float temp = 0.0f;
                    // A float tween used only as a timer; SetUpdate(true) runs it on unscaled
                    // time, so the goal effect goes back to the pool even while the game is
                    // paused.
                    DOTween.To(() => temp, x => temp = x, flyEffectGoalDuration, flyEffectGoalDuration).SetUpdate(true).OnComplete(() => {
                        GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(flyEffectGoal);
                    });
                    if (pOnGoalCallback != null)
                    {
                        pOnGoalCallback();
                    }
                 }); 
            }
        }

        /// <summary>
        /// Shows or hides every loop effect still in flight; an empty list returns early.
        /// </summary>
        public static void SetFlyEffectLoopsActive(bool bo)
        {
            if(flyEffectLoopList.Count <= 0)
            {
                return;
            }
            foreach (var item in flyEffectLoopList)
            {
                item.SetActive(bo);
            }
        }

        /// <summary>
        /// Replaces the list without returning its objects to the pool; a pending tween still
        /// returns its own loop object when it finishes.
        /// </summary>
        public static void CleanFlyEffectLoopList()
        {
            flyEffectLoopList = new List<GameObject>();
        }

        private static GameHUD _GameHUD;
        /// <summary>
        /// Fetched from UIManager on first access and cached after that.
        /// </summary>
        public static GameHUD GameHUD
        {
            get
            {
                if (null == _GameHUD)
                {
                    _GameHUD = UIManager.GetUI("GameHUD", UIManager.CanvasTarget.MAIN) as GameHUD;
                }
                return _GameHUD;
            }
        }

        /// <summary>
        /// Uses the cached field directly, so the GameHUD property must have been read at least
        /// once before this call.
        /// </summary>
        public static void ShowGameHUD()
        {
            UIManager.ShowUI(_GameHUD);
        }

        public static void HideGameHUD()
        {
            UIManager.HideUI(_GameHUD);
        }

    }
}
