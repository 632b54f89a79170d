// Stand-in for the Unity engine: Camera, which renders nothing and keeps its field of view.
using System;

namespace UnityEngine
{
    /// <summary>A camera. Nothing is rendered; UI code projects through its transform and field of view.</summary>
    public class Camera : Behaviour
    {
        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera of an active object tagged MainCamera, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.sceneObjects)
                {
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy)
                    {
                        Camera camera = go.GetComponent<Camera>();
                        if (camera != null && camera.enabled)
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }
    }
}
