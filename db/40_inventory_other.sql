-- inventory/other (仓储库存 / 库存其他): the menu rows of its entry pages (numbers 4600-4606: the code
-- names none), the first position's right to them, and the procedures the folder calls.
--
-- The month tables (仓储库存_期初物料 per item, 仓储库存_期初仓库 per item and warehouse) hold, for 年/月,
-- the opening 期初数量/期初金额 and the month's movements 数量1..12/金额1..12 as inventory/Query reads
-- them: receipts 1 + 9 - 2 - 10, issues 3 + 5 + 7 - 4 - 6, adjustment 8. 系统数据_业务控制 row 'MCL'
-- keeps the last closed period (上次月结期间年度/月份), set by 交易控制期间设定 and by the month-end.
--
-- The month procedures take the item range @v_startpart..@v_endpart and return 0 (done), 99998 (nothing to
-- process) or 99997 (an item's stock would be negative), the codes averagecost_main*/monthend_main* show.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4600, 1007, N'库存其他', 20, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'期初设置、交易控制期间、平均成本、月结和批号备注'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1007
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4601, 4600, N'期初设置', 1, 1, g.层次 + 1, N'inventory/other/begin.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,560', N'', N'查询,增加,修改,保存,取消,帮助,退出', N'按仓库录入物料和批次的期初数量与金额'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4600
UNION ALL
SELECT 4602, 4600, N'交易控制期间设定', 2, 1, g.层次 + 1, N'inventory/other/editcourse.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,260', N'', N'修改,保存,取消,帮助,退出', N'设定上次月结期间和可交易的月数'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4600
UNION ALL
SELECT 4603, 4600, N'平均成本计算', 3, 1, g.层次 + 1, N'inventory/other/averagecost.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'执行,帮助,退出', N'计算一个月份各物料的月加权平均成本'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4600
UNION ALL
SELECT 4604, 4600, N'月结', 4, 1, g.层次 + 1, N'inventory/other/monthend.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'执行,帮助,退出', N'结转一个月份的库存，生成下月期初'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4600
UNION ALL
SELECT 4605, 4600, N'生产批号备注', 5, 1, g.层次 + 1, N'inventory/other/productionno.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,搜索,筛选,帮助,退出', N'维护生产批号的备注'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4600
UNION ALL
SELECT 4606, 4600, N'采购批号备注', 6, 1, g.层次 + 1, N'inventory/other/purchaseno.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,搜索,筛选,帮助,退出', N'维护采购批号的备注'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4600
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m WHERE m.菜单编号 BETWEEN 4600 AND 4606
GO

-- pr_Xaveragecost: the month's weighted average cost of each item of the range that has a row in
-- 仓储库存_期初物料 for @v_year/@v_month: (期初金额 + receipts' 金额) / (期初数量 + receipts' 数量), written
-- to that row's 平均成本. An item whose opening plus receipts is below zero stops the run (99997).
CREATE PROCEDURE pr_Xaveragecost
	@v_year smallint,
	@v_month tinyint,
	@v_startpart char(16),
	@v_endpart char(16)
AS
BEGIN
	DECLARE @start nvarchar(20)
	DECLARE @end nvarchar(20)
	DECLARE @count int

	SET @start = RTRIM(ISNULL(@v_startpart, ''))
	SET @end = RTRIM(ISNULL(@v_endpart, ''))

	SELECT @count = COUNT(*) FROM 仓储库存_期初物料
	WHERE 年 = @v_year AND 月 = @v_month AND 物料编号 >= @start AND 物料编号 <= @end
	IF @count = 0
		RETURN 99998

	SELECT @count = COUNT(*) FROM 仓储库存_期初物料
	WHERE 年 = @v_year AND 月 = @v_month AND 物料编号 >= @start AND 物料编号 <= @end
		AND ISNULL(期初数量, 0) + ISNULL(数量1, 0) + ISNULL(数量9, 0) - ISNULL(数量2, 0) - ISNULL(数量10, 0) < 0
	IF @count > 0
		RETURN 99997

	UPDATE 仓储库存_期初物料
	SET 平均成本 = (ISNULL(期初金额, 0) + ISNULL(金额1, 0) + ISNULL(金额9, 0) - ISNULL(金额2, 0) - ISNULL(金额10, 0))
		/ (ISNULL(期初数量, 0) + ISNULL(数量1, 0) + ISNULL(数量9, 0) - ISNULL(数量2, 0) - ISNULL(数量10, 0))
	WHERE 年 = @v_year AND 月 = @v_month AND 物料编号 >= @start AND 物料编号 <= @end
		AND ISNULL(期初数量, 0) + ISNULL(数量1, 0) + ISNULL(数量9, 0) - ISNULL(数量2, 0) - ISNULL(数量10, 0) > 0

	RETURN 0
END
GO

-- pr_XmonthEnd: close @v_year/@v_month. The month's rows (仓储库存_期初仓库 per warehouse, 仓储库存_期初物料 per
-- item; one not there yet, in the first month closed, opens with what 期初设置 entered for the month) get the
-- month's movements, which 数量查询, 金额查询, 月报表 and 金额报表 read: the lines of the documents posted (状态 'CL')
-- and dated in the month (系统数据_系统期间 'INV', else the calendar month) in 数量1..12, valued at the month's
-- 平均成本 in 金额1..12: 1 采购入库 (6301, 6302, 7501, 7502), 2 采购退货 (6303, 7503), 3 生产领料 (8101), 4 生产退料
-- (8102), 5 销售出库 and 6 销售退回 (posted shipments and returns), 7 其他出库 (9102, OBS), 8 库存调整 (ADJI),
-- 9 生产入库 (7101), 10 生产退库 (7102), 11 调拨入库 and 12 调拨出库 (TFO). The stock on hand
-- (仓储库存_物料数量.现有数量) of each item of the range becomes the next month's opening in both tables,
-- valued at the closed month's 平均成本; rows of the next month made before are made again. MCL then
-- holds the closed period. A period at or before the last closed one is refused; an item with stock below
-- zero stops the run (99997); no stock in the range gives 99998.
CREATE PROCEDURE pr_XmonthEnd
	@v_year smallint,
	@v_month tinyint,
	@v_startpart char(16),
	@v_endpart char(16)
