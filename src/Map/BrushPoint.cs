using System;
using UnityEngine;

namespace Assets.Game.Scripts.Map
{
    /// <summary>
    /// 出生点: where players appear. A player appears at a random point within radius of position,
    /// facing eulerAngles; weight is the chance of this point against the others.
    /// </summary>
    [Serializable]
    public class BrushPoint
    {
        public Vector3 position;
        public Vector3 eulerAngles;
        public float radius;
        public int weight;
    }
}
