/*
 * Component with an empty constructor and an empty sentFlying method.
 */
using UnityEngine;

public class Blockade : MonoBehaviour
{
  public Blockade() {}

  public void sentFlying()
  {

  }
}
