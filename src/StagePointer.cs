/*
 * Relays pointer presses on this object to the target's PointerDown.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StagePointer : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// Must be assigned before any press arrives.
    /// </summary>
    public StageItem target;

    public void OnPointerDown(PointerEventData eventData)
    {
        target.PointerDown();
    }
}
