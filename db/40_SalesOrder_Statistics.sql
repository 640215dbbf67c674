-- SalesOrder/Statistics (销售管理 / 销售统计): the menu rows of its 22 entry pages (numbers 4500-4522:
-- the code names none) and the first position's right to them.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4500, 1006, N'销售统计', 25, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'销售增长、销量、排名、比率和目标达成的统计打印'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1006
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4501, 4500, N'销售增长 (区域)', 1, 1, g.层次 + 1, N'SalesOrder/Statistics/increasearea.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按地区统计本年与上年各月的销售增长'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4502, 4500, N'销售增长 (类别)', 2, 1, g.层次 + 1, N'SalesOrder/Statistics/increaseclass.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按产品类别统计销售增长'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4503, 4500, N'销售增长 (客户)', 3, 1, g.层次 + 1, N'SalesOrder/Statistics/increaseclient.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按客户统计销售增长'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4504, 4500, N'销售增长 (业务员)', 4, 1, g.层次 + 1, N'SalesOrder/Statistics/increasepersonnel.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按业务员统计销售增长'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4505, 4500, N'销售增长 (产品)', 5, 1, g.层次 + 1, N'SalesOrder/Statistics/increaseproduct.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按产品统计销售增长'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4506, 4500, N'客户销量统计', 6, 1, g.层次 + 1, N'SalesOrder/Statistics/lotclient.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按客户统计销售数量和金额'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4507, 4500, N'产品销量统计', 7, 1, g.层次 + 1, N'SalesOrder/Statistics/lotproduct.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按产品统计销售数量和金额'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4508, 4500, N'销售排名 (区域)', 8, 1, g.层次 + 1, N'SalesOrder/Statistics/placearea.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按地区统计各月销售排名'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4509, 4500, N'销售排名 (产品类型)', 9, 1, g.层次 + 1, N'SalesOrder/Statistics/placeclass.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按产品类型统计销售排名'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4510, 4500, N'销售排名 (客户)', 10, 1, g.层次 + 1, N'SalesOrder/Statistics/placeclient.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按客户统计各月销售排名'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4511, 4500, N'销售排名 (业务员)', 11, 1, g.层次 + 1, N'SalesOrder/Statistics/placepersonnel.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按业务员统计销售排名'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4512, 4500, N'销售排名 (产品)', 12, 1, g.层次 + 1, N'SalesOrder/Statistics/placeproduct.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按产品统计销售排名'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4513, 4500, N'销售比率 (地区)', 13, 1, g.层次 + 1, N'SalesOrder/Statistics/ratearea.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按地区统计销售比率'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4514, 4500, N'销售比率 (类别)', 14, 1, g.层次 + 1, N'SalesOrder/Statistics/rateclass.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按产品类别统计销售比率'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4515, 4500, N'销售比率 (客户)', 15, 1, g.层次 + 1, N'SalesOrder/Statistics/rateclient.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按客户统计销售比率'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4516, 4500, N'销售比率 (业务员)', 16, 1, g.层次 + 1, N'SalesOrder/Statistics/ratepersonnel.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按业务员统计销售比率'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4517, 4500, N'销售比率 (产品)', 17, 1, g.层次 + 1, N'SalesOrder/Statistics/rateproduct.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按产品统计销售比率'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4518, 4500, N'目标达成 (地区)', 18, 1, g.层次 + 1, N'SalesOrder/Statistics/succeedarea.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按地区统计销售目标达成'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4519, 4500, N'目标达成 (产品类别)', 19, 1, g.层次 + 1, N'SalesOrder/Statistics/succeedclass.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按产品类别统计销售目标达成'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4520, 4500, N'目标达成 (客户)', 20, 1, g.层次 + 1, N'SalesOrder/Statistics/succeedclient.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按客户统计销售目标达成'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4521, 4500, N'目标达成 (业务员)', 21, 1, g.层次 + 1, N'SalesOrder/Statistics/succeedpersonnel.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按业务员统计销售目标达成'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
UNION ALL
SELECT 4522, 4500, N'目标达成 (产品)', 22, 1, g.层次 + 1, N'SalesOrder/Statistics/succeedproduct.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按产品统计销售目标达成'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4500
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 4500 AND 4522
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO

-- XS_Statistics_successproduct (目标达成 (产品), succeedproduct_main): the rows of 销售订单_产品分析 (filled by
-- 销售目标 / 收集实绩) in the product range and the year/month range, target against actual. @a_type is
-- the 1-based choice of the page's RadioButtonList1: '2' compares quantities (预计销售数量/销售数量),
-- any other value amounts (预计销售金额/销售金额). The caller only tests whether a row comes back.
CREATE PROCEDURE XS_Statistics_successproduct
	@a_type nchar(1),
	@a_startid nvarchar(20),
	@a_endid nvarchar(20),
	@a_startmonth int,
	@a_endmonth int,
	@a_startyear int,
	@a_endyear int
AS
BEGIN
	SELECT p.物料编号, p.年, p.月,
		CASE WHEN @a_type = '2' THEN ISNULL(p.预计销售数量, 0) ELSE ISNULL(p.预计销售金额, 0) END AS 目标,
		CASE WHEN @a_type = '2' THEN ISNULL(p.销售数量, 0) ELSE ISNULL(p.销售金额, 0) END AS 实绩
	FROM 销售订单_产品分析 p
	WHERE p.物料编号 >= @a_startid AND p.物料编号 <= @a_endid
		AND p.年 * 100 + p.月 >= @a_startyear * 100 + @a_startmonth
		AND p.年 * 100 + p.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY p.物料编号, p.年, p.月
END
GO

-- XS_Statistics_successpersonnel (目标达成 (业务员), succeedpersonnel_main): as XS_Statistics_successproduct, over 销售订单_人员分析 by 销售员.
CREATE PROCEDURE XS_Statistics_successpersonnel
	@a_type char(1),
	@a_startid nvarchar(8),
	@a_endid nvarchar(8),
	@a_startmonth smallint,
	@a_endmonth smallint,
	@a_startyear smallint,
	@a_endyear smallint
