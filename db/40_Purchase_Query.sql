-- Purchase/Query (采购管理 / 采购查询): the procedures the folder calls, the menu rows of its entry pages and
-- the first position's right to them.
--
-- 采购交货查询 (CG_consignment*): purchase order lines (采购进货_订单子表 with its 订单主表), by material,
--   purchase order, sales order, supplier or promised day (预交日期). 未入厂量 = 数量 - 到货数量, 已入厂量 =
--   到货数量, 在检量 = 在检数量, 已验收量 = 验收数量. @type is the page's choice (RadioButtonList index + 1):
--   1 lines not fully delivered (未入厂量 > 0), 2 fully delivered lines, 3 all lines.
-- 加锁管理查询 (CG_lock*): locked purchase orders, the rows of 生产控制_锁定母件 with 类型 '4' (锁定订单打印
--   selects them so): 生产订单号 is the purchase order, 生产数量 its quantity, 库存单位 its unit, 生产部门 the
--   supplier, 预完工日 the promised day, 创建日期 the day it was locked.
-- 采购计划查询 (CG_plan*): plan lines of 计划管理_供需主表; the sales order is 预测单号 and its line 预测行号
--   (打印采购计划 selects on 预测单号 too). 类型 '0'/'2' made (自制件), '6' subcontracted (委外件), '4'
--   bought (采购件). 未规划数量 = the plan quantity (修改计划量, else 建议计划量) less what purchase order
--   lines and locked orders of the same sales order already hold of the item, not below 0.
-- 采购计划执行情况(明细) (CG_test_query): purchase receipt lines (仓储库存_业务子表, 业务编号 '6101') of the
--   material range with the order line they receive; @type as above, on the order line.
-- Ranges: the pages send "0" for a blank start or end and 1900-1-1 for a blank date; those leave that end
-- open. A main grid called without a key (its first load) shows no rows.

-- 采购交货明细：@by 'M' 物料, 'O' 采购订单, 'S' 销售订单, 'P' 供应商, 'D' 预交日期
CREATE PROCEDURE CG_consignment_detail
	@by char(1),
	@key nvarchar(20),
	@date datetime,
	@type int
AS
BEGIN
	SELECT d.采购订单号, d.采购订单行号, d.物料编号, b.物料名称, b.物料规格, m.供应商, p.供应商简称, d.采购单位,
		d.预交日期, d.数量 AS 采购量, ISNULL(d.数量, 0) - ISNULL(d.到货数量, 0) AS 未入厂量,
		ISNULL(d.到货数量, 0) AS 已入厂量, ISNULL(d.在检数量, 0) AS 在检量, ISNULL(d.验收数量, 0) AS 已验收量,
		d.状态, d.销售订单号, d.分类行号 AS 销售订单行号
	FROM 采购进货_订单子表 d
	INNER JOIN 采购进货_订单主表 m ON m.采购订单号 = d.采购订单号
	LEFT JOIN 物料档案_基本档案 b ON b.物料编号 = d.物料编号
	LEFT JOIN 基础信息_供应商档案 p ON p.供应商编号 = m.供应商
	WHERE ((@by = 'M' AND d.物料编号 = @key) OR (@by = 'O' AND d.采购订单号 = @key)
			OR (@by = 'S' AND d.销售订单号 = @key) OR (@by = 'P' AND m.供应商 = @key)
			OR (@by = 'D' AND d.预交日期 >= @date AND d.预交日期 < DATEADD(day, 1, @date)))
		AND (@type = 3 OR (@type = 1 AND ISNULL(d.数量, 0) > ISNULL(d.到货数量, 0))
			OR (@type = 2 AND ISNULL(d.数量, 0) <= ISNULL(d.到货数量, 0)))
	ORDER BY d.采购订单号, d.采购订单行号
END
GO

CREATE PROCEDURE CG_consignment1_left_query
	@startmaterialnum varchar(20),
	@endmaterialnum varchar(20),
	@type int
