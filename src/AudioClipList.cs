/// <summary>
/// Names for the indices of F3DPool.audioPoolItems.
/// </summary>
public static class AudioClipList {

	public enum ASLRCLIP {
		SHIELD_HIT = 53
	}
}
