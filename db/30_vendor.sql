-- Vendor procedures: register and activate, log in, profile.

CREATE PROCEDURE sp_insertvendorprofile(email varchar, txtpasswd varchar, firstname varchar,
    lastname varchar, mobile varchar, city varchar, state varchar, btype varchar,
    activationcode varchar, INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    IF EXISTS (SELECT 1 FROM vendor v WHERE v.email = email) THEN
        status := 2;
        RETURN;
    END IF;
    INSERT INTO vendor (email, password, first_name, last_name, mobile, city, state, business_type, activation_code)
        VALUES (email, txtpasswd, firstname, lastname, mobile, city, state, btype, activationcode);
    status := 1;
END $$;

CREATE PROCEDURE sp_verifyvendoremailid(emailid varchar, INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    status := CASE WHEN EXISTS (SELECT 1 FROM vendor v WHERE v.email = emailid) THEN 1 ELSE 0 END;
END $$;

CREATE PROCEDURE sp_activatevendorprofile(email varchar, activecode varchar,
    INOUT status int DEFAULT NULL, INOUT err_message varchar DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    UPDATE vendor v SET is_active = true WHERE v.email = email AND v.activation_code = activecode;
    IF FOUND THEN
        status := 1;
        err_message := 'Your account is activated.';
    ELSE
        status := 0;
        err_message := 'The e-mail or activation code is not valid.';
    END IF;
END $$;

CREATE PROCEDURE sp_verifyvendorprofile(email varchar, txt_passwrd varchar,
    INOUT status int DEFAULT NULL, INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    OPEN result SCROLL FOR SELECT v.vendor_id, v.email, v.first_name, v.last_name, v.business_type
        FROM vendor v WHERE v.email = email AND v.password = txt_passwrd AND v.is_active;
    status := cursor_status(result);
END $$;

CREATE PROCEDURE sp_retrieve_vendorprofiledetails(vendorid int, INOUT status int DEFAULT NULL,
    INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN result SCROLL FOR SELECT v.vendor_id, v.email, v.first_name, v.last_name, v.mobile, v.alt_mobile,
            v.fax, v.website_url, v.logo_url, v.address1, v.address2, v.address3, v.city, v.state,
            v.zip, v.country, v.business_type, v.is_active
        FROM vendor v WHERE v.vendor_id = vendorid;
    status := cursor_status(result);
END $$;

CREATE PROCEDURE sp_updatevendorprofile(firstname varchar, lastname varchar, vendoremail varchar,
    firstmob varchar, secondmob varchar, fax varchar, websiteurl varchar, imageurl varchar,
    addfirst varchar, addsecond varchar, addthird varchar, city varchar, state varchar,
    zip varchar, country varchar, vendorid int, INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    UPDATE vendor v SET first_name = firstname, last_name = lastname, email = vendoremail,
            mobile = firstmob, alt_mobile = secondmob, fax = fax, website_url = websiteurl,
            logo_url = imageurl, address1 = addfirst, address2 = addsecond, address3 = addthird,
            city = city, state = state, zip = zip, country = country
        WHERE v.vendor_id = vendorid;
    status := CASE WHEN FOUND THEN 1 ELSE 0 END;
END $$;
