-- inventory/Query and inventory/Print (仓储库存 / 库存查询、库存报表): the menu rows of their entry pages
-- (numbers 5100-5199: the code names none) and the first position's right to them.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5100, 1007, N'库存查询', 30, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'期初、调整单、库存状况、例外、金额、数量和流水账查询'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1007
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5101, 5100, N'期初查询', 1, 1, g.层次 + 1, N'inventory/Query/begin.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'按年月查询物料和仓库的期初数量与金额'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5100
UNION ALL
SELECT 5102, 5100, N'库存调整单查询', 2, 1, g.层次 + 1, N'inventory/Query/bill.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'查询库存调整单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5100
UNION ALL
SELECT 5103, 5100, N'库存状况查询', 3, 1, g.层次 + 1, N'inventory/Query/circs.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'按物料和仓库查询现有量、分配量和在途量'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5100
UNION ALL
SELECT 5104, 5100, N'例外查询', 4, 1, g.层次 + 1, N'inventory/Query/exception.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'查询调拨例外'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5100
UNION ALL
SELECT 5105, 5100, N'金额查询', 5, 1, g.层次 + 1, N'inventory/Query/money.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'按期间查询库存金额'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5100
UNION ALL
SELECT 5106, 5100, N'数量查询', 6, 1, g.层次 + 1, N'inventory/Query/number.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'按期间查询库存数量'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5100
UNION ALL
SELECT 5107, 5100, N'物料流水账明细查询', 7, 1, g.层次 + 1, N'inventory/Query/operation.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'查询物料的收发流水'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5100
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5120, 1007, N'库存报表', 31, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'库存单据和各种库存报表的打印'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1007
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5121, 5120, N'单据打印', 1, 1, g.层次 + 1, N'inventory/Print/billofdocument.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'按业务类型打印库存单据'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5120
UNION ALL
SELECT 5122, 5120, N'收发汇总表', 2, 1, g.层次 + 1, N'inventory/Print/collect.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'打印收发汇总表'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5120
UNION ALL
SELECT 5123, 5120, N'综合报表', 3, 1, g.层次 + 1, N'inventory/Print/colligate.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'打印库存综合报表'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5120
UNION ALL
SELECT 5124, 5120, N'负库存统计报表', 4, 1, g.层次 + 1, N'inventory/Print/exception.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'打印负库存统计报表'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5120
UNION ALL
SELECT 5125, 5120, N'金额报表', 5, 1, g.层次 + 1, N'inventory/Print/money.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'打印库存金额报表'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5120
UNION ALL
SELECT 5126, 5120, N'月报表', 6, 1, g.层次 + 1, N'inventory/Print/month.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'按仓库打印库存月报表'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5120
UNION ALL
SELECT 5127, 5120, N'明细账', 7, 1, g.层次 + 1, N'inventory/Print/particular.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'打印物料明细账'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5120
UNION ALL
SELECT 5128, 5120, N'库存报表', 8, 1, g.层次 + 1, N'inventory/Print/praxis.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'按计划方法打印库存数量和平均成本'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5120
UNION ALL
SELECT 5129, 5120, N'采购入库报表', 9, 1, g.层次 + 1, N'inventory/Print/purchase.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'按月打印采购入库'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5120
UNION ALL
SELECT 5130, 5120, N'再订货点报表', 10, 1, g.层次 + 1, N'inventory/Print/reorderpoint.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'打印再订货点报表'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5120
UNION ALL
SELECT 5131, 5120, N'批号来源报表', 11, 1, g.层次 + 1, N'inventory/Print/source.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'打印批号来源报表'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5120
UNION ALL
SELECT 5132, 5120, N'追踪报表', 12, 1, g.层次 + 1, N'inventory/Print/track.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'打印批号追踪报表'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5120
UNION ALL
SELECT 5133, 5120, N'流水账', 13, 1, g.层次 + 1, N'inventory/Print/wastebook.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'打印库存流水账'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5120
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m WHERE m.菜单编号 BETWEEN 5100 AND 5133
GO

-- The four print procedures check what the report of their page would show (the report designs read the
-- month tables 仓储库存_期初物料/期初仓库 and the documents 仓储库存_业务主表/子表 themselves) and return
-- how many rows the chosen range holds; 0 makes the page say 没有数据处理 and open no report.
-- An empty "to" code stands for no upper limit, as the pages leave the end fields empty.

-- pr_XprintMoneyReport (金额报表): the items with a month row for @v_year/@v_month.
CREATE PROCEDURE pr_XprintMoneyReport
	@v_year int,
	@v_month smallint
AS
BEGIN
	DECLARE @count int
	SELECT @count = COUNT(*) FROM 仓储库存_期初物料 WHERE 年 = @v_year AND 月 = @v_month
	RETURN @count
END
GO

