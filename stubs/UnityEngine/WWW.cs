// Stand-in for Unity 4's UnityEngine API (not the engine): WWW. A real HTTP GET on a background
// task (file:// URLs are read from disk); isDone turns true when it ends.
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        /// <summary>
        /// The 30-second timeout turns slow requests into errors; Unity's WWW has no timeout.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = System.TimeSpan.FromSeconds(30) };
        private volatile bool done;
        private byte[] data = new byte[0];
        private string failure;

        public string url { get; private set; }

        public bool isDone { get { return done; } }

        public string error { get { return done ? failure : null; } }

        public string text { get { return done ? System.Text.Encoding.UTF8.GetString(data) : ""; } }

        public WWW(string url)
        {
            this.url = url;
            Task.Run(() => Fetch());
        }

        private async Task Fetch()
        {
            try
            {
                var uri = new System.Uri(url);
                if (uri.IsFile)
                    data = await System.IO.File.ReadAllBytesAsync(uri.LocalPath);
                else
                {
                    using (HttpResponseMessage response = await client.GetAsync(uri))
                    {
                        data = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode)
                            failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (System.Exception e)
            {
                failure = e.Message;
            }
            done = true;
        }
    }
}
