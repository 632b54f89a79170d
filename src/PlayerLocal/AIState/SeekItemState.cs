/*
 * Drives along a path to the current item and returns to standby when the path ends or the item is
 * no longer there.
 */
using UnityEngine;
using ELROREL.Core.Tool;
using Assets.Game.Scripts.PlayerLocal.Action;
using Assets.Game.Scripts.Item;

namespace Assets.Game.Scripts.PlayerLocal.AIState
{
    /// <summary>
    /// 搜索道具状态
    /// </summary>
    public class SeekItemState : AIStateBase
    {
        FollowPath _followPath;

        public SeekItemState(AI ai) : base(ai) { this.id = AIStateID.SeekItem; }
        public override void Enter()
        {
            // The path is computed once on entry from the item's position at that moment, and it
            // is not recomputed while the state runs.
            Vector3[] paths = Player.GetPath(ai.player.myController.myRigidbody.position, ai.GetItem().myTransform.position);
            _followPath = new FollowPath(ai.player, paths);
        }
        public override void Execute(float deltaTime)
        {
            // Checked every tick, so the state leaves as soon as ItemManager no longer holds an
            // item.
            if (ai.GetItem() != null)
            {
                if (_followPath.Execute(deltaTime))
                {
                    ai.PerformTransition(AITransitionID.FollowPathComplete);
                }
            }
            else
            {
                ai.PerformTransition(AITransitionID.NoItem);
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
