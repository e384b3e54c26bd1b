-- Helpers of the procedures.

-- 1 when the scroll cursor holds a row, else 0; leaves the cursor before its first row.
CREATE FUNCTION cursor_status(c refcursor) RETURNS int
LANGUAGE plpgsql AS $$
BEGIN
    MOVE c;
    IF NOT FOUND THEN
        RETURN 0;
    END IF;
    MOVE ABSOLUTE 0 FROM c;
    RETURN 1;
END $$;
