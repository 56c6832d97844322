/*
 * Drives one shop item button. Its tech index picks an inventory slot and a cart slot in the
 * parent ShopMenu, and its label shows the owned count plus the carted count. A click adds one
 * unit to the cart and moves the single shared selection to this button.
 */
using UnityEngine;

public class ShopBtn : MonoBehaviour
{
    public GameObject frame, frame_selected;
    public int tech;
    public bool isSelected;
    /// <summary>
    /// Shared by all buttons, so selecting one deselects whichever was selected before, even across
    /// shop visits.
    /// </summary>
    public static ShopBtn currentSelectingTech;
    public UILabel text, text_glow;

    ShopMenu shop;

    void Awake()
    {
        shop = transform.parent.GetComponent<ShopMenu>();
    }

	public void Start () 
    {
        updateButton(false);
        shop = transform.parent.GetComponent<ShopMenu>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F))
        {
            updateButton(true);
        }

        if (Input.GetKeyDown(KeyCode.G))
        {
            updateButton(false);
        }
    }

    /// <summary>
    /// Swaps the plain and highlighted frames and refreshes the count label in both states.
    /// </summary>
    public void updateButton(bool sele)
    {
        isSelected = sele;

        if (sele)
        {
            isSelected = sele;
            frame.SetActive(false);
            frame_selected.SetActive(true);
            resetInventory();
        }
        else
        {
            isSelected = sele;
            frame.SetActive(true);
            frame_selected.SetActive(false);
            resetInventory();
        }
    }

    public void resetInventory()
    {
        // Without a ShopMenu on the parent there is no cart to count, so the labels are left as
        // they are.
        if (shop == null)
        {
            return;
        }
        text.text = (RaceInfo.techInventory[tech] + shop.list_shoppingCart[tech]) + string.Empty;
        text_glow.text = (RaceInfo.techInventory[tech] + shop.list_shoppingCart[tech]) + string.Empty;
        // The glowing label marks items that have units in the cart; for example, 3 owned and 2
        // carted shows 5 in the glowing label.
        if (shop.list_shoppingCart[tech] != 0)
        {
            text_glow.gameObject.SetActive(true);
            text.gameObject.SetActive(false);
        }
        else
        {
            text_glow.gameObject.SetActive(false);
            text.gameObject.SetActive(true);
        }
    }

    public void onBtnClick()
    {
        // The cart grows before the price tag is refreshed, so the new total includes this unit.
        shop.list_shoppingCart[tech]++;

        if (currentSelectingTech != null)
        {
            currentSelectingTech.updateButton(false);
        }
        
        currentSelectingTech = this;
        updateButton(true);
        shop.updatePriceTag();

    }

}
