// Replaces the maker's framework (ELROREL): the Alert and Confirm dialogs, built in code.
using System;
using UnityEngine;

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
            return create<UIAlert>(root);
        }

        /// <summary>
        /// The dialog of type T under root, named after its type, with its text and OK button.
        /// </summary>
        private protected static T create<T>(Transform root) where T : UIAlert
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.transform.SetParent(root);
            T dialog = go.AddComponent<T>();
            dialog.lab_Text = addChild(go, "lab_Text").AddComponent<UILabel>();
            dialog.but_OK = addChild(go, "but_OK");
            UIEventListener.Get(dialog.but_OK).onClick += dialog.onOKClickHandler;
            return dialog;
        }

        /// <summary>
        /// A new empty child object of parent.
        /// </summary>
        private protected static GameObject addChild(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }

        /// <summary>
        /// Shows the text; callback (may be null) runs when OK is pressed.
        /// </summary>
        public void Show(string text, Action callback = null)
        {
            lab_Text.text = text;
            _callback = callback;
            gameObject.SetActive(true);
            UIManager.RaiseOpen(gameObject.name, gameObject);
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
    public class UIConfirm : UIAlert
    {
        public GameObject but_Cancel;

        internal static new UIConfirm Create(Transform root)
        {
            UIConfirm confirm = create<UIConfirm>(root);
            confirm.but_Cancel = addChild(confirm.gameObject, "but_Cancel");
            UIEventListener.Get(confirm.but_Cancel).onClick += confirm.onCancelClickHandler;
            return confirm;
        }

        private void onCancelClickHandler(GameObject go)
        {
            Destroy(gameObject);
        }
    }
}
