/*
 * Shows a crown above the leading player: once a second it checks the player list and shows the
 * crown only if the first entry's score strictly beats the second's, then follows that player's
 * hang point every fixed step.
 */
using UnityEngine;

namespace Assets.Game.Scripts.PlayerLocal
{
    [AddComponentMenu("Game/PlayerLocal/Crown")]
    public class Crown : ExtensionMonoBehaviour
    {
        public GameObject crownModel;
        private float _timer;
        private Player _target;

        protected void Awake()
        {
            crownModel.SetActive(false);
        }

        protected void FixedUpdate()
        {
            _timer += Time.deltaTime;
            if (_timer >= 1)
            {
                _timer = 0;
                _target = null;
                crownModel.SetActive(false);
                // Ties or a single player hide it; scores 10 and 10 give no crown.
                if (Player.GetPlayerList().Count > 1 && Player.GetPlayerList()[0].score > Player.GetPlayerList()[1].score)
                {
                    _target = Player.GetPlayerList()[0];
                    crownModel.SetActive(true);
                }
            }

            if (_target != null)
            {
                myTransform.position = _target.myController.itemHangPoint.position;
                myTransform.rotation = _target.myController.itemHangPoint.rotation;
                myTransform.localScale = _target.myTransform.localScale;
            }
        }
    }
}
