/*
 * Runs the shop for CP and diamond packs, keeping parallel tables that share one purchase id: 0-5
 * are CP packs, 6-11 diamond packs and 12 the value pack. onEnterCP and onEnterDia relabel the
 * same item nodes for either tab. launchPurchaseFlow stores the id in PurchaseId and starts a
 * payment through the mobile IAP manager, Kongregate or Facebook Canvas, or credits the pack at
 * once in the Windows editor. The later callbacks read PurchaseId back and call
 * onItemPurchaseConfirmed, which adds the currency, shows a message after two seconds and logs an
 * analytics event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

public class ItemGrid : MonoBehaviour
{
    public delegate void Del();
    public delegate void Del_string(string s);

    public GameObject valuePackGameobject;
    public LeaderboardTags tags;
    public ItemNode[] listNode;
    public PopupPrompt facebookLogin;

    public GameObject Container;
    public UIGrid grid;
    public UIScrollView scrollview;
    public UIScrollBar bar;
    public ConfirmDialogue purchaseDialogue;
    /// <summary>
    /// Points to the last ItemGrid whose Awake ran.
    /// </summary>
    public static ItemGrid instace;

    /// <summary>
    /// Indexed by purchase id; used as the pack name in the analytics event.
    /// </summary>
    private string[] item_name = { "TINY CP PACK", "SMALL CP PACK", "MEDIUM CP PACK", "LARGE CP PACK", "HUGE CP PACK", "ULTRA CP PACK"
	                             , "TINY DIAMOND PACK", "SMALL DIAMOND PACK", "MEDIUM DIAMOND PACK", "LARGE DIAMOND PACK", "HUGE DIAMOND PACK","ULTRA DIAMOND PACK"
	                             , "VALUE PACK"};
    /// <summary>
    /// Payment product URLs passed to FB.Canvas.Pay, indexed by purchase id.
    /// </summary>
    private string[] item_url = { "http://www.zenvatro.com/facebook/credit_tiny.html", "http://www.zenvatro.com/facebook/credit_small.html", "http://www.zenvatro.com/facebook/credit_medium.html", "http://www.zenvatro.com/facebook/credit_large.html", "http://www.zenvatro.com/facebook/credit_huge.html", "http://www.zenvatro.com/facebook/credit_ultra.html"
	                              , "http://www.zenvatro.com/facebook/diamond_tiny.html", "http://www.zenvatro.com/facebook/diamond_small.html", "http://www.zenvatro.com/facebook/diamond_medium.html", "http://www.zenvatro.com/facebook/diamond_large.html", "http://www.zenvatro.com/facebook/diamond_huge.html", "http://www.zenvatro.com/facebook/diamond_ultra.html"
	                              , "http://www.zenvatro.com/facebook/diamond_ultra.html"};
    /// <summary>
    /// Kongregate item identifiers passed to Kongregate.PurchaseItem, indexed by purchase id.
    /// </summary>
    private string[] item_kongregate_identifier = { "credit_tiny", "credit_small", "credit_medium", "credit_large", "credit_huge", "credit_ultra"
                                                  , "diamond_tiny", "diamond_small", "diamond_medium", "diamond_large", "diamond_huge", "diamond_ultra"
                                                  , "valuepack" };

    /// <summary>
    /// Currency amounts for ids 0-11 only; id 12 is credited with fixed amounts in
    /// onItemPurchaseConfirmed and never reads this array.
    /// </summary>
    private int[] item = { 100000, 320000, 680000, 1200000, 2500000, 6500000, 10, 32, 68, 120, 250, 650 };
    /// <summary>
    /// Display text by purchase id, read by ItemNode.resetNode; it has 13 entries, like item_name.
    /// </summary>
    public static string[] item_descri = { "100,000 CP", "320,000CP", "680,000CP", "1,200,000CP", "2,500,000CP", "6,500,000CP",
                                    "10 DIAMONDS", "32 DIAMONDS", "68 DIAMONDS", "120 DIAMONDS", "250 DIAMONDS", "650 DIAMONDS",
                                    "400,000 CP & 25 DIAMONDS"};
    public static string[] item_price = { "$0.99", "$2.99", "$5.99", "$9.99", "$19.99", "$49.99", 
                                    "$0.99", "$2.99", "$5.99", "$9.99", "$19.99", "$49.99",
                                    "$2.99"};
    public static string[] item_price_kred = { "10Kred", "30Kred", "60Kred", "100Kred", "200Kred", "500Kred",
	                                			"10Kred", "30Kred", "60Kred", "100Kred", "200Kred", "500Kred",
	                                			"30Kred"};

    public static bool isValuepackPurchase = false;
    public static float ItemBgWidth = 900;
	
	public GoogleAnalyticsV3 GA3;
	public FacebookHelper fbHelper;
	public iapManager mIapManager;

    void Awake()
    {
        instace = this;
        // The saved flag hides the value pack entry once it has been bought.
        isValuepackPurchase = SaveDataManager.loadBool("KEY_ISVALUEPACK_PURCHASED");
        valuePackGameobject.SetActive(!isValuepackPurchase);
        scrollview.ResetPosition();
        bar.value = 0f;
    }

    /// <summary>
    /// CP tab: node i shows id i with the CP icon, so with six nodes this covers ids 0-5. listNode
    /// must have no more than 13 entries here, since each index reads the static tables.
    /// </summary>
    public void onEnterCP()
    {
        tags.changeTag(1);
        for (int i = 0; i < listNode.Length; i++)
        {
            listNode[i].resetNode(i, true);
        }
    }

    public void onEnterDia()
    {
        tags.changeTag(0);
        // The diamond tab offsets each node by 6, so node 2 shows id 8, the medium diamond pack;
        // with more than 7 nodes, indexes would go past id 12.
        for (int i = 0; i < listNode.Length; i++)
        {
            listNode[i].resetNode(i + 6, false);
        }
    }

    void resetScrollView()
    {
        scrollview.UpdatePosition();
        bar.value = 0f;
    }

    /// <summary>
    /// Cases 0-5 add item[id] CP and cases 6-11 add item[id] diamonds; case 12 adds 25 diamonds and
    /// 400,000 CP. Currency is added at once, while the message waits two seconds. id must be 0-12,
    /// because item_name is indexed after the switch.
    /// </summary>
    public void onItemPurchaseConfirmed(int id)
    {
        switch (id)
        {
            case 0:
                StartCoroutine(yieldCallback(2f,
                    "Purchase Complete, RECEIVED " + item[id] + " CP",
                    notifyPurchaseFinished));
                CpDisplay.current.AddCpWithAnimation(item[id]);
                break;
            case 1:
                StartCoroutine(yieldCallback(2f,
                    "Purchase Complete, RECEIVED " + item[id] + " CP",
                    notifyPurchaseFinished));
                CpDisplay.current.AddCpWithAnimation(item[id]);
                break;
            case 2:
                StartCoroutine(yieldCallback(2f,
                    "Purchase Complete, RECEIVED " + item[id] + " CP",
                    notifyPurchaseFinished));
                CpDisplay.current.AddCpWithAnimation(item[id]);
                break;

            case 3:
                StartCoroutine(yieldCallback(2f,
                    "Purchase Complete, RECEIVED " + item[id] + " CP",
                    notifyPurchaseFinished));
                CpDisplay.current.AddCpWithAnimation(item[id]);
                break;
            case 4:
                StartCoroutine(yieldCallback(2f,
                    "Purchase Complete, RECEIVED " + item[id] + " CP",
                    notifyPurchaseFinished));
                CpDisplay.current.AddCpWithAnimation(item[id]);
                break;
            case 5:
                StartCoroutine(yieldCallback(2f,
                    "Purchase Complete, RECEIVED " + item[id] + " CP",
                    notifyPurchaseFinished));
                CpDisplay.current.AddCpWithAnimation(item[id]);
                break;
            case 6:
                StartCoroutine(yieldCallback(2f,
                    "Purchase Complete, RECEIVED " + item[id] + " DIAMONDS",
                    notifyPurchaseFinished));
                CpDisplay.current.AddDiamondWithAnimation(item[id]);
                break;
            case 7:
                StartCoroutine(yieldCallback(2f,
                    "Purchase Complete, RECEIVED " + item[id] + " DIAMONDS",
                    notifyPurchaseFinished));
                CpDisplay.current.AddDiamondWithAnimation(item[id]);
                break;
            case 8:
                StartCoroutine(yieldCallback(2f,
                    "Purchase Complete, RECEIVED " + item[id] + " DIAMONDS",
                    notifyPurchaseFinished));
                CpDisplay.current.AddDiamondWithAnimation(item[id]);
                break;
            case 9:
                StartCoroutine(yieldCallback(2f,
                    "Purchase Complete, RECEIVED " + item[id] + " DIAMONDS",
                    notifyPurchaseFinished));
                CpDisplay.current.AddDiamondWithAnimation(item[id]);
                break;
            case 10:
                StartCoroutine(yieldCallback(2f,
                    "Purchase Complete, RECEIVED " + item[id] + " DIAMONDS",
                    notifyPurchaseFinished));
                CpDisplay.current.AddDiamondWithAnimation(item[id]);
                break;
            case 11:
                StartCoroutine(yieldCallback(2f,
                    "Purchase Complete, RECEIVED " + item[id] + " DIAMONDS",
                    notifyPurchaseFinished));
                CpDisplay.current.AddDiamondWithAnimation(item[id]);
                break;
            case 12:
                StartCoroutine(yieldCallback(2f,
                    "Purchase Complete, RECEIVED " + 25 + " DIAMONDS\n, 400,000 CP.",
                    notifyPurchaseFinished));
                CpDisplay.current.AddDiamondWithAnimation(25);
                CpDisplay.current.AddCpWithAnimation(400000);
                break;
        }

        // Logged once per credited purchase, tagged with the current platform and the pack name.
        GA3.LogEvent("Iap-" + PlatformInfo.currentPlatform, item_name[id], UserInfo.username, 1);
    }
	
	/// <summary>
	/// Runs on this component, so Unity stops it, along with its message, if this GameObject is
	/// deactivated or destroyed during the wait.
	/// </summary>
	IEnumerator yieldCallback(float waitTime, string message, Del_string voidDelegate)
	{
        yield return new WaitForSeconds(waitTime);
		voidDelegate(message);
	}

    public void notifyPurchaseFinished(string msg)
    {
        // Sets the tutorial's save flag before the purchase text is shown through the tutorial's
        // message display.
        TutorialManager.instance.saveAfterMsg = true;
        TutorialManager.instance.onErrorMessage(msg);
    }
	
	/// <summary>
	/// Last id passed to launchPurchaseFlow, or -1 before any launch. The payment callbacks carry
	/// no id and credit whatever this holds when they arrive, so a second launch before the first
	/// callback changes which pack is credited.
	/// </summary>
	int PurchaseId = -1;
	
	public void launchPurchaseFlow(int id)
	{
        PurchaseId = id;
        // Mobile is chosen by the running platform first; Kongregate and Canvas are chosen by
        // PlatformInfo. On any other platform nothing starts, though PurchaseId is still set.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
			mIapManager.launchPurchase(id);
        }else if(PlatformInfo.currentPlatform == PlatformInfo.Platform.kongregate)
        {
            if (Kongregate.isConnected)
            {
                Kongregate.PurchaseItem(item_kongregate_identifier[id]);
            }
            else
            {
                // Without a Kongregate connection, the sign-in and a message are shown; the
                // purchase is not retried after signing in.
                Kongregate.ShowSignIn();
                TutorialManager.instance.onErrorMessage("not connected to kongregate");
            }
	
		}else if (PlatformInfo.currentPlatform == PlatformInfo.Platform.canvas)
		{
            // Buys a quantity of 1 of the product at the id's URL; the callback is the only
            // optional argument passed.
            FB.Canvas.Pay(item_url[id],
                  "purchaseitem",
                  1,
                  null,
                  null,
                  null,
                  null,
                  null,
                  onPurchaseConfirmed_facebook);
		}else if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			// Editor only: credits the pack without any payment.
			onItemPurchaseConfirmed(id);
		}
	}
    public void onPurchaseConfirmed_facebook(FBResult response)
    {
        string paymentId;
        // Credits only when the response has no error and its text parses to a dictionary holding
        // payment_id; the payment id itself is not used further.
        if (string.IsNullOrEmpty(response.Error) &&
            DeserializePaymentResponse(response.Text, out paymentId))
        {
            onItemPurchaseConfirmed(PurchaseId);
        }
    }

    private bool DeserializePaymentResponse(string text, out string paymentID)
    {
        try
        {
            // The as cast gives null for JSON that is not an object, so the lookup then throws
            // NullReferenceException, which is caught below.
            var dict = Json.Deserialize(text) as Dictionary<string, object>;
            paymentID = System.Convert.ToString(dict["payment_id"]);
            return true;
        }
        catch (System.InvalidCastException e)
        {
            // Unity on web player in particular throws invalid cast exceptions when attempting
            // to convert a 32-bit int to a 64-bit int.
            Debug.Log("InvalidCastException");
            Debug.Log(e.Message);
            Debug.Log(e.StackTrace);
        }
        catch (KeyNotFoundException e)
        {
            Debug.Log("KeyNotFoundException");
            Debug.Log(e.Message);
            Debug.Log(e.StackTrace);
        }
        catch (System.NullReferenceException e)
        {
            Debug.Log("NullReferenceException");
            Debug.Log(e.Message);
            Debug.Log(e.StackTrace);
        }

        // Reached after any of the three caught exceptions; other exception types propagate to the
        // caller.
        paymentID = string.Empty;
        return false;
    }
	
	/// <summary>
	/// Credits the stored PurchaseId, so launchPurchaseFlow must run before this is called.
	/// </summary>
	public void onPurchaseConfirmed()
	{
		onItemPurchaseConfirmed(PurchaseId);
	}
}
