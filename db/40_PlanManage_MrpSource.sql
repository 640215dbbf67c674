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