AS
BEGIN
	SELECT DISTINCT d.物料编号, b.物料名称, b.物料规格
	FROM 采购进货_订单子表 d
	LEFT JOIN 物料档案_基本档案 b ON b.物料编号 = d.物料编号
	WHERE (@startmaterialnum = '0' OR d.物料编号 >= @startmaterialnum)
		AND (@endmaterialnum = '0' OR d.物料编号 <= @endmaterialnum)
		AND (@type = 3 OR (@type = 1 AND ISNULL(d.数量, 0) > ISNULL(d.到货数量, 0))
			OR (@type = 2 AND ISNULL(d.数量, 0) <= ISNULL(d.到货数量, 0)))
	ORDER BY d.物料编号
END
GO

CREATE PROCEDURE CG_consignment1_main_query
	@materialnum varchar(20),
	@type int
AS
BEGIN
	EXEC CG_consignment_detail 'M', @materialnum, NULL, @type
END
GO

CREATE PROCEDURE CG_consignment2_left_query
	@startordernum nvarchar(9),
	@endordernum nvarchar(9),
	@type int
AS
BEGIN
	SELECT DISTINCT d.采购订单号
	FROM 采购进货_订单子表 d
	WHERE (@startordernum = '0' OR d.采购订单号 >= @startordernum)
		AND (@endordernum = '0' OR d.采购订单号 <= @endordernum)
		AND (@type = 3 OR (@type = 1 AND ISNULL(d.数量, 0) > ISNULL(d.到货数量, 0))
			OR (@type = 2 AND ISNULL(d.数量, 0) <= ISNULL(d.到货数量, 0)))
	ORDER BY d.采购订单号
END
GO

CREATE PROCEDURE CG_consignment2_main_query
	@ordernum nvarchar(9),
	@type int
AS
BEGIN
	EXEC CG_consignment_detail 'O', @ordernum, NULL, @type
END
GO

CREATE PROCEDURE CG_consignment3_left_query
	@startsalesordernum nvarchar(9),
	@endsalesordernum nvarchar(9),
	@type int
AS
BEGIN
	SELECT DISTINCT d.销售订单号
	FROM 采购进货_订单子表 d
	WHERE ISNULL(d.销售订单号, '') <> ''
		AND (@startsalesordernum = '0' OR d.销售订单号 >= @startsalesordernum)
		AND (@endsalesordernum = '0' OR d.销售订单号 <= @endsalesordernum)
		AND (@type = 3 OR (@type = 1 AND ISNULL(d.数量, 0) > ISNULL(d.到货数量, 0))
			OR (@type = 2 AND ISNULL(d.数量, 0) <= ISNULL(d.到货数量, 0)))
	ORDER BY d.销售订单号
END
GO

CREATE PROCEDURE CG_consignment3_main_query
	@salesordernum nvarchar(9),
	@type int
AS
BEGIN
	EXEC CG_consignment_detail 'S', @salesordernum, NULL, @type
END
GO

CREATE PROCEDURE CG_consignment4_left_query
	@startprovider nvarchar(8),
	@endprovider nvarchar(8),
	@type int
AS
BEGIN
	SELECT DISTINCT m.供应商, p.供应商简称, p.供应商名称
	FROM 采购进货_订单子表 d
	INNER JOIN 采购进货_订单主表 m ON m.采购订单号 = d.采购订单号
	LEFT JOIN 基础信息_供应商档案 p ON p.供应商编号 = m.供应商
	WHERE (@startprovider = '0' OR m.供应商 >= @startprovider)
		AND (@endprovider = '0' OR m.供应商 <= @endprovider)
		AND (@type = 3 OR (@type = 1 AND ISNULL(d.数量, 0) > ISNULL(d.到货数量, 0))
			OR (@type = 2 AND ISNULL(d.数量, 0) <= ISNULL(d.到货数量, 0)))
	ORDER BY m.供应商
