// Replaces the maker's framework (ELROREL): MonoBehaviour base with cached myGameObject / myTransform.
using UnityEngine;

/// <summary>
/// MonoBehaviour that caches its GameObject and Transform on first use.
/// </summary>
public class ExtensionMonoBehaviour : MonoBehaviour
{
    private GameObject _myGameObject;
    private Transform _myTransform;

    /// <summary>
    /// The GameObject this behaviour sits on.
    /// </summary>
    public GameObject myGameObject
    {
        get
        {
            if (_myGameObject == null)
            {
                _myGameObject = gameObject;
            }
            return _myGameObject;
        }
    }

    /// <summary>
    /// The Transform of this behaviour's GameObject.
    /// </summary>
    public Transform myTransform
    {
        get
        {
            if (_myTransform == null)
            {
                _myTransform = transform;
            }
            return _myTransform;
        }
    }
}
