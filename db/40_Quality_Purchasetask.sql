-- Quality/Purchasetask, Quality/Productiontask, QualityTestSystem/GoodsTestExercise and Standard
-- (质量管理 / 检验作业): the menu rows of the entry pages, the first position's right to them, and the
-- procedures the jobs call. The group is 5300 under 质量管理 1008 (db/30_data.sql), its pages 5301-5309
-- (the code names no menu numbers). The numbering rows the jobs read (6101/6102/6301, 7301/7302/7501,
-- OBS) are in db/30_data.sql.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5300, 1008, N'检验作业', 60, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'检验单号生成、检验结果录入、验收任务生成、生产检验和检验水平'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

SET IDENTITY_INSERT 基础信息_软件菜单 ON
INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5301, 5300, N'生成检验单号', 1, 1, g.层次 + 2, N'QualityTestSystem/GoodsTestExercise/MakeTestOdd.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'确定,帮助,退出', N'由需检验的收料单生成检验单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
UNION ALL
SELECT 5302, 5300, N'采购检验', 2, 1, g.层次 + 2, N'Quality/Purchasetask/create.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'采购检验'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
UNION ALL
SELECT 5303, 5300, N'检验结果录入', 3, 1, g.层次 + 2, N'Quality/Purchasetask/update.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,修改,保存,取消,打印,帮助,退出', N'录入检验单的合格、不合格数量和原因'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
UNION ALL
SELECT 5304, 5300, N'检验资料修改', 4, 1, g.层次 + 2, N'Quality/Purchasetask/edit.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,修改,帮助,退出', N'修改检验单的判定结果和状态'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
UNION ALL
SELECT 5305, 5300, N'进货检验任务生成', 5, 1, g.层次 + 2, N'Quality/Purchasetask/inventory.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'确定,帮助,退出', N'由已判定的采购检验单生成验收单和退货单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
UNION ALL
SELECT 5306, 5300, N'委外检验任务生成', 6, 1, g.层次 + 2, N'Quality/Purchasetask/subcontract.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'确定,帮助,退出', N'由已判定的外协检验单生成验收单和退货单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
UNION ALL
SELECT 5307, 5300, N'生产检验单录入', 7, 1, g.层次 + 2, N'Quality/Productiontask/create.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'录入生产检验的报废单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
UNION ALL
SELECT 5308, 5300, N'生产检验确认', 8, 1, g.层次 + 2, N'Quality/Productiontask/confirm.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'确定,帮助,退出', N'确认生产检验单并扣减库存'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
UNION ALL
SELECT 5309, 5300, N'检验水平维护', 9, 1, g.层次 + 2, N'Standard/levelnumber.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,增加,删除,保存,修改,帮助,退出', N'维护检验水平编号及说明'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE (m.菜单编号 = 5300 OR m.组别 = 5300)
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO

-- 生成检验单号：范围内需检验（是否检验='Y'）且尚未生成检验单（检验维修<>'Y'）的收料行（6101 采购收料、
-- 7301 外协收料），各生成一行检验主表（厂商类别 V 采购 / S 外协）和物料各检验内容的检验子表行，并标记收料行。
-- 检验单生成即为状态 2（已判定存盘）：检验结果录入（update_top）只许修改状态 2 的检验单，进货/委外检验任务生成
-- 只处理状态 2 的检验单，而第一版没有别的页面或程序改写检验单的状态（采购检验 create 是空页）。合格、不合格数量
-- 留空：检验结果录入把各检验内容的结果记在检验子表，进货/委外检验任务生成再由它们算出。
-- 检验日期记当天日期（不带时间）：检验资料修改按检验日期的文字找回各行（edit_main），各页按日期范围查询。
-- 返回 0 成功，99998 无处理资料。
CREATE PROCEDURE QT_CreateTestNumber
	@v_txcode char(4),
	@v_startdocno char(9),
	@v_startdocseq smallint,
	@v_enddocno char(9),
	@v_enddocseq smallint,
	@v_startdate datetime,
	@v_enddate datetime
