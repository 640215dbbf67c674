-- PlanManage/MrpManage (计划管理 / 物料需求计划): the menu rows of the folder's entry pages, the first
-- position's right to them, and the procedures, parameter rows and texts its jobs read that db/ lacks.
-- The code passes no menu numbers for these pages: group 3200 物料需求计划 under 计划管理 1003, entries
-- 3201-3219.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3200, 1003, N'物料需求计划', 5, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'MRP展开、预测、计划修改、查询和打印'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1003
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3201, 3200, N'MRP展开计算', 1, 1, g.层次 + 1, N'PlanManage/MrpManage/count.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'计算,帮助,退出', N'按订单、预测和MPS展开物料需求，生成计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3200
UNION ALL
SELECT 3202, 3200, N'MRP例外报告', 2, 1, g.层次 + 1, N'PlanManage/MrpManage/exception.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'打印,帮助,退出', N'打印MRP例外报告'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3200
UNION ALL
SELECT 3203, 3200, N'MRP预测维护', 3, 1, g.层次 + 1, N'PlanManage/MrpManage/forecastplan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'维护MRP预测'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3200
UNION ALL
SELECT 3204, 3200, N'预测查询', 4, 1, g.层次 + 1, N'PlanManage/MrpManage/forecastquery.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询MRP预测'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3200
UNION ALL
SELECT 3205, 3200, N'MRP计算', 5, 1, g.层次 + 1, N'PlanManage/MrpManage/mrpcount.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'计算,帮助,退出', N'按MPS和MRP准备数据计算计划订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3200
UNION ALL
SELECT 3206, 3200, N'低位码计算', 6, 1, g.层次 + 1, N'PlanManage/MrpManage/mrpcout_LLC.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'计算产品结构的低位码'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3200
UNION ALL
SELECT 3207, 3200, N'物料需求计划查询', 7, 1, g.层次 + 1, N'PlanManage/MrpManage/mrpquery.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询物料需求计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3200
UNION ALL
SELECT 3208, 3200, N'计划修改', 8, 1, g.层次 + 1, N'PlanManage/MrpManage/planedit.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'修改物料需求计划和重订货计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3200
UNION ALL
SELECT 3209, 3200, N'打印预测销售', 9, 1, g.层次 + 1, N'PlanManage/MrpManage/print.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'打印,帮助,退出', N'打印预测销售和订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3200
UNION ALL
SELECT 3210, 3200, N'打印未来供需', 10, 1, g.层次 + 1, N'PlanManage/MrpManage/printfuture.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'', N'打印未来供需'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3200
UNION ALL
SELECT 3211, 3200, N'打印新计划', 11, 1, g.层次 + 1, N'PlanManage/MrpManage/printnew.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'打印,帮助,退出', N'打印MRP新计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3200
UNION ALL
SELECT 3212, 3200, N'打印逾期计划', 12, 1, g.层次 + 1, N'PlanManage/MrpManage/printold.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'打印,帮助,退出', N'打印逾期的MRP计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3200
UNION ALL
SELECT 3213, 3200, N'打印计划', 13, 1, g.层次 + 1, N'PlanManage/MrpManage/printplan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'打印,帮助,退出', N'打印MRP计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3200
UNION ALL
SELECT 3214, 3200, N'MRP结果查询', 14, 1, g.层次 + 1, N'PlanManage/MrpManage/query.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询MRP结果和重规划量'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3200
UNION ALL
SELECT 3215, 3200, N'未来供需查询', 15, 1, g.层次 + 1, N'PlanManage/MrpManage/queryfuture.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询物料的未来供需'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3200
UNION ALL
SELECT 3216, 3200, N'新计划查询', 16, 1, g.层次 + 1, N'PlanManage/MrpManage/querynew.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询MRP新计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3200
UNION ALL
SELECT 3217, 3200, N'逾期计划查询', 17, 1, g.层次 + 1, N'PlanManage/MrpManage/queryold.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询逾期的订单和计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3200
UNION ALL
SELECT 3218, 3200, N'计划查询', 18, 1, g.层次 + 1, N'PlanManage/MrpManage/queryplan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'按类型查询MRP计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3200
UNION ALL
SELECT 3219, 3200, N'MRP准备数据维护', 19, 1, g.层次 + 1, N'PlanManage/MrpManage/setoutedit.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'维护MRP准备数据'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3200
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 3200 AND 3219
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO

