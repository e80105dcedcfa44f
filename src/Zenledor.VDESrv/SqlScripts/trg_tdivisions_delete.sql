-- Deleting a division deletes its shops and its subdivisions; the subdivisions' own deletes fire
-- this trigger again (the database is set RECURSIVE_TRIGGERS ON when it is created).
CREATE TRIGGER TRG_TDIVISIONS_DELETE ON TDIVISIONS AFTER DELETE
AS
BEGIN
    SET NOCOUNT ON
    IF NOT EXISTS (SELECT * FROM deleted) RETURN

    DELETE FROM TSHOPS WHERE DIVISION_ID IN (SELECT DIVISION_ID FROM deleted)
    DELETE FROM TDIVISIONS WHERE SUBDIVISION_ID IN (SELECT DIVISION_ID FROM deleted)
END
