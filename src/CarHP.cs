using UnityEngine;

/// <summary>
/// The player's hit points (kept in PlayerCar.state) and their HUD bar. At 0 HP the wreck flow
/// starts: in Survival the revive offer (RevivePanel), as on a time-out, otherwise
/// StageMaster.onWrecked. AI cars use AI_CarHP.
/// </summary>
public class CarHP : MonoBehaviour {
	public static CarHP instance;

	public UISprite fillBar;
	public RevivePanel revivePan;

	private AI_CarState state;
	private bool isWreckStarted;

	void Awake() {
		instance = this;
	}

	public void init(AI_CarState s, float maxHP) {
		state = s;
		state.maxHP = maxHP;
		resetHP();
	}

	public void resetHP() {
		state.currentHP = state.maxHP;
		onHpChanged();
	}

	public void restoreHp(float amount) {
		// Heals clamp at maxHP.
		state.currentHP = (state.currentHP + amount > state.maxHP) ? state.maxHP : state.currentHP + amount;
		onHpChanged();
	}

	/// <summary>
	/// source names the attacker (empty for the road's hazards); the last one before 0 HP is the
	/// killer that the online modes report.
	/// </summary>
	public void decreaseHP(float amount, string source = "") {
		// Hits taken while airborne count half, as for the AI cars.
		if (!state.isGrounded) {
			amount *= 0.5f;
		}
		state.currentHP -= amount;
		RaceInfo.hasnoDamageBonus = false;
		if (state.currentHP <= 0f) {
			state.currentHP = 0f;
			if (!isWreckStarted) {
				isWreckStarted = true;
				if (!string.IsNullOrEmpty(source)) {
					state.player.damageRecord.Killer = source;
				}
				startWreck();
			}
		}
		onHpChanged();
	}

	void startWreck() {
		if (RaceInfo.flg_raceFinished) {
			return;
		}
		// Like CountdownTimer's time-out: at most two revives, and only in Survival.
		if (CourseMission.list[CourseMission.currentMission].currentGameRule == CourseMission.GameRule.Survival
			&& revivePan.getReviveCount() <= 1) {
			StartCoroutine(revivePan.onEnter(RevivePanel.modeWreck));
		} else {
			StageMaster.current.onWrecked();
		}
	}

	void onHpChanged() {
		// A revive or repair brings the car back, so the next 0 HP wrecks it again.
		if (state.currentHP > 0f) {
			isWreckStarted = false;
		}
		fillBar.fillAmount = state.currentHP / state.maxHP;
	}
}
