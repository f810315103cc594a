using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
namespace myfristdll
{
    public class csdll
    {
        #region 测试接口方法
        /// <summary>
        /// Returns SQL text only; nothing is executed here.
        /// </summary>
        public string tb(string shopid, int yy, int starmm, int endmm)
        {
            //开始月加0
            //动态生成new表////申明
            string aa;
            string bb;
            string cc;
            string dd;
            string ee="";
            string ff="";
            string gg="";
            int hh;
            string mm;
            string nn;
            int ii;
            string i = yy.ToString();
            string j = starmm.ToString();
            string k = endmm.ToString();
            // Doubling single quotes keeps the shop id a single literal inside the generated SQL.
            string sid = "'" + (shopid ?? "").Replace("'", "''") + "'";

            if (0 < starmm & starmm < 10)
            {
                j = "0" + j;
            }
            if (0 < endmm & endmm < 10)
            {
                k = "0" + k;
            }
            DataSet ds = new DataSet();
            // The temp table is named after the year and holds one column per month, c01 to c12,
            // filled one row per month.
            aa = "if (object_id('tempdb..#" + yy + "') is not null)begin drop table #" + yy + " end CREATE TABLE #" + yy + " (shopid varchar(15),c01 numeric(18,4),c02 numeric(18,4),c03 numeric(18,4),c04 numeric(18,4),c05 numeric(18,4),c06 numeric(18,4),c07 numeric(18,4),c08 numeric(18,4),c09 numeric(18,4),c10 numeric(18,4),c11 numeric(18,4),c12 numeric(18,4)) ";
            
                ii = starmm;
                while (ii <= endmm)
                {
                    // Days of this month multiply the per-head amount, e.g. 6000 net over 20 heads
                    // in a 30-day month gives 6000/20*30 = 9000.
                    hh = System.DateTime.DaysInMonth(yy, ii);
                    mm = ii.ToString();
                    if (0 < ii & ii < 10)
                    {
                        mm = "0" + mm;
                    }
                    nn = i + mm;
                    // Orderdate is matched by text prefix such as "2023-05%", so the two-digit
                    // month padding is required.
                    bb = "if (object_id('tempdb..#rs" + nn + "') is not null)begin drop table #rs" + nn + " end begin select shopid,sum(ygrs)as 合计人数 into #rs" + nn + " from basenumber  where orderdate like '" + i + "-" + mm + "%' and shopid=" + sid + " group by shopid end";
                    cc = "if (object_id('tempdb..#je" + nn + "') is not null)begin drop table #je" + nn + " end begin select shopid,sum(almoney) as 总金额 into #je" + nn + " from  mat_lldt where lsh in(select lsh from mat_llmt where orderdate like '" + i + "-" + mm + "%' and storeno='03' and flag=1 and shopid=" + sid + ") and matno in(select matno from basemats where type in(1,2,3))  group by shopid end";
                    dd = "if (object_id('tempdb..#jet" + nn + "') is not null)begin drop table #jet" + nn + " end begin select shopid,sum(almoney) as 退总金额 into #jet" + nn + " from  mat_tldt where lsh in(select lsh from mat_tlmt where orderdate like '" + i + "-" + mm + "%' and storeno='03' and flag=1 and shopid=" + sid + ") and matno in(select matno from basemats where type in(1,2,3))  group by shopid end";
                    // Inner joins mean a month with no returns, no issues or no headcount rows
                    // inserts nothing; a zero headcount sum fails the division in SQL.
                    ee = "insert into #" + i + "(shopid,c" + mm + ") select shopname,(总金额-退总金额)/合计人数*" + hh + " from #je" + nn + " a,#rs" + nn + " b,baseshop c,#jet" + nn + " d  where a.shopid=b.shopid and a.shopid=c.shopid and a.shopid=d.shopid";

                    ff = ff + " " + bb + " " + cc + " " + dd + " " + ee + " ";
                    gg = gg + "sum(c"+mm+") as '"+i + "年" + mm + "月',";
                    ii++;
                }
                // Drops the trailing comma after the last month column; if endmm is less than
                // starmm the loop never runs, gg stays empty and Substring(0, -1) throws.
                gg=gg.Substring(0,gg.Length-1);
                nn = "select shopid as 公司," + gg + " from #" + i + " group by shopid ";



            return aa+" " + ff+" "+nn+"";
        }
        #endregion

    }
}
