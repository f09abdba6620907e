/*
 * Base controller that, in Awake, instantiates every screen prefab in screensInsts as a child. In
 * Start it shows the screen at screenToOpenByDefault and calls doneOut on the rest. Subclasses
 * extend it through the virtual CreateSingleton, Initialize, Start and SetupScreens hooks.
 */
using System;
using UnityEngine;

public class ScreenCtrl : MonoBehaviour {

    /// <summary>
    /// An index into screens. The default of -1 matches no index, so every screen starts hidden.
    /// </summary>
    public int screenToOpenByDefault = -1;

    public UiScreen[] screensInsts;
	protected UiScreen[] screens;

	protected virtual void Awake()
    {
        CreateSingleton();
        Initialize();
    }

    protected virtual void CreateSingleton()
    {
    }

    protected virtual void Initialize()
    {
        // screens holds the spawned instances at the same indices as their prefabs.
        screens = new UiScreen[screensInsts.Length];

        for (int i = 0; i < screensInsts.Length; i++)
        {
            screens[i] = Instantiate(screensInsts[i], Vector3.zero, Quaternion.identity, transform);
        }
    }

    protected virtual void Start()
    {
        SetupScreens();
    }

    protected virtual void SetupScreens()
    {
        for (int i = 0; i < screens.Length; i++)
        {
            if (i == screenToOpenByDefault)
            {
                screens[i].Show();
            }
            else
            {
                // doneOut deactivates a screen's children directly, without playing an out
                // animation.
                screens[i].doneOut();
            }
        }
    }

	protected virtual void OnEnable()
	{
		
	}

	protected virtual void OnDisable()
	{
		
	}

    /// <summary>
    /// Returns the first screen whose type matches. It throws if none matches, so callers get no
    /// null.
    /// </summary>
    protected UiScreen FindScreenOfType(ScreenType _type)
    {
        foreach (UiScreen screen in screens)
            if (screen.type.Equals(_type)) return screen;

        throw new System.Exception("There is no screen of type (" + _type + ") in the list");
    }
}
