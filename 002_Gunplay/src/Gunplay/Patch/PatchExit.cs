/*
 * Final patch state: loads the FeatureEntrance scene and forces a garbage collection.
 */
using UnityEngine.SceneManagement;

namespace Gunplay.Patch
{
    public class PatchExit : PatchBaseState
    {
        public PatchExit(PatchState patchState)
            : base(patchState)
        {
        }

        public override void OnEnter()
        {
            SceneManager.LoadScene("FeatureEntrance");
            System.GC.Collect();
        }
    }
}
