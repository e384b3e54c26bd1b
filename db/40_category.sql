-- Category procedures: the three-level category tree and the variant units.

CREATE PROCEDURE sp_add_update_pro_category(catname varchar, cat_status boolean,
    INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE category c SET is_active = cat_status WHERE c.cat_name = catname;
    IF FOUND THEN
        status := 2;
        RETURN;
    END IF;
    INSERT INTO category (cat_name, is_active) VALUES (catname, cat_status);
    status := 1;
END $$;

CREATE PROCEDURE sp_add_sub_category(parcatid int, subcatname varchar, cat_status boolean,
    INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM sub_category s WHERE s.cat_id = parcatid AND s.sub_cat_name = subcatname) THEN
        status := 2;
        RETURN;
    END IF;
    INSERT INTO sub_category (cat_id, sub_cat_name, is_active) VALUES (parcatid, subcatname, cat_status);
    status := 1;
END $$;

CREATE PROCEDURE sp_add_subsub_category(catid int, subcatid int, subsubcatname varchar,
    cat_status boolean, INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM sub_sub_category s
               WHERE s.sub_cat_id = subcatid AND s.sub_sub_cat_name = subsubcatname) THEN
        status := 2;
        RETURN;
    END IF;
    INSERT INTO sub_sub_category (cat_id, sub_cat_id, sub_sub_cat_name, is_active)
        VALUES (catid, subcatid, subsubcatname, cat_status);
    status := 1;
END $$;

CREATE PROCEDURE sp_find_product_category(adminid int, INOUT status int DEFAULT NULL,
    INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN result SCROLL FOR SELECT c.cat_id, c.cat_name, c.cat_type, c.is_active FROM category c ORDER BY c.cat_id;
    status := cursor_status(result);
END $$;

CREATE PROCEDURE sp_find_subproduct_category(procategid int, INOUT status int DEFAULT NULL,
    INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN result SCROLL FOR SELECT s.sub_cat_id, s.cat_id, s.sub_cat_name, s.sub_cat_type, s.is_active
        FROM sub_category s WHERE s.cat_id = procategid ORDER BY s.sub_cat_id;
    status := cursor_status(result);
END $$;

CREATE PROCEDURE sp_find_subproduct_categoryedit(procategid int, subprocategid int,
    INOUT status int DEFAULT NULL, INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN result SCROLL FOR SELECT s.sub_cat_id, s.cat_id, c.cat_name, s.sub_cat_name, s.sub_cat_type, s.is_active
        FROM sub_category s JOIN category c ON c.cat_id = s.cat_id
        WHERE s.cat_id = procategid AND s.sub_cat_id = subprocategid;
    status := cursor_status(result);
END $$;

CREATE PROCEDURE sp_find_child_category(procategid int, prosubcategid int,
    INOUT status int DEFAULT NULL, INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN result SCROLL FOR SELECT s.sub_sub_cat_id, s.cat_id, s.sub_cat_id, s.sub_sub_cat_name, s.sub_sub_cat_type, s.is_active
        FROM sub_sub_category s WHERE s.cat_id = procategid AND s.sub_cat_id = prosubcategid
        ORDER BY s.sub_sub_cat_id;
    status := cursor_status(result);
END $$;

CREATE PROCEDURE sp_find_subsub_categorydetails(procategid int, prosubcategid int,
    prosubsubcategid int, INOUT status int DEFAULT NULL, INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN result SCROLL FOR SELECT s.sub_sub_cat_id, s.cat_id, c.cat_name, s.sub_cat_id, b.sub_cat_name,
            s.sub_sub_cat_name, s.sub_sub_cat_type, s.is_active
        FROM sub_sub_category s JOIN category c ON c.cat_id = s.cat_id
            JOIN sub_category b ON b.sub_cat_id = s.sub_cat_id
        WHERE s.cat_id = procategid AND s.sub_cat_id = prosubcategid AND s.sub_sub_cat_id = prosubsubcategid;
    status := cursor_status(result);
END $$;

CREATE PROCEDURE sp_update_pro_category(pcat_id bigint, catname varchar, cattype varchar,
    cat_status boolean, INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE category c SET cat_name = catname, cat_type = cattype, is_active = cat_status
        WHERE c.cat_id = pcat_id;
    status := CASE WHEN FOUND THEN 1 ELSE 0 END;
END $$;

CREATE PROCEDURE sp_delete_pro_category(pcat_id bigint, adminid int, INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM category c WHERE c.cat_id = pcat_id;
    status := CASE WHEN FOUND THEN 1 ELSE 0 END;
END $$;

CREATE PROCEDURE sp_update_subpro_category(adminid int, pcat_id bigint, subpcat_id bigint,
    subcatname varchar, subcattype varchar, subcat_status boolean, INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE sub_category s SET sub_cat_name = subcatname, sub_cat_type = subcattype, is_active = subcat_status
        WHERE s.cat_id = pcat_id AND s.sub_cat_id = subpcat_id;
    status := CASE WHEN FOUND THEN 1 ELSE 0 END;
END $$;

CREATE PROCEDURE sp_delete_subpro_category(adminid int, pcat_id bigint, subcatid bigint,
    INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM sub_category s WHERE s.cat_id = pcat_id AND s.sub_cat_id = subcatid;
    status := CASE WHEN FOUND THEN 1 ELSE 0 END;
END $$;

CREATE PROCEDURE sp_update_subsubpro_category(adminid int, pcat_id bigint, subpcat_id bigint,
    subsubpcat_id bigint, subsubcatname varchar, subsubcattype varchar, subsubcat_status boolean,
    INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE sub_sub_category s SET sub_sub_cat_name = subsubcatname, sub_sub_cat_type = subsubcattype,
            is_active = subsubcat_status
        WHERE s.cat_id = pcat_id AND s.sub_cat_id = subpcat_id AND s.sub_sub_cat_id = subsubpcat_id;
    status := CASE WHEN FOUND THEN 1 ELSE 0 END;
END $$;

CREATE PROCEDURE sp_delete_subsubpro_category(adminid int, pcat_id bigint, subcatid bigint,
    subsubcatid bigint, INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM sub_sub_category s
        WHERE s.cat_id = pcat_id AND s.sub_cat_id = subcatid AND s.sub_sub_cat_id = subsubcatid;
    status := CASE WHEN FOUND THEN 1 ELSE 0 END;
END $$;

CREATE PROCEDURE sp_find_variant_unit(v_id int, INOUT status int DEFAULT NULL,
    INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN result SCROLL FOR SELECT u.unit_id, u.variant_id, v.variant_name, u.unit_name
        FROM variant_unit u JOIN variant v ON v.variant_id = u.variant_id
        WHERE u.variant_id = v_id ORDER BY u.unit_id;
    status := cursor_status(result);
END $$;
