/*
 * Shows one boss skin at a time. SetSkin records the skin; ApplySkin hides every object in
 * deactivateSkinObjects, then the chosen reactor activates its own objects. Start applies Base and
 * subscribes MakeSwitchSkinFX to the static switch-FX event, which OnDestroy removes again.
 * MegaBro also calls MakeSwitchSkinFX directly on each immediate behavior switch.
 */
using UnityEngine;

public class MegaBroSkinController : MonoBehaviour 
{	
	public MegaBroSkinReactor baseSkinReactor;
	public MegaBroSkinReactor invisibleSkinReactor;
	public MegaBroSkinReactor healSkinReactor;
	public MegaBroSkinReactor shamanSkinReactor;
    public MegaBroSkinReactor explosiveSkinReactor;
    
    [Space(6)] public GameObject[] deactivateSkinObjects;
    
    [Space(6)] public GameObject switchStateFX;

	private GameObject skinObj;

	private MegaBroSkin nextSkin{ get; set; }

    void Start()
    {
        SetSkin(MegaBroSkin.Base);

        SignOnSwitchStateFXEvent();
    }

    public void SetSkin( MegaBroSkin skin )
    {
        nextSkin = skin;
        ApplySkin();
    }

    private void SignOnSwitchStateFXEvent()
    {
        MegaBroAnimatorEvents.OnSwitchStateFXTriggered += MakeSwitchSkinFX;
    }

    public void MakeSwitchSkinFX()
    {
        // The FX is spawned unparented at the controller's position, so it stays put as the boss
        // moves.
        var fx = Instantiate(switchStateFX);
        fx.transform.position = transform.position;
    }

    /// <summary>
    /// Any object a skin needs must be in its reactor list, because the hide step first clears
    /// every listed object.
    /// </summary>
    public void ApplySkin()
    {
        var reactor = GetReactorOfSkin(nextSkin); 

        for(int i = 0; i < deactivateSkinObjects.Length; i++)
        {
            deactivateSkinObjects[i].SetActive(false);
        }

        reactor.DoReact();
    }

    void OnDestroy()
    {
        UnsignOnSwitchStateFXEvent();
    }

    private void UnsignOnSwitchStateFXEvent()
    {
        MegaBroAnimatorEvents.OnSwitchStateFXTriggered -= MakeSwitchSkinFX;
    }

    /// <summary>
    /// Any skin without its own case falls back to the base reactor.
    /// </summary>
    private MegaBroSkinReactor GetReactorOfSkin( MegaBroSkin skin )
    {
    	switch(skin)
    	{
    		case MegaBroSkin.Base: 			 return baseSkinReactor;
    		case MegaBroSkin.Invisible: 	 return invisibleSkinReactor;
    		case MegaBroSkin.Heal: 			 return healSkinReactor;
    		case MegaBroSkin.Shaman: 		 return shamanSkinReactor;
            case MegaBroSkin.Explosive:      return explosiveSkinReactor;
    		default: 						 return baseSkinReactor;
    	}
    }

    [System.Serializable]
    public class MegaBroSkinReactor
    {
        public GameObject[] activateObjects;

        public void DoReact()
        {
            for(int i = 0; i < activateObjects.Length; i++)
            {
                activateObjects[i].SetActive(true);
            }
        }
    }
}
