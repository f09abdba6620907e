/*
 * Shows a price in one of two layouts: in the pro version it hides the trial layout and fills the
 * pro one, otherwise the reverse.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quasatec.UI
{
	public class PricePanel : MonoBehaviour
	{
		[System.Serializable]
		public class Price
		{
			public GameObject priceObject;
			public Text textTitle;
			public Text textPrice;
			public Image imageIcon;

			public void Activate (string title, string price, Sprite iconSprite = null)
			{
				priceObject.SetActive(true);
				if (textTitle) textTitle.text = title;
				if (textPrice) textPrice.text = price;
				// Missing title, price or icon references are skipped, and a null sprite keeps the
				// current icon.
				if (imageIcon && iconSprite) imageIcon.sprite = iconSprite;
			}

			public void Deactivate()
			{
				priceObject.SetActive(false);
			}
		}

		public Price priceTrial;
		public Price pricePro;

		public void SetPrice (string title, string price, Sprite sprite = null)
		{
			if (GameManager.isProVersion)
			{
				priceTrial.Deactivate();
				pricePro.Activate(title, price, sprite);
			}
			else
			{
				pricePro.Deactivate();
				priceTrial.Activate(title, price, sprite);
			}
		}
	}
}
