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
