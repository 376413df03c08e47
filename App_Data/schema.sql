-- 商城、联盟、URL 重写、返利订单、会员（主站会员表的替身）

CREATE TABLE IF NOT EXISTS shopsite_class (
    id serial PRIMARY KEY,
    name text NOT NULL DEFAULT '',
    orderid integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS allianceinfo (
    id serial PRIMARY KEY,
    alancename text NOT NULL DEFAULT '',
    uid text NOT NULL DEFAULT '',
    wid text NOT NULL DEFAULT '',
    pass text NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS shopsite (
    id serial PRIMARY KEY,
    sname text NOT NULL DEFAULT '',
    url text NOT NULL DEFAULT '',
    name text NOT NULL DEFAULT '',
    unionno text NOT NULL DEFAULT '',
    aid integer NOT NULL DEFAULT 0,
    aurl text NOT NULL DEFAULT '',
    toparaname text NOT NULL DEFAULT '',
    lablename text NOT NULL DEFAULT '',
    cid integer NOT NULL DEFAULT 0,
    rebaterate text NOT NULL DEFAULT '',
    pagerebaterate double precision NOT NULL DEFAULT 0,
    prantpagerebate double precision NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS url_rewriter (
    id serial PRIMARY KEY,
    keyname text NOT NULL DEFAULT '' UNIQUE,
    lookfor text NOT NULL DEFAULT '',
    sendto text NOT NULL DEFAULT '',
    addtime timestamp NOT NULL DEFAULT now(),
    nodeid integer NOT NULL DEFAULT 0,
    urlgo integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS rebate_order (
    id serial PRIMARY KEY,
    orderno text NOT NULL DEFAULT '',
    unionid text NOT NULL DEFAULT '',
    orderstate integer NOT NULL DEFAULT 0,
    commision double precision NOT NULL DEFAULT 0,
    userid text NOT NULL DEFAULT '',
    profilemoney double precision NOT NULL DEFAULT 0,
    shopsite text NOT NULL DEFAULT '',
    parentrebate double precision NOT NULL DEFAULT 0,
    parentprebate double precision NOT NULL DEFAULT 0,
    orderdata timestamp NOT NULL DEFAULT now(),
    mernum integer NOT NULL DEFAULT 0,
    merprice double precision NOT NULL DEFAULT 0,
    ordermoney double precision NOT NULL DEFAULT 0,
    mersumprice double precision NOT NULL DEFAULT 0,
    orderfbackdata timestamp NOT NULL DEFAULT now(),
    parentuser text NOT NULL DEFAULT '',
    parentpuser text NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS user_groups (
    groupid serial PRIMARY KEY,
    groupname text NOT NULL DEFAULT '',
    rebaterate double precision NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS users (
    userid serial PRIMARY KEY,
    username text NOT NULL DEFAULT '',
    groupid integer NOT NULL DEFAULT 0,
    rebatesbalance double precision NOT NULL DEFAULT 0,
    siterebatebalance double precision NOT NULL DEFAULT 0,
    pageid integer NOT NULL DEFAULT 0,
    userexp integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS user_pages (
    id serial PRIMARY KEY,
    userid integer NOT NULL DEFAULT 0,
    parentuserid integer NOT NULL DEFAULT 0
);
-- 会员银行帐户、礼品卡、兑现、红包、支付、管理员与广告

CREATE TABLE IF NOT EXISTS accountinfo (
    id serial PRIMARY KEY,
    userid integer NOT NULL DEFAULT 0,
    bankofdeposit text NOT NULL DEFAULT '',
    nameofdeposit text NOT NULL DEFAULT '',
    account text NOT NULL DEFAULT '',
    cardid text NOT NULL DEFAULT '',
    name text NOT NULL DEFAULT '',
    lock integer NOT NULL DEFAULT 0,
    payid integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS giftcard_shop (
    id serial PRIMARY KEY,
    cardinfo text NOT NULL DEFAULT '',
    rebateval double precision NOT NULL DEFAULT 0,
    points integer NOT NULL DEFAULT 0,
    num integer NOT NULL DEFAULT 0,
    period timestamp,
    days integer NOT NULL DEFAULT 0,
    shopid integer NOT NULL DEFAULT 0,
    picurl text NOT NULL DEFAULT '',
    remark text NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS giftcard_user (
    id serial PRIMARY KEY,
    userid integer NOT NULL DEFAULT 0,
    shopcardid integer NOT NULL DEFAULT 0,
    cardtype integer NOT NULL DEFAULT 1,
    remark text NOT NULL DEFAULT '',
    confirmstate integer NOT NULL DEFAULT 0,
    confirmdata timestamp,
    state integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS honor (
    id serial PRIMARY KEY,
    userid integer NOT NULL DEFAULT 0,
    honormoney double precision NOT NULL DEFAULT 0,
    fee double precision NOT NULL DEFAULT 0,
    payinfo text NOT NULL DEFAULT '',
    state integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS red_envelope (
    id serial PRIMARY KEY,
    userid integer NOT NULL DEFAULT 0,
    rebateid integer NOT NULL DEFAULT 0,
    redenvelope text NOT NULL DEFAULT '',
    deducfee double precision NOT NULL DEFAULT 0,
    remark text NOT NULL DEFAULT '',
    type integer NOT NULL DEFAULT 0,
    orderstate integer NOT NULL DEFAULT 0,
    adminid integer NOT NULL DEFAULT 0,
    paydata timestamp,
    createtime timestamp NOT NULL DEFAULT now()
);

CREATE TABLE IF NOT EXISTS payment (
    id serial PRIMARY KEY,
    userid integer NOT NULL DEFAULT 0,
    payplatid integer NOT NULL DEFAULT 0,
    paymentnum text NOT NULL DEFAULT '',
    moneypay numeric(18,2) NOT NULL DEFAULT 0,
    moneytrue numeric(18,2) NOT NULL DEFAULT 0,
    paytime timestamp,
    successtime timestamp,
    status integer NOT NULL DEFAULT 0,
    platforminfo text NOT NULL DEFAULT '',
    remark text NOT NULL DEFAULT ''
);

-- password: StringHelper.MD5 of the password (32 lower-case hex digits)
-- permissions: comma-separated codes, e.g. 'ADManage'
CREATE TABLE IF NOT EXISTS admin (
    adminid serial PRIMARY KEY,
    adminname text NOT NULL UNIQUE,
    password text NOT NULL DEFAULT '',
    permissions text NOT NULL DEFAULT ''
);

CREATE TABLE IF NOT EXISTS site_text_adv (
    id serial PRIMARY KEY,
    title text NOT NULL DEFAULT '',
    url text NOT NULL DEFAULT '',
    content text NOT NULL DEFAULT '',
    shopid integer NOT NULL DEFAULT 0,
    rebate text NOT NULL DEFAULT '',
    linktarget integer NOT NULL DEFAULT 0,
    addtime timestamp NOT NULL DEFAULT now(),
    type integer NOT NULL DEFAULT 1
);

CREATE TABLE IF NOT EXISTS site_pic_adv (
    id serial PRIMARY KEY,
    zonename text NOT NULL DEFAULT '',
    zonejsname text NOT NULL DEFAULT '',
    zoneintro text NOT NULL DEFAULT '',
    zonewidth integer NOT NULL DEFAULT 0,
    zoneheight integer NOT NULL DEFAULT 0,
    url text NOT NULL DEFAULT '',
    zonetype integer NOT NULL DEFAULT 0,
    pictitle text NOT NULL DEFAULT '',
    advpic text NOT NULL DEFAULT '',
    advname text NOT NULL DEFAULT '',
    defaultsetting boolean NOT NULL DEFAULT false,
    zonesetting text NOT NULL DEFAULT '',
    tiknum integer NOT NULL DEFAULT 0,
    advtype integer NOT NULL DEFAULT 1,
    addtime timestamp NOT NULL DEFAULT now(),
    pheight double precision NOT NULL DEFAULT 0,
    pwidth double precision NOT NULL DEFAULT 0,
    linktarget integer NOT NULL DEFAULT 0
);
