using UnityEngine;

/// <summary>
/// HUD button of the charge attack (a short ramming boost): PlayerCar.onChargeWeapon, then a
/// cooldown of 5 seconds shown on iconFill.
/// </summary>
public class ChargeWeapon : MonoBehaviour {
	private const float cooldownTime = 5f;

	public UISprite iconFill;

	private float cooldown;

	void FixedUpdate() {
		if (cooldown > 0) {
			cooldown -= Time.deltaTime;
			iconFill.fillAmount = (cooldownTime - cooldown) / cooldownTime;
		}
	}

	public void deployWeapon() {
		// onChargeWeapon does nothing while airborne, so no cooldown is spent then.
		if (PlayerCar.instance == null || !PlayerCar.instance.isReadyToPlay || PlayerCar.instance.isWrecked
			|| cooldown > 0 || !PlayerCar.state.isGrounded) {
			return;
		}
		PlayerCar.instance.onChargeWeapon();
		cooldown = cooldownTime;
		iconFill.fillAmount = 0;
	}
}
