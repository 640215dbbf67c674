-- Quality/Report (质量管理 / 质量报表): the procedures the folder calls, the work table they fill, the menu
-- rows of the folder's entry pages and the first position's right to them. The 质量报表 group is 5210 under the 质量管理 group 1008
-- (db/30_data.sql), its pages 5211-5216 (the code names no menu numbers).
-- The pages hand Crystal Reports (CrystalReport1, 2, 9-12 ...) with their selection formulas to the shared
-- preview; the reports read 质量检验_检验主表/检验子表 and the work table below.

-- 质量检验_厂商排名: what pr_printranking01..04 leave for CrystalReport9..12, one row per supplier
-- (厂商类别 V) or subcontractor (S) of the inspections in the chosen ranges, 排名方式 the procedure's number.
CREATE TABLE [质量检验_厂商排名] (
	[排名方式] nvarchar(2) NULL,
	[厂商类别] nvarchar(10) NULL,
	[厂商编号] nvarchar(20) NULL,
	[检验批数] int NULL,
	[合格批数] int NULL,
	[到货数量] float NULL,
	[合格数量] float NULL,
	[不合格数量] float NULL,
	[退货数量] float NULL,
	[排名值] float NULL
)
GO

-- pr_printranking01: rank by lot acceptance (合格批数 / 检验批数, a lot counts as accepted when its
-- 判定结果 is OK or SA (特采)).
CREATE PROCEDURE pr_printranking01
	@startno char(9), @endno char(9), @startseq int, @endseq int,
	@startiqcdate datetime, @endiqcdate datetime,
	@startpart char(20), @endpart char(20), @startvendor char(8), @endvendor char(8), @vensub char(1)
AS
BEGIN
	DELETE FROM 质量检验_厂商排名 WHERE 排名方式 = '01'
	INSERT INTO 质量检验_厂商排名 (排名方式, 厂商类别, 厂商编号, 检验批数, 合格批数, 到货数量, 合格数量, 不合格数量, 退货数量, 排名值)
	SELECT '01', @vensub, 厂商编号, COUNT(*), SUM(CASE WHEN 判定结果 IN ('OK', 'SA') THEN 1 ELSE 0 END),
		SUM(ISNULL(到货数量, 0)), SUM(ISNULL(合格数量, 0)), SUM(ISNULL(不合格数量, 0)), SUM(ISNULL(退货数量, 0)),
		SUM(CASE WHEN 判定结果 IN ('OK', 'SA') THEN 1.0 ELSE 0 END) / COUNT(*)
	FROM 质量检验_检验主表
	WHERE 厂商类别 = @vensub AND 检验日期 >= @startiqcdate AND 检验日期 <= @endiqcdate
		AND ((检验单号 > @startno) OR (检验单号 = @startno AND 行号 >= @startseq))
		AND ((检验单号 < @endno) OR (检验单号 = @endno AND 行号 <= @endseq))
		AND 物料编号 >= @startpart AND 物料编号 <= @endpart
		AND 厂商编号 >= @startvendor AND 厂商编号 <= @endvendor
	GROUP BY 厂商编号
END
GO

-- pr_printranking02: rank by quantity acceptance (合格数量 / 到货数量).
CREATE PROCEDURE pr_printranking02
	@startno char(9), @endno char(9), @startseq int, @endseq int,
	@startiqcdate datetime, @endiqcdate datetime,
	@startpart char(20), @endpart char(20), @startvendor char(8), @endvendor char(8), @vensub char(1)
AS
BEGIN
	DELETE FROM 质量检验_厂商排名 WHERE 排名方式 = '02'
	INSERT INTO 质量检验_厂商排名 (排名方式, 厂商类别, 厂商编号, 检验批数, 合格批数, 到货数量, 合格数量, 不合格数量, 退货数量, 排名值)
	SELECT '02', @vensub, 厂商编号, COUNT(*), SUM(CASE WHEN 判定结果 IN ('OK', 'SA') THEN 1 ELSE 0 END),
		SUM(ISNULL(到货数量, 0)), SUM(ISNULL(合格数量, 0)), SUM(ISNULL(不合格数量, 0)), SUM(ISNULL(退货数量, 0)),
		CASE WHEN SUM(ISNULL(到货数量, 0)) = 0 THEN 0 ELSE SUM(ISNULL(合格数量, 0)) / SUM(ISNULL(到货数量, 0)) END
	FROM 质量检验_检验主表
	WHERE 厂商类别 = @vensub AND 检验日期 >= @startiqcdate AND 检验日期 <= @endiqcdate
		AND ((检验单号 > @startno) OR (检验单号 = @startno AND 行号 >= @startseq))
		AND ((检验单号 < @endno) OR (检验单号 = @endno AND 行号 <= @endseq))
		AND 物料编号 >= @startpart AND 物料编号 <= @endpart
		AND 厂商编号 >= @startvendor AND 厂商编号 <= @endvendor
	GROUP BY 厂商编号
END
GO

-- pr_printranking03: rank by rejected quantity (不合格数量).
CREATE PROCEDURE pr_printranking03
	@startno char(9), @endno char(9), @startseq int, @endseq int,
	@startiqcdate datetime, @endiqcdate datetime,
	@startpart char(20), @endpart char(20), @startvendor char(8), @endvendor char(8), @vensub char(1)