-- The MRP's scheduling row (关键字 '2'): MRP展开计算 reads its cut-off date (截止日期), demand source
-- (需求来源 1 预测销售, 2 销售订单, 3 both) and last plan number; the same row as MrpSource's 排程参数设置 keeps.
INSERT INTO 计划管理_排程参数 (关键字, 冻结日期, 需求来源, 上次计划, 冻结天数, 截止天数, 截止日期)
SELECT N'2', CONVERT(datetime, CONVERT(char(10), GETDATE(), 120)), 3, 0, 0, 90,
	DATEADD(day, 90, CONVERT(datetime, CONVERT(char(10), GETDATE(), 120)))
WHERE NOT EXISTS (SELECT * FROM 计划管理_排程参数 WHERE 关键字 = N'2')
GO

-- MRP展开计算 (count.aspx holding count08): the page clears the planning tables, then these procedures
-- gather what it nets item by item (class Mrp): pr_mrp20100_inv10100 the items (计划管理_结构计算), the
-- supply procedures the open orders (计划管理_预测供应), the demand procedures the demand
-- (计划管理_预测需求), pr_mrp20100_bom10101 the bills (产品结构_结构计算). Each returns one row: '0001' no
-- items to plan, '0002' bad supply or demand data, '0000' done. The items are those whose requirements
-- are calculated (物料档案_控制档案.需求运算 not 'F'); MPS件 'Y' for the items planned by MPS.
-- 令单形态 (as 逾期计划查询 names them): supply '0' production order, '1' purchase order, '2' subcontract
-- order, '3' locked order, '4' planned by the run; demand '6' 产销计划 (forecast, MPS), '7' sales order,
-- '9' the components' demand the run makes. A demand no approved order stands behind carries 审核单号
-- '*********' (as 预测销售录入 writes it), the mark by which class Mrp pegs supply to its 预测单号 and line.

-- pr_mrp20100_inv10100: the items to plan, with on-hand and safety stock, order rules and lead times. An
-- item without a 供需政策 (no page sets one) is planned 'PE', the policy under which class Mrp nets the
-- demand against the open orders ('LP' gives each demand its own order and leaves the open ones unused).
CREATE PROCEDURE pr_mrp20100_inv10100
AS
BEGIN
	DELETE FROM 计划管理_结构计算
	INSERT INTO 计划管理_结构计算 (物料编号, 低位代码, 结构批量, 现有量, 安全库存, 供需政策, 是否合并, MPS件, 切除尾数, 最小订货量, 供应倍数, 变动基数, 变动提前期, 固定提前期, 类型, 供应期间, 最大订货量, 采购库存比, 传递)
	SELECT c.物料编号, ISNULL(b.低位代码, 0), ISNULL(c.结构批量, 1), ISNULL(q.现有数量, 0), ISNULL(q.安全库存, 0),
		ISNULL(c.供需政策, 'PE'), 'N', CASE WHEN c.计划方法 = 'MPS' THEN 'Y' ELSE 'N' END, 'N',
		ISNULL(c.最小订货量, 0), ISNULL(c.订货基数, 0), ISNULL(c.变动基数, 0), ISNULL(c.变动提前期, 0), ISNULL(c.MRP提前期, 0),
		b.购制, ISNULL(c.固定周期, 0), ISNULL(c.最大订货量, 0), ISNULL(q.采购库存比, 1), 'T'
	FROM 物料档案_控制档案 c
		INNER JOIN 物料档案_基本档案 b ON c.物料编号 = b.物料编号
		LEFT OUTER JOIN 物料档案_数量档案 q ON c.物料编号 = q.物料编号
	WHERE ISNULL(c.需求运算, '') <> 'F' AND ISNULL(c.使用状态, 1) <> 0
	IF NOT EXISTS (SELECT * FROM 计划管理_结构计算)
	BEGIN
		SELECT '0001'
		RETURN
	END
	SELECT '0000'
END
GO

