-- Plan procedures: subscription plans, vendor subscriptions, basket offers.

CREATE PROCEDURE sp_create_plan(plname varchar, pamount numeric, percentage numeric, adminid int,
    INOUT status int DEFAULT NULL, INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
DECLARE
    new_id int;
BEGIN
    INSERT INTO plan (plan_name, amount, commission_pct, admin_id) VALUES (plname, pamount, percentage, adminid)
        RETURNING plan_id INTO new_id;
    status := 1;
    OPEN result FOR SELECT new_id AS plan_id;
END $$;

CREATE PROCEDURE sp_update_plan(pid int, plname varchar, pamount numeric, percentage numeric,
    pvalidity varchar, pstatus varchar, adminid int, INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE plan p SET plan_name = plname, amount = pamount, commission_pct = percentage,
            validity = pvalidity, plan_status = pstatus, admin_id = adminid
        WHERE p.plan_id = pid;
    status := CASE WHEN FOUND THEN 1 ELSE 0 END;
END $$;

CREATE PROCEDURE sp_delete_plan(planid int, INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM plan p WHERE p.plan_id = planid;
    status := CASE WHEN FOUND THEN 1 ELSE 0 END;
END $$;

CREATE PROCEDURE sp_verify_subscription(vendorid int, INOUT status int DEFAULT NULL,
    INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN result SCROLL FOR SELECT s.vendor_id, s.subscribed_on, p.plan_id, p.plan_name, p.amount,
            p.commission_pct, p.validity, p.plan_status
        FROM vendor_subscription s JOIN plan p ON p.plan_id = s.plan_id
        WHERE s.vendor_id = vendorid;
    status := cursor_status(result);
END $$;

CREATE PROCEDURE sp_insertvendor_subscription(vendorid int, planid int, INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM vendor_subscription s WHERE s.vendor_id = vendorid) THEN
        status := 2;
        RETURN;
    END IF;
    INSERT INTO vendor_subscription (vendor_id, plan_id) VALUES (vendorid, planid);
    status := 1;
END $$;

CREATE PROCEDURE sp_updatevendor_subscription(vendorid int, planid int, INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE vendor_subscription s SET plan_id = planid, subscribed_on = now() WHERE s.vendor_id = vendorid;
    status := CASE WHEN FOUND THEN 1 ELSE 0 END;
END $$;

CREATE PROCEDURE sp_createbasketoffer(vendorid int, basketname varchar, allproductid varchar,
    allsellingprice varchar, allproquantity varchar, allunitprice varchar,
    totalprice double precision, basketdiscount double precision, basketamount double precision,
    INOUT status int DEFAULT NULL, INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
DECLARE
    new_id int;
BEGIN
    INSERT INTO basket (vendor_id, basket_name, total_price, basket_discount, basket_amount)
        VALUES (vendorid, basketname, totalprice, basketdiscount, basketamount)
        RETURNING basket_id INTO new_id;
    INSERT INTO basket_item (basket_id, line_no, product_id, selling_price, quantity, unit_price)
        SELECT new_id, t.n, trim(t.product_id)::int, trim(t.price)::numeric, trim(t.quantity)::int, trim(t.unit_price)::numeric
        FROM unnest(string_to_array(allproductid, ','), string_to_array(allsellingprice, ','),
                    string_to_array(allproquantity, ','), string_to_array(allunitprice, ','))
            WITH ORDINALITY AS t(product_id, price, quantity, unit_price, n);
    status := 1;
    OPEN result FOR SELECT new_id AS basket_id;
END $$;

CREATE PROCEDURE sp_findbasketby_id(basketid int, INOUT status int DEFAULT NULL,
    INOUT basket refcursor DEFAULT NULL, INOUT items refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN basket SCROLL FOR SELECT b.basket_id, b.vendor_id, b.basket_name, b.total_price, b.basket_discount,
            b.basket_amount, b.created_on
        FROM basket b WHERE b.basket_id = basketid;
    status := cursor_status(basket);
    OPEN items FOR SELECT i.line_no, i.product_id, p.product_name, i.selling_price, i.quantity, i.unit_price
        FROM basket_item i LEFT JOIN product p ON p.product_id = i.product_id
        WHERE i.basket_id = basketid ORDER BY i.line_no;
END $$;