AS
BEGIN
	DELETE FROM 质量检验_厂商排名 WHERE 排名方式 = '03'
	INSERT INTO 质量检验_厂商排名 (排名方式, 厂商类别, 厂商编号, 检验批数, 合格批数, 到货数量, 合格数量, 不合格数量, 退货数量, 排名值)
	SELECT '03', @vensub, 厂商编号, COUNT(*), SUM(CASE WHEN 判定结果 IN ('OK', 'SA') THEN 1 ELSE 0 END),
		SUM(ISNULL(到货数量, 0)), SUM(ISNULL(合格数量, 0)), SUM(ISNULL(不合格数量, 0)), SUM(ISNULL(退货数量, 0)),
		SUM(ISNULL(不合格数量, 0))
	FROM 质量检验_检验主表
	WHERE 厂商类别 = @vensub AND 检验日期 >= @startiqcdate AND 检验日期 <= @endiqcdate
		AND ((检验单号 > @startno) OR (检验单号 = @startno AND 行号 >= @startseq))
		AND ((检验单号 < @endno) OR (检验单号 = @endno AND 行号 <= @endseq))
		AND 物料编号 >= @startpart AND 物料编号 <= @endpart
		AND 厂商编号 >= @startvendor AND 厂商编号 <= @endvendor
	GROUP BY 厂商编号
END
GO

-- pr_printranking04: rank by returned quantity (退货数量).
CREATE PROCEDURE pr_printranking04
	@startno char(9), @endno char(9), @startseq int, @endseq int,
	@startiqcdate datetime, @endiqcdate datetime,
	@startpart char(20), @endpart char(20), @startvendor char(8), @endvendor char(8), @vensub char(1)
AS
BEGIN
	DELETE FROM 质量检验_厂商排名 WHERE 排名方式 = '04'
	INSERT INTO 质量检验_厂商排名 (排名方式, 厂商类别, 厂商编号, 检验批数, 合格批数, 到货数量, 合格数量, 不合格数量, 退货数量, 排名值)
	SELECT '04', @vensub, 厂商编号, COUNT(*), SUM(CASE WHEN 判定结果 IN ('OK', 'SA') THEN 1 ELSE 0 END),
		SUM(ISNULL(到货数量, 0)), SUM(ISNULL(合格数量, 0)), SUM(ISNULL(不合格数量, 0)), SUM(ISNULL(退货数量, 0)),
		SUM(ISNULL(退货数量, 0))
	FROM 质量检验_检验主表
	WHERE 厂商类别 = @vensub AND 检验日期 >= @startiqcdate AND 检验日期 <= @endiqcdate
		AND ((检验单号 > @startno) OR (检验单号 = @startno AND 行号 >= @startseq))
		AND ((检验单号 < @endno) OR (检验单号 = @endno AND 行号 <= @endseq))
		AND 物料编号 >= @startpart AND 物料编号 <= @endpart
		AND 厂商编号 >= @startvendor AND 厂商编号 <= @endvendor
	GROUP BY 厂商编号
END
GO

-- pr_inv10160_inv80200: are there receipts to report the inspection status of? Purchase receipts (业务编号
-- 6101) when @txcode1 or @txcode2 is '6101', subcontract receipts (7301) likewise, dated from @recdate1 to
-- @recdate2. Returns one row: '0003' when there are, '0001' when not (the page then prints nothing).
CREATE PROCEDURE pr_inv10160_inv80200
	@recdate1 datetime,
	@recdate2 datetime,
	@txcode1 char(4),
	@txcode2 char(4)
AS
BEGIN
	IF EXISTS (SELECT * FROM 仓储库存_业务主表
		WHERE 业务编号 IN (@txcode1, @txcode2) AND 单据日期 >= @recdate1 AND 单据日期 <= @recdate2)
		SELECT '0003'
	ELSE
		SELECT '0001'
END
GO

SET IDENTITY_INSERT 基础信息_软件菜单 ON
INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5210, 1008, N'质量报表', 60, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'检验单、检验汇总、厂商检验和排名、检验状况、不良原因的报表打印'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

SET IDENTITY_INSERT 基础信息_软件菜单 ON
INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5211, 5210, N'打印检验单', 1, 1, g.层次 + 2, N'Quality/Report/printbill.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按日期和物料范围打印检验单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
UNION ALL
SELECT 5212, 5210, N'打印检验汇总', 2, 1, g.层次 + 2, N'Quality/Report/printcollect.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按日期和物料范围打印检验汇总'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
UNION ALL
SELECT 5213, 5210, N'打印厂商检验', 3, 1, g.层次 + 2, N'Quality/Report/printmanufacturer.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按厂商打印检验记录'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
UNION ALL
SELECT 5214, 5210, N'打印厂商排名', 4, 1, g.层次 + 2, N'Quality/Report/printranking.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'打印供应商和外协厂的质量排名'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
UNION ALL
SELECT 5215, 5210, N'打印检验状况', 5, 1, g.层次 + 2, N'Quality/Report/printstatus.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'打印采购和外协收料的检验状况'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
UNION ALL
SELECT 5216, 5210, N'打印不良原因', 6, 1, g.层次 + 2, N'Quality/Report/printwaster.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按原因打印不良和报废'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE (m.菜单编号 = 5210 OR m.组别 = 5210)
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
