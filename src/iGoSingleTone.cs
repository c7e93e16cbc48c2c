/// <summary>
/// A screen kept as the one instance of T, set when it wakes.
/// </summary>
public class iGoSingleTone<T> : EventManager where T : EventManager
{
    public static T Instance { get; private set; }

    void Awake()
    {
        Instance = this as T;
    }
}
