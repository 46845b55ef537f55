/*
 * Plays open and close animations on this dialog's "Frame" and "Back Filter" children, then
 * deactivates the dialog once the close time has run out. Open activates the object, which runs
 * OnEnable. OnEnable resets the flags, makes sure both children have an Animator, and installs the
 * open controllers. Close and Tap both go through End. End swaps in the close controllers and
 * starts a countdown. Update counts that down and switches the object off when it ends.
 */
using UnityEngine;

public class DialogOpenClose : MonoBehaviour
{
	Animator frame,backFilter;
		
	Animator dialogFrameOpenAnim;
	Animator dialogFrameCloseAnim;
	Animator dialogFilterOpenAnim;
	Animator dialogFilterCloseAnim;
	
	bool closeFlg;

    bool tapedFlg;

    [SerializeField]
    bool fast;

    //閉じる時間
    float closeTimer = 1.0f;

    void OnEnable()
    {
        tapedFlg = false;
        closeFlg = false;
        // Both named children must exist under this transform. An Animator is added only when the
        // child has none, so the controller assignments below always have a target.
        frame = transform.FindChild("Frame").gameObject.GetComponent<Animator>();
        if(frame==null)
        {
            frame = transform.FindChild("Frame").gameObject.AddComponent<Animator>();
        }

        backFilter = transform.FindChild("Back Filter").gameObject.GetComponent<Animator>();
        if (backFilter == null)
        {
            backFilter = transform.FindChild("Back Filter").gameObject.AddComponent<Animator>();
        }


        // The assets are loaded as Animator components only so that their
        // runtimeAnimatorController can be copied onto frame and backFilter.
        string FrameOpenAnimPath = "Animation/DialogFrameOpenAnimation";
        dialogFrameOpenAnim = Resources.Load<Animator> (FrameOpenAnimPath);
		
		string FilterOpenAnimPath = "Animation/DialogFilterOpenAnimation";
		dialogFilterOpenAnim = Resources.Load<Animator> (FilterOpenAnimPath);
		
		string FrameCloseAnimPath = "Animation/DialogFrameCloseAnimation";
		dialogFrameCloseAnim = Resources.Load<Animator> (FrameCloseAnimPath);
		
		string FilterCloseAnimPath = "Animation/DialogFilterCloseAnimation";
		dialogFilterCloseAnim = Resources.Load<Animator> (FilterCloseAnimPath);

        frame.runtimeAnimatorController = dialogFrameOpenAnim.runtimeAnimatorController;
        backFilter.runtimeAnimatorController = dialogFilterOpenAnim.runtimeAnimatorController;

        //速度をあげる
        if (fast)
        {
            // A speed of 1.5 plays both animations faster. End shortens the close timer by the
            // same factor so the object is not switched off too late.
            frame.speed = 1.5f;
            backFilter.speed = 1.5f;
        }
        
	}
    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        End();
    }

    //閉じるボタンを押したら
    public void Tap()
    {
        End();
    }

	void End ()
	{
        // tapedFlg lets End run once per enable. Further taps, or a Close while closing, are
        // ignored until OnEnable clears the flag.
        if (tapedFlg)
        {
            return;
        }
        
		    frame.runtimeAnimatorController = null;
		    frame.runtimeAnimatorController = dialogFrameCloseAnim.runtimeAnimatorController;
		    frame.gameObject.SetActive(true);
		
		    backFilter.runtimeAnimatorController = null;
		    backFilter.runtimeAnimatorController = dialogFilterCloseAnim.runtimeAnimatorController;
		    backFilter.gameObject.SetActive(true);
		
		    closeFlg = true;

        //閉じるのに時間がかかっているので
        closeTimer = 0.5f;

        //高速
        if (fast)
        {
            // With fast set, 0.5 / 1.5 is about 0.333 seconds before the object is deactivated.
            closeTimer = closeTimer / 1.5f;
        }
     

        tapedFlg = true;
	}
	
	void Update ()
	{
		if (closeFlg == true)
		{
            // deltaTime is 0 while Time.timeScale is 0. A fixed 0.015 per frame lets the dialog
            // still close during a pause, in about 34 frames for a 0.5 timer.
            if (Time.deltaTime == 0)
            {
                closeTimer -= 0.015f;
            }
            else
            {
                closeTimer -= Time.deltaTime;
            }
			if (closeTimer < 0)
			{
                gameObject.SetActive(false);
				closeFlg = false;
			}
		}
	}
}