-- pr_mrp20100_mom10200: open reviewed production orders (已审订单 类型 M or C, not closed) are supply '0'.
CREATE PROCEDURE pr_mrp20100_mom10200
AS
BEGIN
	INSERT INTO 计划管理_预测供应 (物料编号, 供需日期, 优先级别, 预测单号, 行号, 审核单号, 审核行号, 低位代码, 审核日期, MPS件, 截止日期, 令单余量, 令单原量, 毛需求量, 净需求量, 重规划量, 预约数量, 令单形态, 备注)
	SELECT o.物料编号, o.预完工日, 1, '', 0, o.生产订单号, o.行号, k.低位代码, o.预完工日, k.MPS件, o.预完工日,
		o.生产数量 - ISNULL(o.完工数量, 0), o.生产数量, 0, 0, 0, 0, '0', ''
	FROM 生产控制_已审订单 o INNER JOIN 计划管理_结构计算 k ON o.物料编号 = k.物料编号
	WHERE o.类型 IN ('M', 'C') AND ISNULL(o.状态, '') NOT IN ('0', '9') AND o.生产数量 - ISNULL(o.完工数量, 0) > 0
	IF EXISTS (SELECT * FROM 计划管理_预测供应 WHERE 供需日期 IS NULL)
	BEGIN
		SELECT '0002'
		RETURN
	END
	SELECT '0000'
END
GO

-- pr_mrp20100_pur10110: open purchase order lines (not the 'NA' lines an earlier run planned) are supply '1'.
CREATE PROCEDURE pr_mrp20100_pur10110
AS
BEGIN
	INSERT INTO 计划管理_预测供应 (物料编号, 供需日期, 优先级别, 预测单号, 行号, 审核单号, 审核行号, 低位代码, 审核日期, MPS件, 截止日期, 令单余量, 令单原量, 毛需求量, 净需求量, 重规划量, 预约数量, 令单形态, 备注)
	SELECT p.物料编号, p.预交日期, 1, '', 0, p.采购订单号, p.采购订单行号, k.低位代码, p.预交日期, k.MPS件, p.预交日期,
		p.数量 - ISNULL(p.到货数量, 0), p.数量, 0, 0, 0, 0, '1', ''
	FROM 采购进货_订单子表 p INNER JOIN 计划管理_结构计算 k ON p.物料编号 = k.物料编号
	WHERE ISNULL(p.状态, '') <> 'NA' AND p.数量 - ISNULL(p.到货数量, 0) > 0
	IF EXISTS (SELECT * FROM 计划管理_预测供应 WHERE 供需日期 IS NULL)
	BEGIN
		SELECT '0002'
		RETURN
	END
	SELECT '0000'
END
GO

-- pr_mrp20100_sub10100: open subcontract orders (已审订单 类型 W) are supply '2'.
CREATE PROCEDURE pr_mrp20100_sub10100
AS
BEGIN
	INSERT INTO 计划管理_预测供应 (物料编号, 供需日期, 优先级别, 预测单号, 行号, 审核单号, 审核行号, 低位代码, 审核日期, MPS件, 截止日期, 令单余量, 令单原量, 毛需求量, 净需求量, 重规划量, 预约数量, 令单形态, 备注)
	SELECT o.物料编号, o.预完工日, 1, '', 0, o.生产订单号, o.行号, k.低位代码, o.预完工日, k.MPS件, o.预完工日,
		o.生产数量 - ISNULL(o.完工数量, 0), o.生产数量, 0, 0, 0, 0, '2', ''
	FROM 生产控制_已审订单 o INNER JOIN 计划管理_结构计算 k ON o.物料编号 = k.物料编号
	WHERE o.类型 = 'W' AND ISNULL(o.状态, '') NOT IN ('0', '9') AND o.生产数量 - ISNULL(o.完工数量, 0) > 0
	IF EXISTS (SELECT * FROM 计划管理_预测供应 WHERE 供需日期 IS NULL)
	BEGIN
		SELECT '0002'
		RETURN
	END
	SELECT '0000'
END
GO

-- pr_mrp20100_ord20111: the demand up to the cut-off date (@v_enddate) from the source the scheduling row
-- names (@v_code): '1' 预测销售 (the lines of 计划管理_预测销售 not closed ('09'), demand '6' of priority 0 as
-- 预测销售录入 writes it, which 关闭预测销售行 deletes), '2' open sales order lines (demand '7'), '3' both.
CREATE PROCEDURE pr_mrp20100_ord20111
	@v_enddate datetime,
	@v_code char(1)
