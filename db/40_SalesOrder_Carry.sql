-- SalesOrder/Carry (销售管理 / 销售结转): the menu rows of its entry pages (numbers 4320-4324: the pages name
-- none), the first position's right to them, and the three carry-over procedures.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4320, 1006, N'销售结转', 23, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'出货、退货结转库存、应收和销售统计'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1006
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4321, 4320, N'出货结转查询', 1, 1, g.层次 + 1, N'SalesOrder/Carry/consignment.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,帮助,退出', N'查询出货、退货的结转状态'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4320
UNION ALL
SELECT 4322, 4320, N'出货/退货结转库存', 2, 1, g.层次 + 1, N'SalesOrder/Carry/inventory.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'结转,帮助,退出', N'把出货、退货结转到库存'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4320
UNION ALL
SELECT 4323, 4320, N'结转应收', 3, 1, g.层次 + 1, N'SalesOrder/Carry/payable.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'结转,帮助,退出', N'把出货、退货结转到应收账款'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4320
UNION ALL
SELECT 4324, 4320, N'结转销售统计', 4, 1, g.层次 + 1, N'SalesOrder/Carry/statistics.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'结转,帮助,退出', N'把出货、退货结转到销售统计'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4320
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE (m.菜单编号 BETWEEN 4320 AND 4324)
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO

-- pr_inventory: post the shipments (@v_txformat '1') or returns ('2') dated @v_startdate..@v_enddate and
-- numbered @v_startdocno..@v_enddocno (an empty bound leaves that end open) that are not posted yet
-- (状态 <> 'CL') to stock: a shipment takes its lines' 数量 out of 仓储库存_物料数量.现有数量 (material, depot,
-- lot; no lot, NULL or '', is the lot '**********' as the inventory postings keep it, so a shipment line and a
-- return line without lot move the same row), a return puts it back, and so for the item's 现有数量
-- (物料档案_数量档案, which 库存状况查询 按物料 reads) and the warehouse total (仓储库存_平均成本.现有量, 按仓库). A
-- shipment line that names its 销售订单号/销售订单行号 adds its 数量 to that order line's 库存数量 (关闭/还原销售订单's
-- 出货量) and 累计发货数量 (what MPS/MRP take as shipped), a return line to its 退货数量. The document and its
-- lines become 'CL'. Returns 99998 when nothing was posted.
CREATE PROCEDURE pr_inventory
	@v_txformat char(1),
	@v_startdate datetime,
	@v_enddate datetime,
	@v_startdocno char(9),
	@v_enddocno char(9),
	@v_modifyuser char(10),
	@v_modifydate datetime
