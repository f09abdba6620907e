/*
 * Sits on an animated child of the boss. Awake resets the material, the public methods forward to
 * the material and hat components, and each frame the skin controller is flipped to face the
 * boss's target.
 */
using UnityEngine;

public class MegaBroAnimTrigger : MonoBehaviour {

    public MegaBroChangeMaterial MB_changeMaterial;
    public MegaBroHat broHat;

    private MegaBroSkinController skinController;
    private MegaBro megaBro;
    private Transform myTransform;

    void Awake ()
    {
        Initialize();
        SwitchMaterialToDefault();
    }

    private void Initialize()
    {
        // The skin controller is expected exactly two levels up, so the hierarchy must keep that
        // depth.
        skinController = transform.parent.parent.GetComponent<MegaBroSkinController>();
        megaBro = GetComponentInParent<MegaBro>();
        myTransform = transform;
    }

    public void SwitchMaterialToDefault()
    {
        MB_changeMaterial.SwitchToDefault();
    }

    public void SwitchMaterialToMask()
    {
        MB_changeMaterial.SwitchToMask();
    }

    public void HatFall()
    {
        broHat.DoFalling();
    }

    void Update()
    {
        if(megaBro.target != null)
        {
            Rotate();
        }
    }

    /// <summary>
    /// With the target to the right (x &gt;= 0) the yaw stays 0, to the left it turns to 180; a
    /// dead boss keeps its last facing.
    /// </summary>
    private void Rotate()
    {
        if(megaBro.isAlive)
        {
            if((megaBro.target.position - myTransform.position).normalized.x >= 0)
            {
				skinController.transform.localEulerAngles = new Vector3(0, 0, 0);
	        }
	        else
	        {
				skinController.transform.localEulerAngles = new Vector3(0, 180, 0);
	        }
	    }
    }
}
