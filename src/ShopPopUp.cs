/*
 * Shop pop-up. Opening it hides the gameplay HUD and shows the category buttons. Choosing a
 * category replaces them with product tiles for that category, skipping owned products and
 * real-money products when in-app purchasing is not initialized. Clicking a tile selects it and
 * fills the title and description. Buying subscribes to the product's result event and removes the
 * tile on success. Closing destroys the tiles and brings the HUD back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenroTia;

public class ShopPopUp : UiScreen {

    public static ShopPopUp instance;
    
    public Transform categoriesHolder;

    public Transform productsHolder;
    public Transform productsParent;
    public PopupShop_ProductItem shopProductPref;

    [Space(6f)]
    public Text productTitle;
    public Text productDescription;
    public GameObject buyBtn;

    private ProductCategory currentCategory;
	private PopupShop_ProductItem selectedProduct;
    /// <summary>
    /// Tiles in creation order. SelectNext and SelectPrevious step through this order.
    /// </summary>
    private List<PopupShop_ProductItem> products;
    private SFXManager sfx;

    #region Initialization

    private void Awake()
    {
        CreateSingleton();
    }

	private void CreateSingleton()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {
        Initialize();
    }

    private void Initialize()
    {
        sfx = SFXManager.instance;
        // sfx and products are set in Start, so the click helpers and FillUp rely on Start having
        // run.
        products = new List<PopupShop_ProductItem>();
    }

    #endregion

    public override void Show()
    {
		base.Show();
        // instantClose uses the "close" trigger, so the HUD disappears without its normal out
        // animation.
        ScreenGamePlay.inst.instantClose();

        SetActiveCategoriesHolder(true);

        // Analytics is notified on every Show, not only the first.
        ZenroTia.Analitycs.instance.RegisterFirstShopOpened();
    }

    private void SetActiveCategoriesHolder(bool state)
    {
		categoriesHolder.gameObject.SetActive(state);
		// Categories and products are mutually exclusive: showing one always hides the other.
		productsHolder.gameObject.SetActive(!state);
    }

    public override void closePopUpBtnClick()
    {
        cleanProducts();
        ScreenGamePlay.inst.Show();
        base.closePopUpBtnClick();
        
        sfx.PlayInteractSFX();
    }

    private void cleanProducts() {
        // Destroy takes effect at the end of the frame, so the children are still present during
        // the current frame.
        foreach(Transform t in productsParent) Destroy(t.gameObject);
    }

    public void chooseCategory(ProductCategory productCategory) {
        currentCategory = productCategory;
        ShopProduct[] products = ZenroTia.ShopBase.instance.GetProductsOfCategory(productCategory);
		FillUp(products);
        PlayClick();
    }
    
    private void FillUp(ShopProduct[] _products)
    {
        SetActiveCategoriesHolder(false);
        DeactivateDescriptionAndBuyBtn();

        cleanProducts();
        // The tile list is cleared together with the tiles, so it never points at destroyed
        // objects from a previous category.
        products.Clear();

		foreach (ShopProduct product in _products)
		{
            // Owned products get no tile.
            if (product.isPurchased) continue;
            // Real-money products also get no tile until InAppPurchaser reports it is initialized.
            if (product.isRealPayment && !InAppPurchaser.isInitialized) continue;

            CreateProductTile(product);
		}
    }

    protected void DeactivateDescriptionAndBuyBtn()
    {
        // Clearing the description and hiding buy prevents a previous category's selection from
        // being bought.
        productTitle.text = "";
        productDescription.text = "";
        buyBtn.SetActive(false);
    }

    private void CreateProductTile(ShopProduct product)
    {
        var newProduct = CreateAndGetProductTile();
        newProduct.Initialize(this);
        newProduct.SetupProductItem(product);
        products.Add(newProduct);
    }

    private PopupShop_ProductItem CreateAndGetProductTile()
    {
        return Instantiate(shopProductPref, Vector3.zero, Quaternion.identity, productsParent);
    }

    private void CreateRentableProductTile(ShopProduct rentableProduct)
    {
		var newProduct = CreateAndGetProductTile();
		newProduct.Initialize(this);
		newProduct.SetupRentableProductItem(rentableProduct);
		products.Add(newProduct);
    }

    public void chooseProduct(ScrOb_ShopItem product)
    {
        // An owned item is applied, and an unowned one starts a purchase. Either way the current
        // category is rebuilt.
        if (product.isPurchased)
            product.Apply();
        else
            product.Purchase();

        UpdateContent();
    }

    public void goToCategories() {
        cleanProducts();
        SetActiveCategoriesHolder(true);
        PlayClick();
    }

    public void BuyProduct(ShopProduct product)
    {
        // The handler is attached just before Purchase, so only results for purchases started here
        // reach it.
        product.OnPurchaseResult += Product_OnPurchaseResult;
        product.Purchase();
    }

    private void Product_OnPurchaseResult(ShopProduct product, bool success)
    {
		// Unsubscribing first means each BuyProduct call gets one result.
		product.OnPurchaseResult -= Product_OnPurchaseResult;

		if (success)
		{
			foreach (PopupShop_ProductItem productPref in products)
			{
				if (productPref.currentProduct == product)
				{
					Destroy(productPref.gameObject);
					products.Remove(productPref);
					// Removing from a list during foreach would throw on the next iteration, so
					// the loop stops right after the removal.
					break;
				}
			}
		}
	}

    public void UpdateContent()
    {
        cleanProducts();
        // chooseCategory hides the categories again and rebuilds the tiles from ShopBase, so owned
        // products disappear from the list.
        SetActiveCategoriesHolder(true);
        chooseCategory(currentCategory);
    }
    
    //This method used instead of using sfx directly
    private void PlayClick() {
        sfx.PlayClickSFX();
    }

	public void SetSelectedItem(PopupShop_ProductItem _product)
	{
		// Unselecting the previous tile before replacing it keeps exactly one tile tinted.
		if(selectedProduct != null)
			selectedProduct.UnselectItem();

        selectedProduct = _product;

        productTitle.text = selectedProduct.GetProductTitle();
        productDescription.text = selectedProduct.GetProductDescription();
        // The buy button appears only once a tile is selected.
        buyBtn.SetActive(true);
	}

    public void OnBuyBtnClick()
    {
        // Without a selection the click does nothing.
        if(selectedProduct != null)
            selectedProduct.Buy();
    }

    public void SelectNext()
	{
		if (selectedProduct != null)
		{
			// IndexOf returns -1 when the selected tile is no longer in the list, so this gives 0
			// and the first tile is selected.
			int indexNext = products.IndexOf(selectedProduct) + 1;

            if (indexNext < products.Count)
            {
                products[indexNext].SelectItem();
            }
		}
    }

    public void SelectPrevious()
    {
		if (selectedProduct != null)
		{
			// For a tile missing from the list this gives -2, so nothing is selected.
			int indexPrevious = products.IndexOf(selectedProduct) - 1;

			if (indexPrevious >= 0)
			{
				products[indexPrevious].SelectItem();
			}
		}
    }
}
