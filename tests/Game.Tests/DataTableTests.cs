/*
 * Checks the tab-separated table reader: comment and blank lines drop out, rows keep file order,
 * and a float column parses alike under a decimal-comma culture.
 */
using System.Globalization;
using Xunit;

public class DataTableTests
{
    [Fact]
    public void PositionalRowsSkipCommentsAndPullInOrder()
    {
        // The comment line, the blank line and a \r\n ending still leave two rows, and row 1's
        // count of 3 is followed by its three road ids.
        var table = new DataTable("//Id\tRoadCount\tRoadId\n\n1\t3\t11\t12\t13\r\n2\t1\t21\n");

        Assert.Equal(2, table.Count);
        var map = new StaticBattleRoadMap(table[0]);
        Assert.Equal(1, map.Id);
        Assert.Equal(new[] { 11, 12, 13 }, map.RoadId);
        Assert.Equal(new[] { 21 }, new StaticBattleRoadMap(table[1]).RoadId);
    }

    [Fact]
    public void DecimalsReadTheSameInACommaDecimalCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var skill = new StaticSkillData(new DataTable("10101\t普通攻击\t向前发射子弹\t0\t500\t10000\t0.5\t0\t0\t0\t0\t0\t0\t0\t0\t0\n")[0]);
            Assert.Equal(0.5f, skill.n_skillReleaseOpportunity);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