AS
BEGIN
	SELECT t.销售员, t.年, t.月,
		CASE WHEN @a_type = '2' THEN ISNULL(t.预计销售数量, 0) ELSE ISNULL(t.预计销售金额, 0) END AS 目标,
		CASE WHEN @a_type = '2' THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END AS 实绩
	FROM 销售订单_人员分析 t
	WHERE t.销售员 >= @a_startid AND t.销售员 <= @a_endid
		AND t.年 * 100 + t.月 >= @a_startyear * 100 + @a_startmonth
		AND t.年 * 100 + t.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY t.销售员, t.年, t.月
END
GO

-- XS_Statistics_successproductclass (目标达成 (产品类别), succeedclass_main): as XS_Statistics_successproduct, over 销售订单_商品代码 by 商品代码.
CREATE PROCEDURE XS_Statistics_successproductclass
	@a_type char(1),
	@a_startid nvarchar(16),
	@a_endid nvarchar(16),
	@a_startmonth smallint,
	@a_endmonth smallint,
	@a_startyear smallint,
	@a_endyear smallint
AS
BEGIN
	SELECT t.商品代码, t.年, t.月,
		CASE WHEN @a_type = '2' THEN ISNULL(t.预计销售数量, 0) ELSE ISNULL(t.预计销售金额, 0) END AS 目标,
		CASE WHEN @a_type = '2' THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END AS 实绩
	FROM 销售订单_商品代码 t
	WHERE t.商品代码 >= @a_startid AND t.商品代码 <= @a_endid
		AND t.年 * 100 + t.月 >= @a_startyear * 100 + @a_startmonth
		AND t.年 * 100 + t.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY t.商品代码, t.年, t.月
END
GO

-- XS_Statistics_successarea (succeedarea_main): the rows of 销售订单_地区分析 in the area range and the year/month range, target against actual
-- (amounts: the table keeps no sold quantity). @a_type is the 1-based choice of RadioButtonList1 (which of the four
-- statistics); the procedure name already gives it. The caller only tests whether a row comes back.
CREATE PROCEDURE XS_Statistics_successarea
	@a_type char(1),
	@a_startid nvarchar(12),
	@a_endid nvarchar(12),
	@a_startmonth smallint,
	@a_endmonth smallint,
	@a_startyear smallint,
	@a_endyear smallint
AS
BEGIN
	SELECT t.地区编号, t.年, t.月,
		ISNULL(t.预计销售金额, 0) AS 目标,
		ISNULL(t.销售金额, 0) AS 实绩
	FROM 销售订单_地区分析 t
	WHERE t.地区编号 >= @a_startid AND t.地区编号 <= @a_endid
		AND t.年 * 100 + t.月 >= @a_startyear * 100 + @a_startmonth
		AND t.年 * 100 + t.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY t.地区编号, t.年, t.月
END
GO

-- XS_Statistics_successarea_product (succeedarea_main): as XS_Statistics_successarea, over 销售订单_地区产品 by area and product.
CREATE PROCEDURE XS_Statistics_successarea_product
	@a_type char(1),
	@a_startid nvarchar(12),
	@a_endid nvarchar(12),
	@a_startid_product nvarchar(20),
	@a_endid_product nvarchar(20),
	@a_startmonth smallint,
	@a_endmonth smallint,
	@a_startyear smallint,
	@a_endyear smallint
AS
BEGIN
	SELECT t.地区编号, t.物料编号, t.年, t.月,
		ISNULL(t.预计销售金额, 0) AS 目标,
		ISNULL(t.销售金额, 0) AS 实绩
	FROM 销售订单_地区产品 t
	WHERE t.地区编号 >= @a_startid AND t.地区编号 <= @a_endid
		AND t.物料编号 >= @a_startid_product AND t.物料编号 <= @a_endid_product
		AND t.年 * 100 + t.月 >= @a_startyear * 100 + @a_startmonth
		AND t.年 * 100 + t.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY t.地区编号, t.物料编号, t.年, t.月
END
GO

-- XS_Statistics_successarea_productclass (succeedarea_main): as XS_Statistics_successarea, over 销售订单_地区商品 by area and product class.
CREATE PROCEDURE XS_Statistics_successarea_productclass
	@a_type char(1),
	@a_startid nvarchar(12),
	@a_endid nvarchar(12),
	@a_startid_productclass nvarchar(16),
	@a_endid_productclass nvarchar(16),
	@a_startmonth smallint,
	@a_endmonth smallint,
	@a_startyear smallint,
	@a_endyear smallint
AS
BEGIN
	SELECT t.地区编号, t.商品代码, t.年, t.月,
		ISNULL(t.预计销售金额, 0) AS 目标,
		ISNULL(t.销售金额, 0) AS 实绩
	FROM 销售订单_地区商品 t
	WHERE t.地区编号 >= @a_startid AND t.地区编号 <= @a_endid
		AND t.商品代码 >= @a_startid_productclass AND t.商品代码 <= @a_endid_productclass
		AND t.年 * 100 + t.月 >= @a_startyear * 100 + @a_startmonth
		AND t.年 * 100 + t.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY t.地区编号, t.商品代码, t.年, t.月
END
GO

-- XS_Statistics_successarea_sales (succeedarea_main): as XS_Statistics_successarea, over 销售订单_地区人员 by area and salesperson.
CREATE PROCEDURE XS_Statistics_successarea_sales
	@a_type char(1),
	@a_startid nvarchar(12),
	@a_endid nvarchar(12),
	@a_startid_sales nvarchar(16),
	@a_endid_sales nvarchar(16),
	@a_startmonth smallint,
	@a_endmonth smallint,
	@a_startyear smallint,
	@a_endyear smallint
AS
BEGIN
	SELECT t.地区编号, t.销售员, t.年, t.月,
		ISNULL(t.预计销售金额, 0) AS 目标,
		ISNULL(t.销售金额, 0) AS 实绩
	FROM 销售订单_地区人员 t
	WHERE t.地区编号 >= @a_startid AND t.地区编号 <= @a_endid
		AND t.销售员 >= @a_startid_sales AND t.销售员 <= @a_endid_sales
		AND t.年 * 100 + t.月 >= @a_startyear * 100 + @a_startmonth
		AND t.年 * 100 + t.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY t.地区编号, t.销售员, t.年, t.月
