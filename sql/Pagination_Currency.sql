-- 公共分页存储过程: Pagination_Currency 与 Pagination_Currency_Ext (SQL Server 2012 及以上)
CREATE PROCEDURE Pagination_Currency
    @TableName nvarchar(1000), @Fields nvarchar(1000), @PKName nvarchar(50),
    @sqlWhere nvarchar(1000), @sqlSort nvarchar(500), @IndexPage int,
    @RecordCount int OUTPUT, @PageSize int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @From nvarchar(max) = N' FROM ' + @TableName + N' WHERE '
        + CASE WHEN @sqlWhere = N'' THEN N'1=1' ELSE @sqlWhere END;
    DECLARE @Sql nvarchar(max) = N'SELECT @RecordCount = COUNT(*)' + @From;
    EXEC sp_executesql @Sql, N'@RecordCount int OUTPUT', @RecordCount OUTPUT;
    SET @Sql = N'SELECT ' + @Fields + @From
        + N' ORDER BY ' + CASE WHEN @sqlSort = N'' THEN @PKName ELSE @sqlSort END
        + N' OFFSET (@IndexPage - 1) * @PageSize ROWS FETCH NEXT @PageSize ROWS ONLY';
    EXEC sp_executesql @Sql, N'@IndexPage int, @PageSize int', @IndexPage, @PageSize;
END
GO

-- 外链关联别的表: @JoinTableName 含 ON 条件, 如 Dept ON Dept.Id = Person.DeptId
-- (表名与字段拼接后各不超过 1000 字)
CREATE PROCEDURE Pagination_Currency_Ext
    @TableName nvarchar(1000), @Fields nvarchar(1000), @PKName nvarchar(50),
    @sqlWhere nvarchar(1000), @sqlSort nvarchar(500), @IndexPage int,
    @RecordCount int OUTPUT, @PageSize int,
    @JoinTableName nvarchar(1000), @JoinFields nvarchar(1000)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Tables nvarchar(1000) = @TableName + N' INNER JOIN ' + @JoinTableName;
    DECLARE @AllFields nvarchar(1000) = @Fields + N', ' + @JoinFields;
    EXEC Pagination_Currency @Tables, @AllFields, @PKName, @sqlWhere, @sqlSort,
        @IndexPage, @RecordCount OUTPUT, @PageSize;
END
GO
