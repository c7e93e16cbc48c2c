public class EventManagerSingleTone<T> : iGoSingleTone<T> where T : EventManager
{
    protected virtual void OnDisable()
    {
    }
}
