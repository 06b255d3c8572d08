// Stand-in for the Unity engine: WWW makes a real HTTP POST of a form, through the proxy that the
// http_proxy setting names when it is set.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    public class WWW
    {
        readonly Task<string> request;

        public WWW(string url, WWWForm form)
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            var handler = new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy == null ? null : new WebProxy(proxy) };
            var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
            request = Task.Run(async () =>
            {
                using (client)
                {
                    HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    response.EnsureSuccessStatusCode();
                    return await response.Content.ReadAsStringAsync();
                }
            });
        }

        internal void Wait() => ((IAsyncResult)request).AsyncWaitHandle.WaitOne();

        public string text => request.IsCompletedSuccessfully ? request.Result : "";

        public string error => !request.IsCompleted || request.IsCompletedSuccessfully ? null : request.Exception.GetBaseException().Message;
    }
}
