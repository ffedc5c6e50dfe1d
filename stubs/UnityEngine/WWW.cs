// Stand-in for Unity's WWW: fetches an http(s) URL with HttpClient, or a file:// URL or plain path from disk, on a background task.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        readonly Task<byte[]> task;

        public string url { get; }

        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(() => Fetch(url));
        }

        static async Task<byte[]> Fetch(string url)
        {
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                var r = await http.GetAsync(url);
                if (!r.IsSuccessStatusCode) throw new Exception((int)r.StatusCode + " " + r.ReasonPhrase);
                return await r.Content.ReadAsByteArrayAsync();
            }
            return File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
        }

        public bool isDone => task.IsCompleted;
        public override bool keepWaiting => !isDone;
        public string error => task.IsFaulted ? task.Exception.GetBaseException().Message : null;
        public byte[] bytes => task.Status == TaskStatus.RanToCompletion ? task.Result : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);

        // A new texture on each call, as in Unity; only its size is read from the bytes.
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public void Dispose() { }
    }
}
