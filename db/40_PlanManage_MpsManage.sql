-- PlanManage/MpsManage and PlanManage/MpsCount (计划管理 / 主生产计划, MPS需求展开): the menu rows of the
-- two folders' entry pages, the first position's right to them and what their jobs read that db/ lacks.
-- The code passes no menu numbers for these pages: 3000 主生产计划 (MpsManage) and 3010 MPS需求展开
-- (MpsCount) are the groups under 计划管理 1003 (db/30_data.sql), their entries 3001-3009 and 3011-3015.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3000, 1003, N'主生产计划', 1, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'MPS参数、计算、确定和查询'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1003
UNION ALL
SELECT 3010, 1003, N'MPS需求展开', 2, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'按销售订单和预测展开需求，生成自制、委外和采购计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1003
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3001, 3000, N'MPS物料参数设置', 1, 1, g.层次 + 1, N'PlanManage/MpsManage/parameter.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'保存,帮助,退出', N'逐个物料设置MPS计划参数'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3000
UNION ALL
SELECT 3002, 3000, N'MPS批量参数设置', 2, 1, g.层次 + 1, N'PlanManage/MpsManage/batch.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'保存,帮助,退出', N'按条件成批设置物料的MPS计划参数'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3000
UNION ALL
SELECT 3003, 3000, N'MPS计算', 3, 1, g.层次 + 1, N'PlanManage/MpsManage/mpscount.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'计算,帮助,退出', N'按预测和订单计算主生产计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3000
UNION ALL
SELECT 3004, 3000, N'确定MPS订货', 4, 1, g.层次 + 1, N'PlanManage/MpsManage/mpsmenu.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'对照预测确定MPS订货'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3000
UNION ALL
SELECT 3005, 3000, N'确定MPS计划', 5, 1, g.层次 + 1, N'PlanManage/MpsManage/mpsedit.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'修改并确定主生产计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3000
UNION ALL
SELECT 3006, 3000, N'MPS确认', 6, 1, g.层次 + 1, N'PlanManage/MpsManage/MpsAgree.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'保存,帮助,退出', N'确认主生产计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3000
UNION ALL
SELECT 3007, 3000, N'主生产计划浏览', 7, 1, g.层次 + 1, N'PlanManage/MpsManage/mpsplan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'按物料浏览主生产计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3000
UNION ALL
SELECT 3008, 3000, N'MPS查询', 8, 1, g.层次 + 1, N'PlanManage/MpsManage/mpsquery.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询主生产计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3000
UNION ALL
SELECT 3009, 3000, N'综合计划', 9, 1, g.层次 + 1, N'PlanManage/MpsManage/mpssyntheticplan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'综合计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3000
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3011, 3010, N'MPS需求展开计算', 1, 1, g.层次 + 1, N'PlanManage/MpsCount/countdemand.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'确定,帮助,退出', N'按销售订单或预测单展开需求，生成计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3010
UNION ALL
SELECT 3012, 3010, N'需求查询', 2, 1, g.层次 + 1, N'PlanManage/MpsCount/querydemand.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询展开的需求'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3010
UNION ALL
SELECT 3013, 3010, N'计划查询', 3, 1, g.层次 + 1, N'PlanManage/MpsCount/queryplan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询自制、委外和采购计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3010
UNION ALL
SELECT 3014, 3010, N'打印需求', 4, 1, g.层次 + 1, N'PlanManage/MpsCount/printdemand.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'打印,帮助,退出', N'打印展开的需求'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3010
UNION ALL
SELECT 3015, 3010, N'打印计划', 5, 1, g.层次 + 1, N'PlanManage/MpsCount/printplan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'打印,帮助,退出', N'打印自制、委外和采购计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3010
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 3000 AND 3015
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO

-- 确定MPS计划 (mpsedit_rightnew) lists the items it plans. Both procedures return the columns the grid
-- shows (物料编号, 物料名称, 物料规格, 物料序号, 物料分类, 商品代码, 上次MPS计算时间) and 购制, which its
-- filter reads; @UserName is the signed-in account (Session["uid"]) and only an enabled account gets rows.
-- Base_Control_Employee: every item planned by MPS (物料档案_控制档案.计划方法 'MPS').
CREATE PROCEDURE Base_Control_Employee
	@UserName nvarchar(18)
