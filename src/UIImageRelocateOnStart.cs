/*
 * Zeroes the RectTransform's anchoredPosition in Awake, putting its pivot on its anchors.
 */
using UnityEngine;

public class UIImageRelocateOnStart : MonoBehaviour
{

    void Awake()
    {
        GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
}
