/*
 * Shows one shop entry from ItemGrid's static tables for the id given to resetNode, with either
 * the CP or the diamond icon visible. On click, unless id is -1, it asks the grid to buy that id.
 */
using UnityEngine;

public class ItemNode : MonoBehaviour {
	public UISprite[] icon;
	public UILabel label_descr;
	public UILabel label_price;
	public int id;
	
	public ItemGrid grid;
	
	public void resetNode(int mId,bool isCP)
	{
		id = mId;
		label_descr.text = ItemGrid.item_descri[id];
		label_price.text = ItemGrid.item_price[id];
		if(isCP)
		{
			icon[0].alpha = 1.0f;
			icon[1].alpha = 0.0f;
		}else{
			icon[0].alpha = 0.0f;
			icon[1].alpha = 1.0f;
		}
	}
	
	public void onClick()
	{
		if(id != -1)
		 grid.launchPurchaseFlow(id);
	}
}
