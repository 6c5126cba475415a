-- 账套数据库的表和固定数据（MainClass.chuShiHuaZhiDing 执行；可重复执行，只补缺少的表和行）
-- 除 id 外各列均为文本：程序以文本写入，在程序中换算数值

-- 入库单（danjuxuhao='0' 为单据头，'1'..n 为明细；shenhe '0' 待审 '1' 已审 '2' 拒审；kucun 为该明细剩余库存）
CREATE TABLE IF NOT EXISTS ruku (
    id serial PRIMARY KEY,
    danjubianhao text, gongyingshang text, lianxiren text, rukushijian text, jingshouren text,
    benciyingfu text, fukuanzhanghu text, zhifufangshi text, danjubeizhu text, bianhao text,
    shangpinmingcheng text, guige text, shangpinleibie text, danwei text, shuliang text, danjia text,
    zhekoulv text, shuilv text, hanshuijia text, shuie text, zongjine text, qitafeiyong text,
    chukudanjia text, beizhu text, danjuxuhao text, cangkumingcheng text, kucun text, dayinfou text,
    xingzhi text, tiaoxingma text, shenhe text, xiangxibeizhu text
);

-- 出库单（laizidanju/laizidanjuxuhao 为来源入库单及明细）
CREATE TABLE IF NOT EXISTS chuku (
    id serial PRIMARY KEY,
    danjubianhao text, kehumingcheng text, kehudianhua text, chukushijian text, jingshouren text,
    benciheji text, zhifufangshi text, danjubeizhu text, bianhao text, shangpinmingcheng text,
    guige text, shangpinleibie text, danwei text, shuliang text, danjia text, shuilv text,
    hanshuijia text, shuie text, zongjine text, chukudanjia text, beizhu text, danjuxuhao text,
    cangkumingcheng text, dayinfou text, xingzhi text, tiaoxingma text, shenhe text,
    xiangxibeizhu text, laizidanju text, laizidanjuxuhao text
);

-- 系统设置（id 1 入库单据编号，id 2 出库单据编号）
CREATE TABLE IF NOT EXISTS systemset (
    id serial PRIMARY KEY,
    shuliangxiaoshuweishu text, jiagexiaoshuweishu text, zhangdanbianhaogeshi text,
    qianzhui text, zhongzhui text, houzhui text
);

CREATE TABLE IF NOT EXISTS addproduct (
    id serial PRIMARY KEY,
    shangpinming text, bianhao text, xingzhi text, shangpinleibie text, guige text, danwei text,
    tiaoxingma text, chukujia text, beizhu text
);

-- 商品类别树（dengji 为上级 id，'0' 为根）
CREATE TABLE IF NOT EXISTS shangpinmingtree (
    id serial PRIMARY KEY,
    shangpinming text, dengji text, isexpand text DEFAULT '0', isselected text DEFAULT '0'
);

CREATE TABLE IF NOT EXISTS bumen (id serial PRIMARY KEY, bumenmingcheng text, beizhu text);
CREATE TABLE IF NOT EXISTS cangku (id serial PRIMARY KEY, cangkumingcheng text);
CREATE TABLE IF NOT EXISTS danwei (id serial PRIMARY KEY, danwei text);
CREATE TABLE IF NOT EXISTS gongyinglianxi (
    id serial PRIMARY KEY, gongyingshangname text, lianxiren text, dianhua text, dizhi text, beizhu text
);
CREATE TABLE IF NOT EXISTS kehu (
    id serial PRIMARY KEY, kehuming text, dianhua text, dizhi text, shengri text, beizhu text
);
CREATE TABLE IF NOT EXISTS paper (id serial PRIMARY KEY, paperming text, chang text, kuan text);
CREATE TABLE IF NOT EXISTS qiyexinxi (
    id serial PRIMARY KEY, qiyemingcheng text, dianhua text, dizhi text, rudanjushuoming text, chudanjushuoming text
);
CREATE TABLE IF NOT EXISTS zhanghuxinxi (id serial PRIMARY KEY, zhanghao text, beizhu text);

-- 支付方式（ZhiFuFangShi 窗口维护，选中的名称写入单据的 zhifufangshi）
CREATE TABLE IF NOT EXISTS zhifufangshi (id serial PRIMARY KEY, zhifufangshi text);

-- 账套（zhangtaobianhao 为该账套的数据库名；jiezhuanfou '1' 为已结转）
CREATE TABLE IF NOT EXISTS zhangtao (
    id serial PRIMARY KEY, zhangtao text, zhangtaobianhao text, jiezhuanfou text DEFAULT '0'
);

-- 操作员（password 为 MD5(密码+"1") 的十六进制；qiyong 'Y' 启用 'N' 停用）
CREATE TABLE IF NOT EXISTS adminuser (
    id serial PRIMARY KEY, username text, password text, bumen text, qiyong text, shengri text,
    beizhu text, denglushijian text, dengludizhi text, denglumac text
);

-- 操作日志
CREATE TABLE IF NOT EXISTS rizhi (
    id serial PRIMARY KEY, caozuoren text, caozuoriqi text, ip text, mac text, caozuozhiling text
);

-- 固定数据
INSERT INTO systemset (id, shuliangxiaoshuweishu, jiagexiaoshuweishu, zhangdanbianhaogeshi, qianzhui, zhongzhui, houzhui)
    SELECT 1, '2', '2', '前缀+年月日+0000递增', 'RK', '20000101', '0001' WHERE NOT EXISTS (SELECT 1 FROM systemset WHERE id = 1);
INSERT INTO systemset (id, shuliangxiaoshuweishu, jiagexiaoshuweishu, zhangdanbianhaogeshi, qianzhui, zhongzhui, houzhui)
    SELECT 2, '2', '2', '前缀+年月日+0000递增', 'CK', '20000101', '0001' WHERE NOT EXISTS (SELECT 1 FROM systemset WHERE id = 2);
SELECT setval(pg_get_serial_sequence('systemset', 'id'), (SELECT max(id) FROM systemset));

INSERT INTO qiyexinxi (id, qiyemingcheng, dianhua, dizhi, rudanjushuoming, chudanjushuoming)
    SELECT 1, '', '', '', '', '' WHERE NOT EXISTS (SELECT 1 FROM qiyexinxi WHERE id = 1);
SELECT setval(pg_get_serial_sequence('qiyexinxi', 'id'), (SELECT max(id) FROM qiyexinxi));

INSERT INTO paper (paperming, chang, kuan)
    SELECT 'A4 29.7x21', '29.7', '21' WHERE NOT EXISTS (SELECT 1 FROM paper WHERE paperming = 'A4 29.7x21');

-- 管理员 admin，初始密码 admin（登录后在操作员管理中修改）
INSERT INTO adminuser (username, password, bumen, qiyong, shengri, beizhu)
    SELECT 'admin', 'e00cf25ad42683b3df678c61f42c6bda', '', 'Y', '', '' WHERE NOT EXISTS (SELECT 1 FROM adminuser WHERE username = 'admin');
