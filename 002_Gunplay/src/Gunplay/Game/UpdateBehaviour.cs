/*
 * Unity component that ticks a set of IUpdatable objects once per rendered frame, passing
 * Time.deltaTime converted to fixed-point. Each object is added at most once, and the list is
 * emptied when the component is destroyed.
 */
namespace Gunplay.Game
{
	using System.Collections.Generic;
	using UnityEngine;
	using TrueSync;

	public class UpdateBehaviour : MonoBehaviour
	{
		private List<IUpdatable> UpdatableObjectList;
		private void Awake()
		{
			this.UpdatableObjectList = new List<IUpdatable>();
		}

		private void OnDestroy()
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

		private void Update()
		{
			for (int i = 0; i < this.UpdatableObjectList.Count; i++)
			{
				IUpdatable current = this.UpdatableObjectList[i];
				current.Update((FP)Time.deltaTime);
				// If the current object removed itself, the next one has shifted into slot i;
				// stepping back makes it run this frame.
				if (i < this.UpdatableObjectList.Count && this.UpdatableObjectList[i] != current)
				{
					i--;
				}
			}
		}
	}
}
