// Stand-in for TNet and its server: the base of networked scripts, and the rigidbody sync that has nobody to sync with.
using UnityEngine;

namespace TNet
{
    /// <summary>
    /// A script of a networked object: reaches its TNObject.
    /// </summary>
    public class TNBehaviour : MonoBehaviour
    {
        private TNObject _tno;

        public TNObject tno
        {
            get
            {
                if (_tno == null)
                {
                    _tno = GetComponent<TNObject>();
                }
                return _tno;
            }
        }

        /// <summary>
        /// Destroys the networked object.
        /// </summary>
        public void DestroySelf()
        {
            tno.DestroySelf();
        }
    }

    /// <summary>
    /// Sends the rigidbody's state to the other clients; alone in the channel it has no one to send
    /// to, so it does nothing.
    /// </summary>
    public class TNSyncRigidbody : TNBehaviour
    {
    }
}
