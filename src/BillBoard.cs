/*
 * Finds the camera object named "tagCamera" on wake, then each frame aligns this object with the
 * camera's rotation.
 */
using UnityEngine;

public class BillBoard : MonoBehaviour
{
  public Camera m_Camera;

  void Awake()
  {
    m_Camera = GameObject.Find("tagCamera").GetComponent<Camera>();
  }

  void Update()
  {
    // Points forward opposite the camera's forward, using the camera's up, so the object faces the
    // view.
    transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.back, m_Camera.transform.rotation * Vector3.up);
  }
}
