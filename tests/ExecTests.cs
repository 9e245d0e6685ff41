/*
 * Each test builds a parameter object, runs a paging call against seeded data and checks the
 * returned rows and the RecordCount written back; the last test checks that a missing table comes
 * back as a SqlException.
 */
using System.Data;
using System.Data.SqlClient;
using Selnotec.SqlProc;
using Selnotec.SqlProc.Parameter;
using Xunit;

namespace Selnotec.SqlProc.Tests
{
    /// <summary>
    /// 分页存储过程测试(经 stubs/sqlserver.py 与 stubs/seed.sql)
    /// </summary>
    public class ExecTests
    {
        [Fact]
        public void Pagination_Currencys_ReturnsPageAndRecordCount()
        {
            Pagination_Currency p = new Pagination_Currency { TableName = "Person", Fields = "Id, Name", PKName = "Id", sqlWhere = "DeptId = 2", sqlSort = "", IndexPage = 2, PageSize = 2 };

            DataTable dt = Exec.Pagination_Currencys(p);

            // Three matching rows at two per page leave page 2 holding a single row, the third
            // match.
            Assert.Single(dt.Rows);
            // The Id column comes back as a long, so the expected value must be 5L for Equal to
            // match.
            Assert.Equal(5L, dt.Rows[0]["Id"]);
            Assert.Equal("Ed", dt.Rows[0]["Name"]);
            Assert.Equal(3, p.RecordCount);
        }

        [Fact]
        public void Pagination_Currency_Exts_ReturnsJoinedFields()
        {
            Pagination_Currency_Ext p = new Pagination_Currency_Ext { TableName = "Person", Fields = "Person.Id, Name", PKName = "Person.Id", sqlWhere = "Title = 'Tech'", sqlSort = "Name DESC", IndexPage = 2, PageSize = 2, JoinTableName = "Dept ON Dept.Id = Person.DeptId", JoinFields = "Title" };

            DataTable dt = Exec.Pagination_Currency_Exts(p);

            // The Tech filter acts on the joined Dept column, and three matches sorted by Name
            // descending leave only the third on page 2.
            Assert.Single(dt.Rows);
            Assert.Equal("Bob", dt.Rows[0]["Name"]);
            Assert.Equal("Tech", dt.Rows[0]["Title"]);
            Assert.Equal(3, p.RecordCount);
        }

        [Fact]
        public void Pagination_Currencys_UnknownTable_Throws()
        {
            Pagination_Currency p = new Pagination_Currency { TableName = "Nobody", Fields = "Id", PKName = "Id", sqlWhere = "", sqlSort = "", IndexPage = 1, PageSize = 2 };

            SqlException e = Assert.Throws<SqlException>(() => Exec.Pagination_Currencys(p));
            Assert.Contains("Nobody", e.Message);
        }
    }
}