AS
BEGIN
	DECLARE @code nvarchar(10)
	DECLARE @kind nvarchar(10)
	DECLARE @startno nvarchar(20)
	DECLARE @endno nvarchar(20)
	DECLARE @count int

	SET @code = RTRIM(@v_txcode)
	SET @startno = RTRIM(ISNULL(@v_startdocno, ''))
	SET @endno = RTRIM(ISNULL(@v_enddocno, ''))
	IF @code = '7301'
		SET @kind = 'S'
	ELSE
		SET @kind = 'V'

	CREATE TABLE #rows (单据编号 nvarchar(20), 行号 int, 物料编号 nvarchar(20), 数量 float, 到货日期 datetime, 厂商编号 nvarchar(50))

	INSERT INTO #rows (单据编号, 行号, 物料编号, 数量, 到货日期, 厂商编号)
	SELECT s.单据编号, s.行号, s.物料编号, ISNULL(s.数量, 0), ISNULL(m.验收日期, m.创建日期), m.业务单位
	FROM 仓储库存_调整子表 s, 仓储库存_调整主表 m
	WHERE m.业务编号 = s.业务编号 AND m.单据编号 = s.单据编号
		AND s.业务编号 = @code AND s.是否检验 = 'Y' AND (s.检验维修 IS NULL OR s.检验维修 <> 'Y')
		AND (s.单据编号 > @startno OR (s.单据编号 = @startno AND s.行号 >= @v_startdocseq))
		AND (s.单据编号 < @endno OR (s.单据编号 = @endno AND s.行号 <= @v_enddocseq))
		AND ISNULL(m.验收日期, m.创建日期) >= @v_startdate AND ISNULL(m.验收日期, m.创建日期) <= @v_enddate

	SELECT @count = COUNT(*) FROM #rows
	IF @count = 0
	BEGIN
		DROP TABLE #rows
		RETURN 99998
	END

	-- 未定抽样时全数检验：应合格数量即应检数量，可不合格数量为 0
	INSERT INTO 质量检验_检验主表 (厂商类别, 状态, 检验单号, 行号, 检验日期, 物料编号, 到货日期, 厂商编号, 到货数量, 应检数量, 应合格数量, 可不合格数量)
	SELECT @kind, '2', r.单据编号, r.行号, CONVERT(datetime, CONVERT(char(10), GETDATE(), 120)), r.物料编号, r.到货日期, r.厂商编号, r.数量, r.数量, r.数量, 0
	FROM #rows r

	-- 每行检验单按物料的检验内容（物料检验 → 内容主表的各分类）列出待录入的检验项目
	INSERT INTO 质量检验_检验子表 (检验单号, 主表行号, 厂商类别, 分类行号, 行号, 检验内容, 合格数量, 不合格数量)
	SELECT r.单据编号, r.行号, @kind, c.分类行号, c.行号, c.说明, 0, 0
	FROM #rows r, 质量检验_物料检验 q, 质量检验_内容主表 c
	WHERE q.物料编号 = r.物料编号 AND c.检验内容编号 = q.检验内容编号

	UPDATE 仓储库存_调整子表 SET 检验维修 = 'Y'
	WHERE 业务编号 = @code AND EXISTS (SELECT * FROM #rows r WHERE r.单据编号 = 仓储库存_调整子表.单据编号 AND r.行号 = 仓储库存_调整子表.行号)

	DROP TABLE #rows
	RETURN 0
END
GO

-- 进货/委外检验任务生成：范围内状态 2 的检验单行（6101 采购 V、7301 外协 S）先由检验结果录入记在检验子表的
-- 结果定出合格、不合格数量：合格数量取已录入各检验内容中最小的合格数量，不合格数量取最大的不合格数量（一件
-- 有一项不合格即不合格）；没有任何录入结果（合格、不合格数量都为 0）的行不处理，仍为状态 2。每张检验单生成
-- 一张验收单（合格数量，6301 / 7501，前缀 @v_acpautono，有无订单同收料单）和有不合格数量时一张退货单（6102 /
-- 7302，前缀 @v_rtnautono，有无订单 R，如收料退回），单号为前缀加补零的下一编号（共 9 位）；各行如采购检验、
-- 收料退回的页面所记：采购订单号、行号为收料单号、行号，数量为库存单位的合格、不合格数量，采购数量（页面读作验收、
-- 退料数量）为其除以收料行的采购库存比，组号、数据类型如页面（63/61，验收单同单头有无订单，退货单 R），收料行的
-- 验收、退货数量（仓储库存_表变数量，采购单位）随之增加。
-- 单据日期记当天日期（不带时间），确认页按日期范围找单据。检验单记下验收、退货数量，状态改为 3（已处理）。
-- 返回 0 成功，99998 无处理资料，99999 失败（前缀的编号已用完）。
CREATE PROCEDURE QT_QuaPurInventory
	@v_txcode char(4),
	@v_startdocno char(9),
	@v_startdocseq smallint,
	@v_enddocno char(9),
	@v_enddocseq smallint,
	@v_startdate datetime,
	@v_enddate datetime,
	@v_acpautono char(8),
	@v_rtnautono char(8),
	@v_modifydate datetime,
	@v_modifyuser char(10)='',
	@v_bktype char(1)='N'
AS
BEGIN
	DECLARE @kind nvarchar(10)
	DECLARE @acpcode nvarchar(10)
	DECLARE @rtncode nvarchar(10)
	DECLARE @acpprefix nvarchar(8)
	DECLARE @rtnprefix nvarchar(8)
	DECLARE @startno nvarchar(20)
	DECLARE @endno nvarchar(20)
	DECLARE @user nvarchar(20)
	DECLARE @count int
	DECLARE @testno nvarchar(20)
	DECLARE @vendor nvarchar(50)
	DECLARE @next int
	DECLARE @last int
	DECLARE @digits nvarchar(20)
	DECLARE @docno nvarchar(20)
	DECLARE @format nvarchar(10)
	DECLARE @day datetime

	SET @startno = RTRIM(ISNULL(@v_startdocno, ''))
	SET @endno = RTRIM(ISNULL(@v_enddocno, ''))
	SET @acpprefix = RTRIM(ISNULL(@v_acpautono, ''))
	SET @rtnprefix = RTRIM(ISNULL(@v_rtnautono, ''))
	SET @user = RTRIM(ISNULL(@v_modifyuser, ''))
	SET @day = CONVERT(datetime, CONVERT(char(10), @v_modifydate, 120))
	IF RTRIM(@v_txcode) = '7301'
	BEGIN
		SET @kind = 'S'
		SET @acpcode = '7501'
		SET @rtncode = '7302'
	END
	ELSE
	BEGIN
		SET @kind = 'V'
		SET @acpcode = '6301'
		SET @rtncode = '6102'
	END

	UPDATE 质量检验_检验主表 SET
		合格数量 = (SELECT MIN(ISNULL(c.合格数量, 0)) FROM 质量检验_检验子表 c
			WHERE c.检验单号 = 质量检验_检验主表.检验单号 AND c.主表行号 = 质量检验_检验主表.行号 AND c.厂商类别 = 质量检验_检验主表.厂商类别
				AND ISNULL(c.合格数量, 0) + ISNULL(c.不合格数量, 0) > 0),
		不合格数量 = (SELECT MAX(ISNULL(c.不合格数量, 0)) FROM 质量检验_检验子表 c
			WHERE c.检验单号 = 质量检验_检验主表.检验单号 AND c.主表行号 = 质量检验_检验主表.行号 AND c.厂商类别 = 质量检验_检验主表.厂商类别
				AND ISNULL(c.合格数量, 0) + ISNULL(c.不合格数量, 0) > 0)
	WHERE 厂商类别 = @kind AND 状态 = '2'
		AND (检验单号 > @startno OR (检验单号 = @startno AND 行号 >= @v_startdocseq))
		AND (检验单号 < @endno OR (检验单号 = @endno AND 行号 <= @v_enddocseq))
		AND 检验日期 >= @v_startdate AND 检验日期 <= @v_enddate
		AND EXISTS (SELECT * FROM 质量检验_检验子表 c
			WHERE c.检验单号 = 质量检验_检验主表.检验单号 AND c.主表行号 = 质量检验_检验主表.行号 AND c.厂商类别 = 质量检验_检验主表.厂商类别
				AND ISNULL(c.合格数量, 0) + ISNULL(c.不合格数量, 0) > 0)

	CREATE TABLE #tests (检验单号 nvarchar(20), 行号 int, 物料编号 nvarchar(20), 厂商编号 nvarchar(50), 合格数量 float, 不合格数量 float, 采购库存比 float)

	INSERT INTO #tests (检验单号, 行号, 物料编号, 厂商编号, 合格数量, 不合格数量, 采购库存比)
	SELECT t.检验单号, t.行号, t.物料编号, t.厂商编号, ISNULL(t.合格数量, 0), ISNULL(t.不合格数量, 0),
		ISNULL((SELECT MAX(r.采购库存比) FROM 仓储库存_业务子表 r WHERE r.业务编号 = RTRIM(@v_txcode) AND r.单据编号 = t.检验单号 AND r.行号 = t.行号), 1)
	FROM 质量检验_检验主表 t
	WHERE t.厂商类别 = @kind AND t.状态 = '2'
		AND (t.检验单号 > @startno OR (t.检验单号 = @startno AND t.行号 >= @v_startdocseq))
		AND (t.检验单号 < @endno OR (t.检验单号 = @endno AND t.行号 <= @v_enddocseq))
		AND t.检验日期 >= @v_startdate AND t.检验日期 <= @v_enddate
		AND ISNULL(t.合格数量, 0) + ISNULL(t.不合格数量, 0) > 0

	SELECT @count = COUNT(*) FROM #tests
	IF @count = 0
	BEGIN
		DROP TABLE #tests
		RETURN 99998
	END

	WHILE EXISTS (SELECT * FROM #tests)
	BEGIN
		SELECT TOP 1 @testno = 检验单号, @vendor = 厂商编号 FROM #tests ORDER BY 检验单号
		SET @format = NULL
		SELECT @format = 有无订单 FROM 仓储库存_调整主表 WHERE 业务编号 = RTRIM(@v_txcode) AND 单据编号 = @testno

		IF EXISTS (SELECT * FROM #tests WHERE 检验单号 = @testno AND 合格数量 > 0)
		BEGIN
			SELECT @next = ISNULL(当前编号, 1), @last = 结束编号 FROM 系统数据_单据编号 WHERE 组别 = @acpcode AND 级数 = 2 AND 前缀 = @acpprefix
			IF @last IS NOT NULL AND @next > @last
			BEGIN
				DROP TABLE #tests
				RETURN 99999
			END
			SET @digits = CAST(@next AS nvarchar(20))
			WHILE LEN(@digits) < 9 - LEN(@acpprefix)
				SET @digits = '0' + @digits
			SET @docno = @acpprefix + @digits
			UPDATE 系统数据_单据编号 SET 当前编号 = @next + 1 WHERE 组别 = @acpcode AND 级数 = 2 AND 前缀 = @acpprefix

			INSERT INTO 仓储库存_业务主表 (业务编号, 状态, 单据编号, 单据日期, 业务单位, 有无订单, 修改日期, 修改人, 反冲类型, 创建人, 创建日期)
			VALUES (@acpcode, 'OP', @docno, @day, @vendor, ISNULL(@format, 'R'), @v_modifydate, @user, @v_bktype, @user, @v_modifydate)
			INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 行号, 物料编号, 库存单位, 调入仓库, 采购订单号, 采购订单行号, 批次编号, 数量, 是否检验, 采购数量, 采购库存比, 组号, 数据类型)
			SELECT @acpcode, @docno, t.行号, t.物料编号, s.库存单位, s.调入仓库, t.检验单号, t.行号, s.批次编号, t.合格数量, 'Y', t.合格数量 / t.采购库存比, t.采购库存比, SUBSTRING(@acpcode, 1, 2), ISNULL(@format, 'R')
			FROM #tests t LEFT JOIN 仓储库存_调整子表 s ON s.业务编号 = RTRIM(@v_txcode) AND s.单据编号 = t.检验单号 AND s.行号 = t.行号
			WHERE t.检验单号 = @testno AND t.合格数量 > 0
			UPDATE 仓储库存_表变数量 SET 验收数量 = ISNULL(验收数量, 0) + (SELECT SUM(t.合格数量 / t.采购库存比) FROM #tests t
				WHERE t.检验单号 = 仓储库存_表变数量.单据编号 AND t.行号 = 仓储库存_表变数量.单据行号)
			WHERE 数据表名 = '仓储库存_采购记录' AND 单据编号 = @testno
				AND EXISTS (SELECT * FROM #tests t WHERE t.检验单号 = @testno AND t.行号 = 仓储库存_表变数量.单据行号 AND t.合格数量 > 0)
		END

		IF EXISTS (SELECT * FROM #tests WHERE 检验单号 = @testno AND 不合格数量 > 0)
		BEGIN
			SELECT @next = ISNULL(当前编号, 1), @last = 结束编号 FROM 系统数据_单据编号 WHERE 组别 = @rtncode AND 级数 = 2 AND 前缀 = @rtnprefix
			IF @last IS NOT NULL AND @next > @last
			BEGIN
				DROP TABLE #tests
				RETURN 99999
			END
			SET @digits = CAST(@next AS nvarchar(20))
			WHILE LEN(@digits) < 9 - LEN(@rtnprefix)
				SET @digits = '0' + @digits
			SET @docno = @rtnprefix + @digits
			UPDATE 系统数据_单据编号 SET 当前编号 = @next + 1 WHERE 组别 = @rtncode AND 级数 = 2 AND 前缀 = @rtnprefix

			INSERT INTO 仓储库存_业务主表 (业务编号, 状态, 单据编号, 单据日期, 业务单位, 有无订单, 修改日期, 修改人, 反冲类型, 创建人, 创建日期)
			VALUES (@rtncode, 'OP', @docno, @day, @vendor, 'R', @v_modifydate, @user, @v_bktype, @user, @v_modifydate)
			INSERT INTO 仓储库存_业务子表 (业务编号, 单据编号, 行号, 物料编号, 库存单位, 调入仓库, 采购订单号, 采购订单行号, 批次编号, 数量, 是否检验, 采购数量, 采购库存比, 组号, 数据类型)
			SELECT @rtncode, @docno, t.行号, t.物料编号, s.库存单位, s.调入仓库, t.检验单号, t.行号, s.批次编号, t.不合格数量, 'Y', t.不合格数量 / t.采购库存比, t.采购库存比, SUBSTRING(@rtncode, 1, 2), 'R'
			FROM #tests t LEFT JOIN 仓储库存_调整子表 s ON s.业务编号 = RTRIM(@v_txcode) AND s.单据编号 = t.检验单号 AND s.行号 = t.行号
			WHERE t.检验单号 = @testno AND t.不合格数量 > 0
			UPDATE 仓储库存_表变数量 SET 退货数量 = ISNULL(退货数量, 0) + (SELECT SUM(t.不合格数量 / t.采购库存比) FROM #tests t
				WHERE t.检验单号 = 仓储库存_表变数量.单据编号 AND t.行号 = 仓储库存_表变数量.单据行号)
			WHERE 数据表名 = '仓储库存_采购记录' AND 单据编号 = @testno
				AND EXISTS (SELECT * FROM #tests t WHERE t.检验单号 = @testno AND t.行号 = 仓储库存_表变数量.单据行号 AND t.不合格数量 > 0)
		END

		UPDATE 质量检验_检验主表 SET 状态 = '3', 验收数量 = ISNULL(合格数量, 0), 退货数量 = ISNULL(不合格数量, 0)
		WHERE 厂商类别 = @kind AND 检验单号 = @testno
			AND EXISTS (SELECT * FROM #tests t WHERE t.检验单号 = 质量检验_检验主表.检验单号 AND t.行号 = 质量检验_检验主表.行号)
		DELETE FROM #tests WHERE 检验单号 = @testno
	END

	DROP TABLE #tests
	RETURN 0
END
GO

-- 生产检验确认：范围内未记帐（状态 OP）的生产检验单（OBS），逐行从库存（物料、仓库、批次）扣减报废数量，
-- 物料的现有数量（物料档案_数量档案）和仓库合计（仓储库存_平均成本）一并扣减，单据状态改为 CL。
-- 返回 0 成功，99998 无处理资料，99997 库存不足（不扣减任何一张）。
CREATE PROCEDURE QT_confirm
	@v_txcode char(4),
	@v_txformat char(1),
	@v_startdate datetime,
	@v_enddate datetime,
	@v_startdocno char(9),
	@v_enddocno char(9),
	@v_type char(1)
AS
BEGIN
	DECLARE @code nvarchar(10)
	DECLARE @startno nvarchar(20)
	DECLARE @endno nvarchar(20)
	DECLARE @count int

	SET @code = RTRIM(@v_txcode)
	SET @startno = RTRIM(ISNULL(@v_startdocno, ''))
	SET @endno = RTRIM(ISNULL(@v_enddocno, ''))

	CREATE TABLE #docs (单据编号 nvarchar(20))
	INSERT INTO #docs (单据编号)
	SELECT m.单据编号 FROM 仓储库存_业务主表 m
	WHERE m.业务编号 = @code AND m.状态 = 'OP'
		AND m.单据编号 >= @startno AND m.单据编号 <= @endno
		AND ISNULL(m.单据日期, m.创建日期) >= @v_startdate AND ISNULL(m.单据日期, m.创建日期) <= @v_enddate

	SELECT @count = COUNT(*) FROM #docs
	IF @count = 0
	BEGIN
		DROP TABLE #docs
		RETURN 99998
	END

	IF EXISTS (SELECT * FROM 仓储库存_业务子表 s, #docs d
		WHERE s.业务编号 = @code AND s.单据编号 = d.单据编号
			AND ISNULL(s.数量, 0) > (SELECT ISNULL(SUM(q.现有数量), 0) FROM 仓储库存_物料数量 q
				WHERE q.物料编号 = s.物料编号 AND q.仓库编号 = s.调入仓库 AND ISNULL(q.批次编号, '') = ISNULL(s.批次编号, '')))
	BEGIN
		DROP TABLE #docs
		RETURN 99997
	END

	UPDATE 仓储库存_物料数量 SET 现有数量 = ISNULL(现有数量, 0) - (SELECT SUM(ISNULL(s.数量, 0)) FROM 仓储库存_业务子表 s, #docs d
			WHERE s.业务编号 = @code AND s.单据编号 = d.单据编号 AND s.物料编号 = 仓储库存_物料数量.物料编号
				AND s.调入仓库 = 仓储库存_物料数量.仓库编号 AND ISNULL(s.批次编号, '') = ISNULL(仓储库存_物料数量.批次编号, ''))
	WHERE EXISTS (SELECT * FROM 仓储库存_业务子表 s, #docs d
		WHERE s.业务编号 = @code AND s.单据编号 = d.单据编号 AND s.物料编号 = 仓储库存_物料数量.物料编号
			AND s.调入仓库 = 仓储库存_物料数量.仓库编号 AND ISNULL(s.批次编号, '') = ISNULL(仓储库存_物料数量.批次编号, ''))
	UPDATE 物料档案_数量档案 SET 现有数量 = ISNULL(现有数量, 0) - (SELECT SUM(ISNULL(s.数量, 0)) FROM 仓储库存_业务子表 s, #docs d
			WHERE s.业务编号 = @code AND s.单据编号 = d.单据编号 AND s.物料编号 = 物料档案_数量档案.物料编号)
	WHERE EXISTS (SELECT * FROM 仓储库存_业务子表 s, #docs d
		WHERE s.业务编号 = @code AND s.单据编号 = d.单据编号 AND s.物料编号 = 物料档案_数量档案.物料编号)
	UPDATE 仓储库存_平均成本 SET 现有量 = ISNULL(现有量, 0) - (SELECT SUM(ISNULL(s.数量, 0)) FROM 仓储库存_业务子表 s, #docs d
			WHERE s.业务编号 = @code AND s.单据编号 = d.单据编号 AND s.物料编号 = 仓储库存_平均成本.物料编号 AND s.调入仓库 = 仓储库存_平均成本.仓库编号)
	WHERE EXISTS (SELECT * FROM 仓储库存_业务子表 s, #docs d
		WHERE s.业务编号 = @code AND s.单据编号 = d.单据编号 AND s.物料编号 = 仓储库存_平均成本.物料编号 AND s.调入仓库 = 仓储库存_平均成本.仓库编号)
	INSERT INTO 仓储库存_平均成本 (仓库编号, 物料编号, 现有量)
	SELECT q.仓库编号, q.物料编号, SUM(ISNULL(q.现有数量, 0)) FROM 仓储库存_物料数量 q
	WHERE EXISTS (SELECT * FROM 仓储库存_业务子表 s, #docs d
		WHERE s.业务编号 = @code AND s.单据编号 = d.单据编号 AND s.物料编号 = q.物料编号 AND s.调入仓库 = q.仓库编号)
		AND NOT EXISTS (SELECT * FROM 仓储库存_平均成本 a WHERE a.物料编号 = q.物料编号 AND a.仓库编号 = q.仓库编号)
	GROUP BY q.仓库编号, q.物料编号

	UPDATE 仓储库存_业务主表 SET 状态 = 'CL'
	WHERE 业务编号 = @code AND EXISTS (SELECT * FROM #docs d WHERE d.单据编号 = 仓储库存_业务主表.单据编号)

	DROP TABLE #docs
	RETURN 0
END
GO
