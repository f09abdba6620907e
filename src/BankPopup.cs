/*
 * Shows a bank window that lists the currency-category shop products as tiles under productsParent
 * and keeps one selected tile, whose title and description fill the text fields and enable the buy
 * button. Show hides the gameplay screen, then rebuilds the tiles: it destroys the old children,
 * empties the list and blanks the details. Tiles report a choice through SetSelectedItem.
 * SelectNext and SelectPrevious step through bankProductsItems in creation order. Closing
 * unpauses, clears the tiles and shows the gameplay screen again.
 */
using UnityEngine;
using ZenroTia;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;


public class BankPopup : UiScreen
{
    /// <summary>
    /// Set in Awake, so the last popup to wake is the one held here.
    /// </summary>
    public static BankPopup instance;
    public Transform productsParent;
    public BankProduct shopProductPref;
    [Space(6)]
    public Text productTitle;
    public Text productDescription;
    public GameObject buyBtn;
    private ShopCategoryType currentCategory;
    BankProduct selectedProduct;
    /// <summary>
    /// Holds the tiles in the order they were created, which is the order used for next and
    /// previous.
    /// </summary>
    List<BankProduct> bankProductsItems;


    void Awake()
    {
        CreateSingleton();
        Initialize();
    }

    void CreateSingleton()
    {
        instance = this;
    }

    void Initialize()
    {
        bankProductsItems = new List<BankProduct>();
    }



    public override void Show()
    {
        ScreenGamePlay.inst.instantClose();
        base.Show();
        FillScreen();
    }

    void FillScreen()
    {
        cleanProducts();
        DeactivateDescriptionAndBuyBtn();
        foreach (var p in GetBankItems())
        {
            CreateProductTile(p);
        }
    }

    protected void DeactivateDescriptionAndBuyBtn()
    {
        productTitle.text = "";
        productDescription.text = "";
        buyBtn.SetActive(false);
    }

    ZenroTia.ShopProduct[] GetBankItems()
    {
        return ZenroTia.ShopBase.instance.GetProductsOfCategory(ZenroTia.ProductCategory.Currency);
    }

    ScrOb_ShopItem[] GetShopItemsOfType(ShopCategoryType categotyType)
    {
        return null;
    }



    void CreateProductTile(ZenroTia.ShopProduct product)
    {
        // A tile is created only for a real-payment product while PurchaseManager.isInitialized is
        // false; every other product is skipped.
        if (product.isRealPayment && !PurchaseManager.isInitialized)
        {
            var itemGO = CreateAndGetProductTile();
            // The popup is passed in before setup so the tile can report back to it.
            itemGO.Initialize(this);
            bankProductsItems.Add(itemGO);
            itemGO.SetupProductItem(product);
        }
    }

    BankProduct CreateAndGetProductTile()
    {
        //instantiate the shopproduct on the screen
        return Instantiate(shopProductPref, Vector3.zero, Quaternion.identity, productsParent);
    }

    public override void closePopUpBtnClick()
    {

        PauseManager.unpause();
        cleanProducts();
        ScreenGamePlay.inst.Show();
        base.closePopUpBtnClick();
        SFXManager.instance.PlayInteractSFX();
    }

    void cleanProducts()
    {
        // The list is emptied at once, while Destroy removes the tile objects only at the end of
        // the frame.
        bankProductsItems.Clear();
        foreach (Transform product in productsParent)
        {
            Destroy(product.gameObject);
        }
    }

    public void SetSelectedItem(BankProduct _product)
    {
        if (selectedProduct != null)
        {
            selectedProduct.UnselectItem();
        }
        selectedProduct = _product;
        productTitle.text = selectedProduct.GetProductTitle();
        productDescription.text = selectedProduct.GetProductDescription();
        buyBtn.SetActive(true);
    }

    public void OnBuyBtnClick()
    {
        if(selectedProduct != null)
        {
            selectedProduct.Buy();
        }
    }

    public void SelectNext()
    {
        if(selectedProduct != null)
        {
            // If the selected tile is not in the list, IndexOf gives -1, so the result is 0 and
            // the first tile is chosen. With 3 tiles and index 2 selected, the result is 3, which
            // fails the bound, so nothing changes.
            var currentIndex = bankProductsItems.IndexOf(selectedProduct) + 1;
            if(currentIndex < bankProductsItems.Count)
            {
                bankProductsItems[currentIndex].SelectItem();
            }
        }   
    }

    public void SelectPrevious()
    {
        if (selectedProduct != null)
        {
            // At index 0 the result is -1, so nothing changes.
            var currentIndex = bankProductsItems.IndexOf(selectedProduct) - 1;
            if (currentIndex >= 0)
            {
                bankProductsItems[currentIndex].SelectItem();
            }
        }   
    }
}
