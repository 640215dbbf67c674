-- PlanManage/MpsPrint (计划管理 / 计划打印查询): the menu rows of the folder's entry pages, the first
-- position's right to them, and the procedures its jobs read that db/ lacks.
-- The code passes no menu numbers for these pages: group 3300 计划打印查询 under 计划管理 1003, entries
-- 3301-3311.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3300, 1003, N'计划打印查询', 7, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'MPS/MRP计划的打印和查询'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1003
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3301, 3300, N'打印预测消抵', 1, 1, g.层次 + 1, N'PlanManage/MpsPrint/printdopeout.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'打印,帮助,退出', N'打印MPS预测消抵'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
UNION ALL
SELECT 3302, 3300, N'打印未来供需', 2, 1, g.层次 + 1, N'PlanManage/MpsPrint/printfuture.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'打印,帮助,退出', N'打印未来供需'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
UNION ALL
SELECT 3303, 3300, N'打印新计划', 3, 1, g.层次 + 1, N'PlanManage/MpsPrint/printnew.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'打印,帮助,退出', N'打印新计划订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
UNION ALL
SELECT 3304, 3300, N'打印逾期订单', 4, 1, g.层次 + 1, N'PlanManage/MpsPrint/printold.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'打印,帮助,退出', N'打印逾期订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
UNION ALL
SELECT 3305, 3300, N'打印供需追溯', 5, 1, g.层次 + 1, N'PlanManage/MpsPrint/printstalk.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'打印,帮助,退出', N'打印供需追溯'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
UNION ALL
SELECT 3306, 3300, N'汇总查询', 6, 1, g.层次 + 1, N'PlanManage/MpsPrint/querycollect.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'按物料查询计划汇总'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
UNION ALL
SELECT 3307, 3300, N'未来供需查询', 7, 1, g.层次 + 1, N'PlanManage/MpsPrint/queryfuture.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询未来供需'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
UNION ALL
SELECT 3308, 3300, N'可承诺量查询', 8, 1, g.层次 + 1, N'PlanManage/MpsPrint/queryhow.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询可承诺量'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
UNION ALL
SELECT 3309, 3300, N'新计划查询', 9, 1, g.层次 + 1, N'PlanManage/MpsPrint/querynew.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询新计划订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
UNION ALL
SELECT 3310, 3300, N'逾期订单查询', 10, 1, g.层次 + 1, N'PlanManage/MpsPrint/queryold.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询逾期订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
UNION ALL
SELECT 3311, 3300, N'库存查询', 11, 1, g.层次 + 1, N'PlanManage/MpsPrint/querystore.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询计划用库存'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 3300 AND 3311
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO

-- 逾期订单查询 (queryold02) and 打印逾期订单 (printold01): the open orders of the supply/demand table
-- (计划管理_供需展开, filled by the MPS/MRP runs) whose date is past and that still have a rest
-- quantity. @Y1-@Y6 are the six order types of the pages' check lists, in the order the pages name
-- them: 6 产销计划, 7 销售订单, 0 生产订单, 2 委外令单, 1 采购订单, 3 锁定令单.
CREATE PROCEDURE pr_queryold_mps
	@part nvarchar(20), @Y1 char(1), @Y2 char(1), @Y3 char(1), @Y4 char(1), @Y5 char(1), @Y6 char(1)
AS
BEGIN
	SELECT 令单形态, 审核单号 AS 令单号码, 审核行号 AS 行号, 供需日期, 令单原量, 令单余量
	FROM 计划管理_供需展开
	WHERE 物料编号 = @part AND 令单余量 > 0
	AND 供需日期 < CONVERT(datetime, CONVERT(char(10), GETDATE(), 120))
	AND ((@Y1 = 'Y' AND 令单形态 = '6') OR (@Y2 = 'Y' AND 令单形态 = '7') OR (@Y3 = 'Y' AND 令单形态 = '0')
		OR (@Y4 = 'Y' AND 令单形态 = '2') OR (@Y5 = 'Y' AND 令单形态 = '1') OR (@Y6 = 'Y' AND 令单形态 = '3'))
	ORDER BY 供需日期, 审核单号, 审核行号
END
GO

CREATE PROCEDURE pr_printold_mps
	@startpart nvarchar(20), @endpart nvarchar(20), @Y1 nvarchar(20), @Y2 nvarchar(1), @Y3 nvarchar(1),
	@Y4 nvarchar(1), @Y5 nvarchar(1), @Y6 nvarchar(1)
