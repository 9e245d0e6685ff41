using System;

namespace Selnotec.SqlProc.Parameter
{
    /// <summary>
    /// This class repeats every field of Pagination_Currency instead of deriving from it. Exec
    /// therefore builds its parameters with a separate method, and a change to the shared fields
    /// has to be made in both places.
    /// </summary>
    public class Pagination_Currency_Ext
    {
        /// <summary>
        /// 表名
        /// </summary>
        public String TableName;
        /// <summary>
        /// 查询字段(表中的全部字段)
        /// </summary>
        public String Fields;
        /// <summary>
        /// 主键(必须唯一标识)
        /// </summary>
        public String PKName;
        /// <summary>
        /// 查询条件 (没有条件时,请为''或是'1=1')
        /// </summary>
        public String sqlWhere;
        /// <summary>
        /// 排序字段(没有排序请为'')
        /// </summary>
        public String sqlSort;
        /// <summary>
        /// 当前页码
        /// </summary>
        public int IndexPage;
        /// <summary>
        /// 总记录数
        /// </summary>
        public int RecordCount;
        /// <summary>
        /// 每页记录数
        /// </summary>
        public int PageSize;

        /// <summary>
        /// inner join 表名 limit 1
        /// </summary>
        public String JoinTableName;
        /// <summary>
        /// 由inner join 筛选出来的字段
        /// </summary>
        public String JoinFields;
      }
}
