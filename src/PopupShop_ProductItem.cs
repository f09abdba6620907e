/*
 * One product tile in the shop list. ShopPopUp creates it, passes itself in through Initialize,
 * then calls SetupProductItem or SetupRentableProductItem to fill the icon, price, currency icon
 * and rent block. Clicking the tile selects it through the owning pop-up, which shows its
 * localized title and description. Buy hands the product back to the shop for purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenroTia;

public class PopupShop_ProductItem : MonoBehaviour
{
	public Image iconImage;

	[Space(6f)]
	public Image baseBackground;
    public Text prodPriceText;

	[Space(6f)]
    public GameObject iconNK;
    public GameObject iconKMF;
    public GameObject rentInfoBlock;

	protected Color defColor = Color.white;
    /// <summary>
    /// A dark, half-transparent grey tints the selected tile's background. defColor restores it.
    /// </summary>
    protected Color selectedColor = new Color(0.3f, 0.3f, 0.3f, 0.5f);

    public ShopProduct currentProduct { get; protected set; }
	protected ShopPopUp shopPopUp;
	private bool canRent;

    #region Creation and setup

    public void Initialize(ShopPopUp _shopPopup) {
		shopPopUp = _shopPopup;
	}

	/// <summary>
	/// An empty virtual overload for subclasses used with BankPopup. It leaves shopPopUp unset.
	/// </summary>
	public virtual void Initialize(BankPopup _bankPopup) { 

	}

    public virtual void SetupProductItem(ShopProduct product)
    {
		// currentProduct must be set first, because the helpers below read it.
		currentProduct = product;

		SetupTextAndIcon();
        SetRentable(false);
		SetPrice(currentProduct.GetPrice());
        ActivatePaymentIcon();
	}

    protected virtual void SetupTextAndIcon()
    {
        iconImage.sprite = currentProduct.icon;
    }

    protected void SetRentable(bool state)
    {
        canRent = state;
        rentInfoBlock.SetActive(state);
    }

	protected void SetPrice(string price)
	{
		prodPriceText.text = price;
	}

	protected virtual void ActivatePaymentIcon()
    {
		// Real-money products show neither currency icon. Otherwise SecondaryCurrency shows iconNK
		// and every other payment type shows iconKMF.
		if (currentProduct.isRealPayment)
		{
			iconKMF.gameObject.SetActive(false);
			iconNK.gameObject.SetActive(false);
		}
		else
		{
			if (IsNKPaymentType(currentProduct.paymentType))
				ActivateIconNK();
			else
				ActivateIconKMF();
		}
	}

	protected bool IsNKPaymentType(PaymentType paymentType)
	{
		return paymentType == PaymentType.SecondaryCurrency;
	}

    protected bool IsKMFPaymentType(PaymentType paymentType)
	{
		return paymentType == PaymentType.MainCurrency;
	}

    protected void ActivateIconNK()
    {
        iconKMF.SetActive(false);
        iconNK.SetActive(true);
    }
    
    protected void ActivateIconKMF()
    {
        iconKMF.SetActive(true);
        iconNK.SetActive(false);
    }

    /// <summary>
    /// Rentable setup skips SetPrice, so the price text keeps whatever the prefab holds. It always
    /// shows iconKMF and the rent info block.
    /// </summary>
    public void SetupRentableProductItem(ShopProduct product)
    {
        currentProduct = product;
        SetupTextAndIcon();
        SetRentable(true);
        ActivateIconKMF();
    }

    #endregion

    public void chooseBtnClick() {		
		SelectItem();
	}

    /// <summary>
    /// Buy goes through the static ShopPopUp.instance, while SelectItem uses the shopPopUp field
    /// set by Initialize.
    /// </summary>
    public virtual void Buy()
    {
        ShopPopUp.instance.BuyProduct(currentProduct);
    }

    public virtual void SelectItem() {
		// The pop-up first unselects the previous tile, then this tile is tinted. That order
		// matters: when the same tile is clicked twice, it is reset and then re-tinted, so it
		// stays selected.
		shopPopUp.SetSelectedItem(this);
        baseBackground.color = selectedColor;
    }

    public void UnselectItem()
    {
        baseBackground.color = defColor;
    }

    public string GetProductTitle()
    {
        return LocalizationDictionary.GetWords(currentProduct.titleCode);
    }

    public string GetProductDescription()
    {
        return LocalizationDictionary.GetWords(currentProduct.descCode);
    }
}
