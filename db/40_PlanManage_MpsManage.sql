-- PlanManage/MpsManage and PlanManage/MpsCount (计划管理 / 主生产计划, MPS需求展开): the menu rows of the
-- two folders' entry pages, the first position's right to them and what their jobs read that db/ lacks.
-- The code passes no menu numbers for these pages: 3000 主生产计划 (MpsManage) and 3010 MPS需求展开
-- (MpsCount) are the groups under 计划管理 1003 (db/30_data.sql), their entries 3001-3009 and 3011-3015.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3000, 1003, N'主生产计划', 1, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'MPS参数、计算、确定和查询'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1003
UNION ALL
SELECT 3010, 1003, N'MPS需求展开', 2, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'按销售订单和预测展开需求，生成自制、委外和采购计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1003
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3001, 3000, N'MPS物料参数设置', 1, 1, g.层次 + 1, N'PlanManage/MpsManage/parameter.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'保存,帮助,退出', N'逐个物料设置MPS计划参数'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3000
UNION ALL
SELECT 3002, 3000, N'MPS批量参数设置', 2, 1, g.层次 + 1, N'PlanManage/MpsManage/batch.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'保存,帮助,退出', N'按条件成批设置物料的MPS计划参数'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3000
UNION ALL
SELECT 3003, 3000, N'MPS计算', 3, 1, g.层次 + 1, N'PlanManage/MpsManage/mpscount.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'计算,帮助,退出', N'按预测和订单计算主生产计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3000
UNION ALL
SELECT 3004, 3000, N'确定MPS订货', 4, 1, g.层次 + 1, N'PlanManage/MpsManage/mpsmenu.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'对照预测确定MPS订货'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3000
UNION ALL
SELECT 3005, 3000, N'确定MPS计划', 5, 1, g.层次 + 1, N'PlanManage/MpsManage/mpsedit.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'修改并确定主生产计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3000
UNION ALL
SELECT 3006, 3000, N'MPS确认', 6, 1, g.层次 + 1, N'PlanManage/MpsManage/MpsAgree.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'保存,帮助,退出', N'确认主生产计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3000
UNION ALL
SELECT 3007, 3000, N'主生产计划浏览', 7, 1, g.层次 + 1, N'PlanManage/MpsManage/mpsplan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'按物料浏览主生产计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3000
UNION ALL
SELECT 3008, 3000, N'MPS查询', 8, 1, g.层次 + 1, N'PlanManage/MpsManage/mpsquery.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询主生产计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3000
UNION ALL
SELECT 3009, 3000, N'综合计划', 9, 1, g.层次 + 1, N'PlanManage/MpsManage/mpssyntheticplan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'综合计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3000
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3011, 3010, N'MPS需求展开计算', 1, 1, g.层次 + 1, N'PlanManage/MpsCount/countdemand.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'确定,帮助,退出', N'按销售订单或预测单展开需求，生成计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3010
UNION ALL
SELECT 3012, 3010, N'需求查询', 2, 1, g.层次 + 1, N'PlanManage/MpsCount/querydemand.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询展开的需求'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3010
UNION ALL
SELECT 3013, 3010, N'计划查询', 3, 1, g.层次 + 1, N'PlanManage/MpsCount/queryplan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询自制、委外和采购计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3010
UNION ALL
SELECT 3014, 3010, N'打印需求', 4, 1, g.层次 + 1, N'PlanManage/MpsCount/printdemand.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'打印,帮助,退出', N'打印展开的需求'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3010
UNION ALL
SELECT 3015, 3010, N'打印计划', 5, 1, g.层次 + 1, N'PlanManage/MpsCount/printplan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'打印,帮助,退出', N'打印自制、委外和采购计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3010
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 3000 AND 3015
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO

-- 确定MPS计划 (mpsedit_rightnew) lists the items it plans. Both procedures return the columns the grid
-- shows (物料编号, 物料名称, 物料规格, 物料序号, 物料分类, 商品代码, 上次MPS计算时间) and 购制, which its
-- filter reads; @UserName is the signed-in account (Session["uid"]) and only an enabled account gets rows.
-- Base_Control_Employee: every item planned by MPS (物料档案_控制档案.计划方法 'MPS').
CREATE PROCEDURE Base_Control_Employee
	@UserName nvarchar(18)
AS
BEGIN
	SELECT b.物料编号, b.物料名称, b.物料规格, b.物料序号, b.物料分类, b.商品代码, c.上次MPS计算时间, b.购制
	FROM 物料档案_基本档案 b INNER JOIN 物料档案_控制档案 c ON b.物料编号 = c.物料编号
	WHERE c.计划方法 = 'MPS'
		AND EXISTS (SELECT * FROM 基础信息_用户口令 u WHERE u.用户帐号 = @UserName AND u.开关 = 1)
	ORDER BY b.物料编号
END
GO

-- UnconventionalMater (异常物料): the MPS items that the last demand run reported in 计划管理_例外报告.
CREATE PROCEDURE UnconventionalMater
	@UserName nvarchar(18)
AS
BEGIN
	SELECT b.物料编号, b.物料名称, b.物料规格, b.物料序号, b.物料分类, b.商品代码, c.上次MPS计算时间, b.购制
	FROM 物料档案_基本档案 b INNER JOIN 物料档案_控制档案 c ON b.物料编号 = c.物料编号
	WHERE c.计划方法 = 'MPS'
		AND EXISTS (SELECT * FROM 计划管理_例外报告 r WHERE r.物料编号 = b.物料编号)
		AND EXISTS (SELECT * FROM 基础信息_用户口令 u WHERE u.用户帐号 = @UserName AND u.开关 = 1)
	ORDER BY b.物料编号
END
GO
