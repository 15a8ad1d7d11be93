/*
 * Six values, pairing each of x, y and z with a reversed one.
 */
namespace MelroNex
{
	public enum AxisEnum
	{
		x,
		xReverse,
		y,
		yReverse,
		z,
		zReverse
	}
}
