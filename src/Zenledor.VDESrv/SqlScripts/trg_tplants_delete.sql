-- Deleting a plant deletes its divisions and the shops directly under it. A division or shop keeps
-- an empty GUID for the parent it does not have, so no foreign key can do it.
CREATE TRIGGER TRG_TPLANTS_DELETE ON TPLANTS AFTER DELETE
AS
BEGIN
    SET NOCOUNT ON
    IF NOT EXISTS (SELECT * FROM deleted) RETURN

    DELETE FROM TDIVISIONS WHERE PLANT_ID IN (SELECT PLANT_ID FROM deleted)
    DELETE FROM TSHOPS WHERE PLANT_ID IN (SELECT PLANT_ID FROM deleted)
END
