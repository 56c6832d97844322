// The title's social pieces and real-money shop: the Facebook helper's popups and friend picker, the free-CP
// rewards, the tweet popup and pane, and the shop panel with its item rows.
using System.Linq;
using UnityEngine;

namespace Example
{
    public static partial class TitleScreenScene
    {
        static partial void PrepareSocial()
        {
            Scene.Holds("AppReqNode.dragScrollview", 1);
            Scene.Holds("ItemNode.icon", 2);
            EngineHost.RegisterPrefab("rows/AppReqNode", () =>
            {
                GameObject row = Row<AppReqNode>("AppReqNode");
                AppReqNode node = row.GetComponent<AppReqNode>();
                node.labelName1.transform.SetParent(node.check1.transform.parent, false); // the row's second half
                return row;
            });
        }

        static partial void FinishSocial()
        {
            var fb = Scene.Find<FacebookHelper>();
            fb.facebookLoginPrompt = fb.loginPrompt = SocialPopup("FacebookLoginPrompt");
            fb.invitePopup = SocialPopup("FacebookInvitePopup", "INVITE FRIENDS", "LOG IN TO FACEBOOK AND INVITE YOUR FRIENDS.");
            fb.sharePopup = SocialPopup("FacebookSharePopup", "SHARE", "SHARE THE GAME ON FACEBOOK.");
            AppReqGrid picker = fb.inviteGrid;
            picker.friendPicker = SocialPopup("FriendPicker", "INVITE FRIENDS", "");
            picker.transform.SetParent(picker.friendPicker.transform, false);

            var twitter = Scene.Find<TwitterHelper>();
            twitter.twitterPopup = SocialPopup("TwitterPopup", "TWEET", "TWEET ABOUT THE GAME FOR 30,000 CP.");
            twitter.twitterPane = Scene.Add<BasicPane>("TweetPane");
            twitter.twitterPane.gameObject.AddComponent<TweetPane>();
            twitter.twitterPane.gameObject.SetActive(false);

            // The free-CP cells: invite, share, tweet, in a grid.
            var freeCp = Scene.Find<FreeCpGrid>();
            freeCp.gameObject.AddComponent<UIGrid>();
            string[] names = { "INVITE FRIENDS", "SHARE ON FACEBOOK", "TWEET" };
            freeCp.listNodes = names.Select((name, i) =>
            {
                var node = Scene.Add<FreeCpNode>("FreeCpNode" + i, freeCp.transform);
                node.gameObject.AddComponent<FreeCpButton>();
                node.id = i;
                node.twitterPopup = twitter.twitterPopup;
                Scene.Fill(node);
                node.label_name.text = name;
                node.label_descr.text = i == 0 ? "30,000 CP + 3 DIAMONDS" : "30,000 CP";
                return node;
            }).ToArray();

            // The shop panel holds the item grid: six rows, shown as CP or diamond packs.
            ItemGrid shop = fb.purchasePan.itemGrid;
            shop.transform.SetParent(fb.purchasePan.transform, false);
            shop.tags = Scene.Add<LeaderboardTags>("tags", shop.transform);
            Scene.Fill(shop.tags);
            shop.listNode = Enumerable.Range(0, 6).Select(i =>
            {
                var row = (GameObject)Object.Instantiate(shop.Container);
                shop.grid.AddChild(row.transform);
                var node = row.GetComponent<ItemNode>();
                node.grid = shop;
                return node;
            }).ToArray();
            fb.purchasePan.gameObject.SetActive(false);
        }

        /// <summary>A closed popup of its own, with the title and text the scene gives it.</summary>
        static PopupPrompt SocialPopup(string name, string title = null, string descr = null)
        {
            var popup = Scene.Add<PopupPrompt>(name);
            Scene.Fill(popup);
            if (title != null) { popup.title.text = title; popup.descr.text = descr; }
            popup.gameObject.SetActive(false);
            return popup;
        }
    }
}
