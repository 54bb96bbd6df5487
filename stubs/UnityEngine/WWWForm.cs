// Stand-in for UnityEngine.WWWForm: fields sent url-encoded, or as multipart form data once binary data is added.
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> mFields = new List<KeyValuePair<string, string>>();
        readonly List<KeyValuePair<string, byte[]>> mBinaries = new List<KeyValuePair<string, byte[]>>();

        public void AddField(string fieldName, string value)
        {
            mFields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            mBinaries.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0]));
        }

        internal HttpContent CreateContent()
        {
            if (mBinaries.Count == 0) return new FormUrlEncodedContent(mFields);
            var content = new MultipartFormDataContent();
            foreach (KeyValuePair<string, string> field in mFields) content.Add(new StringContent(field.Value), field.Key);
            foreach (KeyValuePair<string, byte[]> binary in mBinaries) content.Add(new ByteArrayContent(binary.Value), binary.Key, binary.Key + ".dat");
            return content;
        }
    }
}
