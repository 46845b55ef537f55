/*
 * Runs the coin shop. Initialize shows the loading overlay, creates the purchase controller, and
 * fills each shop button from the three price arrays by position. The controller's product
 * callbacks store the product list and hide the overlay. Purchase looks up the store-specific id
 * at the product's index and starts a purchase. On success the bought product is found by that id
 * and its volume is added to the saved coin count, while failure only shows the failure dialog.
 */
using System.Collections.Generic;
using JALNEDOR;
using JALNEDOR.Purchase2;
using UnityEngine;

public class PurchaseDialog : MonoBehaviour
{
    /// <summary>
    /// The three arrays are read in parallel by index, one entry per button; index 1 means price
    /// 590, 65 coins and a bonus of 6.
    /// </summary>
    public static int[] PriceArray = new int[] { 250, 590, 960, 2700, 4800, 9800 };
    public static int[] GetArray = new int[] { 25, 65, 110, 330, 620, 1450 };
    public static int[] BonusArray = new int[] { 0, 6, 14, 60, 140, 470 };

    /// <summary>
    /// Enum values 0 to 5 are cast to indices into the fetched product list.
    /// </summary>
    public enum BillingProductId : int
    {
        logicpuzzle_coin_1,
        logicpuzzle_coin_2,
        logicpuzzle_coin_3,
        logicpuzzle_coin_4,
        logicpuzzle_coin_5,
        logicpuzzle_coin_6
    }

    [SerializeField]
    private List<PurchaseShop> purchaseShopButtonList;

    [SerializeField]
    private GameObject loadObj;

    [SerializeField]
    private GameObject succesDialog;

    [SerializeField]
    private GameObject failureDialog;

    private JALNEDOR.User _user;

    private JALNEDOR.Purchase2.PurchaseController _purchaseController;

    private JALNEDOR.Purchase2.PurchaseProduct _purchaseProduct;

    public User User
    {
        get
        {
            if (_user == null)
            {
                _user = new User();
            }

            return _user;
        }
    }


    /// <summary>
    /// 課金用コントローラ
    /// </summary>
    public JALNEDOR.Purchase2.PurchaseController PurchaseController
    {
        get
        {
            if (_purchaseController == null)
            {
                _purchaseController = new PurchaseController(GetProductSuccess, GetProductFailure);
            }

            return _purchaseController;
        }
    }

    void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        loadObj.SetActive(true);

        if (_purchaseController == null)
        {
            // Uses the same check as the PurchaseController property, so both paths share one
            // controller.
            _purchaseController = new PurchaseController(GetProductSuccess, GetProductFailure);
        }

        for (int i = 0; i < purchaseShopButtonList.Count; i++)
        {
            purchaseShopButtonList[i].Initialize(PriceArray[i], GetArray[i], BonusArray[i]);
        }
    }

    public void OnClick(int productId)
    {
        PurchaseController.Purchase(User.GenerateId, _purchaseProduct.ProductList[productId].product.definition.storeSpecificId, PurchaseSuccess, PurchaseFailure);
    }

    /// <summary>
    /// 情報取得成功
    /// </summary>
    /// <param name="purchaseProduct">商品情報</param>
    private void GetProductSuccess(PurchaseProduct purchaseProduct)
    {
        _purchaseProduct = purchaseProduct;

        loadObj.SetActive(false);
    }

    /// <summary>
    /// Failure also stores the list and hides the overlay, so the guard in Purchase passes after
    /// either callback whenever the value is not null.
    /// </summary>
    private void GetProductFailure(PurchaseProduct purchaseProduct)
    {
        _purchaseProduct = purchaseProduct;

        loadObj.SetActive(false);
    }

    /// <summary>
    /// 課金成功
    /// </summary>
    /// <param name="purchaseExecutor">課金の詳細情報</param>
    private void PurchaseSuccess(PurchaseExecutor purchaseExecutor)
    {
        loadObj.SetActive(false);
        succesDialog.SetActive(true);

        string productId = purchaseExecutor.PurchaseEventArgs.purchasedProduct.definition.storeSpecificId;

        ProductDto dto = null;

        // Every entry is checked, and the last one whose productId equals the bought store id is
        // kept; its volume is the number of coins added.
        for (int i = 0, len = _purchaseProduct.ProductList.Length; i < len; i++)
        {
            if (_purchaseProduct.ProductList[i].productId == productId)
            {
                dto = _purchaseProduct.ProductList[i];
            }
        }

        //インゲームコインの追加処理
        SaveData.Coin += dto.volume;
    }

    /// <summary>
    /// 課金失敗
    /// </summary>
    /// <param name="purchaseExecutor">課金の詳細情報</param>
    private void PurchaseFailure(PurchaseExecutor purchaseExecutor)
    {
        loadObj.SetActive(false);
        failureDialog.SetActive(true);
    }

    /// <summary>
    /// 課金処理
    /// </summary>
    /// <param name="bpID">商品ID</param>
    public void Purchase(BillingProductId bpID)
    {
        //商品を初期化中であればほかの処理をしません。
        if (_purchaseProduct != null)
        {
            //ローディング画面を開いて、処理を行い、購入ダイアログ
            loadObj.SetActive(true);

            // The overlay stays up until PurchaseSuccess or PurchaseFailure hides it.
            this.PurchaseController.Purchase(User.GenerateId, _purchaseProduct.ProductList[(int)bpID].product.definition.storeSpecificId, PurchaseSuccess, PurchaseFailure);
        }
    }
}
