public static class UtilityFunctions {
	// Maps value from oldMin..oldMax onto newMin..newMax.
	public static float scale(float oldMin, float oldMax, float newMin, float newMax, float value) {
		return newMin + (value - oldMin) * (newMax - newMin) / (oldMax - oldMin);
	}
}
