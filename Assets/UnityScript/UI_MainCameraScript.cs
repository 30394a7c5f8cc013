/*
 * Fits the canvas width to this camera at start by setting the vertical field of view. It uses the
 * canvas half-width and the z distance between the camera and the canvas.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class UI_MainCameraScript : MonoBehaviour
{
    public RectTransform canvas;
    public virtual void Start()
    {
        float height;
        height = Screen.height;
        float width;
        width = Screen.width;
        float halfWidth;
        halfWidth = canvas.rect.width / 2f;
        float distance;
        distance = Mathf.Abs(this.GetComponent<Camera>().transform.position.z) - Mathf.Abs(canvas.position.z);
        float fieldOfView;
        // Example: a half-width of 300 at a distance of 300 gives 90 degrees in total, which
        // becomes about 50.6 on a 1920x1080 screen after the height-to-width scaling.
        fieldOfView = Mathf.Atan2(halfWidth, distance) * Mathf.Rad2Deg * 2;
        fieldOfView *= height / width;
        this.GetComponent<Camera>().fieldOfView = fieldOfView;
    }

    public virtual void Main()
    {
    }
}
