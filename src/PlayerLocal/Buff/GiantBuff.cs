/*
 * Makes the player giant for 10 seconds, pairing GiantEnter on Enter with GiantExit on Exit. After
 * that time it asks the player to switch to NullBuff. It spawns no objects.
 */
using UnityEngine;
using Assets.Game.Scripts.Golbal;
using Assets.Game.Scripts.UI;

namespace Assets.Game.Scripts.PlayerLocal.Buff
{
    /// <summary>
    /// 巨人buff
    /// </summary>
    public class GiantBuff : BuffBase
    {
        float _timer;
        public GiantBuff(Player player) : base(player) { this.id = BuffID.Giant; }
        public override void Enter()
        {
            player.GiantEnter();
            _timer = 0;

        }
        public override void Execute(float deltaTime)
        {
            if (_timer >= 10f)//10秒消失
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
            player.GiantExit();
        }
    }

}
