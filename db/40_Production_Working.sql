-- Production/Working (生产控制 / 车间任务): the procedures the folder calls, the menu rows of its entry
-- pages and the first position's right to them.
--
-- What releasing writes is what the pages of this folder and of Production/Complete and Production/Query
-- then read:
--   生产控制_任务工序  one row per operation of the order line's routing (工艺路线_工艺文件 of the line's
--                      物料编号, ordered by 工序号). 工序名称 holds the operation code, the 工序编号 of
--                      工艺路线_工序隶属 (every page joins 任务工序.工序名称 = 工序隶属.工序编号): the code of
--                      the 工序隶属 row with the routing's 工序名称 and 工作中心, else with its 工序名称, else
--                      the routing's 工序名称 itself. 完成数量 0, 是否完工 'N' and the two loads 0, because
--                      editdate_b matches them with "=" when it saves.
--   生产控制_任务关系  each operation after the first has the one before it as predecessor, 'FS', delay 0.
--   生产控制_任务资源  the routing's work centre as the operation's resource (父项编号 NULL, as
--                      editrole_main_B keeps its own rows).
--   生产控制_任务用料  each component of the item's bill of materials (产品结构_结构文件, valid on the
--                      planned start day) under the routing operation its 相关工序 names (the
--                      自动编号 of 工艺路线_工艺文件), else under the first operation;
--                      数量1 = order quantity x usage (使用数量, else 构成数量), 数量2 0.
--   生产控制_限额领料, 计划管理_供需展开 (令单形态 '5') and 仓储库存_物料数量.分配数量: the order line's
--                      material requirement, kept as editrole_main_B keeps them when it edits a task's
--                      material.
-- 已审订单.状态 is left as it is: the code sets it by order type (C 5, M 6 ...) and uses '0'/'9' for
-- closed lines; a line counts as released when it has rows in 生产控制_任务工序.

-- pr_sfc60200: release the reviewed order lines (类型 M or C, not closed) from (@v_startdocno,
-- @v_startdocseq) to (@v_enddocno, @v_enddocseq) whose planned start day (预开工日) lies between
-- @v_startdate and @v_enddate.
-- @v_code '1': only lines that have no shop tasks yet; '2': also lines released before on which nothing
-- has been reported yet (no 完成数量, no material issued): their tasks are removed and made again.
-- Raises an error when nothing in the range can be released (the page then says 无相关数据处理).
CREATE PROCEDURE pr_sfc60200
	@v_code char(1),
	@v_startdocno char(9),
	@v_startdocseq int,
	@v_enddocno char(9),
	@v_enddocseq int,
	@v_startdate datetime,
	@v_enddate datetime,
	@v_modifydate datetime,
	@v_modifyuser char(10)
