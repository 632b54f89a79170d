using UnityEngine;

namespace Assets.Game.Scripts.Map.Group.Steering
{
    /// <summary>
    /// Base class for one steering behaviour. Init must run before Velocity, because groupObject is
    /// null until then.
    /// </summary>
    public abstract class SteeringBase
    {
        /// <summary>
        /// 自我变量
        /// </summary>
        public bool enabled = true;
        /// <summary>
        /// 权重
        /// </summary>
        public float weight = 1;

        private GroupObject _groupObject;
        /// <summary>
        /// 组对象
        /// </summary>
        public GroupObject groupObject
        {
            get
            {
                return _groupObject;
            }
        }
        /// <summary>
        /// 临时变量--向量方向
        /// </summary>
        protected Vector3 velocity;
        /// <summary>
        /// 速度
        /// </summary>
        /// <returns></returns>
        public abstract Vector3 Velocity();

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="go"></param>
        public virtual void Init(GroupObject go)
        {
            _groupObject = go;
        }
    }
}
