/*
 * Hides its object once timer seconds have passed since it was enabled; each re-enable restarts
 * the countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerActiveFalseObject : MonoBehaviour
{
    [SerializeField] private float timer = 1;
    private float nowTimer = 1;

    private void OnEnable()
    {
        nowTimer = timer;
    }

    private void Update()
    {
        nowTimer -= Time.deltaTime;

        if (nowTimer < 0f)
        {
            this.gameObject.SetActive(false);
        }
    }

}
