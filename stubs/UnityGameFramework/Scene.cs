// Stand-in for UnityGameFramework's SceneComponent: scenes load additively through the engine's SceneManager.
using System.Collections;
using UnityEngine.SceneManagement;

namespace UnityGameFramework.Runtime
{
    public sealed class SceneComponent : GameFrameworkComponent
    {
        /// <summary>
        /// userData is ignored here, whereas UnityGameFramework hands it on to the scene success
        /// event.
        /// </summary>
        public void LoadScene(string sceneAssetName, object userData = null)
        {
            StartCoroutine(LoadSceneAsync(sceneAssetName));
        }

        public void UnloadScene(string sceneAssetName)
        {
            StartCoroutine(UnloadSceneAsync(sceneAssetName));
        }

        private IEnumerator LoadSceneAsync(string sceneAssetName)
        {
            yield return SceneManager.LoadSceneAsync(sceneAssetName, LoadSceneMode.Additive);
            GameEntry.GetComponent<EventComponent>().Fire(this, new LoadSceneSuccessEventArgs { SceneAssetName = sceneAssetName });
        }

        private IEnumerator UnloadSceneAsync(string sceneAssetName)
        {
            yield return SceneManager.UnloadSceneAsync(sceneAssetName);
            GameEntry.GetComponent<EventComponent>().Fire(this, new UnloadSceneSuccessEventArgs());
        }
    }
}
