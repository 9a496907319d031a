/*
 * Checks TapOrcNumber arithmetic, comparison, parsing, display and powers, and
 * Utility.Float2TimeStr, with no game running. Values are built from a whole number, from a
 * mantissa and a power of ten, or from a digit string. The asserts read them back through the
 * display string, the save string or operators against plain numbers.
 */
using TapOrcUtility;
using Xunit;

/// <summary>The game's big numbers and time strings, which every price, damage and timer is shown with.</summary>
public class NumberTests
{
	[Fact]
	public void ArithmeticKeepsTheValueAcrossExponents()
	{
		TapOrcNumber a = new TapOrcNumber(2500);
		TapOrcNumber b = new TapOrcNumber(1.5, 6);
		// 2500 + 1.5M = 1,502,500, which shows as 1.50M; the ranges below check that the 2500 is
		// kept in the value beyond display precision.
		Assert.Equal("1.50M", (a + b).ToString());
		Assert.True(a + b > new TapOrcNumber(1502400) && a + b < new TapOrcNumber(1502600));
		Assert.True(b - a > new TapOrcNumber(1497400) && b - a < new TapOrcNumber(1497600));
		// 2500 x 1.5M = 3.75 billion; 1.5M / 2500 = 600, shown whole because it is under 1000.
		Assert.Equal("3.75B", (a * b).ToString());
		Assert.Equal("600", (b / a).ToString());
		// Far apart exponents: the smaller value no longer changes the sum.
		Assert.True(new TapOrcNumber(1, 40) + 5 == new TapOrcNumber(1, 40));
		// Below 1 is kept as 0.
		Assert.True(new TapOrcNumber(1) / 3 == 0);
	}

	[Fact]
	public void ComparisonsFollowTheSignOfTheDifference()
	{
		TapOrcNumber small = new TapOrcNumber(999);
		TapOrcNumber big = new TapOrcNumber(1, 3);
		Assert.True(small < big && small <= big && big > small && big >= small && small != big);
		Assert.False(small > big || small >= big || small == big);
		// A number compares with a plain int too, and "1000" parses to the same value as 1 x 10^3.
		Assert.True(big == new TapOrcNumber("1000") && big <= 1000 && big >= 1000);
	}

	[Fact]
	public void ParsingTakesPlainDigitsOnlyAndSavesBackTheSame()
	{
		Assert.Equal("123456789012345", new TapOrcNumber("123456789012345").ToSaveString());
		// Whole numbers come back whole; a fraction is cut off.
		Assert.Equal("12", new TapOrcNumber("12").ToSaveString());
		// 25 / 2 = 12.5, saved as 12.
		Assert.Equal("12", (new TapOrcNumber(25) / 2).ToSaveString());
		Assert.True(new TapOrcNumber("-5") == 0);
		Assert.True(new TapOrcNumber("1e5") == 0);
		Assert.True(new TapOrcNumber("") == 0);
	}

	[Fact]
	public void DisplayUsesWholeNumbersThenSuffixesThenExponents()
	{
		Assert.Equal("0", new TapOrcNumber().ToString());
		Assert.Equal("999", new TapOrcNumber(999).ToString());
		Assert.Equal("15.00K", new TapOrcNumber(1.5, 4).ToString());
		Assert.Equal("2.50M", new TapOrcNumber(2500000).ToString());
		// 1 x 10^17 is shown as 100 of a two-letter suffix; at 10^93 the display switches to E
		// notation.
		Assert.Equal("100.00aa", new TapOrcNumber(1, 17).ToString());
		Assert.Equal("1.00E93", new TapOrcNumber(1, 93).ToString());
	}

	[Fact]
	public void PowersGrowByRepeatedSquaringAndFractionalExponents()
	{
		Assert.Equal("1024", TapOrcNumber.TapOrcPow(new TapOrcNumber(2), 10).ToSaveString());
		Assert.True(TapOrcNumber.TapOrcPow(new TapOrcNumber(7), 0) == 1);
		// A negative power gives 0, matching the rule that values below 1 are kept as 0.
		Assert.True(TapOrcNumber.TapOrcPow(new TapOrcNumber(7), -1) == 0);
		Assert.Equal("1.00E100", TapOrcNumber.TapOrcPow(new TapOrcNumber(10), 100).ToString());
		// 10^(7/2) = 10^3 * 10^0.5
		Assert.Equal("3.16K", TapOrcNumber.TapOrcPow(10, 7, 2).ToString());
	}

	[Fact]
	public void TimeStringsPadAndClampAtZero()
	{
		Assert.Equal("01:05", Utility.Float2TimeStr(65.9f));
		Assert.Equal("00:00", Utility.Float2TimeStr(-3f));
		Assert.Equal("02:01:01", Utility.Float2TimeStr(7261f, true));
		// Hours are not capped at two digits (360000 s is 100 h), and without the hours flag 7200
		// s shows as 120 minutes.
		Assert.Equal("100:00:00", Utility.Float2TimeStr(360000f, true));
		Assert.Equal("120:00", Utility.Float2TimeStr(7200f));
	}
}
