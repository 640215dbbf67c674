-- Production/Print (生产控制 / 生产报表): the menu rows of the folder's entry pages and the first
-- position's right to them. The 生产报表 group takes the next identity number under the 生产控制 group
-- 1004 (db/30_data.sql) and is looked up by its name; so do its pages.
-- 打印工序日程 (roledate.aspx) prints CrystalReport4.rpt over 生产控制_任务工序 and picks orders from
-- 生产控制_已审订单: both tables are in db/10_schema.sql.

INSERT INTO 基础信息_软件菜单 (组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 1004, N'生产报表', 30, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'生产订单、车间任务和工序的报表打印'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1004
GO

INSERT INTO 基础信息_软件菜单 (组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT g.菜单编号, N'打印工序日程', 1, 1, g.层次 + 1, N'Production/Print/roledate.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按生产订单范围打印某日以后开工的未完工工序'
FROM 基础信息_软件菜单 g WHERE g.组别 = 1004 AND g.菜单名称 = N'生产报表'
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE ((m.组别 = 1004 AND m.菜单名称 = N'生产报表')
	OR m.组别 IN (SELECT g.菜单编号 FROM 基础信息_软件菜单 g WHERE g.组别 = 1004 AND g.菜单名称 = N'生产报表'))
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
