-- The alias types the server's statements declare their variables with (DECLARE @ID KEY_TYPE,
-- @COUNT INTEGER_TYPE, @SERIAL_NUMBER NAME_TYPE). LOCALE_TYPE is made by CreateDBOperation itself.
CREATE TYPE KEY_TYPE FROM uniqueidentifier
CREATE TYPE INTEGER_TYPE FROM int
CREATE TYPE NAME_TYPE FROM nvarchar(255)
