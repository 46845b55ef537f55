/*
 * Shows a yes/no incentive dialog once the inherited default incentive has been set. Start
 * registers DefaultSet as the callback. DefaultSet ignores its argument and opens the dialog only
 * when the inherited Judge returns true, filling the four texts from IncentiveDto. Yes calls
 * OpenUrl and then Last before hiding; No only hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class IncentiveManager2 : JALNEDOR.IncentiveController
{

    
    [SerializeField]
    GameObject incentiveDialog;

    [SerializeField]
    Text titleText;

    [SerializeField]
    Text messageText;

    [SerializeField]
    Text yesButtonText;

    [SerializeField]
    Text noButtonText;

    

    
    

	void Start () 
    {

        JALNEDOR.Incentive.SetDefaultIncentive(DefaultSet , null );

    }

    private void DefaultSet(JALNEDOR.IncentiveJson ij)
    {
        if (this.Judge())
        {

            ShowDilog(this);
        }
    }

    void ShowDilog(JALNEDOR.IncentiveController ic)
    {

        var r = ic.IncentiveDto;

        //タイトル
        titleText.text = r.title;

        //メッセージ
        messageText.text = r.message;

        //YES
        yesButtonText.text = r.textOk;

        //NO
        noButtonText.text = r.textNg;

        incentiveDialog.gameObject.SetActive(true);

    }

    public void Yes()
    {
        this.OpenUrl();
        Last();
        incentiveDialog.gameObject.SetActive(false);
    }

    public void No()
    {

        incentiveDialog.gameObject.SetActive(false);
    }
}
