-- inventory/Check (仓储库存 / 盘点): the menu rows of its entry pages (numbers 4910-4920: the code names
-- none), the first position's right to them, and the procedures pr_Xfroststock, pr_Xfrostclass and
-- pr_Xcheckupdate. Numbering rows (组别 CHK) stand in db/30_data.sql.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4910, 1007, N'盘点', 23, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'冻结库存、盘点数量录入、盘点更新和盘点报表'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1007
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4911, 4910, N'仓库冻结', 1, 1, g.层次 + 1, N'inventory/Check/froststock.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,320', N'', N'确定,帮助,退出', N'按仓库冻结现存量，生成盘点资料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4910
UNION ALL
SELECT 4912, 4910, N'按类冻结', 2, 1, g.层次 + 1, N'inventory/Check/frostclass.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,360', N'', N'确定,帮助,退出', N'按物料、物料分类或商品代码冻结现存量，生成盘点资料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4910
UNION ALL
SELECT 4913, 4910, N'打印盘点单', 3, 1, g.层次 + 1, N'inventory/Check/printbill.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'打印一段盘点单号的盘点单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4910
UNION ALL
SELECT 4914, 4910, N'打印点盘表', 4, 1, g.层次 + 1, N'inventory/Check/printblock.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,360', N'', N'确定,帮助,退出', N'打印盘点明细表或空白点盘卡'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4910
UNION ALL
SELECT 4915, 4910, N'打印盘点表', 5, 1, g.层次 + 1, N'inventory/Check/printcheck.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'按盘点单号或仓库打印盘点表'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4910
UNION ALL
SELECT 4916, 4910, N'盘点数量录入', 6, 1, g.层次 + 1, N'inventory/Check/create.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,修改,保存,取消,帮助,退出', N'录入盘点数量和盘点日期'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4910
UNION ALL
SELECT 4917, 4910, N'打印盘点数量', 7, 1, g.层次 + 1, N'inventory/Check/printdrop.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'按盘点单号或仓库打印盘点数量'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4910
UNION ALL
SELECT 4918, 4910, N'打印盘点差异', 8, 1, g.层次 + 1, N'inventory/Check/printdifference.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'按盘点单号或仓库打印盘点差异'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4910
UNION ALL
SELECT 4919, 4910, N'打印盘点汇总', 9, 1, g.层次 + 1, N'inventory/Check/printcollect.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,340', N'', N'确定,帮助,退出', N'按年月和盘点单号打印盘点汇总'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4910
UNION ALL
SELECT 4920, 4910, N'盘点更新', 10, 1, g.层次 + 1, N'inventory/Check/checkupdate.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'把盘点数量更新到库存'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4910
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m WHERE m.菜单编号 BETWEEN 4910 AND 4920
GO

-- pr_Xfroststock: freezes the stock of the warehouses @v_startprloc..@v_endprloc for a stocktake: each
-- on-hand row (物料, 仓库, 批次 of 仓储库存_物料数量; with @v_onh 'Y' only those not zero) becomes a row of
-- 仓储库存_盘点数量 with its own 盘点单号 (prefix @v_parm of group CHK, numbered from 当前编号 and padded to
-- nine characters as autoNumber shows it), 帐面数量 = the on-hand quantity, 盘点日期 = today and no count yet.
-- @v_del 'Y' drops the earlier stocktake rows of these stock rows first; 'N' leaves rows already frozen as
-- they are. 99998: nothing to freeze; 99999: the prefix is unknown or its numbers are used up.
CREATE PROCEDURE pr_Xfroststock
	@v_startprloc varchar(8),
	@v_endprloc varchar(8),
	@v_parm varchar(8),
	@v_del varchar(1),
	@v_onh varchar(1),
	@v_createuser varchar(10)
