using UnityEngine;

/// <summary>
/// Sets a GameObject active or inactive when OnClick is called.
/// </summary>
[ExecuteInEditMode]
public class ObjectSetActive : MonoBehaviour
{
    [SerializeField] private GameObject target = null;
    [SerializeField] private bool active = false;

    private void OnEnable()
    {
        // With no inspector target, this object itself is the target.
        if (target == null) target = this.gameObject;
    }

    public void OnClick()
    {
        if (target == null)
        {
            return;
        }

        target.SetActive(active);
    }
}
