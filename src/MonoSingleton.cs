using UnityEngine;

/// <summary>
/// The object of T in the scene, else one made on first use.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<T>();
            }
            if (mInstance == null)
            {
                mInstance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return mInstance;
        }
    }
}