AS
BEGIN
	IF @v_code IN ('1', '3')
		INSERT INTO 计划管理_预测需求 (物料编号, 供需日期, 优先级别, 令单形态, 预测单号, 预测行号, 审核单号, 审核行号, 低位代码, MPS件, 截止日期, 令单余量, 令单原量, 毛需求量, 净需求量, 分配数量, 重规划量, 备注, 前缀编号, 前缀行号)
		SELECT f.物料编号, f.完工日期, 0, '6', f.预测单号, f.行号, '*********', 0, k.低位代码, k.MPS件, f.完工日期,
			f.数量, f.数量, f.数量, f.数量, 0, 0, '', '', 0
		FROM 计划管理_预测销售 f INNER JOIN 计划管理_结构计算 k ON f.物料编号 = k.物料编号
		WHERE f.数量 > 0 AND ISNULL(f.状态, 'N') <> '09' AND (@v_enddate IS NULL OR f.完工日期 <= @v_enddate)
	IF @v_code IN ('2', '3')
		INSERT INTO 计划管理_预测需求 (物料编号, 供需日期, 优先级别, 令单形态, 预测单号, 预测行号, 审核单号, 审核行号, 低位代码, MPS件, 截止日期, 令单余量, 令单原量, 毛需求量, 净需求量, 分配数量, 重规划量, 备注, 前缀编号, 前缀行号)
		SELECT s.物料编号, s.预发日期, 1, '7', s.销售订单号, s.行号, '*********', 0, k.低位代码, k.MPS件, s.预发日期,
			s.数量 - ISNULL(s.累计发货数量, 0), s.数量, s.数量 - ISNULL(s.累计发货数量, 0), s.数量 - ISNULL(s.累计发货数量, 0), 0, 0, '', '', 0
		FROM 销售订单_订单子表 s INNER JOIN 计划管理_结构计算 k ON s.物料编号 = k.物料编号
		WHERE s.数量 - ISNULL(s.累计发货数量, 0) > 0 AND (@v_enddate IS NULL OR s.预发日期 <= @v_enddate)
	IF EXISTS (SELECT * FROM 计划管理_预测需求 WHERE 供需日期 IS NULL)
	BEGIN
		SELECT '0002'
		RETURN
	END
	SELECT '0000'
END
GO

-- pr_mrp20100_mom10320: locked orders (生产控制_锁定母件) are supply '3'.
CREATE PROCEDURE pr_mrp20100_mom10320
AS
BEGIN
	INSERT INTO 计划管理_预测供应 (物料编号, 供需日期, 优先级别, 预测单号, 行号, 审核单号, 审核行号, 低位代码, 审核日期, MPS件, 截止日期, 令单余量, 令单原量, 毛需求量, 净需求量, 重规划量, 预约数量, 令单形态, 备注)
	SELECT l.物料编号, l.预完工日, 1, '', 0, l.生产订单号, l.行号, k.低位代码, l.预完工日, k.MPS件, l.预完工日,
		l.生产数量, l.生产数量, 0, 0, 0, 0, '3', ''
	FROM 生产控制_锁定母件 l INNER JOIN 计划管理_结构计算 k ON l.物料编号 = k.物料编号
	WHERE ISNULL(l.生产数量, 0) > 0 AND l.预完工日 IS NOT NULL
	SELECT '0000'
END
GO

-- pr_mrp20100_mps20100: the confirmed MPS weeks (计划管理_主生产计划 状态 '2') of the MPS items up to the
-- cut-off date are their demand '6'; the run plans their supply and the components' demand from it.
CREATE PROCEDURE pr_mrp20100_mps20100
	@v_enddate datetime
AS
BEGIN
	INSERT INTO 计划管理_预测需求 (物料编号, 供需日期, 优先级别, 令单形态, 预测单号, 预测行号, 审核单号, 审核行号, 低位代码, MPS件, 截止日期, 令单余量, 令单原量, 毛需求量, 净需求量, 分配数量, 重规划量, 备注, 前缀编号, 前缀行号)
	SELECT m.物料编号, m.需求日期, 2, '6', ISNULL(m.计划编号, 'MPS'), 0, '*********', 0, k.低位代码, 'Y', m.需求日期,
		m.MPS计划, m.MPS计划, m.MPS计划, m.MPS计划, 0, 0, 'MPS', '', 0
	FROM 计划管理_主生产计划 m INNER JOIN 计划管理_结构计算 k ON m.物料编号 = k.物料编号
	WHERE k.MPS件 = 'Y' AND m.状态 = '2' AND m.MPS计划 > 0 AND (@v_enddate IS NULL OR m.需求日期 <= @v_enddate)
	SELECT '0000'
END
GO

