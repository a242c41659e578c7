/*
 * Sends HTTP requests to an account API from coroutines and reports the outcome through callbacks.
 * Send and SendDev prefix a relative path with the main or staging root and start OnRequest or
 * OnRequestDev. Those turn a flat JSON string into query parameters or form fields, attach a key
 * header, and sort the response into success or error. One instance lives as a component on the
 * PersistentObject game object, created on first use of Instance, and null callbacks fall back to
 * Debug.Log or Debug.LogError.
 */
using Renvetra.Core.Managers;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

namespace Renvetra.Managers
{

    public class UWebReqManager : MonoBehaviour
    {
        private const string _rootUrl = "http://api.account.example/mobile/";
        private const string _clientAPI = "YOUR_API_KEY";

        private const string _rootDevUrl = "http://api.staging.example/mobile/";
        private const string _clientDevAPI = "YOUR_DEV_API_KEY";
      
        private static UWebReqManager _instance;
        /// <summary>
        /// Lazily adds the component to the persistent object on first access and keeps it across
        /// scene loads; callers reach it only through this property.
        /// </summary>
        public static UWebReqManager Instance
        {
            get
            {
                if(_instance == null)
                {
                    GameObject go = PersistentObject.Instance.gameObject;
                    _instance = go.AddComponent<UWebReqManager>();
                    DontDestroyOnLoad(_instance);
                }
                return _instance;
            }
        }

        public void Send(string url,
                        string jsonString,
                        WebMethod method = WebMethod.GET,
                        UnityAction<JSONObject> onSuccess = null,
                        UnityAction<string> onFail = null)
        {
            // The path is appended with no separator, so "signs/login" becomes the root ending in
            // "mobile/" plus "signs/login"; a leading slash would double it.
            StartCoroutine(OnRequest(_rootUrl + url, jsonString, method, onSuccess, onFail));
        }

        private IEnumerator OnRequest(string url, 
                                      string jsonString, 
                                      WebMethod method = WebMethod.GET, 
                                      UnityAction<JSONObject> onComplete = null, 
                                      UnityAction<string> onError = null)
        {
            // Yielding first means callbacks never run inside the Send call itself, only on a
            // later frame.
            yield return new WaitForEndOfFrame();

            UnityWebRequest web = null;

            // Only top-level keys are used below, each value read through its str field.
            JSONObject jsonObj = new JSONObject(jsonString, -2, false, false);

            switch (method)
            {
                case WebMethod.GET: 
                    string requestURL = url;
                    // The parsed object is freshly constructed, so "?" is always appended; keys a
                    // and b give "url?a=x&b=y&", and trimming the last character drops the final
                    // "&", while with no keys it drops the "?" itself.
                    if(jsonObj != null)
                    {
                        requestURL += "?";

                        foreach (string key in jsonObj.keys)
                        {
                            // Only values are URL-escaped; keys are inserted as they are.
                            requestURL += key + "=" + WWW.EscapeURL(jsonObj.GetField(key).str) + "&";
                        }

                        requestURL = requestURL.Substring(0, requestURL.Length-1);
                    }
                    web = UnityWebRequest.Get(requestURL);
                    break;

                case WebMethod.POST:

                    var body = new WWWForm();

                    foreach (string key in jsonObj.keys)
                    {
                        body.AddField(key, jsonObj.GetField(key).str);
                    }

                    web = UnityWebRequest.Post(url, body);
                    break;

            }

            // Both GET and POST carry the same key header.
            web.SetRequestHeader("netaccount-key", _clientAPI);

            // isError covers transport failures only; HTTP error codes still reach the body checks
            // below through responseCode.
            yield return web.Send();

            if (web.isError)
            {
                if(onError != null)
                    onError.Invoke(web.error);
                else
                    OnFailedDefault(web.error);
                yield break;

            }

            JSONObject json = new JSONObject(web.downloadHandler.text, -2, false, false);
            Debug.Log("response length: " + web.downloadHandler.text.Length);
            Debug.Log("has status ? " + json.HasField("status"));
            // A body without a status field counts as success when the HTTP code is below 400,
            // e.g. 200 with {"token":"t"} goes to onComplete.
            if (!json.HasField("status") && web.responseCode < 400)
            {
                if(onComplete != null)
                    onComplete.Invoke(json);
                else
                    OnSuccessDefault(json);
                yield break;
            }

            // With a status field its boolean decides, whatever the HTTP code: 200 with
            // {"status":false,"message":"m"} ends in onError("m"). A body with no status field and
            // a 404 code also lands in the else branch.
            if (json.HasField("status") && json.GetField("status").b)
            {
                if (onComplete != null)
                    onComplete.Invoke(json);
                else
                    OnSuccessDefault(json);
            }
            else
            {
                // The server's message field is preferred; otherwise the request's own error text
                // is passed on.
                string errorMessage = json.HasField("message") ? json.GetField("message").str : web.error;
                if (onError != null)
                    onError.Invoke(errorMessage);
                else
                    OnFailedDefault(errorMessage);
            }
        }