AS
BEGIN
	DECLARE @startno nvarchar(20)
	DECLARE @endno nvarchar(20)
	DECLARE @sign float
	SET @startno = RTRIM(ISNULL(@v_startdocno, ''))
	SET @endno = RTRIM(ISNULL(@v_enddocno, ''))
	SET @sign = -1
	IF @v_txformat = '2'
		SET @sign = 1

	CREATE TABLE #doc (出货单号 nvarchar(20))
	INSERT INTO #doc (出货单号)
	SELECT h.出货单号 FROM 销售订单_出货主表 h
	WHERE h.交易格式 = @v_txformat AND ISNULL(h.状态, '') <> 'CL'
		AND h.单据日期 >= @v_startdate AND h.单据日期 <= @v_enddate
		AND (@startno = '' OR h.出货单号 >= @startno) AND (@endno = '' OR h.出货单号 <= @endno)

	IF NOT EXISTS (SELECT * FROM #doc)
		RETURN 99998

	-- 库存里还没有的物料、仓库、批号先立一行
	INSERT INTO 仓储库存_物料数量 (批次编号, 物料编号, 仓库编号, 现有数量, 辅助数量, 分配数量)
	SELECT DISTINCT CASE WHEN ISNULL(l.批次编号, '') = '' THEN '**********' ELSE l.批次编号 END, l.物料编号, l.仓库编号, 0, 0, 0
	FROM 销售订单_出货子表 l, #doc d
	WHERE l.出货单号 = d.出货单号 AND l.交易格式 = @v_txformat
		AND NOT EXISTS (SELECT * FROM 仓储库存_物料数量 q WHERE q.物料编号 = l.物料编号 AND q.仓库编号 = l.仓库编号 AND CASE WHEN ISNULL(q.批次编号, '') = '' THEN '**********' ELSE q.批次编号 END = CASE WHEN ISNULL(l.批次编号, '') = '' THEN '**********' ELSE l.批次编号 END)

	UPDATE 仓储库存_物料数量 SET 现有数量 = ISNULL(现有数量, 0) + @sign * (SELECT SUM(ISNULL(l.数量, 0))
		FROM 销售订单_出货子表 l, #doc d
		WHERE l.出货单号 = d.出货单号 AND l.交易格式 = @v_txformat AND l.物料编号 = 仓储库存_物料数量.物料编号
			AND l.仓库编号 = 仓储库存_物料数量.仓库编号 AND CASE WHEN ISNULL(l.批次编号, '') = '' THEN '**********' ELSE l.批次编号 END = CASE WHEN ISNULL(仓储库存_物料数量.批次编号, '') = '' THEN '**********' ELSE 仓储库存_物料数量.批次编号 END)
	WHERE EXISTS (SELECT * FROM 销售订单_出货子表 l, #doc d
		WHERE l.出货单号 = d.出货单号 AND l.交易格式 = @v_txformat AND l.物料编号 = 仓储库存_物料数量.物料编号
			AND l.仓库编号 = 仓储库存_物料数量.仓库编号 AND CASE WHEN ISNULL(l.批次编号, '') = '' THEN '**********' ELSE l.批次编号 END = CASE WHEN ISNULL(仓储库存_物料数量.批次编号, '') = '' THEN '**********' ELSE 仓储库存_物料数量.批次编号 END)

	-- 物料的现有数量（物料档案_数量档案）和仓库合计（仓储库存_平均成本）随之增减
	CREATE TABLE #lines (物料编号 nvarchar(20), 仓库编号 nvarchar(20), 数量 float)
	INSERT INTO #lines (物料编号, 仓库编号, 数量)
	SELECT l.物料编号, l.仓库编号, @sign * SUM(ISNULL(l.数量, 0)) FROM 销售订单_出货子表 l, #doc d
	WHERE l.出货单号 = d.出货单号 AND l.交易格式 = @v_txformat
	GROUP BY l.物料编号, l.仓库编号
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

	-- 注明销售订单号、行号的出货行记入该订单行的库存数量和累计发货数量，退货行记入其退货数量
	CREATE TABLE #order (销售订单号 nvarchar(20), 行号 int, 数量 float)
	INSERT INTO #order (销售订单号, 行号, 数量)
	SELECT l.销售订单号, l.销售订单行号, SUM(ISNULL(l.数量, 0)) FROM 销售订单_出货子表 l, #doc d
	WHERE l.出货单号 = d.出货单号 AND l.交易格式 = @v_txformat AND ISNULL(l.销售订单号, '') <> '' AND l.销售订单行号 IS NOT NULL
	GROUP BY l.销售订单号, l.销售订单行号
	IF @v_txformat = '1'
		UPDATE 销售订单_订单子表
		SET 库存数量 = ISNULL(库存数量, 0) + (SELECT o.数量 FROM #order o WHERE o.销售订单号 = 销售订单_订单子表.销售订单号 AND o.行号 = 销售订单_订单子表.行号),
			累计发货数量 = ISNULL(累计发货数量, 0) + (SELECT o.数量 FROM #order o WHERE o.销售订单号 = 销售订单_订单子表.销售订单号 AND o.行号 = 销售订单_订单子表.行号)
		WHERE EXISTS (SELECT * FROM #order o WHERE o.销售订单号 = 销售订单_订单子表.销售订单号 AND o.行号 = 销售订单_订单子表.行号)
	ELSE
		UPDATE 销售订单_订单子表
		SET 退货数量 = ISNULL(退货数量, 0) + (SELECT o.数量 FROM #order o WHERE o.销售订单号 = 销售订单_订单子表.销售订单号 AND o.行号 = 销售订单_订单子表.行号)
		WHERE EXISTS (SELECT * FROM #order o WHERE o.销售订单号 = 销售订单_订单子表.销售订单号 AND o.行号 = 销售订单_订单子表.行号)

	UPDATE 销售订单_出货子表 SET 状态 = 'CL'
	WHERE 交易格式 = @v_txformat AND 出货单号 IN (SELECT 出货单号 FROM #doc)
	UPDATE 销售订单_出货主表 SET 状态 = 'CL'
	WHERE 交易格式 = @v_txformat AND 出货单号 IN (SELECT 出货单号 FROM #doc)
	RETURN 0
END
GO

-- pr_payable: mark the posted ('CL') shipments or returns of the range whose sales type starts with @v_mtkmod as
-- carried to receivables (应收账款 'Y', document and lines). @ReturnValue 99998 when there was none, else 0.
CREATE PROCEDURE pr_payable
	@v_txformat nvarchar(1),
	@v_startdate datetime,
	@v_enddate datetime,
	@v_startdocno nvarchar(9),
	@v_enddocno nvarchar(9),
	@v_createuser nvarchar(10),
	@v_createdate datetime,
	@ReturnValue int OUTPUT,
	@v_ortype nvarchar(1),
	@v_mtkmod nvarchar(1)
AS
BEGIN
	DECLARE @startno nvarchar(20)
	DECLARE @endno nvarchar(20)
	SET @startno = RTRIM(ISNULL(@v_startdocno, ''))
	SET @endno = RTRIM(ISNULL(@v_enddocno, ''))

	CREATE TABLE #doc (出货单号 nvarchar(20))
	INSERT INTO #doc (出货单号)
	SELECT h.出货单号 FROM 销售订单_出货主表 h
	WHERE h.交易格式 = @v_txformat AND h.状态 = 'CL' AND ISNULL(h.应收账款, '') <> 'Y'
		AND SUBSTRING(h.销售类型, 1, 1) = @v_mtkmod
		AND h.单据日期 >= @v_startdate AND h.单据日期 <= @v_enddate
		AND (@startno = '' OR h.出货单号 >= @startno) AND (@endno = '' OR h.出货单号 <= @endno)

	IF NOT EXISTS (SELECT * FROM #doc)
	BEGIN
		SET @ReturnValue = 99998
		RETURN
	END
	UPDATE 销售订单_出货子表 SET 应收账款 = 'Y'
	WHERE 交易格式 = @v_txformat AND 出货单号 IN (SELECT 出货单号 FROM #doc)
	UPDATE 销售订单_出货主表 SET 应收账款 = 'Y'
	WHERE 交易格式 = @v_txformat AND 出货单号 IN (SELECT 出货单号 FROM #doc)
	SET @ReturnValue = 0
END
GO

-- pr_statistics: mark the posted ('CL') shipments or returns of the range as carried to the sales statistics
-- (销售分析 'Y', document and lines). @ReturnValue 99998 when there was none, else 0.
CREATE PROCEDURE pr_statistics
	@v_txformat nvarchar(1),
	@v_startdate datetime,
	@v_enddate datetime,
	@v_startdocno nvarchar(9),
	@v_enddocno nvarchar(9),
	@v_createuser nvarchar(10),
	@v_createdate datetime,
	@ReturnValue int OUTPUT
AS
BEGIN
	DECLARE @startno nvarchar(20)
	DECLARE @endno nvarchar(20)
	SET @startno = RTRIM(ISNULL(@v_startdocno, ''))
	SET @endno = RTRIM(ISNULL(@v_enddocno, ''))

	CREATE TABLE #doc (出货单号 nvarchar(20))
	INSERT INTO #doc (出货单号)
	SELECT h.出货单号 FROM 销售订单_出货主表 h
	WHERE h.交易格式 = @v_txformat AND h.状态 = 'CL' AND ISNULL(h.销售分析, '') <> 'Y'
		AND h.单据日期 >= @v_startdate AND h.单据日期 <= @v_enddate
		AND (@startno = '' OR h.出货单号 >= @startno) AND (@endno = '' OR h.出货单号 <= @endno)

	IF NOT EXISTS (SELECT * FROM #doc)
	BEGIN
		SET @ReturnValue = 99998
		RETURN
	END
	UPDATE 销售订单_出货子表 SET 销售分析 = 'Y'
	WHERE 交易格式 = @v_txformat AND 出货单号 IN (SELECT 出货单号 FROM #doc)
	UPDATE 销售订单_出货主表 SET 销售分析 = 'Y'
	WHERE 交易格式 = @v_txformat AND 出货单号 IN (SELECT 出货单号 FROM #doc)
	SET @ReturnValue = 0
END
GO