-- pr_mrp20100_mps10110: the MRP forecast (计划管理_MRP预测) from @v_startdate to @v_enddate is demand '6'
-- of the items MRP plans; then the supply gathered so far is copied into mps20120, the work table the
-- run's re-planning (重规划日/重规划量/预约数量) is written to.
CREATE PROCEDURE pr_mrp20100_mps10110
	@v_startdate datetime,
	@v_enddate datetime
AS
BEGIN
	INSERT INTO 计划管理_预测需求 (物料编号, 供需日期, 优先级别, 令单形态, 预测单号, 预测行号, 审核单号, 审核行号, 低位代码, MPS件, 截止日期, 令单余量, 令单原量, 毛需求量, 净需求量, 分配数量, 重规划量, 备注, 前缀编号, 前缀行号)
	SELECT f.物料编号, f.需求日期, 3, '6', f.预测编号, ISNULL(f.行号, 0), '*********', 0, k.低位代码, k.MPS件, f.需求日期,
		f.需求数量, f.需求数量, f.需求数量, f.需求数量, 0, 0, '', '', 0
	FROM 计划管理_MRP预测 f INNER JOIN 计划管理_结构计算 k ON f.物料编号 = k.物料编号
	WHERE k.MPS件 = 'N' AND f.需求数量 > 0 AND f.需求日期 >= @v_startdate AND (@v_enddate IS NULL OR f.需求日期 <= @v_enddate)
	DELETE FROM mps20120
	INSERT INTO mps20120 (物料编号, 供需日期, 优先级别, 令单形态, 预测单号, 行号, 审核单号, 审核行号, 低位代码, 重规划日, 重规划量, 预约数量)
	SELECT 物料编号, 供需日期, 优先级别, 令单形态, 预测单号, 行号, 审核单号, 审核行号, 低位代码, 重规划日, 重规划量, 预约数量
	FROM 计划管理_预测供应
	SELECT '0000'
END
GO

-- pr_mrp20100_bom10101: the bills valid today of the items to plan (产品结构_结构计算, read by class Mrp).
CREATE PROCEDURE pr_mrp20100_bom10101
AS
BEGIN
	DELETE FROM 产品结构_结构计算
	INSERT INTO 产品结构_结构计算 (父项编号, 子项编号, 产品配制, 使用数量, 生效日期, 失效日期, 结构批量)
	SELECT s.父项编号, s.子项编号, ISNULL(s.产品配制, ''), ISNULL(s.使用数量, s.构成数量), ISNULL(s.生效日期, '19000101'), ISNULL(s.失效日期, '20790606'), k.结构批量
	FROM 产品结构_结构文件 s INNER JOIN 计划管理_结构计算 k ON s.父项编号 = k.物料编号
	WHERE (s.生效日期 IS NULL OR s.生效日期 <= GETDATE()) AND (s.失效日期 IS NULL OR s.失效日期 >= GETDATE())
	SELECT '0000'
END
GO

-- pr_mrp20100_mps20100_s: the re-planning the run wrote to mps20120 is carried to the supply it belongs to.
CREATE PROCEDURE pr_mrp20100_mps20100_s
AS
BEGIN
	UPDATE 计划管理_预测供应 SET 重规划日 = w.重规划日, 重规划量 = w.重规划量, 预约数量 = w.预约数量
	FROM 计划管理_预测供应 s, mps20120 w
	WHERE s.物料编号 = w.物料编号 AND s.令单形态 = w.令单形态 AND s.审核单号 = w.审核单号 AND s.审核行号 = w.审核行号
		AND s.预测单号 = w.预测单号 AND s.行号 = w.行号 AND s.令单形态 <> '4'
END
GO

-- pr_mrp20100_mps20100_d: the work table is emptied.
CREATE PROCEDURE pr_mrp20100_mps20100_d
AS
BEGIN
	DELETE FROM mps20120
END
GO

