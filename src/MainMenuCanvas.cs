/*
 * Screen controller for the main menu: after the base Start has shown or hidden its screens, it
 * creates the consent screen from a prefab and initializes it.
 */
using UnityEngine;

public class MainMenuCanvas : ScreenCtrl
{
	public GDPRScreen gdprPref;
	private GDPRScreen gdpr;

	protected override void Start()
	{
		base.Start();
		CreateGDPR();
	}

	private void CreateGDPR()
	{
		// The consent screen is parented to this canvas.
		gdpr = Instantiate(gdprPref, transform);
		gdpr.Initialize();
	}
}
