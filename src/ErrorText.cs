/*
 * Snaps its RectTransform to its parent's origin on Awake.
 */
using UnityEngine;

public class ErrorText : MonoBehaviour
{
    private void Awake()
    {
        GetComponent<RectTransform>().localPosition = Vector3.zero;
    }
}
