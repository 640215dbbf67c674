-- inventory/other (仓储库存 / 库存其他): the menu rows of its entry pages (numbers 4600-4606: the code
-- names none), the first position's right to them, and the two procedures the folder calls.
--
-- The month tables (仓储库存_期初物料 per item, 仓储库存_期初仓库 per item and warehouse) hold, for 年/月,
-- the opening 期初数量/期初金额 and the month's movements 数量1..12/金额1..12 as inventory/Query reads
-- them: receipts 1 + 9 - 2 - 10, issues 3 + 5 + 7 - 4 - 6, adjustment 8. 系统数据_业务控制 row 'MCL'
-- keeps the last closed period (上次月结期间年度/月份), set by 交易控制期间设定 and by the month-end.
--
-- Both procedures take the item range @v_startpart..@v_endpart and return 0 (done), 99998 (nothing to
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

-- pr_XmonthEnd: close @v_year/@v_month. The stock on hand (仓储库存_物料数量.现有数量) of each item of the
-- range becomes the next month's opening in 仓储库存_期初仓库 (per warehouse) and 仓储库存_期初物料 (per
-- item), valued at the closed month's 平均成本; rows of the next month made before are made again. MCL then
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

	CREATE TABLE #cost (物料编号 nvarchar(20), 平均成本 float)
	INSERT INTO #cost (物料编号, 平均成本)
	SELECT 物料编号, ISNULL(平均成本, 0) FROM 仓储库存_期初物料
	WHERE 年 = @v_year AND 月 = @v_month AND 物料编号 >= @start AND 物料编号 <= @end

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
