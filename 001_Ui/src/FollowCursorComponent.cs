/*
 * Each frame moves the object to the mouse position, converted into world space by the camera that
 * renders layer zero.
 */
using UnityEngine;

public class FollowCursorComponent : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {
        this.transform.position = NGUITools.FindCameraForLayer(0).ScreenToWorldPoint(Input.mousePosition);
    }
}