END
GO

-- XS_Statistics_successclient (succeedclient_main): as XS_Statistics_successproduct, over 销售订单_客户货币 by customer and currency;
-- an empty @a_currency takes every currency.
CREATE PROCEDURE XS_Statistics_successclient
	@a_type char(1),
	@a_startid nvarchar(12),
	@a_endid nvarchar(12),
	@a_currency nvarchar(8),
	@a_startmonth smallint,
	@a_endmonth smallint,
	@a_startyear smallint,
	@a_endyear smallint
AS
BEGIN
	SELECT t.客户编号, t.货币名称, t.年, t.月,
		CASE WHEN @a_type = '2' THEN ISNULL(t.预计销售数量, 0) ELSE ISNULL(t.预计销售金额, 0) END AS 目标,
		CASE WHEN @a_type = '2' THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END AS 实绩
	FROM 销售订单_客户货币 t
	WHERE t.客户编号 >= @a_startid AND t.客户编号 <= @a_endid
		AND (@a_currency = N'' OR t.货币名称 = @a_currency)
		AND t.年 * 100 + t.月 >= @a_startyear * 100 + @a_startmonth
		AND t.年 * 100 + t.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY t.客户编号, t.货币名称, t.年, t.月
END
GO

-- XS_Statistics_successclient_product (succeedclient_main): as XS_Statistics_successclient, over 销售订单_客户产品 by customer and product.
CREATE PROCEDURE XS_Statistics_successclient_product
	@a_type char(1),
	@a_startid nvarchar(12),
	@a_endid nvarchar(12),
	@a_startid_product nvarchar(20),
	@a_endid_product nvarchar(20),
	@a_currency nvarchar(8),
	@a_startmonth smallint,
	@a_endmonth smallint,
	@a_startyear smallint,
	@a_endyear smallint
AS
BEGIN
	SELECT t.客户编号, t.物料编号, t.货币名称, t.年, t.月,
		CASE WHEN @a_type = '2' THEN ISNULL(t.预计销售数量, 0) ELSE ISNULL(t.预计销售金额, 0) END AS 目标,
		CASE WHEN @a_type = '2' THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END AS 实绩
	FROM 销售订单_客户产品 t
	WHERE t.客户编号 >= @a_startid AND t.客户编号 <= @a_endid
		AND t.物料编号 >= @a_startid_product AND t.物料编号 <= @a_endid_product
		AND (@a_currency = N'' OR t.货币名称 = @a_currency)
		AND t.年 * 100 + t.月 >= @a_startyear * 100 + @a_startmonth
		AND t.年 * 100 + t.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY t.客户编号, t.物料编号, t.货币名称, t.年, t.月
END
GO

-- XS_Statistics_successclient_productclass (succeedclient_main): as XS_Statistics_successclient, over 销售订单_客户商品 by customer and product class.
CREATE PROCEDURE XS_Statistics_successclient_productclass
	@a_type char(1),
	@a_startid nvarchar(12),
	@a_endid nvarchar(12),
	@a_startid_productclass nvarchar(16),
	@a_endid_productclass nvarchar(16),
	@a_currency nvarchar(8),
	@a_startmonth smallint,
	@a_endmonth smallint,
	@a_startyear smallint,
	@a_endyear smallint
AS
BEGIN
	SELECT t.客户编号, t.商品代码, t.货币名称, t.年, t.月,
		CASE WHEN @a_type = '2' THEN ISNULL(t.预计销售数量, 0) ELSE ISNULL(t.预计销售金额, 0) END AS 目标,
		CASE WHEN @a_type = '2' THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END AS 实绩
	FROM 销售订单_客户商品 t
	WHERE t.客户编号 >= @a_startid AND t.客户编号 <= @a_endid
		AND t.商品代码 >= @a_startid_productclass AND t.商品代码 <= @a_endid_productclass
		AND (@a_currency = N'' OR t.货币名称 = @a_currency)
		AND t.年 * 100 + t.月 >= @a_startyear * 100 + @a_startmonth
		AND t.年 * 100 + t.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY t.客户编号, t.商品代码, t.货币名称, t.年, t.月
END
GO

-- XS_Statistics_successproduct_dep (succeedproduct_main): as XS_Statistics_successproduct, over 销售订单_部门产品 by department and product.
CREATE PROCEDURE XS_Statistics_successproduct_dep
	@a_type nchar(1),
	@a_startid nvarchar(20),
	@a_endid nvarchar(20),
	@a_startid_dep nvarchar(12),
	@a_endid_dep nvarchar(12),
	@a_startmonth int,
	@a_endmonth int,
	@a_startyear int,
	@a_endyear int
AS
BEGIN
	SELECT t.部门编号, t.物料编号, t.年, t.月,
		CASE WHEN @a_type = '2' THEN ISNULL(t.预计销售数量, 0) ELSE ISNULL(t.预计销售金额, 0) END AS 目标,
		CASE WHEN @a_type = '2' THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END AS 实绩
	FROM 销售订单_部门产品 t
	WHERE t.物料编号 >= @a_startid AND t.物料编号 <= @a_endid
		AND t.部门编号 >= @a_startid_dep AND t.部门编号 <= @a_endid_dep
		AND t.年 * 100 + t.月 >= @a_startyear * 100 + @a_startmonth
		AND t.年 * 100 + t.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY t.部门编号, t.物料编号, t.年, t.月
END
GO

-- XS_Statistics_successproductclass_dep (succeedclass_main): as XS_Statistics_successproductclass, over 销售订单_部门商品 by department and product class.
CREATE PROCEDURE XS_Statistics_successproductclass_dep
	@a_type char(1),
	@a_startid nvarchar(16),
	@a_endid nvarchar(16),
	@a_startid_dep nvarchar(12),
	@a_endid_dep nvarchar(12),
	@a_startmonth smallint,
	@a_endmonth smallint,
	@a_startyear smallint,
	@a_endyear smallint