AS
BEGIN
	DECLARE @start nvarchar(20)
	DECLARE @end nvarchar(20)
	DECLARE @count int
	DECLARE @lastyear int
	DECLARE @lastmonth int
	DECLARE @nextyear int
	DECLARE @nextmonth int
	DECLARE @from datetime
	DECLARE @to datetime

	SET @start = RTRIM(ISNULL(@v_startpart, ''))
	SET @end = RTRIM(ISNULL(@v_endpart, ''))

	IF @v_month < 1 OR @v_month > 12
	BEGIN
		RAISERROR('月份不正确', 16, 1)
		RETURN 1
	END

	SELECT @lastyear = 上次月结期间年度, @lastmonth = 上次月结期间月份 FROM 系统数据_业务控制 WHERE 业务编号 = 'MCL'
	IF @lastyear IS NOT NULL AND @lastmonth IS NOT NULL
	BEGIN
		IF @v_year * 12 + @v_month <= @lastyear * 12 + @lastmonth
		BEGIN
			RAISERROR('该期间已经月结', 16, 1)
			RETURN 1
		END
	END

	SELECT @count = COUNT(*) FROM 仓储库存_物料数量
	WHERE 物料编号 >= @start AND 物料编号 <= @end
	IF @count = 0
		RETURN 99998

	SELECT @count = COUNT(*) FROM 仓储库存_物料数量
	WHERE 物料编号 >= @start AND 物料编号 <= @end AND ISNULL(现有数量, 0) < 0
	IF @count > 0
		RETURN 99997

	SET @nextyear = @v_year
	SET @nextmonth = @v_month + 1
	IF @nextmonth > 12
	BEGIN
		SET @nextyear = @v_year + 1
		SET @nextmonth = 1
	END

	SELECT @from = 开始日期, @to = 结束日期 FROM 系统数据_系统期间 WHERE 系统编号 = 'INV' AND 年度 = @v_year AND 月份 = @v_month
	IF @from IS NULL
	BEGIN
		SET @from = CAST(CAST(@v_year AS varchar(4)) + '-' + CAST(@v_month AS varchar(2)) + '-1' AS datetime)
		SET @to = DATEADD(day, -1, DATEADD(month, 1, @from))
	END
	SET @to = DATEADD(day, 1, @to)
	CREATE TABLE #moves (物料编号 nvarchar(20), 仓库编号 nvarchar(50), 列 int, 数量 float)
	INSERT INTO #moves (物料编号, 仓库编号, 列, 数量)
	SELECT s.物料编号, CASE WHEN h.业务编号 = 'TFO' AND h.反冲类型 = 'A' THEN s.调出仓库 ELSE s.调入仓库 END,
		CASE WHEN h.业务编号 IN ('6301', '6302', '7501', '7502') THEN 1 WHEN h.业务编号 IN ('6303', '7503') THEN 2
			WHEN h.业务编号 = '8101' THEN 3 WHEN h.业务编号 = '8102' THEN 4 WHEN h.业务编号 IN ('9102', 'OBS') THEN 7
			WHEN h.业务编号 = 'ADJI' THEN 8 WHEN h.业务编号 = '7101' THEN 9 WHEN h.业务编号 = '7102' THEN 10 ELSE 11 END, ISNULL(s.数量, 0)
	FROM 仓储库存_业务子表 s, 仓储库存_业务主表 h
	WHERE h.业务编号 = s.业务编号 AND h.单据编号 = s.单据编号 AND h.状态 = 'CL' AND h.单据日期 >= @from AND h.单据日期 < @to
		AND h.业务编号 IN ('6301', '6302', '6303', '7101', '7102', '7501', '7502', '7503', '8101', '8102', '9102', 'ADJI', 'OBS', 'TFO')
		AND s.物料编号 >= @start AND s.物料编号 <= @end
	INSERT INTO #moves (物料编号, 仓库编号, 列, 数量)
	SELECT s.物料编号, CASE WHEN h.反冲类型 = 'A' THEN s.调入仓库 ELSE s.调出仓库 END, 12, ISNULL(s.数量, 0)
	FROM 仓储库存_业务子表 s, 仓储库存_业务主表 h
	WHERE h.业务编号 = s.业务编号 AND h.单据编号 = s.单据编号 AND h.状态 = 'CL' AND h.单据日期 >= @from AND h.单据日期 < @to
		AND h.业务编号 = 'TFO' AND s.物料编号 >= @start AND s.物料编号 <= @end
	INSERT INTO #moves (物料编号, 仓库编号, 列, 数量)
	SELECT s.物料编号, s.仓库编号, CASE WHEN h.交易格式 = '1' THEN 5 ELSE 6 END, ISNULL(s.数量, 0)
	FROM 销售订单_出货子表 s, 销售订单_出货主表 h
	WHERE h.出货单号 = s.出货单号 AND h.交易格式 = s.交易格式 AND h.状态 = 'CL' AND h.单据日期 >= @from AND h.单据日期 < @to
		AND s.物料编号 >= @start AND s.物料编号 <= @end
	INSERT INTO #moves (物料编号, 仓库编号, 列, 数量)
	SELECT 物料编号, 仓库编号, 0, 0 FROM 仓储库存_物料数量 WHERE 物料编号 >= @start AND 物料编号 <= @end

	INSERT INTO 仓储库存_期初仓库 (仓库编号, 物料编号, 年, 月, 期初数量, 期初金额)
	SELECT k.仓库编号, k.物料编号, @v_year, @v_month,
		ISNULL((SELECT SUM(b.期初数量) FROM 仓储库存_期初设置 b WHERE b.物料编号 = k.物料编号 AND b.仓库编号 = k.仓库编号 AND b.年 = @v_year AND b.月 = @v_month), 0),
		ISNULL((SELECT SUM(b.期初金额) FROM 仓储库存_期初设置 b WHERE b.物料编号 = k.物料编号 AND b.仓库编号 = k.仓库编号 AND b.年 = @v_year AND b.月 = @v_month), 0)
	FROM #moves k
	WHERE NOT EXISTS (SELECT * FROM 仓储库存_期初仓库 w WHERE w.物料编号 = k.物料编号 AND w.仓库编号 = k.仓库编号 AND w.年 = @v_year AND w.月 = @v_month)
	GROUP BY k.仓库编号, k.物料编号
	INSERT INTO 仓储库存_期初物料 (物料编号, 年, 月, 期初数量, 期初金额, 平均成本)
	SELECT w.物料编号, @v_year, @v_month, SUM(ISNULL(w.期初数量, 0)), SUM(ISNULL(w.期初金额, 0)),
		CASE WHEN SUM(ISNULL(w.期初数量, 0)) > 0 THEN SUM(ISNULL(w.期初金额, 0)) / SUM(ISNULL(w.期初数量, 0)) ELSE 0 END
	FROM 仓储库存_期初仓库 w
	WHERE w.年 = @v_year AND w.月 = @v_month AND w.物料编号 >= @start AND w.物料编号 <= @end
		AND NOT EXISTS (SELECT * FROM 仓储库存_期初物料 p WHERE p.物料编号 = w.物料编号 AND p.年 = @v_year AND p.月 = @v_month)
	GROUP BY w.物料编号

	CREATE TABLE #cost (物料编号 nvarchar(20), 平均成本 float)
	INSERT INTO #cost (物料编号, 平均成本)
	SELECT 物料编号, ISNULL(平均成本, 0) FROM 仓储库存_期初物料
	WHERE 年 = @v_year AND 月 = @v_month AND 物料编号 >= @start AND 物料编号 <= @end

	CREATE TABLE #month (物料编号 nvarchar(20), 仓库编号 nvarchar(50), 数量1 float, 数量2 float, 数量3 float, 数量4 float,
		数量5 float, 数量6 float, 数量7 float, 数量8 float, 数量9 float, 数量10 float, 数量11 float, 数量12 float, 平均成本 float)
	INSERT INTO #month
	SELECT m.物料编号, m.仓库编号, SUM(CASE m.列 WHEN 1 THEN m.数量 END), SUM(CASE m.列 WHEN 2 THEN m.数量 END),
		SUM(CASE m.列 WHEN 3 THEN m.数量 END), SUM(CASE m.列 WHEN 4 THEN m.数量 END), SUM(CASE m.列 WHEN 5 THEN m.数量 END),
		SUM(CASE m.列 WHEN 6 THEN m.数量 END), SUM(CASE m.列 WHEN 7 THEN m.数量 END), SUM(CASE m.列 WHEN 8 THEN m.数量 END),
		SUM(CASE m.列 WHEN 9 THEN m.数量 END), SUM(CASE m.列 WHEN 10 THEN m.数量 END), SUM(CASE m.列 WHEN 11 THEN m.数量 END),
		SUM(CASE m.列 WHEN 12 THEN m.数量 END), ISNULL((SELECT c.平均成本 FROM #cost c WHERE c.物料编号 = m.物料编号), 0)
	FROM #moves m
	GROUP BY m.物料编号, m.仓库编号
	UPDATE 仓储库存_期初仓库 SET 数量1 = m.数量1, 数量2 = m.数量2, 数量3 = m.数量3, 数量4 = m.数量4, 数量5 = m.数量5,
		数量6 = m.数量6, 数量7 = m.数量7, 数量8 = m.数量8, 数量9 = m.数量9, 数量10 = m.数量10, 数量11 = m.数量11, 数量12 = m.数量12,
		金额1 = m.数量1 * m.平均成本, 金额2 = m.数量2 * m.平均成本, 金额3 = m.数量3 * m.平均成本, 金额4 = m.数量4 * m.平均成本,
		金额5 = m.数量5 * m.平均成本, 金额6 = m.数量6 * m.平均成本, 金额7 = m.数量7 * m.平均成本, 金额8 = m.数量8 * m.平均成本,
		金额9 = m.数量9 * m.平均成本, 金额10 = m.数量10 * m.平均成本, 金额11 = m.数量11 * m.平均成本, 金额12 = m.数量12 * m.平均成本
	FROM 仓储库存_期初仓库, #month m
	WHERE m.物料编号 = 仓储库存_期初仓库.物料编号 AND m.仓库编号 = 仓储库存_期初仓库.仓库编号
		AND 仓储库存_期初仓库.年 = @v_year AND 仓储库存_期初仓库.月 = @v_month
	UPDATE 仓储库存_期初物料 SET 数量1 = w.数量1, 数量2 = w.数量2, 数量3 = w.数量3, 数量4 = w.数量4, 数量5 = w.数量5,
		数量6 = w.数量6, 数量7 = w.数量7, 数量8 = w.数量8, 数量9 = w.数量9, 数量10 = w.数量10, 数量11 = w.数量11, 数量12 = w.数量12,
		金额1 = w.金额1, 金额2 = w.金额2, 金额3 = w.金额3, 金额4 = w.金额4, 金额5 = w.金额5, 金额6 = w.金额6,
		金额7 = w.金额7, 金额8 = w.金额8, 金额9 = w.金额9, 金额10 = w.金额10, 金额11 = w.金额11, 金额12 = w.金额12
	FROM 仓储库存_期初物料, (SELECT 物料编号, SUM(数量1) AS 数量1, SUM(数量2) AS 数量2, SUM(数量3) AS 数量3, SUM(数量4) AS 数量4,
		SUM(数量5) AS 数量5, SUM(数量6) AS 数量6, SUM(数量7) AS 数量7, SUM(数量8) AS 数量8, SUM(数量9) AS 数量9, SUM(数量10) AS 数量10,
		SUM(数量11) AS 数量11, SUM(数量12) AS 数量12, SUM(金额1) AS 金额1, SUM(金额2) AS 金额2, SUM(金额3) AS 金额3, SUM(金额4) AS 金额4,
		SUM(金额5) AS 金额5, SUM(金额6) AS 金额6, SUM(金额7) AS 金额7, SUM(金额8) AS 金额8, SUM(金额9) AS 金额9, SUM(金额10) AS 金额10,
		SUM(金额11) AS 金额11, SUM(金额12) AS 金额12 FROM 仓储库存_期初仓库 WHERE 年 = @v_year AND 月 = @v_month GROUP BY 物料编号) w
	WHERE w.物料编号 = 仓储库存_期初物料.物料编号 AND 仓储库存_期初物料.年 = @v_year AND 仓储库存_期初物料.月 = @v_month
		AND 仓储库存_期初物料.物料编号 >= @start AND 仓储库存_期初物料.物料编号 <= @end

	DELETE FROM 仓储库存_期初仓库
	WHERE 年 = @nextyear AND 月 = @nextmonth AND 物料编号 >= @start AND 物料编号 <= @end
	DELETE FROM 仓储库存_期初物料
	WHERE 年 = @nextyear AND 月 = @nextmonth AND 物料编号 >= @start AND 物料编号 <= @end

	INSERT INTO 仓储库存_期初仓库 (仓库编号, 物料编号, 年, 月, 期初数量, 期初金额)
	SELECT q.仓库编号, q.物料编号, @nextyear, @nextmonth, SUM(ISNULL(q.现有数量, 0)), 0
	FROM 仓储库存_物料数量 q
	WHERE q.物料编号 >= @start AND q.物料编号 <= @end
	GROUP BY q.仓库编号, q.物料编号

	INSERT INTO 仓储库存_期初物料 (物料编号, 年, 月, 期初数量, 期初金额, 平均成本)
	SELECT q.物料编号, @nextyear, @nextmonth, SUM(ISNULL(q.现有数量, 0)), 0, 0
	FROM 仓储库存_物料数量 q
	WHERE q.物料编号 >= @start AND q.物料编号 <= @end
	GROUP BY q.物料编号

	UPDATE 仓储库存_期初仓库
	SET 期初金额 = 期初数量 * (SELECT c.平均成本 FROM #cost c WHERE c.物料编号 = 仓储库存_期初仓库.物料编号)
	WHERE 年 = @nextyear AND 月 = @nextmonth AND 物料编号 IN (SELECT 物料编号 FROM #cost)
	UPDATE 仓储库存_期初物料
	SET 平均成本 = (SELECT c.平均成本 FROM #cost c WHERE c.物料编号 = 仓储库存_期初物料.物料编号)
	WHERE 年 = @nextyear AND 月 = @nextmonth AND 物料编号 IN (SELECT 物料编号 FROM #cost)
	UPDATE 仓储库存_期初物料
	SET 期初金额 = 期初数量 * 平均成本
	WHERE 年 = @nextyear AND 月 = @nextmonth AND 物料编号 >= @start AND 物料编号 <= @end

	UPDATE 系统数据_业务控制 SET 上次月结期间年度 = @v_year, 上次月结期间月份 = @v_month WHERE 业务编号 = 'MCL'

	RETURN 0
END
GO

-- pr_invStockTotals: after 期初设置 (or 生产检验单录入's save under 批次更新 'Y') has set the on-hand stock of item
-- @v_item in warehouse @v_depot
-- (仓储库存_物料数量), the item's 现有数量 (物料档案_数量档案, which 库存状况查询 按物料 reads) and the warehouse total
-- (仓储库存_平均成本.现有量, which 按仓库 reads) are made the sums of that stock again, which the posting
-- procedures keep them.
CREATE PROCEDURE pr_invStockTotals
	@v_item nvarchar(20),
	@v_depot nvarchar(20)
AS
BEGIN
	UPDATE 物料档案_数量档案 SET 现有数量 = (SELECT SUM(ISNULL(q.现有数量, 0)) FROM 仓储库存_物料数量 q WHERE q.物料编号 = @v_item)
	WHERE 物料编号 = @v_item
	IF NOT EXISTS (SELECT * FROM 仓储库存_平均成本 WHERE 物料编号 = @v_item AND 仓库编号 = @v_depot)
		INSERT INTO 仓储库存_平均成本 (仓库编号, 物料编号, 现有量) VALUES (@v_depot, @v_item, 0)
	UPDATE 仓储库存_平均成本 SET 现有量 = (SELECT SUM(ISNULL(q.现有数量, 0)) FROM 仓储库存_物料数量 q
		WHERE q.物料编号 = @v_item AND q.仓库编号 = @v_depot)
	WHERE 物料编号 = @v_item AND 仓库编号 = @v_depot
END
GO
