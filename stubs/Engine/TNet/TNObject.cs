// Stand-in for TNet and its server: a network object, always this client's; RFCs to others go nowhere.
using UnityEngine;

namespace TNet
{
    /// <summary>
    /// A networked object. With no other client every object is this client's own, and a remote
    /// call to the others goes nowhere.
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
        /// Sends the call of the [RFC] method of that name to the target; the game sends only to the
        /// others, of whom there are none.
        /// </summary>
        public void Send(string rfcName, Target target, params object[] objs)
        {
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