AS
BEGIN
	SELECT t.部门编号, t.商品代码, t.年, t.月,
		CASE WHEN @a_type = '2' THEN ISNULL(t.预计销售数量, 0) ELSE ISNULL(t.预计销售金额, 0) END AS 目标,
		CASE WHEN @a_type = '2' THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END AS 实绩
	FROM 销售订单_部门商品 t
	WHERE t.商品代码 >= @a_startid AND t.商品代码 <= @a_endid
		AND t.部门编号 >= @a_startid_dep AND t.部门编号 <= @a_endid_dep
		AND t.年 * 100 + t.月 >= @a_startyear * 100 + @a_startmonth
		AND t.年 * 100 + t.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY t.部门编号, t.商品代码, t.年, t.月
END
GO

-- XS_Statistics_successpersonnel_product (succeedpersonnel_main): as XS_Statistics_successpersonnel, over 销售订单_人员产品 by salesperson and product.
CREATE PROCEDURE XS_Statistics_successpersonnel_product
	@a_type char(1),
	@a_startid nvarchar(8),
	@a_endid nvarchar(8),
	@a_startid_product nvarchar(20),
	@a_endid_product nvarchar(20),
	@a_startmonth smallint,
	@a_endmonth smallint,
	@a_startyear smallint,
	@a_endyear smallint
AS
BEGIN
	SELECT t.销售员, t.物料编号, t.年, t.月,
		CASE WHEN @a_type = '2' THEN ISNULL(t.预计销售数量, 0) ELSE ISNULL(t.预计销售金额, 0) END AS 目标,
		CASE WHEN @a_type = '2' THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END AS 实绩
	FROM 销售订单_人员产品 t
	WHERE t.销售员 >= @a_startid AND t.销售员 <= @a_endid
		AND t.物料编号 >= @a_startid_product AND t.物料编号 <= @a_endid_product
		AND t.年 * 100 + t.月 >= @a_startyear * 100 + @a_startmonth
		AND t.年 * 100 + t.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY t.销售员, t.物料编号, t.年, t.月
END
GO

-- XS_Statistics_successpersonnel_productclass (succeedpersonnel_main): as XS_Statistics_successpersonnel, over 销售订单_人员商品 by salesperson and product class.
CREATE PROCEDURE XS_Statistics_successpersonnel_productclass
	@a_type char(1),
	@a_startid nvarchar(8),
	@a_endid nvarchar(8),
	@a_startid_productclass nvarchar(16),
	@a_endid_productclass nvarchar(16),
	@a_startmonth smallint,
	@a_endmonth smallint,
	@a_startyear smallint,
	@a_endyear smallint
AS
BEGIN
	SELECT t.销售员, t.商品代码, t.年, t.月,
		CASE WHEN @a_type = '2' THEN ISNULL(t.预计销售数量, 0) ELSE ISNULL(t.预计销售金额, 0) END AS 目标,
		CASE WHEN @a_type = '2' THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END AS 实绩
	FROM 销售订单_人员商品 t
	WHERE t.销售员 >= @a_startid AND t.销售员 <= @a_endid
		AND t.商品代码 >= @a_startid_productclass AND t.商品代码 <= @a_endid_productclass
		AND t.年 * 100 + t.月 >= @a_startyear * 100 + @a_startmonth
		AND t.年 * 100 + t.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY t.销售员, t.商品代码, t.年, t.月
END
GO

-- XS_Statistics_qtymon_placearea (placearea_main): the areas' sales of each month in the area range and the year/month range (销售订单_地区分析),
-- highest first within the month. @place_manner (ddlPlace) and @choose_type (rbtnType: 数量, 金额), both 1-based, choose
-- the report's layout (placearea_CR*.rpt); the area tables keep amounts only. The caller only tests whether a row comes back.
CREATE PROCEDURE XS_Statistics_qtymon_placearea
	@place_manner int,
	@choose_type int,
	@a_startid nchar(12),
	@a_endid nchar(12),
	@a_startmonth int,
	@a_endmonth int,
	@a_startyear int,
	@a_endyear int
AS
BEGIN
	SELECT t.年, t.月, t.地区编号, SUM(ISNULL(t.销售金额, 0)) AS 排名值
	FROM 销售订单_地区分析 t
	WHERE t.地区编号 >= RTRIM(@a_startid) AND t.地区编号 <= RTRIM(@a_endid)
		AND t.年 * 100 + t.月 >= @a_startyear * 100 + @a_startmonth
		AND t.年 * 100 + t.月 <= @a_endyear * 100 + @a_endmonth
	GROUP BY t.年, t.月, t.地区编号
	ORDER BY t.年, t.月, SUM(ISNULL(t.销售金额, 0)) DESC
END
GO

-- XS_Statistics_qtymon_placearea_product (placearea_main): as XS_Statistics_qtymon_placearea, over 销售订单_地区产品 by area and product.
CREATE PROCEDURE XS_Statistics_qtymon_placearea_product
	@place_manner int,
	@choose_type int,
	@a_startid nchar(12),
	@a_endid nchar(12),
	@a_startid_product nchar(12),
	@a_endid_product nchar(12),
	@a_startmonth int,
	@a_endmonth int,
	@a_startyear int,
	@a_endyear int
AS
BEGIN
	SELECT t.年, t.月, t.地区编号, t.物料编号, SUM(ISNULL(t.销售金额, 0)) AS 排名值
	FROM 销售订单_地区产品 t
	WHERE t.地区编号 >= RTRIM(@a_startid) AND t.地区编号 <= RTRIM(@a_endid)
		AND t.物料编号 >= RTRIM(@a_startid_product) AND t.物料编号 <= RTRIM(@a_endid_product)
		AND t.年 * 100 + t.月 >= @a_startyear * 100 + @a_startmonth
		AND t.年 * 100 + t.月 <= @a_endyear * 100 + @a_endmonth
	GROUP BY t.年, t.月, t.地区编号, t.物料编号
	ORDER BY t.年, t.月, SUM(ISNULL(t.销售金额, 0)) DESC
END
GO

