-- Administrator and site procedures: admin login, contact form, tell a friend, coupons.
-- Every procedure qualifies its column names, so its parameters may share them.

CREATE PROCEDURE sp_verifyadminprofile(loginid varchar, passwrd varchar,
    INOUT status int DEFAULT NULL, INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    OPEN result SCROLL FOR SELECT a.admin_id, a.login_id, a.admin_name FROM admin_profile a
        WHERE a.login_id = loginid AND a.password = passwrd;
    status := cursor_status(result);
END $$;

CREATE PROCEDURE sp_contactus(name varchar, email varchar, phoneno varchar, feedback varchar,
    INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    INSERT INTO contact_us (contact_name, email, phone_no, feedback) VALUES (name, email, phoneno, feedback);
    status := 1;
END $$;

CREATE PROCEDURE sp_tell_a_friend(name varchar, email varchar, friendname varchar, friendemail varchar,
    personalmsg varchar, INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    INSERT INTO tell_a_friend (sender_name, sender_email, friend_name, friend_email, personal_msg)
        VALUES (name, email, friendname, friendemail, personalmsg);
    status := 1;
END $$;
