-- Purchase/Money (采购管理 / 应付款): the procedures of the three payables jobs, the menu rows of the folder's entry
-- pages and the first position's right to them. The code names no menu numbers here: they take 38xx, in the group
-- 3800 under the 采购管理 group 1005 (db/30_data.sql).
--
-- A receipt document stands in 仓储库存_调整主表 (header: 业务编号, 单据编号, 验收日期, 业务单位 = 供应商编号, 状态) and
-- its lines in 仓储库存_调整子表. 业务编号 '6301' 验收单 (验收单应付确认), '6302' 直接收料 (直接收料应付), '6303' 验退单
-- (验退单应付). 状态 'CP' means the document has gone to payables (已转应付): the pages refuse to edit it.
-- The header values the pages set (付款条件, 货币名称, 汇率, 发票联式 '2' 二联式 / '3' 三联式 / '4' 收银机) are kept on
-- every line of the document; the header shows them from its first line.
-- Ranges: the pages send "0" for a blank start or end number, which leaves that end open.

-- 单据列表：验收单号, 单据日期, 应付标记
CREATE PROCEDURE CG_payable_list
	@code nvarchar(10),
	@startnum nvarchar(20),
	@endnum nvarchar(20)
AS
BEGIN
	SELECT m.单据编号 AS 验收单号, CONVERT(char(10), m.验收日期, 120) AS 单据日期, m.状态 AS 应付标记
	FROM 仓储库存_调整主表 m
	WHERE m.业务编号 = @code
		AND (@startnum = '0' OR @startnum = '' OR m.单据编号 >= @startnum)
		AND (@endnum = '0' OR @endnum = '' OR m.单据编号 <= @endnum)
	ORDER BY m.单据编号
END
GO

-- 单据表头：单号, 日期, 付款条件, 币别, 汇率, 发票联式, 供应商编号, 供应商简称, 状态 (the order main1 reads them in)
CREATE PROCEDURE CG_payable_head
	@code nvarchar(10),
	@docno nvarchar(20)
AS
BEGIN
	SELECT m.单据编号, CONVERT(char(10), m.验收日期, 120) AS 单据日期,
		(SELECT TOP 1 s.付款条件 FROM 仓储库存_调整子表 s WHERE s.业务编号 = m.业务编号 AND s.单据编号 = m.单据编号 ORDER BY s.行号) AS 付款条件,
		(SELECT TOP 1 s.货币名称 FROM 仓储库存_调整子表 s WHERE s.业务编号 = m.业务编号 AND s.单据编号 = m.单据编号 ORDER BY s.行号) AS 货币名称,
		(SELECT TOP 1 s.汇率 FROM 仓储库存_调整子表 s WHERE s.业务编号 = m.业务编号 AND s.单据编号 = m.单据编号 ORDER BY s.行号) AS 汇率,
		(SELECT TOP 1 s.发票联式 FROM 仓储库存_调整子表 s WHERE s.业务编号 = m.业务编号 AND s.单据编号 = m.单据编号 ORDER BY s.行号) AS 发票联式,
		m.业务单位 AS 供应商编号,
		(SELECT TOP 1 v.供应商简称 FROM 基础信息_供应商档案 v WHERE v.供应商编号 = m.业务单位) AS 供应商简称,
		m.状态
	FROM 仓储库存_调整主表 m
	WHERE m.业务编号 = @code AND m.单据编号 = @docno
END
GO

-- 单据表身 (the columns main2 binds by name; 本币不含税金额 = 金额 × 汇率)
CREATE PROCEDURE CG_payable_lines
	@code nvarchar(10),
	@docno nvarchar(20)
AS
BEGIN
	SELECT s.行号, s.物料编号, i.物料名称, i.物料规格, s.采购订单号, s.采购订单行号, s.库存单位,
		s.数量 AS 验收数量, s.单价 AS 不含税单价, s.含税单价, s.金额 AS 原币不含税金额,
		ISNULL(s.金额, 0) * ISNULL(s.汇率, 1) AS 本币不含税金额, s.税额, s.价税合计, s.原因码, s.发票号码,
		CONVERT(char(10), s.发票日期, 120) AS 发票日期, s.税率, s.业务编号, s.单据编号
	FROM 仓储库存_调整子表 s LEFT JOIN 物料档案_基本档案 i ON i.物料编号 = s.物料编号
	WHERE s.业务编号 = @code AND s.单据编号 = @docno
	ORDER BY s.行号
