/*
 * Popup that lets the player pick one of a stand's purchased products and apply it.
 * FiilInformation is the entry point: it keeps only purchased products from the given array and
 * shows the first one. If none qualify, it logs an error, deactivates the calling stand and hides.
 * Next and previous buttons move a wrapping index and redraw the icon, title and description.
 * Choosing, closing and the empty case each deactivate the stand, and Hide empties the list, so
 * FiilInformation must run again before each use.
 */
using System.Collections.Generic;
using Quasatec;
using UnityEngine;
using UnityEngine.UI;
using ZenroTia;

public class ChooseProductPopUp : UiScreen
{
    public static ChooseProductPopUp instance;

    public Image prodIcon;
    public Text prodTitle;
    public Text prodDescription;

    public GameObject rentPanel;

    private List<ShopProduct> products = new List<ShopProduct>();

    private int selectedProdIndex;
    private Quasatec.ActivatedItemPaused callerStand;
    private RentTimerUI rentTimer;

    void Awake()
    {
        CreateSingleton();
        Initialize();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    private void Initialize()
    {
        rentTimer = GetComponent<RentTimerUI>();
    }

    public void FiilInformation(ShopProduct[] _products, Quasatec.ActivatedItemPaused _stand)
    {
        // The list is reused between stands, so it is emptied before refilling, along with the
        // clear in Hide.
        products.Clear();
        callerStand = _stand;

        FillProducts(_products);

        if (IsInformationEmpty())
        {
            ClosePopupWithError();
            return;
        }
        SelectFirstProduct();
    }
    
    private void FillProducts(ShopProduct[] potentialProducts)
    {
        // Products that are not purchased are skipped, so the popup can end up empty even when the
        // array has items.
        foreach (ShopProduct prod in potentialProducts){
            if (prod.isPurchased)
            {
                products.Add(prod);
            }
        }
    }

    private bool IsInformationEmpty()
    {
        return products.Count == 0;
    }
    private void ClosePopupWithError()
    {
        // Reads callerStand.name, so the stand passed to FiilInformation must be set before this
        // path runs.
        Debug.LogError("Nothing is purchased for the stand: " + callerStand.name);
        callerStand.Deactivate();
        Hide();
    }
    private void SelectFirstProduct()
    {
        selectedProdIndex = 0;
        SelectProductAt(selectedProdIndex);
    }
    public override void Hide()
    {
        products.Clear();
        base.Hide();
    }
    public override void closePopUpBtnClick()
    {
        callerStand.Deactivate();
        base.closePopUpBtnClick();
        SFXManager.instance.PlayInteractSFX();
    }

    /// <summary>
    /// Every selection also stops the rent timer and hides the rent panel, so rent info from a
    /// previous product never stays visible.
    /// </summary>
    private void SelectProductAt(int index)
    {
        ShopProduct prod = products[index];
        prodIcon.sprite = prod.icon;
        prodTitle.text = LocalizationDictionary.GetWords(prod.titleCode);
        prodDescription.text = LocalizationDictionary.GetWords(prod.descCode);

        DeactivateRentInfoContent();
    }
    private void DeactivateRentInfoContent()
    {
        rentTimer.StopTimer();
        SetActiveRentPanel(false);
    }
    private void SetActiveRentPanel(bool state)
    {
        rentPanel.SetActive(state);
    }

    public void nextProductBtnClick()
    {
        moveSelector(1);
        SelectProductAt(selectedProdIndex);
        SFXManager.instance.PlayClickSFX();
    }
    void moveSelector(int dir)
    {
        selectedProdIndex += dir;
        ClampSelectedIndex();
    }
    /// <summary>
    /// Wraps in both directions: with 3 products, index 3 becomes 0 and index -1 becomes 2.
    /// </summary>
    void ClampSelectedIndex()
    {
        if(selectedProdIndex >= products.Count)
        {
            selectedProdIndex = 0;
        }
        else if(selectedProdIndex < 0)
        {
            selectedProdIndex = products.Count - 1;
        }
    }
    public void prevProductBtnClick()
    {
        moveSelector(-1);
        SelectProductAt(selectedProdIndex);
        SFXManager.instance.PlayClickSFX();
    }
    public void chooseBtnClick()
    {
        // Applies the product at the current wrapped index, then deactivates the stand and hides,
        // which also clears the list.
        products[selectedProdIndex].Apply();
        callerStand.Deactivate();
        Hide();
        SFXManager.instance.PlayInteractSFX();
    }
}
