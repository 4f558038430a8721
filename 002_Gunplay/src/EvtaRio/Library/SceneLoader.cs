/*
 * Loads scenes on top of the ones already open.
 */
using UnityEngine.SceneManagement;

namespace EvtaRio.Library
{
    public class SceneLoader : Singleton<SceneLoader>
    {
        public void LoadAdditiveScene(string pSceneName)
        {
            SceneManager.LoadScene(pSceneName, LoadSceneMode.Additive);
        }
    }
}
