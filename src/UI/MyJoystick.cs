using System;
using UnityEngine;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// On-screen stick: dragging moves the thumb within radius and reports the direction and
    /// intensity; pressing reports true, releasing re-centres the thumb and reports false. NGUI
    /// sends the drag to the touched object as the OnDrag message.
    /// </summary>
    [AddComponentMenu("Game/UI/MyJoystick")]
    public class MyJoystick : ExtensionMonoBehaviour
    {
        public Transform thumb;
        /// <summary>
        /// Drag distance, in UI units, that gives full intensity.
        /// </summary>
        public float radius = 100f;

        public Action<bool> onControlState;
        /// <summary>
        /// Direction on the screen plane (x right, y up), normalised; intensity 0 to 1.
        /// </summary>
        public Action<Vector3, float> onControlJoystick;

        private Vector3 _offset;

        void Start()
        {
            UIEventListener.Get(myGameObject).onPress += onPressHandler;
        }

        /// <summary>
        /// Puts the thumb back in the centre without reporting.
        /// </summary>
        public void ResetUI()
        {
            _offset = Vector3.zero;
            thumb.localPosition = _offset;
        }

        private void onPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                ResetUI();
            }
            if (onControlState != null)
            {
                onControlState(state);
            }
        }

        void OnDrag(Vector2 delta)
        {
            _offset += new Vector3(delta.x, delta.y, 0);
            // The thumb stops at the rim, so intensity never passes 1.
            if (_offset.magnitude > radius)
            {
                _offset = _offset.normalized * radius;
            }
            thumb.localPosition = _offset;

            if (onControlJoystick != null)
            {
                onControlJoystick(_offset.normalized, _offset.magnitude / radius);
            }
        }
    }
}
