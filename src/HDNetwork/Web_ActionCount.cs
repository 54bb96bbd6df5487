using System;
using LitJson;
using UnityEngine;

namespace HDNetwork
{
    /// <summary>
    /// Sends the player's action count, which the next sign is checked against.
    /// </summary>
    public class Web_ActionCount : WebRequestBase
    {
        /// <summary>
        /// May be null; both paths check it before calling.
        /// </summary>
        private Action<bool> mCallback;

        public Web_ActionCount(Action<bool> callback) : base("action_count/")
        {
            mCallback = callback;
        }

        public override WWWForm GetForm()
        {
            WWWForm form = new WWWForm();
            form.AddField("uuid", DataManager.instance.UniqueID);
            form.AddField("token", DataManager.instance.mServerConfirmToken);
            form.AddField("action_count", DataManager.instance.sActionCount.Value.ToString());
            return form;
        }

        public override void Response(JsonData data)
        {
            if (mCallback != null)
            {
                // Result 0 counts as success, as in HDAuth.
                mCallback(Result(data) == 0);
            }
        }

        public override void Failed(HDNetworkCode code)
        {
            // A network failure reports false, just as a rejected count does, so the callback
            // cannot tell the two apart.
            if (mCallback != null)
            {
                mCallback(false);
            }
        }
    }
}
