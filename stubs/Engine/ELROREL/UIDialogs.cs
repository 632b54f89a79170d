// Replaces the maker's framework (ELROREL): the Alert and Confirm dialogs, built in code.
using System;
using UnityEngine;
using WQ.Core;

namespace ELROREL.UI
{
    /// <summary>
    /// A message with an OK button; OK closes the dialog and calls back.
    /// </summary>
    public class UIAlert : MonoBehaviour
    {
        public UILabel lab_Text;
        public GameObject but_OK;
        private Action _callback;

        internal static UIAlert Create(Transform root)
        {
            GameObject go = new GameObject("UIAlert");
            go.transform.SetParent(root);
            UIAlert alert = go.AddComponent<UIAlert>();
            alert.lab_Text = DialogParts.AddChild(go, "lab_Text").AddComponent<UILabel>();
            alert.but_OK = DialogParts.AddChild(go, "but_OK");
            UIEventListener.Get(alert.but_OK).onClick += alert.onOKClickHandler;
            return alert;
        }

        /// <summary>
        /// Shows the text; callback (may be null) runs when OK is pressed.
        /// </summary>
        public void Show(string text, Action callback = null)
        {
            lab_Text.text = text;
            _callback = callback;
            gameObject.SetActive(true);
            UIManager.RaiseOpen("UIAlert", gameObject);
        }

        private void onOKClickHandler(GameObject go)
        {
            Destroy(gameObject);
            if (_callback != null)
            {
                _callback();
            }
        }
    }

    /// <summary>
    /// A question with OK and Cancel buttons; OK closes the dialog and calls back, Cancel only closes it.
    /// </summary>
    public class UIConfirm : MonoBehaviour
    {
        public UILabel lab_Text;
        public GameObject but_OK;
        public GameObject but_Cancel;
        private Action _callback;

        internal static UIConfirm Create(Transform root)
        {
            GameObject go = new GameObject("UIConfirm");
            go.transform.SetParent(root);
            UIConfirm confirm = go.AddComponent<UIConfirm>();
            confirm.lab_Text = DialogParts.AddChild(go, "lab_Text").AddComponent<UILabel>();
            confirm.but_OK = DialogParts.AddChild(go, "but_OK");
            confirm.but_Cancel = DialogParts.AddChild(go, "but_Cancel");
            UIEventListener.Get(confirm.but_OK).onClick += confirm.onOKClickHandler;
            UIEventListener.Get(confirm.but_Cancel).onClick += confirm.onCancelClickHandler;
            return confirm;
        }

        /// <summary>
        /// Shows the question; callback runs when OK is pressed.
        /// </summary>
        public void Show(string text, Action callback)
        {
            lab_Text.text = text;
            _callback = callback;
            gameObject.SetActive(true);
            UIManager.RaiseOpen("UIConfirm", gameObject);
        }

        private void onOKClickHandler(GameObject go)
        {
            Destroy(gameObject);
            if (_callback != null)
            {
                _callback();
            }
        }

        private void onCancelClickHandler(GameObject go)
        {
            Destroy(gameObject);
        }
    }
}

namespace WQ.Core
{
    /// <summary>
    /// Builds the parts of the framework's code-made dialogs.
    /// </summary>
    public static class DialogParts
    {
        /// <summary>
        /// A new empty child object of parent.
        /// </summary>
        public static GameObject AddChild(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }
    }
}
