// Stand-in for UnityEngine.WWW (Unity 4): real HTTP through System.Net.Http, run in the
// background; isDone turns true when the request has finished, and error is then null on success or a
// non-empty message (bad URL, connection failure, non-2xx status such as "404 Not Found").
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's WWW, this class has no Dispose, no progress and no response headers.
    /// </summary>
    public sealed class WWW
    {
        static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseProxy = false });

        readonly object m_Lock = new object();
        byte[] m_Bytes = new byte[0];
        string m_Error;
        volatile bool m_Done;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, byte[] postData)
        {
            HttpRequestMessage request;
            try
            {
                Uri uri = new Uri(url, UriKind.Absolute);
                if ((uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) || string.IsNullOrEmpty(uri.Host))
                    throw new UriFormatException("unsupported URL");
                request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                }
            }
            catch (Exception)
            {
                Finish(new byte[0], "Malformed URL: " + url);
                return;
            }
            Task.Run(() => Send(request));
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    string error = null;
                    if (!response.IsSuccessStatusCode)
                        error = ((int)response.StatusCode + " " + response.ReasonPhrase).Trim();
                    Finish(body, error);
                }
            }
            catch (Exception e)
            {
                string message = e.InnerException != null ? e.InnerException.Message : e.Message;
                Finish(new byte[0], string.IsNullOrEmpty(message) ? "Couldn't connect to host" : message);
            }
            finally
            {
                request.Dispose();
            }
        }

        void Finish(byte[] body, string error)
        {
            lock (m_Lock)
            {
                m_Bytes = body;
                m_Error = error;
            }
            m_Done = true;
        }

        public bool isDone { get { return m_Done; } }

        public string error
        {
            get
            {
                if (!m_Done) return null;
                lock (m_Lock) return m_Error;
            }
        }

        public byte[] bytes
        {
            get
            {
                if (!m_Done) return new byte[0];
                lock (m_Lock) return m_Bytes;
            }
        }

        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
    }
}
