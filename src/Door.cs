/*
 * Door sits on a room wall, turns to face a given wall side, shows the one animated model that
 * matches the level setting, and registers itself with the room that owns its RoomObj. Room opens
 * and closes it. Each change sets isClosed, fires an animator trigger, recolours the GateIndicator
 * and plays a sound. Animation callbacks relayed through DoorAnimationReceiver switch the entry
 * collider. When the PlayerContact child reports the player while the door is open, the player is
 * sent into the tunnel given by setTunnel, together with this door.
 */
using UnityEngine;
using Quasatec;

public class Door : MonoBehaviour {
    private int index;
    private RoomObj roomObjComponent;
    private Vector3 normal;
    public Collider clearArea;

    private Tunnel tunnel;
    private Door myself;

    public PlayerContact plContacter;

    [Header("Visual Settings")]
    public Animator labDoor;
    public Animator libraryDoor;
    public Animator sewerageDoor;
    public Animator cyberDoor;

    private bool isClosed = false;
    public Collider entryCol;

    [Space(6)]
    public AudioClip openSFX;
    public AudioClip closeSFX;

    private GateIndicator gateIndicator;

    private Animator activeDoor;

    void Awake()
    {
        Initialize();
    }

    void Initialize()
    {
        myself = GetComponent<Door>();
        gateIndicator = GetComponentInChildren<GateIndicator>();
    }

    /// <summary>
    /// Must run after Awake, because open() below uses gateIndicator. A face other than the four
    /// listed keeps the forward normal.
    /// </summary>
    public void init(RoomObj _roomObjComponent, WallFace _faceDir, LevelSetting setting)
    {
        roomObjComponent = _roomObjComponent;
        normal = Vector3.forward;

        if (_faceDir == WallFace.back)
        {
            normal = Vector3.back;
        }
        else if (_faceDir == WallFace.right)
        {
            normal = Vector3.right;
        }
        else if (_faceDir == WallFace.forward)
        {
            normal = Vector3.forward;
        }
        else if (_faceDir == WallFace.left)
        {
            normal = Vector3.left;
        }

        transform.rotation = Quaternion.LookRotation(normal, Vector3.up);

        // All four models are hidden first so only the one for this setting stays visible, and
        // activeDoor is chosen before open() uses it.
        labDoor.gameObject.SetActive(false);
        libraryDoor.gameObject.SetActive(false);
        sewerageDoor.gameObject.SetActive(false);
        cyberDoor.gameObject.SetActive(false);

        if (setting.Equals(LevelSetting.laboratory))
        {
            labDoor.gameObject.SetActive(true);

            activeDoor = labDoor;
        }
        else if (setting.Equals(LevelSetting.library))
        {
            libraryDoor.gameObject.SetActive(true);

            activeDoor = libraryDoor;
        }
        else if (setting.Equals(LevelSetting.sewerage))
        {
            sewerageDoor.gameObject.SetActive(true);

            activeDoor = sewerageDoor;
        }
        else if (setting.Equals(LevelSetting.cyber))
        {
            cyberDoor.gameObject.SetActive(true);

            activeDoor = cyberDoor;
        }

        // Doors start open; the owning room closes them when an uncleared room is entered.
        open();

        roomObjComponent.OwnerRoom.AddDoor(myself);
    }

    public Vector3 FaceDir
    {
        get
        {
            return normal;
        }
    }

    private void OnEnable()
    {
        plContacter.playerContactedEvent += onContactPlayer;
    }

    private void OnDisable()
    {
        plContacter.playerContactedEvent -= onContactPlayer;
    }

    public void setTunnel(Tunnel tunnel)
    {
        this.tunnel = tunnel;
    }

    public void close()
    {
        isClosed = true;

        // Resetting the opposite trigger stops a pending open from firing after this close when
        // both are set close together.
        activeDoor.ResetTrigger("open");
        activeDoor.SetTrigger("close");

        gateIndicator.CloseDoor();

        SFXManager.PlaySFX(closeSFX);
    }

    public void open()
    {
        isClosed = false;

        activeDoor.ResetTrigger("close");
        activeDoor.SetTrigger("open");

        gateIndicator.OpenDoor();

        SFXManager.PlaySFX(openSFX);
    }

    /// <summary>
    /// The entry collider is off once the door is fully open and comes back on as soon as closing
    /// starts.
    /// </summary>
    public void finishedOpening()
    {
        entryCol.enabled = false;
    }

    public void startedClosing()
    {
        entryCol.enabled = true;
    }

    public Room OwnerRoom
    {
        get
        {
            return roomObjComponent.OwnerRoom;
        }
    }

    public RoomObjType DoorType
    {
        get
        {
            return roomObjComponent.type;
        }
    }

    public int Index
    {
        get
        {
            return index;
        }
    }

    public Vector3 Normal
    {
        get
        {
            return normal;
        }
    }

    /// <summary>
    /// get other door from tunnel
    /// </summary>
    public Door getOtherDoor(Door notThisDoor)
    {
        return tunnel.getOtherDoor(notThisDoor);
    }

    public Tunnel GetTunnel
    {
        get {
            return tunnel;
        }
    }

    /// <summary>
    /// Only an open door moves the player, and only a player not already tunneled, so repeated
    /// trigger entries during one trip do nothing.
    /// </summary>
    private void onContactPlayer(Control pl)
    {
        if (!isClosed)
        {
            if (!pl.IsTunneled)
            {
                pl.MakeMeTunnel(tunnel, myself);
            }
        }
    }
}
