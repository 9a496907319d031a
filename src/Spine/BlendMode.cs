namespace Spine {
	/// <summary>Blending used when drawing a slot.</summary>
	public enum BlendMode {
		/// <summary>
		/// normal is 0, the default for unset values; screen is 3.
		/// </summary>
		normal, additive, multiply, screen
	}
}