-- pr_mrp20100_mrp20150: the supply the run planned ('4') for the items MRP plans becomes plan lines of
-- 计划管理_供需主表, typed by how the item is got (购制): made (M, C) '0', subcontracted (W) '6', bought (P)
-- '4'; started the lead time before it is due. The expanded supply and demand of those items
-- (计划管理_供需展开, what the MRP queries read: 供需 'S' supply, 'D' demand) are made again from the run.
CREATE PROCEDURE pr_mrp20100_mrp20150
AS
BEGIN
	INSERT INTO 计划管理_供需主表 (预测单号, 预测行号, 物料编号, 类型, 审核单号, 审核行号, 优先级别, 供需日期, 建议计划量, 修改计划量, 预完工日, 预开工日, 低位代码, 计划员, 修改次数, 状态)
	SELECT s.预测单号, s.行号, s.物料编号,
		CASE b.购制 WHEN 'W' THEN '6' WHEN 'P' THEN '4' ELSE '0' END,
		s.审核单号, s.审核行号, s.优先级别, s.供需日期, s.令单余量, s.令单余量, s.供需日期,
		DATEADD(day, -ISNULL(c.MRP提前期, 0), s.供需日期), s.低位代码, b.计划员, 0, '0'
	FROM 计划管理_预测供应 s
		INNER JOIN 物料档案_控制档案 c ON s.物料编号 = c.物料编号
		INNER JOIN 物料档案_基本档案 b ON s.物料编号 = b.物料编号
	WHERE s.令单形态 = '4' AND c.计划方法 <> 'MPS' AND ISNULL(s.令单余量, 0) > 0

	DELETE 计划管理_供需展开 FROM 计划管理_供需展开 p, 物料档案_控制档案 c
	WHERE p.物料编号 = c.物料编号 AND c.计划方法 <> 'MPS'
	INSERT INTO 计划管理_供需展开 (物料编号, 预测单号, 预测行号, 供需日期, 令单形态, 令单余量, 令单原量, 审核单号, 审核行号, 审核日期, 优先级别, 净需求量, 毛需求量, 重规划日, 重规划量, 低位代码, MPS件, 供需)
	SELECT s.物料编号, s.预测单号, s.行号, s.供需日期, s.令单形态, s.令单余量, s.令单原量, s.审核单号, s.审核行号, s.审核日期, s.优先级别, s.净需求量, s.毛需求量, s.重规划日, s.重规划量, s.低位代码, s.MPS件, 'S'
	FROM 计划管理_预测供应 s INNER JOIN 物料档案_控制档案 c ON s.物料编号 = c.物料编号
	WHERE c.计划方法 <> 'MPS'
	INSERT INTO 计划管理_供需展开 (物料编号, 预测单号, 预测行号, 供需日期, 令单形态, 令单余量, 令单原量, 审核单号, 审核行号, 审核日期, 优先级别, 净需求量, 毛需求量, 重规划日, 重规划量, 低位代码, MPS件, 供需)
	SELECT d.物料编号, d.预测单号, d.预测行号, d.供需日期, d.令单形态, d.令单余量, d.令单原量, d.审核单号, d.审核行号, d.审核日期, d.优先级别, d.净需求量, d.毛需求量, d.重规划日, d.重规划量, d.低位代码, d.MPS件, 'D'
	FROM 计划管理_预测需求 d INNER JOIN 物料档案_控制档案 c ON d.物料编号 = c.物料编号
	WHERE c.计划方法 <> 'MPS'
END
GO

