-- inventory/Purchase (仓储库存 / 采购收料入库): the menu rows of its entry pages (numbers 4700-4713: the
-- code names none), the first position's right to them, and the procedure pr_invAffirmHave that the four
-- confirm pages call. Numbering rows (组别 6101/6102/6301/6302/6303) stand in db/30_data.sql.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4700, 1007, N'采购收料入库', 21, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'采购和直接收料、检验、入库、退货及其确认'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1007
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4701, 4700, N'收料退回', 1, 1, g.层次 + 1, N'inventory/Purchase/comeinuntread.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'退回尚未入库的收料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4700
UNION ALL
SELECT 4702, 4700, N'直接收料', 2, 1, g.层次 + 1, N'inventory/Purchase/directcomein.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'无采购订单的收料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4700
UNION ALL
SELECT 4703, 4700, N'直接收料检验', 3, 1, g.层次 + 1, N'inventory/Purchase/directtest.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'检验直接收料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4700
UNION ALL
SELECT 4704, 4700, N'直接入库', 4, 1, g.层次 + 1, N'inventory/Purchase/directincome.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'直接收料检验后入库'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4700
UNION ALL
SELECT 4705, 4700, N'直接退货', 5, 1, g.层次 + 1, N'inventory/Purchase/directuntread.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'退回直接入库的物料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4700
UNION ALL
SELECT 4706, 4700, N'采购收料', 6, 1, g.层次 + 1, N'inventory/Purchase/purchasecomein.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'按采购订单收料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4700
UNION ALL
SELECT 4707, 4700, N'采购检验', 7, 1, g.层次 + 1, N'inventory/Purchase/purchasetest.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'检验采购收料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4700
UNION ALL
SELECT 4708, 4700, N'采购入库', 8, 1, g.层次 + 1, N'inventory/Purchase/purchaseincome.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'采购收料检验后入库'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4700
UNION ALL
SELECT 4709, 4700, N'采购退货', 9, 1, g.层次 + 1, N'inventory/Purchase/purchaseuntread.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'按采购订单退货'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4700
UNION ALL
SELECT 4710, 4700, N'检验确认', 10, 1, g.层次 + 1, N'inventory/Purchase/testconfirm.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'确认一段单号和日期内的检验单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4700
UNION ALL
SELECT 4711, 4700, N'检验退回确认', 11, 1, g.层次 + 1, N'inventory/Purchase/testuntread.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'确认一段单号和日期内的检验退回单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4700
UNION ALL
SELECT 4712, 4700, N'入库确认', 12, 1, g.层次 + 1, N'inventory/Purchase/incomeconfirm.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'确认一段单号和日期内的入库单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4700
UNION ALL
SELECT 4713, 4700, N'退货确认', 13, 1, g.层次 + 1, N'inventory/Purchase/untreadconfirm.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'确认一段单号和日期内的退货单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4700
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m WHERE m.菜单编号 BETWEEN 4700 AND 4713
GO

