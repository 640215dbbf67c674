-- SalesOrder/Result and SalesOrder/Print (销售管理 / 销售业绩, 销售报表): the menu rows of the folders'
-- entry pages and the first position's right to them. The pages name no menu number: the two groups take
-- 4400 and 4401, the Result entries 4410-4422, the Print entries 4430-4439.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4400, 1006, N'销售业绩', 40, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'按地区、部门、客户、人员和产品查询销售业绩'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1006
UNION ALL
SELECT 4401, 1006, N'销售报表', 41, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'销售统计和业绩的报表打印'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1006
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4410, 4400, N'地区商品业绩', 1, 1, g.层次 + 1, N'SalesOrder/Result/areaclassgrade.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,帮助,退出', N'地区商品业绩'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4400
UNION ALL
SELECT 4411, 4400, N'地区人员业绩', 2, 1, g.层次 + 1, N'SalesOrder/Result/areapersonnelgrade.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,帮助,退出', N'地区人员业绩'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4400
UNION ALL
SELECT 4412, 4400, N'地区产品业绩', 3, 1, g.层次 + 1, N'SalesOrder/Result/areaproductgrade.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,帮助,退出', N'地区产品业绩'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4400
UNION ALL
SELECT 4413, 4400, N'部门业绩查询', 4, 1, g.层次 + 1, N'SalesOrder/Result/branch.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,帮助,退出', N'部门业绩查询'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4400
UNION ALL
SELECT 4414, 4400, N'部门商品业绩', 5, 1, g.层次 + 1, N'SalesOrder/Result/branchclassgrade.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,帮助,退出', N'部门商品业绩'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4400
UNION ALL
SELECT 4415, 4400, N'部门业绩', 6, 1, g.层次 + 1, N'SalesOrder/Result/branchgrade.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,帮助,退出', N'部门业绩'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4400
UNION ALL
SELECT 4416, 4400, N'客户商品业绩', 7, 1, g.层次 + 1, N'SalesOrder/Result/clientclassgrade.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,帮助,退出', N'客户商品业绩'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4400
UNION ALL
SELECT 4417, 4400, N'客户业绩', 8, 1, g.层次 + 1, N'SalesOrder/Result/clientgrade.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,帮助,退出', N'客户业绩'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4400
UNION ALL
SELECT 4418, 4400, N'客户产品业绩', 9, 1, g.层次 + 1, N'SalesOrder/Result/clientproductgrade.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,帮助,退出', N'客户产品业绩'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4400
UNION ALL
SELECT 4419, 4400, N'人员商品业绩', 10, 1, g.层次 + 1, N'SalesOrder/Result/personnelclassgrade.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,帮助,退出', N'人员商品业绩'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4400
UNION ALL
SELECT 4420, 4400, N'人员业绩', 11, 1, g.层次 + 1, N'SalesOrder/Result/personnelgrade.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,帮助,退出', N'人员业绩'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4400
UNION ALL
SELECT 4421, 4400, N'人员产品业绩', 12, 1, g.层次 + 1, N'SalesOrder/Result/personnelproductgrade.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,帮助,退出', N'人员产品业绩'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4400
UNION ALL
SELECT 4422, 4400, N'产品业绩', 13, 1, g.层次 + 1, N'SalesOrder/Result/productGrade.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,帮助,退出', N'产品业绩'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4400
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4430, 4401, N'打印地区统计', 1, 1, g.层次 + 1, N'SalesOrder/Print/printarea.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'打印地区统计'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4401
UNION ALL
SELECT 4431, 4401, N'打印地区业绩', 2, 1, g.层次 + 1, N'SalesOrder/Print/printareagrade.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'打印地区业绩'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4401
UNION ALL
SELECT 4432, 4401, N'打印商品类别统计', 3, 1, g.层次 + 1, N'SalesOrder/Print/printclass.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'打印商品类别统计'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4401
UNION ALL
SELECT 4433, 4401, N'打印产品类别业绩', 4, 1, g.层次 + 1, N'SalesOrder/Print/printclassgrade.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'打印产品类别业绩'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4401
UNION ALL
SELECT 4434, 4401, N'打印客户统计', 5, 1, g.层次 + 1, N'SalesOrder/Print/printclient.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'打印客户统计'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4401
UNION ALL
SELECT 4435, 4401, N'打印客户业绩', 6, 1, g.层次 + 1, N'SalesOrder/Print/printclientgrade.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'打印客户业绩'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4401
UNION ALL
SELECT 4436, 4401, N'打印业务员统计', 7, 1, g.层次 + 1, N'SalesOrder/Print/printpersonnel.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'打印业务员统计'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4401
UNION ALL
SELECT 4437, 4401, N'打印销售人员考核系数', 8, 1, g.层次 + 1, N'SalesOrder/Print/printpersonnelgrade.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'打印销售人员考核系数'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4401
UNION ALL
SELECT 4438, 4401, N'打印产品统计', 9, 1, g.层次 + 1, N'SalesOrder/Print/printproduct.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'打印产品统计'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4401
UNION ALL
SELECT 4439, 4401, N'打印产品等级统计', 10, 1, g.层次 + 1, N'SalesOrder/Print/printproductgrade.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'打印产品等级统计'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4401
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 4400 AND 4439
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO

