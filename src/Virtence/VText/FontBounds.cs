/*
 * Holds the minimum and maximum X and Y extents of a font.
 */
namespace Virtence.VText
{
	public struct FontBounds
	{
		public float minX;
		public float maxX;
		public float minY;
		public float maxY;
	}
}
