/*
 * Manages a result-screen interstitial ad through AdEventBase callbacks, and decides when to offer
 * a rating dialog. An ad can only be shown after a load: OnAdLoaded sets the ready flag, and
 * ShowResultInterstitial clears it, shows a loading object and waits loadingTime seconds before
 * asking the launcher to display. The close and load-failure callbacks only store delegates in
 * fields. Update then runs them on the main thread: it hides the loading object, starts the next
 * load and calls the caller's follow-up action. If no ad is ready, the follow-up runs at once and
 * a new load starts instead.
 */
using JALNEDOR;
using CF.Ad;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameControllerBase : AdEventBase
{
    [Header("----- GameControllerBase -----")]

    //仕様が特殊なのでこちらを使います
    [SerializeField] protected AdLauncher adLancherResultIntersitital = null;

    [SerializeField] protected GameObject adloadingObject = null;

    //広告表示可能かどうか
    private bool adReady = false;

    //終了時に実行するメソッド
    //メインのスレッドでしか動作できない処理をおこなう時は引数で渡して
    //listenerで別スレッドから実行させないといけない
    //メインスレッドのUpdateで処理します
    private Action adFinishAction = null;
    /// <summary>
    /// adFinishAction2Temp holds the caller's follow-up from ShowResultInterstitial until a close
    /// or failure callback copies it into adFinishAction2, which Update runs.
    /// </summary>
    private Action adFinishAction2Temp = null;
    private Action adFinishAction2 = null;

    /// <summary>
    /// Seconds the loading object stays visible before ShowAd is called on the launcher.
    /// </summary>
    float loadingTime = 1.5f;

    /// <summary>
    /// Each queued action is nulled right after it runs, so a callback's work happens once, one
    /// frame later, on the main thread.
    /// </summary>
    protected void Update()
    {
        if (adFinishAction != null)
        {
            adFinishAction();
            adFinishAction = null;
        }
        if (adFinishAction2 != null)
        {
            adFinishAction2();
            adFinishAction2 = null;
            adFinishAction2Temp = null;
        }
    }

    float rateTimer = 1.0f;
    private bool rateFlg = false;
    [SerializeField] SecondRateDialog secondRateDialog = null;
    /// <summary>
    /// Every call counts toward the threshold until the dialog has been shown successfully. After
    /// that, rateFlg makes later calls return false without counting. Example: with
    /// RateDialogShowCount 5, the fifth call is the first that can return true.
    /// </summary>
    protected bool RateCheck(int result)
    {
        if (rateFlg)
        {
            //すでに評価ダイアログを出したらフラグがtrueになっているので戻る
            return false;
        }

        SaveData.AppRateCount++;
        SecondRateDialog.SecondAppRateCount++;

        if (SaveData.AppRateCount < GeneralController.RateDialogShowCount)
        {
            //戦闘回数が条件を満たしていなかったら戻る
            return false;
        }

        // When RateDialogShowWin is 0, the result passed to the dialog is replaced by 0 whatever
        // the caller gave.
        if (GeneralController.RateDialogShowWin == 0)
        {
            //負けてもだしていいかどうかのフラグが落ちているので、
            //勝利数で1か0を設定する
            result = 0;
        }

        // A false return from Initialize leaves rateFlg false, so later calls keep counting and
        // trying.
        rateFlg = secondRateDialog.Initialize(result);
        return rateFlg;
    }

    protected virtual void LoadResultInterstitial()
    {
        adLancherResultIntersitital.LoadAd();
    }
    /// <summary>
    /// act2 always runs: right away when no ad is ready, otherwise after the ad closes or fails to
    /// load.
    /// </summary>
    protected virtual void ShowResultInterstitial(Action act2 = null)
    {
        if (adReady == false)
        {
            //広告表示できる状況では無かったら、
            //せめて代わりの処理を行ってから、戻る
            if (act2 != null)
            {
                act2();
            }
            LoadResultInterstitial();
            return;
        }
        // The flag is cleared before showing, so a second call before the next OnAdLoaded takes
        // the fallback path instead of showing twice.
        adReady = false;
        adFinishAction2Temp = act2;
        StartCoroutine(ShowAd());
    }
    void AdStartAction()
    {
        adloadingObject.gameObject.SetActive(true);
    }
    void AdFinishAction()
    {
        adloadingObject.gameObject.SetActive(false);
        // Each finished or failed show starts the next load, which is what sets adReady again
        // through OnAdLoaded.
        LoadResultInterstitial();
    }
    private IEnumerator ShowAd()
    {
        AdStartAction();

        yield return new WaitForSeconds(loadingTime);

        adLancherResultIntersitital.ShowAd();
    }

    #region InterfaceMethod

    public override void OnAdLoaded(params object[] args)
    {
        adReady = true;
    }
    public override void OnAdFailedToLoad(params object[] args)
    {
        //読み込みでエラーが出たら、スレッド違いの問題なのでここでは処理せず
        //メインスレッドのUpdateで処理

        //また広告の読込を行う
        adFinishAction = AdFinishAction;
        // A failed load still passes on any pending follow-up, so the caller's flow continues
        // without the ad; Update skips it when null.
        adFinishAction2 = adFinishAction2Temp;
    }
    public override void OnAdOpening(params object[] args)
    {
    }
    public override void OnAdClosed(params object[] args)
    {
        //表示が終わったら、スレッド違いの問題なのでここでは処理せず
        //メインスレッドのUpdateで処理        
        adFinishAction = AdFinishAction;
        adFinishAction2 = adFinishAction2Temp;
    }
    public override void OnAdLeavingApplication(params object[] args)
    {
    }
    public override void OnAdRewarded(params object[] args)
    {
    }

    #endregion

}
