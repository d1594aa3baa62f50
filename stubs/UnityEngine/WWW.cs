// A stand-in for the game engine, not the real thing.
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine;

public class WWW
{
    static readonly HttpClient m_client = new HttpClient();
    readonly Task<byte[]> m_task;

    public WWW(string url)
    {
        m_task = url.StartsWith("file://") ? Task.Run(() => File.ReadAllBytes(url.Substring(7))) : m_client.GetByteArrayAsync(url);
    }

    public bool isDone => m_task.IsCompleted;

    public float progress => isDone ? 1 : 0;

    public byte[] bytes => m_task.IsCompletedSuccessfully ? m_task.Result : new byte[0];

    public string text => Encoding.UTF8.GetString(bytes);
}
