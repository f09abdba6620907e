/*
 * Turns a new screen touch into activating a scene item. When the first touch begins and is not
 * over a UI element, a ray is cast from the main camera through the touch point. It can only hit
 * colliders on the PlayerRadar layer within 100 units, and the ActivatedItem on the hit collider
 * or one of its parents is activated.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Quasatec;

namespace Quasatec.CustomInput
{
    public class HomeInput : MonoBehaviour
    {
        int maskValue;

        void Awake()
        {
            Initialize();
        }

        void Initialize()
        {
            maskValue = LayerMask.GetMask("PlayerRadar");
        }

        void Update()
        {
            if (!IsPointerOverGameObject() && Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                    CheckPosition(Input.GetTouch(0).position);
            }
        }

        bool IsPointerOverGameObject()
        {
            return EventSystem.current.IsPointerOverGameObject(0);
        }

        void CheckPosition (Vector3 position)
        {
            Ray ray = Camera.main.ScreenPointToRay(position);
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo, 100f, maskValue))
            {
                Debug.Log("Hit something: " + hitInfo.collider.name);
                var item = hitInfo.collider.GetComponentInParent<ActivatedItem>();
                if (item) item.Activate();
            }
        }
    }
}