AS
BEGIN
	DECLARE @count int
	DECLARE @next int
	DECLARE @last int
	DECLARE @prefix nvarchar(8)
	DECLARE @digits nvarchar(20)
	DECLARE @depot nvarchar(20)
	DECLARE @item nvarchar(20)
	DECLARE @lot nvarchar(20)
	DECLARE @qty float
	DECLARE @today datetime
	SET @prefix = RTRIM(@v_parm)
	SET @today = CONVERT(datetime, CONVERT(char(10), GETDATE(), 120))
	CREATE TABLE #stock (仓库编号 nvarchar(20), 物料编号 nvarchar(20), 批次编号 nvarchar(20), 现有数量 float)
	INSERT INTO #stock (仓库编号, 物料编号, 批次编号, 现有数量)
	SELECT q.仓库编号, q.物料编号, ISNULL(q.批次编号, ''), ISNULL(q.现有数量, 0) FROM 仓储库存_物料数量 q
	WHERE q.仓库编号 >= ISNULL(@v_startprloc, '') AND q.仓库编号 <= @v_endprloc
		AND (@v_onh <> 'Y' OR ISNULL(q.现有数量, 0) <> 0)
	IF @v_del = 'Y'
		DELETE FROM 仓储库存_盘点数量 WHERE EXISTS (SELECT * FROM #stock s WHERE s.仓库编号 = 仓储库存_盘点数量.仓库编号
			AND s.物料编号 = 仓储库存_盘点数量.物料编号 AND s.批次编号 = ISNULL(仓储库存_盘点数量.批次编号, ''))
	ELSE
		DELETE FROM #stock WHERE EXISTS (SELECT * FROM 仓储库存_盘点数量 c WHERE c.仓库编号 = #stock.仓库编号
			AND c.物料编号 = #stock.物料编号 AND ISNULL(c.批次编号, '') = #stock.批次编号)
	SELECT @count = COUNT(*) FROM #stock
	IF @count = 0
	BEGIN
		DROP TABLE #stock
		RETURN 99998
	END
	SELECT @next = ISNULL(当前编号, 1), @last = 结束编号 FROM 系统数据_单据编号
	WHERE 组别 = 'CHK' AND 级数 = 2 AND 前缀 = @prefix AND 禁用 = 'N'
	IF @next IS NULL
	BEGIN
		DROP TABLE #stock
		RETURN 99999
	END
	WHILE EXISTS (SELECT * FROM #stock)
	BEGIN
		SELECT TOP 1 @depot = 仓库编号, @item = 物料编号, @lot = 批次编号, @qty = 现有数量 FROM #stock ORDER BY 仓库编号, 物料编号, 批次编号
		IF @last IS NOT NULL AND @next > @last
		BEGIN
			DROP TABLE #stock
			RETURN 99999
		END
		SET @digits = CAST(@next AS nvarchar(20))
		WHILE LEN(@digits) < 9 - LEN(@prefix)
			SET @digits = '0' + @digits
		INSERT INTO 仓储库存_盘点数量 (盘点单号, 仓库编号, 物料编号, 批次编号, 帐面数量, 盘点日期, 盘点数量)
		VALUES (@prefix + @digits, @depot, @item, @lot, @qty, @today, NULL)
		DELETE FROM #stock WHERE 仓库编号 = @depot AND 物料编号 = @item AND 批次编号 = @lot
		SET @next = @next + 1
		UPDATE 系统数据_单据编号 SET 当前编号 = @next WHERE 组别 = 'CHK' AND 级数 = 2 AND 前缀 = @prefix
	END
	DROP TABLE #stock
	RETURN 0
END
GO

-- pr_Xfrostclass: as pr_Xfroststock, over every warehouse, for the items of one range: 物料编号
-- @v_startpart..@v_endpart, or 物料分类 @v_starttype..@v_endtype (a class takes its subclasses: codes are
-- compared cut to the bound's length), or 商品代码 @v_startclass..@v_endclass; the caller fills one pair
-- and leaves the others NULL.
CREATE PROCEDURE pr_Xfrostclass
	@v_startpart varchar(20),
	@v_endpart varchar(20),
	@v_starttype varchar(12),
	@v_endtype varchar(12),
	@v_startclass varchar(4),
	@v_endclass varchar(4),
	@v_parm varchar(8),
	@v_del varchar(1),
	@v_onh varchar(1),
	@v_createuser varchar(10)
AS
BEGIN
	DECLARE @count int
	DECLARE @next int
	DECLARE @last int
	DECLARE @prefix nvarchar(8)
	DECLARE @digits nvarchar(20)
	DECLARE @depot nvarchar(20)
	DECLARE @item nvarchar(20)
	DECLARE @lot nvarchar(20)
	DECLARE @qty float
	DECLARE @today datetime
	SET @prefix = RTRIM(@v_parm)
	SET @today = CONVERT(datetime, CONVERT(char(10), GETDATE(), 120))
	CREATE TABLE #stock (仓库编号 nvarchar(20), 物料编号 nvarchar(20), 批次编号 nvarchar(20), 现有数量 float)
	INSERT INTO #stock (仓库编号, 物料编号, 批次编号, 现有数量)
	SELECT q.仓库编号, q.物料编号, ISNULL(q.批次编号, ''), ISNULL(q.现有数量, 0)
	FROM 仓储库存_物料数量 q INNER JOIN 物料档案_基本档案 b ON b.物料编号 = q.物料编号
	WHERE (@v_onh <> 'Y' OR ISNULL(q.现有数量, 0) <> 0)
		AND (@v_endpart IS NULL OR (q.物料编号 >= ISNULL(@v_startpart, '') AND q.物料编号 <= @v_endpart))
		AND (@v_endtype IS NULL OR (SUBSTRING(ISNULL(b.物料分类, ''), 1, LEN(ISNULL(@v_starttype, ''))) >= ISNULL(@v_starttype, '')
			AND SUBSTRING(ISNULL(b.物料分类, ''), 1, LEN(@v_endtype)) <= @v_endtype))
		AND (@v_endclass IS NULL OR (ISNULL(b.商品代码, '') >= ISNULL(@v_startclass, '') AND ISNULL(b.商品代码, '') <= @v_endclass))
	IF @v_del = 'Y'
		DELETE FROM 仓储库存_盘点数量 WHERE EXISTS (SELECT * FROM #stock s WHERE s.仓库编号 = 仓储库存_盘点数量.仓库编号
			AND s.物料编号 = 仓储库存_盘点数量.物料编号 AND s.批次编号 = ISNULL(仓储库存_盘点数量.批次编号, ''))
	ELSE
		DELETE FROM #stock WHERE EXISTS (SELECT * FROM 仓储库存_盘点数量 c WHERE c.仓库编号 = #stock.仓库编号
			AND c.物料编号 = #stock.物料编号 AND ISNULL(c.批次编号, '') = #stock.批次编号)
	SELECT @count = COUNT(*) FROM #stock
	IF @count = 0
	BEGIN
		DROP TABLE #stock
		RETURN 99998
	END
	SELECT @next = ISNULL(当前编号, 1), @last = 结束编号 FROM 系统数据_单据编号
	WHERE 组别 = 'CHK' AND 级数 = 2 AND 前缀 = @prefix AND 禁用 = 'N'
	IF @next IS NULL
	BEGIN
		DROP TABLE #stock
		RETURN 99999
	END
	WHILE EXISTS (SELECT * FROM #stock)
	BEGIN
		SELECT TOP 1 @depot = 仓库编号, @item = 物料编号, @lot = 批次编号, @qty = 现有数量 FROM #stock ORDER BY 仓库编号, 物料编号, 批次编号
		IF @last IS NOT NULL AND @next > @last
		BEGIN
			DROP TABLE #stock
			RETURN 99999
		END
		SET @digits = CAST(@next AS nvarchar(20))
		WHILE LEN(@digits) < 9 - LEN(@prefix)
			SET @digits = '0' + @digits
		INSERT INTO 仓储库存_盘点数量 (盘点单号, 仓库编号, 物料编号, 批次编号, 帐面数量, 盘点日期, 盘点数量)
		VALUES (@prefix + @digits, @depot, @item, @lot, @qty, @today, NULL)
		DELETE FROM #stock WHERE 仓库编号 = @depot AND 物料编号 = @item AND 批次编号 = @lot
		SET @next = @next + 1
		UPDATE 系统数据_单据编号 SET 当前编号 = @next WHERE 组别 = 'CHK' AND 级数 = 2 AND 前缀 = @prefix
	END
	DROP TABLE #stock
	RETURN 0
END
GO

-- pr_Xcheckupdate: posts the counted stocktake rows (盘点数量 entered, 盘点日期 up to @v_docdate; with @v_yn
-- 'Y' only those of warehouse @v_prloc) to stock: each row's difference 盘点数量 - 帐面数量 is added to its
-- on-hand row (仓储库存_物料数量), to the item's 物料档案_数量档案.现有数量 and to the warehouse total
-- (仓储库存_平均成本), and the posted rows leave
-- 仓储库存_盘点数量. 99998: nothing counted in range; 99997: a stock row would fall below zero (nothing posted).
CREATE PROCEDURE pr_Xcheckupdate
	@v_docdate datetime,
	@v_prloc nchar(8),
	@v_yn nchar(1),
	@v_createuser nchar(10)
AS
BEGIN
	DECLARE @count int
	CREATE TABLE #counted (盘点单号 nvarchar(20), 仓库编号 nvarchar(20), 物料编号 nvarchar(20), 批次编号 nvarchar(20), 差异 float)
	INSERT INTO #counted (盘点单号, 仓库编号, 物料编号, 批次编号, 差异)
	SELECT c.盘点单号, c.仓库编号, c.物料编号, ISNULL(c.批次编号, ''), c.盘点数量 - ISNULL(c.帐面数量, 0) FROM 仓储库存_盘点数量 c
	WHERE c.盘点数量 IS NOT NULL AND c.盘点日期 <= @v_docdate AND (@v_yn <> 'Y' OR c.仓库编号 = RTRIM(@v_prloc))
	SELECT @count = COUNT(*) FROM #counted
	IF @count = 0
	BEGIN
		DROP TABLE #counted
		RETURN 99998
	END
	SELECT @count = COUNT(*) FROM #counted t
	WHERE ISNULL((SELECT SUM(q.现有数量) FROM 仓储库存_物料数量 q WHERE q.物料编号 = t.物料编号 AND q.仓库编号 = t.仓库编号
		AND ISNULL(q.批次编号, '') = t.批次编号), 0) + t.差异 < 0
	IF @count > 0
	BEGIN
		DROP TABLE #counted
		RETURN 99997
	END
	INSERT INTO 仓储库存_物料数量 (物料编号, 仓库编号, 批次编号, 现有数量)
	SELECT t.物料编号, t.仓库编号, t.批次编号, 0 FROM #counted t
	WHERE NOT EXISTS (SELECT * FROM 仓储库存_物料数量 q WHERE q.物料编号 = t.物料编号 AND q.仓库编号 = t.仓库编号 AND ISNULL(q.批次编号, '') = t.批次编号)
	UPDATE 仓储库存_物料数量 SET 现有数量 = ISNULL(现有数量, 0) + (SELECT SUM(t.差异) FROM #counted t
		WHERE t.物料编号 = 仓储库存_物料数量.物料编号 AND t.仓库编号 = 仓储库存_物料数量.仓库编号 AND t.批次编号 = ISNULL(仓储库存_物料数量.批次编号, ''))
	WHERE EXISTS (SELECT * FROM #counted t WHERE t.物料编号 = 仓储库存_物料数量.物料编号 AND t.仓库编号 = 仓储库存_物料数量.仓库编号
		AND t.批次编号 = ISNULL(仓储库存_物料数量.批次编号, ''))
	UPDATE 物料档案_数量档案 SET 现有数量 = ISNULL(现有数量, 0) + (SELECT SUM(t.差异) FROM #counted t WHERE t.物料编号 = 物料档案_数量档案.物料编号)
	WHERE 物料编号 IN (SELECT 物料编号 FROM #counted)
	UPDATE 仓储库存_平均成本 SET 现有量 = ISNULL(现有量, 0) + (SELECT SUM(t.差异) FROM #counted t
		WHERE t.物料编号 = 仓储库存_平均成本.物料编号 AND t.仓库编号 = 仓储库存_平均成本.仓库编号)
	WHERE EXISTS (SELECT * FROM #counted t WHERE t.物料编号 = 仓储库存_平均成本.物料编号 AND t.仓库编号 = 仓储库存_平均成本.仓库编号)
	INSERT INTO 仓储库存_平均成本 (仓库编号, 物料编号, 现有量)
	SELECT q.仓库编号, q.物料编号, SUM(ISNULL(q.现有数量, 0)) FROM 仓储库存_物料数量 q
	WHERE EXISTS (SELECT * FROM #counted t WHERE t.物料编号 = q.物料编号 AND t.仓库编号 = q.仓库编号)
		AND NOT EXISTS (SELECT * FROM 仓储库存_平均成本 a WHERE a.物料编号 = q.物料编号 AND a.仓库编号 = q.仓库编号)
	GROUP BY q.仓库编号, q.物料编号
	DELETE FROM 仓储库存_盘点数量 WHERE 盘点单号 IN (SELECT 盘点单号 FROM #counted)
	DROP TABLE #counted
	RETURN 0
END
GO
