-- PlanManage/MrpSource, MrpPreparative, BomPlan and ProductionPlan (计划管理 / MRP来源, MRP准备, BOM计划,
-- 生产计划): the menu rows of the entry pages, the first position's right to them, and the procedures the
-- pages of these four folders call.
-- The code passes no menu numbers for these pages (no WriteLog, AdjustToolbar), so they take 3100-3199:
-- groups 3100-3103 under 1003 计划管理 (db/30_data.sql), entries 3110-3135.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3100, 1003, N'MRP来源', 21, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'预测销售的录入、查询、打印、关闭和还原，销售订单作为MRP需求'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1003
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3110, 3100, N'预测销售录入', 1, 1, g.层次 + 1, N'PlanManage/MrpSource/input.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'录入预测销售单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3100
UNION ALL
SELECT 3111, 3100, N'预测销售查询', 2, 1, g.层次 + 1, N'PlanManage/MrpSource/query.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'按单号、日期或物料查询预测销售'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3100
UNION ALL
SELECT 3112, 3100, N'打印预测销售', 3, 1, g.层次 + 1, N'PlanManage/MrpSource/print.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'500,330', N'', N'', N'打印一个单号范围的预测销售'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3100
UNION ALL
SELECT 3113, 3100, N'关闭预测销售单', 4, 1, g.层次 + 1, N'PlanManage/MrpSource/closereport.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'关闭整张预测销售单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3100
UNION ALL
SELECT 3114, 3100, N'关闭预测销售行', 5, 1, g.层次 + 1, N'PlanManage/MrpSource/closerow.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'关闭预测销售单的行'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3100
UNION ALL
SELECT 3115, 3100, N'还原预测销售单', 6, 1, g.层次 + 1, N'PlanManage/MrpSource/revertreport.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'还原已关闭的预测销售单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3100
UNION ALL
SELECT 3116, 3100, N'还原预测销售行', 7, 1, g.层次 + 1, N'PlanManage/MrpSource/revertrow.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'还原已关闭的预测销售行'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3100
UNION ALL
SELECT 3117, 3100, N'销售订单查询', 8, 1, g.层次 + 1, N'PlanManage/MrpSource/search.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'选择销售订单作为MRP需求'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3100
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3101, 1003, N'MRP准备', 22, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'MRP运算前的仓库、提前期、排程参数设置和数据检查'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1003
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3120, 3101, N'MRP仓库设置', 1, 1, g.层次 + 1, N'PlanManage/MrpPreparative/Depot.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'600,400', N'', N'', N'选择参与MRP运算的仓库'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3101
UNION ALL
SELECT 3121, 3101, N'提前期计算', 2, 1, g.层次 + 1, N'PlanManage/MrpPreparative/Leadtime.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'500,300', N'', N'', N'按工艺路线计算物料的提前期'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3101
UNION ALL
SELECT 3122, 3101, N'无BOM物料检查', 3, 1, g.层次 + 1, N'PlanManage/MrpPreparative/Nobill.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'列出没有产品结构的自制物料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3101
UNION ALL
SELECT 3123, 3101, N'计划任务检查', 4, 1, g.层次 + 1, N'PlanManage/MrpPreparative/Plantask.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'MRP运算前检查计划任务'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3101
UNION ALL
SELECT 3124, 3101, N'异常库存检查', 5, 1, g.层次 + 1, N'PlanManage/MrpPreparative/abnormity.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'MRP运算前检查异常库存'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3101
UNION ALL
SELECT 3125, 3101, N'排程参数设置', 6, 1, g.层次 + 1, N'PlanManage/MrpPreparative/source.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'700,500', N'', N'', N'设置MRP排程参数'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3101
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3102, 1003, N'BOM计划', 23, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'按产品结构展开供需计划、重计算和打印'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1003
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3130, 3102, N'BOM展开', 1, 1, g.层次 + 1, N'PlanManage/BomPlan/spread.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'按产品结构展开需求，生成供需计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3102
UNION ALL
SELECT 3131, 3102, N'重计算', 2, 1, g.层次 + 1, N'PlanManage/BomPlan/recalculation.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'500,300', N'', N'', N'重新计算供需计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3102
UNION ALL
SELECT 3132, 3102, N'打印供需计划', 3, 1, g.层次 + 1, N'PlanManage/BomPlan/print.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'500,330', N'', N'', N'打印供需计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3102
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3103, 1003, N'生产计划', 24, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'生产计划的执行'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1003
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3135, 3103, N'生产计划执行', 1, 1, g.层次 + 1, N'PlanManage/ProductionPlan/carryPlan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'按物料和日期执行生产计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3103
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 3100 AND 3199
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO

