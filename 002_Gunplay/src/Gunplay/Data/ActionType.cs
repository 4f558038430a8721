/*
 * Action types Basic, Handgun and SMG, pinned to 0, 1 and 2.
 */
using TrueSync;
using UnityEngine;

namespace Gunplay.Data{
	public enum ActionType
	{
        Basic = 0,
        Handgun = 1,
		SMG = 2
	}
}
