-- Turns AUTO_CLOSE off for the database of the connection (SQL Server Express creates databases
-- with it on). The statement names no database: it is built from DB_NAME().
DECLARE @SQL NVARCHAR(1000)
SET @SQL = N'ALTER DATABASE ' + QUOTENAME(DB_NAME()) + N' SET AUTO_CLOSE OFF'
EXEC (@SQL)