-- pr_abnormity0201 (MrpPreparative/abnormity02, 异常库存检查): the stock rows that MRP can not net, those
-- with a negative on-hand quantity, of the items from @id on (every item when @id is empty, as depot02
-- lists warehouses from the number it is given); @mrpflag 1 keeps only the warehouses that take part in
-- the requirement calculation (仓储库存_仓库编号.需求计算 = 1, the flag depot02 shows).
CREATE PROCEDURE pr_abnormity0201
	@id varchar(20),
	@mrpflag int
AS
BEGIN
	SELECT q.物料编号, b.物料名称, q.仓库编号, n.库存单位, SUM(q.现有数量) AS 现有量
	FROM 仓储库存_物料数量 q
		LEFT JOIN 物料档案_基本档案 b ON b.物料编号 = q.物料编号
		LEFT JOIN 物料档案_数量档案 n ON n.物料编号 = q.物料编号
		LEFT JOIN 仓储库存_仓库编号 w ON w.仓库编号 = q.仓库编号
	WHERE q.物料编号 >= ISNULL(@id, '')
		AND (ISNULL(@mrpflag, 0) = 0 OR w.需求计算 = '1')
	GROUP BY q.物料编号, b.物料名称, q.仓库编号, n.库存单位
	HAVING SUM(q.现有数量) < 0
	ORDER BY q.物料编号, q.仓库编号
END
GO

-- pr_plantask0201_fenvanor (MrpPreparative/plantask02, 计划任务检查): clears the plan tasks waiting for
-- MRP (计划管理_MRP准备) that the calculation could not use: an item that is no longer in 物料档案_控制档案,
-- no demand date, or no positive demand quantity. Returns '0003' when the check has run (plantask02
-- reports 数据处理成功 only on that code).
CREATE PROCEDURE pr_plantask0201_fenvanor
AS
BEGIN
	DELETE FROM 计划管理_MRP准备
	WHERE 需求日期 IS NULL OR ISNULL(需求数量, 0) <= 0
		OR NOT EXISTS (SELECT * FROM 物料档案_控制档案 c WHERE c.物料编号 = 计划管理_MRP准备.物料编号)
	SELECT '0003' AS 结果
END
GO

-- 计划管理_排程参数 keeps the MRP's scheduling parameters in the row with 关键字 '2' (MrpManage's count
-- and query02 and MpsCount's querydemand03 read that row); 需求来源 1 预测销售, 2 销售订单, 3 both
-- (query02 leaves forecast lines, 令单形态 '6', out under 2 and sales order lines, '7', out under 1).
INSERT INTO 计划管理_排程参数 (关键字, 冻结日期, 需求来源, 上次计划, 冻结天数, 截止天数, 截止日期)
SELECT N'2', CONVERT(datetime, CONVERT(char(10), GETDATE(), 120)), 3, 0, 0, 90,
	DATEADD(day, 90, CONVERT(datetime, CONVERT(char(10), GETDATE(), 120)))
WHERE NOT EXISTS (SELECT * FROM 计划管理_排程参数 WHERE 关键字 = N'2')
GO

-- pr_source0101 (MrpPreparative/source01, 排程参数设置): the MRP's scheduling row (关键字 '2') with the
-- longest cumulative lead time and its item that 提前期计算 (pr_leadtime0101) keeps in 计划管理_计划参数.
CREATE PROCEDURE pr_source0101
AS
BEGIN
	SELECT s.关键字, N'物料需求计划(MRP)排程参数' AS 业务说明, s.需求来源, s.冻结天数, s.冻结日期,
		s.截止天数, s.截止日期, ISNULL(p.最长提前期, 0) AS 最长提前期, ISNULL(b.物料名称, '') AS 物料名称
	FROM 计划管理_排程参数 s
		LEFT JOIN 计划管理_计划参数 p ON p.关键字 = '1'
		LEFT JOIN 物料档案_基本档案 b ON b.物料编号 = p.物料编号
	WHERE s.关键字 = '2'
