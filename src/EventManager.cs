using UnityEngine;

/// <summary>
/// A screen's click entry: the UI's button message reaches it from the button upwards.
/// </summary>
public class EventManager : MonoBehaviour
{
    public virtual void OnClick(GameObject gui)
    {
    }
}
