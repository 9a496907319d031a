namespace Spine {
    /// <summary>Controls how texture coordinates outside of the 0-1 range are handled.</summary>
	public enum TextureWrap {
		/// <summary>
		/// Declaration order sets the values: MirroredRepeat 0, ClampToEdge 1, Repeat 2.
		/// </summary>
		MirroredRepeat, ClampToEdge, Repeat
	}
}
