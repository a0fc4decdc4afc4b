namespace Pnt {
	// A map position; a value type, so a caller may change what next_map_posi_get/ctrl returned.
	public struct Point2D {
		public int x;
		public int y;

		public Point2D(int x, int y) {
			this.x = x;
			this.y = y;
		}
	}
}
