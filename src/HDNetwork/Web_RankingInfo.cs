using System.Collections.Generic;
using System.Text;
using HDDefine;
using HDModel;
using LitJson;
using UnityEngine;

namespace HDNetwork
{
    /// <summary>
    /// Sends the player's new best floors, one per dungeon in mSnedingRankingList.
    /// </summary>
    public class Web_RankingInfo : WebRequestBase
    {
        /// <summary>
        /// Filled by the caller with one floor per dungeon; each entry becomes one property of the
        /// floors JSON.
        /// </summary>
        public Dictionary<DungeonType, int> mSnedingRankingList = new Dictionary<DungeonType, int>();

        public Web_RankingInfo() : base("ranking/")
        {
        }

        public override WWWForm GetForm()
        {
            StringBuilder builder = new StringBuilder();
            JsonWriter writer = new JsonWriter(builder);
            writer.WriteObjectStart();
            // Keys are DungeonType member names from ToString, so renaming a member changes the
            // key sent; an empty list sends floors as {}.
            foreach (KeyValuePair<DungeonType, int> pair in mSnedingRankingList)
            {
                writer.WritePropertyName(pair.Key.ToString());
                writer.Write(pair.Value);
            }
            writer.WriteObjectEnd();

            WWWForm form = new WWWForm();
            form.AddField("uuid", DataManager.instance.UniqueID);
            form.AddField("access_id", CloudSaveManager.GetAccessId());
            form.AddField("nick", DataManager.instance.mNickName);
            form.AddField("floors", builder.ToString());
            return form;
        }

        public override void Response(JsonData data)
        {
            // The answer is only logged; nothing here reads it.
            Debug.Log("Web_RankingInfo : " + data.ToJson());
        }

        public override void Failed(HDNetworkCode code)
        {
        }
    }
}
