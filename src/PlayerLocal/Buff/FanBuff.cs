/*
 * Mounts a fan object on the player's item hang point for 8 seconds, then asks the player to
 * switch to NullBuff; Exit removes the fan.
 */
using UnityEngine;
using Assets.Game.Scripts.Golbal;
namespace Assets.Game.Scripts.PlayerLocal.Buff
{
    /// <summary>
    /// 风扇buff
    /// </summary>
    public class FanBuff : BuffBase
    {
        float _timer;

        FanEntity _fanEntity;
        public FanBuff(Player player) : base(player) { this.id = BuffID.Fan; }
        public override void Enter()
        {
            _timer = 0;
            _fanEntity = GameObject.Instantiate(GlobalRes.Instance.Buff_Fan, player.myController.itemHangPoint.position, player.myController.itemHangPoint.rotation).GetComponent<FanEntity>();
            // This back-reference lets the fan follow its owner and leave the owner out of its
            // push.
            _fanEntity.buff = this;
        }
        public override void Execute(float deltaTime)
        {
            if (_timer >= 8f)//8秒消失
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
            // The disappear effect is skipped while the player is in the Death state.
            if (player.GetCurrentStateID() != Assets.Game.Scripts.PlayerLocal.State.StateID.Death) {
                GameObject.Instantiate(GlobalRes.Instance.Effect_Disappear, player.myController.itemHangPoint.position, Quaternion.identity);
            }

            if (_fanEntity != null)
            {
                GameObject.Destroy(_fanEntity.myGameObject);
            }
        }

    }
}
