using Assets.Game.Scripts.PlayerLocal;

namespace Assets.Game.Scripts.GameMode
{
    /// <summary>
    /// 破坏模式: played as CollectionMode is (a 120 second countdown that ends the game, computer
    /// players topped up while fewer than four are alive), but with unlimited lives: life -1, so
    /// BaseGameMode always respawns the person.
    /// </summary>
    public class DestroyMode : CollectionMode
    {
        public override void InitGameEnter()
        {
            base.InitGameEnter();
            personPlayer.life = -1;
            personPlayer.lifeAdditional = 0;
            mapManager.gems.SetActive(false);
        }
    }
}
