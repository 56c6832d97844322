using UnityEngine;

/// <summary>
/// Combo HUD: each traffic car wrecked within comboWindow seconds of the last one adds to the
/// streak; a forced slowdown or a pause in wrecking breaks it. The streak gives the levels D, C, B
/// and A (1 to 4) that the combo missions ask for.
/// </summary>
public class ComboDisplay : MonoBehaviour {
	public static ComboDisplay instance;

	private const float comboWindow = 3f;
	private static readonly int[] levelThreshold = { 5, 10, 20, 30 };
	private static readonly string[] levelName = { "", "D", "C", "B", "A" };

	public UILabel labelCombo;
	public UILabel labelLevel;
	public UISprite timeBar;

	private int combo;
	private float timeLeft;

	void Awake() {
		instance = this;
	}

	void FixedUpdate() {
		if (combo == 0) {
			return;
		}
		timeLeft -= Time.deltaTime;
		timeBar.fillAmount = timeLeft / comboWindow;
		if (timeLeft <= 0) {
			comboBreak();
		}
	}

	public void hit() {
		combo++;
		timeLeft = comboWindow;
		int lv = getComboLv();
		// The best level of the race feeds the daily missions (StageMaster.updateMissionVar).
		if (StageMaster.current.comboAchieved < lv) {
			StageMaster.current.comboAchieved = lv;
		}
		updateDisplay();
	}

	public void comboBreak() {
		combo = 0;
		timeLeft = 0;
		updateDisplay();
	}

	public int getComboLv() {
		int lv = 0;
		while (lv < levelThreshold.Length && combo >= levelThreshold[lv]) {
			lv++;
		}
		return lv;
	}

	void updateDisplay() {
		labelCombo.text = combo > 0 ? combo + " COMBO" : string.Empty;
		labelLevel.text = levelName[getComboLv()];
		timeBar.fillAmount = timeLeft / comboWindow;
	}
}
