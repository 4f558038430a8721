/*
 * Shows one ally's portrait, rank icon, localized name and experience, then animates an experience
 * gain with level-up feedback. SetInfoData must run first, because it fills curExp and maxExp and
 * IncreaseExp tweens from those values. While the tween runs, each frame compares the rising value
 * with the current threshold. When the threshold is crossed, it swaps the rank icon, plays the
 * sound and spawns the level-up effects. The caller's callback runs when the tween finishes, and
 * OnDestroy kills the stored tween.
 */
using UnityEngine;
using EvtaRio.Library;
using Gunplay.Data;
using Gunplay.Feature;
using Gunplay.UI;
using DG.Tweening;
using UnityEngine.UI;
using CynoFen;

public class CharacterInformationUI : MonoBehaviour
{
    [SerializeField]
    private Image RankImage; //晋升后的新星级标志
    [SerializeField]
    private Image CharHeadImage;//角色头像图标
    [SerializeField]
    private Text CharName;//角色名字
    [SerializeField]
    private Text EXPNum;//Exp文字信息显示
    [SerializeField]
    private AudioSource levelUpAudio;

    /// <summary>
    /// Localization key for a format string that takes the current and maximum experience as its
    /// two arguments.
    /// </summary>
    private const int EXP_FORMAT_TEXT = 90606;
    private const float EXP_GAIN_PERFORMANCE_TIME = 1f;

    /// <summary>
    /// maxExp is the threshold that counts as a level-up once curExp reaches it.
    /// </summary>
    private int curExp = 0;
    private int maxExp = 0;
    /// <summary>
    /// Kept so OnDestroy can kill a running tween before its update callback writes to destroyed
    /// UI.
    /// </summary>
    private Tweener tweener;
    /// <summary>
    /// Both effects are created lazily and then kept, so several level-ups in one tween spawn each
    /// effect at most once.
    /// </summary>
    private GameObject levelUpEffect;
    private GameObject levelUpBackEffect;

    void OnDestroy()
    {
        if (tweener != null)
        {
            tweener.Kill();
            tweener = null;
        }
    }

    public void SetInfoData(PlayerStaticDataInfo pDataInfo)
    {
        AllyData allyData = StaticBase<int, AllyData, AllyDataManager>.Instance.Find(pDataInfo.charID);
        string iconString = allyData.Icon;
        UIService.LoadCharHeadIcon(CharHeadImage, iconString);
        int characterRank = MainData.Instance.GetRank(allyData.ID);
        RankData rankData = StaticBase<int, RankData, RankDataManager>.Instance.Find(characterRank);
        UIService.LoadRankIcon(RankImage, rankData.Icon);
        CharName.text = LocalizationManager.Instance.GetLocalizedString(allyData.Name);
        curExp = MainData.Instance.GetAllyExp(allyData.ID);
        // The threshold is derived from the current experience value through AllyService.
        maxExp = AllyService.GetMaxExp(curExp);
        EXPNum.text = string.Format(LocalizationManager.Instance.GetLocalizedString(EXP_FORMAT_TEXT), curExp, maxExp);
    }

    public void IncreaseExp(int pChangeValue, System.Action pOnCompleteCallback)
    {
        // Local copy of the threshold, read by the update closure and replaced after each level-up
        // so the next crossing is measured against the new value. Example: at 80/100 with a gain
        // of 50, the integer tween climbs from 80 to 130 over one second, and the level-up branch
        // fires once the value reaches 100.
        int tempMaxExp = maxExp;
        // SetUpdate(true) makes the tween run on unscaled time, so it still plays while
        // Time.timeScale is 0.
        tweener = DOTween.To(() => curExp, x => curExp = x, curExp + pChangeValue, EXP_GAIN_PERFORMANCE_TIME).SetUpdate(true).OnUpdate(delegate ()
        {
            //检测是否升级
            int tempCurExp = curExp;
            if (tempCurExp >= tempMaxExp)
            {
                tempMaxExp = AllyService.GetMaxExp(tempCurExp);
                maxExp = tempMaxExp;
                //显示升级光效
                if (levelUpEffect == null)
                {
                    levelUpEffect = Instantiate(Resources.Load("Prefab/Effect/[Effect_UI]/Effect_UI_05"), RankImage.gameObject.transform, false) as GameObject;
                    UnscaledTimeParticle unscaledParticle = levelUpEffect.AddComponent<UnscaledTimeParticle>();
                    ParticleSystem particle = levelUpEffect.GetComponentInChildren<ParticleSystem>();
                    unscaledParticle.particleSystem = particle;
                    particle.Play();
                }
                //显示升级后rank图片
                int rank = StaticBase<int, RankData, RankDataManager>.Instance.GetLevel(tempCurExp);
                // The rank is resolved from the experience value just reached, and its icon
                // replaces the current one.
                RankData rankData = StaticBase<int, RankData, RankDataManager>.Instance.Find(rank);
                UIService.LoadRankIcon(RankImage, rankData.Icon);
                // The level-up sound is skipped while the audio controller reports sound as muted.
                if (!AudioController.Instance.GetSoundMute())
                {
                    levelUpAudio.Play();
                }

                if (levelUpBackEffect == null)
                {
                    levelUpBackEffect = Instantiate(Resources.Load("Image/Resource/LevelUp"), this.gameObject.transform, false) as GameObject;
                    Image backImage = levelUpBackEffect.GetComponent<Image>();
                    backImage.rectTransform.position = RankImage.gameObject.transform.position;
                    backImage.rectTransform.sizeDelta = new Vector2(150, 150);
                    // Sibling index 0 puts the back image first among this object's children, so
                    // it renders behind them.
                    backImage.rectTransform.SetSiblingIndex(0);
                }
            }
            //显示文字数值
            if (EXPNum != null)
            {
                // Runs on every frame, not only on level-up, so the text counts up along with the
                // tween.
                EXPNum.text = string.Format(LocalizationManager.Instance.GetLocalizedString(EXP_FORMAT_TEXT), tempCurExp, tempMaxExp);
            }
        }).OnComplete(delegate()
        {
            // Only a completed tween reaches this; a tween killed in OnDestroy never calls the
            // callback.
            if (pOnCompleteCallback != null)
            {
                pOnCompleteCallback();
            }
        });
    }
}
