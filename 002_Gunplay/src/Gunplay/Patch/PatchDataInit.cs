/*
 * Shows a loading message and starts StaticDataLoader. It then checks IsLoadDone on each OnProcess
 * call and moves to PATCH_EXIT once loading has finished.
 */
using Gunplay.Data;
using UnityEngine;

namespace Gunplay.Patch
{
    public class PatchDataInit : PatchBaseState
    {
        public PatchDataInit(PatchState patchState)
            : base(patchState)
        {
        }

        public override void OnEnter()
        {
            patchState.SetMessage(90004);
            StaticDataLoader.Init();
        }

        public override void OnProcess()
        {
            if (StaticDataLoader.IsLoadDone)
            {
                ChangeToNextState();
            }
        }

        private void ChangeToNextState()
        {
            patchState.ChangeState(PatchState.State.PATCH_EXIT);
        }
    }
}
