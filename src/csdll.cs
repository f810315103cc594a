/*
 * Builds, without running it, one T-SQL batch that reports a shop's net issued material amount per
 * head, times the days in the month, for each month from starmm to endmm of year yy. It creates a
 * year temp table, then for each month appends statements that fill month-named temp tables and
 * insert one row into the year table. A final select merges those rows per shop. All statements
 * must run as one batch on one connection, because later ones read the temp tables made earlier.
 */
using System;
namespace myfristdll
{
    public class csdll
    {
        #region 测试接口方法
        public string tb(string shopid, int yy, int starmm, int endmm)
        {
            //开始月加0
            //动态生成new表////申明
            string createSql;
            string headcountSql;
            string issuedSql;
            string returnedSql;
            string insertSql="";
            string monthsSql="";
            string columns="";
            int days;
            string monthText;
            string yearMonth;
            int month;
            string yearText = yy.ToString();
            string startText = starmm.ToString();
            string endText = endmm.ToString();
            // Doubles any single quote in shopid and wraps the result in quotes to form a SQL
            // string literal; a null shopid is treated as empty.
            string sid = "'" + (shopid ?? "").Replace("'", "''") + "'";

            if (0 < starmm & starmm < 10)
            {
                startText = "0" + startText;
            }
            if (0 < endmm & endmm < 10)
            {
                endText = "0" + endText;
            }
            createSql = "if (object_id('tempdb..#" + yy + "') is not null)begin drop table #" + yy + " end CREATE TABLE #" + yy + " (shopid varchar(15),c01 numeric(18,4),c02 numeric(18,4),c03 numeric(18,4),c04 numeric(18,4),c05 numeric(18,4),c06 numeric(18,4),c07 numeric(18,4),c08 numeric(18,4),c09 numeric(18,4),c10 numeric(18,4),c11 numeric(18,4),c12 numeric(18,4)) ";
            
                month = starmm;
                while (month <= endmm)
                {
                    // DaysInMonth throws if month is outside 1 to 12, so the range must stay
                    // within one year; for example, 2024 and month 2 give 29.
                    days = System.DateTime.DaysInMonth(yy, month);
                    monthText = month.ToString();
                    if (0 < month & month < 10)
                    {
                        monthText = "0" + monthText;
                    }
                    // For example, 2024 and month 2 give 202402 as the temp table suffix and
                    // '2024-02%' as the date pattern.
                    yearMonth = yearText + monthText;
                    // Each month's temp table is dropped first if it exists, so the batch can run
                    // again in the same session.
                    headcountSql = "if (object_id('tempdb..#rs" + yearMonth + "') is not null)begin drop table #rs" + yearMonth + " end begin select shopid,sum(ygrs)as 合计人数 into #rs" + yearMonth + " from basenumber  where orderdate like '" + yearText + "-" + monthText + "%' and shopid=" + sid + " group by shopid end";
                    // Issued totals here, and returned totals on the next line, count only store
                    // '03' with flag 1 and materials of type 1, 2 or 3.
                    issuedSql = "if (object_id('tempdb..#je" + yearMonth + "') is not null)begin drop table #je" + yearMonth + " end begin select shopid,sum(almoney) as 总金额 into #je" + yearMonth + " from  mat_lldt where lsh in(select lsh from mat_llmt where orderdate like '" + yearText + "-" + monthText + "%' and storeno='03' and flag=1 and shopid=" + sid + ") and matno in(select matno from basemats where type in(1,2,3))  group by shopid end";
                    returnedSql = "if (object_id('tempdb..#jet" + yearMonth + "') is not null)begin drop table #jet" + yearMonth + " end begin select shopid,sum(almoney) as 退总金额 into #jet" + yearMonth + " from  mat_tldt where lsh in(select lsh from mat_tlmt where orderdate like '" + yearText + "-" + monthText + "%' and storeno='03' and flag=1 and shopid=" + sid + ") and matno in(select matno from basemats where type in(1,2,3))  group by shopid end";
                    // Inner joins mean a month with no issues or no headcount rows inserts nothing;
                    // a month with no returns counts them as 0. A zero headcount sum fails the division in SQL.
                    insertSql = "insert into #" + yearText + "(shopid,c" + monthText + ") select shopname,(总金额-isnull(退总金额,0))/合计人数*" + days + " from #je" + yearMonth + " a,#rs" + yearMonth + " b,baseshop c left join #jet" + yearMonth + " d on c.shopid=d.shopid  where a.shopid=b.shopid and a.shopid=c.shopid";

                    monthsSql = monthsSql + " " + headcountSql + " " + issuedSql + " " + returnedSql + " " + insertSql + " ";
                    columns = columns + "sum(c"+monthText+") as '"+yearText + "年" + monthText + "月',";
                    month++;
                }
                // Drops the trailing comma after the last month column; if endmm is less than
                // starmm the loop never runs, columns stays empty and Substring(0, -1) throws.
                columns=columns.Substring(0,columns.Length-1);
                // Each month inserted separate rows with only its own column set, so grouping and
                // summing folds them into one row per shop. The shopid column actually holds the
                // shop name from baseshop.
                string selectSql = "select shopid as 公司," + columns + " from #" + yearText + " group by shopid ";



            return createSql+" " + monthsSql+" "+selectSql;
        }
        #endregion

    }
}
