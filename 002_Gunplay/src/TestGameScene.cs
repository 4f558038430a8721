/*
 * On Start, additively loads the scene named in the Inspector through the SceneLoader singleton,
 * keeping already loaded scenes.
 */
using UnityEngine;

using EvtaRio.Library;

public class TestGameScene : MonoBehaviour
{
	#region Fields
	[SerializeField] private string SceneName;
	#endregion

	#region Functions
	private void Start()
	{
        SceneLoader.Instance.LoadAdditiveScene(SceneName);
	}
	#endregion
}
