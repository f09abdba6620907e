/*
 * Each frame, shows up to two bullet icons from the shared bullet amount: none at zero or below,
 * only bullet2 at one, and both at two or more.
 */
using UnityEngine;

public class BulletsHandler : MonoBehaviour 
{
	// Bullet template objects.
	public Transform bullet1;
	public Transform bullet2;

	void Update ()
	{
		if (BulletProperties.instance.Amount <= 0)
		{
			bullet1.gameObject.SetActive(false);
			bullet2.gameObject.SetActive(false);
		}
		else if (BulletProperties.instance.Amount == 1)
		{
			bullet1.gameObject.SetActive(false);
			bullet2.gameObject.SetActive(true);
		}
		else if (BulletProperties.instance.Amount >= 2)
		{
			bullet1.gameObject.SetActive(true);
			bullet2.gameObject.SetActive(true);
		}
	}
}
