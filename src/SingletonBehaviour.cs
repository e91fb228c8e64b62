using UnityEngine;

/// <summary>
/// Base of the scene's managers. Awake publishes the component as the static Instance, so
/// subclasses that override Awake must call base.Awake().
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    public virtual void Awake()
    {
        Instance = this as T;
    }
}