AS
BEGIN
	DECLARE @startno nvarchar(20)
	DECLARE @endno nvarchar(20)
	DECLARE @user nvarchar(10)
	DECLARE @count int

	SET @startno = RTRIM(ISNULL(@v_startdocno, ''))
	SET @endno = RTRIM(ISNULL(@v_enddocno, ''))
	SET @user = RTRIM(ISNULL(@v_modifyuser, ''))

	IF @v_startdate > @v_enddate
	BEGIN
		RAISERROR('开工日期的起始日期晚于截止日期', 16, 1)
		RETURN 1
	END

	-- 范围内、物料有工艺路线的订单行
	CREATE TABLE #cand (
		生产订单号 nvarchar(20), 行号 int, 物料编号 nvarchar(20), 生产数量 decimal(18,4),
		预开工日 datetime, 预完工日 datetime, 销售订单号 nvarchar(20), 销售订单行号 int, 领料仓库 nvarchar(50))

	INSERT INTO #cand (生产订单号, 行号, 物料编号, 生产数量, 预开工日, 预完工日, 销售订单号, 销售订单行号, 领料仓库)
	SELECT o.生产订单号, o.行号, o.物料编号, ISNULL(o.生产数量, 0), o.预开工日, o.预完工日, o.销售订单号, o.销售订单行号, o.领料仓库
	FROM 生产控制_已审订单 o
	WHERE (o.类型 = 'M' OR o.类型 = 'C') AND o.状态 <> '0' AND o.状态 <> '9'
		AND (o.生产订单号 > @startno OR (o.生产订单号 = @startno AND o.行号 >= @v_startdocseq))
		AND (o.生产订单号 < @endno OR (o.生产订单号 = @endno AND o.行号 <= @v_enddocseq))
		AND o.预开工日 >= @v_startdate AND o.预开工日 <= @v_enddate
		AND EXISTS (SELECT * FROM 工艺路线_工艺文件 r WHERE r.物料编号 = o.物料编号)

	-- 重新下达：还没有完工数量、也没有领过料的已下达订单行，先撤掉原来的任务
	IF @v_code = '2'
	BEGIN
		CREATE TABLE #redo (生产订单号 nvarchar(20), 行号 int)

		INSERT INTO #redo (生产订单号, 行号)
		SELECT l.生产订单号, l.行号 FROM #cand l
		WHERE EXISTS (SELECT * FROM 生产控制_任务工序 t WHERE t.生产订单号 = l.生产订单号 AND t.生产订单行号 = l.行号)
			AND NOT EXISTS (SELECT * FROM 生产控制_任务工序 t WHERE t.生产订单号 = l.生产订单号 AND t.生产订单行号 = l.行号 AND ISNULL(t.完成数量, 0) <> 0)
			AND NOT EXISTS (SELECT * FROM 生产控制_任务用料 m WHERE m.生产订单号 = l.生产订单号 AND m.生产订单行号 = l.行号 AND ISNULL(m.数量2, 0) <> 0)

		CREATE TABLE #undo (物料编号 nvarchar(20), 仓库编号 nvarchar(20), 批次编号 nvarchar(20), 数量 decimal(18,4))

		INSERT INTO #undo (物料编号, 仓库编号, 批次编号, 数量)
		SELECT m.子项编号, m.仓库编号, m.批次编号, SUM(ISNULL(m.数量1, 0))
		FROM 生产控制_任务用料 m, #redo r
		WHERE m.生产订单号 = r.生产订单号 AND m.生产订单行号 = r.行号
		GROUP BY m.子项编号, m.仓库编号, m.批次编号

		UPDATE 仓储库存_物料数量 SET 分配数量 = ISNULL(仓储库存_物料数量.分配数量, 0) - u.数量
		FROM 仓储库存_物料数量, #undo u
		WHERE 仓储库存_物料数量.物料编号 = u.物料编号 AND 仓储库存_物料数量.仓库编号 = u.仓库编号
			AND 仓储库存_物料数量.批次编号 = u.批次编号

		DELETE FROM 计划管理_供需展开
		WHERE 令单形态 = '5' AND EXISTS (SELECT * FROM #redo r WHERE r.生产订单号 = 计划管理_供需展开.审核单号 AND r.行号 = 计划管理_供需展开.审核行号)

		DELETE FROM 生产控制_限额领料
		WHERE ISNULL(已领数量, 0) = 0 AND EXISTS (SELECT * FROM #redo r WHERE r.生产订单号 = 生产控制_限额领料.生产订单号 AND r.行号 = 生产控制_限额领料.生产订单行号)

		DELETE FROM 生产控制_任务用料
		WHERE EXISTS (SELECT * FROM #redo r WHERE r.生产订单号 = 生产控制_任务用料.生产订单号 AND r.行号 = 生产控制_任务用料.生产订单行号)

		DELETE FROM 生产控制_任务资源
		WHERE EXISTS (SELECT * FROM #redo r WHERE r.生产订单号 = 生产控制_任务资源.生产订单号 AND r.行号 = 生产控制_任务资源.生产订单行号)

		DELETE FROM 生产控制_任务关系
		WHERE EXISTS (SELECT * FROM #redo r WHERE r.生产订单号 = 生产控制_任务关系.生产订单号 AND r.行号 = 生产控制_任务关系.生产订单行号)

		DELETE FROM 生产控制_任务备注
		WHERE EXISTS (SELECT * FROM #redo r WHERE r.生产订单号 = 生产控制_任务备注.生产订单号 AND r.行号 = 生产控制_任务备注.生产订单行号)

		DELETE FROM 生产控制_任务工序
		WHERE EXISTS (SELECT * FROM #redo r WHERE r.生产订单号 = 生产控制_任务工序.生产订单号 AND r.行号 = 生产控制_任务工序.生产订单行号)
	END

	-- 要下达的订单行：还没有车间任务的
	CREATE TABLE #lines (
		生产订单号 nvarchar(20), 行号 int, 物料编号 nvarchar(20), 生产数量 decimal(18,4),
		预开工日 datetime, 预完工日 datetime, 销售订单号 nvarchar(20), 销售订单行号 int, 领料仓库 nvarchar(50))

	INSERT INTO #lines (生产订单号, 行号, 物料编号, 生产数量, 预开工日, 预完工日, 销售订单号, 销售订单行号, 领料仓库)
	SELECT l.生产订单号, l.行号, l.物料编号, l.生产数量, l.预开工日, l.预完工日, l.销售订单号, l.销售订单行号, l.领料仓库
	FROM #cand l
	WHERE NOT EXISTS (SELECT * FROM 生产控制_任务工序 t WHERE t.生产订单号 = l.生产订单号 AND t.生产订单行号 = l.行号)

	SELECT @count = COUNT(*) FROM #lines
	IF @count = 0
	BEGIN
		RAISERROR('指定范围内没有可以下达的生产订单（订单不存在、已经下达、不在开工日期范围内或物料没有工艺路线）', 16, 1)
		RETURN 1
	END

	-- 工序：订单物料的工艺路线
	CREATE TABLE #ops (
		生产订单号 nvarchar(20), 生产订单行号 int, 工序号 int, 工序名称 nvarchar(100),
		工作中心 nvarchar(20), 单件工时 decimal(18,4), 准备工时 decimal(18,4), 工艺编号 uniqueidentifier)

	INSERT INTO #ops (生产订单号, 生产订单行号, 工序号, 工序名称, 工作中心, 单件工时, 准备工时, 工艺编号)
	SELECT l.生产订单号, l.行号, r.工序号,
		ISNULL((SELECT MIN(s.工序编号) FROM 工艺路线_工序隶属 s WHERE s.工序名称 = r.工序名称 AND s.工作中心 = r.工作中心编号),
			ISNULL((SELECT MIN(s.工序编号) FROM 工艺路线_工序隶属 s WHERE s.工序名称 = r.工序名称), r.工序名称)),
		r.工作中心编号, ISNULL(r.单件工时, 0), ISNULL(r.准备工时, 0), r.自动编号
	FROM #lines l, 工艺路线_工艺文件 r
	WHERE r.物料编号 = l.物料编号

	INSERT INTO 生产控制_任务工序 (生产订单号, 生产订单行号, 工序号, 工序行号, 工序名称, 物料编号, 生产数量, 完成数量, 是否完工,
		预计开工日, 预计完工日, 预开工日负荷, 预完工日负荷, 准备批数, 制造批量, 单件工时, 准备工时, 搬运工时, 完成工时,
		创建人, 创建日期, 修改人, 修改日期)
	SELECT o.生产订单号, o.生产订单行号, o.工序号, o.工序号, o.工序名称, l.物料编号, l.生产数量, 0, 'N',
		l.预开工日, l.预完工日, '0', '0', 1, l.生产数量, o.单件工时, o.准备工时, 0, 0,
		@user, @v_modifydate, @user, @v_modifydate
	FROM #ops o, #lines l
	WHERE l.生产订单号 = o.生产订单号 AND l.行号 = o.生产订单行号

	INSERT INTO 生产控制_任务关系 (生产订单号, 生产订单行号, 工序号, 工序名称, 前工序号, 前工序名称, 工序关联, 延迟时间, 主工序否)
	SELECT a.生产订单号, a.生产订单行号, a.工序号, a.工序名称, b.工序号, b.工序名称, 'FS', 0, 'Y'
	FROM #ops a, #ops b
	WHERE b.生产订单号 = a.生产订单号 AND b.生产订单行号 = a.生产订单行号
		AND b.工序号 = (SELECT MAX(c.工序号) FROM #ops c WHERE c.生产订单号 = a.生产订单号 AND c.生产订单行号 = a.生产订单行号 AND c.工序号 < a.工序号)

	INSERT INTO 生产控制_任务资源 (生产订单号, 生产订单行号, 工序号, 工序名称, 资源编号, 作业工时, 准备工时, 主工序否)
	SELECT o.生产订单号, o.生产订单行号, o.工序号, o.工序名称, o.工作中心, o.单件工时, o.准备工时, 'Y'
	FROM #ops o
	WHERE o.工作中心 IS NOT NULL AND o.工作中心 <> ''

	-- 用料：产品结构中在预开工日有效的子项，挂在相关工序上（没有相关工序时挂在第一道工序上）
	CREATE TABLE #mats (
		生产订单号 nvarchar(20), 生产订单行号 int, 工序号 int, 子项编号 nvarchar(20), 仓库编号 nvarchar(50),
		基本用量 decimal(18,4), 数量 decimal(18,4))

	INSERT INTO #mats (生产订单号, 生产订单行号, 工序号, 子项编号, 仓库编号, 基本用量, 数量)
	SELECT l.生产订单号, l.行号,
		ISNULL((SELECT MIN(o.工序号) FROM #ops o WHERE o.生产订单号 = l.生产订单号 AND o.生产订单行号 = l.行号 AND o.工艺编号 = b.相关工序),
			(SELECT MIN(o.工序号) FROM #ops o WHERE o.生产订单号 = l.生产订单号 AND o.生产订单行号 = l.行号)),
		b.子项编号,
		ISNULL(l.领料仓库, ISNULL((SELECT MIN(g.缺省仓库) FROM 物料档案_基本档案 g WHERE g.物料编号 = b.子项编号), '')),
		ISNULL(b.使用数量, ISNULL(b.构成数量, 0)), l.生产数量 * ISNULL(b.使用数量, ISNULL(b.构成数量, 0))
	FROM #lines l, 产品结构_结构文件 b
	WHERE b.父项编号 = l.物料编号
		AND (b.生效日期 IS NULL OR b.生效日期 <= l.预开工日)
		AND (b.失效日期 IS NULL OR b.失效日期 > l.预开工日)

	INSERT INTO 生产控制_任务用料 (生产订单号, 生产订单行号, 工序号, 工序名称, 子项编号, 父项编号, 批次编号, 仓库编号, 数量1, 数量2)
	SELECT m.生产订单号, m.生产订单行号, m.工序号, o.工序名称, m.子项编号, l.物料编号, '', m.仓库编号, m.数量, 0
	FROM #mats m, #ops o, #lines l
	WHERE o.生产订单号 = m.生产订单号 AND o.生产订单行号 = m.生产订单行号 AND o.工序号 = m.工序号
		AND l.生产订单号 = m.生产订单号 AND l.行号 = m.生产订单行号

	-- 订单行的用料需求：限额领料、供需展开和已分配数量
	CREATE TABLE #req (
		生产订单号 nvarchar(20), 生产订单行号 int, 子项编号 nvarchar(20), 仓库编号 nvarchar(50),
		基本用量 decimal(18,4), 数量 decimal(18,4))

	INSERT INTO #req (生产订单号, 生产订单行号, 子项编号, 仓库编号, 基本用量, 数量)
	SELECT m.生产订单号, m.生产订单行号, m.子项编号, m.仓库编号, SUM(m.基本用量), SUM(m.数量)
	FROM #mats m
	GROUP BY m.生产订单号, m.生产订单行号, m.子项编号, m.仓库编号

	INSERT INTO 生产控制_限额领料 (子项编号, 批次编号, 领料仓库, 销售订单号, 销售订单行号, 生产订单号, 生产订单行号,
		应领数量, 已领数量, 审核日期, 需求日期, 基本用量, 使用数量, 反冲件)
	SELECT q.子项编号, '', q.仓库编号, l.销售订单号, l.销售订单行号, q.生产订单号, q.生产订单行号,
		q.数量, 0, l.预开工日, l.预开工日, q.基本用量, q.数量,
		ISNULL((SELECT MIN(c.反冲件) FROM 物料档案_控制档案 c WHERE c.物料编号 = q.子项编号), 'N')
	FROM #req q, #lines l
	WHERE l.生产订单号 = q.生产订单号 AND l.行号 = q.生产订单行号
		AND NOT EXISTS (SELECT * FROM 生产控制_限额领料 x WHERE x.生产订单号 = q.生产订单号 AND x.生产订单行号 = q.生产订单行号 AND x.子项编号 = q.子项编号)

	INSERT INTO 计划管理_供需展开 (物料编号, 供需日期, 优先级别, 令单形态, 预测单号, 预测行号, 审核单号, 审核行号, 审核日期,
		MPS件, 令单原量, 令单余量)
	SELECT q.子项编号, l.预开工日, 0, '5', l.销售订单号, l.销售订单行号, q.生产订单号, q.生产订单行号, l.预开工日,
		'N', q.数量, q.数量
	FROM #req q, #lines l
	WHERE l.生产订单号 = q.生产订单号 AND l.行号 = q.生产订单行号

	UPDATE 仓储库存_物料数量 SET 分配数量 = ISNULL(仓储库存_物料数量.分配数量, 0) + q.数量
	FROM 仓储库存_物料数量, #req q
	WHERE 仓储库存_物料数量.物料编号 = q.子项编号 AND 仓储库存_物料数量.仓库编号 = q.仓库编号
		AND 仓储库存_物料数量.批次编号 = ''

	RETURN 0
END
GO

-- pr_sfc60300: bring the shop tasks of the released order lines from (@v_startdocno, @v_startdocseq) to
-- (@v_enddocno, @v_enddocseq) in line with their reviewed orders after an order changed: the operations
-- take the order's 物料编号 and quantity (and, while not finished, its planned days); each task material,
-- the line's 限额领料 and its 计划管理_供需展开 rows ('5') change in proportion to the quantity, and
-- 仓储库存_物料数量.分配数量 by the difference. @v_code is '1' (the page sends nothing else).
-- Raises an error when no line in the range has been released.
CREATE PROCEDURE pr_sfc60300
	@v_code char(1),
	@v_startdocno char(9),
	@v_startdocseq smallint,
	@v_enddocno char(9),
	@v_enddocseq smallint,
	@v_modifydate datetime,
	@v_modifyuser char(10)
AS
BEGIN
	DECLARE @startno nvarchar(20)
	DECLARE @endno nvarchar(20)
	DECLARE @user nvarchar(10)
	DECLARE @count int

	SET @startno = RTRIM(ISNULL(@v_startdocno, ''))
	SET @endno = RTRIM(ISNULL(@v_enddocno, ''))
	SET @user = RTRIM(ISNULL(@v_modifyuser, ''))

	CREATE TABLE #lines (
		生产订单号 nvarchar(20), 行号 int, 物料编号 nvarchar(20), 新数量 decimal(18,4), 原数量 decimal(18,4),
		预开工日 datetime, 预完工日 datetime)

	INSERT INTO #lines (生产订单号, 行号, 物料编号, 新数量, 原数量, 预开工日, 预完工日)
	SELECT o.生产订单号, o.行号, o.物料编号, ISNULL(o.生产数量, 0),
		(SELECT MAX(ISNULL(t.生产数量, 0)) FROM 生产控制_任务工序 t WHERE t.生产订单号 = o.生产订单号 AND t.生产订单行号 = o.行号),
		o.预开工日, o.预完工日
	FROM 生产控制_已审订单 o
	WHERE (o.类型 = 'M' OR o.类型 = 'C') AND o.状态 <> '0' AND o.状态 <> '9'
		AND (o.生产订单号 > @startno OR (o.生产订单号 = @startno AND o.行号 >= @v_startdocseq))
		AND (o.生产订单号 < @endno OR (o.生产订单号 = @endno AND o.行号 <= @v_enddocseq))
		AND EXISTS (SELECT * FROM 生产控制_任务工序 t WHERE t.生产订单号 = o.生产订单号 AND t.生产订单行号 = o.行号)

	SELECT @count = COUNT(*) FROM #lines
	IF @count = 0
	BEGIN
		RAISERROR('指定范围内没有已经下达的生产订单', 16, 1)
		RETURN 1
	END

	-- 已分配数量按用料的增减调整
	CREATE TABLE #alloc (物料编号 nvarchar(20), 仓库编号 nvarchar(20), 批次编号 nvarchar(20), 增量 decimal(18,4))

	INSERT INTO #alloc (物料编号, 仓库编号, 批次编号, 增量)
	SELECT m.子项编号, m.仓库编号, m.批次编号, SUM(ISNULL(m.数量1, 0) * l.新数量 / l.原数量 - ISNULL(m.数量1, 0))
	FROM 生产控制_任务用料 m, #lines l
	WHERE m.生产订单号 = l.生产订单号 AND m.生产订单行号 = l.行号 AND l.原数量 > 0
	GROUP BY m.子项编号, m.仓库编号, m.批次编号

	UPDATE 仓储库存_物料数量 SET 分配数量 = ISNULL(仓储库存_物料数量.分配数量, 0) + a.增量
	FROM 仓储库存_物料数量, #alloc a
	WHERE 仓储库存_物料数量.物料编号 = a.物料编号 AND 仓储库存_物料数量.仓库编号 = a.仓库编号
		AND 仓储库存_物料数量.批次编号 = a.批次编号

	UPDATE 生产控制_任务用料 SET 数量1 = ISNULL(生产控制_任务用料.数量1, 0) * l.新数量 / l.原数量
	FROM 生产控制_任务用料, #lines l
	WHERE 生产控制_任务用料.生产订单号 = l.生产订单号 AND 生产控制_任务用料.生产订单行号 = l.行号 AND l.原数量 > 0

	UPDATE 生产控制_限额领料 SET 应领数量 = ISNULL(生产控制_限额领料.应领数量, 0) * l.新数量 / l.原数量,
		使用数量 = ISNULL(生产控制_限额领料.使用数量, 0) * l.新数量 / l.原数量
	FROM 生产控制_限额领料, #lines l
	WHERE 生产控制_限额领料.生产订单号 = l.生产订单号 AND 生产控制_限额领料.生产订单行号 = l.行号 AND l.原数量 > 0

	UPDATE 计划管理_供需展开 SET 令单原量 = ISNULL(计划管理_供需展开.令单原量, 0) * l.新数量 / l.原数量,
		令单余量 = ISNULL(计划管理_供需展开.令单余量, 0) * l.新数量 / l.原数量,
		供需日期 = l.预开工日, 审核日期 = l.预开工日
	FROM 计划管理_供需展开, #lines l
	WHERE 计划管理_供需展开.令单形态 = '5' AND 计划管理_供需展开.审核单号 = l.生产订单号
		AND 计划管理_供需展开.审核行号 = l.行号 AND l.原数量 > 0

	UPDATE 生产控制_任务工序 SET 物料编号 = l.物料编号, 生产数量 = l.新数量, 制造批量 = l.新数量,
		修改人 = @user, 修改日期 = @v_modifydate
	FROM 生产控制_任务工序, #lines l
	WHERE 生产控制_任务工序.生产订单号 = l.生产订单号 AND 生产控制_任务工序.生产订单行号 = l.行号

	UPDATE 生产控制_任务工序 SET 预计开工日 = l.预开工日, 预计完工日 = l.预完工日
	FROM 生产控制_任务工序, #lines l
	WHERE 生产控制_任务工序.生产订单号 = l.生产订单号 AND 生产控制_任务工序.生产订单行号 = l.行号
		AND ISNULL(生产控制_任务工序.是否完工, 'N') <> 'Y'

	RETURN 0
END
GO

-- 菜单：生产控制（1004）下的“车间任务”组和它的五个入口页面
INSERT INTO 基础信息_软件菜单 (组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 1004, N'车间任务', 20, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'生产订单下达、任务更新和车间任务的维护'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1004
GO

INSERT INTO 基础信息_软件菜单 (组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT g.菜单编号, N'生产订单下达', 1, 1, g.层次 + 1, N'Production/Working/create.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,300', N'', N'确定,帮助,退出', N'把一个范围内已审核的生产订单下达到车间，生成任务工序和用料'
FROM 基础信息_软件菜单 g WHERE g.组别 = 1004 AND g.菜单名称 = N'车间任务'
UNION ALL
SELECT g.菜单编号, N'任务更新', 2, 1, g.层次 + 1, N'Production/Working/update.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,260', N'', N'确定,帮助,退出', N'按修改后的已审订单更新车间任务'
FROM 基础信息_软件菜单 g WHERE g.组别 = 1004 AND g.菜单名称 = N'车间任务'
UNION ALL
SELECT g.菜单编号, N'车间任务维护', 3, 1, g.层次 + 1, N'Production/Working/editrole.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'选择,增加,修改,删除,帮助,退出', N'维护任务的工序、用料、资源和备注'
FROM 基础信息_软件菜单 g WHERE g.组别 = 1004 AND g.菜单名称 = N'车间任务'
UNION ALL
SELECT g.菜单编号, N'工序日期修改', 4, 1, g.层次 + 1, N'Production/Working/editdate.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,修改,保存,放弃,帮助,退出', N'修改任务工序的预计开工、完工日期、负荷和完工标志'
FROM 基础信息_软件菜单 g WHERE g.组别 = 1004 AND g.菜单名称 = N'车间任务'
UNION ALL
SELECT g.菜单编号, N'任务关系维护', 5, 1, g.层次 + 1, N'Production/Working/editworking.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,增加,修改,删除,保存,放弃,帮助,退出', N'维护任务中各工序之间的前后关系'
FROM 基础信息_软件菜单 g WHERE g.组别 = 1004 AND g.菜单名称 = N'车间任务'
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE ((m.组别 = 1004 AND m.菜单名称 = N'车间任务')
	OR m.组别 IN (SELECT g.菜单编号 FROM 基础信息_软件菜单 g WHERE g.组别 = 1004 AND g.菜单名称 = N'车间任务'))
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