-- XS_Print_printareagrade (打印地区业绩): one row per area and month in the area and period range, with the
-- target (预计销售金额), the actual sales (销售金额 less 销退金额) and the share of the target reached.
CREATE PROCEDURE XS_Print_printareagrade
	@a_startid char(12),
	@a_endid char(12),
	@a_startmonth int,
	@a_endmonth int,
	@a_startyear int,
	@a_endyear int
AS
BEGIN
	SELECT a.地区编号, c.地区名称, a.年, a.月, ISNULL(a.预计销售金额, 0) AS 预计销售金额,
		ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0) AS 实际销售金额,
		CASE WHEN ISNULL(a.预计销售金额, 0) = 0 THEN 0
			ELSE (ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0)) / a.预计销售金额 END AS 完成率
	FROM 销售订单_地区分析 a, 基础信息_地区分类 c
	WHERE a.地区编号 = c.分类编号
		AND a.地区编号 >= RTRIM(@a_startid) AND a.地区编号 <= RTRIM(@a_endid)
		AND a.年 * 100 + a.月 >= @a_startyear * 100 + @a_startmonth
		AND a.年 * 100 + a.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY a.地区编号, a.年, a.月
END
GO

-- XS_Print_printpersonnelgrade (打印销售人员考核系数): one row per salesperson and month in the range, with
-- the target, the actual sales (销售金额 less 销退金额) and the share of the target reached.
CREATE PROCEDURE XS_Print_printpersonnelgrade
	@a_startid char(12),
	@a_endid char(12),
	@a_startmonth int,
	@a_endmonth int,
	@a_startyear int,
	@a_endyear int
AS
BEGIN
	SELECT a.销售员, a.年, a.月, ISNULL(a.预计销售金额, 0) AS 预计销售金额,
		ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0) AS 实际销售金额,
		CASE WHEN ISNULL(a.预计销售金额, 0) = 0 THEN 0
			ELSE (ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0)) / a.预计销售金额 END AS 完成率
	FROM 销售订单_人员分析 a
	WHERE a.销售员 >= RTRIM(@a_startid) AND a.销售员 <= RTRIM(@a_endid)
		AND a.年 * 100 + a.月 >= @a_startyear * 100 + @a_startmonth
		AND a.年 * 100 + a.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY a.销售员, a.年, a.月
END
GO

