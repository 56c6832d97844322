/*
 * On Start, sizes the garage UI by platform. iOS and Android get a full-size tech button at the
 * origin, a full-size ability box and an upgrade button at 0.7 scale. Every other platform gets
 * smaller scales, and the tech button is moved to (100, 40).
 */
using UnityEngine;

public class UILayout : MonoBehaviour
{
	public Transform garageTechBtn;

	public Transform garageAbilityBox;

	public Transform garageUpgradeBtn;

	public Transform garageStatsDisplay;

	private void Start()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			garageTechBtn.localScale = Vector3.one;
			garageTechBtn.localPosition = Vector3.zero;
			garageAbilityBox.localScale = Vector3.one;
			garageUpgradeBtn.localScale = Vector3.one * 0.7f;
		}
		else
		{
			garageTechBtn.localScale = Vector3.one * 0.75f;
			garageTechBtn.localPosition = new Vector3(100f, 40f, 0f);
			garageAbilityBox.localScale = Vector3.one * 0.8f;
			garageUpgradeBtn.localScale = Vector3.one * 0.6f;
		}
	}
}