END
GO

CREATE PROCEDURE CG_comeinconfirm_left_showall
AS
BEGIN
	EXEC CG_payable_list '6301', '0', '0'
END
GO

CREATE PROCEDURE CG_comeinconfirm_left_query
	@startnum nvarchar(9),
	@endnum nvarchar(9)
AS
BEGIN
	EXEC CG_payable_list '6301', @startnum, @endnum
END
GO

CREATE PROCEDURE CG_comeinconfirm_main1_show
	@docno nvarchar(9)
AS
BEGIN
	EXEC CG_payable_head '6301', @docno
END
GO

CREATE PROCEDURE CG_comeinconfirm_main2_show
	@docno nvarchar(9)
AS
BEGIN
	EXEC CG_payable_lines '6301', @docno
END
GO

CREATE PROCEDURE CG_directcomein_left_showall
AS
BEGIN
	EXEC CG_payable_list '6302', '0', '0'
END
GO

CREATE PROCEDURE CG_directcomein_left_query
	@startnum nvarchar(9),
	@endnum nvarchar(9)
AS
BEGIN
	EXEC CG_payable_list '6302', @startnum, @endnum
END
GO

CREATE PROCEDURE CG_directcomein_main1_show
	@docno nvarchar(9)
AS
BEGIN
	EXEC CG_payable_head '6302', @docno
END
GO

CREATE PROCEDURE CG_directcomein_main2_show
	@docno nvarchar(9)
AS
BEGIN
	EXEC CG_payable_lines '6302', @docno
END
GO

CREATE PROCEDURE CG_comeinuntread_left_showall
AS
BEGIN
	EXEC CG_payable_list '6303', '0', '0'
END
GO

CREATE PROCEDURE CG_comeinuntread_left_query
	@startnum nvarchar(9),
	@endnum nvarchar(9)
AS
BEGIN
	EXEC CG_payable_list '6303', @startnum, @endnum
END
GO

CREATE PROCEDURE CG_comeinuntread_main1_show
	@docno nvarchar(9)
AS
BEGIN
	EXEC CG_payable_head '6303', @docno
END
GO

CREATE PROCEDURE CG_comeinuntread_main2_show
	@docno nvarchar(9)
AS
BEGIN
	EXEC CG_payable_lines '6303', @docno
END
GO

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3800, 1005, N'应付款', 3, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'验收、验退和直接收料的应付款'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1005
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3803, 3800, N'验收单应付确认', 1, 1, g.层次 + 1, N'Purchase/Money/comeinconfirm.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,修改,保存,放弃,帮助,退出', N'给验收单定付款条件、币别、汇率、发票和单价'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3800
UNION ALL
SELECT 3804, 3800, N'验退单应付', 2, 1, g.层次 + 1, N'Purchase/Money/comeinuntread.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,修改,保存,放弃,帮助,退出', N'给验退单定付款条件、币别、汇率、发票和单价'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3800
UNION ALL
SELECT 3805, 3800, N'直接收料应付', 3, 1, g.层次 + 1, N'Purchase/Money/directcomein.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,修改,保存,放弃,帮助,退出', N'给直接收料单定付款条件、币别、汇率、发票和单价'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3800
UNION ALL
SELECT 3806, 3800, N'打印应付款', 4, 1, g.层次 + 1, N'Purchase/Money/printreceivables.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,300', N'', N'确定,帮助,退出', N'按供应商和验收日期打印应付款'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3800
UNION ALL
SELECT 3807, 3800, N'应付款', 5, 1, g.层次 + 1, N'Purchase/Money/receivables.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,300', N'', N'确定,帮助,退出', N'应付款报表'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3800
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE (m.菜单编号 = 3800 OR m.组别 = 3800)
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