-- XS_Statistics_qtymon_placearea_productclass (placearea_main): as XS_Statistics_qtymon_placearea, over 销售订单_地区商品 by area and product class.
CREATE PROCEDURE XS_Statistics_qtymon_placearea_productclass
	@place_manner int,
	@choose_type int,
	@a_startid nchar(12),
	@a_endid nchar(12),
	@a_startid_productclass nchar(16),
	@a_endid_productclass nchar(16),
	@a_startmonth int,
	@a_endmonth int,
	@a_startyear int,
	@a_endyear int
AS
BEGIN
	SELECT t.年, t.月, t.地区编号, t.商品代码, SUM(ISNULL(t.销售金额, 0)) AS 排名值
	FROM 销售订单_地区商品 t
	WHERE t.地区编号 >= RTRIM(@a_startid) AND t.地区编号 <= RTRIM(@a_endid)
		AND t.商品代码 >= RTRIM(@a_startid_productclass) AND t.商品代码 <= RTRIM(@a_endid_productclass)
		AND t.年 * 100 + t.月 >= @a_startyear * 100 + @a_startmonth
		AND t.年 * 100 + t.月 <= @a_endyear * 100 + @a_endmonth
	GROUP BY t.年, t.月, t.地区编号, t.商品代码
	ORDER BY t.年, t.月, SUM(ISNULL(t.销售金额, 0)) DESC
END
GO

-- XS_Statistics_qtymon_placeclient (placeclient_mian): as XS_Statistics_qtymon_placearea, over 销售订单_客户货币 by customer
-- and currency: @choose_type (rbtnType: 数量, 金额) '1' ranks by quantity, else by amount; an empty @a_currency takes every currency.
CREATE PROCEDURE XS_Statistics_qtymon_placeclient
	@place_manner char(1),
	@choose_type char(1),
	@a_currency varchar(10),
	@a_startid varchar(12),
	@a_endid varchar(12),
	@a_startmonth int,
	@a_endmonth int,
	@a_startyear int,
	@a_endyear int
AS
BEGIN
	SELECT t.年, t.月, t.客户编号, t.货币名称, SUM(CASE WHEN @choose_type = '1' THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) AS 排名值
	FROM 销售订单_客户货币 t
	WHERE t.客户编号 >= RTRIM(@a_startid) AND t.客户编号 <= RTRIM(@a_endid)
		AND (RTRIM(@a_currency) = '' OR t.货币名称 = RTRIM(@a_currency))
		AND t.年 * 100 + t.月 >= @a_startyear * 100 + @a_startmonth
		AND t.年 * 100 + t.月 <= @a_endyear * 100 + @a_endmonth
	GROUP BY t.年, t.月, t.客户编号, t.货币名称
	ORDER BY t.年, t.月, SUM(CASE WHEN @choose_type = '1' THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) DESC
END
GO

-- XS_Statistics_qtymon_placeclient_product (placeclient_mian): as XS_Statistics_qtymon_placeclient, over 销售订单_客户产品 by customer and product.
CREATE PROCEDURE XS_Statistics_qtymon_placeclient_product
	@place_manner char(1),
	@choose_type char(1),
	@a_currency varchar(10),
	@a_startid varchar(12),
	@a_endid varchar(12),
	@a_startid_product varchar(12),
	@a_endid_product varchar(12),
	@a_startmonth int,
	@a_endmonth int,
	@a_startyear int,
	@a_endyear int
AS
BEGIN
	SELECT t.年, t.月, t.客户编号, t.物料编号, t.货币名称, SUM(CASE WHEN @choose_type = '1' THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) AS 排名值
	FROM 销售订单_客户产品 t
	WHERE t.客户编号 >= RTRIM(@a_startid) AND t.客户编号 <= RTRIM(@a_endid)
		AND t.物料编号 >= RTRIM(@a_startid_product) AND t.物料编号 <= RTRIM(@a_endid_product)
		AND (RTRIM(@a_currency) = '' OR t.货币名称 = RTRIM(@a_currency))
		AND t.年 * 100 + t.月 >= @a_startyear * 100 + @a_startmonth
		AND t.年 * 100 + t.月 <= @a_endyear * 100 + @a_endmonth
	GROUP BY t.年, t.月, t.客户编号, t.物料编号, t.货币名称
	ORDER BY t.年, t.月, SUM(CASE WHEN @choose_type = '1' THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) DESC
END
GO

-- XS_Statistics_qtymon_placeclient_productclass (placeclient_mian): as XS_Statistics_qtymon_placeclient, over 销售订单_客户商品 by customer and product class.
CREATE PROCEDURE XS_Statistics_qtymon_placeclient_productclass
	@place_manner char(1),
	@choose_type char(1),
	@a_currency varchar(10),
	@a_startid varchar(12),
	@a_endid varchar(12),
	@a_startid_productclass varchar(16),
	@a_endid_productclass varchar(16),
	@a_startmonth int,
	@a_endmonth int,
	@a_startyear int,
	@a_endyear int
AS
BEGIN
	SELECT t.年, t.月, t.客户编号, t.商品代码, t.货币名称, SUM(CASE WHEN @choose_type = '1' THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) AS 排名值
	FROM 销售订单_客户商品 t
	WHERE t.客户编号 >= RTRIM(@a_startid) AND t.客户编号 <= RTRIM(@a_endid)
		AND t.商品代码 >= RTRIM(@a_startid_productclass) AND t.商品代码 <= RTRIM(@a_endid_productclass)
		AND (RTRIM(@a_currency) = '' OR t.货币名称 = RTRIM(@a_currency))
		AND t.年 * 100 + t.月 >= @a_startyear * 100 + @a_startmonth
		AND t.年 * 100 + t.月 <= @a_endyear * 100 + @a_endmonth
	GROUP BY t.年, t.月, t.客户编号, t.商品代码, t.货币名称
	ORDER BY t.年, t.月, SUM(CASE WHEN @choose_type = '1' THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) DESC
END
GO

