/*
 * On Start, asks the GameObjectHolder singleton to set up the scene.
 */
using UnityEngine;

using Gunplay.Game;

public class TestGamePlay : MonoBehaviour
{
	#region Functions
	private void Start()
	{
        GameObjectHolder.Instance.InitializeScene();
    }
	#endregion
}