-- XS_Print_printproductgrade (打印产品等级统计): one row per product and month in the range, with the
-- target, the actual sales (销售金额 less 销退金额) and the share of the target reached.
CREATE PROCEDURE XS_Print_printproductgrade
	@a_startid char(12),
	@a_endid char(12),
	@a_startmonth int,
	@a_endmonth int,
	@a_startyear int,
	@a_endyear int
AS
BEGIN
	SELECT a.物料编号, a.年, a.月, ISNULL(a.预计销售金额, 0) AS 预计销售金额,
		ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0) AS 实际销售金额,
		CASE WHEN ISNULL(a.预计销售金额, 0) = 0 THEN 0
			ELSE (ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0)) / a.预计销售金额 END AS 完成率
	FROM 销售订单_产品分析 a
	WHERE a.物料编号 >= RTRIM(@a_startid) AND a.物料编号 <= RTRIM(@a_endid)
		AND a.年 * 100 + a.月 >= @a_startyear * 100 + @a_startmonth
		AND a.年 * 100 + a.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY a.物料编号, a.年, a.月
END
GO

-- The other report choices of the four performance prints: each reads the table that 销售目标 / 收集实绩 keep
-- for its pair of keys, one row per key pair and month in the ranges, with the target (预计销售金额), the
-- actual sales (销售金额 less 销退金额) and the share of the target reached; the callers test for a first row.

-- XS_Print_printareagrade_product (打印地区业绩, 地区产品业绩表): 销售订单_地区产品 by 地区编号 and 物料编号.
CREATE PROCEDURE XS_Print_printareagrade_product
	@a_startid char(12),
	@a_endid char(12),
	@a_startid_product char(20),
	@a_endid_product char(20),
	@a_startmonth int,
	@a_endmonth int,
	@a_startyear int,
	@a_endyear int
AS
BEGIN
	SELECT a.地区编号, a.物料编号, a.年, a.月, ISNULL(a.预计销售金额, 0) AS 预计销售金额,
		ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0) AS 实际销售金额,
		CASE WHEN ISNULL(a.预计销售金额, 0) = 0 THEN 0
			ELSE (ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0)) / a.预计销售金额 END AS 完成率
	FROM 销售订单_地区产品 a
	WHERE a.地区编号 >= RTRIM(@a_startid) AND a.地区编号 <= RTRIM(@a_endid)
		AND a.物料编号 >= RTRIM(@a_startid_product) AND a.物料编号 <= RTRIM(@a_endid_product)
		AND a.年 * 100 + a.月 >= @a_startyear * 100 + @a_startmonth
		AND a.年 * 100 + a.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY a.地区编号, a.物料编号, a.年, a.月
END
GO

-- XS_Print_printareagrade_productclass (打印地区业绩, 地区产品类别业绩表): 销售订单_地区商品 by 地区编号 and 商品代码.
CREATE PROCEDURE XS_Print_printareagrade_productclass
	@a_startid char(12),
	@a_endid char(12),
	@a_startid_productclass char(16),
	@a_endid_productclass char(16),
	@a_startmonth int,
	@a_endmonth int,
	@a_startyear int,
	@a_endyear int
AS
BEGIN
	SELECT a.地区编号, a.商品代码, a.年, a.月, ISNULL(a.预计销售金额, 0) AS 预计销售金额,
		ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0) AS 实际销售金额,
		CASE WHEN ISNULL(a.预计销售金额, 0) = 0 THEN 0
			ELSE (ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0)) / a.预计销售金额 END AS 完成率
	FROM 销售订单_地区商品 a
	WHERE a.地区编号 >= RTRIM(@a_startid) AND a.地区编号 <= RTRIM(@a_endid)
		AND a.商品代码 >= RTRIM(@a_startid_productclass) AND a.商品代码 <= RTRIM(@a_endid_productclass)
		AND a.年 * 100 + a.月 >= @a_startyear * 100 + @a_startmonth
		AND a.年 * 100 + a.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY a.地区编号, a.商品代码, a.年, a.月
END
GO