-- pr_product_print (placeproduct_main): each product's sales in the product range and the year/month range (销售订单_产品分析),
-- ranked: @Order (DropDownList2, 1-based) 1 by quantity, else by amount; @Type (RadioButtonList1) 0 highest first, 1 lowest
-- first. The caller only tests whether a row comes back.
CREATE PROCEDURE pr_product_print
	@Type int,
	@Order int,
	@Produce1 char(20),
	@Produce2 char(20),
	@beginMonth smallint,
	@endmonth smallint,
	@beginYear smallint,
	@endYear smallint
AS
BEGIN
	SELECT t.物料编号, SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) AS 排名值
	FROM 销售订单_产品分析 t
	WHERE t.物料编号 >= RTRIM(@Produce1) AND t.物料编号 <= RTRIM(@Produce2)
		AND t.年 * 100 + t.月 >= @beginYear * 100 + @beginMonth
		AND t.年 * 100 + t.月 <= @endYear * 100 + @endmonth
	GROUP BY t.物料编号
	ORDER BY CASE WHEN @Type = 1 THEN SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) ELSE -SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) END, t.物料编号
END
GO

-- pr_produce_Yewu (placeproduct_main): as pr_product_print, over 销售订单_人员产品; @Saler1/@Saler2 bound the salespersons.
CREATE PROCEDURE pr_produce_Yewu
	@Type int,
	@Order int,
	@Produce1 char(20),
	@Produce2 char(20),
	@Saler1 char(20),
	@Saler2 char(20),
	@beginMonth smallint,
	@endmonth smallint,
	@beginYear smallint,
	@endYear smallint
AS
BEGIN
	SELECT t.物料编号, t.销售员, SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) AS 排名值
	FROM 销售订单_人员产品 t
	WHERE t.物料编号 >= RTRIM(@Produce1) AND t.物料编号 <= RTRIM(@Produce2)
		AND t.销售员 >= RTRIM(@Saler1) AND t.销售员 <= RTRIM(@Saler2)
		AND t.年 * 100 + t.月 >= @beginYear * 100 + @beginMonth
		AND t.年 * 100 + t.月 <= @endYear * 100 + @endmonth
	GROUP BY t.物料编号, t.销售员
	ORDER BY CASE WHEN @Type = 1 THEN SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) ELSE -SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) END, t.物料编号, t.销售员
END
GO

-- pr_produce_Kehu (placeproduct_main): as pr_product_print, over 销售订单_客户产品; @Saler1/@Saler2 bound the customers.
CREATE PROCEDURE pr_produce_Kehu
	@Type int,
	@Order int,
	@Produce1 char(20),
	@Produce2 char(20),
	@Saler1 char(20),
	@Saler2 char(20),
	@beginMonth smallint,
	@endmonth smallint,
	@beginYear smallint,
	@endYear smallint
AS
BEGIN
	SELECT t.物料编号, t.客户编号, SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) AS 排名值
	FROM 销售订单_客户产品 t
	WHERE t.物料编号 >= RTRIM(@Produce1) AND t.物料编号 <= RTRIM(@Produce2)
		AND t.客户编号 >= RTRIM(@Saler1) AND t.客户编号 <= RTRIM(@Saler2)
		AND t.年 * 100 + t.月 >= @beginYear * 100 + @beginMonth
		AND t.年 * 100 + t.月 <= @endYear * 100 + @endmonth
	GROUP BY t.物料编号, t.客户编号
	ORDER BY CASE WHEN @Type = 1 THEN SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) ELSE -SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) END, t.物料编号, t.客户编号
END
GO

-- pr_produce_Diqu (placeproduct_main): as pr_product_print, over 销售订单_地区产品 (amounts only); @Saler1/@Saler2 bound the areas.
CREATE PROCEDURE pr_produce_Diqu
	@Type int,
	@Order int,
	@Produce1 char(20),
	@Produce2 char(20),
	@Saler1 char(20),
	@Saler2 char(20),
	@beginMonth int,
	@endmonth int,
	@beginYear int,
	@endYear int
AS
BEGIN
	SELECT t.物料编号, t.地区编号, SUM(ISNULL(t.销售金额, 0)) AS 排名值
	FROM 销售订单_地区产品 t
	WHERE t.物料编号 >= RTRIM(@Produce1) AND t.物料编号 <= RTRIM(@Produce2)
		AND t.地区编号 >= RTRIM(@Saler1) AND t.地区编号 <= RTRIM(@Saler2)
		AND t.年 * 100 + t.月 >= @beginYear * 100 + @beginMonth
		AND t.年 * 100 + t.月 <= @endYear * 100 + @endmonth
	GROUP BY t.物料编号, t.地区编号
	ORDER BY CASE WHEN @Type = 1 THEN SUM(ISNULL(t.销售金额, 0)) ELSE -SUM(ISNULL(t.销售金额, 0)) END, t.物料编号, t.地区编号
END
GO

-- XS_produceType (placeclass_main): as pr_product_print, over 销售订单_商品代码 by product class.
CREATE PROCEDURE XS_produceType
	@Type int,
	@Order int,
	@Produce1 varchar(20),
	@Produce2 varchar(20),
	@beginMonth int,
	@endmonth int,
	@beginYear int,
	@endYear int
AS
BEGIN
	SELECT t.商品代码, SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) AS 排名值
	FROM 销售订单_商品代码 t
	WHERE t.商品代码 >= RTRIM(@Produce1) AND t.商品代码 <= RTRIM(@Produce2)
		AND t.年 * 100 + t.月 >= @beginYear * 100 + @beginMonth
		AND t.年 * 100 + t.月 <= @endYear * 100 + @endmonth
	GROUP BY t.商品代码
	ORDER BY CASE WHEN @Type = 1 THEN SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) ELSE -SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) END, t.商品代码
END
GO

-- XS_produceType_Yewu (placeclass_main): as XS_produceType, over 销售订单_人员商品; @Saler1/@Saler2 bound the salespersons.
CREATE PROCEDURE XS_produceType_Yewu
	@Type int,
	@Order int,
	@Produce1 varchar(20),
	@Produce2 varchar(20),
	@Saler1 varchar(20),
	@Saler2 varchar(20),
	@beginMonth int,
	@endmonth int,
	@beginYear int,
	@endYear int
