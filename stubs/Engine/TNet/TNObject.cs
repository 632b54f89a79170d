// Stand-in for TNet and its server: a network object, always this client's; RFCs to this client run at once.
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace TNet
{
    /// <summary>
    /// A networked object. With no other client every object is this client's own; a remote call
    /// runs here at once when its target includes this client, and goes nowhere for Others.
    /// </summary>
    public class TNObject : MonoBehaviour
    {
        /// <summary>The channel the object lives in.</summary>
        public int channelID;

        public bool isMine
        {
            get { return true; }
        }

        private void Awake()
        {
            if (channelID == 0)
            {
                channelID = TNManager.channelID;
            }
        }

        /// <summary>
        /// Calls the [RFC] method of that name on this object's components, for targets that
        /// include this client.
        /// </summary>
        public void Send(string rfcName, Target target, params object[] objs)
        {
            if (target == Target.Others || target == Target.OthersSaved)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (method.Name == rfcName && method.IsDefined(typeof(RFC), true))
                    {
                        method.Invoke(behaviour, objs);
                    }
                }
            }
        }

        /// <summary>
        /// Destroys the object (for everyone, which is only this client).
        /// </summary>
        public void DestroySelf()
        {
            Destroy(gameObject);
        }
    }
}
