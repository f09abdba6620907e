/*
 * Keeps this object at the position of the cameraTarget transform exposed by the scene's Control.
 * If none is found in Start, Update searches again each frame until one appears, then follows it
 * every frame.
 */
using UnityEngine;

public class CameraTarget : MonoBehaviour
{
    private Transform cameraTarget;

    private Transform myTransform;

    private void Awake()
    {
        myTransform = transform;
    }

    private void Start()
    {
        Control ctrl = FindObjectOfType<Control>();

        if(ctrl == null)
        {
            Debug.LogError("Cant find any Control.cs sctipt on scene");
            return;
        }

        cameraTarget = ctrl.cameraTarget;
    }

    private void Update()
    {
        if(cameraTarget == null)
        {
            Control ctrl = FindObjectOfType<Control>();
            if (ctrl == null) return ;

            cameraTarget = ctrl.cameraTarget;

            return;
        }

        myTransform.position = cameraTarget.position;
    }
}