END
GO

CREATE PROCEDURE CG_consignment4_main_query
	@provider nvarchar(8),
	@type int
AS
BEGIN
	EXEC CG_consignment_detail 'P', @provider, NULL, @type
END
GO

CREATE PROCEDURE CG_consignment5_left_query
	@startdate datetime,
	@enddate datetime,
	@type nchar(1)
AS
BEGIN
	SELECT DISTINCT d.预交日期
	FROM 采购进货_订单子表 d
	WHERE d.预交日期 IS NOT NULL
		AND (@startdate <= '1900-01-01' OR d.预交日期 >= @startdate)
		AND (@enddate <= '1900-01-01' OR d.预交日期 < DATEADD(day, 1, @enddate))
		AND (@type = '3' OR (@type = '1' AND ISNULL(d.数量, 0) > ISNULL(d.到货数量, 0))
			OR (@type = '2' AND ISNULL(d.数量, 0) <= ISNULL(d.到货数量, 0)))
	ORDER BY d.预交日期
END
GO

CREATE PROCEDURE CG_consignment5_main_query
	@date datetime,
	@type nchar(1)
AS
BEGIN
	DECLARE @t int
	SET @t = CAST(@type AS int)
	EXEC CG_consignment_detail 'D', NULL, @date, @t
END
GO

-- 锁定的采购订单：@by 'S' 销售订单, 'M' 物料, 'O' 采购订单
CREATE PROCEDURE CG_lock_detail
	@by char(1),
	@key nvarchar(20)
AS
BEGIN
	SELECT l.销售订单号, l.销售订单行号, l.生产订单号 AS 采购订单号, l.行号, l.物料编号, p.供应商简称,
		l.库存单位 AS 单位, l.创建日期 AS 单据日期, l.创建日期 AS 审核日期, l.预完工日 AS 预交日期,
		l.生产数量 AS 采购数量, b.物料名称, b.物料规格
	FROM 生产控制_锁定母件 l
	LEFT JOIN 物料档案_基本档案 b ON b.物料编号 = l.物料编号
	LEFT JOIN 基础信息_供应商档案 p ON p.供应商编号 = l.生产部门
	WHERE l.类型 = '4'
		AND ((@by = 'S' AND l.销售订单号 = @key) OR (@by = 'M' AND l.物料编号 = @key) OR (@by = 'O' AND l.生产订单号 = @key))
	ORDER BY l.生产订单号, l.行号
END
GO

CREATE PROCEDURE CG_lock1_left_query
	@startdocno nvarchar(9),
	@enddocno nvarchar(9)
AS
BEGIN
	SELECT DISTINCT 销售订单号 FROM 生产控制_锁定母件
	WHERE 类型 = '4' AND ISNULL(销售订单号, '') <> ''
		AND (@startdocno = '0' OR 销售订单号 >= @startdocno) AND (@enddocno = '0' OR 销售订单号 <= @enddocno)
	ORDER BY 销售订单号
END
GO

CREATE PROCEDURE CG_lock1_main_query
	@docno nvarchar(9)
AS
BEGIN
	EXEC CG_lock_detail 'S', @docno
END
GO

CREATE PROCEDURE CG_lock2_left_query
	@startnum nvarchar(20),
	@endnum nvarchar(20)
AS
BEGIN
	SELECT DISTINCT 物料编号 FROM 生产控制_锁定母件
	WHERE 类型 = '4'
		AND (@startnum = '0' OR 物料编号 >= @startnum) AND (@endnum = '0' OR 物料编号 <= @endnum)
	ORDER BY 物料编号
END
GO

CREATE PROCEDURE CG_lock2_main_query
	@docno nvarchar(20)
AS
BEGIN
	EXEC CG_lock_detail 'M', @docno
END
GO

CREATE PROCEDURE CG_lock3_left_query
	@startdocno nvarchar(9),
	@enddocno nvarchar(9)
