/*
 * Component exposing a CarHP reference and an onClick handler.
 */
using UnityEngine;

public class BtnRepair : MonoBehaviour
{
	public CarHP hpBar;
	
	public void onClick()
	{
	}
}