-- XS_Print_printareagrade_sales (打印地区业绩, 地区业务员业绩表): 销售订单_地区人员 by 地区编号 and 销售员.
CREATE PROCEDURE XS_Print_printareagrade_sales
	@a_startid char(12),
	@a_endid char(12),
	@a_startid_sales char(16),
	@a_endid_sales char(16),
	@a_startmonth int,
	@a_endmonth int,
	@a_startyear int,
	@a_endyear int
AS
BEGIN
	SELECT a.地区编号, a.销售员, a.年, a.月, ISNULL(a.预计销售金额, 0) AS 预计销售金额,
		ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0) AS 实际销售金额,
		CASE WHEN ISNULL(a.预计销售金额, 0) = 0 THEN 0
			ELSE (ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0)) / a.预计销售金额 END AS 完成率
	FROM 销售订单_地区人员 a
	WHERE a.地区编号 >= RTRIM(@a_startid) AND a.地区编号 <= RTRIM(@a_endid)
		AND a.销售员 >= RTRIM(@a_startid_sales) AND a.销售员 <= RTRIM(@a_endid_sales)
		AND a.年 * 100 + a.月 >= @a_startyear * 100 + @a_startmonth
		AND a.年 * 100 + a.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY a.地区编号, a.销售员, a.年, a.月
END
GO

-- XS_Print_printclassgrade (打印产品类别业绩, 产品类别业绩表): 销售订单_商品代码 by 商品代码.
CREATE PROCEDURE XS_Print_printclassgrade
	@a_startid varchar(16),
	@a_endid varchar(16),
	@a_startmonth int,
	@a_endmonth int,
	@a_startyear int,
	@a_endyear int
AS
BEGIN
	SELECT a.商品代码, a.年, a.月, ISNULL(a.预计销售金额, 0) AS 预计销售金额,
		ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0) AS 实际销售金额,
		CASE WHEN ISNULL(a.预计销售金额, 0) = 0 THEN 0
			ELSE (ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0)) / a.预计销售金额 END AS 完成率
	FROM 销售订单_商品代码 a
	WHERE a.商品代码 >= RTRIM(@a_startid) AND a.商品代码 <= RTRIM(@a_endid)
		AND a.年 * 100 + a.月 >= @a_startyear * 100 + @a_startmonth
		AND a.年 * 100 + a.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY a.商品代码, a.年, a.月
END
GO

-- XS_Print_printclassgrade_dep (打印产品类别业绩, 部门产品类别业绩表): 销售订单_部门商品 by 商品代码 and 部门编号.
CREATE PROCEDURE XS_Print_printclassgrade_dep
	@a_startid varchar(16),
	@a_endid varchar(16),
	@a_startid_dep varchar(12),
	@a_endid_dep varchar(12),
	@a_startmonth int,
	@a_endmonth int,
	@a_startyear int,
	@a_endyear int
AS
BEGIN
	SELECT a.商品代码, a.部门编号, a.年, a.月, ISNULL(a.预计销售金额, 0) AS 预计销售金额,
		ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0) AS 实际销售金额,
		CASE WHEN ISNULL(a.预计销售金额, 0) = 0 THEN 0
			ELSE (ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0)) / a.预计销售金额 END AS 完成率
	FROM 销售订单_部门商品 a
	WHERE a.商品代码 >= RTRIM(@a_startid) AND a.商品代码 <= RTRIM(@a_endid)
		AND a.部门编号 >= RTRIM(@a_startid_dep) AND a.部门编号 <= RTRIM(@a_endid_dep)
		AND a.年 * 100 + a.月 >= @a_startyear * 100 + @a_startmonth
		AND a.年 * 100 + a.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY a.商品代码, a.部门编号, a.年, a.月
END
GO

-- XS_Print_printclientgrade (打印客户业绩, 客户业绩表): 销售订单_客户货币 by 客户编号; an empty @a_currency takes every currency.
CREATE PROCEDURE XS_Print_printclientgrade
	@a_startid char(12),
	@a_endid char(12),
	@a_currency char(8),
	@a_startmonth int,
	@a_endmonth int,
	@a_startyear int,
	@a_endyear int
