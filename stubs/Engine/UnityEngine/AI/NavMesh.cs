// Stand-in for the Unity engine: UnityEngine.AI navigation. There is no nav mesh, so every path is the straight [source, target].
using System;

namespace UnityEngine.AI
{
    /// <summary>How far a path search got.</summary>
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathInvalid = 2
    }

    /// <summary>The result of a path search: its corner points and status.</summary>
    public class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];

        /// <summary>Invalid until a search fills the path.</summary>
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    /// <summary>Path searches. Without a nav mesh every point is reachable in a straight line.</summary>
    public static class NavMesh
    {
        /// <summary>Fills <paramref name="path"/> with the complete path [source, target]; always succeeds.</summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }
}
