using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Model
{
    // slack hook
    public class Slack
    {
        public enum Channel
        {
            VOC,
            Log,
            Abusing,
            Server,
        }

        private readonly string VOCUrl = "https://hooks.slack.com/services/VOC_WEBHOOK_PLACEHOLDER";
        private readonly string LOGUrl = "https://hooks.slack.com/services/LOG_WEBHOOK_PLACEHOLDER";
        private readonly string ABUSINGUrl = "https://hooks.slack.com/services/ABUSING_WEBHOOK_PLACEHOLDER";
        private readonly string serverURL = "https://hooks.slack.com/services/SERVER_WEBHOOK_PLACEHOLDER";

        private Dictionary<string, string> m_param;

        public Slack()
        {
            m_param = new Dictionary<string, string>();
        }

        public void addParam(string key, string value)
        {
            m_param.Add(key, value);
        }

        private static string EscapeJson(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            StringBuilder escaped = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '"': escaped.Append("\\\""); break;
                    case '\\': escaped.Append("\\\\"); break;
                    case '\n': escaped.Append("\\n"); break;
                    case '\r': escaped.Append("\\r"); break;
                    case '\t': escaped.Append("\\t"); break;
                    default:
                        if (c < ' ')
                        {
                            escaped.AppendFormat("\\u{0:x4}", (int)c);
                        }
                        else
                        {
                            escaped.Append(c);
                        }
                        break;
                }
            }
            return escaped.ToString();
        }

        public WWW Push(Channel channel, string Message)
        {

            StringBuilder sb = new StringBuilder();

            foreach (KeyValuePair<string, string> pair in m_param)
            {
                sb.AppendFormat("`[{0}]` : {1}\n", pair.Key, pair.Value);                
            }
            

            sb.AppendFormat("`[{0}]` : {1}\n", "Stage", 0);

            int playtime = (int)DataManager.instance.sTotalPlayLongTime.Value;
            sb.AppendFormat("`[{0}]` : {1}:{2}\n", "PlayTime",playtime/60,playtime%60);

            sb.AppendFormat("`[{0}]` : {1}\n", "AppVersion", Application.version);
            sb.AppendFormat("`[{0}]` : {1}\n", "os", "and");
            sb.AppendFormat("`[Now Gem]` : {0}\n", DataManager.instance.sCash.Value);
            sb.AppendFormat("`[Buy Gem]` : {0}\n", DataManager.instance.sBuyTotalMagicStone.Value);
            sb.AppendFormat("`[Get Gem]` : {0}\n", DataManager.instance.sGetTotalMagicStone.Value);
            sb.AppendFormat("`[AD Count]` : {0}\n", DataManager.instance.bannerAdCount);
            sb.AppendFormat("`[VIDEO AD Count]` : {0}\n", DataManager.instance.VideoADCount);
            sb.AppendFormat("`[Get AD Gem]` : {0}\n", DataManager.instance.GetADCash);
            sb.AppendFormat("`[UUID]` : {0}\n", DataManager.instance.UniqueID);
            sb.AppendFormat("`[CloudId]` : {0}\n", HDModel.CloudSaveManager.GetAccessId());
            if (!string.IsNullOrEmpty(DataManager.instance.mNickName))
            {
                sb.AppendFormat("`[NickName]` : {0}\n", DataManager.instance.mNickName);
            }
            sb.AppendFormat("`[AbusingCount]` : {0}\n", DataManager.instance.sAbusingCount.Value);
            sb.AppendFormat("`[Token]` : {0}\n", DataManager.instance.mServerConfirmToken);
            sb.AppendFormat("`[ActionCount]` : {0}\n", DataManager.instance.sActionCount.Value);
            sb.AppendFormat("`[Country]` : {0}\n", DataManager.instance.mCountryCode);
            sb.AppendFormat("`[Code]` : {0}\n", HDAppCheck.GetCode());
            sb.AppendFormat("`[Log]` : {0}\n", NativeManager.Logger);
            sb.AppendFormat("`[Hack]` : `IJ` : {0}, `SP` : {1}, `PC` : {2} \n", DataManager.instance.ijCount.Value, DataManager.instance.spCount.Value, DataManager.instance.pcCount.Value);
            sb.AppendFormat("`[Auth]` : {0}\n", HDModel.HDAuth.Token);


            string Texts = sb.ToString();

            StringBuilder sbm = new StringBuilder();
            sbm.Append("[{");
            sbm.AppendFormat("\"{0}\":\"{1} {2}\",", "fallback", "stealerd", channel.ToString());
            sbm.AppendFormat("\"{0}\":\"{1}\",", "text", EscapeJson(Texts));
            sbm.AppendFormat("\"{0}\":\"{1}\",", "title", EscapeJson(Message));

            sbm.AppendFormat("\"{0}\":{1}", "mrkdwn_in", "[\"text\"]");

            sbm.Append("}]");

            StringBuilder sb2 = new StringBuilder();
            sb2.Append("{");
            sb2.AppendFormat(
                "\"{0}\":\"{1} {2}\",",
                "username", "stealerd", channel.ToString());

            sb2.AppendFormat("\"{0}\":{1}", "attachments", sbm.ToString());

            sb2.Append("}");

            var payload = sb2.ToString();

            Dictionary<string, string> headers = new Dictionary<string, string>();
            var encoding = new System.Text.UTF8Encoding();
            byte[] data = encoding.GetBytes(payload);

            headers.Add("Content-Type", "application/json; charset=utf-8");
            string channelURL = string.Empty;
            switch (channel)
            {
                case Channel.VOC:
                    channelURL = VOCUrl;
                    break;
                case Channel.Log:
                    channelURL = LOGUrl;
                    break;
                case Channel.Server:
                    channelURL = serverURL;
                    break;
            }
            WWW www = new WWW(channelURL, data, headers);
            return www;
        }

        public WWW PushVoc(Channel channel, string Message, byte[] data)
        {
            StringBuilder sb = new StringBuilder();

            foreach (KeyValuePair<string, string> pair in m_param)
            {
                sb.AppendFormat("`[{0}]` : {1}\n", pair.Key, pair.Value);
            }


            int playtime = (int)DataManager.instance.sTotalPlayLongTime.Value;
            sb.AppendFormat("`[{0}]` : {1}:{2}\n", "PlayTime", playtime / 60, playtime % 60);

            sb.AppendFormat("`[{0}]` : {1}\n", "AppVersion", Application.version);
            sb.AppendFormat("`[{0}]` : {1}\n", "Version", Common.Version);
            sb.AppendFormat("`[{0}]` : {1}\n", "os", "and");
            sb.AppendFormat("`[Now Gem]` : {0}\n", DataManager.instance.sCash.Value);
            sb.AppendFormat("`[Buy Gem]` : {0}\n", DataManager.instance.sBuyTotalMagicStone.Value);
            sb.AppendFormat("`[Get Gem]` : {0}\n", DataManager.instance.sGetTotalMagicStone.Value);
            sb.AppendFormat("`[Used Gem]` : {0}\n", DataManager.instance.sUseTotalMagicStone.Value);
            sb.AppendFormat("`[AD Count]` : {0}\n", DataManager.instance.bannerAdCount);
            sb.AppendFormat("`[VIDEO AD Count]` : {0}\n", DataManager.instance.VideoADCount);
            sb.AppendFormat("`[Get AD Gem]` : {0}\n", DataManager.instance.GetADCash);
            sb.AppendFormat("`[UUID]` : {0}\n", DataManager.instance.UniqueID);
            sb.AppendFormat("`[CloudId]` : {0}\n", HDModel.CloudSaveManager.GetAccessId());
            if (!string.IsNullOrEmpty(DataManager.instance.mNickName))
            {
                sb.AppendFormat("`[NickName]` : {0}\n", DataManager.instance.mNickName);
            }
            sb.AppendFormat("`[Token]` : {0}\n", DataManager.instance.mServerConfirmToken);
            sb.AppendFormat("`[ActionCount]` : {0}\n", DataManager.instance.sActionCount.Value);
            sb.AppendFormat("`[Country]` : {0}\n", DataManager.instance.mCountryCode);
            sb.AppendFormat("`[Code]` : {0}\n", HDAppCheck.GetCode());
            sb.AppendFormat("`[Log]` : {0}\n", NativeManager.Logger);
            sb.AppendFormat("`[Hack]` : `IJ` : {0}, `SP` : {1}, `PC` : {2} \n", DataManager.instance.ijCount.Value, DataManager.instance.spCount.Value, DataManager.instance.pcCount.Value);
            sb.AppendFormat("`[Auth]` : {0}\n", HDModel.HDAuth.Token);
            sb.AppendFormat("`[HDTime]` : {0}\n", HDTime.Time);


            string Texts = sb.ToString();

            StringBuilder sbm = new StringBuilder();
            sbm.Append("[{");
            sbm.AppendFormat("\"{0}\":\"{1} {2}\",", "fallback", "stealerd", channel.ToString());
            sbm.AppendFormat("\"{0}\":\"{1}\",", "text", EscapeJson(Texts));
            sbm.AppendFormat("\"{0}\":\"{1}\",", "title", EscapeJson(Message));

            sbm.AppendFormat("\"{0}\":{1}", "mrkdwn_in", "[\"text\"]");

            sbm.Append("}]");

            StringBuilder sb2 = new StringBuilder();
            sb2.Append("{");
            sb2.AppendFormat(
                "\"{0}\":\"{1} {2}\",",
                "username", "stealerd", channel.ToString());

            sb2.AppendFormat("\"{0}\":{1}", "attachments", sbm.ToString());

            sb2.Append("}");

            var payload = sb2.ToString();

            WWWForm form = new WWWForm();
            form.AddField("json", payload);
            form.AddBinaryData("data", data);
            WWW www = new WWW("https://voc-api.example/dev/voc/", form);
            return www;
        }

		public WWW PushAbusing(Channel channel)
		{

            StringBuilder sb = new StringBuilder();

            foreach (KeyValuePair<string, string> pair in m_param)
            {
                sb.AppendFormat("`[{0}]` : {1}\n", pair.Key, pair.Value);                
            }

            int playtime = (int)DataManager.instance.sTotalPlayLongTime.Value;
            sb.AppendFormat("`[{0}]` : {1}:{2}\n", "PlayTime",playtime/60,playtime%60);

            sb.AppendFormat("`[{0}]` : {1}\n", "AppVersion", Application.version);
            sb.AppendFormat("`[{0}]` : {1}\n", "Version", Common.Version);
            sb.AppendFormat("`[{0}]` : {1}\n", "os", "and");
            sb.AppendFormat("`[Now Gem]` : {0}\n", DataManager.instance.sCash.Value);
            sb.AppendFormat("`[Buy Gem]` : {0}\n", DataManager.instance.sBuyTotalMagicStone.Value);
            sb.AppendFormat("`[Get Gem]` : {0}\n", DataManager.instance.sGetTotalMagicStone.Value);
            sb.AppendFormat("`[Consumed Gem]` : {0}\n", DataManager.instance.sUseTotalMagicStone.Value);
            sb.AppendFormat("`[AD Count]` : {0}\n", DataManager.instance.bannerAdCount);
            sb.AppendFormat("`[VIDEO AD Count]` : {0}\n", DataManager.instance.VideoADCount);
            sb.AppendFormat("`[Get AD Gem]` : {0}\n", DataManager.instance.GetADCash);
            sb.AppendFormat("`[UUID]` : {0}\n", DataManager.instance.UniqueID);
            sb.AppendFormat("`[CloudId]` : {0}\n", HDModel.CloudSaveManager.GetAccessId());
            if (!string.IsNullOrEmpty(DataManager.instance.mNickName))
            {
                sb.AppendFormat("`[NickName]` : {0}\n", DataManager.instance.mNickName);
            }
            sb.AppendFormat("`[AbusingCount]` : {0}\n", DataManager.instance.sAbusingCount.Value);
            sb.AppendFormat("`[Token]` : {0}\n", DataManager.instance.mServerConfirmToken);
            sb.AppendFormat("`[ActionCount]` : {0}\n", DataManager.instance.sActionCount.Value);
            sb.AppendFormat("`[Country]` : {0}\n", DataManager.instance.mCountryCode);
            sb.AppendFormat("`[Code]` : {0}\n", HDAppCheck.GetCode());
            sb.AppendFormat("`[Log]` : {0}\n", NativeManager.Logger);
            sb.AppendFormat("`[Hack]` : `IJ` : {0}, `SP` : {1}, `PC` : {2} \n", DataManager.instance.ijCount.Value, DataManager.instance.spCount.Value, DataManager.instance.pcCount.Value);
            sb.AppendFormat("`[Auth]` : {0}\n", HDModel.HDAuth.Token);

            string Texts = EscapeJson(sb.ToString());

            StringBuilder sbm = new StringBuilder();
            sbm.Append("[{");
            sbm.AppendFormat("\"{0}\":\"{1} {2}\",", "fallback", "stealerd", channel.ToString());
            sbm.AppendFormat("\"{0}\":\"{1}\",", "text", Texts);            
            sbm.AppendFormat("\"{0}\":{1}", "mrkdwn_in", "[\"text\"]");

            sbm.Append("}, {");
            sbm.Append("}]");

            StringBuilder sb2 = new StringBuilder();
            sb2.Append("{");
            sb2.AppendFormat(
                "\"{0}\":\"{1} {2}\",",
                "username", "stealerd", channel.ToString());

            sb2.AppendFormat("\"{0}\":{1},", "attachments", sbm.ToString());
            sb2.AppendFormat("\"text\":\"{0}\"", DataManager.instance.UniqueID);

            sb2.Append("}");

            var payload = sb2.ToString();

            Dictionary<string, string> headers = new Dictionary<string, string>();
            var encoding = new System.Text.UTF8Encoding();
            byte[] data = encoding.GetBytes(payload);

            headers.Add("Content-Type", "application/json; charset=utf-8");
            WWW www = new WWW(ABUSINGUrl, data, headers);
            return www;
        }
        public WWW PushGetItem(Channel channel, string Name, string type,int Itemindex,string ItemName,int usingCost)
        {

            StringBuilder sb = new StringBuilder();

            foreach (KeyValuePair<string, string> pair in m_param)
            {
                sb.AppendFormat("`[{0}]` : {1}\n", pair.Key, pair.Value);
            }
           
            int playtime = (int)DataManager.instance.sTotalPlayLongTime.Value;
            sb.AppendFormat("`[{0}]` : {1}:{2}\n", "PlayTime", playtime / 60, playtime % 60);

            sb.AppendFormat("`[{0}]` : {1}\n", "AppVersion", Application.version);
            sb.AppendFormat("`[{0}]` : {1}\n", "Version", Common.Version);
            sb.AppendFormat("`[{0}]` : {1}\n", "os", "and");
            sb.AppendFormat("`[Now Gem]` : {0}\n", DataManager.instance.sCash.Value);
            sb.AppendFormat("`[Buy Gem]` : {0}\n", DataManager.instance.sBuyTotalMagicStone.Value);
            sb.AppendFormat("`[Get Gem]` : {0}\n", DataManager.instance.sGetTotalMagicStone.Value);
            sb.AppendFormat("`[Used Gem]` : {0}\n", DataManager.instance.sUseTotalMagicStone.Value);
            sb.AppendFormat("`[Consumed Gem]` : {0}\n", usingCost);
            sb.AppendFormat("`[AD Count]` : {0}\n", DataManager.instance.bannerAdCount);
            sb.AppendFormat("`[VIDEO AD Count]` : {0}\n", DataManager.instance.VideoADCount);
            sb.AppendFormat("`[Get AD Gem]` : {0}\n", DataManager.instance.GetADCash);
            sb.AppendFormat("`[UUID]` : {0}\n", DataManager.instance.UniqueID);
            sb.AppendFormat("`[CloudId]` : {0}\n", HDModel.CloudSaveManager.GetAccessId());
            sb.AppendFormat("`[AbusingCount]` : {0}\n", DataManager.instance.sAbusingCount.Value);
            sb.AppendFormat("`[Token]` : {0}\n", DataManager.instance.mServerConfirmToken);
            sb.AppendFormat("`[ActionCount]` : {0}\n", DataManager.instance.sActionCount.Value);
            sb.AppendFormat("`[Country]` : {0}\n", DataManager.instance.mCountryCode);

            sb.AppendFormat("`[NickName]` : {0}\n", Name);
            sb.AppendFormat("`[Type]` : {0}\n", type);
            sb.AppendFormat("`[ItemIndex]` : {0}\n", Itemindex);
            sb.AppendFormat("`[ItemName]` : {0}\n", ItemName);
            sb.AppendFormat("`[Code]` : {0}\n", HDAppCheck.GetCode());
            sb.AppendFormat("`[Log]` : {0}\n", NativeManager.Logger);
            sb.AppendFormat("`[Hack]` : `IJ` : {0}, `SP` : {1}, `PC` : {2} \n", DataManager.instance.ijCount.Value, DataManager.instance.spCount.Value, DataManager.instance.pcCount.Value);
            sb.AppendFormat("`[Auth]` : {0}\n", HDModel.HDAuth.Token);


            string Texts = sb.ToString();

            StringBuilder sbm = new StringBuilder();
            sbm.Append("[{");
            sbm.AppendFormat("\"{0}\":\"{1} {2}\",", "fallback", "stealerd", "Gamble");
            sbm.AppendFormat("\"{0}\":\"{1}\",", "text", EscapeJson(Texts));
            sbm.AppendFormat("\"{0}\":{1}", "mrkdwn_in", "[\"text\"]");
            sbm.Append("}, {");
            sbm.Append("}]");

            StringBuilder sb2 = new StringBuilder();
            sb2.Append("{");
            sb2.AppendFormat(
                "\"{0}\":\"{1} {2}\",",
                "username", "stealerd", "Gamble");

            sb2.AppendFormat("\"{0}\":{1},", "attachments", sbm.ToString());
            sb2.AppendFormat("\"text\":\"{0}\"", DataManager.instance.UniqueID);

            sb2.Append("}");

            var payload = sb2.ToString();

            Dictionary<string, string> headers = new Dictionary<string, string>();
            var encoding = new System.Text.UTF8Encoding();
            byte[] data = encoding.GetBytes(payload);

            headers.Add("Content-Type", "application/json; charset=utf-8");
            WWW www = new WWW("https://hooks.slack.com/services/GAMBLE_WEBHOOK_PLACEHOLDER", data, headers);
            return www;
        }

		public WWW LogPush(string logType)
		{

            StringBuilder sb = new StringBuilder();

            foreach (KeyValuePair<string, string> pair in m_param)
            {
                sb.AppendFormat("`[{0}]` : {1}\n", pair.Key, pair.Value);                
            }
            sb.AppendFormat("`[{0}]` : {1}\n", "Type", logType);

            int playtime = (int)DataManager.instance.sTotalPlayLongTime.Value;
            sb.AppendFormat("`[{0}]` : {1}:{2}\n", "PlayTime",playtime/60,playtime%60);

            sb.AppendFormat("`[{0}]` : {1}\n", "AppVersion", Application.version);
            sb.AppendFormat("`[{0}]` : {1}\n", "Version", Common.Version);
            sb.AppendFormat("`[{0}]` : {1}\n", "os", "and");
            sb.AppendFormat("`[Now Gem]` : {0}\n", DataManager.instance.sCash.Value);
            sb.AppendFormat("`[Buy Gem]` : {0}\n", DataManager.instance.sBuyTotalMagicStone.Value);
            sb.AppendFormat("`[Get Gem]` : {0}\n", DataManager.instance.sGetTotalMagicStone.Value);
            sb.AppendFormat("`[Consumed Gem]` : {0}\n", DataManager.instance.sUseTotalMagicStone.Value);
            sb.AppendFormat("`[UUID]` : {0}\n", DataManager.instance.UniqueID);
            sb.AppendFormat("`[CloudId]` : {0}\n", HDModel.CloudSaveManager.GetAccessId());
            if (!string.IsNullOrEmpty(DataManager.instance.mNickName))
            {
                sb.AppendFormat("`[NickName]` : {0}\n", DataManager.instance.mNickName);
            }
            sb.AppendFormat("`[AbusingCount]` : {0}\n", DataManager.instance.sAbusingCount.Value);
            sb.AppendFormat("`[Token]` : {0}\n", DataManager.instance.mServerConfirmToken);
            sb.AppendFormat("`[ActionCount]` : {0}\n", DataManager.instance.sActionCount.Value);
            sb.AppendFormat("`[Country]` : {0}\n", DataManager.instance.mCountryCode);
            sb.AppendFormat("`[Code]` : {0}\n", HDAppCheck.GetCode());
            sb.AppendFormat("`[Log]` : {0}\n", NativeManager.Logger);
            sb.AppendFormat("`[Hack]` : `IJ` : {0}, `SP` : {1}, `PC` : {2} \n", DataManager.instance.ijCount.Value, DataManager.instance.spCount.Value, DataManager.instance.pcCount.Value);
            sb.AppendFormat("`[Auth]` : {0}\n", HDModel.HDAuth.Token);
            sb.AppendFormat("`[HDTime]` : {0}\n", HDTime.Time);

            string Texts = sb.ToString();

            StringBuilder sbm = new StringBuilder();
            sbm.Append("[{");
            sbm.AppendFormat("\"{0}\":\"{1} {2}\",", "fallback", "stealerd", EscapeJson(logType));
            sbm.AppendFormat("\"{0}\":\"{1}\",", "text", EscapeJson(Texts));
            sbm.AppendFormat("\"{0}\":{1}", "mrkdwn_in", "[\"text\"]");

            sbm.Append("}, {");
            sbm.Append("}]");

            StringBuilder sb2 = new StringBuilder();
            sb2.Append("{");
            sb2.AppendFormat(
                "\"{0}\":\"{1} {2}\",",
                "username", "stealerd", EscapeJson(logType));

            sb2.AppendFormat("\"{0}\":{1},", "attachments", sbm.ToString());
            sb2.AppendFormat("\"text\":\"{0}\"", DataManager.instance.UniqueID);

            sb2.Append("}");

            var payload = sb2.ToString();

            Dictionary<string, string> headers = new Dictionary<string, string>();
            var encoding = new System.Text.UTF8Encoding();
            byte[] data = encoding.GetBytes(payload);

            headers.Add("Content-Type", "application/json; charset=utf-8");
            WWW www = new WWW(ABUSINGUrl, data, headers);
            return www;            
        }
    }
}
