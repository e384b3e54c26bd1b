-- Order procedures: coupons, placing and confirming an order, order lists, payment.

CREATE PROCEDURE sp_create_coupon(adminid int, couponcode varchar, couponname varchar, amount numeric,
    nof_uses int, iscombined boolean, startdate timestamp, expirydate timestamp, isactive boolean,
    INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM coupon c WHERE c.coupon_code = couponcode) THEN
        status := 2;
        RETURN;
    END IF;
    INSERT INTO coupon (coupon_code, coupon_desc, amount, no_of_uses, is_combined, start_date, expiry_date, is_active, admin_id)
        VALUES (couponcode, couponname, amount, nof_uses, iscombined, startdate, expirydate, isactive, adminid);
    status := 1;
END $$;

-- A coupon counts as used once for each of the customer's orders that carries its code.
CREATE PROCEDURE sp_get_coupon_value(couponcode varchar, customerid int, INOUT status int DEFAULT NULL,
    INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN result SCROLL FOR SELECT c.coupon_code, c.coupon_desc, c.amount, c.is_combined FROM coupon c
        WHERE c.coupon_code = couponcode AND c.is_active AND now() BETWEEN c.start_date AND c.expiry_date
          AND (SELECT count(*) FROM customer_order o
               WHERE o.cust_id = customerid AND o.coupon_code = couponcode) < c.no_of_uses;
    status := cursor_status(result);
END $$;

CREATE PROCEDURE sp_insertcustomerorder(customerid int, vendorid int, addressid int,
    allproductid varchar, allsellingprice varchar, allproquantity varchar,
    sellingprice double precision, totalitem int, couponamount double precision,
    paymentmode varchar, paymentstatus varchar, orderstatus varchar, orderfor varchar,
    netpayment double precision, couponcode varchar DEFAULT NULL, INOUT status int DEFAULT NULL,
    INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
DECLARE
    new_id int;
BEGIN
    INSERT INTO customer_order (cust_id, vendor_id, address_id, cart_amount, total_item, coupon_code,
            coupon_amount, payment_mode, payment_status, order_status, order_for, net_payment)
        VALUES (customerid, vendorid, addressid, sellingprice, totalitem, couponcode, couponamount,
            paymentmode, paymentstatus, orderstatus, orderfor, netpayment)
        RETURNING order_id INTO new_id;
    INSERT INTO order_item (order_id, line_no, product_id, selling_price, quantity)
        SELECT new_id, t.n, trim(t.product_id)::int, trim(t.price)::numeric, trim(t.quantity)::int
        FROM unnest(string_to_array(allproductid, ','), string_to_array(allsellingprice, ','),
                    string_to_array(allproquantity, ',')) WITH ORDINALITY AS t(product_id, price, quantity, n);
    status := 1;
    OPEN result FOR SELECT new_id AS order_id;
END $$;

-- Confirms the customer's latest order that is not confirmed yet.
CREATE PROCEDURE sp_confirm_customerorder(userid int, INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE customer_order o SET is_confirmed = true
        WHERE o.order_id = (SELECT max(p.order_id) FROM customer_order p WHERE p.cust_id = userid AND NOT p.is_confirmed);
    status := CASE WHEN FOUND THEN 1 ELSE 0 END;
END $$;

CREATE PROCEDURE sp_showvendororder(vendorid int, INOUT status int DEFAULT NULL,
    INOUT orders refcursor DEFAULT NULL, INOUT items refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN orders SCROLL FOR SELECT o.*, c.first_name, c.last_name, c.mobile
        FROM customer_order o JOIN customer c ON c.cust_id = o.cust_id
        WHERE o.vendor_id = vendorid ORDER BY o.order_id DESC;
    status := cursor_status(orders);
    OPEN items FOR SELECT i.order_id, i.line_no, i.product_id, p.product_name, i.selling_price, i.quantity
        FROM order_item i JOIN customer_order o ON o.order_id = i.order_id
            LEFT JOIN product p ON p.product_id = i.product_id
        WHERE o.vendor_id = vendorid ORDER BY i.order_id DESC, i.line_no;
END $$;

CREATE PROCEDURE sp_show_customerorder(custid int, INOUT status int DEFAULT NULL,
    INOUT orders refcursor DEFAULT NULL, INOUT items refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN orders SCROLL FOR SELECT o.* FROM customer_order o WHERE o.cust_id = custid ORDER BY o.order_id DESC;
    status := cursor_status(orders);
    OPEN items FOR SELECT i.order_id, i.line_no, i.product_id, p.product_name, i.selling_price, i.quantity
        FROM order_item i JOIN customer_order o ON o.order_id = i.order_id
            LEFT JOIN product p ON p.product_id = i.product_id
        WHERE o.cust_id = custid ORDER BY i.order_id DESC, i.line_no;
END $$;

CREATE PROCEDURE sp_gettransid(customerid int, INOUT status int DEFAULT NULL,
    INOUT result refcursor DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN result SCROLL FOR SELECT o.order_id, o.net_payment, o.address_id, o.payment_status
        FROM customer_order o WHERE o.cust_id = customerid ORDER BY o.order_id DESC LIMIT 1;
    status := cursor_status(result);
END $$;

-- mer_txn is the order id the caller handed to the payment gateway.
CREATE PROCEDURE sp_savepaymentdetails(mer_txn varchar, mmp_txn varchar, amt numeric,
    bank_name varchar, bank_txnid varchar, cardno varchar, name varchar, email varchar,
    mobile varchar, transdate varchar, customerid int, addressid int, transactionstatus varchar,
    INOUT status int DEFAULT NULL)
LANGUAGE plpgsql AS $$
BEGIN
    INSERT INTO payment (mer_txn, mmp_txn, amount, bank_name, bank_txn_id, card_no, trans_date, cust_id,
            payer_name, payer_email, payer_mobile, address_id, transaction_status)
        VALUES (mer_txn, mmp_txn, amt, bank_name, bank_txnid, cardno, transdate, customerid,
            name, email, mobile, addressid, transactionstatus);
    IF lower(transactionstatus) = 'success' THEN
        UPDATE customer_order o SET payment_status = 'Paid'
            WHERE o.order_id::text = mer_txn AND o.cust_id = customerid;
    END IF;
    status := 1;
END $$;