-- pr_invAffirmHave: confirms the open documents (状态 'OP', not reversed 反冲类型 'B') of business @v_txcode
-- whose 有无订单 is @v_txformat, 单据日期 from @v_startdate to @v_enddate and 单据编号 from @v_startdocno to
-- @v_enddocno (an empty start has no lower bound): they become 'CL' (已改库存). A stock-in (6301 验收入库, 6302,
-- 7101) adds its lines' 数量 to the on-hand stock of their item, warehouse (调入仓库) and lot (仓储库存_物料数量)
-- and of the item (物料档案_数量档案.现有数量); a return from stock (6303, 7102) takes it off and stops (99997)
-- where a warehouse's stock would fall below zero. A line without a lot (批次编号 NULL or '') is stock of the lot
-- '**********', under which the pages keep items that are not lot-managed. The warehouse totals of the items moved
-- (仓储库存_平均成本.现有量, which 库存状况查询 按仓库, 负库存 and 库存报表 read) move with them. A confirmed stock-in
-- against a purchase order (6302 'R', 采购入库; 6301 'R', 采购检验, through the order line of the receipt line it
-- accepts) adds its 采购数量 to the order line's confirmed 到货数量1 and
-- 验收数量1, a confirmed return against one (6303 'R', 采购退货) to its 在检数量1 (仓储库存_表变数量): 采购入库 reads
-- the due quantity and 采购退货 the quantity it may return (验收数量1 - 在检数量1) from them. A confirmed
-- finished-goods receipt (7101) or return (7102) against a production order adds its quantity to the order line's
-- confirmed 到货数量1 or 退货数量1, which 完工入库 and 完工退回 read as returned and received. A confirmed production
-- issue (8101 'R', 领料单(有订单)) adds its quantity to the order's issue limit (生产控制_限额领料.已领数量: the
-- order line, item, warehouse and lot, a limit's lot '' standing for '**********'), which 限额领料查询 and
-- 领料需求查询 read; a confirmed return (8102 'R') takes it off. A line that names its operation (工序名称: 工序领料,
-- 工序退料) moves that operation's issued quantity the same way (生产控制_任务用料.数量2 of the order line, operation
-- and item), which 工序用料查询 shows as 已领 and 工序退料 as 已领料量. The lines of a
-- lot-managed item (物料档案_控制档案.批次管理) received into a lot by a stock-in leave that lot in
-- 仓储库存_批号备注主表 (编号类型 'P' for 6302 with the supplier and purchase order, 'M' for 7101 with the department
-- and production order; 验收单号/行号 = the document and line, 验收日期 = 单据日期), whose remarks 采购批号备注 and
-- 生产批号备注 keep. A production issue (8101) takes its lines off the stock of their warehouse (调入仓库), a
-- production return (8102) puts them back. A quantity adjustment (ADJI) adds its signed 数量; a transfer (TFO)
-- moves its lines from 调出仓库 to 调入仓库 (a loan, 反冲类型 A, which 借出单 stores the other way round: from 调入仓库
-- to 调出仓库), closes its twin TFI document too, and when @v_type is not 'T' takes only the documents of that
-- 反冲类型 (A 借出, C 归还). Confirmed adjustments, transfers and purchase inspections (6301 验收单), stock-ins (6302)
-- and returns (6303 验退单) are copied into 仓储库存_调整主表 and 仓储库存_调整子表 (验收日期 = 单据日期), which
-- 库存调整单查询, 打印借出单, 打印未归还 and the payables pages (验收单应付确认, 直接收料应付, 验退单应付) read; so are
-- receipts (6101 采购收料, 7301 外协收料) and their returns (6102 收料退回, 7302), which move no stock: the inspection
-- pages (检验单生成 QT_CreateTestNumber, 采购检验, 收料退回) read the receipt lines to be inspected (是否检验) there.
-- What the receipts of an item still hold in inspection (received less returned and accepted, 仓储库存_采购记录) is
-- its 仓储库存_平均成本.在检量 per warehouse, which 库存状况查询 and 未来供需查询 show: set again when a receipt, a
-- receipt's return or an acceptance (6301, 6302) of the item is posted.
-- 99998: no document in the range. @v_type and the department range the callers pass do not narrow purchase
-- documents.
CREATE PROCEDURE pr_invAffirmHave
	@v_txcode char(4),
	@v_txformat char(1),
	@v_startdate datetime,
	@v_enddate datetime,
	@v_startdocno char(9),
	@v_enddocno char(9),
	@v_type char(1),
	@v_sdept char(4) = '',
	@v_edept char(4) = ''
