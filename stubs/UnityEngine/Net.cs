// Stand-in for the Unity engine's WWW and WWWForm: real HTTP (form POST and GET) through HttpClient.
// The request completes in the constructor, so a coroutine that yields it resumes with the answer.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage resp = form == null
                    ? client.GetAsync(url).GetAwaiter().GetResult()
                    : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                bytes = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
        }
        public void Dispose() { }
    }
}
