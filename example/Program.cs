/*
 * Runs a filtered single-table page and a joined, name-sorted page, then prints each returned page
 * with the total record count that the call leaves on its parameter object.
 */
using System;
using System.Data;
using Selnotec.SqlProc;
using Selnotec.SqlProc.Parameter;

namespace Selnotec.SqlProc.Example
{
    class Program
    {
        static void Main()
        {
            Pagination_Currency p = new Pagination_Currency { TableName = "Person", Fields = "Id, Name", PKName = "Id", sqlWhere = "DeptId = 2", sqlSort = "", IndexPage = 2, PageSize = 2 };
            // RecordCount is read only after the query has run, because C# evaluates arguments
            // from left to right.
            Print(Exec.Pagination_Currencys(p), p.RecordCount);

            Pagination_Currency_Ext e = new Pagination_Currency_Ext { TableName = "Person", Fields = "Person.Id, Name", PKName = "Person.Id", sqlWhere = "", sqlSort = "Name DESC", IndexPage = 1, PageSize = 3, JoinTableName = "Dept ON Dept.Id = Person.DeptId", JoinFields = "Title" };
            Print(Exec.Pagination_Currency_Exts(e), e.RecordCount);
        }

        static void Print(DataTable dt, int recordCount)
        {
            foreach (DataRow row in dt.Rows)
                Console.WriteLine(string.Join(", ", row.ItemArray));
            Console.WriteLine("RecordCount: " + recordCount);
        }
    }
}
