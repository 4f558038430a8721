/*
 * Replaces animation clips on a child Animator with clips chosen per original clip name, and
 * switches animator layer weights from the player's weapon data. Reset fills the Overrides list in
 * the editor with one empty slot per clip of the current controller. Awake then wraps the base
 * controller in a new override controller and applies every slot before the Animator is used.
 */
using UnityEngine;
using Gunplay.Feature;

namespace EvtaRio.Library
{
    public class AnimationLoader : MonoBehaviour
    {
        public AnimationClipOverride[] Overrides;
        private Animator animator;
        /// <summary>
        /// Runs when the component is added or reset in the editor, and overwrites any existing
        /// Overrides with one entry per clip, each with no replacement clip yet.
        /// </summary>
        private void Reset()
        {
            animator = GetComponentInChildren<Animator>();
            if (animator == null)
            {
                return;
            }

            var tAnimationClips = animator.runtimeAnimatorController.animationClips;
            Overrides = new AnimationClipOverride[tAnimationClips.Length];
            for (int i = 0; i < tAnimationClips.Length; i++)
            {
                Overrides[i] = new AnimationClipOverride(tAnimationClips[i].name);
            }
        }

        private void Awake()
        {
            animator = GetComponentInChildren<Animator>();
            if (animator == null)
            {
                return;
            }

            var tOverrideController = new AnimatorOverrideController();
            // Unwrapping an existing AnimatorOverrideController keeps the new overrides on the
            // base controller rather than stacking them on an earlier override.
            tOverrideController.runtimeAnimatorController = GetEffectiveController(animator);
            for (int i = 0; i < Overrides.Length; i++)
            {
                var tOverride = Overrides[i];
                tOverrideController[tOverride.OriginalClipName] = tOverride.SpecifiedAnimation;
            }
            animator.runtimeAnimatorController = tOverrideController;
            // Rebind makes the Animator reinitialise against the newly assigned controller.
            animator.Rebind();
        }

        private RuntimeAnimatorController GetEffectiveController(Animator pAnimator)
        {
            RuntimeAnimatorController tController = pAnimator.runtimeAnimatorController;
            AnimatorOverrideController tOverride = tController as AnimatorOverrideController;
            if (tOverride != null)
            {
                tController = tOverride.runtimeAnimatorController;
            }
            return tController;
        }

        public void UseIdGetActionTypeToSetCharacterAnimator(byte PlayId)
        {
            // The player's weapon Id is stored as a string and parsed with int.Parse, which throws
            // FormatException if the string is not numeric.
            var weaponData = CynoFen.StaticBase<int, Gunplay.Data.WeaponData, Gunplay.Data.WeaponDataManager>.Instance.Find(int.Parse(MatchData.Instance.GetPlayerStaticDataInfo(PlayId).weaponData.Id));

            // Only ActionType 2 on an animator with at least five layers changes anything: layers
            // 1 and 2 drop to weight 0 and layers 3 and 4 rise to 1. In every other case the
            // weights stay as they are.
            if (weaponData.ActionType == 2 && animator.layerCount >= 5)
            {
                animator.SetLayerWeight(1, 0f);
                animator.SetLayerWeight(2, 0f);
                animator.SetLayerWeight(3, 1f);
                animator.SetLayerWeight(4, 1f);
            }
        }
        
        [System.Serializable]
        public class AnimationClipOverride
        {
            public string OriginalClipName;
            public AnimationClip SpecifiedAnimation;
            public AnimationClipOverride(string pOriginalClipName)
            {
                OriginalClipName = pOriginalClipName;
                SpecifiedAnimation = null;
            }
        }
    }
}
