/*
 * Shows or hides its GameObject by toggling the object's active state.
 */
using UnityEngine;

public class BasicPane : MonoBehaviour
{
  public void onEnter()
  {
    gameObject.SetActive(true);
  }

  public void onExit()
  {
    gameObject.SetActive(false);
  }
}
