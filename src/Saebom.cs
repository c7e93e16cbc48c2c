using UnityEngine;

public class Saebom : MonoBehaviour
{
    public static bool mMagicClothesFlag = false;
}
