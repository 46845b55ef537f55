/*
 * Sample screen that signs the user in, lists purchasable products as buttons and buys the one
 * clicked, writing each step to an on-screen log. Start registers when no generateId is stored and
 * logs in otherwise; both paths create the PurchaseController only in their callback. The product
 * callback clones one button per product and labels it with the product id, and a click passes
 * that label back to Purchase.
 */
using JALNEDOR;
using JALNEDOR.Purchase2;

using UnityEngine;
using UnityEngine.UI;

public class Purchase2Sample : MonoBehaviour
{
    [SerializeField]
    private GameObject _productButton;

    [SerializeField]
    private Text _log;

    /// <summary>
    /// Buffer filled by Log and flushed into the UI Text by Update.
    /// </summary>
    private string _text;

    /// <summary>
    /// ログ出力用
    /// </summary>
    private int _id;

    private User _user;

    private PurchaseController _purchaseController;

    private void Start()
    {
        _user = new User();

        if (string.IsNullOrEmpty(_user.GenerateId))
        {
            _user.Register(
                (jo) =>
                {
                    _purchaseController = new PurchaseController(GetProductSuccess, GetProductFailure);
                }
            );
        }
        else
        {
            _user.Login(
                (jo) =>
                {
                    _purchaseController = new PurchaseController(GetProductSuccess, GetProductFailure);
                }
            );
        }
    }

    /// <summary>
    /// ログを出力
    /// </summary>
    /// <param name="text"></param>
    private void Log(string text)
    {
        // Keeps at most the first 512 characters of each message.
        if (!string.IsNullOrEmpty(text) && text.Length > 512)
        {
            text = text.Substring(0, 512);
        }
        // Entries are numbered from 1, and a null or empty message shows as "null".
        _text += ("\n" + (++_id) + "." + (string.IsNullOrEmpty(text) ? "null" : text));
        Debug.Log(text);
    }

    private void Update()
    {
        if (string.IsNullOrEmpty(_text))
        {
            return;
        }

        int beforeTextLength = _log.text.Length;
        int afterTextLength = _text.Length;
        // Trims the oldest text so the result is at most 4096 characters; for example, 4000
        // existing plus 200 new characters drops the first 104.
        if (beforeTextLength + afterTextLength > 4096)
        {
            _log.text = _log.text.Substring(beforeTextLength + afterTextLength - 4096);
        }
        _log.text += _text;
        Debug.Log(_text);

        _text = null;
    }

    public void OnClickProduct(Text text)
    {
        // The button label holds the store product id set in GetProductSuccess.
        _purchaseController.Purchase(_user.GenerateId, text.text, PurchaseSuccess, PurchaseFailure);
    }

    private void GetProductSuccess(PurchaseProduct purchaseProduct)
    {
        Log("Purchase2Sample.GetProductSuccess");
        for (int i = 0, max = purchaseProduct.ProductList.Length; i < max; i++)
        {
            ProductDto productDto = purchaseProduct.ProductList[i];
            if (productDto == null)
            {
                continue;
            }

            GameObject clone = _productButton.gameObject.Clone();
            clone.SetActive(true);
            Text text = clone.GetComponentInChildren<Text>();
            text.text = productDto.productId;
        }
    }

    private void GetProductFailure(PurchaseProduct purchaseProduct)
    {
        Log("Purchase2Sample.GetProductFailure");
    }

    private void PurchaseSuccess(PurchaseExecutor purchaseExecutor)
    {
        Log("Purchase2Sample.PurchaseSuccess");
    }

    private void PurchaseFailure(PurchaseExecutor purchaseExecutor)
    {
        Log("Purchase2Sample.PurchaseFailure");
    }
}
