/*
 * Draws edge-of-screen arrows for up to two tracked bullets. Each LateUpdate converts a bullet's
 * position to viewport coordinates. If the bullet lies outside the configured border rectangle,
 * its pointer is pushed onto the edge of a square around the screen centre, clamped to the
 * borders, placed in screen space and rotated to point away from the centre. Pointers are hidden
 * for bullets that are missing, inactive or on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBulletPointers : UIElement
{
    public static UIBulletPointers instance;
    public static bool isInitialized = false;

    public Image pointer1;
    public Image pointer2;

    [Range(-0.05f, 0.45f)]
    public float leftBorder = 0f;
    [Range(0.55f, 1.05f)]
    public float rightBorder = 1f;
    [Range(-0.05f, 0.45f)]
    public float bottomBorder = 0f;
    [Range(0.55f, 1.05f)]
    public float topBorder = 1f;

    private Transform bullet1 = null;
    private Transform bullet2 = null;
    private Camera cam;

    private Vector3 centerScreen;
    private float width;

    private Vector2 onScreenPos;
    private float max;


    private void Awake()
    {
        if(instance != null)
        {
            Destroy(this);
            return;
        }

        instance = this;

        cam = Camera.main;

        // The centre is measured once on Awake, and the pointer rotations below use this stored
        // value.
        centerScreen = new Vector2(cam.pixelWidth / 2f, cam.pixelHeight / 2f);

        isInitialized = true;
    }

    private void OnDestroy()
    {
        if (instance != this)
            return;

        isInitialized = false;
    }

    public void Setup(Transform _bullet1, Transform _bullet2)
    {
        bullet1 = _bullet1;
        bullet2 = _bullet2;
    }

    private void LateUpdate()
    {
        CheckBullet(bullet1, pointer1);
        CheckBullet(bullet2, pointer2);
    }

    private void CheckBullet(Transform bullet, Image pointer)
    {
        if (bullet == null || (bullet != null && !bullet.gameObject.activeInHierarchy))
        {
            pointer.gameObject.SetActive(false);
            return;
        }

        Vector3 screenPos = cam.WorldToViewportPoint(bullet.position);
        screenPos.z = 0;

        if (!IsOutOfScreen(screenPos))
        {
            pointer.gameObject.SetActive(false);
            return;
        }

        // Example: viewport (1.5, 0.8) becomes (2, 0.6) around the centre; dividing by twice the
        // larger part, 4, gives (0.5, 0.15), and adding 0.5 yields (1.0, 0.65), which lies on the
        // right edge before clamping.
        onScreenPos = new Vector2(screenPos.x - 0.5f, screenPos.y - 0.5f) * 2;
        max = Mathf.Max(Mathf.Abs(onScreenPos.x), Mathf.Abs(onScreenPos.y));
        onScreenPos = (onScreenPos / (max * 2)) + new Vector2(0.5f, 0.5f);

        onScreenPos.x = Mathf.Clamp(onScreenPos.x, leftBorder, rightBorder);
        onScreenPos.y = Mathf.Clamp(onScreenPos.y, bottomBorder, topBorder);

        pointer.rectTransform.position = cam.ViewportToScreenPoint(onScreenPos);

        Vector2 dir = pointer.rectTransform.position - centerScreen;
        pointer.rectTransform.right = dir;

        pointer.gameObject.SetActive(true);
    }

    private bool IsOutOfScreen(Vector3 viewPortPos)
    {
        if (viewPortPos.x < leftBorder || viewPortPos.x > rightBorder ||viewPortPos.y < bottomBorder || viewPortPos.y > topBorder)
        {
            return true;
        }
        return false;
    }
}
