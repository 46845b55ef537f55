/*
 * Forwards pointer-down events on this UI element to the assigned GenreItem, which must be set in
 * the inspector.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GenrePointer : MonoBehaviour ,IPointerDownHandler
{
    public GenreItem target;
    public void OnPointerDown(PointerEventData eventData)
    {
        target.PointerDown();
    }
}
