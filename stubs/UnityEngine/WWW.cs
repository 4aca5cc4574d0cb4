// Stand-in for the Unity engine (not rebuilt): WWW, a real HTTP GET through HttpClient, awaited as a coroutine yield.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient Client = new HttpClient();

        private readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        private readonly Task<byte[]> _request;
        private string _error;

        /// <summary>Starts the GET at once; a coroutine yielding this resumes when it has finished.</summary>
        public WWW(string url)
        {
            _request = Get(url);
        }

        private async Task<byte[]> Get(string url)
        {
            try
            {
                using (var response = await Client.GetAsync(url, _cancel.Token).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                        _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                _error = e.Message;
                return new byte[0];
            }
        }

        public override bool keepWaiting => !_request.IsCompleted;

        /// <summary>Null on success, else the failure (e.g. "404 Not Found"). Waits for the answer if it is still running.</summary>
        public string error
        {
            get
            {
                _request.Wait();
                return _error;
            }
        }

        public string text => Encoding.UTF8.GetString(_request.Result);

        public Texture2D texture => Texture2D.FromImage(_request.Result);

        public void Dispose() => _cancel.Cancel();
    }
}