AS
BEGIN
	SELECT DISTINCT 生产订单号 AS 采购订单号 FROM 生产控制_锁定母件
	WHERE 类型 = '4'
		AND (@startdocno = '0' OR 生产订单号 >= @startdocno) AND (@enddocno = '0' OR 生产订单号 <= @enddocno)
	ORDER BY 生产订单号
END
GO

CREATE PROCEDURE CG_lock3_main_query
	@docno nvarchar(9)
AS
BEGIN
	EXEC CG_lock_detail 'O', @docno
END
GO

-- 计划行：@kind 'A' 全部, 'M' 自制件, 'W' 委外件, 'P' 采购件; @by 'S' 销售订单 (预测单号), 'N' 物料
CREATE PROCEDURE CG_plan_detail
	@kind char(1),
	@by char(1),
	@key nvarchar(20)
AS
BEGIN
	SELECT s.预测单号 AS 销售订单号, s.预测行号 AS 行号, s.物料编号, s.预开工日, s.预完工日,
		s.预开工日 AS 预计开工日, s.预完工日 AS 预计完工日, s.供需日期 AS 审核日期, s.预完工日 AS 完工日期,
		s.建议计划量,
		CASE WHEN ISNULL(s.修改计划量, s.建议计划量)
				- ISNULL((SELECT SUM(d.数量) FROM 采购进货_订单子表 d WHERE d.销售订单号 = s.预测单号 AND d.物料编号 = s.物料编号), 0)
				- ISNULL((SELECT SUM(l.生产数量) FROM 生产控制_锁定母件 l WHERE l.销售订单号 = s.预测单号 AND l.物料编号 = s.物料编号), 0) > 0
			THEN ISNULL(s.修改计划量, s.建议计划量)
				- ISNULL((SELECT SUM(d.数量) FROM 采购进货_订单子表 d WHERE d.销售订单号 = s.预测单号 AND d.物料编号 = s.物料编号), 0)
				- ISNULL((SELECT SUM(l.生产数量) FROM 生产控制_锁定母件 l WHERE l.销售订单号 = s.预测单号 AND l.物料编号 = s.物料编号), 0)
			ELSE 0 END AS 未规划数量,
		CASE s.类型 WHEN '6' THEN N'委外件' WHEN '4' THEN N'采购件' ELSE N'自制件' END AS 类型,
		b.物料名称, b.物料规格
	FROM 计划管理_供需主表 s
	LEFT JOIN 物料档案_基本档案 b ON b.物料编号 = s.物料编号
	WHERE ((@by = 'S' AND s.预测单号 = @key) OR (@by = 'N' AND s.物料编号 = @key))
		AND (@kind = 'A' OR (@kind = 'M' AND s.类型 IN ('0', '2')) OR (@kind = 'W' AND s.类型 = '6')
			OR (@kind = 'P' AND s.类型 = '4'))
	ORDER BY s.预测单号, s.预测行号
END
GO

CREATE PROCEDURE CG_plan_orders
	@kind char(1),
	@startdocno nvarchar(20),
	@enddocno nvarchar(20)
AS
BEGIN
	SELECT DISTINCT 预测单号 AS 销售订单号 FROM 计划管理_供需主表
	WHERE ISNULL(预测单号, '') <> ''
		AND (@startdocno = '0' OR 预测单号 >= @startdocno) AND (@enddocno = '0' OR 预测单号 <= @enddocno)
		AND (@kind = 'A' OR (@kind = 'M' AND 类型 IN ('0', '2')) OR (@kind = 'W' AND 类型 = '6')
			OR (@kind = 'P' AND 类型 = '4'))
	ORDER BY 预测单号
END
GO

CREATE PROCEDURE CG_plan_items
	@kind char(1),
	@startnum nvarchar(20),
	@endnum nvarchar(20)
