/*
 * Base for input buttons: CreateButton adds the subclass component to an object and sets its key
 * code and controller index, and each subclass decides through IsTriggered when it counts as
 * pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class BaseButton : MonoBehaviour {
	protected KeyCode buttonCode;
	protected int controllerIndex;

	public void SetButtonCode(KeyCode pButtonCode) {
		buttonCode = pButtonCode;
	}

	public void SetControllerIndex(int pControllerIndex) {
		controllerIndex = pControllerIndex;
	}

	public static T CreateButton<T>(GameObject pRoot, KeyCode pJoystickCode, int pControllerIndex) where T : BaseButton {
		BaseButton joystick = (BaseButton)pRoot.AddComponent<T>();
		joystick.SetButtonCode(pJoystickCode);
		joystick.SetControllerIndex(pControllerIndex);
		return joystick as T;
	}

	public abstract bool IsTriggered();
}