AS
BEGIN
	SELECT 物料编号, 令单形态, 审核单号 AS 令单号码, 审核行号 AS 行号, 供需日期, 令单原量, 令单余量
	FROM 计划管理_供需展开
	WHERE 物料编号 >= @startpart AND 物料编号 <= @endpart AND 令单余量 > 0
	AND 供需日期 < CONVERT(datetime, CONVERT(char(10), GETDATE(), 120))
	AND ((@Y1 = 'Y' AND 令单形态 = '6') OR (@Y2 = 'Y' AND 令单形态 = '7') OR (@Y3 = 'Y' AND 令单形态 = '0')
		OR (@Y4 = 'Y' AND 令单形态 = '2') OR (@Y5 = 'Y' AND 令单形态 = '1') OR (@Y6 = 'Y' AND 令单形态 = '3'))
	ORDER BY 物料编号, 供需日期, 审核单号, 审核行号
END
GO

-- 打印预测消抵 (printdopeout01): the product forecasts (计划管理_产品预测) of the planning parameters'
-- forecast version for the item range, each with the sales order lines of its item to be shipped
-- (预出货日) within its period. The order lines consume (消抵) the forecast one after another, by date,
-- order number and line, until the forecast quantity is used up; a forecast no order meets is listed
-- once with nothing consumed. An empty start or end leaves that side of the range open.
CREATE PROCEDURE pr_printdopeout01
	@version nvarchar(9), @startpart nvarchar(20), @endpart nvarchar(20)
AS
BEGIN
	SELECT x.物料编号, x.起始日期, x.结束日期, x.预测数量, x.料品编号, x.预测单号, x.行号, x.预出货日, x.订单原量,
		CASE WHEN x.订单原量 IS NULL OR x.预测数量 <= x.已消抵 THEN 0
			WHEN x.订单原量 < x.预测数量 - x.已消抵 THEN x.订单原量 ELSE x.预测数量 - x.已消抵 END AS 消抵数量
	FROM (SELECT f.物料编号, f.起始日期, f.结束日期, f.预测数量, s.物料编号 AS 料品编号, s.销售订单号 AS 预测单号, s.行号,
			s.预出货日, s.数量 AS 订单原量,
			ISNULL((SELECT SUM(e.数量) FROM 销售订单_订单子表 e
				WHERE e.物料编号 = f.物料编号 AND e.预出货日 >= f.起始日期 AND e.预出货日 <= f.结束日期
				AND (e.预出货日 < s.预出货日 OR (e.预出货日 = s.预出货日 AND (e.销售订单号 < s.销售订单号
					OR (e.销售订单号 = s.销售订单号 AND e.行号 < s.行号))))), 0) AS 已消抵
		FROM 计划管理_产品预测 f
			LEFT OUTER JOIN 销售订单_订单子表 s ON s.物料编号 = f.物料编号
				AND s.预出货日 >= f.起始日期 AND s.预出货日 <= f.结束日期
		WHERE f.预测版本 = @version AND (@startpart = '' OR f.物料编号 >= @startpart)
			AND (@endpart = '' OR f.物料编号 <= @endpart)) x
	ORDER BY x.物料编号, x.起始日期, x.预出货日, x.预测单号, x.行号
END
GO

