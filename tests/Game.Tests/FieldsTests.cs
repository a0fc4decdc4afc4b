using Xunit;

/// <summary>Values of the work fields that the first commit's code depends on.</summary>
public class FieldsTests
{
	// search_deg4096 divides by a step made from search_fixpi and wraps negative angles by two
	// search_fixpi, so search_fixpi must be pi in _atan2's scale: the axes then land on quarter turns
	// (the step is truncated, so up to 1 over) and a direction just below the x axis wraps to ~4095.
	[Fact]
	public void SearchDegreesAreQuarterTurnsOnTheAxes()
	{
		using (GameHarness h = new GameHarness())
		{
			Assert.InRange((int)h.Call("search_deg4096", 0, 0, 100, 0), 0, 1);
			Assert.InRange((int)h.Call("search_deg4096", 0, 0, 0, 100), 1024, 1025);
			Assert.InRange((int)h.Call("search_deg4096", 0, 0, -100, 0), 2048, 2049);
			Assert.InRange((int)h.Call("search_deg4096", 0, 0, 0, -100), 3072, 3073);
			Assert.InRange((int)h.Call("search_deg4096", 0, 0, 100, -1), 4080, 4095);
		}
	}
}
