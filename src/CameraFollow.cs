/*
 * Single-instance camera follower that smooth-damps its x and z toward a target each physics step
 * while keeping its own height. In the game scene it waits for level generation, then clamps the
 * followed point to the current room. Those limits are recomputed from the camera frustum when the
 * target changes or the player leaves a tunnel into another room. In the home scene limits come
 * from UpdateLimitsForHomeRoom. Stop zones can freeze either axis at the target position captured
 * when freezing began.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraFollow : MonoBehaviour
{
    public static CameraFollow instance;
    public static bool isInitialized = false;

    public Camera cam;

    public Transform target;
    private Transform myTransform;

    [Range(0, 1)] public float smoothing = 0.1f;

    private Vector3 newPosition;
    /// <summary>
    /// SmoothDamp state: x holds the x-axis velocity and y the z-axis velocity.
    /// </summary>
    private Vector2 velosity;

    private Vector3 lastPosition;
    private bool freezeX;
    private bool freezeZ;

    private bool useLimits = true;
    private Room currRoom;
    private Vector3 leftBottomLimit;
    private Vector3 rightTopLimit;

    #region INIT ====================

    private void Awake()
    {
        CreateSingleton();

        myTransform = transform;

        // Only the game scene waits for generation; the home scene enables limits without it, and
        // any other scene follows without clamping.
        useLimits = SceneManager.GetActiveScene().name.Equals("game");
        if (useLimits)
        {
            LevelGenerator.finishedGenerationEvent += onDoneGenerating;
        }

        if(SceneManager.GetActiveScene().name.Equals("04 HOME"))
        {
            useLimits = true;
        }
    }

    private void CreateSingleton()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Destroy(this) removes only this component, not the camera object.
            Destroy(this);
        }
    }

    private void OnDestroy()
    {
        // Only the registered instance clears the statics, so a destroyed duplicate leaves them
        // intact.
        if (instance != this)
            return;

        instance = null;
        isInitialized = false;
    }

    private void Start()
    {
        freezeX = false;
        freezeZ = false;
    }

    private void onDoneGenerating()
    {
        if(useLimits)
        {
            // Runs once: the handler unsubscribes itself and starts from the generated main room.
            LevelGenerator.finishedGenerationEvent -= onDoneGenerating;

            currRoom = MainRoom.inst.GetRoom;
            UpdateLimitsForCurrentRoom();
        }
    }

    private void UpdateLimitsForCurrentRoom()
    {
        if (target == null || !useLimits) return;

        // The view size comes from the frustum at the target's distance. The clamp keeps the
        // camera 30% of view width and 40% of view height inside each edge. A 20×14 room with a
        // 10×8 view gives limits ±7 on x and ±3.8 on z around the shifted centre.
        Vector3 pos = target.position - cam.transform.position;
        float height = GetFrustumHeight(pos.magnitude);
        float width = height * cam.aspect;


        Vector3 size = currRoom.TemplateSize;
        Vector3 roomPos = currRoom.transform.position - new Vector3(1, 0, 1) * 0.5f;
        leftBottomLimit = roomPos + 
            new Vector3(-size.x / 2 + width * 0.3f, 0, -size.z / 2 + height * 0.4f);
        rightTopLimit = roomPos + 
            new Vector3(size.x / 2 - width * 0.3f, 0, size.z / 2 - height * 0.4f);

        //FIX: На слишком маленьких комнатах, не успевает заскроллиться
        if (size.x < width)
        {
            // When the room is narrower or shorter than the view, that axis is limited to a 2-unit
            // band around the room centre.
            leftBottomLimit.x = roomPos.x - 1;
            rightTopLimit.x = roomPos.x + 1;
        }
        if (size.z < height)
        {
            leftBottomLimit.z = roomPos.z - 1;
            rightTopLimit.z = roomPos.z + 1;
        }


        // Outlines the limit rectangle in the Scene view for 100 seconds.
        Debug.DrawLine(leftBottomLimit, rightTopLimit, Color.red, 100);
        Debug.DrawLine(leftBottomLimit, new Vector3(leftBottomLimit.x, 0, rightTopLimit.z), Color.magenta, 100);
        Debug.DrawLine(new Vector3(leftBottomLimit.x, 0, rightTopLimit.z), rightTopLimit, Color.magenta, 100);
        Debug.DrawLine(rightTopLimit, new Vector3(rightTopLimit.x, 0, leftBottomLimit.z), Color.magenta, 100);
        Debug.DrawLine(new Vector3(rightTopLimit.x, 0, leftBottomLimit.z), leftBottomLimit, Color.magenta, 100);
    }


    public void UpdateLimitsForHomeRoom(Transform leftBottomCorner, Transform rightTopCorner)
    {
        // Limits are taken directly from the corners; their y plays no part in the clamp.
        leftBottomLimit = leftBottomCorner.position;
        rightTopLimit = rightTopCorner.position;
    }


    public void SetTarget(Transform _target)
    {
        target = _target;

        // Limits depend on the target's distance from the camera, so they are recomputed here.
        UpdateLimitsForCurrentRoom();
    }
    #endregion

    #region UNITY CALLBACKS =======

    private void FixedUpdate()
    {
        if (target == null) return;

        MoveTo();
    }

    #endregion

    #region PUBLIC METHODS ========

    private void MoveTo()
    {
        Vector3 targetPos = target.position;
        // Frozen axes hold lastPosition first, then limits clamp, then SmoothDamp moves toward the
        // result with smoothing as the approximate time to arrive.
        if(freezeX)
        {
            targetPos.x = lastPosition.x;
        }
        if(freezeZ)
        {
            targetPos.z = lastPosition.z;
        }

        if(useLimits)
        {
            targetPos.x = Mathf.Clamp(targetPos.x, leftBottomLimit.x, rightTopLimit.x);
            targetPos.z = Mathf.Clamp(targetPos.z, leftBottomLimit.z, rightTopLimit.z);
        }


        float destX = Mathf.SmoothDamp(myTransform.position.x, targetPos.x, ref velosity.x, smoothing);
        float destZ = Mathf.SmoothDamp(myTransform.position.z, targetPos.z, ref velosity.y, smoothing);
        float destY = myTransform.position.y;

        newPosition = new Vector3(destX, destY, destZ);

        myTransform.position = newPosition;
    }

    public void Freeze(bool _freezeX, bool _freezeZ)
    {
        // lastPosition is captured only when no axis was already frozen, so stepping between
        // overlapping stop zones keeps the first frozen position.
        if(!freezeX && !freezeZ)
        {
            lastPosition = target.position;
        }
        

        freezeX = _freezeX;
        freezeZ = _freezeZ;
    }

    public float GetFrustumHeight(float distance)
    {
        // Perspective view height at a distance, 2·d·tan(fov/2); fov 60 at distance 10 gives about
        // 11.55.
        return 2.0f * distance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
    }

    #endregion

    #region UNITY CALBACKS ========

    private void OnEnable()
    {
        Control.OnPlayerTunnelExit += onPlayerDoneTunnel;
    }

    private void OnDisable()
    {
        Control.OnPlayerTunnelExit -= onPlayerDoneTunnel;
    }

    #endregion

    #region CONTROL CALLBACKS ======

    private void onPlayerDoneTunnel(Door toDoor)
    {
        // Switches to the room owning the exit door, records its name on Room and recomputes
        // limits.
        currRoom = toDoor.OwnerRoom;
        Room.currRoomName = currRoom.gameObject.name;

        UpdateLimitsForCurrentRoom();
    }

    #endregion
}
