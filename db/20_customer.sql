-- Customer procedures: register, log in, profile, addresses, change and recover password.

CREATE PROCEDURE sp_insertuserprofile(cust_email varchar, cust_pass varchar, firstname varchar,
    lastname varchar, mobile varchar, city varchar, pincode varchar, activationcode varchar,
    INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF EXISTS (SELECT 1 FROM customer c WHERE c.email = cust_email) THEN
        status := 2;
        RETURN;
    END IF;
    INSERT INTO customer (email, password, first_name, last_name, mobile, city, pincode, activation_code)
        VALUES (cust_email, cust_pass, firstname, lastname, mobile, city, pincode, activationcode);
    status := 1;
END $$;

CREATE PROCEDURE sp_verifyuseremailid(emailid varchar, INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    status := CASE WHEN EXISTS (SELECT 1 FROM customer c WHERE c.email = emailid) THEN 1 ELSE 0 END;
END $$;

CREATE PROCEDURE sp_verifyuserprofile(userid varchar, cust_pass varchar,
    INOUT status int DEFAULT NULL, INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    OPEN result SCROLL FOR SELECT c.cust_id, c.email, c.first_name, c.last_name, c.mobile, c.city, c.pincode
        FROM customer c WHERE c.email = userid AND c.password = cust_pass;
    status := cursor_status(result);
END $$;

CREATE PROCEDURE sp_find_customerdetails(userid int, INOUT status int DEFAULT NULL,
    INOUT result refcursor DEFAULT NULL, INOUT addresses refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    OPEN result SCROLL FOR SELECT c.cust_id, c.first_name, c.last_name, c.email, c.mobile, c.alt_mobile,
            c.address_type, c.address1, c.address2, c.address3, c.city, c.state, c.pincode, c.country
        FROM customer c WHERE c.cust_id = userid;
    status := cursor_status(result);
    OPEN addresses FOR SELECT a.address_id, a.address_type, a.address1, a.address2, a.address3,
            a.city, a.state, a.pincode, a.country
        FROM customer_address a WHERE a.cust_id = userid ORDER BY a.address_id;
END $$;

CREATE PROCEDURE sp_updatecustomerprofile(userid bigint, firstname varchar, lastname varchar,
    email varchar, firstmob varchar, secondmob varchar, addtype varchar, addfirst varchar,
    addsecond varchar, addthird varchar, city varchar, state varchar, zip varchar, country varchar,
    INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    UPDATE customer c SET first_name = firstname, last_name = lastname, email = email,
            mobile = firstmob, alt_mobile = secondmob, address_type = addtype, address1 = addfirst,
            address2 = addsecond, address3 = addthird, city = city, state = state, pincode = zip,
            country = country
        WHERE c.cust_id = userid;
    status := CASE WHEN FOUND THEN 1 ELSE 0 END;
END $$;

CREATE PROCEDURE sp_add_multiple_address(userid int, addtype varchar, addfirst varchar,
    addsecond varchar, addthird varchar, city varchar, state varchar, pincode varchar,
    country varchar, INOUT status int DEFAULT NULL, INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
DECLARE
    new_id int;
BEGIN
    INSERT INTO customer_address (cust_id, address_type, address1, address2, address3, city, state, pincode, country)
        VALUES (userid, addtype, addfirst, addsecond, addthird, city, state, pincode, country)
        RETURNING address_id INTO new_id;
    status := 1;
    OPEN result FOR SELECT new_id AS address_id;
END $$;

CREATE PROCEDURE sp_update_multiple_address(userid int, addressid int, addtype varchar,
    addfirst varchar, addsecond varchar, addthird varchar, city varchar, state varchar,
    pincode varchar, country varchar, INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    UPDATE customer_address a SET address_type = addtype, address1 = addfirst, address2 = addsecond,
            address3 = addthird, city = city, state = state, pincode = pincode, country = country
        WHERE a.address_id = addressid AND a.cust_id = userid;
    status := CASE WHEN FOUND THEN 1 ELSE 0 END;
END $$;

CREATE PROCEDURE sp_delete_multiple_address(userid int, addressid int, INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM customer_address a WHERE a.address_id = addressid AND a.cust_id = userid;
    status := CASE WHEN FOUND THEN 1 ELSE 0 END;
END $$;

CREATE PROCEDURE sp_find_customeraddress_byid(addid int, INOUT status int DEFAULT NULL,
    INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN result SCROLL FOR SELECT a.address_id, a.cust_id, a.address_type, a.address1, a.address2,
            a.address3, a.city, a.state, a.pincode, a.country
        FROM customer_address a WHERE a.address_id = addid;
    status := cursor_status(result);
END $$;

CREATE PROCEDURE sp_userchangepassword(custid int, oldpwd varchar, newpwd varchar,
    INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE customer c SET password = newpwd WHERE c.cust_id = custid AND c.password = oldpwd;
    status := CASE WHEN FOUND THEN 1 ELSE 0 END;
END $$;

CREATE PROCEDURE sp_recover_customer_password(email varchar, INOUT status int DEFAULT NULL,
    INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    OPEN result SCROLL FOR SELECT c.first_name, c.last_name, c.email, c.password
        FROM customer c WHERE c.email = email;
    status := cursor_status(result);
END $$;