AS
BEGIN
	SELECT DISTINCT s.物料编号, b.物料名称, b.物料规格 FROM 计划管理_供需主表 s
	LEFT JOIN 物料档案_基本档案 b ON b.物料编号 = s.物料编号
	WHERE (@startnum = '0' OR s.物料编号 >= @startnum) AND (@endnum = '0' OR s.物料编号 <= @endnum)
		AND (@kind = 'A' OR (@kind = 'M' AND s.类型 IN ('0', '2')) OR (@kind = 'W' AND s.类型 = '6')
			OR (@kind = 'P' AND s.类型 = '4'))
	ORDER BY s.物料编号
END
GO

CREATE PROCEDURE CG_plan1_left_query
	@startdocno varchar(9),
	@enddocno varchar(9)
AS
BEGIN
	EXEC CG_plan_orders 'A', @startdocno, @enddocno
END
GO

CREATE PROCEDURE CG_plan1_main_query
	@docno varchar(9)
AS
BEGIN
	EXEC CG_plan_detail 'A', 'S', @docno
END
GO

CREATE PROCEDURE CG_plan2_left_query
	@startdocno varchar(9),
	@enddocno varchar(9)
AS
BEGIN
	EXEC CG_plan_orders 'M', @startdocno, @enddocno
END
GO

CREATE PROCEDURE CG_plan2_main_query
	@docno varchar(9)
AS
BEGIN
	EXEC CG_plan_detail 'M', 'S', @docno
END
GO

CREATE PROCEDURE CG_plan3_left_query
	@startdocno varchar(9),
	@enddocno varchar(9)
AS
BEGIN
	EXEC CG_plan_orders 'W', @startdocno, @enddocno
END
GO

CREATE PROCEDURE CG_plan3_main_query
	@docno varchar(9)
AS
BEGIN
	EXEC CG_plan_detail 'W', 'S', @docno
END
GO

CREATE PROCEDURE CG_plan4_left_query
	@startdocno nvarchar(9),
	@enddocno nvarchar(9)
AS
BEGIN
	EXEC CG_plan_orders 'P', @startdocno, @enddocno
END
GO

CREATE PROCEDURE CG_plan4_main_query
	@docno nvarchar(9)
AS
BEGIN
	EXEC CG_plan_detail 'P', 'S', @docno
END
GO

CREATE PROCEDURE CG_plan11_left_query
	@startnum varchar(20),
	@endnum varchar(20)
AS
BEGIN
	EXEC CG_plan_items 'A', @startnum, @endnum
END
GO

CREATE PROCEDURE CG_plan11_main_query
	@num varchar(20)
AS
BEGIN
	EXEC CG_plan_detail 'A', 'N', @num
END
GO

CREATE PROCEDURE CG_plan12_left_query
	@startnum varchar(20),
	@endnum varchar(20)
AS
BEGIN
	EXEC CG_plan_items 'M', @startnum, @endnum
END
GO

CREATE PROCEDURE CG_plan12_main_query
	@num varchar(20)
AS
BEGIN
	EXEC CG_plan_detail 'M', 'N', @num
END
GO

CREATE PROCEDURE CG_plan13_left_query
	@startnum varchar(20),
	@endnum varchar(20)
AS
BEGIN
	EXEC CG_plan_items 'W', @startnum, @endnum
END
GO

CREATE PROCEDURE CG_plan13_main_query
	@num varchar(20)
AS
BEGIN
	EXEC CG_plan_detail 'W', 'N', @num
END
GO

CREATE PROCEDURE CG_plan14_left_query
	@startnum varchar(20),
	@endnum varchar(20)
AS
BEGIN
	EXEC CG_plan_items 'P', @startnum, @endnum
END
GO

CREATE PROCEDURE CG_plan14_main_query
	@num varchar(20)
AS
BEGIN
	EXEC CG_plan_detail 'P', 'N', @num
END
GO