-- 低位码计算 (mrpcout_LLC) and the MRP计算 pages (mrpcount_below, mrpcount_calculate) read the items, bills,
-- roots and demand through these (the calendar through WorkCalendar, which MrpSource's file holds for BomPlan too).
-- MrpMaterParent: every item, with its number again as 子项编号 (the pages relate a bill line's child to it).
CREATE PROCEDURE MrpMaterParent
AS
BEGIN
	SELECT 物料编号, 物料编号 AS 子项编号, ISNULL(MRP提前期, 0) AS MRP提前期 FROM 物料档案_控制档案
END
GO

-- MrpMaterStruct: the bill lines valid today, 低层码 -1 until the page gives each its level, with the
-- columns the page fills from the demand (固定周期, MRP提前期, 现有数量, 毛需求量, 安全库存, 订货基数).
CREATE PROCEDURE MrpMaterStruct
AS
BEGIN
	SELECT s.父项编号, s.子项编号, ISNULL(s.构成数量, 1) AS 构成数量, ISNULL(s.产品配制, '') AS 产品配制, CAST(-1 AS int) AS 低层码,
		ISNULL(s.生效日期, '19000101') AS 生效日期, ISNULL(s.失效日期, '20790606') AS 失效日期, ISNULL(s.损耗系数, 0) AS 损耗系数,
		CAST(0 AS int) AS 固定周期, CAST(0 AS int) AS MRP提前期, CAST(0 AS decimal(18,4)) AS 现有数量, CAST(0 AS decimal(18,4)) AS 毛需求量,
		CAST(0 AS decimal(18,4)) AS 安全库存, CAST(0 AS decimal(18,4)) AS 订货基数
	FROM 产品结构_结构文件 s
	WHERE (s.生效日期 IS NULL OR s.生效日期 <= GETDATE()) AND (s.失效日期 IS NULL OR s.失效日期 >= GETDATE())
	ORDER BY s.父项编号, s.子项编号
END
GO

-- MrpRootMater: the items the MRP preparation data (计划管理_MRP准备) asks for, with their configuration:
-- the roots the levels are counted from.
CREATE PROCEDURE MrpRootMater
AS
BEGIN
	SELECT DISTINCT 物料编号, ISNULL(产品配制, '') AS 产品配制 FROM 计划管理_MRP准备
END
GO

-- MrpForecastRequire: the MRP preparation lines with the item's stock, safety stock, lead time and rules.
CREATE PROCEDURE MrpForecastRequire
AS
BEGIN
	SELECT p.准备编号, p.行号, p.物料编号, ISNULL(p.产品配制, '') AS 产品配制, p.需求数量, p.需求日期,
		ISNULL(c.MRP提前期, 0) AS MRP提前期, ISNULL(c.固定周期, 0) AS 固定周期, ISNULL(q.安全库存, 0) AS 安全库存,
		ISNULL(q.现有数量, 0) AS 现有数量, ISNULL(c.订货基数, 0) AS 订货基数
	FROM 计划管理_MRP准备 p
		LEFT OUTER JOIN 物料档案_控制档案 c ON p.物料编号 = c.物料编号
		LEFT OUTER JOIN 物料档案_数量档案 q ON p.物料编号 = q.物料编号
	ORDER BY p.准备编号, p.行号
END
GO

-- MpsForecastRequire: the confirmed MPS weeks (状态 '2') as demand, with the item's stock and rules.
CREATE PROCEDURE MpsForecastRequire
AS
BEGIN
	SELECT m.物料编号, m.MPS计划 AS 需求数量, m.需求日期,
		ISNULL(c.MRP提前期, 0) AS MRP提前期, ISNULL(c.固定周期, 0) AS 固定周期, ISNULL(q.安全库存, 0) AS 安全库存,
		ISNULL(q.现有数量, 0) AS 现有数量, ISNULL(c.订货基数, 0) AS 订货基数
	FROM 计划管理_主生产计划 m
		LEFT OUTER JOIN 物料档案_控制档案 c ON m.物料编号 = c.物料编号
		LEFT OUTER JOIN 物料档案_数量档案 q ON m.物料编号 = q.物料编号
	WHERE m.状态 = '2' AND m.MPS计划 > 0
	ORDER BY m.物料编号, m.需求日期
END
GO

-- MrpPlanSupply: the material requirements plan as the MRP计算 page extends it: plan number, line, item,
-- date, start, then the gross requirement and the planned stock the page fills down the bill.
CREATE PROCEDURE MrpPlanSupply
AS
BEGIN
	SELECT CAST('' AS nvarchar(20)) AS 计划编号, CAST(0 AS int) AS 行号, 物料编号, 需求日期, 开始日期,
		毛需求, 计划库存, 净需求, 分配数量, MRP计划
	FROM 计划管理_物料需求计划
END
GO

-- MRP预测维护 (forecastplan_03/_04): an item's forecast quantities by month ('yyyy.mm') of a forecast, and
-- the forecast lines of one month.
CREATE PROCEDURE MrpLastAmount
	@MaterId nvarchar(20),
	@Forecast nvarchar(6)
AS
BEGIN
	SELECT CONVERT(char(7), 需求日期, 102) AS 需求日期, SUM(需求数量) AS 需求数量
	FROM 计划管理_MRP预测
	WHERE 物料编号 = @MaterId AND (@Forecast IS NULL OR @Forecast = '' OR 预测编号 = @Forecast)
	GROUP BY CONVERT(char(7), 需求日期, 102)
END
GO

CREATE PROCEDURE MrpMater
	@MaterId nvarchar(20),
	@Forecast nvarchar(6),
	@Month nvarchar(2)
AS
BEGIN
	SELECT 预测编号, 行号, 物料编号, 需求数量, 需求日期, 制单人, 制单日期, 状态, 订单价值, 备注
	FROM 计划管理_MRP预测
	WHERE 物料编号 = @MaterId AND 预测编号 = @Forecast AND DATEPART(month, 需求日期) = CONVERT(int, @Month)
	ORDER BY 需求日期, 行号
END
GO

-- MRP结果查询 (query03): the expanded supply and demand (计划管理_供需展开) of one order (@no, its 预测单号 or
-- 审核单号) or of one item (pr_query0302), and the item's planning data (pr_query0301).
CREATE PROCEDURE pr_query0101
	@no varchar(9)
AS
BEGIN
	SELECT ISNULL(预测行号, 0) AS 行号, 物料编号, 供需 AS 类型, 审核单号, 审核行号, 令单形态, 供需日期,
		ISNULL(审核日期, 供需日期) AS 审核日期, ISNULL(令单余量, 0) AS 令单余量, ISNULL(重规划日, 供需日期) AS 重规划日,
		ISNULL(重规划量, 0) AS 重规划量, ISNULL(净需求量, 0) AS 净需求量, ISNULL(令单原量, 0) AS 令单原量, CAST('' AS nvarchar(10)) AS 状态
	FROM 计划管理_供需展开
	WHERE 预测单号 = @no OR 审核单号 = @no
	ORDER BY 物料编号, 供需日期
END
GO

CREATE PROCEDURE pr_query0301
	@id varchar(20)
AS
BEGIN
	SELECT ISNULL(c.MRP提前期, 0) AS MRP提前期, ISNULL(c.批量原则, '') AS 批量原则, ISNULL(q.物料单位, '') AS 物料单位, ISNULL(q.现有数量, 0) AS 现有量
	FROM 物料档案_控制档案 c LEFT OUTER JOIN 物料档案_数量档案 q ON c.物料编号 = q.物料编号
	WHERE c.物料编号 = @id
END
GO

CREATE PROCEDURE pr_query0302
	@id varchar(20)
AS
BEGIN
	SELECT ISNULL(预测行号, 0) AS 行号, 物料编号, 供需 AS 类型, 审核单号, 审核行号, 令单形态, 供需日期,
		ISNULL(审核日期, 供需日期) AS 审核日期, ISNULL(令单余量, 0) AS 令单余量, ISNULL(重规划日, 供需日期) AS 重规划日,
		ISNULL(重规划量, 0) AS 重规划量, ISNULL(净需求量, 0) AS 净需求量, ISNULL(令单原量, 0) AS 令单原量, CAST('' AS nvarchar(10)) AS 状态,
		预测单号 AS 销售单号
	FROM 计划管理_供需展开
	WHERE 物料编号 = @id
	ORDER BY 供需日期
END
GO

-- 逾期计划查询 (queryold02): an item's open orders and plans due before today, of the kinds ticked
-- (@Y1..@Y6 'Y' in the order of the page's boxes: 产销计划 '6', 销售订单 '7', 生产订单 '0', 委外令单 '2',
-- 采购订单 '1', 锁定令单 '3').
CREATE PROCEDURE pr_queryold0201
	@id varchar(20),
	@Y1 char(1) = 'N',
	@Y2 char(1) = 'N',
	@Y3 char(1) = 'N',
	@Y4 char(1) = 'N',
	@Y5 char(1) = 'N',
	@Y6 char(1) = 'N'
AS
BEGIN
	SELECT 令单形态, CASE WHEN 令单形态 IN ('6', '7') THEN 预测单号 ELSE 审核单号 END AS 令单号码,
		CASE WHEN 令单形态 IN ('6', '7') THEN 预测行号 ELSE 审核行号 END AS 行号, 供需日期, 令单原量, 令单余量
	FROM 计划管理_供需展开
	WHERE 物料编号 = @id AND 供需日期 < CONVERT(datetime, CONVERT(char(10), GETDATE(), 120)) AND ISNULL(令单余量, 0) > 0
		AND ((@Y1 = 'Y' AND 令单形态 = '6') OR (@Y2 = 'Y' AND 令单形态 = '7') OR (@Y3 = 'Y' AND 令单形态 = '0')
			OR (@Y4 = 'Y' AND 令单形态 = '2') OR (@Y5 = 'Y' AND 令单形态 = '1') OR (@Y6 = 'Y' AND 令单形态 = '3'))
	ORDER BY 供需日期
END
GO
