/*
 * Shared base for the feature states: it stores the process manager so subclasses can switch
 * states, gives empty lifecycle hooks, and unloads unused assets on exit.
 */
using UnityEngine;
using JALVEDOR.Library;

namespace Gunplay.Feature
{
	public class FeatureBaseState : IState
	{
		protected ProcessManager processManager;

		public FeatureBaseState(ProcessManager pProcessManager)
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