AS
BEGIN
	SELECT b.物料编号, b.物料名称, b.物料规格, b.物料序号, b.物料分类, b.商品代码, c.上次MPS计算时间, b.购制
	FROM 物料档案_基本档案 b INNER JOIN 物料档案_控制档案 c ON b.物料编号 = c.物料编号
	WHERE c.计划方法 = 'MPS'
		AND EXISTS (SELECT * FROM 基础信息_用户口令 u WHERE u.用户帐号 = @UserName AND u.开关 = 1)
	ORDER BY b.物料编号
END
GO

-- UnconventionalMater (异常物料): the MPS items that the last demand run reported in 计划管理_例外报告.
CREATE PROCEDURE UnconventionalMater
	@UserName nvarchar(18)
AS
BEGIN
	SELECT b.物料编号, b.物料名称, b.物料规格, b.物料序号, b.物料分类, b.商品代码, c.上次MPS计算时间, b.购制
	FROM 物料档案_基本档案 b INNER JOIN 物料档案_控制档案 c ON b.物料编号 = c.物料编号
	WHERE c.计划方法 = 'MPS'
		AND EXISTS (SELECT * FROM 计划管理_例外报告 r WHERE r.物料编号 = b.物料编号)
		AND EXISTS (SELECT * FROM 基础信息_用户口令 u WHERE u.用户帐号 = @UserName AND u.开关 = 1)
	ORDER BY b.物料编号
END
GO

