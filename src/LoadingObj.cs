/*
 * Spins the loading image about Z by a fixed step every frame, independent of time scale.
 */
using JALNEDOR;
using UnityEngine;

public class LoadingObj : MonoBehaviour
{
    public GameObject loadingImage;

    private float rotateTimer;  //回転スピード調整用タイマー
    /// <summary>
    /// Degrees added per frame, so speed follows frame rate: 60 fps gives 60 degrees per second.
    /// </summary>
    private float angle = 1;    //回転角度
    private void Update()
    {
        rotateTimer -= Time.unscaledDeltaTime;
        loadingImage.gameObject.transform.eulerAngles = new Vector3(
                0,
                0,
                loadingImage.gameObject.transform.eulerAngles.z + angle);
        if (rotateTimer < 0)
        {
            rotateTimer = 0.05f;
        }

    }
}
