/*
 * Runs two paging stored procedures and returns one page of rows. Each entry point creates a
 * stored-procedure command, fills its parameters through the matching builder, executes it through
 * SqlConns and closes that connection before reading the results. The first element of the result
 * array is treated as a DataSet, and its first table is returned. A second element, if present, is
 * treated as an ArrayList whose first value is the total record count, and that count is written
 * back into the caller's parameter object.
 */
using System;
using Selnotec.SqlProc.Parameter;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using Selnotec.PMethod.Sql;

namespace Selnotec.SqlProc
{
    public class Exec
    {
        #region 公共分页存储过程<查询条件写入>
        /// <summary>
        /// 公共分页存储过程<查询条件写入>
        /// </summary>
        /// <param name="parameter">分页存储过程参数实体</param>
        /// <returns>DataTable</returns>
        public static DataTable Pagination_Currencys(Pagination_Currency parameter)
        {
            // The command text is the procedure name, and the parameters are bound by the names
            // the builder adds.
            SqlCommand cmd = new SqlCommand("Pagination_Currency");
            cmd.CommandType = CommandType.StoredProcedure;
            // The builder adds parameters to the command it is given and returns that same
            // command, so the reassignment keeps the same object.
            cmd = Pagination_Currency_Parameter(parameter, cmd);

            SqlConns sql = new SqlConns();
            object[] tables = sql.ExecProcedures(cmd);
            // The connection is closed before the results are read, so this code relies only on
            // the returned array, not on an open reader.
            sql.SqlClose();

            DataSet ds = (DataSet)tables[0];
            DataTable dt = ds.Tables[0];
            // If the array has only one element, no count came back and RecordCount keeps the
            // value passed in.
            if (tables.Length > 1)
            {
                ArrayList alRet = (ArrayList)tables[1];
                // A null first value also leaves RecordCount unchanged; otherwise a value such as
                // 137 sets RecordCount to 137.
                if (alRet[0] != null)
                    parameter.RecordCount = Convert.ToInt32(alRet[0]);
            }

            return dt;
        }

        /// <summary>
        /// 生成公共分页存储过程参数
        /// </summary>
        /// <param name="parameter">分页存储过程参数实体</param>
        /// <param name="cmd">SqlCommand</param>
        /// <returns>SqlCommand</returns>
        public static SqlCommand Pagination_Currency_Parameter(Pagination_Currency parameter, SqlCommand cmd)
        {
            // Each string parameter has a maximum length: 1000 for the table, fields and where
            // clause, 50 for the key name and 500 for the sort. Longer strings are cut to that
            // length when sent.
            cmd.Parameters.Add("@TableName", SqlDbType.NVarChar, 1000);
            cmd.Parameters["@TableName"].Value = parameter.TableName;
            cmd.Parameters.Add("@Fields", SqlDbType.NVarChar, 1000);
            cmd.Parameters["@Fields"].Value = parameter.Fields;
            cmd.Parameters.Add("@PKName", SqlDbType.NVarChar, 50);
            cmd.Parameters["@PKName"].Value = parameter.PKName;
            cmd.Parameters.Add("@sqlWhere", SqlDbType.NVarChar, 1000);
            cmd.Parameters["@sqlWhere"].Value = parameter.sqlWhere;
            cmd.Parameters.Add("@sqlSort", SqlDbType.NVarChar, 500);
            cmd.Parameters["@sqlSort"].Value = parameter.sqlSort;
            cmd.Parameters.Add("@IndexPage", SqlDbType.Int);
            cmd.Parameters["@IndexPage"].Value = parameter.IndexPage;
            cmd.Parameters.Add("@RecordCount", SqlDbType.Int);
            // RecordCount is the only two-way parameter. The caller's current count is sent in,
            // and the procedure can return a new one.
            cmd.Parameters["@RecordCount"].Direction = ParameterDirection.InputOutput;
            cmd.Parameters["@RecordCount"].Value = parameter.RecordCount;
            cmd.Parameters.Add("@PageSize", SqlDbType.Int);
            cmd.Parameters["@PageSize"].Value = parameter.PageSize;

            return cmd;

        }
        #endregion

        #region 公共分页存储过程 外链关联别的表
        /// <summary>
        /// 公共分页存储过程 外链关联别的表
        /// </summary>
        /// <param name="parameter">分页存储过程参数实体</param>
        /// <returns>DataTable</returns>
        public static DataTable Pagination_Currency_Exts(Pagination_Currency_Ext parameter)
        {
            // Follows the same flow as Pagination_Currencys, but calls the procedure that also
            // takes a joined table.
            SqlCommand cmd = new SqlCommand("Pagination_Currency_Ext");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd = Pagination_Currency_Ext_Parameter(parameter, cmd);

            SqlConns sql = new SqlConns();
            object[] tables = sql.ExecProcedures(cmd);
            sql.SqlClose();

            DataSet ds = (DataSet)tables[0];
            DataTable dt = ds.Tables[0];
            if (tables.Length > 1)
            {
                ArrayList alRet = (ArrayList)tables[1];
                if (alRet[0] != null)
                    parameter.RecordCount = Convert.ToInt32(alRet[0]);
            }

            return dt;
        }

        /// <summary>
        /// 生成公共分页存储过程 获取参数
        /// </summary>
        /// <param name="parameter">分页存储过程参数实体</param>
        /// <param name="cmd">SqlCommand</param>
        /// <returns>SqlCommand</returns>
        public static SqlCommand Pagination_Currency_Ext_Parameter(Pagination_Currency_Ext parameter, SqlCommand cmd)
        {
            // The first eight parameters match Pagination_Currency_Parameter in name, type and
            // size; only the two join parameters added below differ.
            cmd.Parameters.Add("@TableName", SqlDbType.NVarChar, 1000);
            cmd.Parameters["@TableName"].Value = parameter.TableName;
            cmd.Parameters.Add("@Fields", SqlDbType.NVarChar, 1000);
            cmd.Parameters["@Fields"].Value = parameter.Fields;
            cmd.Parameters.Add("@PKName", SqlDbType.NVarChar, 50);
            cmd.Parameters["@PKName"].Value = parameter.PKName;
            cmd.Parameters.Add("@sqlWhere", SqlDbType.NVarChar, 1000);
            cmd.Parameters["@sqlWhere"].Value = parameter.sqlWhere;
            cmd.Parameters.Add("@sqlSort", SqlDbType.NVarChar, 500);
            cmd.Parameters["@sqlSort"].Value = parameter.sqlSort;
            cmd.Parameters.Add("@IndexPage", SqlDbType.Int);
            cmd.Parameters["@IndexPage"].Value = parameter.IndexPage;
            cmd.Parameters.Add("@RecordCount", SqlDbType.Int);
            cmd.Parameters["@RecordCount"].Direction = ParameterDirection.InputOutput;
            cmd.Parameters["@RecordCount"].Value = parameter.RecordCount;
            cmd.Parameters.Add("@PageSize", SqlDbType.Int);
            cmd.Parameters["@PageSize"].Value = parameter.PageSize;

            // The join table name and its selected fields are sent as text of up to 1000
            // characters each.
            cmd.Parameters.Add("@JoinTableName", SqlDbType.NVarChar, 1000);
            cmd.Parameters["@JoinTableName"].Value = parameter.JoinTableName;
            cmd.Parameters.Add("@JoinFields", SqlDbType.NVarChar, 1000);
            cmd.Parameters["@JoinFields"].Value = parameter.JoinFields;

            return cmd;
        }

        #endregion

    }
}
