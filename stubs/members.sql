-- Stand-in for the host site's members, loaded by start.sh after App_Data/schema.sql:
-- one admin (admin / admin888, permission ADManage), the member groups (group 2 with its
-- rebate rate), a few members, and one member page whose owner and parent receive site rebates.
INSERT INTO admin (adminid, adminname, password, permissions)
VALUES (1, 'admin', md5('admin888'), 'ADManage') ON CONFLICT DO NOTHING;
SELECT setval(pg_get_serial_sequence('admin', 'adminid'), GREATEST((SELECT MAX(adminid) FROM admin), 1));

INSERT INTO user_groups (groupid, groupname, rebaterate) VALUES
  (1, '普通会员', 0.5),
  (2, '黄钻会员', 0.7)
ON CONFLICT DO NOTHING;
SELECT setval(pg_get_serial_sequence('user_groups', 'groupid'), GREATEST((SELECT MAX(groupid) FROM user_groups), 1));

INSERT INTO users (userid, username, groupid, rebatesbalance, siterebatebalance, pageid, userexp) VALUES
  (1, 'zhangsan', 1, 0, 0, 1, 500),
  (2, 'lisi', 2, 0, 0, 0, 300),
  (3, 'wangwu', 1, 0, 0, 0, 100),
  (4, 'zhaoliu', 2, 0, 0, 1, 800)
ON CONFLICT DO NOTHING;
SELECT setval(pg_get_serial_sequence('users', 'userid'), GREATEST((SELECT MAX(userid) FROM users), 1));

-- page 1 belongs to lisi (2); its parent is wangwu (3)
INSERT INTO user_pages (id, userid, parentuserid) VALUES (1, 2, 3) ON CONFLICT DO NOTHING;
SELECT setval(pg_get_serial_sequence('user_pages', 'id'), GREATEST((SELECT MAX(id) FROM user_pages), 1));
