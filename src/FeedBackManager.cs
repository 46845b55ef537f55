/*
 * Turns a feedback form into a mail draft. Start fills in the label texts and loads the two
 * categories into the dropdown. OpenMailer checks the Gmail field and rewrites it to a gmail.com
 * address, builds a subject and a body, and hands a mailto link to the platform. Invalid input
 * shows the error label for two seconds through a coroutine while the description label is hidden.
 * The body begins with the template for the category in the dropdown caption, followed by app,
 * device and user details.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FeedBackManager : MonoBehaviour {
    private const string MailAddressDfault = "support@contact.example";
    private const string MailAddressKey = "ContactManager.MailAddressKey";
    private const string NEW_LINE_STRING = "\n";
    private const string CAUTION_STATEMENT_BAR = "---------";
    public static bool ContactFlag = false;
    /// <summary>
    /// Read from PlayerPrefs under MailAddressKey, falling back to the default constant until the
    /// setter stores a value.
    /// </summary>
    public static string MailAddress {
        get { return PlayerPrefs.GetString(MailAddressKey, MailAddressDfault); }
        set { PlayerPrefs.SetString(MailAddressKey, value); }
    }
    [SerializeField]
    Dropdown dropdown;
    [SerializeField]
    InputField gmailInputField;
    [SerializeField]
    Text defaultLabel;
    [SerializeField]
    Text desLabel;
    [SerializeField]
    Text errorLabel;

    Coroutine gmailErrorCoroutine;
    const string ExampleGmail = "etc@gmail.com";
    int nowSelectToggleIndex;
    /// <summary>
    /// These are parallel to descriptionList by index: entry i is the category label whose mail
    /// template is descriptionList[i].
    /// </summary>
    static readonly List<string> popupListString = new List<string> {
        "バグ報告",
        "その他",
    };

    static readonly List<string> descriptionList = new List<string>
    {
        "どのようなバグですか？\n・\n\nどのタイミングで発生しましたか？\n・\n\nその他ご自由に入力してください。\n・",
        "ご自由に入力してください。\n・",
    };

    List<string> PopupList
    {
        get
        {
            return popupListString;
        }
    }

    List<string> Description
    {
        get
        {
            return descriptionList;
        }
    }
    int dropDownIndex = 0;

    public void SetText() {
        int japanFlag = PlayerPrefs.GetInt("isJapanese");

        if (defaultLabel != null)
            defaultLabel.text = "例：etc@gmail.com";

        if (desLabel != null)
            desLabel.gameObject.SetActive(true);

        if (errorLabel != null) {
            errorLabel.text = "Gmailアドレスを入力してください！";
            errorLabel.gameObject.SetActive(false);
        }
    }

    private void Start() {
        SetText();
        DropDownSet();
    }

    void GmailError() {
        
        if (desLabel != null)
            desLabel.gameObject.SetActive(false);

        if (errorLabel != null) {
            errorLabel.gameObject.SetActive(true);

            // Stopping the earlier coroutine restarts the two-second timer, so an older coroutine
            // cannot hide a newer error early.
            if (gmailErrorCoroutine != null)
                StopCoroutine(gmailErrorCoroutine);

            gmailErrorCoroutine = StartCoroutine(GmailErrorTextDelete());
        }
    }

    IEnumerator GmailErrorTextDelete() {
        yield return new WaitForSeconds(2f);

        errorLabel.gameObject.SetActive(false);
        if (desLabel != null)
            desLabel.gameObject.SetActive(true);
    }

    public void OpenMailer() {
        int japanFlag = PlayerPrefs.GetInt("isJapanese");

        // Rejects a missing field, empty text, or text equal to the placeholder example.
        if (gmailInputField == null || defaultLabel == null || gmailInputField.text == defaultLabel.text || string.IsNullOrEmpty(gmailInputField.text)) {
            GmailError();
            return;
        }


        int gmailTextIndex = gmailInputField.text.IndexOf("@");
        if (gmailTextIndex > 0) {
            gmailInputField.text = gmailInputField.text.Substring(0, gmailTextIndex);
            gmailInputField.text += "@gmail.com";
        }
        else {

            if (gmailTextIndex == 0) {
                GmailError();
                return;
            }

            gmailInputField.text += "@gmail.com";
        }


        string subject = Application.productName;

        if(dropdown!=null)
            subject += " 【" + dropdown.captionText.text + "】";

        string deviceModel = SystemInfo.deviceModel;
        string caution = "---------以下の内容はそのままで---------\n";
        string beforeText = string.Empty;
        List<string> popupList = PopupList;
        // Finds the template whose category matches the caption. If there is no match or no
        // dropdown, beforeText stays empty and the body starts with blank lines.
        for (int i = 0, arrayLength = popupList.Count; i < arrayLength; i++) {
            if (popupList[i] == null) {
                continue;
            }

            if (dropdown != null && popupList[i] == dropdown.captionText.text) {
                beforeText = Description[i];
                break;
                    }
                }

        string body = beforeText;
        body += "\n\n" + caution + "\n";

        if (gmailInputField != null)
            body += "Gmail    : " + gmailInputField.text + NEW_LINE_STRING;

        body += "UserID   : " + MainManager.User.GenerateId + NEW_LINE_STRING;
        body += "Ver      : " + Application.version + NEW_LINE_STRING;
        body += "OS       : " + SystemInfo.operatingSystem + NEW_LINE_STRING;
        body += "Device   : " + deviceModel + NEW_LINE_STRING;
        body += "Language : " + Application.systemLanguage.ToString() + NEW_LINE_STRING;
        body += "PreID    : " + SaveData.OldGenerateId + NEW_LINE_STRING;

        // Escaping is needed for a valid mailto query: newlines become %0A and spaces become %20.
        body = Uri.EscapeDataString(body);
        subject = Uri.EscapeDataString(subject);

        Application.OpenURL("mailto:" + MailAddress + "?subject=" + subject + "&body=" + body);

        // The form hides itself once the link is handed off; nothing here checks that a mail
        // client opened.
        gameObject.SetActive(false);
    }

    public void OnValueChangedDropDown(int result) {}
    public void OnValueChangedInputField(string result) {}
    public void OnValueChengeToggle(int index) {
        Debug.Log(index);
        nowSelectToggleIndex = index;
    }

    //ドロップダウンの初期化
    public void DropDownSet() {
        if(dropdown){
            //ドロップダウンのポップアップリストを更新
            for (int i = 0; i < popupListString.Count; ++i) {
                dropdown.options.Add(new Dropdown.OptionData(popupListString[i]));
            }
            // dropDownIndex starts at 0, so the first category is preselected. The caption comes
            // from the same list, so it matches an entry in OpenMailer's lookup.
            dropdown.value = dropDownIndex;

            //ドロップダウンの表示テキストを更新
            dropdown.captionText.text = popupListString[dropdown.value];
        }
    }

    public void DropDownChange() {
        // Keeps the current selection so a later DropDownSet call restores it.
        dropDownIndex = dropdown.value;
    }
}