        void OnSuccessDefault(JSONObject json)
        {
            Debug.Log(json.Print(false));
        }

        void OnFailedDefault(string txt)
        {
            Debug.LogError(txt);
        }

        #region For Testing / Dev
        /// <summary>
        /// Mirrors Send, but uses the staging root and the dev key in OnRequestDev.
        /// </summary>
        public void SendDev(string url,
                 string jsonString,
                 WebMethod method = WebMethod.GET,
                 UnityAction<JSONObject> onSuccess = null,
                 UnityAction<string> onFail = null)
        {
            StartCoroutine(OnRequestDev(_rootDevUrl + url, jsonString, method, onSuccess, onFail));
        }

        private IEnumerator OnRequestDev(string url,
                                      string jsonString,
                                      WebMethod method = WebMethod.GET,
                                      UnityAction<JSONObject> onComplete = null,
                                      UnityAction<string> onError = null)
        {
            yield return new WaitForEndOfFrame();

            UnityWebRequest web = null;

            JSONObject jsonObj = new JSONObject(jsonString, -2, false, false);

            switch (method)
            {
                case WebMethod.GET:
                    string requestURL = url;
                    if (jsonObj != null)
                    {
                        requestURL += "?";

                        foreach (string key in jsonObj.keys)
                        {
                            requestURL += key + "=" + WWW.EscapeURL(jsonObj.GetField(key).str) + "&";
                        }

                        requestURL = requestURL.Substring(0, requestURL.Length - 1);
                    }
                    web = UnityWebRequest.Get(requestURL);
                    break;

                case WebMethod.POST:

                    var body = new WWWForm();

                    foreach (string key in jsonObj.keys)
                    {
                        body.AddField(key, jsonObj.GetField(key).str);
                    }

                    web = UnityWebRequest.Post(url, body);
                    break;

            }

            web.SetRequestHeader("netaccount-key", _clientDevAPI);

            yield return web.Send();
            if (web.isError)
            {
                if (onError != null)
                    onError.Invoke(web.error);
                else
                    OnFailedDefault(web.error);
                yield break;

            }

            JSONObject json = new JSONObject(web.downloadHandler.text, -2, false, false);

            // Folds the two checks of OnRequest into one expression: a status field decides when
            // present, otherwise the HTTP code must be below 400. Unlike OnRequest it writes no
            // diagnostic logs.
            if (json.HasField("status") ? json.GetField("status").b : web.responseCode < 400)
            {
                if (onComplete != null)
                    onComplete.Invoke(json);
                else
                    OnSuccessDefault(json);
            }
            else
            {
                string errorMessage = json.HasField("message") ? json.GetField("message").str : web.error;
                if (onError != null)
                    onError.Invoke(errorMessage);
                else
                    OnFailedDefault(errorMessage);
            }
        }

        #endregion

    }
}