END
GO

-- pr_input0101 (MrpSource/input01, 预测销售录入's list of documents): the forecast documents that are
-- not closed (状态 '09', as input12 lists them) between @StartNo and @EndNo; an empty bound leaves that
-- end open.
CREATE PROCEDURE pr_input0101
	@StartNo nchar(9),
	@EndNo nchar(9)
AS
BEGIN
	SELECT DISTINCT 预测单号 FROM 计划管理_预测销售
	WHERE ISNULL(状态, '') <> '09'
		AND (@StartNo IS NULL OR 预测单号 >= RTRIM(@StartNo))
		AND (@EndNo IS NULL OR 预测单号 <= RTRIM(@EndNo))
	ORDER BY 预测单号
END
GO

-- WareHouseId (BomPlan/WareHouseNo01, the warehouse picker of BOM展开): every warehouse.
CREATE PROCEDURE WareHouseId
AS
BEGIN
	SELECT 仓库编号, 仓库名称 FROM 仓储库存_仓库编号 ORDER BY 仓库编号
END
GO

-- pr_spread0301 / pr_spread0302 (BomPlan/spread03): the parent-child pairs of the bills of materials and
-- the planning items with their low-level code (物料档案_基本档案.低位代码, kept by 低位码重置), which spread03 numbers row by row.
CREATE PROCEDURE pr_spread0301
AS
BEGIN
	SELECT 父项编号, 子项编号 FROM 产品结构_结构文件 ORDER BY 父项编号, 子项编号
END
GO

CREATE PROCEDURE pr_spread0302
AS
BEGIN
	SELECT c.物料编号, ISNULL(b.低位代码, 0) AS 低位码
	FROM 物料档案_控制档案 c LEFT JOIN 物料档案_基本档案 b ON b.物料编号 = c.物料编号
	ORDER BY c.物料编号
END
GO

-- pr_input02 (MrpSource/input02, 预测销售录入's line grid): the lines of forecast document @PreNo in the
-- grid's columns (行号 .. 供应日期); an empty number gives the empty grid the page starts with.
CREATE PROCEDURE pr_input02
	@PreNo nvarchar(9)
AS
BEGIN
	SELECT f.行号, f.物料编号, b.物料名称, f.产品配制, n.销售单位, f.数量, f.完工日期, f.供应日期
	FROM 计划管理_预测销售 f
		LEFT JOIN 物料档案_基本档案 b ON b.物料编号 = f.物料编号
		LEFT JOIN 物料档案_数量档案 n ON n.物料编号 = f.物料编号
	WHERE f.预测单号 = @PreNo
	ORDER BY f.行号
END
GO

-- pr_PreNoCount (input02): how many lines forecast document @PreNo has; 增加 refuses a number in use
-- (资料重复), 修改 a number that has none (无此资料).
CREATE PROCEDURE pr_PreNoCount
	@PreNoCount int OUTPUT,
	@PreNo nvarchar(9)
AS
BEGIN
	SELECT @PreNoCount = COUNT(*) FROM 计划管理_预测销售 WHERE 预测单号 = @PreNo
END
GO

-- pr_MaterInfo (input02): the item @ID as a forecast line needs it, no row when there is no such item
-- (物料编号不存在): its name, sales unit, planning method (MPS items are marked MPS件 'Y') and product
-- series (a series opens the configuration choice).
CREATE PROCEDURE pr_MaterInfo
	@ID nvarchar(20)
AS
BEGIN
	SELECT b.物料编号, b.物料名称, ISNULL(n.销售单位, '') AS 销售单位, ISNULL(c.计划方法, '') AS 计划方法,
		ISNULL(d.产品系列, '') AS 产品系列
	FROM 物料档案_基本档案 b
		LEFT JOIN 物料档案_数量档案 n ON n.物料编号 = b.物料编号
		LEFT JOIN 物料档案_控制档案 c ON c.物料编号 = b.物料编号
		LEFT JOIN 物料档案_设计档案 d ON d.物料编号 = b.物料编号
	WHERE b.物料编号 = @ID
END
GO

-- pr_closerow0101 (MrpSource/closerow01 and revertrow01): the forecast lines of the documents from
-- @PreNoStart to @PreNoEnd (an empty bound leaves that end open) with their state; closerow01 shows the
-- open ones (状态 <> '09'), revertrow01 the closed ones.
CREATE PROCEDURE pr_closerow0101
	@PreNoStart nvarchar(9),
	@PreNoEnd nvarchar(9)
AS
BEGIN
	SELECT f.预测单号, f.行号, f.物料编号, b.物料名称, f.产品配制, n.库存单位 AS 物料单位, f.完工日期, f.供应日期,
		f.数量, f.状态
	FROM 计划管理_预测销售 f
		LEFT JOIN 物料档案_基本档案 b ON b.物料编号 = f.物料编号
		LEFT JOIN 物料档案_数量档案 n ON n.物料编号 = f.物料编号
	WHERE (ISNULL(@PreNoStart, '') = '' OR f.预测单号 >= @PreNoStart)
		AND (ISNULL(@PreNoEnd, '') = '' OR f.预测单号 <= @PreNoEnd)
	ORDER BY f.预测单号, f.行号
END
GO

-- pr_revertrow01 (MrpSource/revertrow01, 还原预测销售行): the page has set the closed line back to 'N'; its
-- demand goes back into 计划管理_供需展开 as input02 saves a line (令单形态 '6', 审核单号 '*********'),
-- since closing removed it. A line that still has its demand row gets no second one.
CREATE PROCEDURE pr_revertrow01
	@PreNo char(9),
	@PreSeq int
AS
BEGIN
	INSERT INTO 计划管理_供需展开 (物料编号, 供需日期, 优先级别, 令单形态, 审核单号, 审核行号, 预测单号, 预测行号, MPS件, 净需求量, 产品配制)
	SELECT f.物料编号, f.完工日期, 0, '6', '*********', 0, f.预测单号, f.行号,
		CASE WHEN c.计划方法 = 'MPS' THEN 'Y' ELSE 'N' END, f.数量, f.产品配制
	FROM 计划管理_预测销售 f LEFT JOIN 物料档案_控制档案 c ON c.物料编号 = f.物料编号
	WHERE f.预测单号 = RTRIM(@PreNo) AND f.行号 = @PreSeq AND f.状态 = 'N'
		AND NOT EXISTS (SELECT * FROM 计划管理_供需展开 d WHERE d.令单形态 = '6' AND d.预测单号 = f.预测单号 AND d.预测行号 = f.行号)
END
GO

-- pr_revertreport0101 (MrpSource/revertreport01, 还原预测销售单): after the page has reopened forecast
-- document @PreNo, the demand of each of its lines as pr_revertrow01 puts back one line's.
CREATE PROCEDURE pr_revertreport0101
	@PreNo varchar(9)
AS
BEGIN
	INSERT INTO 计划管理_供需展开 (物料编号, 供需日期, 优先级别, 令单形态, 审核单号, 审核行号, 预测单号, 预测行号, MPS件, 净需求量, 产品配制)
	SELECT f.物料编号, f.完工日期, 0, '6', '*********', 0, f.预测单号, f.行号,
		CASE WHEN c.计划方法 = 'MPS' THEN 'Y' ELSE 'N' END, f.数量, f.产品配制
	FROM 计划管理_预测销售 f LEFT JOIN 物料档案_控制档案 c ON c.物料编号 = f.物料编号
	WHERE f.预测单号 = RTRIM(@PreNo) AND f.状态 = 'N'
		AND NOT EXISTS (SELECT * FROM 计划管理_供需展开 d WHERE d.令单形态 = '6' AND d.预测单号 = f.预测单号 AND d.预测行号 = f.行号)
END
GO

-- pr_ForecastSalesNo (MrpSource/ForecastSalesNo01, the forecast number picker): the forecast documents
-- from @StartNo to @EndNo (an empty bound leaves that end open) with each line's state; the picker shows
-- those in the states its opener asks for (open 'N' unless told otherwise).
CREATE PROCEDURE pr_ForecastSalesNo
	@StartNo nvarchar(9),
	@EndNo nvarchar(9)
AS
BEGIN
	SELECT DISTINCT 预测单号, 状态 FROM 计划管理_预测销售
	WHERE (@StartNo IS NULL OR 预测单号 >= @StartNo) AND (@EndNo IS NULL OR 预测单号 <= @EndNo)
	ORDER BY 预测单号
END
GO

-- pr_search03 (MrpSource/search03, 销售订单查询's line frame): the open sales order lines (状态 OP or SH,
-- as search02 lists their orders) of items that are not planned by MPS, which MRP takes as demand;
-- search03 keeps those of the order, date or item picked in search02.
CREATE PROCEDURE pr_search03
AS
BEGIN
	SELECT s.销售订单号, s.行号, s.物料编号, b.物料名称, s.销售单位, s.数量, s.库存数量, s.退货数量, s.预完工日,
		s.状态, c.计划方法, s.客户编号
	FROM 销售订单_订单子表 s
		LEFT JOIN 物料档案_控制档案 c ON c.物料编号 = s.物料编号
		LEFT JOIN 物料档案_基本档案 b ON b.物料编号 = s.物料编号
	WHERE s.状态 IN ('OP', 'SH') AND ISNULL(c.计划方法, '') <> 'MPS'
	ORDER BY s.销售订单号, s.行号
END
GO

-- BOM展开 (BomPlan/spread01 -> spread06): the demand of open sales order lines and open forecast lines is
-- exploded through the bills of materials level by level, netted against stock, and written to
-- 计划管理_供需主表. spread05 and spread02/spread03 are earlier frames of the same screen that call
-- the same kind of procedures.

-- WorkCalendar: the working days of the factory calendar (是否休息 0) from @DateStart to @DateEnd (open
-- when NULL); spread06 moves a start day back to the nearest one. @Prloc is not used by the calendar.
CREATE PROCEDURE WorkCalendar
	@DateStart nvarchar(10) = NULL,
	@DateEnd nvarchar(10) = NULL,
	@Prloc nvarchar(10) = NULL
AS
BEGIN
	SELECT 公历日期, 工厂日历, 是否休息 FROM 基础信息_工厂日历
	WHERE ISNULL(是否休息, 0) = 0
		AND (@DateStart IS NULL OR 公历日期 >= CONVERT(datetime, @DateStart))
		AND (@DateEnd IS NULL OR 公历日期 <= CONVERT(datetime, @DateEnd))
	ORDER BY 公历日期
END
GO

-- pr_spread0601: the parent-child pairs of the bills, for the low-level codes spread06 works out.
CREATE PROCEDURE pr_spread0601
	@DateStart nvarchar(10) = NULL,
	@DateEnd nvarchar(10) = NULL,
	@Prloc nvarchar(10) = NULL
AS
BEGIN
	SELECT 父项编号, 子项编号 FROM 产品结构_结构文件 ORDER BY 父项编号, 子项编号
END
GO

-- pr_spread0602: every planning item with what the netting reads: 低位码 -1 (not worked out yet),
-- 重复位 'N' (the loop mark), lead time, on-hand stock, order multiple (1 where none is set: spread06
-- rounds the net demand up to a multiple of it) and minimum, default
-- warehouse, low-level code, planner and make/buy.
CREATE PROCEDURE pr_spread0602
	@DateStart nvarchar(10) = NULL,
	@DateEnd nvarchar(10) = NULL,
	@Prloc nvarchar(10) = NULL
AS
BEGIN
	SELECT c.物料编号, -1 AS 低位码, 'N' AS 重复位, ISNULL(c.MRP提前期, 0) AS MRP提前期,
		ISNULL((SELECT SUM(q.现有数量) FROM 仓储库存_物料数量 q WHERE q.物料编号 = c.物料编号
			AND (@Prloc IS NULL OR q.仓库编号 = @Prloc)), 0) AS 现有量,
		CASE WHEN ISNULL(c.订货基数, 0) > 0 THEN c.订货基数 ELSE 1 END AS 订货基数, ISNULL(c.最小订货量, 0) AS 最小订货量,
		b.缺省仓库, ISNULL(b.低位代码, 0) AS 低位代码, b.计划员, b.购制
	FROM 物料档案_控制档案 c INNER JOIN 物料档案_基本档案 b ON b.物料编号 = c.物料编号
	ORDER BY c.物料编号
END
GO

-- pr_spread0603: the bill lines with their usage and the configuration they belong to.
CREATE PROCEDURE pr_spread0603
	@DateStart nvarchar(10) = NULL,
	@DateEnd nvarchar(10) = NULL,
	@Prloc nvarchar(10) = NULL
AS
BEGIN
	SELECT 父项编号, 子项编号, ISNULL(构成数量, 0) AS 构成数量, ISNULL(产品配制, '') AS 产品配制
	FROM 产品结构_结构文件 ORDER BY 父项编号, 子项编号
END
GO

-- pr_spread0604: the open forecast lines (状态 'N') due from @DateStart to @DateEnd as demand rows: the
-- forecast number stands as 销售订单号, 完工日期 as 预完工日 and 供应日期 as 预出货日.
CREATE PROCEDURE pr_spread0604
	@DateStart nvarchar(10) = NULL,
	@DateEnd nvarchar(10) = NULL,
	@Prloc nvarchar(10) = NULL
AS
BEGIN
	SELECT f.预测单号 AS 销售订单号, f.行号, f.物料编号, ISNULL(f.产品配制, '') AS 产品配制, f.数量,
		f.完工日期 AS 预完工日, ISNULL(f.供应日期, f.完工日期) AS 预出货日,
		b.缺省仓库 AS 仓库编号, ISNULL(b.低位代码, 0) AS 低位代码, b.购制 AS 类型, b.计划员
	FROM 计划管理_预测销售 f INNER JOIN 物料档案_基本档案 b ON b.物料编号 = f.物料编号
	WHERE f.状态 = 'N' AND ISNULL(f.数量, 0) > 0
		AND (@DateStart IS NULL OR f.完工日期 >= CONVERT(datetime, @DateStart))
		AND (@DateEnd IS NULL OR f.完工日期 <= CONVERT(datetime, @DateEnd))
		AND (@Prloc IS NULL OR b.缺省仓库 = @Prloc)
	ORDER BY f.预测单号, f.行号
END
GO

-- pr_spread0605: the open sales order lines (状态 OP or SH) due from @DateStart to @DateEnd with what is
-- still to ship as demand.
CREATE PROCEDURE pr_spread0605
	@DateStart nvarchar(10) = NULL,
	@DateEnd nvarchar(10) = NULL
AS
BEGIN
	SELECT s.销售订单号, s.行号, s.物料编号, ISNULL(s.产品配制, '') AS 产品配制,
		ISNULL(s.数量, 0) - ISNULL(s.累计发货数量, 0) AS 数量,
		s.预完工日, ISNULL(s.预出货日, s.预完工日) AS 预出货日,
		ISNULL(s.预出仓库, b.缺省仓库) AS 仓库编号, ISNULL(b.低位代码, 0) AS 低位代码, b.购制 AS 类型, b.计划员
	FROM 销售订单_订单子表 s INNER JOIN 物料档案_基本档案 b ON b.物料编号 = s.物料编号
	WHERE s.状态 IN ('OP', 'SH') AND ISNULL(s.数量, 0) - ISNULL(s.累计发货数量, 0) > 0
		AND (@DateStart IS NULL OR s.预完工日 >= CONVERT(datetime, @DateStart))
		AND (@DateEnd IS NULL OR s.预完工日 <= CONVERT(datetime, @DateEnd))
	ORDER BY s.销售订单号, s.行号
END
GO

-- pr_spread0607 (spread06's 显示): both demands of pr_spread0604 and pr_spread0605 in one list; with
-- @Prloc only those going out of that warehouse.
CREATE PROCEDURE pr_spread0607
	@DateStart nvarchar(10) = NULL,
	@DateEnd nvarchar(10) = NULL,
	@Prloc nvarchar(10) = NULL
AS
BEGIN
	SELECT s.销售订单号, s.行号, s.物料编号, ISNULL(s.产品配制, '') AS 产品配制,
		ISNULL(s.数量, 0) - ISNULL(s.累计发货数量, 0) AS 数量,
		s.预完工日, ISNULL(s.预出货日, s.预完工日) AS 预出货日,
		ISNULL(s.预出仓库, b.缺省仓库) AS 仓库编号, ISNULL(b.低位代码, 0) AS 低位代码, b.购制 AS 类型, b.计划员
	FROM 销售订单_订单子表 s INNER JOIN 物料档案_基本档案 b ON b.物料编号 = s.物料编号
	WHERE s.状态 IN ('OP', 'SH') AND ISNULL(s.数量, 0) - ISNULL(s.累计发货数量, 0) > 0
		AND (@DateStart IS NULL OR s.预完工日 >= CONVERT(datetime, @DateStart))
		AND (@DateEnd IS NULL OR s.预完工日 <= CONVERT(datetime, @DateEnd))
		AND (@Prloc IS NULL OR ISNULL(s.预出仓库, b.缺省仓库) = @Prloc)
	UNION ALL
	SELECT f.预测单号, f.行号, f.物料编号, ISNULL(f.产品配制, ''), f.数量,
		f.完工日期, ISNULL(f.供应日期, f.完工日期),
		b.缺省仓库, ISNULL(b.低位代码, 0), b.购制, b.计划员
	FROM 计划管理_预测销售 f INNER JOIN 物料档案_基本档案 b ON b.物料编号 = f.物料编号
	WHERE f.状态 = 'N' AND ISNULL(f.数量, 0) > 0
		AND (@DateStart IS NULL OR f.完工日期 >= CONVERT(datetime, @DateStart))
		AND (@DateEnd IS NULL OR f.完工日期 <= CONVERT(datetime, @DateEnd))
		AND (@Prloc IS NULL OR b.缺省仓库 = @Prloc)
	ORDER BY 1, 2
END
GO

-- pr_spread0606 (spread06's 合并): the plan lines written for demand document @no are merged, one line
-- per item and day, quantities added up, under the first plan number.
CREATE PROCEDURE pr_spread0606
	@no nchar(9)
AS
BEGIN
	DECLARE @doc nvarchar(20)
	SET @doc = RTRIM(@no)
	CREATE TABLE #m (物料编号 nvarchar(20), 供需日期 datetime, 计划单号 nvarchar(20), 建议 decimal(18,4), 修改 float)
	INSERT INTO #m (物料编号, 供需日期, 计划单号, 建议, 修改)
	SELECT 物料编号, 供需日期, MIN(计划单号), SUM(建议计划量), SUM(修改计划量)
	FROM 计划管理_供需主表 WHERE 预测单号 = @doc
	GROUP BY 物料编号, 供需日期 HAVING COUNT(*) > 1

	DELETE FROM 计划管理_供需主表
	WHERE 预测单号 = @doc
		AND EXISTS (SELECT * FROM #m m WHERE m.物料编号 = 计划管理_供需主表.物料编号 AND m.供需日期 = 计划管理_供需主表.供需日期
			AND m.计划单号 <> 计划管理_供需主表.计划单号)
	UPDATE 计划管理_供需主表 SET
		建议计划量 = (SELECT m.建议 FROM #m m WHERE m.计划单号 = 计划管理_供需主表.计划单号),
		修改计划量 = (SELECT m.修改 FROM #m m WHERE m.计划单号 = 计划管理_供需主表.计划单号)
	WHERE 预测单号 = @doc AND 计划单号 IN (SELECT 计划单号 FROM #m)
	DROP TABLE #m
END
GO

-- spread02 (the earlier calculation frame of BOM展开) reads the same data in one pass each:
-- pr_spread0201 the bill lines with the child's low-level code (低层码), pr_spread0202/0203 the demand
-- rows (0203 from one warehouse), pr_spread0204 the items as pr_spread0602 gives them.
CREATE PROCEDURE pr_spread0201
AS
BEGIN
	SELECT s.父项编号, s.子项编号, ISNULL(s.构成数量, 0) AS 构成数量, ISNULL(s.产品配制, '') AS 产品配制,
		ISNULL(b.低位代码, 0) AS 低层码
	FROM 产品结构_结构文件 s LEFT JOIN 物料档案_基本档案 b ON b.物料编号 = s.子项编号
	ORDER BY ISNULL(b.低位代码, 0), s.父项编号, s.子项编号
END
GO

CREATE PROCEDURE pr_spread0202
	@DateStart nchar(10) = NULL,
	@DateEnd nchar(10) = NULL
AS
BEGIN
	EXEC pr_spread0607 @DateStart, @DateEnd, NULL
END
GO

CREATE PROCEDURE pr_spread0203
	@DateStart nchar(10) = NULL,
	@DateEnd nchar(10) = NULL,
	@Prloc nchar(10) = NULL
AS
BEGIN
	EXEC pr_spread0607 @DateStart, @DateEnd, @Prloc
END
GO

CREATE PROCEDURE pr_spread0204
AS
BEGIN
	EXEC pr_spread0602 NULL, NULL, NULL
END
GO