-- pr_XprintMonthReport (月报表): the month rows of @v_year/@v_month for the chosen range. @v_type 'D' is the
-- item range without warehouses (仓储库存_期初物料); 'A' (item codes), 'B' (物料分类) and 'C' (商品代码) take
-- the rows of each warehouse of the warehouse range (仓储库存_期初仓库), the range read on the item's code,
-- class or commodity code.
CREATE PROCEDURE pr_XprintMonthReport
	@v_type char(1),
	@v_startNumber char(20),
	@v_endNumber char(20),
	@v_startDepot char(12),
	@v_endDepot char(12),
	@v_kind char(1),
	@v_year int,
	@v_month smallint,
	@v_on char(1),
	@v_mrpflag char(1),
	@v_select char(1)
AS
BEGIN
	DECLARE @count int
	DECLARE @start nvarchar(20)
	DECLARE @end nvarchar(20)
	DECLARE @dstart nvarchar(20)
	DECLARE @dend nvarchar(20)

	SET @start = RTRIM(ISNULL(@v_startNumber, ''))
	SET @end = RTRIM(ISNULL(@v_endNumber, ''))
	SET @dstart = RTRIM(ISNULL(@v_startDepot, ''))
	SET @dend = RTRIM(ISNULL(@v_endDepot, ''))

	IF @v_type = 'D'
		SELECT @count = COUNT(*) FROM 仓储库存_期初物料
		WHERE 年 = @v_year AND 月 = @v_month AND 物料编号 >= @start AND (@end = '' OR 物料编号 <= @end)
	ELSE IF @v_type = 'B'
		SELECT @count = COUNT(*) FROM 仓储库存_期初仓库 w, 物料档案_基本档案 g
		WHERE w.物料编号 = g.物料编号 AND w.年 = @v_year AND w.月 = @v_month
			AND ISNULL(g.物料分类, '') >= @start AND (@end = '' OR g.物料分类 <= @end)
			AND w.仓库编号 >= @dstart AND (@dend = '' OR w.仓库编号 <= @dend)
	ELSE IF @v_type = 'C'
		SELECT @count = COUNT(*) FROM 仓储库存_期初仓库 w, 物料档案_基本档案 g
		WHERE w.物料编号 = g.物料编号 AND w.年 = @v_year AND w.月 = @v_month
			AND ISNULL(g.商品代码, '') >= @start AND (@end = '' OR g.商品代码 <= @end)
			AND w.仓库编号 >= @dstart AND (@dend = '' OR w.仓库编号 <= @dend)
	ELSE
		SELECT @count = COUNT(*) FROM 仓储库存_期初仓库
		WHERE 年 = @v_year AND 月 = @v_month AND 物料编号 >= @start AND (@end = '' OR 物料编号 <= @end)
			AND 仓库编号 >= @dstart AND (@dend = '' OR 仓库编号 <= @dend)
	RETURN @count
END
GO

-- pr_XprintCollectReport (收发汇总表): the document lines of the item and warehouse ranges dated from
-- @v_startdate to @v_enddate.
CREATE PROCEDURE pr_XprintCollectReport
	@v_startpart char(20),
	@v_endpart char(20),
	@v_startprloc char(8),
	@v_endprloc char(8),
	@v_startdate datetime,
	@v_enddate datetime,
	@v_yn char(1),
	@v_price char(1)
AS
BEGIN
	DECLARE @count int
	DECLARE @start nvarchar(20)
	DECLARE @end nvarchar(20)
	DECLARE @dstart nvarchar(20)
	DECLARE @dend nvarchar(20)

	SET @start = RTRIM(ISNULL(@v_startpart, ''))
	SET @end = RTRIM(ISNULL(@v_endpart, ''))
	SET @dstart = RTRIM(ISNULL(@v_startprloc, ''))
	SET @dend = RTRIM(ISNULL(@v_endprloc, ''))

	SELECT @count = COUNT(*) FROM 仓储库存_业务子表 s, 仓储库存_业务主表 m
	WHERE s.业务编号 = m.业务编号 AND s.单据编号 = m.单据编号
		AND m.单据日期 >= @v_startdate AND m.单据日期 <= @v_enddate
		AND s.物料编号 >= @start AND (@end = '' OR s.物料编号 <= @end)
		AND ISNULL(s.调入仓库, '') >= @dstart AND (@dend = '' OR s.调入仓库 <= @dend)
	RETURN @count
END
GO

-- pr_WBprintMoneyReport (综合报表): refuses a period or item range without month rows (the page shows
-- 操作失败 with the message); the report then reads the month rows itself.
CREATE PROCEDURE pr_WBprintMoneyReport
	@v_txformat char(2),
	@v_year int,
	@v_month smallint,
	@v_startID char(9),
	@v_endID char(9)
AS
BEGIN
	DECLARE @count int
	DECLARE @start nvarchar(20)
	DECLARE @end nvarchar(20)

	SET @start = RTRIM(ISNULL(@v_startID, ''))
	SET @end = RTRIM(ISNULL(@v_endID, ''))

	SELECT @count = COUNT(*) FROM 仓储库存_期初物料
	WHERE 年 = @v_year AND 月 = @v_month AND 物料编号 >= @start AND (@end = '' OR 物料编号 <= @end)
	IF @count = 0
	BEGIN
		RAISERROR('没有该期间的库存数据', 16, 1)
		RETURN 1
	END
	RETURN 0
END
GO
