// A stand-in for the game engine, not the real thing.
using System.Collections;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{
    internal bool m_started;
    internal int m_depth;

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        var coroutine = new Coroutine { m_owner = this, m_routine = routine };
        Host.s_coroutines.Add(coroutine);
        coroutine.Step();
        return coroutine;
    }
}

public sealed class Coroutine
{
    internal MonoBehaviour m_owner;
    internal IEnumerator m_routine;
    internal int m_frame;

    /// <summary>
    /// Every yield but an unfinished WWW waits just one frame here, whereas Unity honours
    /// WaitForSeconds.
    /// </summary>
    internal bool Waiting => m_frame == Time.frameCount || m_routine.Current is WWW www && !www.isDone;

    internal void Step()
    {
        m_frame = Time.frameCount;
        bool more;
        try
        {
            more = m_routine.MoveNext();
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
            more = false;
        }
        if (!more)
        {
            Host.s_coroutines.Remove(this);
        }
    }
}
