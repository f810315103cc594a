/*
 * Checks the SQL script that csdll.tb returns for a shop, year and month range. The script creates
 * temp table #YYYY with one numeric column per month, builds each month's sales and returns
 * tables, and inserts each month's figure. It ends by summing every month column per shop.
 */
using System;
using myfristdll;
using Xunit;

public class csdllTests
{
    [Fact]
    public void tb_builds_script_for_shop_and_months()
    {
        string sql = new csdll().tb("S'01", 2023, 9, 11);

        Assert.Contains("CREATE TABLE #2023 (shopid varchar(15),c01 numeric(18,4)", sql);
        foreach (string mm in new[] { "09", "10", "11" })
        {
            // The single quote in the shop id is doubled, so "S'01" appears inside the literal as
            // 'S''01'.
            Assert.Contains("into #rs2023" + mm + " from basenumber  where orderdate like '2023-" + mm + "%' and shopid='S''01'", sql);
            Assert.Contains("into #je2023" + mm + " from  mat_lldt", sql);
            Assert.Contains("into #jet2023" + mm + " from  mat_tldt", sql);
            Assert.Contains("insert into #2023(shopid,c" + mm + ")", sql);
            // A month with no returns still inserts its figure, counting returns as 0.
            Assert.Contains("baseshop c left join #jet2023" + mm + " d on c.shopid=d.shopid  where a.shopid=b.shopid and a.shopid=c.shopid ", sql);
        }
        // The multiplier is the month's day count: 30 for September and 31 for October.
        Assert.Contains("(总金额-isnull(退总金额,0))/合计人数*30 from #je202309", sql);
        Assert.Contains("(总金额-isnull(退总金额,0))/合计人数*31 from #je202310", sql);
        Assert.Contains("(总金额-isnull(退总金额,0))/合计人数*30 from #je202311", sql);
        Assert.EndsWith(" select shopid as 公司,sum(c09) as '2023年09月',sum(c10) as '2023年10月',sum(c11) as '2023年11月' from #2023 group by shopid ", sql);
    }

    [Fact]
    public void tb_edge_rules()
    {
        // A null shop id is written as an empty string literal.
        Assert.Contains("shopid='' group by shopid", new csdll().tb(null, 2023, 5, 5));
        // A start month after the end month throws ArgumentOutOfRangeException.
        Assert.Throws<ArgumentOutOfRangeException>(() => new csdll().tb("S01", 2023, 11, 9));
    }
}
