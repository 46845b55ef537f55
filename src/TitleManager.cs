/*
 * Sets up the title screen and opens stage select. Start shows the debug object only in debug
 * mode. When SaveData.HelpOpen is 0 it shows the help dialog with its backing filter and hides the
 * login bonus; otherwise it does the reverse.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour
{
    [SerializeField]
    private GameObject debugObj = null;

    [SerializeField]
    private GameObject helpDialog = null;

    [SerializeField]
    private GameObject backFilter = null;

    [SerializeField]
    private GameObject loginBonus = null;

    // Use this for initialization
    void Start()
    {
        debugObj.SetActive(GameController.DebugMode);

        if (SaveData.HelpOpen == 0)
        {
            helpDialog.SetActive(true);
            backFilter.SetActive(true);
            loginBonus.SetActive(false);
        }
        else
        {
            helpDialog.SetActive(false);
            backFilter.SetActive(false);
            loginBonus.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OpenStageSerect()
    {
        // Called to leave the title for the StageSelect scene.
        SceneManager.LoadScene("StageSelect");
    }
}
