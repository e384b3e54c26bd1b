-- Product procedures: admin catalogue, Excel upload, customer browsing and search, pincode
-- look-up, vendor catalogue. A vendor's zip is the pincode it serves.

CREATE PROCEDURE sp_insertnewproduct(cat_id int, subcat_id int, childcat_id int, prodesc varchar,
    prdctname varchar, productimage varchar, maker varchar, model varchar, prdctmrp numeric,
    comment varchar, warrenty varchar, varientname varchar, varientvalue varchar,
    variantunit varchar, isvisible boolean, ftitle1 varchar, desc1 varchar, adminid int,
    INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    INSERT INTO product (cat_id, sub_cat_id, sub_sub_cat_id, product_name, product_desc, image1_url,
            brand_name, model_no, mrp, product_comment, warranty, variant_name, variant_value,
            variant_unit, is_visible, feature_title, feature_desc, admin_id)
        VALUES (cat_id, subcat_id, childcat_id, prdctname, prodesc, productimage, maker, model, prdctmrp,
            comment, warrenty, varientname, varientvalue, variantunit, isvisible, ftitle1, desc1, adminid);
    status := 1;
END $$;

CREATE PROCEDURE sp_manageproductadmin(adminid int, pcid varchar DEFAULT NULL,
    spid varchar DEFAULT NULL, sspid varchar DEFAULT NULL, INOUT status int DEFAULT NULL,
    INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN result SCROLL FOR SELECT p.* FROM product p
        WHERE (nullif(pcid, '') IS NULL OR p.cat_id = pcid::int)
          AND (nullif(spid, '') IS NULL OR p.sub_cat_id = spid::int)
          AND (nullif(sspid, '') IS NULL OR p.sub_sub_cat_id = sspid::int)
        ORDER BY p.product_id;
    status := cursor_status(result);
END $$;

CREATE PROCEDURE sp_update_productdetails(adminid int, pid int, pname varchar, productdesc varchar,
    brandname varchar, modelno varchar, prise_mrp double precision, varientname varchar,
    variantunit varchar, varientvalue varchar, image1url varchar, image2url varchar,
    productstatus varchar, featurestitle1 varchar, featuresdsce varchar, INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE product p SET product_name = pname, product_desc = productdesc, brand_name = brandname,
            model_no = modelno, mrp = prise_mrp, variant_name = varientname, variant_unit = variantunit,
            variant_value = varientvalue, image1_url = image1url, image2_url = image2url,
            product_status = productstatus, feature_title = featurestitle1, feature_desc = featuresdsce
        WHERE p.product_id = pid;
    status := CASE WHEN FOUND THEN 1 ELSE 0 END;
END $$;

-- Imports one sheet of an .xlsx workbook into the named table through xlsx2csv; the status is the
-- number of rows imported. COPY takes no parameters, so the program is quoted for the shell and
-- then passed as a literal.
CREATE PROCEDURE sp_import_xlsx(sheetname varchar, filepath varchar, hdr varchar, tablename varchar,
    INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
DECLARE
    program text := format('xlsx2csv -n %s %s',
        '''' || replace(sheetname, '''', '''\''''') || '''',
        '''' || replace(filepath, '''', '''\''''') || '''');
BEGIN
    EXECUTE format('COPY %I FROM PROGRAM %L WITH (FORMAT csv, HEADER %s)',
        tablename, program, (upper(hdr) = 'YES')::text);
    GET DIAGNOSTICS status = ROW_COUNT;
END $$;

CREATE PROCEDURE sp_find_productbycategory(procategid int, prosubcategid int, prosubsubcategid int,
    INOUT status int DEFAULT NULL, INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN result SCROLL FOR SELECT p.* FROM product p
        WHERE p.is_visible AND p.cat_id = procategid
          AND (prosubcategid IS NULL OR p.sub_cat_id = prosubcategid)
          AND (prosubsubcategid IS NULL OR p.sub_sub_cat_id = prosubsubcategid)
        ORDER BY p.product_id;
    status := cursor_status(result);
END $$;

CREATE PROCEDURE sp_load_productbyprice(procat_id int, start int, "end" int,
    INOUT status int DEFAULT NULL, INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN result SCROLL FOR SELECT p.* FROM product p
        WHERE p.is_visible AND p.cat_id = procat_id
          AND (start IS NULL OR p.mrp >= start) AND ("end" IS NULL OR p.mrp <= "end")
        ORDER BY p.mrp, p.product_id;
    status := cursor_status(result);
END $$;

-- Category ids of 0 and a NULL bound, brand or pincode mean "any".
CREATE PROCEDURE sp_find_productbymanufacturer(procat_id int, subid int, subsubcatid int,
    min int, max int, brandname varchar DEFAULT NULL, pincode varchar DEFAULT NULL,
    INOUT status int DEFAULT NULL, INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN result SCROLL FOR SELECT p.* FROM product p
        WHERE p.is_visible AND (procat_id = 0 OR p.cat_id = procat_id)
          AND (subid = 0 OR p.sub_cat_id = subid) AND (subsubcatid = 0 OR p.sub_sub_cat_id = subsubcatid)
          AND (min IS NULL OR p.mrp >= min) AND (max IS NULL OR p.mrp <= max)
          AND (brandname IS NULL OR p.brand_name = brandname)
          AND (pincode IS NULL OR EXISTS (SELECT 1 FROM vendor_product o JOIN vendor v ON v.vendor_id = o.vendor_id
                                          WHERE o.product_id = p.product_id AND v.zip = pincode))
        ORDER BY p.product_id;
    status := cursor_status(result);
END $$;

-- One row per vendor offer at that pincode; a max of 0 means no upper bound.
CREATE PROCEDURE sp_find_productbypincode(procategid int, prosubcategid int, prosubsubcategid int,
    pincode int, min int, max int, INOUT status int DEFAULT NULL, INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN result SCROLL FOR SELECT p.*, o.vendor_id, o.selling_price, o.discount
        FROM product p JOIN vendor_product o ON o.product_id = p.product_id
            JOIN vendor v ON v.vendor_id = o.vendor_id
        WHERE p.is_visible AND v.zip = pincode::text AND p.cat_id = procategid
          AND (prosubcategid IS NULL OR p.sub_cat_id = prosubcategid)
          AND (prosubsubcategid IS NULL OR p.sub_sub_cat_id = prosubsubcategid)
          AND o.selling_price >= min AND (max = 0 OR o.selling_price <= max)
        ORDER BY o.selling_price, p.product_id;
    status := cursor_status(result);
END $$;

CREATE PROCEDURE sp_search_tellavan(word varchar, pincode varchar, INOUT status int DEFAULT NULL,
    INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN result SCROLL FOR SELECT p.*, o.vendor_id, o.selling_price, o.discount
        FROM product p JOIN vendor_product o ON o.product_id = p.product_id
            JOIN vendor v ON v.vendor_id = o.vendor_id
        WHERE p.is_visible AND v.zip = pincode
          AND strpos(lower(concat_ws(' ', p.product_name, p.brand_name, p.product_desc)), lower(word)) > 0
        ORDER BY p.product_id, o.selling_price;
    status := cursor_status(result);
END $$;

CREATE PROCEDURE sp_find_singleproductdetails(product_id int, INOUT status int DEFAULT NULL,
    INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    OPEN result SCROLL FOR SELECT p.* FROM product p WHERE p.product_id = product_id;
    status := cursor_status(result);
END $$;

CREATE PROCEDURE sp_find_pincode(pincode varchar, INOUT status int DEFAULT NULL,
    INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN result SCROLL FOR SELECT v.vendor_id, v.first_name, v.last_name, v.city, v.zip
        FROM vendor v WHERE v.zip = pincode ORDER BY v.vendor_id;
    status := cursor_status(result);
END $$;

CREATE PROCEDURE sp_addproductbyvendor(vendorid int, productid int, productname varchar, mrp numeric,
    discount numeric, sellingprice numeric, groupid varchar, INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM vendor_product o WHERE o.vendor_id = vendorid AND o.product_id = productid) THEN
        status := 2;
        RETURN;
    END IF;
    INSERT INTO vendor_product (vendor_id, product_id, product_name, mrp, discount, selling_price, group_id)
        VALUES (vendorid, productid, productname, mrp, discount, sellingprice, groupid);
    status := 1;
END $$;

CREATE PROCEDURE sp_manage_vendor_product(vid int, INOUT status int DEFAULT NULL,
    INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN result SCROLL FOR SELECT o.vendor_product_id, o.vendor_id, o.product_id, o.product_name, o.mrp,
            o.discount, o.selling_price, o.group_id, o.vendor_comment, p.brand_name, p.image1_url
        FROM vendor_product o JOIN product p ON p.product_id = o.product_id
        WHERE o.vendor_id = vid ORDER BY o.vendor_product_id;
    status := cursor_status(result);
END $$;

CREATE PROCEDURE sp_update_vendor_product(vendorid int, pid int, sellingprice numeric,
    discount numeric, comment varchar, INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
    UPDATE vendor_product o SET selling_price = sellingprice, discount = discount, vendor_comment = comment
        WHERE o.vendor_id = vendorid AND o.product_id = pid;
    status := CASE WHEN FOUND THEN 1 ELSE 0 END;
END $$;

-- Catalogue products of the given category ids (0 means any), with this vendor's offer if any.
CREATE PROCEDURE sp_findproduct_category_vendor(vendorid int, pcid int, spid int, sspid int,
    INOUT status int DEFAULT NULL, INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN result SCROLL FOR SELECT p.*, o.selling_price, o.discount, o.vendor_comment
        FROM product p LEFT JOIN vendor_product o ON o.product_id = p.product_id AND o.vendor_id = vendorid
        WHERE (pcid = 0 OR p.cat_id = pcid) AND (spid = 0 OR p.sub_cat_id = spid)
          AND (sspid = 0 OR p.sub_sub_cat_id = sspid)
        ORDER BY p.product_id;
    status := cursor_status(result);
END $$;
