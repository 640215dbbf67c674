-- inventory/Production and inventory/recoil (仓储库存 / 生产领料退料, 倒冲): the menu rows of their entry pages
-- (numbers 4800-4829: the code names none), the first position's right to them, and the procedures their
-- confirm and calculation pages call (pr_invAffirmHave stands in db/40_inventory_Purchase.sql).

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4800, 1007, N'生产领料退料', 22, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'生产订单领料、退料、倒冲领料及其确认'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1007
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4801, 4800, N'领料单(按申请)', 1, 1, g.层次 + 1, N'inventory/Production/createformal.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,删除,搜索,筛选,帮助,退出', N'按领料申请开领料单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4800
UNION ALL
SELECT 4802, 4800, N'领料单(有订单)', 2, 1, g.层次 + 1, N'inventory/Production/createhave.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'按生产订单领料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4800
UNION ALL
SELECT 4803, 4800, N'领料单(无订单)', 3, 1, g.层次 + 1, N'inventory/Production/createnothing.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'无生产订单的领料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4800
UNION ALL
SELECT 4804, 4800, N'退料单(有订单)', 4, 1, g.层次 + 1, N'inventory/Production/createhaveuntread.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'按生产订单退料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4800
UNION ALL
SELECT 4805, 4800, N'退料单(无订单)', 5, 1, g.层次 + 1, N'inventory/Production/untreadnothing.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'无生产订单的退料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4800
UNION ALL
SELECT 4806, 4800, N'倒冲领料', 6, 1, g.层次 + 1, N'inventory/Production/recoilhave.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,删除,搜索,筛选,帮助,退出', N'按生产订单倒冲领料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4800
UNION ALL
SELECT 4807, 4800, N'领料确认(有订单)', 7, 1, g.层次 + 1, N'inventory/Production/affirmhave.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'确认一段单号和日期内有订单的领料单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4800
UNION ALL
SELECT 4808, 4800, N'领料确认(无订单)', 8, 1, g.层次 + 1, N'inventory/Production/affirmnothing.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,340', N'', N'确定,帮助,退出', N'确认一段单号、日期和部门内无订单的领料单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4800
UNION ALL
SELECT 4809, 4800, N'退料确认', 9, 1, g.层次 + 1, N'inventory/Production/affirmuntread.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,340', N'', N'确定,帮助,退出', N'确认一段单号和日期内的退料单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4800
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4820, 1007, N'倒冲', 23, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'完工入库和退回、倒冲与耗用计算、差异调整'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1007
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4821, 4820, N'完工入库(倒冲)', 1, 1, g.层次 + 1, N'inventory/recoil/completeincome.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'生产完工入库'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4820
UNION ALL
SELECT 4822, 4820, N'完工退回(倒冲)', 2, 1, g.层次 + 1, N'inventory/recoil/completeuntread.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'退回完工入库的产品'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4820
UNION ALL
SELECT 4823, 4820, N'完工确认', 3, 1, g.层次 + 1, N'inventory/recoil/completeaffirm.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,320', N'', N'确定,帮助,退出', N'确认一段单号和日期内的完工入库或退回单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4820
UNION ALL
SELECT 4824, 4820, N'倒冲检查', 4, 1, g.层次 + 1, N'inventory/recoil/checkrecoil.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,修改,保存,帮助,退出', N'检查和修改开工数量'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4820
UNION ALL
SELECT 4825, 4820, N'理论耗用计算', 5, 1, g.层次 + 1, N'inventory/recoil/counttheory.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'计算一个期间内现场仓的理论耗用'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4820
UNION ALL
SELECT 4826, 4820, N'倒冲计算', 6, 1, g.层次 + 1, N'inventory/recoil/countrecoil.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'计算一个期间内现场仓的倒冲数量'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4820
UNION ALL
SELECT 4827, 4820, N'实际耗用计算', 7, 1, g.层次 + 1, N'inventory/recoil/countfact.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'计算一个期间内现场仓的实际耗用'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4820
UNION ALL
SELECT 4828, 4820, N'差异调整', 8, 1, g.层次 + 1, N'inventory/recoil/adjustdifference.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'按实际耗用调整委外仓和现场仓的差异'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4820
UNION ALL
SELECT 4829, 4820, N'打印倒冲报表', 9, 1, g.层次 + 1, N'inventory/recoil/printrecoil.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'打印,帮助,退出', N'打印仓库范围和期间内的倒冲报表'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4820
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m WHERE m.菜单编号 BETWEEN 4800 AND 4829
GO
-- 完工入库 and 完工退回 (倒冲) refuse to start without the prefixes GMN of production issues (8101) and GMR of
-- production returns (8102).
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'8101', 2, N'GMN', 1, 99999, N'倒冲领料单前缀', 'N', 'N')
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'8102', 2, N'GMR', 1, 99999, N'倒冲退料单前缀', 'N', 'N')
GO

