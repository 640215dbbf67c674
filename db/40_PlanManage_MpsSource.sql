-- PlanManage/MpsSource (计划管理 / 产品预测): the menu rows of the folder's entry pages, the first
-- position's right to them and the procedures the pages call.
-- The code names no menu numbers for these pages: 2910 is the group under 计划管理 (1003), 2911-2918
-- its entries.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 2910, 1003, N'产品预测', 2, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'产品预测的录入、均化、关闭、还原和查询，提前期计算'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1003
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 2911, 2910, N'产品预测录入', 1, 1, g.层次 + 1, N'PlanManage/MpsSource/create.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,增加,增行,删行,修改,保存,删除,帮助,退出', N'录入规划品和MPS件的产品预测'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2910
UNION ALL
SELECT 2912, 2910, N'预测平均计算', 2, 1, g.层次 + 1, N'PlanManage/MpsSource/average.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'计算,帮助,退出', N'按品种结构展开产品预测'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2910
UNION ALL
SELECT 2913, 2910, N'关闭产品预测', 3, 1, g.层次 + 1, N'PlanManage/MpsSource/closeorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,关闭,帮助,退出', N'关闭产品预测'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2910
UNION ALL
SELECT 2914, 2910, N'还原产品预测', 4, 1, g.层次 + 1, N'PlanManage/MpsSource/revertorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,还原,帮助,退出', N'还原已关闭的产品预测'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2910
UNION ALL
SELECT 2915, 2910, N'预测关闭/还原切换', 5, 1, g.层次 + 1, N'PlanManage/MpsSource/onoff.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'关闭,还原,帮助,退出', N'在关闭和还原产品预测之间切换'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2910
UNION ALL
SELECT 2916, 2910, N'产品预测查询', 6, 1, g.层次 + 1, N'PlanManage/MpsSource/query.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,帮助,退出', N'产品预测与销售订单对照查询'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2910
UNION ALL
SELECT 2917, 2910, N'提前期计算', 7, 1, g.层次 + 1, N'PlanManage/MpsSource/date.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'计算,帮助,退出', N'计算物料的累计提前期'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2910
UNION ALL
SELECT 2918, 2910, N'物料清单查询', 8, 1, g.层次 + 1, N'PlanManage/MpsSource/itembill.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,帮助,退出', N'查询预测用的物料清单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2910
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 2910 AND 2918
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO

-- pr_average0101: brings the child forecasts (计划管理_子项预测) of the product forecasts of the items
-- from @v_spart to @v_epart (an empty bound leaves that side open) in line with the forecasts: a forecast
-- line without a number gets its item's code as 号码; each open ('OP') line stands for the children of
-- its item's product family (计划管理_品种结构), or for the item itself when it heads no family.
-- Closed or deleted lines leave no child forecast (the entry, close and revert pages call it after
-- each change).
CREATE PROCEDURE pr_average0101
	@v_spart nvarchar(20),
	@v_epart nvarchar(20)
AS
BEGIN
	UPDATE 计划管理_产品预测 SET 号码 = 物料编号
	WHERE (号码 IS NULL OR 号码 = '')
		AND (@v_spart = '' OR 物料编号 >= @v_spart) AND (@v_epart = '' OR 物料编号 <= @v_epart)

	DELETE FROM 计划管理_子项预测
	WHERE (@v_spart = '' OR 号码 >= @v_spart) AND (@v_epart = '' OR 号码 <= @v_epart)

	INSERT INTO 计划管理_子项预测 (号码, 预测版本, 物料编号, 行号)
	SELECT f.号码, f.预测版本, s.子项编号, f.行号
	FROM 计划管理_产品预测 f, 计划管理_品种结构 s
	WHERE s.品种编号 = f.物料编号 AND f.状态 = 'OP'
		AND (@v_spart = '' OR f.物料编号 >= @v_spart) AND (@v_epart = '' OR f.物料编号 <= @v_epart)

	INSERT INTO 计划管理_子项预测 (号码, 预测版本, 物料编号, 行号)
	SELECT f.号码, f.预测版本, f.物料编号, f.行号
	FROM 计划管理_产品预测 f
	WHERE f.状态 = 'OP'
		AND NOT EXISTS (SELECT * FROM 计划管理_品种结构 s WHERE s.品种编号 = f.物料编号)
		AND (@v_spart = '' OR f.物料编号 >= @v_spart) AND (@v_epart = '' OR f.物料编号 <= @v_epart)
END
GO

-- pr_leadtime0101: the cumulative lead time of every item: its own MRP提前期 plus the longest
-- cumulative lead time of its components (产品结构_结构文件); the longest of all, with its item, is kept
-- in 计划管理_计划参数 (最长提前期, 物料编号) for 计划参数设置. A bill that loops stops after 100 rounds.
CREATE PROCEDURE pr_leadtime0101
AS
BEGIN
	DECLARE @changed int
	DECLARE @rounds int
	DECLARE @item nvarchar(20)
	DECLARE @lead int

	CREATE TABLE #lt (物料编号 nvarchar(20), 自身 int, 累计 int)
	INSERT INTO #lt (物料编号, 自身, 累计)
	SELECT 物料编号, ISNULL(MRP提前期, 0), ISNULL(MRP提前期, 0) FROM 物料档案_控制档案

	SET @rounds = 0
	SET @changed = 1
	WHILE @changed > 0 AND @rounds < 100
	BEGIN
		CREATE TABLE #next (物料编号 nvarchar(20), 累计 int)
		INSERT INTO #next (物料编号, 累计)
		SELECT l.物料编号, l.自身 + MAX(c.累计)
		FROM #lt l, 产品结构_结构文件 s, #lt c
		WHERE s.父项编号 = l.物料编号 AND c.物料编号 = s.子项编号
		GROUP BY l.物料编号, l.自身, l.累计
		HAVING l.自身 + MAX(c.累计) > l.累计

		SELECT @changed = COUNT(*) FROM #next
		UPDATE #lt SET 累计 = (SELECT n.累计 FROM #next n WHERE n.物料编号 = #lt.物料编号)
		WHERE 物料编号 IN (SELECT 物料编号 FROM #next)
		DROP TABLE #next
		SET @rounds = @rounds + 1
	END

	SELECT TOP 1 @item = 物料编号, @lead = 累计 FROM #lt ORDER BY 累计 DESC, 物料编号
	UPDATE 计划管理_计划参数 SET 最长提前期 = ISNULL(@lead, 0), 物料编号 = ISNULL(@item, '') WHERE 关键字 = '1'
END
GO

-- pr_nobill0201 (MrpPreparative/Nobill02, the list frame of 物料清单查询): the made items (购制 M or C)
-- in use that have no bill of materials, those whose code starts with @id when it is given.
CREATE PROCEDURE pr_nobill0201
	@id varchar(20)
AS
BEGIN
	SELECT b.物料编号, b.物料名称, c.计划方法, N'无物料清单' AS 说明内容
	FROM 物料档案_基本档案 b INNER JOIN 物料档案_控制档案 c ON c.物料编号 = b.物料编号
	WHERE b.购制 IN ('M', 'C') AND ISNULL(c.使用状态, 0) <> 4
		AND (@id = '' OR b.物料编号 LIKE @id + '%')
		AND NOT EXISTS (SELECT * FROM 产品结构_结构文件 s WHERE s.父项编号 = b.物料编号)
	ORDER BY b.物料编号
END
GO
