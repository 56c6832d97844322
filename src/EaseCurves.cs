/// <summary>
/// Easing functions; value runs from 0 to 1.
/// </summary>
public static class EaseCurves {

	public static float easeInOutQuad(float start, float end, float value) {
		value /= .5f;
		end -= start;
		if (value < 1) {
			return end * .5f * value * value + start;
		}
		value--;
		return -end * .5f * (value * (value - 2) - 1) + start;
	}
}
