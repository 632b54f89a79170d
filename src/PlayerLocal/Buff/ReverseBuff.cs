/*
 * Marks the player with the Reverse buff for 6 seconds and shows a ReverseEntity on the player;
 * FaceToTarget checks this buff ID to swap its steering direction.
 */
using UnityEngine;
using Assets.Game.Scripts.Golbal;
namespace Assets.Game.Scripts.PlayerLocal.Buff
{
    public class ReverseBuff : BuffBase
    {
        float _timer;

        ReverseEntity _reverseEntity;
        public ReverseBuff(Player player) : base(player) { this.id = BuffID.Reverse; }
        public override void Enter()
        {
            _timer = 0;
            // Spawned with identity rotation, and ReverseEntity copies only the position, so the
            // object keeps that orientation.
            _reverseEntity = GameObject.Instantiate(GlobalRes.Instance.Buff_Reverse, player.myController.myRigidbody.position,Quaternion.identity).GetComponent<ReverseEntity>();
            _reverseEntity.buff = this;
        }
        public override void Execute(float deltaTime)
        {
            if (_timer >= 6f)
            {
                player.SetCurrentBuffID(BuffID.NullBuff);
            }
            else
            {
                _timer += deltaTime;
            }
        }
        public override void Exit() 
        {
            if(_reverseEntity !=null)
            {
                GameObject.Destroy(_reverseEntity.myGameObject);
            }
        }

    }
}
