using System.Collections;
using LitJson;
using UnityEngine;

namespace HDModel
{
    /// <summary>
    /// Authenticates the signed player with the server. The answer holds the auth token, which chat
    /// needs, and the cloud access ID.
    /// </summary>
    public class HDAuth : MonoSingleton<HDAuth>
    {
        /// <summary>
        /// Empty until the first successful auth; a failed auth leaves the previous value.
        /// </summary>
        public static string Token = string.Empty;

        private bool mRequesting;

        public void StartRequest()
        {
            // A call while a request is running is dropped, not queued.
            if (mRequesting)
            {
                return;
            }
            mRequesting = true;
            StartCoroutine(AuthProcess());
        }

        IEnumerator AuthProcess()
        {
            WWWForm form = new WWWForm();
            form.AddField("uuid", DataManager.instance.UniqueID);
            form.AddField("token", DataManager.instance.mServerConfirmToken);
            WWW www = new WWW(Common.commonURL + "auth/", form);
            yield return www;

            // Cleared before any check, so a failed or rejected request can be started again.
            mRequesting = false;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("HDAuth : " + www.error);
                yield break;
            }

            JsonData data = null;
            // LitJson throws JsonException on a malformed body; data then stays null and the body
            // is logged.
            try
            {
                data = JsonMapper.ToObject(www.text);
            }
            catch (JsonException)
            {
            }

            // The token and access ID are taken only when result is 0.
            if (data != null && data.IsObject && data.Keys.Contains("result") && int.Parse(data["result"].ToString()) == 0)
            {
                Token = data["auth"].ToString();
                CloudSaveManager.SetAccessId(data["access_id"].ToString());
            }
            else
            {
                Debug.Log("HDAuth : " + www.text);
            }
        }
    }
}