AS
BEGIN
	DECLARE @count int
	DECLARE @sign float
	CREATE TABLE #docs (单据编号 nvarchar(20))
	INSERT INTO #docs (单据编号)
	SELECT 单据编号 FROM 仓储库存_业务主表
	WHERE 业务编号 = @v_txcode AND UPPER(有无订单) = @v_txformat AND 状态 = 'OP' AND ISNULL(反冲类型, '') <> 'B'
		AND 单据日期 >= @v_startdate AND 单据日期 <= @v_enddate
		AND 单据编号 >= RTRIM(@v_startdocno) AND 单据编号 <= RTRIM(@v_enddocno)
		AND (@v_txcode <> 'TFO' OR @v_type = 'T' OR 反冲类型 = @v_type)
	SELECT @count = COUNT(*) FROM #docs
	IF @count = 0
	BEGIN
		DROP TABLE #docs
		RETURN 99998
	END
	SET @sign = 0
	IF @v_txcode = '6301'
		SET @sign = 1
	IF @v_txcode = '6302'
		SET @sign = 1
	IF @v_txcode = '6303'
		SET @sign = -1
	IF @v_txcode = '7101'
		SET @sign = 1
	IF @v_txcode = '7102'
		SET @sign = -1
	IF @v_txcode = '8101'
		SET @sign = -1
	IF @v_txcode = '8102'
		SET @sign = 1
	IF @v_txcode = 'ADJI'
		SET @sign = 1
	CREATE TABLE #lines (物料编号 nvarchar(20), 仓库编号 nvarchar(20), 批次编号 nvarchar(20), 数量 float)
	INSERT INTO #lines (物料编号, 仓库编号, 批次编号, 数量)
	SELECT s.物料编号, s.调入仓库, CASE WHEN ISNULL(s.批次编号, '') = '' THEN '**********' ELSE s.批次编号 END, SUM(s.数量) * @sign
	FROM 仓储库存_业务子表 s
	WHERE @sign <> 0 AND s.业务编号 = @v_txcode AND s.单据编号 IN (SELECT 单据编号 FROM #docs)
	GROUP BY s.物料编号, s.调入仓库, CASE WHEN ISNULL(s.批次编号, '') = '' THEN '**********' ELSE s.批次编号 END
	INSERT INTO #lines (物料编号, 仓库编号, 批次编号, 数量)
	SELECT s.物料编号, CASE WHEN h.反冲类型 = 'A' THEN s.调出仓库 ELSE s.调入仓库 END, CASE WHEN ISNULL(s.批次编号, '') = '' THEN '**********' ELSE s.批次编号 END, SUM(s.数量)
	FROM 仓储库存_业务子表 s, 仓储库存_业务主表 h
	WHERE @v_txcode = 'TFO' AND h.业务编号 = s.业务编号 AND h.单据编号 = s.单据编号 AND s.业务编号 = 'TFO' AND s.单据编号 IN (SELECT 单据编号 FROM #docs)
	GROUP BY s.物料编号, CASE WHEN h.反冲类型 = 'A' THEN s.调出仓库 ELSE s.调入仓库 END, CASE WHEN ISNULL(s.批次编号, '') = '' THEN '**********' ELSE s.批次编号 END
	INSERT INTO #lines (物料编号, 仓库编号, 批次编号, 数量)
	SELECT s.物料编号, CASE WHEN h.反冲类型 = 'A' THEN s.调入仓库 ELSE s.调出仓库 END, CASE WHEN ISNULL(s.批次编号, '') = '' THEN '**********' ELSE s.批次编号 END, SUM(s.数量) * -1
	FROM 仓储库存_业务子表 s, 仓储库存_业务主表 h
	WHERE @v_txcode = 'TFO' AND h.业务编号 = s.业务编号 AND h.单据编号 = s.单据编号 AND s.业务编号 = 'TFO' AND s.单据编号 IN (SELECT 单据编号 FROM #docs)
	GROUP BY s.物料编号, CASE WHEN h.反冲类型 = 'A' THEN s.调入仓库 ELSE s.调出仓库 END, CASE WHEN ISNULL(s.批次编号, '') = '' THEN '**********' ELSE s.批次编号 END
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
	WHERE NOT EXISTS (SELECT * FROM 仓储库存_物料数量 q WHERE q.物料编号 = l.物料编号 AND q.仓库编号 = l.仓库编号
		AND CASE WHEN ISNULL(q.批次编号, '') = '' THEN '**********' ELSE q.批次编号 END = l.批次编号)
	UPDATE 仓储库存_物料数量 SET 现有数量 = ISNULL(现有数量, 0) + (SELECT SUM(l.数量) FROM #lines l
		WHERE l.物料编号 = 仓储库存_物料数量.物料编号 AND l.仓库编号 = 仓储库存_物料数量.仓库编号
		AND l.批次编号 = CASE WHEN ISNULL(仓储库存_物料数量.批次编号, '') = '' THEN '**********' ELSE 仓储库存_物料数量.批次编号 END)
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
	IF (@v_txcode = '6301' OR @v_txcode = '6302' OR @v_txcode = '6303') AND @v_txformat = 'R'
	BEGIN
		CREATE TABLE #purchase (单据编号 nvarchar(20), 单据行号 int, 数量 float)
		INSERT INTO #purchase (单据编号, 单据行号, 数量)
		SELECT s.采购订单号, s.采购订单行号, SUM(ISNULL(s.采购数量, s.数量)) FROM 仓储库存_业务子表 s
		WHERE @v_txcode <> '6301' AND s.业务编号 = @v_txcode AND s.单据编号 IN (SELECT 单据编号 FROM #docs) AND ISNULL(s.采购订单号, '') <> '' AND s.采购订单行号 IS NOT NULL
		GROUP BY s.采购订单号, s.采购订单行号
		INSERT INTO #purchase (单据编号, 单据行号, 数量)
		SELECT r.采购订单号, r.采购订单行号, SUM(ISNULL(s.采购数量, s.数量)) FROM 仓储库存_业务子表 s, 仓储库存_业务子表 r
		WHERE @v_txcode = '6301' AND s.业务编号 = '6301' AND s.单据编号 IN (SELECT 单据编号 FROM #docs)
			AND r.业务编号 = '6101' AND r.单据编号 = s.采购订单号 AND r.行号 = s.采购订单行号 AND ISNULL(r.采购订单号, '') <> '' AND r.采购订单行号 IS NOT NULL
		GROUP BY r.采购订单号, r.采购订单行号
		INSERT INTO 仓储库存_表变数量 (数据表名, 单据编号, 单据行号)
		SELECT '采购进货_订单子表', o.单据编号, o.单据行号 FROM #purchase o
		WHERE NOT EXISTS (SELECT * FROM 仓储库存_表变数量 t WHERE t.数据表名 = '采购进货_订单子表' AND t.单据编号 = o.单据编号 AND t.单据行号 = o.单据行号)
		IF @v_txcode <> '6303'
			UPDATE 仓储库存_表变数量 SET 到货数量1 = ISNULL(到货数量1, 0) + (SELECT SUM(o.数量) FROM #purchase o
					WHERE o.单据编号 = 仓储库存_表变数量.单据编号 AND o.单据行号 = 仓储库存_表变数量.单据行号),
				验收数量1 = ISNULL(验收数量1, 0) + (SELECT SUM(o.数量) FROM #purchase o
					WHERE o.单据编号 = 仓储库存_表变数量.单据编号 AND o.单据行号 = 仓储库存_表变数量.单据行号)
			WHERE 数据表名 = '采购进货_订单子表' AND EXISTS (SELECT * FROM #purchase o WHERE o.单据编号 = 仓储库存_表变数量.单据编号 AND o.单据行号 = 仓储库存_表变数量.单据行号)
		ELSE
			UPDATE 仓储库存_表变数量 SET 在检数量1 = ISNULL(在检数量1, 0) + (SELECT SUM(o.数量) FROM #purchase o
				WHERE o.单据编号 = 仓储库存_表变数量.单据编号 AND o.单据行号 = 仓储库存_表变数量.单据行号)
			WHERE 数据表名 = '采购进货_订单子表' AND EXISTS (SELECT * FROM #purchase o WHERE o.单据编号 = 仓储库存_表变数量.单据编号 AND o.单据行号 = 仓储库存_表变数量.单据行号)
		DROP TABLE #purchase
	END
	IF @v_txcode = '7101' OR @v_txcode = '7102'
	BEGIN
		CREATE TABLE #orders (单据编号 nvarchar(20), 单据行号 int, 数量 float)
		INSERT INTO #orders (单据编号, 单据行号, 数量)
		SELECT s.采购订单号, s.采购订单行号, SUM(s.数量) FROM 仓储库存_业务子表 s
		WHERE s.业务编号 = @v_txcode AND s.单据编号 IN (SELECT 单据编号 FROM #docs) AND ISNULL(s.采购订单号, '') <> '' AND s.采购订单行号 IS NOT NULL
		GROUP BY s.采购订单号, s.采购订单行号
		INSERT INTO 仓储库存_表变数量 (数据表名, 单据编号, 单据行号)
		SELECT '生产控制_已审订单', o.单据编号, o.单据行号 FROM #orders o
		WHERE NOT EXISTS (SELECT * FROM 仓储库存_表变数量 t WHERE t.数据表名 = '生产控制_已审订单' AND t.单据编号 = o.单据编号 AND t.单据行号 = o.单据行号)
		IF @v_txcode = '7101'
			UPDATE 仓储库存_表变数量 SET 到货数量1 = ISNULL(到货数量1, 0) + (SELECT SUM(o.数量) FROM #orders o
				WHERE o.单据编号 = 仓储库存_表变数量.单据编号 AND o.单据行号 = 仓储库存_表变数量.单据行号)
			WHERE 数据表名 = '生产控制_已审订单' AND EXISTS (SELECT * FROM #orders o WHERE o.单据编号 = 仓储库存_表变数量.单据编号 AND o.单据行号 = 仓储库存_表变数量.单据行号)
		ELSE
			UPDATE 仓储库存_表变数量 SET 退货数量1 = ISNULL(退货数量1, 0) + (SELECT SUM(o.数量) FROM #orders o
				WHERE o.单据编号 = 仓储库存_表变数量.单据编号 AND o.单据行号 = 仓储库存_表变数量.单据行号)
			WHERE 数据表名 = '生产控制_已审订单' AND EXISTS (SELECT * FROM #orders o WHERE o.单据编号 = 仓储库存_表变数量.单据编号 AND o.单据行号 = 仓储库存_表变数量.单据行号)
		DROP TABLE #orders
	END
	IF (@v_txcode = '8101' OR @v_txcode = '8102') AND @v_txformat = 'R'
	BEGIN
		CREATE TABLE #issued (单据编号 nvarchar(20), 单据行号 int, 物料编号 nvarchar(20), 仓库编号 nvarchar(50), 批次编号 nvarchar(20), 工序名称 nvarchar(100), 数量 float)
		INSERT INTO #issued (单据编号, 单据行号, 物料编号, 仓库编号, 批次编号, 工序名称, 数量)
		SELECT s.采购订单号, s.采购订单行号, s.物料编号, s.调入仓库, CASE WHEN ISNULL(s.批次编号, '') = '' THEN '**********' ELSE s.批次编号 END, s.工序名称, SUM(s.数量) * (0 - @sign)
		FROM 仓储库存_业务子表 s
		WHERE s.业务编号 = @v_txcode AND s.单据编号 IN (SELECT 单据编号 FROM #docs) AND ISNULL(s.采购订单号, '') <> '' AND s.采购订单行号 IS NOT NULL
		GROUP BY s.采购订单号, s.采购订单行号, s.物料编号, s.调入仓库, CASE WHEN ISNULL(s.批次编号, '') = '' THEN '**********' ELSE s.批次编号 END, s.工序名称
		UPDATE 生产控制_限额领料 SET 已领数量 = ISNULL(已领数量, 0) + (SELECT SUM(o.数量) FROM #issued o
			WHERE o.单据编号 = 生产控制_限额领料.生产订单号 AND o.单据行号 = 生产控制_限额领料.生产订单行号 AND o.物料编号 = 生产控制_限额领料.子项编号
			AND o.仓库编号 = 生产控制_限额领料.领料仓库 AND o.批次编号 = CASE WHEN ISNULL(生产控制_限额领料.批次编号, '') = '' THEN '**********' ELSE 生产控制_限额领料.批次编号 END)
		WHERE EXISTS (SELECT * FROM #issued o
			WHERE o.单据编号 = 生产控制_限额领料.生产订单号 AND o.单据行号 = 生产控制_限额领料.生产订单行号 AND o.物料编号 = 生产控制_限额领料.子项编号
			AND o.仓库编号 = 生产控制_限额领料.领料仓库 AND o.批次编号 = CASE WHEN ISNULL(生产控制_限额领料.批次编号, '') = '' THEN '**********' ELSE 生产控制_限额领料.批次编号 END)
		UPDATE 生产控制_任务用料 SET 数量2 = ISNULL(数量2, 0) + (SELECT SUM(o.数量) FROM #issued o
			WHERE o.单据编号 = 生产控制_任务用料.生产订单号 AND o.单据行号 = 生产控制_任务用料.生产订单行号 AND o.物料编号 = 生产控制_任务用料.子项编号
			AND o.工序名称 = 生产控制_任务用料.工序名称)
		WHERE EXISTS (SELECT * FROM #issued o
			WHERE o.单据编号 = 生产控制_任务用料.生产订单号 AND o.单据行号 = 生产控制_任务用料.生产订单行号 AND o.物料编号 = 生产控制_任务用料.子项编号
			AND o.工序名称 = 生产控制_任务用料.工序名称)
		DROP TABLE #issued
	END
	IF @v_txcode = '6302' OR @v_txcode = '7101'
		INSERT INTO 仓储库存_批号备注主表 (批次编号, 物料编号, 编号类型, 验收单号, 验收单行号, 供应商编号, 采购订单号, 采购订单行号, 验收日期)
		SELECT s.批次编号, s.物料编号, CASE WHEN @v_txcode = '6302' THEN 'P' ELSE 'M' END, s.单据编号, s.行号, h.业务单位,
			s.采购订单号, s.采购订单行号, h.单据日期
		FROM 仓储库存_业务子表 s, 仓储库存_业务主表 h, 物料档案_控制档案 c
		WHERE h.业务编号 = s.业务编号 AND h.单据编号 = s.单据编号 AND s.业务编号 = @v_txcode AND s.单据编号 IN (SELECT 单据编号 FROM #docs)
			AND c.物料编号 = s.物料编号 AND c.批次管理 = 1 AND ISNULL(s.批次编号, '') <> '' AND s.批次编号 <> '**********'
	IF @v_txcode IN ('6101', '6102', '6301', '6302')
	BEGIN
		CREATE TABLE #checked (物料编号 nvarchar(20), 仓库编号 nvarchar(20), 数量 float)
		INSERT INTO #checked (物料编号, 仓库编号, 数量)
		SELECT r.物料编号, r.仓库编号, SUM(ISNULL(r.到货数量, 0) - ISNULL(r.退货数量, 0) - ISNULL(r.验收数量, 0)) FROM 仓储库存_采购记录 r
		WHERE r.物料编号 IN (SELECT s.物料编号 FROM 仓储库存_业务子表 s WHERE s.业务编号 = @v_txcode AND s.单据编号 IN (SELECT 单据编号 FROM #docs))
		GROUP BY r.物料编号, r.仓库编号
		INSERT INTO 仓储库存_平均成本 (仓库编号, 物料编号, 现有量)
		SELECT c.仓库编号, c.物料编号, ISNULL((SELECT SUM(q.现有数量) FROM 仓储库存_物料数量 q WHERE q.物料编号 = c.物料编号 AND q.仓库编号 = c.仓库编号), 0)
		FROM #checked c WHERE NOT EXISTS (SELECT * FROM 仓储库存_平均成本 a WHERE a.物料编号 = c.物料编号 AND a.仓库编号 = c.仓库编号)
		UPDATE 仓储库存_平均成本 SET 在检量 = (SELECT c.数量 FROM #checked c WHERE c.物料编号 = 仓储库存_平均成本.物料编号 AND c.仓库编号 = 仓储库存_平均成本.仓库编号)
		WHERE EXISTS (SELECT * FROM #checked c WHERE c.物料编号 = 仓储库存_平均成本.物料编号 AND c.仓库编号 = 仓储库存_平均成本.仓库编号)
		DROP TABLE #checked
	END
	IF @v_txcode IN ('ADJI', 'TFO', '6101', '6102', '6301', '6302', '6303', '7301', '7302')
	BEGIN
		INSERT INTO 仓储库存_调整主表 (业务编号, 单据编号, 验收日期, 业务单位, 状态, 有无订单, 修改人, 修改日期, 创建人, 创建日期, 反冲类型)
		SELECT 业务编号, 单据编号, 单据日期, 业务单位, 'CL', 有无订单, 修改人, GETDATE(), 创建人, 创建日期, 反冲类型 FROM 仓储库存_业务主表
		WHERE 业务编号 = @v_txcode AND 单据编号 IN (SELECT 单据编号 FROM #docs)
		INSERT INTO 仓储库存_调整子表 (单据编号, 业务编号, 行号, 物料编号, 调入仓库, 原因码, 数量, 库存单位, 批次编号, 辅助量,
			采购订单号, 采购订单行号, 发票号码, 发票日期, 发票联式, 付款条件, 货币名称, 汇率, 是否检验, 组号)
		SELECT 单据编号, 业务编号, 行号, 物料编号, 调入仓库, 原因码, 数量, 库存单位, 批次编号, 辅助量,
			采购订单号, 采购订单行号, 发票号码, 发票日期, 发票联式, 付款条件, 货币名称, 汇率, 是否检验, 组号 FROM 仓储库存_业务子表
		WHERE 业务编号 = @v_txcode AND 单据编号 IN (SELECT 单据编号 FROM #docs)
	END
	UPDATE 仓储库存_业务主表 SET 状态 = 'CL', 修改日期 = GETDATE()
	WHERE (业务编号 = @v_txcode OR (@v_txcode = 'TFO' AND 业务编号 = 'TFI')) AND 单据编号 IN (SELECT 单据编号 FROM #docs)
	DROP TABLE #lines
	DROP TABLE #docs
	RETURN 0
END
GO

-- pr_invAffirmSaved: posts document @v_docno of business @v_txcode as its confirm page would (pr_invAffirmHave over
-- that one number, its own 有无订单 and any date). The entry pages call it where they close a document on saving
-- it (批次更新 'Y', 立即更新); a document that would take a warehouse below zero stays open for its confirm page.
CREATE PROCEDURE pr_invAffirmSaved
	@v_txcode char(4),
	@v_docno nvarchar(20)
AS
BEGIN
	DECLARE @format char(1)
	DECLARE @result int
	SELECT @format = UPPER(有无订单) FROM 仓储库存_业务主表 WHERE 业务编号 = @v_txcode AND 单据编号 = @v_docno
	EXEC @result = pr_invAffirmHave @v_txcode, @format, '1900-01-01', '9999-12-31', @v_docno, @v_docno, 'T'
	RETURN @result
END
GO
