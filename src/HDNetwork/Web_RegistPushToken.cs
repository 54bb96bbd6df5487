using System;
using LitJson;
using UnityEngine;

namespace HDNetwork
{
    /// <summary>
    /// Registers the device's push token and country. The unique ID in the answer becomes
    /// DataManager.UniqueID; a known unique ID is sent along so the server keeps it.
    /// </summary>
    public class Web_RegistPushToken : WebRequestBase
    {
        private Action<bool> mCallback;

        public Web_RegistPushToken(Action<bool> callback) : base("regist/")
        {
            mCallback = callback;
        }

        public override WWWForm GetForm()
        {
            WWWForm form = new WWWForm();
            form.AddField("uuid", DataManager.instance.UniqueID);
            form.AddField("token", DataManager.instance.mToken);
            form.AddField("country", DataManager.instance.mCountryCode);
            return form;
        }

        public override void Response(JsonData data)
        {
            bool success = Result(data) == 0 && data.Keys.Contains("uuid");
            if (success)
            {
                DataManager.instance.UniqueID = data["uuid"].ToString();
            }
            if (mCallback != null)
            {
                mCallback(success);
            }
        }

        public override void Failed(HDNetworkCode code)
        {
            if (mCallback != null)
            {
                mCallback(false);
            }
        }
    }
}
