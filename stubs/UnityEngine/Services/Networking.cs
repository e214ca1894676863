// Stand-in for UnityEngine.Networking (UNET): one local player and no network; a [Command] method is a plain local call.
using System;

namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        /// <summary>True unless the host sets it, so a single local player works.</summary>
        public bool isLocalPlayer { get; set; } = true;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
    }
}