AS
BEGIN
	SELECT t.商品代码, t.销售员, SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) AS 排名值
	FROM 销售订单_人员商品 t
	WHERE t.商品代码 >= RTRIM(@Produce1) AND t.商品代码 <= RTRIM(@Produce2)
		AND t.销售员 >= RTRIM(@Saler1) AND t.销售员 <= RTRIM(@Saler2)
		AND t.年 * 100 + t.月 >= @beginYear * 100 + @beginMonth
		AND t.年 * 100 + t.月 <= @endYear * 100 + @endmonth
	GROUP BY t.商品代码, t.销售员
	ORDER BY CASE WHEN @Type = 1 THEN SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) ELSE -SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) END, t.商品代码, t.销售员
END
GO

-- XS_produceType_Kehu (placeclass_main): as XS_produceType, over 销售订单_客户商品; @Saler1/@Saler2 bound the customers, @Money the currency ('ALL': every one).
CREATE PROCEDURE XS_produceType_Kehu
	@Type int,
	@Order int,
	@Produce1 varchar(20),
	@Produce2 varchar(20),
	@Saler1 varchar(20),
	@Saler2 varchar(20),
	@Money varchar(20),
	@beginMonth int,
	@endmonth int,
	@beginYear int,
	@endYear int
AS
BEGIN
	SELECT t.商品代码, t.客户编号, SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) AS 排名值
	FROM 销售订单_客户商品 t
	WHERE t.商品代码 >= RTRIM(@Produce1) AND t.商品代码 <= RTRIM(@Produce2)
		AND t.客户编号 >= RTRIM(@Saler1) AND t.客户编号 <= RTRIM(@Saler2)
		AND (@Money = 'ALL' OR t.货币名称 = @Money)
		AND t.年 * 100 + t.月 >= @beginYear * 100 + @beginMonth
		AND t.年 * 100 + t.月 <= @endYear * 100 + @endmonth
	GROUP BY t.商品代码, t.客户编号
	ORDER BY CASE WHEN @Type = 1 THEN SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) ELSE -SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) END, t.商品代码, t.客户编号
END
GO

-- XS_produceType_Diqu (placeclass_main): as XS_produceType, over 销售订单_地区商品 (amounts only); @Saler1/@Saler2 bound the areas.
CREATE PROCEDURE XS_produceType_Diqu
	@Type int,
	@Order int,
	@Produce1 varchar(20),
	@Produce2 varchar(20),
	@Saler1 varchar(20),
	@Saler2 varchar(20),
	@beginMonth int,
	@endmonth int,
	@beginYear int,
	@endYear int
AS
BEGIN
	SELECT t.商品代码, t.地区编号, SUM(ISNULL(t.销售金额, 0)) AS 排名值
	FROM 销售订单_地区商品 t
	WHERE t.商品代码 >= RTRIM(@Produce1) AND t.商品代码 <= RTRIM(@Produce2)
		AND t.地区编号 >= RTRIM(@Saler1) AND t.地区编号 <= RTRIM(@Saler2)
		AND t.年 * 100 + t.月 >= @beginYear * 100 + @beginMonth
		AND t.年 * 100 + t.月 <= @endYear * 100 + @endmonth
	GROUP BY t.商品代码, t.地区编号
	ORDER BY CASE WHEN @Type = 1 THEN SUM(ISNULL(t.销售金额, 0)) ELSE -SUM(ISNULL(t.销售金额, 0)) END, t.商品代码, t.地区编号
END
GO

-- XS_Yewu (placepersonnel_main): as pr_product_print, over 销售订单_人员分析: @Produce1/@Produce2 bound the salespersons.
CREATE PROCEDURE XS_Yewu
	@Type int,
	@Order int,
	@Produce1 char(20),
	@Produce2 char(20),
	@beginMonth smallint,
	@endmonth smallint,
	@beginYear smallint,
	@endYear smallint
AS
BEGIN
	SELECT t.销售员, SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) AS 排名值
	FROM 销售订单_人员分析 t
	WHERE t.销售员 >= RTRIM(@Produce1) AND t.销售员 <= RTRIM(@Produce2)
		AND t.年 * 100 + t.月 >= @beginYear * 100 + @beginMonth
		AND t.年 * 100 + t.月 <= @endYear * 100 + @endmonth
	GROUP BY t.销售员
	ORDER BY CASE WHEN @Type = 1 THEN SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) ELSE -SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) END, t.销售员
END
GO

-- XS_Yewu_produce (placepersonnel_main): as XS_Yewu, over 销售订单_人员产品; @Saler1/@Saler2 bound the products.
CREATE PROCEDURE XS_Yewu_produce
	@Type int,
	@Order int,
	@Produce1 char(20),
	@Produce2 char(20),
	@Saler1 char(20),
	@Saler2 char(20),
	@beginMonth int,
	@endmonth int,
	@beginYear int,
	@endYear int
AS
BEGIN
	SELECT t.销售员, t.物料编号, SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) AS 排名值
	FROM 销售订单_人员产品 t
	WHERE t.销售员 >= RTRIM(@Produce1) AND t.销售员 <= RTRIM(@Produce2)
		AND t.物料编号 >= RTRIM(@Saler1) AND t.物料编号 <= RTRIM(@Saler2)
		AND t.年 * 100 + t.月 >= @beginYear * 100 + @beginMonth
		AND t.年 * 100 + t.月 <= @endYear * 100 + @endmonth
	GROUP BY t.销售员, t.物料编号
	ORDER BY CASE WHEN @Type = 1 THEN SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) ELSE -SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) END, t.销售员, t.物料编号
END
GO

-- XS_Yewu_produceType (placepersonnel_main): as XS_Yewu, over 销售订单_人员商品; @Saler1/@Saler2 bound the product classes.
CREATE PROCEDURE XS_Yewu_produceType
	@Type int,
	@Order int,
	@Produce1 char(20),
	@Produce2 char(20),
	@Saler1 char(20),
	@Saler2 char(20),
	@beginMonth int,
	@endmonth int,
	@beginYear int,
	@endYear int
