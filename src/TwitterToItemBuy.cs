using UnityEngine;

public class TwitterToItemBuy : MonoBehaviour
{
    public void HidePostWindow()
    {
        transform.GetChild(0).gameObject.SetActive(false);
    }
}
