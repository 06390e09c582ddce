/*
 * Three water quality levels ordered by value; Low, being zero, is the enum default.
 */
namespace UnityStandardAssets.Water
{
	public enum WaterQuality
	{
		High = 2,
		Medium = 1,
		Low = 0
	}
}
