using ELROREL.Core.Tool;

namespace Assets.Game.Scripts.GameLogicSystem.MissileState
{
    /// <summary>
    /// Flies the missile straight ahead at flySpeed. Hitting the ground, a player or the boundary
    /// explodes it (Missile's trigger handler); a missile that hits nothing within flyMaxTime is
    /// put away without exploding.
    /// </summary>
    public class FlyState : MissileStateBase
    {
        private float _flyTimer;

        public FlyState(Missile missile) : base(missile)
        {
            id = StateID.Fly;
        }

        public override void Enter()
        {
            _flyTimer = 0f;
        }

        public override void Execute(float deltaTime)
        {
            if (_flyTimer >= missile.flyMaxTime)
            {
                missile.Disappear();
                return;
            }
            _flyTimer += deltaTime;
            missile.myTransform.position += missile.myTransform.forward * missile.flySpeed * deltaTime;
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