AS
BEGIN
	SELECT a.客户编号, a.货币名称, a.年, a.月, ISNULL(a.预计销售金额, 0) AS 预计销售金额,
		ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0) AS 实际销售金额,
		CASE WHEN ISNULL(a.预计销售金额, 0) = 0 THEN 0
			ELSE (ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0)) / a.预计销售金额 END AS 完成率
	FROM 销售订单_客户货币 a
	WHERE a.客户编号 >= RTRIM(@a_startid) AND a.客户编号 <= RTRIM(@a_endid)
		AND (RTRIM(ISNULL(@a_currency, '')) = '' OR a.货币名称 = RTRIM(@a_currency))
		AND a.年 * 100 + a.月 >= @a_startyear * 100 + @a_startmonth
		AND a.年 * 100 + a.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY a.客户编号, a.年, a.月
END
GO

-- XS_Print_printclientgrade_product (打印客户业绩, 客户产品业绩表): 销售订单_客户产品 by 客户编号 and 物料编号; an empty @a_currency takes every currency.
CREATE PROCEDURE XS_Print_printclientgrade_product
	@a_startid char(12),
	@a_endid char(12),
	@a_startid_product char(20),
	@a_endid_product char(20),
	@a_currency char(8),
	@a_startmonth int,
	@a_endmonth int,
	@a_startyear int,
	@a_endyear int
AS
BEGIN
	SELECT a.客户编号, a.物料编号, a.货币名称, a.年, a.月, ISNULL(a.预计销售金额, 0) AS 预计销售金额,
		ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0) AS 实际销售金额,
		CASE WHEN ISNULL(a.预计销售金额, 0) = 0 THEN 0
			ELSE (ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0)) / a.预计销售金额 END AS 完成率
	FROM 销售订单_客户产品 a
	WHERE a.客户编号 >= RTRIM(@a_startid) AND a.客户编号 <= RTRIM(@a_endid)
		AND a.物料编号 >= RTRIM(@a_startid_product) AND a.物料编号 <= RTRIM(@a_endid_product)
		AND (RTRIM(ISNULL(@a_currency, '')) = '' OR a.货币名称 = RTRIM(@a_currency))
		AND a.年 * 100 + a.月 >= @a_startyear * 100 + @a_startmonth
		AND a.年 * 100 + a.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY a.客户编号, a.物料编号, a.年, a.月
END
GO

-- XS_Print_printclientgrade_productclass (打印客户业绩, 客户产品类别业绩表): 销售订单_客户商品 by 客户编号 and 商品代码; an empty @a_currency takes every currency.
CREATE PROCEDURE XS_Print_printclientgrade_productclass
	@a_startid char(12),
	@a_endid char(12),
	@a_startid_productclass char(16),
	@a_endid_productclass char(16),
	@a_currency char(8),
	@a_startmonth int,
	@a_endmonth int,
	@a_startyear int,
	@a_endyear int
AS
BEGIN
	SELECT a.客户编号, a.商品代码, a.货币名称, a.年, a.月, ISNULL(a.预计销售金额, 0) AS 预计销售金额,
		ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0) AS 实际销售金额,
		CASE WHEN ISNULL(a.预计销售金额, 0) = 0 THEN 0
			ELSE (ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0)) / a.预计销售金额 END AS 完成率
	FROM 销售订单_客户商品 a
	WHERE a.客户编号 >= RTRIM(@a_startid) AND a.客户编号 <= RTRIM(@a_endid)
		AND a.商品代码 >= RTRIM(@a_startid_productclass) AND a.商品代码 <= RTRIM(@a_endid_productclass)
		AND (RTRIM(ISNULL(@a_currency, '')) = '' OR a.货币名称 = RTRIM(@a_currency))
		AND a.年 * 100 + a.月 >= @a_startyear * 100 + @a_startmonth
		AND a.年 * 100 + a.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY a.客户编号, a.商品代码, a.年, a.月
