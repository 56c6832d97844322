/*
 * One grid row shows up to two friends, each as a subnode that ties a name and id to a label and a
 * check sprite. The toggle methods flip one subnode and setAllCheckOrUnchecked sets both, and each
 * of them keeps the sprite's visibility equal to isChecked.
 */
using UnityEngine;

public class AppReqNode : MonoBehaviour {

    public subnode sub0;
    public subnode sub1;

    public UISprite check0;
    public UISprite check1;

    public UILabel labelName0;
    public UILabel labelName1;

    //objects in the parent that required to be scrollable
    public UIDragScrollView[] dragScrollview;


    /// <summary>
    /// Both halves start checked. An empty second name hides the parent of check1 instead of
    /// building sub1. Only the first drag component receives the scroll view, so dragging that part
    /// of the row scrolls the list.
    /// </summary>
    public void setNode(string _name, string _id, string _name1, string _id1, UIScrollView scrollview) {
        sub0 = new subnode(_name, _id, true, labelName0, check0);

        if (!_name1.Equals(string.Empty))
        {
            sub1 = new subnode(_name1, _id1, true, labelName1, check1);
        }
        else {
            check1.transform.parent.gameObject.SetActive(false);
        }

        dragScrollview[0].scrollView = scrollview;
    }


    /// <summary>
    /// Constructing a subnode also writes the name into its label and shows or hides its check
    /// sprite.
    /// </summary>
    public class subnode {
        public string name;
        public string id;
        public bool isChecked = true;
        public UILabel labelName;
        public UISprite checkMark;

        public subnode(string _name, string _id, bool _ischecked, UILabel _labelName, UISprite _spriteCheck) {
            name = _name;
            id = _id;
            isChecked = _ischecked;
            labelName = _labelName;
            checkMark = _spriteCheck;

            labelName.text = _name;
            checkMark.gameObject.SetActive(_ischecked);
        }
    }

    /// <summary>
    /// sub0 stays null until setNode has run, and until then a click does nothing.
    /// </summary>
    public void toggleCheck0()
    {
        if (sub0 != null)
        {
            sub0.isChecked = !sub0.isChecked;
            sub0.checkMark.gameObject.SetActive(sub0.isChecked);
        }
    }

    public void toggleCheck1()
    {
        if (sub1 != null)
        {
            sub1.isChecked = !sub1.isChecked;
            sub1.checkMark.gameObject.SetActive(sub1.isChecked);
        }
    }

    public void setAllCheckOrUnchecked(bool isCheck)
    {
        if (sub0 != null)
        {
            sub0.isChecked = isCheck;
            sub0.checkMark.gameObject.SetActive(sub0.isChecked);
        }

        if (sub1 != null)
        {
            sub1.isChecked = isCheck;
            sub1.checkMark.gameObject.SetActive(sub1.isChecked);
        }
    }
}
