/*
 * Holds three button handlers, for back, shop and retry, that do nothing.
 */
using UnityEngine;

public class ScorePanelController : MonoBehaviour
{

	public void onBackButtonClick()
    {

    }

    public void onShopButtonClick()
    {

    }

    public void onRetryButtonClick()
    {

    }   
}
