/*
 * Keeps the player's inbox as four parallel lists persisted by SaveDataManager, shows an unread
 * badge, and renders messages into an NGUI grid. loadInbox must run before loadGrid, which returns
 * early without data. checkForMessage fetches pending messages for a username from the server and
 * parses them from delimited text. Both checkForMessage and addNewMessage load the inbox if
 * needed, then append new unread messages and save. saveReadMsgState marks everything read and
 * hides the badge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InboxGrid : MonoBehaviour
{

    private const string sendAddress = "http://www.konamobile.com//rushhour/getMsg.php?";
    public UISprite newMSG;
    public GameObject Container;
    public UIGrid grid;
    public UIScrollView scrollview;
    public UIScrollBar bar;
    /// <summary>
    /// Null until loadInbox runs; adding messages or marking them read saves it back through
    /// SaveDataManager.
    /// </summary>
    private InboxContents inboxContent;




    public void loadInbox()
    {
        inboxContent = SaveDataManager.getInboxConents();
        // With no saved inbox, a one-message welcome inbox is built and the badge is shown; it is
        // not saved here, only when a later change saves it.
        if (inboxContent == null)
        {
            List<string> sender = new List<string>();
            sender.Add("SYSTEM");
            List<string> content = new List<string>();
            content.Add("THANK YOU FOR DOWNLOADING RUSH HOUR ASSAULT, PLEASE ENJOY THE GAME.");
            List<string> date = new List<string>();
            date.Add(System.DateTime.Today.Date + "");
            List<bool> read = new List<bool>();
            read.Add(false);
            inboxContent = new InboxContents(sender, content, date, read);
            newMSG.gameObject.SetActive(true);
        }
        else
        {
            // The badge turns on if any message is unread; this method never hides it.
            foreach (bool isRead in inboxContent.isread)
            {
                if (!isRead)
                {
                    newMSG.gameObject.SetActive(true);
                    break;
                }
            }

        }
    }

    public void loadGrid()
    {
        if (inboxContent == null)
        {
            return;
        }

        removeGridChildren();
        List<Message> readList = new List<Message>();
        List<Message> unreadList = new List<Message>();

        // Walking from the last index down lists newest first, with unread ahead of read: stored
        // [A read, B unread, C unread] shows C, B, A.
        for (int i = inboxContent.sender.Count - 1; i >= 0; i--)
        {
            if (inboxContent.isread[i])
            {
                readList.Add(new Message(inboxContent.sender[i], inboxContent.content[i], inboxContent.date[i]));
            }
            else
            {
                unreadList.Add(new Message(inboxContent.sender[i], inboxContent.content[i], inboxContent.date[i]));
            }
        }
        foreach(Message msg in unreadList)
        {
            addMSGToGrid(msg.sender, msg.content, msg.date, false);
        }
        foreach (Message msg in readList)
        {
            addMSGToGrid(msg.sender, msg.content, msg.date, true);
        }
        scrollview.UpdatePosition();
        bar.value = 0f;
    }

    private void addMSGToGrid(string name, string content, string date, bool isread)
    {
        GameObject node = Instantiate(Container);
        grid.AddChild(node.transform);
        node.GetComponent<InboxNode>().setInboxNode(name, content, date, isread);
        node.transform.localScale = Vector3.one;
    }

    public IEnumerator checkForMessage(string username)
    {
        if (inboxContent == null)
        {
            loadInbox();
        }

        // The hash covers the escaped name plus the key from Queries.getSecretKey, so it matches
        // the form sent in the query rather than the raw name.
        string escapsedUsername = WWW.EscapeURL(username);
        string hash = MD5.Md5Sum(escapsedUsername + Queries.getSecretKey());
        string post_url = sendAddress + "username=" + escapsedUsername + "&hash=" + hash;
        WWW hs_post = new WWW(post_url);

        yield return hs_post;
        // Records are separated by one delimiter and fields by another, and empty pieces are
        // dropped. A record with fields f0, f1, f2, f3 becomes sender f3, content f1, date f2; f0
        // is unused and records with fewer than four fields are skipped.
        string[] rawMsgs = hs_post.text.Split(new string[] { "tAgM" },StringSplitOptions.RemoveEmptyEntries);

        List<Message> listMsg = new List<Message>();
        foreach (string raw in rawMsgs)
        {
            string[] dividedRaw = raw.Split(new string[] { "TaGp" }, StringSplitOptions.RemoveEmptyEntries);
            if (dividedRaw.Length >= 4)
            {     
                listMsg.Add(new Message(dividedRaw[3], dividedRaw[1], dividedRaw[2]));
            }          
        }
        if (listMsg.Count > 0)
        {
            newMSG.gameObject.SetActive(true);
            // One message reads MESSAGE; two or more read MESSAGES.
            TutorialManager.instance.onErrorMessage("YOU HAVE RECEIVED " + listMsg.Count + " NEW MESSAGE"
                                                        + (listMsg.Count > 1 ? "S" : string.Empty));
            if (inboxContent != null)
            {
                foreach (Message m in listMsg)
                {
                    inboxContent.addNewMsg(m);
                }               
                SaveDataManager.saveInbox(inboxContent);
            }
        }
    }

    public void addNewMessage(string from, string content)
    {
        newMSG.gameObject.SetActive(true);
        TutorialManager.instance.onErrorMessage("YOU HAVE RECEIVED A NEW MESSAGE.");
        if (inboxContent != null)
        {
            inboxContent.addNewMsg(new Message(from, content, DateTime.Today.Date + ""));
            SaveDataManager.saveInbox(inboxContent);
        }
        else
        {
            // loadInbox always leaves inboxContent set, building the welcome inbox if nothing is
            // saved, so the append below has a target.
            loadInbox();
            inboxContent.addNewMsg(new Message(from, content, DateTime.Today.Date + ""));
            SaveDataManager.saveInbox(inboxContent);
        }
    }

    private void removeGridChildren()
    {
        if (grid != null)
        {
            // Destroys every current child so a rebuild does not show entries twice.
            BetterList<Transform> children = grid.GetChildList();
            for (int i = 0; i < children.size; i++)
            {
                Destroy(children[i].gameObject);
            }
        }
    }

    public void saveReadMsgState()
    {
        if (inboxContent != null)
        {
            // Marks every stored message read, then saves; the badge is hidden even when no inbox
            // is loaded.
            for (int i = 0; i < inboxContent.isread.Count; i++)
            {
                inboxContent.isread[i] = true;
            }
            SaveDataManager.saveInbox(inboxContent);
        }
        newMSG.gameObject.SetActive(false);
    }


    /// <summary>
    /// Four lists indexed together: position i in each holds one message's sender, content, date
    /// and read flag, so all four must stay the same length.
    /// </summary>
    public class InboxContents
    {
        public List<string> sender;
        public List<string> content;
        public List<string> date;
        public List<bool> isread;

        public InboxContents(List<string> _sender,List<string> _content, List<string> _date, List<bool> _isread)
        {
            sender = _sender;
            content = _content;
            date = _date;
            isread = _isread;
        }

        /// <summary>
        /// Appends to all four lists at once, always as unread, keeping them aligned.
        /// </summary>
        public void addNewMsg(Message msg)
        {
            sender.Add(msg.sender);
            content.Add(msg.content);
            date.Add(msg.date);
            isread.Add(false);
        }
    }


    public class Message
    {
        public string content;
        public string sender;
        public string date;
        /// <summary>
        /// Arguments come in sender, content, date order, unlike the field order above.
        /// </summary>
        public Message(string _sender, string _content, string _date)
        {
            sender = _sender;
            content = _content;
            date = _date;
        }
    }
}
