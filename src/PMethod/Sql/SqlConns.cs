/*
 * Wraps one SqlConnection, built from the SqlConn environment variable, and runs a caller-built
 * SqlCommand on it. The call returns every result set together with the values of the command's
 * non-input parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

namespace Selnotec.PMethod.Sql
{
    /// <summary>
    /// 数据库连接(连接字符串取自环境变量 SqlConn)
    /// </summary>
    public class SqlConns
    {
        private SqlConnection conn;

        /// <summary>
        /// 以环境变量 SqlConn 的连接字符串创建连接
        /// </summary>
        public SqlConns()
        {
            conn = new SqlConnection(Environment.GetEnvironmentVariable("SqlConn"));
        }

        #region 执行存储过程
        /// <summary>
        /// 执行存储过程
        /// </summary>
        /// <param name="cmd">SqlCommand</param>
        /// <returns>{ DataSet 结果集, ArrayList 输出参数值 }</returns>
        public object[] ExecProcedures(SqlCommand cmd)
        {
            // The command's own connection is replaced, so every call shares this connection, and
            // Fill opens and closes it itself when it starts closed.
            cmd.Connection = conn;
            DataSet ds = new DataSet();
            new SqlDataAdapter(cmd).Fill(ds);

            ArrayList alRet = new ArrayList();
            // Output, InputOutput and ReturnValue values are set only once Fill has run, and they
            // are kept in parameter order.
            foreach (SqlParameter p in cmd.Parameters)
            {
                if (p.Direction != ParameterDirection.Input)
                    alRet.Add(p.Value);
            }
            return new object[] { ds, alRet };
        }
        #endregion

        /// <summary>
        /// 关闭连接
        /// </summary>
        public void SqlClose()
        {
            conn.Close();
        }
    }
}