-- pr_timebucket_gentab (named beside 汇总查询's code): the periods of time bucket @v_timecode
-- (计划管理_时格子表, one period a line: 1 周 7 days, 2 旬 10 days, 3 月, 4 季, 5 年, 6 its 日数) from today,
-- laid into 计划管理_计划数量 under processing time @v_stamp.
CREATE PROCEDURE pr_timebucket_gentab
	@v_timecode nvarchar(20), @v_stamp nvarchar(29)
AS
BEGIN
	DECLARE @start datetime
	DECLARE @end datetime
	DECLARE @line int
	DECLARE @type nvarchar(10)
	DECLARE @days int
	DECLARE @n int
	SET @start = CONVERT(datetime, CONVERT(char(10), GETDATE(), 120))
	SET @n = 0
	SELECT @line = MIN(行号) FROM 计划管理_时格子表 WHERE 时格编号 = @v_timecode
	WHILE @line IS NOT NULL
	BEGIN
		SELECT @type = 类型, @days = ISNULL(日数, 0) FROM 计划管理_时格子表 WHERE 时格编号 = @v_timecode AND 行号 = @line
		SET @end = CASE @type WHEN '1' THEN DATEADD(day, 7, @start) WHEN '2' THEN DATEADD(day, 10, @start)
			WHEN '3' THEN DATEADD(month, 1, @start) WHEN '4' THEN DATEADD(month, 3, @start)
			WHEN '5' THEN DATEADD(year, 1, @start) ELSE DATEADD(day, @days, @start) END
		IF @end > @start
		BEGIN
			SET @n = @n + 1
			INSERT INTO 计划管理_计划数量 (加工时间, 行号, 起始日期, 结束日期) VALUES (@v_stamp, @n, @start, DATEADD(day, -1, @end))
			SET @start = @end
		END
		SELECT @line = MIN(行号) FROM 计划管理_时格子表 WHERE 时格编号 = @v_timecode AND 行号 > @line
	END
END
GO

-- 可承诺量查询 (queryhow02/03). pr_queryhow_data lays the periods of time bucket @v_timecode under a new
-- processing time, which it returns; the page keeps it as the start of the run and deletes the run's
-- rows by it.
CREATE PROCEDURE pr_queryhow_data
	@v_timecode nvarchar(20)
AS
BEGIN
	DECLARE @stamp nvarchar(29)
	SET @stamp = CONVERT(nvarchar(29), GETDATE(), 121)
	EXEC pr_timebucket_gentab @v_timecode, @stamp
	SELECT @stamp AS 加工时间
END
GO

-- pr_queryhow01: the available-to-promise of item @v_part in each period of run @v_proctime. When the
-- item or the time bucket changed (@v_flag 'Y') the run's quantities are read again from the
-- supply/demand table 计划管理_供需展开 (7 客户销售订单 as demand; 0, 1, 2 the approved production,
-- purchase and subcontract orders on order; 3 the locked supply into 计划管理_锁定数量) and the MPS plan
-- (计划管理_主生产计划, counted when @v_planyn is 'Y'); the first period takes what is due before it.
-- A quantity @v_qty > 0 promised on @v_date is kept in 计划管理_可承诺量 and is demand from then on,
-- until 重置 deletes the run's promises. Each period's ATP is on hand (first period) + on order + locked
-- + plan - demand; the page adds them up into 累计可承诺量.
CREATE PROCEDURE pr_queryhow01
	@v_proctime nvarchar(29), @v_part nvarchar(20), @v_planyn nvarchar(1), @v_date datetime,
	@v_qty decimal(18,4), @v_flag nvarchar(1)
AS
BEGIN
	DECLARE @onhand decimal(18,4)
	IF @v_flag = 'Y'
	BEGIN
		UPDATE 计划管理_计划数量 SET 物料编号 = @v_part,
			需求量 = ISNULL((SELECT SUM(p.令单余量) FROM 计划管理_供需展开 p WHERE p.物料编号 = @v_part AND p.令单形态 = '7'
				AND (计划管理_计划数量.行号 = 1 OR p.供需日期 >= 计划管理_计划数量.起始日期)
				AND p.供需日期 < DATEADD(day, 1, 计划管理_计划数量.结束日期)), 0),
			在单量 = ISNULL((SELECT SUM(p.令单余量) FROM 计划管理_供需展开 p WHERE p.物料编号 = @v_part AND p.令单形态 IN ('0', '1', '2')
				AND (计划管理_计划数量.行号 = 1 OR p.供需日期 >= 计划管理_计划数量.起始日期)
				AND p.供需日期 < DATEADD(day, 1, 计划管理_计划数量.结束日期)), 0),
			计划量 = ISNULL((SELECT SUM(m.MPS计划) FROM 计划管理_主生产计划 m WHERE m.物料编号 = @v_part
				AND (计划管理_计划数量.行号 = 1 OR m.需求日期 >= 计划管理_计划数量.起始日期)
				AND m.需求日期 < DATEADD(day, 1, 计划管理_计划数量.结束日期)), 0)
		WHERE 加工时间 = @v_proctime
		DELETE FROM 计划管理_锁定数量 WHERE 加工时间 = @v_proctime
		INSERT INTO 计划管理_锁定数量 (加工时间, 行号, 锁定在单量)
		SELECT c.加工时间, c.行号, ISNULL((SELECT SUM(p.令单余量) FROM 计划管理_供需展开 p WHERE p.物料编号 = @v_part AND p.令单形态 = '3'
			AND (c.行号 = 1 OR p.供需日期 >= c.起始日期) AND p.供需日期 < DATEADD(day, 1, c.结束日期)), 0)
		FROM 计划管理_计划数量 c WHERE c.加工时间 = @v_proctime
	END
	IF @v_qty > 0
		INSERT INTO 计划管理_可承诺量 (加工时间, 物料编号, 日期, 数量) VALUES (@v_proctime, @v_part, @v_date, @v_qty)
	SELECT @onhand = ISNULL(SUM(现有数量), 0) FROM 物料档案_数量档案 WHERE 物料编号 = @v_part
	SELECT x.startdate, x.enddate, x.ordqty, x.onoqty, x.firmqty,
		x.onhand + x.onoqty + x.firmqty + x.planqty - x.ordqty AS atp, x.onhand + x.onoqty + x.firmqty + x.planqty - x.ordqty AS accatp
	FROM (SELECT c.行号, c.起始日期 AS startdate, c.结束日期 AS enddate,
			ISNULL(c.需求量, 0) + ISNULL((SELECT SUM(a.数量) FROM 计划管理_可承诺量 a WHERE a.加工时间 = c.加工时间 AND a.物料编号 = @v_part
				AND (c.行号 = 1 OR a.日期 >= c.起始日期) AND a.日期 < DATEADD(day, 1, c.结束日期)), 0) AS ordqty,
			ISNULL(c.在单量, 0) AS onoqty, ISNULL(l.锁定在单量, 0) AS firmqty,
			CASE WHEN @v_planyn = 'Y' THEN ISNULL(c.计划量, 0) ELSE 0 END AS planqty,
			CASE WHEN c.行号 = 1 THEN @onhand ELSE 0 END AS onhand
		FROM 计划管理_计划数量 c LEFT OUTER JOIN 计划管理_锁定数量 l ON l.加工时间 = c.加工时间 AND l.行号 = c.行号
		WHERE c.加工时间 = @v_proctime) x
	ORDER BY x.行号
END
GO

-- 汇总查询 (querycollect03): item @v_part in each period of time bucket @v_timecode from today: the rest
-- of its customer sales orders (计划管理_供需展开 7), what is reserved for approved and locked orders
-- (5, 8) and what is on order (0 生产, 1 采购, 2 委外, 3 锁定供应); the first period takes what is due
-- before it. The page carries the balance on from period to period.
CREATE PROCEDURE pr_querycollect_data
	@v_timecode nvarchar(20), @v_part nvarchar(20)
AS
BEGIN
	DECLARE @stamp nvarchar(29)
	SET @stamp = CONVERT(nvarchar(29), GETDATE(), 121) + 'C'
	EXEC pr_timebucket_gentab @v_timecode, @stamp
	SELECT c.起始日期 AS startdate, c.结束日期 AS enddate,
		ISNULL((SELECT SUM(p.令单余量) FROM 计划管理_供需展开 p WHERE p.物料编号 = @v_part AND p.令单形态 = '7'
			AND (c.行号 = 1 OR p.供需日期 >= c.起始日期) AND p.供需日期 < DATEADD(day, 1, c.结束日期)), 0) AS ordqty,
		ISNULL((SELECT SUM(p.令单余量) FROM 计划管理_供需展开 p WHERE p.物料编号 = @v_part AND p.令单形态 IN ('5', '8')
			AND (c.行号 = 1 OR p.供需日期 >= c.起始日期) AND p.供需日期 < DATEADD(day, 1, c.结束日期)), 0) AS planallo,
		ISNULL((SELECT SUM(p.令单余量) FROM 计划管理_供需展开 p WHERE p.物料编号 = @v_part AND p.令单形态 IN ('0', '1', '2', '3')
			AND (c.行号 = 1 OR p.供需日期 >= c.起始日期) AND p.供需日期 < DATEADD(day, 1, c.结束日期)), 0) AS planono
	FROM 计划管理_计划数量 c WHERE c.加工时间 = @stamp
	ORDER BY c.行号
	DELETE FROM 计划管理_计划数量 WHERE 加工时间 = @stamp
END
GO

-- 打印供需追溯 (printstalk01): the demands each supply order of type @v_type (9 未规划 the planned orders
-- of 计划管理_供需主表; 1 采购, 0 生产订单, 2 委外 the orders of 计划管理_供需展开) from order @v_sno line
-- @v_sseq to order @v_eno line @v_eseq covers. An item's stock on hand and then its supply, by date,
-- meet its demand (5 审核需求, 6 预测, 7 客户销售订单, 8 锁定需求), by date, first come first served; a
-- supply line is listed once for each demand it meets, with the quantity it gives it and, for the
-- requirement of a production order, that order's item.
CREATE PROCEDURE pr_mps40400_data
	@v_type nchar(1), @v_sno nchar(9), @v_sseq int, @v_eno nchar(9), @v_eseq int
AS
BEGIN
	CREATE TABLE #s (单号 nvarchar(20), 行号 int, 物料编号 nvarchar(20), 数量 decimal(18,4), 日期 datetime, 形态 nvarchar(2), 起点 decimal(18,4))
	CREATE TABLE #d (单号 nvarchar(20), 行号 int, 物料编号 nvarchar(20), 数量 decimal(18,4), 日期 datetime, 形态 nvarchar(2), 起点 decimal(18,4))
	INSERT INTO #s (单号, 行号, 物料编号, 数量, 日期, 形态)
	SELECT 审核单号, 审核行号, 物料编号, 令单余量, 供需日期, 令单形态 FROM 计划管理_供需展开
	WHERE 令单形态 IN ('0', '1', '2', '3') AND 令单余量 > 0
	INSERT INTO #s (单号, 行号, 物料编号, 数量, 日期, 形态)
	SELECT 计划单号, 计划行号, 物料编号, ISNULL(修改计划量, 建议计划量), ISNULL(预完工日, 供需日期), '9' FROM 计划管理_供需主表
	WHERE ISNULL(修改计划量, 建议计划量) > 0
	INSERT INTO #d (单号, 行号, 物料编号, 数量, 日期, 形态)
	SELECT CASE WHEN 令单形态 = '6' THEN 预测单号 ELSE 审核单号 END, CASE WHEN 令单形态 = '6' THEN 预测行号 ELSE 审核行号 END,
		物料编号, 令单余量, 供需日期, 令单形态 FROM 计划管理_供需展开
	WHERE 令单形态 IN ('5', '6', '7', '8') AND 令单余量 > 0
	INSERT INTO #s (单号, 行号, 物料编号, 数量, 日期, 形态, 起点)
	SELECT a.单号, a.行号, a.物料编号, a.数量, a.日期, a.形态,
		ISNULL((SELECT SUM(q.现有数量) FROM 物料档案_数量档案 q WHERE q.物料编号 = a.物料编号), 0)
		+ ISNULL((SELECT SUM(e.数量) FROM #s e WHERE e.物料编号 = a.物料编号 AND (e.日期 < a.日期 OR (e.日期 = a.日期
			AND (e.形态 + e.单号 < a.形态 + a.单号 OR (e.形态 = a.形态 AND e.单号 = a.单号 AND e.行号 < a.行号))))), 0)
	FROM #s a
	DELETE FROM #s WHERE 起点 IS NULL
	INSERT INTO #d (单号, 行号, 物料编号, 数量, 日期, 形态, 起点)
	SELECT a.单号, a.行号, a.物料编号, a.数量, a.日期, a.形态,
		ISNULL((SELECT SUM(e.数量) FROM #d e WHERE e.物料编号 = a.物料编号 AND (e.日期 < a.日期 OR (e.日期 = a.日期
			AND (e.形态 + e.单号 < a.形态 + a.单号 OR (e.形态 = a.形态 AND e.单号 = a.单号 AND e.行号 < a.行号))))), 0)
	FROM #d a
	DELETE FROM #d WHERE 起点 IS NULL
	SELECT s.单号 AS 令单号码, s.行号 AS 令单行号, s.物料编号, s.数量 AS 令单数量, s.日期 AS 令单日期, s.形态 AS 令单形态, d.形态 AS 需求形态,
		d.单号 AS 审核号码, d.行号 AS 审核行号,
		ISNULL((SELECT MAX(o.物料编号) FROM 生产控制_已审订单 o WHERE d.形态 = '5' AND o.生产订单号 = d.单号 AND o.行号 = d.行号), d.物料编号) AS 料品编号,
		CASE WHEN s.起点 + s.数量 < d.起点 + d.数量 THEN s.起点 + s.数量 ELSE d.起点 + d.数量 END
			- CASE WHEN s.起点 > d.起点 THEN s.起点 ELSE d.起点 END AS 数量,
		d.日期
	FROM #s s INNER JOIN #d d ON d.物料编号 = s.物料编号 AND d.起点 < s.起点 + s.数量 AND d.起点 + d.数量 > s.起点
	WHERE s.形态 = @v_type
		AND (s.单号 > RTRIM(@v_sno) OR (s.单号 = RTRIM(@v_sno) AND s.行号 >= @v_sseq))
		AND (s.单号 < RTRIM(@v_eno) OR (s.单号 = RTRIM(@v_eno) AND s.行号 <= @v_eseq))
	ORDER BY s.单号, s.行号, d.起点
	DROP TABLE #s
	DROP TABLE #d
END
GO
