-- The store's tables. Loaded into a fresh database by stubs/start.sh.

CREATE TABLE admin_profile (
    admin_id serial PRIMARY KEY,
    login_id text NOT NULL UNIQUE,
    password text NOT NULL,
    admin_name text
);

CREATE TABLE contact_us (
    contact_id serial PRIMARY KEY,
    contact_name text,
    email text,
    phone_no text,
    feedback text,
    created_on timestamp NOT NULL DEFAULT now()
);

CREATE TABLE tell_a_friend (
    invite_id serial PRIMARY KEY,
    sender_name text,
    sender_email text,
    friend_name text,
    friend_email text,
    personal_msg text,
    created_on timestamp NOT NULL DEFAULT now()
);

CREATE TABLE customer (
    cust_id serial PRIMARY KEY,
    email text NOT NULL UNIQUE,
    password text NOT NULL,
    first_name text,
    last_name text,
    mobile text,
    alt_mobile text,
    address_type text,
    address1 text,
    address2 text,
    address3 text,
    city text,
    state text,
    pincode text,
    country text,
    activation_code text,
    created_on timestamp NOT NULL DEFAULT now()
);

CREATE TABLE customer_address (
    address_id serial PRIMARY KEY,
    cust_id int NOT NULL REFERENCES customer,
    address_type text,
    address1 text,
    address2 text,
    address3 text,
    city text,
    state text,
    pincode text,
    country text
);

CREATE TABLE vendor (
    vendor_id serial PRIMARY KEY,
    email text NOT NULL UNIQUE,
    password text NOT NULL,
    first_name text,
    last_name text,
    mobile text,
    alt_mobile text,
    fax text,
    website_url text,
    logo_url text,
    address1 text,
    address2 text,
    address3 text,
    city text,
    state text,
    zip text,
    country text,
    business_type text,
    activation_code text,
    is_active boolean NOT NULL DEFAULT false,
    created_on timestamp NOT NULL DEFAULT now()
);

CREATE TABLE category (
    cat_id serial PRIMARY KEY,
    cat_name text NOT NULL,
    cat_type text,
    is_active boolean NOT NULL
);

CREATE TABLE sub_category (
    sub_cat_id serial PRIMARY KEY,
    cat_id int NOT NULL REFERENCES category ON DELETE CASCADE,
    sub_cat_name text NOT NULL,
    sub_cat_type text,
    is_active boolean NOT NULL
);

CREATE TABLE sub_sub_category (
    sub_sub_cat_id serial PRIMARY KEY,
    cat_id int NOT NULL REFERENCES category ON DELETE CASCADE,
    sub_cat_id int NOT NULL REFERENCES sub_category ON DELETE CASCADE,
    sub_sub_cat_name text NOT NULL,
    sub_sub_cat_type text,
    is_active boolean NOT NULL
);

CREATE TABLE variant (
    variant_id serial PRIMARY KEY,
    variant_name text NOT NULL
);

CREATE TABLE variant_unit (
    unit_id serial PRIMARY KEY,
    variant_id int NOT NULL REFERENCES variant,
    unit_name text NOT NULL
);

CREATE TABLE product (
    product_id serial PRIMARY KEY,
    cat_id int,
    sub_cat_id int,
    sub_sub_cat_id int,
    product_name text NOT NULL,
    product_desc text,
    image1_url text,
    image2_url text,
    brand_name text,
    model_no text,
    mrp numeric(12, 2),
    product_comment text,
    feature_title text,
    feature_desc text,
    warranty text,
    variant_name text,
    variant_value text,
    variant_unit text,
    is_visible boolean NOT NULL DEFAULT true,
    product_status text,
    admin_id int,
    created_on timestamp NOT NULL DEFAULT now()
);

-- Target of the Excel upload: one text column per column of the product sheet.
CREATE TABLE product_upload (
    category text,
    sub_category text,
    product_name text,
    product_desc text,
    brand_name text,
    model_no text,
    mrp text,
    variant_name text,
    variant_value text,
    variant_unit text
);

CREATE TABLE vendor_product (
    vendor_product_id serial PRIMARY KEY,
    vendor_id int NOT NULL REFERENCES vendor,
    product_id int NOT NULL REFERENCES product,
    product_name text,
    mrp numeric(12, 2),
    discount numeric(12, 2),
    selling_price numeric(12, 2),
    group_id text,
    vendor_comment text,
    UNIQUE (vendor_id, product_id)
);

CREATE TABLE plan (
    plan_id serial PRIMARY KEY,
    plan_name text NOT NULL,
    amount numeric(12, 2),
    commission_pct numeric(5, 2),
    validity text,
    plan_status text,
    admin_id int
);

CREATE TABLE vendor_subscription (
    vendor_id int PRIMARY KEY REFERENCES vendor,
    plan_id int NOT NULL,
    subscribed_on timestamp NOT NULL DEFAULT now()
);

CREATE TABLE basket (
    basket_id serial PRIMARY KEY,
    vendor_id int NOT NULL REFERENCES vendor,
    basket_name text,
    total_price double precision,
    basket_discount double precision,
    basket_amount double precision,
    created_on timestamp NOT NULL DEFAULT now()
);

CREATE TABLE basket_item (
    basket_id int NOT NULL REFERENCES basket ON DELETE CASCADE,
    line_no int NOT NULL,
    product_id int NOT NULL,
    selling_price numeric(12, 2),
    quantity int,
    unit_price numeric(12, 2),
    PRIMARY KEY (basket_id, line_no)
);

CREATE TABLE coupon (
    coupon_id serial PRIMARY KEY,
    coupon_code text NOT NULL UNIQUE,
    coupon_desc text,
    amount numeric(12, 2),
    no_of_uses int,
    is_combined boolean,
    start_date timestamp,
    expiry_date timestamp,
    is_active boolean,
    admin_id int
);

CREATE TABLE customer_order (
    order_id serial PRIMARY KEY,
    cust_id int NOT NULL REFERENCES customer,
    vendor_id int NOT NULL REFERENCES vendor,
    address_id int,
    cart_amount double precision,
    total_item int,
    coupon_code text,
    coupon_amount double precision,
    payment_mode text,
    payment_status text,
    order_status text,
    order_for text,
    net_payment double precision,
    is_confirmed boolean NOT NULL DEFAULT false,
    order_date timestamp NOT NULL DEFAULT now()
);

CREATE TABLE order_item (
    order_id int NOT NULL REFERENCES customer_order ON DELETE CASCADE,
    line_no int NOT NULL,
    product_id int NOT NULL,
    selling_price numeric(12, 2),
    quantity int,
    PRIMARY KEY (order_id, line_no)
);

CREATE TABLE payment (
    payment_id serial PRIMARY KEY,
    mer_txn text,
    mmp_txn text,
    amount numeric(12, 2),
    bank_name text,
    bank_txn_id text,
    card_no text,
    trans_date text,
    cust_id int,
    payer_name text,
    payer_email text,
    payer_mobile text,
    address_id int,
    transaction_status text,
    created_on timestamp NOT NULL DEFAULT now()
);

-- Rows that no DAL call can create: the administrator and the variant units.
INSERT INTO admin_profile (login_id, password, admin_name) VALUES ('admin', 'admin', 'Administrator');
INSERT INTO variant (variant_name) VALUES ('Weight'), ('Volume');
INSERT INTO variant_unit (variant_id, unit_name) VALUES (1, 'kg'), (1, 'g'), (2, 'l'), (2, 'ml');
