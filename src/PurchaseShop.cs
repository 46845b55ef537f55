/*
 * One shop button: Initialize fills its three labels, and PurchaseButton asks the linked
 * PurchaseDialog to buy the serialized product id.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseShop : MonoBehaviour
{
    [SerializeField]
    PurchaseDialog purchaseShopManager;

    [SerializeField]
    PurchaseDialog.BillingProductId billingProductId;

    private int priceNum;

    private int getNum;

    private int bonusNum;

    [SerializeField]
    private Text priceNumText;

    [SerializeField]
    private Text getNumText;

    [SerializeField]
    private Text bonusNumText;

    public void Initialize(int priceNum, int getNum, int bonusNum)
    {
        this.priceNum = priceNum;

        this.getNum = getNum;

        this.bonusNum = bonusNum;

        // For 590, 65 and 6 the labels read "￥590", "x65" and "+6%", and a zero bonus leaves the
        // bonus label empty.
        priceNumText.text = "￥" + this.priceNum.ToString();

        getNumText.text = "x" + this.getNum.ToString();

        bonusNumText.text = "+" + this.bonusNum.ToString() + "%";

        if (bonusNum == 0)
        {
            bonusNumText.text = string.Empty;
        }
    }

    public void PurchaseButton()
    {
        purchaseShopManager.Purchase(billingProductId);
    }
}
