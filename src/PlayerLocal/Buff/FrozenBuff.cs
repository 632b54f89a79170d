/*
 * Freezes the player for 4 seconds. Enter calls FrozenEnter, then spawns an ice object that tracks
 * the player and a creation effect. Exit calls FrozenExit, spawns a breaking effect unless the
 * player is dead, and removes the ice.
 */
using UnityEngine;
using Assets.Game.Scripts.Golbal;
namespace Assets.Game.Scripts.PlayerLocal.Buff
{
    public class FrozenBuff : BuffBase
    {
        float _timer;

        FrozenEntity _frozenEntity;
        public FrozenBuff(Player player) : base(player) { id = BuffID.Frozen; }
        public override void Enter()
        {
            player.FrozenEnter();
            _timer = 0;
            //创建冰冻实体
            _frozenEntity = GameObject.Instantiate(GlobalRes.Instance.Buff_Frozen, player.myController.myRigidbody.position, player.myController.myRigidbody.rotation).GetComponent<FrozenEntity>();
            _frozenEntity.buff = this;

            GameObject.Instantiate(GlobalRes.Instance.Buff_Frozen_Create, player.myController.myRigidbody.position, Quaternion.identity);
        }
        public override void Execute(float deltaTime)
        {
            // After 4 seconds the buff asks the player to switch to NullBuff instead of calling
            // Exit itself.
            if (_timer >= 4f)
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
            // Runs before the death check, so FrozenExit is called in every case and always pairs
            // with FrozenEnter.
            player.FrozenExit();

            if (player.GetCurrentStateID() != Assets.Game.Scripts.PlayerLocal.State.StateID.Death)
            {
                GameObject.Instantiate(GlobalRes.Instance.Buff_Frozen_Broken, player.myController.myRigidbody.position, player.myController.myRigidbody.rotation);
            }

            if (_frozenEntity !=null)
            {
                GameObject.Destroy(_frozenEntity.myGameObject);
            }


        }

    }
}
