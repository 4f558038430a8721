/*
 * Plain counterpart of UpdateBehaviour: the owner calls Update with its own fixed-point delta, and
 * each registered IUpdatable is ticked in insertion order; duplicates are refused.
 */
namespace Gunplay.Game
{
	using System.Collections.Generic;
	using TrueSync;

	public class UpdateScheduler
	{
		private List<IUpdatable> UpdatableObjectList;

		public UpdateScheduler()
		{
			this.UpdatableObjectList = new List<IUpdatable>();
		}

		~UpdateScheduler()
		{
            this.UpdatableObjectList.Clear();
		}

		public void AddUpdatableObject(IUpdatable pUpdatableObject)
		{
			if (!this.UpdatableObjectList.Contains(pUpdatableObject))
			{
				this.UpdatableObjectList.Add(pUpdatableObject);
			}
		}

		public void RemoveUpdatableObject(IUpdatable pUpdatableObject)
		{
			if (this.UpdatableObjectList.Contains(pUpdatableObject))
			{
				this.UpdatableObjectList.Remove(pUpdatableObject);
			}
		}

		public void Update(FP pDeltaTime)
		{
			// Count is re-read on each pass, so objects added during the tick run in the same
			// tick.
			for (int i = 0; i < this.UpdatableObjectList.Count; i++)
			{
				this.UpdatableObjectList[i].Update(pDeltaTime);
			}
		}
	}
}
