/*
 * Opens the configured URL through the platform when Open is called.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour
{
    [SerializeField] private string url;

    /// <summary>
    /// URLを開く
    /// </summary>
    public void Open()
    {
        Application.OpenURL(url);
    }
}