-- pr_AffirmNothing: confirms the open documents (状态 'OP') without order (有无订单 @v_txformat) of a production
-- issue (8101) or return (8102) whose 单据日期, 单据编号 and department (业务单位, from @v_sdept to @v_edept) lie in
-- the ranges given (an empty start has no lower bound): they become 'CL'. An issue takes its lines' 数量 off the
-- stock of their item, warehouse (调入仓库) and lot (仓储库存_物料数量; no lot is the lot '**********'), of the item
-- (物料档案_数量档案) and of the warehouse total (仓储库存_平均成本); a return puts it back. 99997: a warehouse's stock
-- would fall below zero (nothing changes); 99998: no document in range.
CREATE PROCEDURE pr_AffirmNothing
	@v_txcode char(4),
	@v_txformat char(1),
	@v_startdate datetime,
	@v_enddate datetime,
	@v_startdocno char(9),
	@v_enddocno char(9),
	@v_type char(1),
	@v_sdept char(4),
	@v_edept char(4)
AS
BEGIN
	DECLARE @count int
	DECLARE @sign float
	CREATE TABLE #docs (单据编号 nvarchar(20))
	INSERT INTO #docs (单据编号)
	SELECT 单据编号 FROM 仓储库存_业务主表
	WHERE 业务编号 = @v_txcode AND UPPER(有无订单) = @v_txformat AND 状态 = 'OP'
		AND 单据日期 >= @v_startdate AND 单据日期 <= @v_enddate
		AND 单据编号 >= RTRIM(@v_startdocno) AND 单据编号 <= RTRIM(@v_enddocno)
		AND ISNULL(业务单位, '') >= RTRIM(@v_sdept) AND ISNULL(业务单位, '') <= RTRIM(@v_edept)
	SELECT @count = COUNT(*) FROM #docs
	IF @count = 0
	BEGIN
		DROP TABLE #docs
		RETURN 99998
	END
	SET @sign = -1
	IF @v_txcode = '8102'
		SET @sign = 1
	CREATE TABLE #lines (物料编号 nvarchar(20), 仓库编号 nvarchar(20), 批次编号 nvarchar(20), 数量 float)
	INSERT INTO #lines (物料编号, 仓库编号, 批次编号, 数量)
	SELECT s.物料编号, s.调入仓库, CASE WHEN ISNULL(s.批次编号, '') = '' THEN '**********' ELSE s.批次编号 END, SUM(s.数量) * @sign FROM 仓储库存_业务子表 s
	WHERE s.业务编号 = @v_txcode AND s.单据编号 IN (SELECT 单据编号 FROM #docs)
	GROUP BY s.物料编号, s.调入仓库, CASE WHEN ISNULL(s.批次编号, '') = '' THEN '**********' ELSE s.批次编号 END
	SELECT @count = COUNT(*) FROM #lines l
	WHERE l.数量 < 0 AND ISNULL((SELECT SUM(q.现有数量) FROM 仓储库存_物料数量 q WHERE q.物料编号 = l.物料编号
		AND q.仓库编号 = l.仓库编号 AND CASE WHEN ISNULL(q.批次编号, '') = '' THEN '**********' ELSE q.批次编号 END = l.批次编号), 0) + l.数量 < 0
	IF @count > 0
	BEGIN
		DROP TABLE #lines
		DROP TABLE #docs
		RETURN 99997
	END
	INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 批次编号, 现有数量)
	SELECT l.物料编号, l.仓库编号, l.批次编号, 0 FROM #lines l
	WHERE NOT EXISTS (SELECT * FROM 仓储库存_物料数量 q WHERE q.物料编号 = l.物料编号 AND q.仓库编号 = l.仓库编号 AND CASE WHEN ISNULL(q.批次编号, '') = '' THEN '**********' ELSE q.批次编号 END = l.批次编号)
	UPDATE 仓储库存_物料数量 SET 现有数量 = ISNULL(现有数量, 0) + (SELECT SUM(l.数量) FROM #lines l
		WHERE l.物料编号 = 仓储库存_物料数量.物料编号 AND l.仓库编号 = 仓储库存_物料数量.仓库编号 AND l.批次编号 = CASE WHEN ISNULL(仓储库存_物料数量.批次编号, '') = '' THEN '**********' ELSE 仓储库存_物料数量.批次编号 END)
	WHERE EXISTS (SELECT * FROM #lines l WHERE l.物料编号 = 仓储库存_物料数量.物料编号 AND l.仓库编号 = 仓储库存_物料数量.仓库编号
		AND l.批次编号 = CASE WHEN ISNULL(仓储库存_物料数量.批次编号, '') = '' THEN '**********' ELSE 仓储库存_物料数量.批次编号 END)
	UPDATE 物料档案_数量档案 SET 现有数量 = ISNULL(现有数量, 0) + (SELECT SUM(l.数量) FROM #lines l WHERE l.物料编号 = 物料档案_数量档案.物料编号)
	WHERE 物料编号 IN (SELECT 物料编号 FROM #lines)
	UPDATE 仓储库存_平均成本 SET 现有量 = ISNULL(现有量, 0) + (SELECT SUM(l.数量) FROM #lines l
		WHERE l.物料编号 = 仓储库存_平均成本.物料编号 AND l.仓库编号 = 仓储库存_平均成本.仓库编号)
	WHERE EXISTS (SELECT * FROM #lines l WHERE l.物料编号 = 仓储库存_平均成本.物料编号 AND l.仓库编号 = 仓储库存_平均成本.仓库编号)
	INSERT INTO 仓储库存_平均成本 (仓库编号, 物料编号, 现有量)
	SELECT q.仓库编号, q.物料编号, SUM(ISNULL(q.现有数量, 0)) FROM 仓储库存_物料数量 q
	WHERE EXISTS (SELECT * FROM #lines l WHERE l.物料编号 = q.物料编号 AND l.仓库编号 = q.仓库编号)
		AND NOT EXISTS (SELECT * FROM 仓储库存_平均成本 a WHERE a.物料编号 = q.物料编号 AND a.仓库编号 = q.仓库编号)
	GROUP BY q.仓库编号, q.物料编号
	UPDATE 仓储库存_业务主表 SET 状态 = 'CL', 修改日期 = GETDATE()
	WHERE 业务编号 = @v_txcode AND 单据编号 IN (SELECT 单据编号 FROM #docs)
	DROP TABLE #lines
	DROP TABLE #docs
	RETURN 0
END
GO

-- pr_XNotRushAffirm: confirms the open completion receipts (7101) or completion returns (7102) whose 单据日期 and
-- 单据编号 lie in the ranges given: they become 'CL' (修改人 @v_modifyuser). A receipt adds its lines' 数量 to the
-- stock of the item in its warehouse (调入仓库) and lot (no lot is the lot '**********'), to the item's 现有数量 and to
-- the warehouse total (仓储库存_平均成本); a return takes it off.
-- 99997: a warehouse's stock would fall below zero (nothing changes); 99998: no document in range.
CREATE PROCEDURE pr_XNotRushAffirm
	@v_txcode nvarchar(4),
	@v_startdate datetime,
	@v_enddate datetime,
	@v_startdocno nvarchar(9),
	@v_enddocno nvarchar(9),
	@v_modifyuser nvarchar(10)
AS
BEGIN
	DECLARE @count int
	DECLARE @sign float
	CREATE TABLE #docs (单据编号 nvarchar(20))
	INSERT INTO #docs (单据编号)
	SELECT 单据编号 FROM 仓储库存_业务主表
	WHERE 业务编号 = @v_txcode AND 状态 = 'OP'
		AND 单据日期 >= @v_startdate AND 单据日期 <= @v_enddate
		AND 单据编号 >= RTRIM(@v_startdocno) AND 单据编号 <= RTRIM(@v_enddocno)
	SELECT @count = COUNT(*) FROM #docs
	IF @count = 0
	BEGIN
		DROP TABLE #docs
		RETURN 99998
	END
	SET @sign = 1
	IF @v_txcode = '7102'
		SET @sign = -1
	CREATE TABLE #lines (物料编号 nvarchar(20), 仓库编号 nvarchar(20), 批次编号 nvarchar(20), 数量 float)
	INSERT INTO #lines (物料编号, 仓库编号, 批次编号, 数量)
	SELECT s.物料编号, s.调入仓库, CASE WHEN ISNULL(s.批次编号, '') = '' THEN '**********' ELSE s.批次编号 END, SUM(s.数量) * @sign FROM 仓储库存_业务子表 s
	WHERE s.业务编号 = @v_txcode AND s.单据编号 IN (SELECT 单据编号 FROM #docs)
	GROUP BY s.物料编号, s.调入仓库, CASE WHEN ISNULL(s.批次编号, '') = '' THEN '**********' ELSE s.批次编号 END
	SELECT @count = COUNT(*) FROM #lines l
	WHERE l.数量 < 0 AND ISNULL((SELECT SUM(q.现有数量) FROM 仓储库存_物料数量 q WHERE q.物料编号 = l.物料编号
		AND q.仓库编号 = l.仓库编号 AND CASE WHEN ISNULL(q.批次编号, '') = '' THEN '**********' ELSE q.批次编号 END = l.批次编号), 0) + l.数量 < 0
	IF @count > 0
	BEGIN
		DROP TABLE #lines
		DROP TABLE #docs
		RETURN 99997
	END
	INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 批次编号, 现有数量)
	SELECT l.物料编号, l.仓库编号, l.批次编号, 0 FROM #lines l
	WHERE NOT EXISTS (SELECT * FROM 仓储库存_物料数量 q WHERE q.物料编号 = l.物料编号 AND q.仓库编号 = l.仓库编号 AND CASE WHEN ISNULL(q.批次编号, '') = '' THEN '**********' ELSE q.批次编号 END = l.批次编号)
	UPDATE 仓储库存_物料数量 SET 现有数量 = ISNULL(现有数量, 0) + (SELECT SUM(l.数量) FROM #lines l
		WHERE l.物料编号 = 仓储库存_物料数量.物料编号 AND l.仓库编号 = 仓储库存_物料数量.仓库编号 AND l.批次编号 = CASE WHEN ISNULL(仓储库存_物料数量.批次编号, '') = '' THEN '**********' ELSE 仓储库存_物料数量.批次编号 END)
	WHERE EXISTS (SELECT * FROM #lines l WHERE l.物料编号 = 仓储库存_物料数量.物料编号 AND l.仓库编号 = 仓储库存_物料数量.仓库编号
		AND l.批次编号 = CASE WHEN ISNULL(仓储库存_物料数量.批次编号, '') = '' THEN '**********' ELSE 仓储库存_物料数量.批次编号 END)
	UPDATE 物料档案_数量档案 SET 现有数量 = ISNULL(现有数量, 0) + (SELECT SUM(l.数量) FROM #lines l WHERE l.物料编号 = 物料档案_数量档案.物料编号)
	WHERE 物料编号 IN (SELECT 物料编号 FROM #lines)
	UPDATE 仓储库存_平均成本 SET 现有量 = ISNULL(现有量, 0) + (SELECT SUM(l.数量) FROM #lines l
		WHERE l.物料编号 = 仓储库存_平均成本.物料编号 AND l.仓库编号 = 仓储库存_平均成本.仓库编号)
	WHERE EXISTS (SELECT * FROM #lines l WHERE l.物料编号 = 仓储库存_平均成本.物料编号 AND l.仓库编号 = 仓储库存_平均成本.仓库编号)
	INSERT INTO 仓储库存_平均成本 (仓库编号, 物料编号, 现有量)
	SELECT q.仓库编号, q.物料编号, SUM(ISNULL(q.现有数量, 0)) FROM 仓储库存_物料数量 q
	WHERE EXISTS (SELECT * FROM #lines l WHERE l.物料编号 = q.物料编号 AND l.仓库编号 = q.仓库编号)
		AND NOT EXISTS (SELECT * FROM 仓储库存_平均成本 a WHERE a.物料编号 = q.物料编号 AND a.仓库编号 = q.仓库编号)
	GROUP BY q.仓库编号, q.物料编号
	UPDATE 仓储库存_业务主表 SET 状态 = 'CL', 修改人 = @v_modifyuser, 修改日期 = GETDATE()
	WHERE 业务编号 = @v_txcode AND 单据编号 IN (SELECT 单据编号 FROM #docs)
	DROP TABLE #lines
	DROP TABLE #docs
	RETURN 0
END
GO

-- The backflush calculations work per site or subcontract warehouse (仓库类别 other than '1') and month on
-- 仓储库存_开工数量 (仓库编号, 年, 月, 物料编号, 批次编号 ''): 起始数量 is the work in process at the start of the
-- month (the previous month's 结束数量 when the row is made), 结束数量 the count entered through 倒冲检查.
-- The month runs from 开始日期 to 结束日期 of 系统数据_系统期间 (系统编号 'INV'), else over the calendar month.
-- pr_counttheory: 理论耗用 = the month's completions (7101 less returns 7102) of each production order line times
-- the order's allowance of each component drawn from the warehouse (生产控制_限额领料.应领数量 / 生产数量).
-- pr_countrecoil: 倒冲数量, the same over backflushed completions (反冲类型 'B') and backflush components (反冲件 'Y').
-- pr_countfact: 实际耗用 = 起始数量 + the month's issues from the warehouse (8101 less returns 8102) - 结束数量.
-- Each returns 99999 when the warehouse does not exist.
CREATE PROCEDURE pr_counttheory
	@v_year smallint,
	@v_month tinyint,
	@v_prloc char(8)
AS
BEGIN
	DECLARE @start datetime
	DECLARE @end datetime
	DECLARE @prloc nvarchar(20)
	SET @prloc = RTRIM(@v_prloc)
	IF NOT EXISTS (SELECT * FROM 仓储库存_仓库编号 WHERE 仓库编号 = @prloc)
		RETURN 99999
	SELECT @start = 开始日期, @end = 结束日期 FROM 系统数据_系统期间 WHERE 系统编号 = 'INV' AND 年度 = @v_year AND 月份 = @v_month
	IF @start IS NULL
	BEGIN
		SET @start = CAST(CAST(@v_year AS varchar(4)) + '-' + CAST(@v_month AS varchar(2)) + '-1' AS datetime)
		SET @end = DATEADD(day, -1, DATEADD(month, 1, @start))
	END
	SET @end = DATEADD(day, 1, @end)
	INSERT INTO 仓储库存_开工数量 (仓库编号, 年, 月, 物料编号, 批次编号, 起始数量)
	SELECT @prloc, @v_year, @v_month, l.子项编号, '', 0 FROM 生产控制_限额领料 l
	WHERE l.领料仓库 = @prloc AND NOT EXISTS (SELECT * FROM 仓储库存_开工数量 w WHERE w.仓库编号 = @prloc AND w.年 = @v_year
		AND w.月 = @v_month AND w.物料编号 = l.子项编号 AND ISNULL(w.批次编号, '') = '')
	GROUP BY l.子项编号
	UPDATE 仓储库存_开工数量 SET 起始数量 = ISNULL((SELECT SUM(p.结束数量) FROM 仓储库存_开工数量 p WHERE p.仓库编号 = @prloc
		AND p.物料编号 = 仓储库存_开工数量.物料编号 AND ISNULL(p.批次编号, '') = ''
		AND ((p.年 = @v_year AND p.月 = @v_month - 1) OR (@v_month = 1 AND p.年 = @v_year - 1 AND p.月 = 12))), 0)
	WHERE 仓库编号 = @prloc AND 年 = @v_year AND 月 = @v_month AND ISNULL(批次编号, '') = '' AND 起始数量 IS NULL
	UPDATE 仓储库存_开工数量 SET 理论耗用 = ISNULL((SELECT SUM(CASE m.业务编号 WHEN '7102' THEN -1 ELSE 1 END * s.数量 * l.应领数量 / o.生产数量)
		FROM 仓储库存_业务子表 s, 仓储库存_业务主表 m, 生产控制_已审订单 o, 生产控制_限额领料 l
		WHERE m.业务编号 = s.业务编号 AND m.单据编号 = s.单据编号 AND m.业务编号 IN ('7101', '7102')
			AND m.单据日期 >= @start AND m.单据日期 < @end
			AND o.生产订单号 = s.采购订单号 AND o.行号 = s.采购订单行号 AND o.生产数量 <> 0
			AND l.生产订单号 = o.生产订单号 AND l.生产订单行号 = o.行号 AND l.领料仓库 = @prloc
			AND l.子项编号 = 仓储库存_开工数量.物料编号), 0)
	WHERE 仓库编号 = @prloc AND 年 = @v_year AND 月 = @v_month AND ISNULL(批次编号, '') = ''
	RETURN 0
END
GO

CREATE PROCEDURE pr_countrecoil
	@v_year smallint,
	@v_month tinyint,
	@v_prloc char(8)
AS
BEGIN
	DECLARE @start datetime
	DECLARE @end datetime
	DECLARE @prloc nvarchar(20)
	SET @prloc = RTRIM(@v_prloc)
	IF NOT EXISTS (SELECT * FROM 仓储库存_仓库编号 WHERE 仓库编号 = @prloc)
		RETURN 99999
	SELECT @start = 开始日期, @end = 结束日期 FROM 系统数据_系统期间 WHERE 系统编号 = 'INV' AND 年度 = @v_year AND 月份 = @v_month
	IF @start IS NULL
	BEGIN
		SET @start = CAST(CAST(@v_year AS varchar(4)) + '-' + CAST(@v_month AS varchar(2)) + '-1' AS datetime)
		SET @end = DATEADD(day, -1, DATEADD(month, 1, @start))
	END
	SET @end = DATEADD(day, 1, @end)
	INSERT INTO 仓储库存_开工数量 (仓库编号, 年, 月, 物料编号, 批次编号, 起始数量)
	SELECT @prloc, @v_year, @v_month, l.子项编号, '', 0 FROM 生产控制_限额领料 l
	WHERE l.领料仓库 = @prloc AND NOT EXISTS (SELECT * FROM 仓储库存_开工数量 w WHERE w.仓库编号 = @prloc AND w.年 = @v_year
		AND w.月 = @v_month AND w.物料编号 = l.子项编号 AND ISNULL(w.批次编号, '') = '')
	GROUP BY l.子项编号
	UPDATE 仓储库存_开工数量 SET 起始数量 = ISNULL((SELECT SUM(p.结束数量) FROM 仓储库存_开工数量 p WHERE p.仓库编号 = @prloc
		AND p.物料编号 = 仓储库存_开工数量.物料编号 AND ISNULL(p.批次编号, '') = ''
		AND ((p.年 = @v_year AND p.月 = @v_month - 1) OR (@v_month = 1 AND p.年 = @v_year - 1 AND p.月 = 12))), 0)
	WHERE 仓库编号 = @prloc AND 年 = @v_year AND 月 = @v_month AND ISNULL(批次编号, '') = '' AND 起始数量 IS NULL
	UPDATE 仓储库存_开工数量 SET 倒冲数量 = ISNULL((SELECT SUM(CASE m.业务编号 WHEN '7102' THEN -1 ELSE 1 END * s.数量 * l.应领数量 / o.生产数量)
		FROM 仓储库存_业务子表 s, 仓储库存_业务主表 m, 生产控制_已审订单 o, 生产控制_限额领料 l
		WHERE m.业务编号 = s.业务编号 AND m.单据编号 = s.单据编号 AND m.业务编号 IN ('7101', '7102')
			AND m.单据日期 >= @start AND m.单据日期 < @end
			AND m.反冲类型 = 'B' AND l.反冲件 = 'Y'
			AND o.生产订单号 = s.采购订单号 AND o.行号 = s.采购订单行号 AND o.生产数量 <> 0
			AND l.生产订单号 = o.生产订单号 AND l.生产订单行号 = o.行号 AND l.领料仓库 = @prloc
			AND l.子项编号 = 仓储库存_开工数量.物料编号), 0)
	WHERE 仓库编号 = @prloc AND 年 = @v_year AND 月 = @v_month AND ISNULL(批次编号, '') = ''
	RETURN 0
END
GO

CREATE PROCEDURE pr_countfact
	@v_year smallint,
	@v_month tinyint,
	@v_prloc char(8)
AS
BEGIN
	DECLARE @start datetime
	DECLARE @end datetime
	DECLARE @prloc nvarchar(20)
	SET @prloc = RTRIM(@v_prloc)
	IF NOT EXISTS (SELECT * FROM 仓储库存_仓库编号 WHERE 仓库编号 = @prloc)
		RETURN 99999
	SELECT @start = 开始日期, @end = 结束日期 FROM 系统数据_系统期间 WHERE 系统编号 = 'INV' AND 年度 = @v_year AND 月份 = @v_month
	IF @start IS NULL
	BEGIN
		SET @start = CAST(CAST(@v_year AS varchar(4)) + '-' + CAST(@v_month AS varchar(2)) + '-1' AS datetime)
		SET @end = DATEADD(day, -1, DATEADD(month, 1, @start))
	END
	SET @end = DATEADD(day, 1, @end)
	INSERT INTO 仓储库存_开工数量 (仓库编号, 年, 月, 物料编号, 批次编号, 起始数量)
	SELECT @prloc, @v_year, @v_month, l.子项编号, '', 0 FROM 生产控制_限额领料 l
	WHERE l.领料仓库 = @prloc AND NOT EXISTS (SELECT * FROM 仓储库存_开工数量 w WHERE w.仓库编号 = @prloc AND w.年 = @v_year
		AND w.月 = @v_month AND w.物料编号 = l.子项编号 AND ISNULL(w.批次编号, '') = '')
	GROUP BY l.子项编号
	UPDATE 仓储库存_开工数量 SET 起始数量 = ISNULL((SELECT SUM(p.结束数量) FROM 仓储库存_开工数量 p WHERE p.仓库编号 = @prloc
		AND p.物料编号 = 仓储库存_开工数量.物料编号 AND ISNULL(p.批次编号, '') = ''
		AND ((p.年 = @v_year AND p.月 = @v_month - 1) OR (@v_month = 1 AND p.年 = @v_year - 1 AND p.月 = 12))), 0)
	WHERE 仓库编号 = @prloc AND 年 = @v_year AND 月 = @v_month AND ISNULL(批次编号, '') = '' AND 起始数量 IS NULL
	UPDATE 仓储库存_开工数量 SET 实际耗用 = ISNULL(起始数量, 0) - ISNULL(结束数量, 0) + ISNULL((SELECT SUM(CASE m.业务编号 WHEN '8102' THEN -1 ELSE 1 END * s.数量)
		FROM 仓储库存_业务子表 s, 仓储库存_业务主表 m
		WHERE m.业务编号 = s.业务编号 AND m.单据编号 = s.单据编号 AND m.业务编号 IN ('8101', '8102')
			AND m.单据日期 >= @start AND m.单据日期 < @end AND s.调入仓库 = @prloc
			AND s.物料编号 = 仓储库存_开工数量.物料编号), 0)
	WHERE 仓库编号 = @prloc AND 年 = @v_year AND 月 = @v_month AND ISNULL(批次编号, '') = ''
	RETURN 0
END
GO

-- pr_adjustdifference: for the month holding @v_docdate, the difference between the actual consumption and the
-- backflushed quantity (实际耗用 - 倒冲数量) of each item of the warehouse is taken off its stock there (no lot:
-- '**********', as the pages keep it, or '') and off the item's 现有数量 and warehouse total (仓储库存_平均成本),
-- recorded as a closed adjustment (业务编号 'ADJI', 单据编号 'CY' + warehouse + yyyymm, 创建人 @v_createuser); the
-- month's earlier adjustment of the warehouse is replaced. 99998: no difference; 99997: the stock would fall below
-- zero (nothing changes); 99999: no such warehouse.
CREATE PROCEDURE pr_adjustdifference
	@v_docdate datetime,
	@v_prloc char(8),
	@v_createuser char(10)
AS
BEGIN
	DECLARE @prloc nvarchar(20)
	DECLARE @year int
	DECLARE @month int
	DECLARE @no nvarchar(20)
	DECLARE @count int
	SET @prloc = RTRIM(@v_prloc)
	IF NOT EXISTS (SELECT * FROM 仓储库存_仓库编号 WHERE 仓库编号 = @prloc)
		RETURN 99999
	SELECT @year = 年度, @month = 月份 FROM 系统数据_系统期间 WHERE 系统编号 = 'INV' AND 开始日期 <= @v_docdate AND 结束日期 >= @v_docdate
	IF @year IS NULL
	BEGIN
		SET @year = DATEPART(year, @v_docdate)
		SET @month = DATEPART(month, @v_docdate)
	END
	SET @no = 'CY' + @prloc + CONVERT(varchar(6), @v_docdate, 112)
	CREATE TABLE #diff (物料编号 nvarchar(20), 数量 float)
	INSERT INTO #diff (物料编号, 数量)
	SELECT 物料编号, ISNULL(实际耗用, 0) - ISNULL(倒冲数量, 0) FROM 仓储库存_开工数量
	WHERE 仓库编号 = @prloc AND 年 = @year AND 月 = @month AND ISNULL(批次编号, '') = ''
		AND ISNULL(实际耗用, 0) - ISNULL(倒冲数量, 0) <> 0
	SELECT @count = COUNT(*) FROM #diff
	IF @count = 0
	BEGIN
		DROP TABLE #diff
		RETURN 99998
	END
	-- an earlier adjustment of the month is undone first
	CREATE TABLE #touched (物料编号 nvarchar(20))
	INSERT INTO #touched (物料编号) SELECT 物料编号 FROM #diff
	INSERT INTO #touched (物料编号) SELECT 物料编号 FROM 仓储库存_业务子表 WHERE 业务编号 = 'ADJI' AND 单据编号 = @no
	UPDATE 仓储库存_物料数量 SET 现有数量 = ISNULL(现有数量, 0) + ISNULL((SELECT SUM(s.数量) FROM 仓储库存_业务子表 s
		WHERE s.业务编号 = 'ADJI' AND s.单据编号 = @no AND s.物料编号 = 仓储库存_物料数量.物料编号), 0)
	WHERE 仓库编号 = @prloc AND ISNULL(批次编号, '') IN ('', '**********')
	UPDATE 物料档案_数量档案 SET 现有数量 = ISNULL(现有数量, 0) + ISNULL((SELECT SUM(s.数量) FROM 仓储库存_业务子表 s
		WHERE s.业务编号 = 'ADJI' AND s.单据编号 = @no AND s.物料编号 = 物料档案_数量档案.物料编号), 0)
	WHERE 物料编号 IN (SELECT 物料编号 FROM 仓储库存_业务子表 WHERE 业务编号 = 'ADJI' AND 单据编号 = @no)
	SELECT @count = COUNT(*) FROM #diff d
	WHERE d.数量 > 0 AND ISNULL((SELECT SUM(q.现有数量) FROM 仓储库存_物料数量 q WHERE q.物料编号 = d.物料编号
		AND q.仓库编号 = @prloc AND ISNULL(q.批次编号, '') IN ('', '**********')), 0) < d.数量
	IF @count > 0
	BEGIN
		UPDATE 仓储库存_物料数量 SET 现有数量 = ISNULL(现有数量, 0) - ISNULL((SELECT SUM(s.数量) FROM 仓储库存_业务子表 s
			WHERE s.业务编号 = 'ADJI' AND s.单据编号 = @no AND s.物料编号 = 仓储库存_物料数量.物料编号), 0)
		WHERE 仓库编号 = @prloc AND ISNULL(批次编号, '') IN ('', '**********')
		UPDATE 物料档案_数量档案 SET 现有数量 = ISNULL(现有数量, 0) - ISNULL((SELECT SUM(s.数量) FROM 仓储库存_业务子表 s
			WHERE s.业务编号 = 'ADJI' AND s.单据编号 = @no AND s.物料编号 = 物料档案_数量档案.物料编号), 0)
		WHERE 物料编号 IN (SELECT 物料编号 FROM 仓储库存_业务子表 WHERE 业务编号 = 'ADJI' AND 单据编号 = @no)
		DROP TABLE #touched
		DROP TABLE #diff
		RETURN 99997
	END
	DELETE FROM 仓储库存_业务子表 WHERE 业务编号 = 'ADJI' AND 单据编号 = @no
	DELETE FROM 仓储库存_业务主表 WHERE 业务编号 = 'ADJI' AND 单据编号 = @no
	INSERT INTO 仓储库存_业务主表 (业务编号, 单据编号, 单据日期, 业务单位, 状态, 有无订单, 调出仓库, 创建人, 创建日期, 修改人, 修改日期)
	VALUES ('ADJI', @no, @v_docdate, @prloc, 'CL', 'S', @prloc, RTRIM(@v_createuser), GETDATE(), RTRIM(@v_createuser), GETDATE())
	INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 行号, 物料编号, 调出仓库, 批次编号, 数量)
	SELECT 'ADJI', @no, 0, d.物料编号, @prloc, '**********', d.数量 FROM #diff d
	INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 批次编号, 现有数量)
	SELECT d.物料编号, @prloc, '**********', 0 FROM #diff d
	WHERE NOT EXISTS (SELECT * FROM 仓储库存_物料数量 q WHERE q.物料编号 = d.物料编号 AND q.仓库编号 = @prloc AND ISNULL(q.批次编号, '') IN ('', '**********'))
	UPDATE 仓储库存_物料数量 SET 现有数量 = ISNULL(现有数量, 0) - (SELECT d.数量 FROM #diff d WHERE d.物料编号 = 仓储库存_物料数量.物料编号)
	WHERE 仓库编号 = @prloc AND ISNULL(批次编号, '') IN ('', '**********') AND 物料编号 IN (SELECT 物料编号 FROM #diff)
	UPDATE 物料档案_数量档案 SET 现有数量 = ISNULL(现有数量, 0) - (SELECT d.数量 FROM #diff d WHERE d.物料编号 = 物料档案_数量档案.物料编号)
	WHERE 物料编号 IN (SELECT 物料编号 FROM #diff)
	UPDATE 仓储库存_平均成本 SET 现有量 = (SELECT SUM(ISNULL(q.现有数量, 0)) FROM 仓储库存_物料数量 q
		WHERE q.物料编号 = 仓储库存_平均成本.物料编号 AND q.仓库编号 = @prloc)
	WHERE 仓库编号 = @prloc AND 物料编号 IN (SELECT 物料编号 FROM #touched)
	INSERT INTO 仓储库存_平均成本 (仓库编号, 物料编号, 现有量)
	SELECT @prloc, q.物料编号, SUM(ISNULL(q.现有数量, 0)) FROM 仓储库存_物料数量 q
	WHERE q.仓库编号 = @prloc AND q.物料编号 IN (SELECT 物料编号 FROM #touched)
		AND NOT EXISTS (SELECT * FROM 仓储库存_平均成本 a WHERE a.物料编号 = q.物料编号 AND a.仓库编号 = @prloc)
	GROUP BY q.物料编号
	DROP TABLE #touched
	DROP TABLE #diff
	RETURN 0
END
GO