END
GO

-- XS_Print_printpersonnelgrade_product (打印销售人员考核系数, 销售人员产品考核系数表): 销售订单_人员产品 by 销售员 and 物料编号.
CREATE PROCEDURE XS_Print_printpersonnelgrade_product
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
	SELECT a.销售员, a.物料编号, a.年, a.月, ISNULL(a.预计销售金额, 0) AS 预计销售金额,
		ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0) AS 实际销售金额,
		CASE WHEN ISNULL(a.预计销售金额, 0) = 0 THEN 0
			ELSE (ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0)) / a.预计销售金额 END AS 完成率
	FROM 销售订单_人员产品 a
	WHERE a.销售员 >= RTRIM(@a_startid) AND a.销售员 <= RTRIM(@a_endid)
		AND a.物料编号 >= RTRIM(@a_startid_product) AND a.物料编号 <= RTRIM(@a_endid_product)
		AND a.年 * 100 + a.月 >= @a_startyear * 100 + @a_startmonth
		AND a.年 * 100 + a.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY a.销售员, a.物料编号, a.年, a.月
END
GO

-- XS_Print_printpersonnelgrade_productclass (打印销售人员考核系数, 销售人员产品类别考核系数表): 销售订单_人员商品 by 销售员 and 商品代码.
CREATE PROCEDURE XS_Print_printpersonnelgrade_productclass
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
	SELECT a.销售员, a.商品代码, a.年, a.月, ISNULL(a.预计销售金额, 0) AS 预计销售金额,
		ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0) AS 实际销售金额,
		CASE WHEN ISNULL(a.预计销售金额, 0) = 0 THEN 0
			ELSE (ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0)) / a.预计销售金额 END AS 完成率
	FROM 销售订单_人员商品 a
	WHERE a.销售员 >= RTRIM(@a_startid) AND a.销售员 <= RTRIM(@a_endid)
		AND a.商品代码 >= RTRIM(@a_startid_productclass) AND a.商品代码 <= RTRIM(@a_endid_productclass)
		AND a.年 * 100 + a.月 >= @a_startyear * 100 + @a_startmonth
		AND a.年 * 100 + a.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY a.销售员, a.商品代码, a.年, a.月
END
GO

-- XS_Print_printproductgrade_dep (打印产品等级统计, 部门产品等级统计表): 销售订单_部门产品 by 物料编号 and 部门编号.
CREATE PROCEDURE XS_Print_printproductgrade_dep
	@a_startid varchar(20),
	@a_endid varchar(20),
	@a_startid_dep varchar(12),
	@a_endid_dep varchar(12),
	@a_startmonth int,
	@a_endmonth int,
	@a_startyear int,
	@a_endyear int
AS
BEGIN
	SELECT a.物料编号, a.部门编号, a.年, a.月, ISNULL(a.预计销售金额, 0) AS 预计销售金额,
		ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0) AS 实际销售金额,
		CASE WHEN ISNULL(a.预计销售金额, 0) = 0 THEN 0
			ELSE (ISNULL(a.销售金额, 0) - ISNULL(a.销退金额, 0)) / a.预计销售金额 END AS 完成率
	FROM 销售订单_部门产品 a
	WHERE a.物料编号 >= RTRIM(@a_startid) AND a.物料编号 <= RTRIM(@a_endid)
		AND a.部门编号 >= RTRIM(@a_startid_dep) AND a.部门编号 <= RTRIM(@a_endid_dep)
		AND a.年 * 100 + a.月 >= @a_startyear * 100 + @a_startmonth
		AND a.年 * 100 + a.月 <= @a_endyear * 100 + @a_endmonth
	ORDER BY a.物料编号, a.部门编号, a.年, a.月
END
GO
