/*
 * Forwards the pointer down, up and enter events received by this object to the Mass in target,
 * which must be assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TapController : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerUpHandler
{
    public Mass target;

 
    public void OnPointerDown(PointerEventData eventData)
    {
        target.PointerDown();
    }


    public void OnPointerUp(PointerEventData eventData)
    {
        target.PointerUp();
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        target.PointerEnter();
    }

}
