using LitJson;
using UnityEngine;

namespace HDNetwork
{
    /// <summary>
    /// A request that NetworkManager.Web_Request posts to Common.commonURL + mPath.
    /// </summary>
    public abstract class WebRequestBase
    {
        public string mPath;

        protected WebRequestBase(string path)
        {
            mPath = path;
        }

        public abstract WWWForm GetForm();

        /// <summary>
        /// Called with the server's answer parsed as JSON.
        /// </summary>
        public abstract void Response(JsonData data);

        /// <summary>
        /// Called when no answer arrived or it could not be parsed.
        /// </summary>
        public abstract void Failed(HDNetworkCode code);

        protected static int Result(JsonData data)
        {
            return data.IsObject && data.Keys.Contains("result") ? int.Parse(data["result"].ToString()) : -1;
        }
    }
}
