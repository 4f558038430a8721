/*
 * Polls IsTriggered every frame into a fired flag; locking clears the flag and holds it at false
 * until unlocked.
 */
using UnityEngine;

public abstract class BaseCDButton : BaseButton {
	private bool isFired;
	private bool isFireInputLocked;

	public bool IsFired() {
        return isFired;
    }

	public void LockFireInput() {
		isFireInputLocked = true;
		isFired = false;
	}

	public void UnlockFireInput() {
		isFireInputLocked = false;
	}

	private void Update() {
		if (!isFireInputLocked) {
			isFired = IsTriggered();
		}
	}
}
