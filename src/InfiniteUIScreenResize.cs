/*
 * At start, lays out the tech buttons and meter widget for the running platform. It uses the
 * mobile positions and scales on iPhone or Android players and the web set everywhere else. The
 * meter gets its y position from the chosen anchor value, and each button takes the shared scale
 * and its own position.
 */
using UnityEngine;

public class InfiniteUIScreenResize : MonoBehaviour
{

    public Vector3[] btnPos_mobile;
    public Vector3 btnScale_mobile;
    public Vector3[] btnPos_web;
    public Vector3 btnScale_web;
    public Transform[] techBtns;

    public Vector3 meterWidgetScale_mobile;
    public float meterAnchorTop_mobile;

    public Vector3 meterWidgetScale_web;
    public float meterAnchorTop_web;

    public Transform meterWidget;

    void Start()
    {
        Vector3 btnScale = Vector3.one;
        Vector3[] btnPos = null;
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            btnScale = btnScale_mobile;
            btnPos = btnPos_mobile;
            meterWidget.localPosition = new Vector3(0, meterAnchorTop_mobile, 0);
            meterWidget.localScale = meterWidgetScale_mobile;
        }
        else
        {
            btnScale = btnScale_web;
            btnPos = btnPos_web;
            meterWidget.localPosition = new Vector3(0, meterAnchorTop_web, 0);
            meterWidget.localScale = meterWidgetScale_web;
        }

        for (int i = 0; i < techBtns.Length; i++)
        {
            techBtns[i].localScale = btnScale;
            // Button i uses position i, so the chosen position array needs at least as many
            // entries as techBtns.
            techBtns[i].localPosition = btnPos[i];

        }

    }
}
