using System;
using System.Collections;
using LitJson;
using UnityEngine;

namespace HDNetwork
{
    public class NetworkManager : MonoBehaviour
    {
        private const float TimeOut = 10.0f;

        private static NetworkManager sInstance;

        public static NetworkManager instance
        {
            get
            {
                if (sInstance == null)
                {
                    GameObject go = new GameObject("NetworkManager");
                    DontDestroyOnLoad(go);
                    sInstance = go.AddComponent<NetworkManager>();
                }
                return sInstance;
            }
        }

        void Awake()
        {
            sInstance = this;
        }

        /// <summary>
        /// Posts the request's form to the game server and hands the parsed answer to the request.
        /// The indicator shows the device's activity indicator while the request is pending.
        /// </summary>
        public void Web_Request(WebRequestBase request, bool bIndicator = true)
        {
            StartCoroutine(WebProcess(request, bIndicator));
        }

        /// <summary>
        /// Gets the url and answers NetworkSuccess with the body, NetworkPoor on an HTTP error or a
        /// time-out, and NotReachable when no connection could be made.
        /// </summary>
        public void DirectWeb_Request(string url, Action<HDNetworkCode, string> callback)
        {
            StartCoroutine(DirectWebProcess(url, callback));
        }

        IEnumerator WebProcess(WebRequestBase request, bool bIndicator)
        {
            if (bIndicator)
            {
                Handheld.StartActivityIndicator();
            }

            WWW www = new WWW(Common.commonURL + request.mPath, request.GetForm());
            float startTime = Time.realtimeSinceStartup;
            while (!www.isDone && Time.realtimeSinceStartup - startTime < TimeOut)
            {
                yield return null;
            }

            if (bIndicator)
            {
                Handheld.StopActivityIndicator();
            }

            HDNetworkCode code = GetCode(www);
            JsonData data = null;
            if (code == HDNetworkCode.NetworkSuccess)
            {
                try
                {
                    data = JsonMapper.ToObject(www.text);
                }
                catch (JsonException)
                {
                    code = HDNetworkCode.NetworkPoor;
                }
            }
            www.Dispose();

            if (data != null)
            {
                request.Response(data);
            }
            else
            {
                Debug.Log("NetworkManager : " + request.mPath + " failed " + code);
                request.Failed(code);
            }
        }

        IEnumerator DirectWebProcess(string url, Action<HDNetworkCode, string> callback)
        {
            WWW www = new WWW(url);
            float startTime = Time.realtimeSinceStartup;
            while (!www.isDone && Time.realtimeSinceStartup - startTime < TimeOut)
            {
                yield return null;
            }

            HDNetworkCode code = GetCode(www);
            string text = code == HDNetworkCode.NetworkSuccess ? www.text : www.error;
            www.Dispose();

            if (callback != null)
            {
                callback(code, text);
            }
        }

        /// <summary>
        /// A finished request without a status line never reached a server.
        /// </summary>
        static HDNetworkCode GetCode(WWW www)
        {
            if (!www.isDone)
            {
                return HDNetworkCode.NetworkPoor;
            }
            if (string.IsNullOrEmpty(www.error))
            {
                return HDNetworkCode.NetworkSuccess;
            }
            return www.responseHeaders.ContainsKey("STATUS") ? HDNetworkCode.NetworkPoor : HDNetworkCode.NotReachable;
        }
    }
}
