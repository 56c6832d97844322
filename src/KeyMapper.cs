using UnityEngine;

/// <summary>
/// Keyboard bindings of the race, in InputV3's order: left, right, charge, nitro, repair, tech 1, 2, 3.
/// </summary>
public static class KeyMapper {

	public static KeyCode[] MappedKeys;

	/// <summary>
	/// A/D steer, as the tutorial slides teach; K charge, Space nitro, L repair, U, I and O the three
	/// tech slots.
	/// </summary>
	public static void setupDefaultKeys() {
		MappedKeys = new KeyCode[] {
			KeyCode.A, KeyCode.D, KeyCode.K, KeyCode.Space, KeyCode.L, KeyCode.U, KeyCode.I, KeyCode.O
		};
	}
}
