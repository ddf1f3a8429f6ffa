/*
 * Receives begin-drag, drag and end-drag events on its object and passes each one unchanged to
 * LevelSelectionController.instance, which does all the drag handling.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollController : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler
{
    private void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        LevelSelectionController.instance.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        LevelSelectionController.instance.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        LevelSelectionController.instance.OnEndDrag(eventData);
    }


}
