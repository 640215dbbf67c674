-- Purchase/Order (采购管理 / 采购订单): the procedures the folder calls, the menu rows of its entry pages and
-- the first position's right to them.
--
-- 状态 of a purchase order (采购进货_订单主表 and its lines in 采购进货_订单子表): 'NA' not yet approved,
-- 'OP' approved and open (auditingorder_main sets NA -> OP), 'LK' locked, 'CL' closed.
--   采购订单审核 (CG_auditingpurchase1/2, CG_auditingorder_*): NA -> OP.
--   采购订单加锁/解锁 (CG_lockofforder): type '5' locks NA orders (-> LK), '4' unlocks them (LK -> NA).
--   锁定订单审核 (CG_auditinglockorder): LK -> OP.
-- 计划管理_供需主表 rows of purchase plans: 状态 'L' locked, 'LA' locked and approved (CG_auditinglockplan).
-- Ranges: the pages send "0" for a blank start or end number and 1800-1-1 for a blank date; "0" and 1800-1-1
-- leave that end of the range open. Date ranges apply to the order's 输入日期 (plan: 供需日期).
-- The processing procedures return 0 when they changed rows, 99998 when nothing was in the range and 99999
-- when the update failed (the pages' messages 处理成功 / 无处理数据 / 更新数据库出错).

-- 订单号范围内、预交日期范围内、状态为 @from 的订单改为 @to
CREATE PROCEDURE CG_purchase_setstate
	@startno nvarchar(20),
	@endno nvarchar(20),
	@startdate datetime,
	@enddate datetime,
	@from nvarchar(10),
	@to nvarchar(10)
AS
BEGIN
	CREATE TABLE #o (采购订单号 nvarchar(20))
	INSERT INTO #o (采购订单号)
	SELECT DISTINCT m.采购订单号 FROM 采购进货_订单主表 m
	WHERE m.状态 = @from
		AND (@startno = '0' OR @startno = '' OR m.采购订单号 >= @startno)
		AND (@endno = '0' OR @endno = '' OR m.采购订单号 <= @endno)
		AND (@startdate <= '1800-01-01' OR m.输入日期 >= @startdate)
		AND (@enddate <= '1800-01-01' OR m.输入日期 <= @enddate)
	IF NOT EXISTS (SELECT * FROM #o)
		RETURN 99998
	UPDATE 采购进货_订单子表 SET 状态 = @to WHERE 状态 = @from AND 采购订单号 IN (SELECT 采购订单号 FROM #o)
	IF @@ERROR <> 0 RETURN 99999
	UPDATE 采购进货_订单主表 SET 状态 = @to WHERE 状态 = @from AND 采购订单号 IN (SELECT 采购订单号 FROM #o)
	IF @@ERROR <> 0 RETURN 99999
	RETURN 0
END
GO

-- 锁定订单审核：锁定的订单 (LK) 审核为开立 (OP)
CREATE PROCEDURE CG_auditinglockorder
	@v_startdate datetime,
	@v_enddate datetime,
	@v_startdocno nchar(9),
	@v_enddocno nchar(9),
	@v_type char(1),
	@v_modifydate datetime,
	@v_modifyuser nchar(10)
AS
BEGIN
	DECLARE @r int
	EXEC @r = CG_purchase_setstate @v_startdocno, @v_enddocno, @v_startdate, @v_enddate, 'LK', 'OP'
	RETURN @r
END
GO

-- 锁定计划审核：锁定的计划行 (L) 审核 (LA)，计划单号范围、供需日期范围
CREATE PROCEDURE CG_auditinglockplan
	@v_startdate datetime,
	@v_enddate datetime,
	@v_startdocno nchar(9),
	@v_enddocno nchar(9),
	@v_type char(1),
	@v_modifydate datetime,
	@v_modifyuser nchar(10)
AS
BEGIN
	DECLARE @n int
	DECLARE @startno nvarchar(20)
	DECLARE @endno nvarchar(20)
	SET @startno = RTRIM(@v_startdocno)
	SET @endno = RTRIM(@v_enddocno)
	SELECT @n = COUNT(*) FROM 计划管理_供需主表
	WHERE 状态 = 'L'
		AND (@startno = '0' OR 计划单号 >= @startno) AND (@endno = '0' OR 计划单号 <= @endno)
		AND (@v_startdate <= '1800-01-01' OR 供需日期 >= @v_startdate) AND (@v_enddate <= '1800-01-01' OR 供需日期 <= @v_enddate)
	IF @n = 0
		RETURN 99998
	UPDATE 计划管理_供需主表 SET 状态 = 'LA', 计划员 = ISNULL(@v_modifyuser, 计划员), 修改次数 = ISNULL(修改次数, 0) + 1
	WHERE 状态 = 'L'
		AND (@startno = '0' OR 计划单号 >= @startno) AND (@endno = '0' OR 计划单号 <= @endno)
		AND (@v_startdate <= '1800-01-01' OR 供需日期 >= @v_startdate) AND (@v_enddate <= '1800-01-01' OR 供需日期 <= @v_enddate)
	IF @@ERROR <> 0 RETURN 99999
	RETURN 0
END
GO

-- 采购订单审核（按销售订单号范围）：订单行的销售订单号在范围内、输入日期在范围内的未审核订单 NA -> OP
CREATE PROCEDURE CG_auditingpurchase1
	@v_startdocno nvarchar(9),
	@v_enddocno nvarchar(9),
	@v_startdate datetime,
	@v_enddate datetime,
	@v_modifydate datetime,
	@v_modifyuser nvarchar(10),
	@v_type char(1)
AS
BEGIN
	CREATE TABLE #o (采购订单号 nvarchar(20))
	INSERT INTO #o (采购订单号)
	SELECT DISTINCT s.采购订单号 FROM 采购进货_订单子表 s, 采购进货_订单主表 m
	WHERE m.采购订单号 = s.采购订单号 AND m.状态 = 'NA' AND s.销售订单号 >= @v_startdocno AND s.销售订单号 <= @v_enddocno
		AND (m.输入日期 IS NULL OR (m.输入日期 >= @v_startdate AND m.输入日期 <= @v_enddate))
	IF NOT EXISTS (SELECT * FROM #o)
		RETURN 99998
	UPDATE 采购进货_订单子表 SET 状态 = 'OP' WHERE 状态 = 'NA' AND 采购订单号 IN (SELECT 采购订单号 FROM #o)
	UPDATE 采购进货_订单主表 SET 状态 = 'OP' WHERE 状态 = 'NA' AND 采购订单号 IN (SELECT 采购订单号 FROM #o)
	IF @@ERROR <> 0 RETURN 99999
	RETURN 0
END
GO

-- 采购订单审核（按采购订单号范围）：NA -> OP
CREATE PROCEDURE CG_auditingpurchase2
	@v_startdocno nvarchar(9),
	@v_enddocno nvarchar(9),
	@v_startdate datetime,
	@v_enddate datetime,
	@v_modifydate datetime,
	@v_modifyuser nvarchar(10),
	@v_type char(1)
AS
BEGIN
	DECLARE @r int
	EXEC @r = CG_purchase_setstate @v_startdocno, @v_enddocno, @v_startdate, @v_enddate, 'NA', 'OP'
	RETURN @r
END
GO

-- 采购订单加锁 ('5': NA -> LK) / 解锁 ('4': LK -> NA)
CREATE PROCEDURE CG_lockofforder
	@startdate datetime,
	@enddate datetime,
	@startordernum nvarchar(9),
	@endordernum nvarchar(9),
	@type char(1)
AS
BEGIN
	DECLARE @r int
	IF @type = '5'
		EXEC @r = CG_purchase_setstate @startordernum, @endordernum, @startdate, @enddate, 'NA', 'LK'
	ELSE
		EXEC @r = CG_purchase_setstate @startordernum, @endordernum, @startdate, @enddate, 'LK', 'NA'
	RETURN @r
END
GO

-- 订单列表：状态为 @state（或 @state2）的订单，订单号范围内。列：采购订单号, 输入日期, 供应商, 供应商简称, 采购人员,
-- 货币名称, 税率, 状态（auditingorder_main 显示前七列，各 _left 页显示 采购订单号、输入日期、状态）
CREATE PROCEDURE CG_purchase_orderlist
	@startnum nvarchar(20),
	@endnum nvarchar(20),
	@state nvarchar(10),
	@state2 nvarchar(10)
AS
BEGIN
	SELECT m.采购订单号, m.输入日期, m.供应商, p.供应商简称, m.采购人员, m.货币名称, m.税率, m.状态
	FROM 采购进货_订单主表 m
	LEFT JOIN 基础信息_供应商档案 p ON p.供应商编号 = m.供应商
	WHERE (m.状态 = @state OR m.状态 = @state2)
		AND (@startnum = '0' OR @startnum = '' OR m.采购订单号 >= @startnum)
		AND (@endnum = '0' OR @endnum = '' OR m.采购订单号 <= @endnum)
	ORDER BY m.采购订单号
END
GO

CREATE PROCEDURE CG_auditingorder_showall
AS
BEGIN
	EXEC CG_purchase_orderlist '0', '0', 'NA', 'NA'
END
GO

CREATE PROCEDURE CG_auditingorder_query
	@ordernum1 char(9),
	@ordernum2 char(9)
AS
BEGIN
	EXEC CG_purchase_orderlist @ordernum1, @ordernum2, 'NA', 'NA'
END
GO

CREATE PROCEDURE CG_createorder_left_showall
AS
BEGIN
	EXEC CG_purchase_orderlist '0', '0', 'NA', 'NA'
END
GO

CREATE PROCEDURE CG_createorder_left_query
	@startnum nvarchar(9),
	@endnum nvarchar(9)
AS
BEGIN
	EXEC CG_purchase_orderlist @startnum, @endnum, 'NA', 'NA'
END
GO

CREATE PROCEDURE CG_lockonorder_left_showall
AS
BEGIN
	EXEC CG_purchase_orderlist '0', '0', 'LK', 'LK'
END
GO

CREATE PROCEDURE CG_lockonorder_left_query
	@startnum varchar(9),
	@endnum varchar(9)
AS
BEGIN
	EXEC CG_purchase_orderlist @startnum, @endnum, 'LK', 'LK'
END
GO

CREATE PROCEDURE CG_reworkorder_left_showall
AS
BEGIN
	EXEC CG_purchase_orderlist '0', '0', 'OP', 'OP'
END
GO

CREATE PROCEDURE CG_reworkorder_left_query
	@startnum nvarchar(9),
	@endnum nvarchar(9)
AS
BEGIN
	EXEC CG_purchase_orderlist @startnum, @endnum, 'OP', 'OP'
END
GO

CREATE PROCEDURE CG_reworkonorder_left_showall
AS
BEGIN
	EXEC CG_purchase_orderlist '0', '0', 'OP', 'OP'
END
GO

CREATE PROCEDURE CG_reworkonorder_left_query
	@startnum nvarchar(9),
	@endnum nvarchar(9)
AS
BEGIN
	EXEC CG_purchase_orderlist @startnum, @endnum, 'OP', 'OP'
END
GO

CREATE PROCEDURE CG_onofforder1_left_showall
AS
BEGIN
	EXEC CG_purchase_orderlist '0', '0', 'OP', 'CL'
END
GO

CREATE PROCEDURE CG_onofforder1_left_query
	@ordernum1 nvarchar(9),
	@ordernum2 nvarchar(9)
AS
BEGIN
	EXEC CG_purchase_orderlist @ordernum1, @ordernum2, 'OP', 'CL'
END
GO

-- 订单关闭/还原：订单号、供应商编号、供应商简称（onofforder1_main1 依次填入三个文本框）
CREATE PROCEDURE CG_onofforder1_main1_show
	@ordernum1 nvarchar(9)
AS
BEGIN
	SELECT m.采购订单号, m.供应商, p.供应商简称
	FROM 采购进货_订单主表 m
	LEFT JOIN 基础信息_供应商档案 p ON p.供应商编号 = m.供应商
	WHERE m.采购订单号 = @ordernum1
END
GO

-- 采购计划列表 (计划管理_供需主表)：
-- 预测单号, 预测行号, 物料编号, 计划量, 建议计划量, 计划员, 仓库编号, 供需日期, 优先级别, 审核单号
-- （editpurchase2/3_left、lockplan2_left 按这些列的位置取值）
CREATE PROCEDURE CG_purchase_planlist
	@mode char(1),
	@num1 nvarchar(20),
	@num2 nvarchar(20),
	@state nvarchar(10)
AS
BEGIN
	SELECT 预测单号, 预测行号, 物料编号, ISNULL(修改计划量, 建议计划量) AS 计划量, 建议计划量, 计划员, 仓库编号,
		供需日期, 优先级别, 审核单号,
		-- the names the plan grids bind (editpurchase2/3_left, lockplan2_left)
		预测单号 AS 销售订单号, 预测单号 AS 销售订单号码, 预测行号 AS 行号, ISNULL(修改计划量, 建议计划量) AS 未规划数量,
		供需日期 AS 预交日期, 审核行号, 低位代码
	FROM 计划管理_供需主表
	WHERE (@state = '' OR ISNULL(状态, '') = @state)
		AND (@mode = 'A'
			OR (@mode = 'M' AND (@num1 = '0' OR @num1 = '' OR 物料编号 >= @num1) AND (@num2 = '0' OR @num2 = '' OR 物料编号 <= @num2))
			OR (@mode = 'F' AND (@num1 = '0' OR @num1 = '' OR 预测单号 >= @num1) AND (@num2 = '0' OR @num2 = '' OR 预测单号 <= @num2)))
	ORDER BY 预测单号, 预测行号
END
GO

CREATE PROCEDURE CG_editpurchase2_showall
AS
BEGIN
	EXEC CG_purchase_planlist 'A', '0', '0', ''
END
GO

CREATE PROCEDURE CG_editpurchase2_query
	@num1 nvarchar(20),
	@num2 nvarchar(20)
AS
BEGIN
	EXEC CG_purchase_planlist 'M', @num1, @num2, ''
END
GO

CREATE PROCEDURE CG_editpurchase3_showall
AS
BEGIN
	EXEC CG_purchase_planlist 'A', '0', '0', ''
END
GO

CREATE PROCEDURE CG_editpurchase3_query
	@num1 nvarchar(9),
	@num2 nvarchar(9)
AS
BEGIN
	EXEC CG_purchase_planlist 'F', @num1, @num2, ''
END
GO

CREATE PROCEDURE CG_lockplan2_left_showall
AS
BEGIN
	EXEC CG_purchase_planlist 'A', '0', '0', 'L'
END
GO

CREATE PROCEDURE CG_lockplan2_left_query
	@startnum nvarchar(20),
	@endnum nvarchar(20)
AS
BEGIN
	EXEC CG_purchase_planlist 'M', @startnum, @endnum, 'L'
END
GO

-- 采购需求规划：editpurchase1_left 的各列（按位置取 2..11 列）；计划员范围、供需日期范围
CREATE PROCEDURE CG_editpurchase1_query
	@date1 datetime,
	@date2 datetime,
	@purchaser1 nvarchar(6),
	@purchaser2 nvarchar(6)
AS
BEGIN
	SELECT 计划员 AS 规划人员, 供需日期 AS 预交日期, 物料编号, 预测单号 AS 销售订单号, 预测行号 AS 行号,
		ISNULL(修改计划量, 建议计划量) AS 未规划数量, 仓库编号, 供需日期, 优先级别, 审核单号, 审核行号, 低位代码
	FROM 计划管理_供需主表
	WHERE (@purchaser1 = '0' OR @purchaser1 = '' OR 计划员 >= @purchaser1)
		AND (@purchaser2 = '0' OR @purchaser2 = '' OR 计划员 <= @purchaser2)
		AND (@date1 IS NULL OR @date1 <= '1800-01-01' OR 供需日期 >= @date1)
		AND (@date2 IS NULL OR @date2 <= '1800-01-01' OR 供需日期 <= @date2)
	ORDER BY 计划员, 物料编号, 供需日期
END
GO

CREATE PROCEDURE CG_editpurchase1_showall
AS
BEGIN
	EXEC CG_editpurchase1_query NULL, NULL, '0', '0'
END
GO

-- 锁定计划的查询对话框：单号、行号范围内还没有锁定的计划行（对话框只读第一行判断；lockplan1_left 列出它们）
CREATE PROCEDURE CG_lockplan1_left_query
	@startdocno nvarchar(9),
	@enddocno nvarchar(9),
	@startrow smallint,
	@endrow smallint
AS
BEGIN
	SELECT 预测单号, 预测行号, 物料编号, ISNULL(修改计划量, 建议计划量) AS 计划量, 供需日期, 状态,
		-- the names lockplan1_left binds
		预测单号 AS 销售订单号, 预测行号 AS 行号, ISNULL(修改计划量, 建议计划量) AS 未规划数量, 供需日期 AS 预交日期,
		计划员, 仓库编号, 优先级别, 审核单号, 审核行号, 低位代码
	FROM 计划管理_供需主表
	WHERE ISNULL(状态, '') NOT IN ('L', 'LA')
		AND 预测单号 >= @startdocno AND 预测单号 <= @enddocno
		AND (预测单号 <> @startdocno OR 预测行号 >= @startrow)
		AND (预测单号 <> @enddocno OR 预测行号 <= @endrow)
	ORDER BY 预测单号, 预测行号
END
GO

-- 重工计划：单号、行号范围内的计划行排进的、还没有审核（NA、LK）的采购订单行（查询对话框只读第一行判断；
-- reworkonplan_left 列出它们）；订单行的销售订单号、物料编号即计划行的预测单号、物料编号
CREATE PROCEDURE CG_reworkonplan_left_query
	@startproductionordernum nvarchar(9),
	@endproductionordernum nvarchar(9),
	@startrow int,
	@endrow int
AS
BEGIN
	SELECT s.采购订单号, s.采购订单行号 AS 行号, s.物料编号, s.数量, s.预交日期, s.供应商, s.货币名称, s.状态,
		p.预测单号 AS 计划单号, p.预测行号 AS 计划行号, ISNULL(p.修改计划量, p.建议计划量) AS 未规划数量
	FROM 计划管理_供需主表 p, 采购进货_订单子表 s
	WHERE s.销售订单号 = p.预测单号 AND s.物料编号 = p.物料编号 AND s.状态 IN ('NA', 'LK')
		AND p.预测单号 >= @startproductionordernum AND p.预测单号 <= @endproductionordernum
		AND (p.预测单号 <> @startproductionordernum OR p.预测行号 >= @startrow)
		AND (p.预测单号 <> @endproductionordernum OR p.预测行号 <= @endrow)
	ORDER BY s.采购订单号, s.采购订单行号
END
GO

-- Purchase/Order (采购管理 / 采购订单): the menu rows of the folder's entry pages and the first position's right
-- to them. The numbers are the ones the code passes for its pages (DBUtil.WriteLog: 186 采购订单录入); the others
-- take 37xx. 3700 is the group that holds them, under the 采购管理 group 1005 (db/30_data.sql).

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3700, 1005, N'采购订单', 2, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'采购订单的录入、审核、加锁、关闭和重工'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1005
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3702, 3700, N'锁定订单审核', 1, 1, g.层次 + 1, N'Purchase/Order/auditinglockorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,300', N'', N'取消,确定,帮助', N'按单号和日期范围审核锁定的采购订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
UNION ALL
SELECT 3703, 3700, N'锁定计划审核', 2, 1, g.层次 + 1, N'Purchase/Order/auditinglockplan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,300', N'', N'取消,确定,帮助', N'按单号和日期范围审核锁定的采购计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
UNION ALL
SELECT 3704, 3700, N'采购订单审核', 3, 1, g.层次 + 1, N'Purchase/Order/auditingorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,审核,帮助,退出', N'勾选未审核的采购订单并审核'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
UNION ALL
SELECT 3705, 3700, N'采购审核', 4, 1, g.层次 + 1, N'Purchase/Order/auditingpurchase.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,300', N'', N'确定,帮助,退出', N'选择按单号或日期范围审核采购订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
UNION ALL
SELECT 3706, 3700, N'采购订单审核(按单号)', 5, 1, g.层次 + 1, N'Purchase/Order/auditingpurchase1.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,300', N'', N'确定,帮助,退出', N'按销售订单号范围审核采购订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
UNION ALL
SELECT 3707, 3700, N'采购订单审核(按日期)', 6, 1, g.层次 + 1, N'Purchase/Order/auditingpurchase2.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,300', N'', N'确定,帮助,退出', N'按采购订单号范围审核采购订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
UNION ALL
SELECT 186, 3700, N'采购订单录入', 7, 1, g.层次 + 1, N'Purchase/Order/createorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,增加,修改,删除,保存,放弃,帮助,退出', N'录入、修改和删除采购订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
UNION ALL
SELECT 3708, 3700, N'采购订单修改', 8, 1, g.层次 + 1, N'Purchase/Order/editorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'采购订单修改'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
UNION ALL
SELECT 3709, 3700, N'采购需求规划', 9, 1, g.层次 + 1, N'Purchase/Order/editpurchase1.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,修改,保存,放弃,帮助,退出', N'修改采购需求的计划量'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
UNION ALL
SELECT 3710, 3700, N'储备件订货统计', 10, 1, g.层次 + 1, N'Purchase/Order/editpurchase2.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,修改,保存,放弃,帮助,退出', N'储备件订货统计'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
UNION ALL
SELECT 3711, 3700, N'储备件需求规划', 11, 1, g.层次 + 1, N'Purchase/Order/editpurchase3.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,修改,保存,放弃,帮助,退出', N'储备件需求规划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
UNION ALL
SELECT 3712, 3700, N'采购订单加锁/解锁', 12, 1, g.层次 + 1, N'Purchase/Order/lockofforder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,300', N'', N'取消,确定,帮助', N'按单号和日期范围给采购订单加锁或解锁'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
UNION ALL
SELECT 3713, 3700, N'锁定订单删除', 13, 1, g.层次 + 1, N'Purchase/Order/lockonorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,删除,帮助,退出', N'删除锁定的采购订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
UNION ALL
SELECT 3714, 3700, N'锁定计划', 14, 1, g.层次 + 1, N'Purchase/Order/lockplan1.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,修改,保存,放弃,帮助,退出', N'锁定采购计划行'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
UNION ALL
SELECT 3715, 3700, N'锁定计划修改', 15, 1, g.层次 + 1, N'Purchase/Order/lockplan2.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,修改,保存,放弃,帮助,退出', N'修改锁定的采购计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
UNION ALL
SELECT 3716, 3700, N'采购订单关闭/还原', 16, 1, g.层次 + 1, N'Purchase/Order/onofforder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,300', N'', N'确定,帮助,退出', N'选择关闭/还原采购订单的方式'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
UNION ALL
SELECT 3717, 3700, N'采购订单关闭/还原(按订单)', 17, 1, g.层次 + 1, N'Purchase/Order/onofforder1.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,帮助,退出', N'按订单关闭或还原采购订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
UNION ALL
SELECT 3718, 3700, N'采购订单关闭/还原(按行)', 18, 1, g.层次 + 1, N'Purchase/Order/onofforder2.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,修改,保存,帮助,退出', N'按订单行关闭或还原采购订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
UNION ALL
SELECT 3719, 3700, N'采购订单重工', 19, 1, g.层次 + 1, N'Purchase/Order/reworkonorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,修改,帮助,退出', N'修改已审核的采购订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
UNION ALL
SELECT 3720, 3700, N'重工计划', 20, 1, g.层次 + 1, N'Purchase/Order/reworkonplan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,修改,保存,帮助,退出', N'采购计划重工'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
UNION ALL
SELECT 3721, 3700, N'采购订单删除/重工', 21, 1, g.层次 + 1, N'Purchase/Order/reworkorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,删除,帮助,退出', N'删除或重工采购订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3700
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE (m.菜单编号 = 3700 OR m.组别 = 3700)
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