-- 采购收料明细（业务编号 6101）及其采购订单行
CREATE PROCEDURE CG_test_query
	@startmaterialnum nvarchar(20),
	@endmaterialnum nvarchar(20),
	@type char(1)
AS
BEGIN
	SELECT r.物料编号, b.物料名称, b.物料规格, r.采购订单号 AS 采购单号, r.采购订单行号 AS 采购单行号,
		r.单据编号 AS 收料单号, r.行号 AS 收料行号, d.销售订单号, d.分类行号 AS 销售订单行号, h.单据日期 AS 收料日期,
		p.供应商简称, d.采购单位, r.数量 AS 到货数量, ISNULL(d.退货数量, 0) AS 退货数量,
		ISNULL(d.在检数量, 0) AS 在检数量, ISNULL(d.验收数量, 0) AS 已验收量
	FROM 仓储库存_业务子表 r
	INNER JOIN 仓储库存_业务主表 h ON h.业务编号 = r.业务编号 AND h.单据编号 = r.单据编号
	LEFT JOIN 采购进货_订单子表 d ON d.采购订单号 = r.采购订单号 AND d.采购订单行号 = r.采购订单行号
	LEFT JOIN 采购进货_订单主表 m ON m.采购订单号 = r.采购订单号
	LEFT JOIN 基础信息_供应商档案 p ON p.供应商编号 = m.供应商
	LEFT JOIN 物料档案_基本档案 b ON b.物料编号 = r.物料编号
	WHERE r.业务编号 = '6101'
		AND (@startmaterialnum = '0' OR r.物料编号 >= @startmaterialnum)
		AND (@endmaterialnum = '0' OR r.物料编号 <= @endmaterialnum)
		AND (@type = '3' OR (@type = '1' AND ISNULL(d.数量, 0) > ISNULL(d.到货数量, 0))
			OR (@type = '2' AND ISNULL(d.数量, 0) <= ISNULL(d.到货数量, 0)))
	ORDER BY r.物料编号, r.单据编号, r.行号
END
GO

-- 菜单：采购查询 (3900) 在采购管理 (1005) 之下；代码没有给这些页面编号，用 3900-3907

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3900, 1005, N'采购查询', 5, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'采购交货、加锁、计划执行的查询和打印'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1005
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3901, 3900, N'采购交货查询', 1, 1, g.层次 + 1, N'Purchase/Query/consignment.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'确定,取消,帮助', N'按物料、采购订单、销售订单、供应商或预交日期查询采购交货'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3900
UNION ALL
SELECT 3902, 3900, N'加锁管理查询', 2, 1, g.层次 + 1, N'Purchase/Query/lock.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'确定,取消,帮助', N'按销售订单、物料或采购订单查询锁定的采购订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3900
UNION ALL
SELECT 3903, 3900, N'锁定订单打印', 3, 1, g.层次 + 1, N'Purchase/Query/lockorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,300', N'', N'确定,取消,帮助', N'打印锁定的采购订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3900
UNION ALL
SELECT 3904, 3900, N'未审订单查询', 4, 1, g.层次 + 1, N'Purchase/Query/offauditingorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,300', N'', N'确定,取消,帮助', N'按物料范围查询未审核的订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3900
UNION ALL
SELECT 3905, 3900, N'采购计划查询', 5, 1, g.层次 + 1, N'Purchase/Query/plan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'确定,取消,帮助', N'按销售订单或物料查询采购计划的执行'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3900
UNION ALL
SELECT 3906, 3900, N'打印采购计划', 6, 1, g.层次 + 1, N'Purchase/Query/purchaseplan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,300', N'', N'打印,取消,帮助', N'打印自制件、委外件、采购件的计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3900
UNION ALL
SELECT 3907, 3900, N'采购计划执行情况(明细)', 7, 1, g.层次 + 1, N'Purchase/Query/test.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'帮助,退出', N'按物料查询采购收料明细'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3900
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE (m.菜单编号 = 3900 OR m.组别 = 3900)
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
