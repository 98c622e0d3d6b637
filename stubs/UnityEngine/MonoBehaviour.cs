// Stand-in for Unity's MonoBehaviour and coroutines (Coroutine, YieldInstruction, WaitForSeconds).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// MonoBehaviour hands each coroutine to Engine; a Coroutine records its owner, root enumerator
    /// and, when started by method name, that name, and each Stop call gives Engine a match on
    /// owner, name, root or the Coroutine itself.
    /// </summary>
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }


    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal string m_name;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal float m_until;
        internal int m_frame;
        internal bool m_done;
    }

    public class MonoBehaviour : Behaviour
    {

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object r = m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return r is IEnumerator e ? Engine.StartRoutine(this, e, methodName) : null;
        }
        public void StopCoroutine(string methodName) { Engine.StopRoutines(c => c.m_owner == this && c.m_name == methodName); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopRoutines(c => c.m_owner == this && c.m_root == routine); }
        public void StopCoroutine(Coroutine routine) { Engine.StopRoutines(c => c == routine); }
        public void StopAllCoroutines() { Engine.StopRoutines(c => c.m_owner == this); }
    }
}
