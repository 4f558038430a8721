/*
 * Base for the patch states, holding the owning PatchState; each state's exit unloads unused Unity
 * assets unless a subclass overrides OnExit.
 */
using JALVEDOR.Library;
using Gunplay.Patch;
using UnityEngine.SceneManagement;

namespace Gunplay.Patch
{
    public class PatchBaseState : IState
    {
        protected PatchState patchState;

        public PatchBaseState(PatchState patchState)
        {
            this.patchState = patchState;
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnProcess()
        {
        }

        public virtual void OnExit()
        {
            UnityEngine.Resources.UnloadUnusedAssets();
        }

        public virtual void Dispose()
        {
        }
    }
}
