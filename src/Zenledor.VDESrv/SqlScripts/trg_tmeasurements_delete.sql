-- Deleting a measurement deletes its links as the tacho measurement of a vibration measurement (the
-- vibration side goes by the cascading foreign key on VIBRO_MEAS_ID; one table cannot cascade twice
-- from TMEASUREMENTS).
CREATE TRIGGER TRG_TMEASUREMENTS_DELETE ON TMEASUREMENTS AFTER DELETE
AS
BEGIN
    SET NOCOUNT ON
    IF NOT EXISTS (SELECT * FROM deleted) RETURN

    DELETE FROM TVIBRO_MEAS_TO_TACHO_MEAS_LINKS WHERE TACHO_MEAS_ID IN (SELECT MEASUREMENT_ID FROM deleted)
END
