/*
 * Forwards every pointer click on this object to the assigned GamePlay's OnClick.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Background : MonoBehaviour,IPointerClickHandler
{
  public GamePlay gamePlay;

  public void OnPointerClick (PointerEventData eventData)
  {
      gamePlay.OnClick();
  }

}