AS
BEGIN
	SELECT t.销售员, t.商品代码, SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) AS 排名值
	FROM 销售订单_人员商品 t
	WHERE t.销售员 >= RTRIM(@Produce1) AND t.销售员 <= RTRIM(@Produce2)
		AND t.商品代码 >= RTRIM(@Saler1) AND t.商品代码 <= RTRIM(@Saler2)
		AND t.年 * 100 + t.月 >= @beginYear * 100 + @beginMonth
		AND t.年 * 100 + t.月 <= @endYear * 100 + @endmonth
	GROUP BY t.销售员, t.商品代码
	ORDER BY CASE WHEN @Type = 1 THEN SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) ELSE -SUM(CASE WHEN @Order = 1 THEN ISNULL(t.销售数量, 0) ELSE ISNULL(t.销售金额, 0) END) END, t.销售员, t.商品代码
END
GO

-- XS_Statistics_increasearea (increasearea_main): each area's sales amount of each month in the month range, in @a_year and in the year
-- before (销售订单_地区分析), side by side. The caller only tests whether a row comes back.
CREATE PROCEDURE XS_Statistics_increasearea
	@a_startid nvarchar(12),
	@a_endid nvarchar(12),
	@a_startmonth smallint,
	@a_endmonth smallint,
	@a_year smallint
AS
BEGIN
	SELECT t.地区编号, t.月,
		SUM(CASE WHEN t.年 = @a_year THEN ISNULL(t.销售金额, 0) ELSE 0 END) AS 本年销售金额,
		SUM(CASE WHEN t.年 = @a_year - 1 THEN ISNULL(t.销售金额, 0) ELSE 0 END) AS 上年销售金额
	FROM 销售订单_地区分析 t
	WHERE t.地区编号 >= @a_startid AND t.地区编号 <= @a_endid
		AND t.月 >= @a_startmonth AND t.月 <= @a_endmonth
		AND t.年 >= @a_year - 1 AND t.年 <= @a_year
	GROUP BY t.地区编号, t.月
	ORDER BY t.地区编号, t.月
END
GO

-- XS_Statistics_increasearea_product (increasearea_main): as XS_Statistics_increasearea, over 销售订单_地区产品 by area and product.
CREATE PROCEDURE XS_Statistics_increasearea_product
	@a_startid nvarchar(12),
	@a_endid nvarchar(12),
	@a_startid_product nvarchar(12),
	@a_endid_product nvarchar(12),
	@a_startmonth smallint,
	@a_endmonth smallint,
	@a_year smallint
AS
BEGIN
	SELECT t.地区编号, t.物料编号, t.月,
		SUM(CASE WHEN t.年 = @a_year THEN ISNULL(t.销售金额, 0) ELSE 0 END) AS 本年销售金额,
		SUM(CASE WHEN t.年 = @a_year - 1 THEN ISNULL(t.销售金额, 0) ELSE 0 END) AS 上年销售金额
	FROM 销售订单_地区产品 t
	WHERE t.地区编号 >= @a_startid AND t.地区编号 <= @a_endid
		AND t.物料编号 >= @a_startid_product AND t.物料编号 <= @a_endid_product
		AND t.月 >= @a_startmonth AND t.月 <= @a_endmonth
		AND t.年 >= @a_year - 1 AND t.年 <= @a_year
	GROUP BY t.地区编号, t.物料编号, t.月
	ORDER BY t.地区编号, t.物料编号, t.月
END
GO

-- XS_Statistics_increasearea_productclass (increasearea_main): as XS_Statistics_increasearea (the year comes as @a_startyear), over 销售订单_地区商品 by area and product class.
CREATE PROCEDURE XS_Statistics_increasearea_productclass
	@a_startid nvarchar(12),
	@a_endid nvarchar(12),
	@a_startid_productclass nvarchar(16),
	@a_endid_productclass nvarchar(16),
	@a_startmonth smallint,
	@a_endmonth smallint,
	@a_startyear smallint
AS
BEGIN
	SELECT t.地区编号, t.商品代码, t.月,
		SUM(CASE WHEN t.年 = @a_startyear THEN ISNULL(t.销售金额, 0) ELSE 0 END) AS 本年销售金额,
		SUM(CASE WHEN t.年 = @a_startyear - 1 THEN ISNULL(t.销售金额, 0) ELSE 0 END) AS 上年销售金额
	FROM 销售订单_地区商品 t
	WHERE t.地区编号 >= @a_startid AND t.地区编号 <= @a_endid
		AND t.商品代码 >= @a_startid_productclass AND t.商品代码 <= @a_endid_productclass
		AND t.月 >= @a_startmonth AND t.月 <= @a_endmonth
		AND t.年 >= @a_startyear - 1 AND t.年 <= @a_startyear
	GROUP BY t.地区编号, t.商品代码, t.月
	ORDER BY t.地区编号, t.商品代码, t.月
END
GO

-- XS_Statistics_increasearea_sales (increasearea_main): as XS_Statistics_increasearea (the year comes as @a_startyear), over 销售订单_地区人员 by area and salesperson.
CREATE PROCEDURE XS_Statistics_increasearea_sales
	@a_startid nvarchar(12),
	@a_endid nvarchar(12),
	@a_startid_sales nvarchar(16),
	@a_endid_sales nvarchar(16),
	@a_startmonth smallint,
	@a_endmonth smallint,
	@a_startyear smallint
AS
BEGIN
	SELECT t.地区编号, t.销售员, t.月,
		SUM(CASE WHEN t.年 = @a_startyear THEN ISNULL(t.销售金额, 0) ELSE 0 END) AS 本年销售金额,
		SUM(CASE WHEN t.年 = @a_startyear - 1 THEN ISNULL(t.销售金额, 0) ELSE 0 END) AS 上年销售金额
	FROM 销售订单_地区人员 t
	WHERE t.地区编号 >= @a_startid AND t.地区编号 <= @a_endid
		AND t.销售员 >= @a_startid_sales AND t.销售员 <= @a_endid_sales
		AND t.月 >= @a_startmonth AND t.月 <= @a_endmonth
		AND t.年 >= @a_startyear - 1 AND t.年 <= @a_startyear
	GROUP BY t.地区编号, t.销售员, t.月
	ORDER BY t.地区编号, t.销售员, t.月
END
GO
