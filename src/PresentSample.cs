/*
 * On start, requests the present list and the present history for the user's generateId, with no
 * callbacks.
 */
using JALNEDOR;

using UnityEngine;

public class PresentSample : MonoBehaviour
{
    private void Start()
    {
        User user = new User();

        Present present = new Present();
        present.LoadPresentList(user.GenerateId);
        present.LoadPresentHistoryList(user.GenerateId);
    }
}
