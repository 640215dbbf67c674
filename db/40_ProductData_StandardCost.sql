-- ProductData/StandardCost (产品数据 / 标准成本): the menu rows of the folder's entry pages and the first
-- position's right to them.
-- The numbers are the ones the code uses for these pages: standardcost (the group's icon page) lists
-- group 78; DBUtil.WriteLog passes 79 当前成本维护, 81 工艺成本计算, 82 存货成本重置, 83 成本累计,
-- 84 滚动计划成本; costquery_top AdjustToolbar 80; costlog_top 376, reducecost_topnew 377,
-- differencecost_top 378. 成本检查 (costcheck) is named nowhere: 2800.
-- The group hangs under 产品数据 1002 (db/30_data.sql).
-- The tables and columns this folder uses are all in db/10_schema.sql.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 78, 1002, N'标准成本', 5, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'物料的当前成本、计划成本的维护、计算、累计和查询'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1002
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 79, 78, N'当前成本维护', 1, 1, g.层次 + 1, N'ProductData/StandardCost/costedit.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,保存,输出,打印,帮助,退出', N'维护物料的当前材料、人工、制造成本'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 78
UNION ALL
SELECT 81, 78, N'工艺成本计算', 2, 1, g.层次 + 1, N'ProductData/StandardCost/techcost.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'计算,帮助,退出', N'按工艺路线和工作中心费率计算人工、制造增值'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 78
UNION ALL
SELECT 83, 78, N'成本累计', 3, 1, g.层次 + 1, N'ProductData/StandardCost/sumcost.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'累计,帮助,退出', N'按产品结构逐层累计当前成本'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 78
UNION ALL
SELECT 377, 78, N'成本分解/累计', 4, 1, g.层次 + 1, N'ProductData/StandardCost/reducecost.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,设置,输出,打印,帮助,退出', N'按产品结构分解、累计物料的成本'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 78
UNION ALL
SELECT 84, 78, N'滚动计划成本', 5, 1, g.层次 + 1, N'ProductData/StandardCost/rollcost.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'滚动,帮助,退出', N'以当前成本替换计划成本'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 78
UNION ALL
SELECT 82, 78, N'存货成本重置', 6, 1, g.层次 + 1, N'ProductData/StandardCost/inventorycost.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'重置,帮助,退出', N'以标准成本重置存货成本'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 78
UNION ALL
SELECT 80, 78, N'成本查询', 7, 1, g.层次 + 1, N'ProductData/StandardCost/costquery.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,设置,输出,打印,帮助,退出', N'查询物料的当前成本和计划成本'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 78
UNION ALL
SELECT 378, 78, N'成本差异', 8, 1, g.层次 + 1, N'ProductData/StandardCost/differencecost.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,设置,输出,打印,帮助,退出', N'比较计划成本与当前成本的差异'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 78
UNION ALL
SELECT 376, 78, N'成本日志', 9, 1, g.层次 + 1, N'ProductData/StandardCost/costlog.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,设置,输出,打印,帮助,退出', N'查看成本的修改记录'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 78
UNION ALL
SELECT 2800, 78, N'成本检查', 10, 1, g.层次 + 1, N'ProductData/StandardCost/costcheck.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'检查,搜索,筛选,设置,输出,打印,帮助,退出', N'列出成本未建立的物料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 78
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 IN (78, 79, 80, 81, 82, 83, 84, 376, 377, 378, 2800)
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
