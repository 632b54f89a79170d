using ELROREL.Core.Tool;

namespace Assets.Game.Scripts.GameLogicSystem.MissileState
{
    /// <summary>
    /// Base for missile states; each holds the Missile it drives.
    /// </summary>
    public abstract class MissileStateBase : FSMState<TransitionID, StateID>
    {
        public Missile missile;

        public MissileStateBase(Missile missile)
        {
            this.missile = missile;
        }
    }
}
