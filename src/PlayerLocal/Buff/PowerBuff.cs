/*
 * Powers the player up for 10 seconds. PowerEnter and PowerExit bracket the buff, and a
 * PowerEntity spawned at the player's pose follows the player until Exit destroys it.
 */
using UnityEngine;
using Assets.Game.Scripts.Golbal;
namespace Assets.Game.Scripts.PlayerLocal.Buff
{
    public class PowerBuff : BuffBase
    {
        float _timer;

        PowerEntity _powerEntity;
        public PowerBuff(Player player) : base(player) { this.id = BuffID.Power; }
        public override void Enter()
        {
            player.PowerEnter();
            _timer = 0;
            _powerEntity = GameObject.Instantiate(GlobalRes.Instance.Buff_Power, player.myController.myRigidbody.position,player.myController.myRigidbody.rotation).GetComponent<PowerEntity>();
            _powerEntity.buff = this;
        }
        public override void Execute(float deltaTime)
        {
            if (_timer >= 10f)
            {
                // After 10 seconds it asks the player for NullBuff instead of running Exit
                // directly.
                player.SetCurrentBuffID(BuffID.NullBuff);
            }
            else
            {
                _timer += deltaTime;
            }
        }
        public override void Exit() 
        {
            player.PowerExit();
            if (_powerEntity != null)
            {
                GameObject.Destroy(_powerEntity.myGameObject);
            }
        }

    }
}
