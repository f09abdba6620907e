/*
 * Pop-up announcing a picked-up bullet type. fillUp must run before Show, because OK reads the
 * stored properties. Show freezes game time, and Hide restores it.
 */
using Quasatec;
using UnityEngine;
using UnityEngine.UI;

public class PickupPopUp : UiScreen {

	public static PickupPopUp inst;

	public Image productIcon;
    public Text productName;

	/// <summary>
	/// Unity treats a destroyed instance as null, so this becomes false once the registered pop-up
	/// is destroyed.
	/// </summary>
	public static bool isInitialized { get { return inst != null; } }

	private BulletPropertiesScrOb bulletProperties;
	private bool droppedFromBoss;

	void Awake() {
        inst = this;
    }

	public void fillUp(BulletPropertiesScrOb _bulletProperties, bool _fromBoss) {

		bulletProperties = _bulletProperties;
		droppedFromBoss = _fromBoss;

		productIcon.sprite = bulletProperties.icon;
		productName.text = LocalizationDictionary.GetWords(bulletProperties.showName);
	}

    public override void Show()
    {
		base.Show();
        // A time scale of 0 stops scaled-time gameplay while the pop-up is open.
        Time.timeScale = 0;
    }

    public override void Hide()
    {
		base.Hide();
        Time.timeScale = 1;
        SFXManager.instance.PlayClickSFX();
    }

    public void OnOkBtnClick()
    {
        // A boss drop is rented for a 12-hour period. Any other drop replaces the current bullets
        // with the new type.
        if (droppedFromBoss)
            BulletRentManager.instance.Rent(bulletProperties.type, TimePeriodTime._12Hours);
        else
            BulletManager.instance.UpdateBulletsToNew(bulletProperties.type);

        Hide();
    }

    public void OnCancelBtnClick()
    {
        Hide();
    }
}
