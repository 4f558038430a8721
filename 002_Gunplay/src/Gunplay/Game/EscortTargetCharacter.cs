/*
 * The body of the escort target (added by EscortTarget.Initialize): it holds the target's HP,
 * takes bullet hits and instant skill effects, and flashes when hit. When the HP reaches 0 the
 * escort target dies.
 */
using DG.Tweening;
using EvtaRio.Library;
using Gunplay.Data;
using TrueSync;
using UnityEngine;

namespace Gunplay.Game
{
    public class EscortTargetCharacter : MonoBehaviour
    {
        /// <summary>
        /// Bone looked up under this object for the waist anchor; if no such bone exists,
        /// GetWaistAnchor uses this object's own transform.
        /// </summary>
        private const string WAIST_BONE_NAME = "Bip001 Spine1";
        private const float HIT_FLASH_TIME = 0.3f;

        /// <summary>
        /// Must be assigned before the HP can reach zero, because OnHPChanged calls root.Dead().
        /// </summary>
        public EscortTarget root;
        public GameplayCamp Camp { get; set; }

        private BaseMinMaxValue hpData;
        private Transform HeadAnchor;
        private Transform WaistAnchor;
        private Renderer[] FlashRenderers;
        private Color[] OriginalColors;
        private Sequence hitFlashSequence;

        public BaseMinMaxValue HPData
        {
            get { return hpData; }
            // Each assignment hooks OnHPChanged onto the new value, so HP changes made through any
            // holder of that object are watched here.
            set
            {
                hpData = value;
                hpData.ValueChangedCallback += OnHPChanged;
            }
        }

        public void SetHeadAnchor(Transform pHeadAnchor)
        {
            HeadAnchor = pHeadAnchor;
        }

        public Transform GetHeadAnchor()
        {
            return HeadAnchor;
        }

        public Transform GetWaistAnchor()
        {
            // The lookup runs once and its result, including the fallback to this transform, is
            // cached for later calls.
            if (WaistAnchor == null)
            {
                WaistAnchor = CharService.GetTransform(transform, WAIST_BONE_NAME) ?? transform;
            }
            return WaistAnchor;
        }

        /// <summary>
        /// A bullet hits when the roll is within pHit; the target has no dodge.
        /// </summary>
        public void WhenAttacked(FP pHit, int pAtk)
        {
            // The roll is uniform in 0..1, so with pHit 0.8 a bullet hits when the roll is at most
            // 0.8, about four times in five; pHit of 1 or more always hits.
            if (TSRandom.Range(0f, 1f) <= pHit)
            {
                HPData.ChangeValue(-pAtk);
            }
        }

        /// <summary>
        /// Only instant effects apply; the target has no buffs or statuses.
        /// </summary>
        public void ApplyEffect(DynamicEffectData pEffectData)
        {
            if (pEffectData.EffectData.Type == (int)EffectType.Instant)
            {
                CharService.ApplyEscortTargetInstantEffect(this, pEffectData.EffectData.Attribute, pEffectData.CalculateEffectValue(this));
            }
        }

        public void PlayHitFlash(Color pColor)
        {
            // The first flash caches the skinned renderers, inactive ones too, with their colours
            // at that moment, so every later flash restores those colours.
            if (FlashRenderers == null)
            {
                FlashRenderers = GetComponentsInChildren<SkinnedMeshRenderer>(true);
                OriginalColors = new Color[FlashRenderers.Length];
                for (int i = 0; i < FlashRenderers.Length; i++)
                {
                    OriginalColors[i] = FlashRenderers[i].material.color;
                }
            }
            if (hitFlashSequence != null)
            {
                // Completing the running flash runs its callback, which puts the original colours
                // back before the new tween reads them.
                hitFlashSequence.Kill(true);
            }

            hitFlashSequence = DOTween.Sequence();
            for (int i = 0; i < FlashRenderers.Length; i++)
            {
                // All renderers tint together over 0.3 s; the appended callback then snaps them
                // back at once, with no fade back.
                hitFlashSequence.Join(FlashRenderers[i].material.DOColor(pColor, HIT_FLASH_TIME).SetEase(Ease.OutExpo));
            }
            hitFlashSequence.AppendCallback(() =>
            {
                for (int i = 0; i < FlashRenderers.Length; i++)
                {
                    FlashRenderers[i].material.color = OriginalColors[i];
                }
            });
        }

        private void OnHPChanged(BaseMinMaxValue pHPData)
        {
            // Dead is called only on the step from above zero to zero or below, so damage taken
            // after death does not call it again.
            if (!pHPData.IsOverThanZero() && pHPData.PreviousValue > 0)
            {
                root.Dead();
            }
        }
    }
}
