/// <summary>
/// Combinable flags in bits 24 to 26, which never overlap any value below 1 &lt;&lt; 24.
/// </summary>
[System.Flags]
public enum tk2dTileFlags {
	None = 0,
	FlipX = 1 << 24,
	FlipY = 1 << 25,
	Rot90 = 1 << 26,
}
