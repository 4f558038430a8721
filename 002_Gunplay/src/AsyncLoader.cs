/*
 * Loads one scene alone, waits until it is loaded, stores its lighting and shadow state, then
 * loads a second scene additively and waits for that too. Starting a new request stops any
 * sequence still running first.
 */
using EvtaRio.Library;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AsyncLoader : MonoBehaviorSingleton<AsyncLoader>
{
    private Coroutine load2SceneRoutine;

    public void Load2Scene(string sceneName1, string sceneName2)
    {
        if (load2SceneRoutine != null)
            StopCoroutine(load2SceneRoutine);
        load2SceneRoutine = StartCoroutine(OnLoad2Scene(sceneName1, sceneName2));
    }

    private IEnumerator OnLoad2Scene(string sceneName1, string sceneName2)
    {
        SceneManager.LoadScene(sceneName1);
        Scene currentScene = SceneManager.GetSceneByName(sceneName1);
        while (!currentScene.isLoaded)
        {
            yield return new WaitForEndOfFrame();
        }

        // Runs while only the first scene is loaded, before the additive scene is requested.
        Gunplay.Game.SceneLightAndShadow.StoreLightAndShadow();

        SceneManager.LoadScene(sceneName2, LoadSceneMode.Additive);
        currentScene = SceneManager.GetSceneByName(sceneName2);
        while (!currentScene.isLoaded)
        {
            yield return new WaitForEndOfFrame();
        }
        yield break;
    }
}
