// Stand-in for UnityEngine.UnityException (Unity engine): the engine's exception base.
using System;

namespace UnityEngine
{
    public class UnityException : Exception
    {
    }
}
