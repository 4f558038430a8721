/*
 * Base of the battle states run by the GamePlay scene's ProcessManager: keeps the manager (for
 * ChangeState and GetState) and gives every state hook an overridable default.
 */
using UnityEngine;
using JALVEDOR.Library;

namespace Gunplay.Game
{
    public class GameBaseState : IState
    {
        protected ProcessManager processManager;

        public GameBaseState(ProcessManager pProcessManager)
        {
            processManager = pProcessManager;
        }
        public virtual void OnEnter() {}
        public virtual void OnProcess() {}
        public virtual void OnExit()
        {
            Resources.UnloadUnusedAssets();
        }
        public virtual void Dispose() {}
    }
}
