/*
 * Checks how Utils and CALDATO.Utils format numbers: short units for large values, comma grouping,
 * negative values, and what the long form returns for a negative input.
 */
using Xunit;

public class UtilsTests
{
    [Fact]
    public void NumbersGetUnitsAndCommas()
    {
        Assert.Equal("1.5K", Utils.getNumberUnit(1500));
        Assert.Equal("1.23M", Utils.getNumberUnit(1234567));
        Assert.Equal("999", Utils.getNumberUnit(999));
        // getLongNumberUnit divides by 1000 and groups the result with commas, so 2,500,000,000
        // becomes "2,500,000K".
        Assert.Equal("2,500,000K", Utils.getLongNumberUnit(2500000000));
        Assert.Equal("1,234,567", Utils.getCommaNum(1234567));
        Assert.Equal("2M", CALDATO.Utils.getNumberUnit(2000000));
        Assert.Equal("1,500,000K", CALDATO.Utils.getLongNumberUnit(1500000000));
        Assert.Equal("-1,234,567", CALDATO.Utils.getCommaNum(-1234567));
        Assert.Equal("-123,456", Utils.getCommaNum(-123456));
        Assert.Equal("-123,456", CALDATO.Utils.getCommaNum(-123456));
        // A negative input gives an empty string here.
        Assert.Equal("", CALDATO.Utils.getLongNumberUnit(-5));
    }
}
