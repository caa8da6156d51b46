// Stand-in for UnityGameFramework's WebRequestComponent: POSTs through the engine's WWW and fires WebRequestSuccess/Failure.
using System.Collections;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class WebRequestComponent : GameFrameworkComponent
    {
        public void AddWebRequest(string webRequestUri, WWWForm wwwForm)
        {
            StartCoroutine(Request(webRequestUri, wwwForm));
        }

        private IEnumerator Request(string webRequestUri, WWWForm wwwForm)
        {
            WWW www = new WWW(webRequestUri, wwwForm);
            yield return www;
            // These events carry no serial id, response or error message, unlike
            // UnityGameFramework's.
            GameEntry.GetComponent<EventComponent>().Fire(this, string.IsNullOrEmpty(www.error) ? new WebRequestSuccessEventArgs() : new WebRequestFailureEventArgs());
        }
    }
}
