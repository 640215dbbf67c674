-- PlanManage/MpsParameter (计划管理 / 主计划参数): the menu rows of the folder's entry pages, the first
-- position's right to them, the one planning-parameter row and the procedures the pages call.
-- The code names no menu numbers for these pages: 2900 is the group under 计划管理 (1003), 2901-2906
-- its entries. The tables the pages use are in db/10_schema.sql; 计划管理_计划参数 also keeps the
-- longest cumulative lead time and its item, written by pr_leadtime0101 (MpsSource/date.aspx).

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 2900, 1003, N'主计划参数', 1, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'时格、时栅、品种结构和计划参数的设置'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1003
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 2901, 2900, N'时格库设置', 1, 1, g.层次 + 1, N'PlanManage/MpsParameter/date.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,保存,删除,帮助,退出', N'维护时格库'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2900
UNION ALL
SELECT 2902, 2900, N'时格设置', 2, 1, g.层次 + 1, N'PlanManage/MpsParameter/setdate.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,增加,修改,保存,删除,帮助,退出', N'维护时格及其时段'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2900
UNION ALL
SELECT 2903, 2900, N'时栅设置', 3, 1, g.层次 + 1, N'PlanManage/MpsParameter/time.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,增加,修改,保存,删除,帮助,退出', N'维护时栅及其预测来源'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2900
UNION ALL
SELECT 2904, 2900, N'物料时栅设置', 4, 1, g.层次 + 1, N'PlanManage/MpsParameter/itemtime.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,修改,保存,帮助,退出', N'给物料指定时栅'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2900
UNION ALL
SELECT 2905, 2900, N'品种结构维护', 5, 1, g.层次 + 1, N'PlanManage/MpsParameter/item.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,增加,修改,保存,删除,帮助,退出', N'维护规划品的品种结构'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2900
UNION ALL
SELECT 2906, 2900, N'计划参数设置', 6, 1, g.层次 + 1, N'PlanManage/MpsParameter/parameter.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'保存,帮助,退出', N'冻结日期、截止日期、预测版本和时栅'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2900
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 2900 AND 2906
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO

-- The planning parameters: one row, 关键字 '1' (the MPS and MRP pages read it by that key).
INSERT INTO 计划管理_计划参数 (关键字, 预测版本, 上次计划, 冻结天数, 冻结日期, 截止天数, 截止日期, 时栅编号, 编码, 最长提前期, 物料编号)
SELECT N'1', N'V1', 0, 0, GETDATE(), 90, DATEADD(day, 90, GETDATE()), N'', N'', 0, N''
WHERE NOT EXISTS (SELECT * FROM 计划管理_计划参数 WHERE 关键字 = N'1')
GO

-- pr_parameter0101: the planning parameters as 计划参数设置 shows them. The dates kept from the last
-- save are 上次冻结日期 / 上次截止日期; 冻结日期 and 截止日期 are proposed anew from today with the kept
-- 冻结天数 and 截止天数 (the page refuses a freeze date before today). 最长提前期 and its item
-- (物料编号, 物料名称) come from the last lead-time calculation.
CREATE PROCEDURE pr_parameter0101
AS
BEGIN
	-- in the order the page reads them (it reads with CommandBehavior.SequentialAccess)
	SELECT p.关键字, p.截止天数, ISNULL(b.物料名称, '') AS 物料名称,
		DATEADD(day, ISNULL(p.截止天数, 0), CONVERT(datetime, CONVERT(char(10), GETDATE(), 120))) AS 截止日期,
		p.冻结天数, ISNULL(p.最长提前期, 0) AS 最长提前期,
		p.截止日期 AS 上次截止日期, p.冻结日期 AS 上次冻结日期, ISNULL(p.物料编号, '') AS 物料编号,
		DATEADD(day, ISNULL(p.冻结天数, 0), CONVERT(datetime, CONVERT(char(10), GETDATE(), 120))) AS 冻结日期,
		p.时栅编号, p.预测版本
	FROM 计划管理_计划参数 p LEFT JOIN 物料档案_基本档案 b ON b.物料编号 = p.物料编号
	WHERE p.关键字 = '1'
END
GO

-- pr_source0102: the working days from @StartDate to @EndDate: the calendar days between them less
-- the rest days of the factory calendar (基础信息_工厂日历.是否休息) after @StartDate up to @EndDate.
CREATE PROCEDURE pr_source0102
	@StartDate datetime,
	@EndDate datetime,
	@Acount int OUTPUT
AS
BEGIN
	DECLARE @rest int
	SELECT @rest = COUNT(*) FROM 基础信息_工厂日历
	WHERE 是否休息 = 1 AND 公历日期 > @StartDate AND 公历日期 <= @EndDate
	SET @Acount = DATEDIFF(day, @StartDate, @EndDate) - ISNULL(@rest, 0)
END
GO

-- pr_itemtime0301: the item 物料时栅设置 shows: its names, supply type (购制 in words), stock unit and
-- time fence.
CREATE PROCEDURE pr_itemtime0301
	@id nchar(20)
AS
BEGIN
	SELECT b.物料编号, b.物料名称, b.物料规格,
		CASE b.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态,
		q.库存单位, c.时栅编号
	FROM 物料档案_基本档案 b
		INNER JOIN 物料档案_控制档案 c ON c.物料编号 = b.物料编号
		LEFT JOIN 物料档案_数量档案 q ON q.物料编号 = b.物料编号
	WHERE b.物料编号 = RTRIM(@id)
END
GO
