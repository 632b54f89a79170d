/*
 * Runs toward a random map point along a computed path. It returns to standby when the path is
 * finished or when a duration drawn from the AI's flee range runs out, whichever comes first.
 */
using UnityEngine;
using ELROREL.Core.Tool;
using Assets.Game.Scripts.PlayerLocal.Action;
using Assets.Game.Scripts.Golbal;

namespace Assets.Game.Scripts.PlayerLocal.AIState
{
    /// <summary>
    /// 逃跑状态
    /// </summary>
    public class FleeState : AIStateBase
    {
        FollowPath _followPath;

        float _timer;
        float _duration;

        public FleeState(AI ai) : base(ai) { this.id = AIStateID.Flee; }
        public override void Enter()
        {
            // A fresh random destination, path and duration are made on every entry to this state.
            Vector3[] paths = Player.GetPath(ai.player.myController.myRigidbody.position, Player.GetMapRandomPoint());
            _followPath = new FollowPath(ai.player, paths);

            _timer = 0;
            _duration = Random.Range(ai.fleeMinTime, ai.fleeMaxTime);
        }
        public override void Execute(float deltaTime)
        {
            if (_timer < _duration)
            {
                _timer += deltaTime;
                // FollowPath returns true only on the tick after its last waypoint has been
                // reached.
                if (_followPath.Execute(deltaTime))
                {
                    ai.PerformTransition(AITransitionID.FollowPathComplete);
                }
            }
            else
            {
                ai.PerformTransition(AITransitionID.NeedReset);
            }
        }

        public override void Exit()
        {

        }
        public override bool MessageHandler(FSMMessage message)
        {
            return false;
        }
    }
}
