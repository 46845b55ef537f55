// Stand-in for the Unity engine: WWW, a real HTTP request (GET, or form POST) run on a Task and polled by isDone.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();

        readonly Task task;
        string body;
        string failure;

        public string url { get; }

        public bool isDone => task.IsCompleted;

        /// <summary>The reply body as text (empty until done).</summary>
        public string text => isDone ? body ?? "" : "";

        /// <summary>Null on success; the status line for a non-2xx reply, or the failure's message.</summary>
        public string error => isDone ? failure : null;

        public WWW(string url)
        {
            this.url = url;
            task = Run(() => client.GetAsync(url));
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            task = Run(() => client.PostAsync(url, new FormUrlEncodedContent(form.fields)));
        }

        Task Run(Func<Task<HttpResponseMessage>> send) => Task.Run(async () =>
        {
            try
            {
                using HttpResponseMessage reply = await send();
                body = await reply.Content.ReadAsStringAsync();
                if (!reply.IsSuccessStatusCode)
                {
                    failure = (int)reply.StatusCode + " " + reply.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        });
    }
}
