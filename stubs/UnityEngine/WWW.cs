// A stand-in for the game engine, not the real thing.
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine;

public class WWW
{
    static readonly HttpClient s_client = new HttpClient();
    readonly Task<byte[]> m_task;
    long m_received;
    long m_length;

    public WWW(string url)
    {
        m_task = Task.Run(() => Download(url));
    }

    public bool isDone => m_task.IsCompleted;

    // The share received: bytes so far over the length (Content-Length, or the file's length).
    public float progress => isDone ? 1 : m_length > 0 ? (float)Interlocked.Read(ref m_received) / m_length : 0;

    public byte[] bytes => m_task.IsCompletedSuccessfully ? m_task.Result : new byte[0];

    public string text => Encoding.UTF8.GetString(bytes);

    public string error => m_task.IsFaulted ? m_task.Exception.InnerException.Message : null;

    async Task<byte[]> Download(string url)
    {
        Stream source;
        if (url.StartsWith("file://"))
        {
            source = File.OpenRead(url.Substring(7));
            m_length = source.Length;
        }
        else
        {
            HttpResponseMessage response = await s_client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
            response.EnsureSuccessStatusCode();
            m_length = response.Content.Headers.ContentLength ?? 0;
            source = await response.Content.ReadAsStreamAsync();
        }
        using (source)
        {
            var received = new MemoryStream();
            var buffer = new byte[8192];
            int count;
            while ((count = await source.ReadAsync(buffer)) > 0)
            {
                received.Write(buffer, 0, count);
                Interlocked.Add(ref m_received, count);
            }
            return received.ToArray();
        }
    }
}