-- MPS需求展开计算 (MpsCount/countdemand): the page clears the planning tables, calls these procedures in
-- one transaction to gather the supply (计划管理_预测供应) and demand (计划管理_预测需求) of the items
-- planned by MPS (物料档案_控制档案.计划方法 'MPS', 需求运算 not 'N'), nets them item by item (class Mps)
-- and saves the planned supply (令单形态 '4'), the demand and the pegging (计划管理_供需子表); then it calls
-- the last three to tidy the tables and to turn the planned supply into plan lines (计划管理_供需主表).
-- 令单形态 as the MPS queries read it (需求查询, 新计划查询, 可承诺量查询): of a supply '0' production order,
-- '1' purchase order, '2' subcontract order, '3' locked supply, '4' planned by MPS; of a demand '6' forecast,
-- '7' customer (sales) order, '9' planned (a component's). Quantities are what is still open; a released
-- order is due (审核日期) on its own date and has no re-planning date yet (1900-01-01, as class Mps writes it).

-- pr_mps20100_mom10200: open reviewed production orders (已审订单 类型 M or C, not closed) as supply.
CREATE PROCEDURE pr_mps20100_mom10200
AS
BEGIN
	INSERT INTO 计划管理_预测供应 (物料编号, 供需日期, 优先级别, 预测单号, 行号, 审核单号, 审核行号, 低位代码, 审核日期, 重规划日, MPS件, 令单余量, 令单原量, 毛需求量, 净需求量, 预约数量, 令单形态)
	SELECT o.物料编号, o.预完工日, 1, o.生产订单号, o.行号, o.生产订单号, o.行号, ISNULL(b.低位代码, 0), o.预完工日, '19000101', 'Y',
		o.生产数量 - ISNULL(o.完工数量, 0), o.生产数量, 0, 0, 0, '0'
	FROM 生产控制_已审订单 o
		INNER JOIN 物料档案_控制档案 c ON o.物料编号 = c.物料编号
		INNER JOIN 物料档案_基本档案 b ON o.物料编号 = b.物料编号
	WHERE c.计划方法 = 'MPS' AND o.类型 IN ('M', 'C') AND ISNULL(o.状态, '') NOT IN ('0', '9')
		AND o.生产数量 - ISNULL(o.完工数量, 0) > 0
END
GO

-- pr_mps20100_pur10110: open purchase order lines (not the 'NA' lines MPS planned before) as supply.
CREATE PROCEDURE pr_mps20100_pur10110
AS
BEGIN
	INSERT INTO 计划管理_预测供应 (物料编号, 供需日期, 优先级别, 预测单号, 行号, 审核单号, 审核行号, 低位代码, 审核日期, 重规划日, MPS件, 令单余量, 令单原量, 毛需求量, 净需求量, 预约数量, 令单形态)
	SELECT p.物料编号, p.预交日期, 1, p.采购订单号, p.采购订单行号, p.采购订单号, p.采购订单行号, ISNULL(b.低位代码, 0), p.预交日期, '19000101', 'Y',
		p.数量 - ISNULL(p.到货数量, 0), p.数量, 0, 0, 0, '1'
	FROM 采购进货_订单子表 p
		INNER JOIN 物料档案_控制档案 c ON p.物料编号 = c.物料编号
		INNER JOIN 物料档案_基本档案 b ON p.物料编号 = b.物料编号
	WHERE c.计划方法 = 'MPS' AND ISNULL(p.状态, '') <> 'NA' AND p.数量 - ISNULL(p.到货数量, 0) > 0
END
GO

-- pr_mps20100_sub10100: open subcontract orders (已审订单 类型 W) as supply.
CREATE PROCEDURE pr_mps20100_sub10100
AS
BEGIN
	INSERT INTO 计划管理_预测供应 (物料编号, 供需日期, 优先级别, 预测单号, 行号, 审核单号, 审核行号, 低位代码, 审核日期, 重规划日, MPS件, 令单余量, 令单原量, 毛需求量, 净需求量, 预约数量, 令单形态)
	SELECT o.物料编号, o.预完工日, 1, o.生产订单号, o.行号, o.生产订单号, o.行号, ISNULL(b.低位代码, 0), o.预完工日, '19000101', 'Y',
		o.生产数量 - ISNULL(o.完工数量, 0), o.生产数量, 0, 0, 0, '2'
	FROM 生产控制_已审订单 o
		INNER JOIN 物料档案_控制档案 c ON o.物料编号 = c.物料编号
		INNER JOIN 物料档案_基本档案 b ON o.物料编号 = b.物料编号
	WHERE c.计划方法 = 'MPS' AND o.类型 = 'W' AND ISNULL(o.状态, '') NOT IN ('0', '9')
		AND o.生产数量 - ISNULL(o.完工数量, 0) > 0
END
GO

-- pr_mps20100_ord20111: orders settled by the planning horizon: supply due after the cut-off date
-- (@v_enddate) is left out of this run; @v_procdate is the day of the run.
CREATE PROCEDURE pr_mps20100_ord20111
	@v_enddate datetime,
	@v_procdate datetime
AS
BEGIN
	IF @v_enddate IS NOT NULL
		DELETE FROM 计划管理_预测供应 WHERE 供需日期 > @v_enddate
END
GO

-- pr_mps20100_mom10320: the confirmed MPS weeks (计划管理_主生产计划 状态 '2', MPS计划 > 0) from today on
-- are supply the run keeps (locked supply '3').
CREATE PROCEDURE pr_mps20100_mom10320
AS
BEGIN
	INSERT INTO 计划管理_预测供应 (物料编号, 供需日期, 优先级别, 预测单号, 行号, 审核单号, 审核行号, 低位代码, 审核日期, 重规划日, MPS件, 令单余量, 令单原量, 毛需求量, 净需求量, 预约数量, 令单形态, 备注)
	SELECT m.物料编号, m.需求日期, 2, '', 0, '', 0, ISNULL(b.低位代码, 0), m.需求日期, '19000101', 'Y', m.MPS计划, m.MPS计划, 0, 0, 0, '3', 'MPS'
	FROM 计划管理_主生产计划 m
		INNER JOIN 物料档案_控制档案 c ON m.物料编号 = c.物料编号
		INNER JOIN 物料档案_基本档案 b ON m.物料编号 = b.物料编号
	WHERE c.计划方法 = 'MPS' AND m.状态 = '2' AND m.MPS计划 > 0 AND m.需求日期 >= CONVERT(datetime, CONVERT(char(10), GETDATE(), 120))
END
GO

-- pr_mps20100_mps20100: the open sales order lines of the MPS items are their demand ('7'; 预测来源 '7', the
-- time fence source under which class Mps fences off neither orders nor forecasts).
CREATE PROCEDURE pr_mps20100_mps20100
AS
BEGIN
	INSERT INTO 计划管理_预测需求 (物料编号, 供需日期, 优先级别, 令单形态, 预测单号, 预测行号, 审核单号, 审核行号, 低位代码, MPS件, 令单余量, 令单原量, 毛需求量, 净需求量, 分配数量, 预测来源)
	SELECT s.物料编号, s.预发日期, 1, '7', s.销售订单号, s.行号, s.销售订单号, s.行号, ISNULL(b.低位代码, 0), 'Y',
		s.数量 - ISNULL(s.累计发货数量, 0), s.数量, s.数量 - ISNULL(s.累计发货数量, 0), s.数量 - ISNULL(s.累计发货数量, 0), 0, '7'
	FROM 销售订单_订单子表 s
		INNER JOIN 物料档案_控制档案 c ON s.物料编号 = c.物料编号
		INNER JOIN 物料档案_基本档案 b ON s.物料编号 = b.物料编号
	WHERE c.计划方法 = 'MPS' AND ISNULL(c.需求运算, 'N') <> 'N' AND s.数量 - ISNULL(s.累计发货数量, 0) > 0
END
GO

-- pr_mps20100_mps10220: the MPS forecast (计划管理_MPS预测) from @v_startdate to @v_enddate becomes demand
-- ('6', its 预测编号 as 预测单号; 审核单号 '*********', no approved order, by which class Mps pegs supply to
-- the forecast), and the expanded demand table 计划管理_供需展开 of the MPS items is
-- made again from the demand. @v_version is the forecast version of the planning parameters. The supply
-- gathered so far is copied into mps20120, where the run writes what it re-plans of the open orders (as
-- pr_mrp20100_mps10110 does for MRP).
CREATE PROCEDURE pr_mps20100_mps10220
	@v_version nvarchar(50),
	@v_startdate datetime,
	@v_enddate datetime
AS
BEGIN
	INSERT INTO 计划管理_预测需求 (物料编号, 供需日期, 优先级别, 令单形态, 预测单号, 预测行号, 审核单号, 审核行号, 低位代码, MPS件, 令单余量, 令单原量, 毛需求量, 净需求量, 分配数量, 预测来源)
	SELECT f.物料编号, f.需求日期, 3, '6', ISNULL(f.预测编号, ''), 0, '*********', 0, ISNULL(b.低位代码, 0), 'Y',
		f.需求数量, f.需求数量, f.需求数量, f.需求数量, 0, '6'
	FROM 计划管理_MPS预测 f
		INNER JOIN 物料档案_控制档案 c ON f.物料编号 = c.物料编号
		INNER JOIN 物料档案_基本档案 b ON f.物料编号 = b.物料编号
	WHERE c.计划方法 = 'MPS' AND ISNULL(c.需求运算, 'N') <> 'N' AND f.需求数量 > 0
		AND f.需求日期 >= @v_startdate AND (@v_enddate IS NULL OR f.需求日期 <= @v_enddate)

	DELETE 计划管理_供需展开 FROM 计划管理_供需展开 p, 物料档案_控制档案 c
	WHERE p.物料编号 = c.物料编号 AND c.计划方法 = 'MPS'

	INSERT INTO 计划管理_供需展开 (物料编号, 预测单号, 预测行号, 供需日期, 令单形态, 令单余量, 令单原量, 审核单号, 审核行号, 优先级别, 净需求量, 低位代码)
	SELECT d.物料编号, d.预测单号, d.预测行号, d.供需日期, d.令单形态, d.令单余量, d.令单原量, d.审核单号, d.审核行号, d.优先级别, d.净需求量, d.低位代码
	FROM 计划管理_预测需求 d

	DELETE FROM mps20120
	INSERT INTO mps20120 (物料编号, 供需日期, 优先级别, 令单形态, 预测单号, 行号, 审核单号, 审核行号, 低位代码, 重规划日, 重规划量, 预约数量)
	SELECT 物料编号, 供需日期, 优先级别, 令单形态, 预测单号, 行号, 审核单号, 审核行号, 低位代码, 重规划日, 重规划量, 预约数量
	FROM 计划管理_预测供应
END
GO

-- pr_mps20100_inv10100: the items to plan, lowest level first, with what class Mps reads of each:
-- quantities on hand and safety stock (物料档案_数量档案), order rules and lead time (物料档案_控制档案); an item
-- without a 供需政策 is planned 'PE', netted against its open orders (as pr_mrp20100_inv10100 does).
CREATE PROCEDURE pr_mps20100_inv10100
AS
BEGIN
	SELECT c.物料编号, ISNULL(b.低位代码, 0) AS 低位代码, 'Y' AS MPS件, ISNULL(c.MRP提前期, 0) AS MRP提前期,
		'N' AS 令单合并, ISNULL(c.固定周期, 0) AS 供应期间, ISNULL(c.供需政策, 'PE') AS 供需政策, 'N' AS 切除尾数,
		ISNULL(c.变动基数, 0) AS 变动基数, ISNULL(c.变动提前期, 0) AS 变动提前期, ISNULL(q.安全库存, 0) AS 安全库存,
		ISNULL(c.最大订货量, 0) AS 最大订货量, ISNULL(c.最小订货量, 0) AS 最小订货量, ISNULL(q.现有数量, 0) AS 现有数量,
		ISNULL(c.订货基数, 0) AS 订货基数
	FROM 物料档案_控制档案 c
		INNER JOIN 物料档案_基本档案 b ON c.物料编号 = b.物料编号
		LEFT OUTER JOIN 物料档案_数量档案 q ON c.物料编号 = q.物料编号
	WHERE c.计划方法 = 'MPS' AND ISNULL(c.需求运算, 'N') <> 'N'
	ORDER BY ISNULL(b.低位代码, 0), c.物料编号
END
GO

-- pr_mps20100_bom10101: the bills of the MPS items, valid today, for the run (产品结构_结构计算).
CREATE PROCEDURE pr_mps20100_bom10101
AS
BEGIN
	DELETE FROM 产品结构_结构计算
	INSERT INTO 产品结构_结构计算 (父项编号, 子项编号, 产品配制, 使用数量, 生效日期, 失效日期, 结构批量)
	SELECT s.父项编号, s.子项编号, s.产品配制, ISNULL(s.使用数量, s.构成数量), s.生效日期, s.失效日期, ISNULL(c.结构批量, 1)
	FROM 产品结构_结构文件 s INNER JOIN 物料档案_控制档案 c ON s.父项编号 = c.物料编号
	WHERE c.计划方法 = 'MPS'
		AND (s.生效日期 IS NULL OR s.生效日期 <= GETDATE()) AND (s.失效日期 IS NULL OR s.失效日期 >= GETDATE())
END
GO

-- pr_mps20100_mps20100_s / _d: after the run, the re-planning the run wrote to mps20120 (重规划日, 重规划量,
-- 预约数量) is carried to the open orders, and supply and demand rows left with nothing open are removed.
CREATE PROCEDURE pr_mps20100_mps20100_s
AS
BEGIN
	UPDATE 计划管理_预测供应 SET 重规划日 = w.重规划日, 重规划量 = w.重规划量, 预约数量 = w.预约数量
	FROM 计划管理_预测供应 s, mps20120 w
	WHERE s.物料编号 = w.物料编号 AND s.令单形态 = w.令单形态 AND s.审核单号 = w.审核单号 AND s.审核行号 = w.审核行号
		AND s.预测单号 = w.预测单号 AND s.行号 = w.行号 AND s.令单形态 <> '4'
	DELETE FROM 计划管理_预测供应 WHERE ISNULL(令单余量, 0) <= 0
END
GO

CREATE PROCEDURE pr_mps20100_mps20100_d
AS
BEGIN
	DELETE FROM 计划管理_预测需求 WHERE ISNULL(令单余量, 0) <= 0 AND 令单形态 <> '9'
END
GO

-- pr_mps20100_mrp20150: the supply the run planned ('4') becomes plan lines of 计划管理_供需主表, typed by how
-- the item is got (购制): made (M, C) '0', subcontracted (W) '6', bought (P) '4'; to start the lead time
-- (MRP提前期) before it is due; 预测单号/预测行号 name the demand the line covers (计划管理_供需子表).
-- The expanded supply and demand of the MPS items (计划管理_供需展开, what the MPS queries read: 供需 'S'
-- supply, 'D' demand) are made again from the run.
CREATE PROCEDURE pr_mps20100_mrp20150
AS
BEGIN
	INSERT INTO 计划管理_供需主表 (预测单号, 预测行号, 物料编号, 类型, 审核单号, 审核行号, 优先级别, 供需日期, 建议计划量, 修改计划量, 预完工日, 预开工日, 低位代码, 计划员, 修改次数, 状态)
	SELECT ISNULL(r.预测单号, s.预测单号), ISNULL(r.行号, s.行号), s.物料编号,
		CASE b.购制 WHEN 'W' THEN '6' WHEN 'P' THEN '4' ELSE '0' END,
		s.审核单号, s.审核行号, s.优先级别, s.供需日期, s.令单余量, s.令单余量, s.供需日期,
		DATEADD(day, -ISNULL(c.MRP提前期, 0), s.供需日期), s.低位代码, b.计划员, 0, '0'
	FROM 计划管理_预测供应 s
		INNER JOIN 物料档案_控制档案 c ON s.物料编号 = c.物料编号
		INNER JOIN 物料档案_基本档案 b ON s.物料编号 = b.物料编号
		LEFT OUTER JOIN 计划管理_供需子表 r ON r.审核单号 = s.审核单号 AND r.审核行号 = s.审核行号 AND r.物料编号 = s.物料编号 AND r.供应类型 = '4'
	WHERE s.令单形态 = '4' AND c.计划方法 = 'MPS' AND ISNULL(s.令单余量, 0) > 0

	DELETE 计划管理_供需展开 FROM 计划管理_供需展开 p, 物料档案_控制档案 c
	WHERE p.物料编号 = c.物料编号 AND c.计划方法 = 'MPS'
	INSERT INTO 计划管理_供需展开 (物料编号, 预测单号, 预测行号, 供需日期, 令单形态, 令单余量, 令单原量, 审核单号, 审核行号, 审核日期, 优先级别, 净需求量, 毛需求量, 重规划日, 重规划量, 低位代码, MPS件, 供需)
	SELECT s.物料编号, s.预测单号, s.行号, s.供需日期, s.令单形态, s.令单余量, s.令单原量, s.审核单号, s.审核行号, s.审核日期, s.优先级别, s.净需求量, s.毛需求量, s.重规划日, s.重规划量, s.低位代码, s.MPS件, 'S'
	FROM 计划管理_预测供应 s INNER JOIN 物料档案_控制档案 c ON s.物料编号 = c.物料编号
	WHERE c.计划方法 = 'MPS'
	INSERT INTO 计划管理_供需展开 (物料编号, 预测单号, 预测行号, 供需日期, 令单形态, 令单余量, 令单原量, 审核单号, 审核行号, 审核日期, 优先级别, 净需求量, 毛需求量, 重规划日, 重规划量, 低位代码, MPS件, 供需)
	SELECT d.物料编号, d.预测单号, d.预测行号, d.供需日期, d.令单形态, d.令单余量, d.令单原量, d.审核单号, d.审核行号, d.审核日期, d.优先级别, d.净需求量, d.毛需求量, d.重规划日, d.重规划量, d.低位代码, d.MPS件, 'D'
	FROM 计划管理_预测需求 d INNER JOIN 物料档案_控制档案 c ON d.物料编号 = c.物料编号
	WHERE c.计划方法 = 'MPS'
END
GO
