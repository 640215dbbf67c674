-- Production/MaterielPrint (生产控制 / 领料打印查询): the menu rows of the folder's entry pages (3620-3625) and the first position's right to them.
SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3620, 1004, N'领料打印查询', 32, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'限额领料单、备料单、领料需求的打印和查询'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1004
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3621, 3620, N'打印限额领料单', 1, 1, g.层次 + 1, N'Production/MaterielPrint/printorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'700,450', N'', N'打印,帮助,退出', N'按范围打印限额领料单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3620
UNION ALL
SELECT 3622, 3620, N'打印备料单', 2, 1, g.层次 + 1, N'Production/MaterielPrint/printstock.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'700,450', N'', N'打印,帮助,退出', N'打印生产订单的备料单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3620
UNION ALL
SELECT 3623, 3620, N'打印领料需求', 3, 1, g.层次 + 1, N'Production/MaterielPrint/printwant.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'700,450', N'', N'打印,帮助,退出', N'分项打印领料需求'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3620
UNION ALL
SELECT 3624, 3620, N'限额领料查询', 4, 1, g.层次 + 1, N'Production/MaterielPrint/queryorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,帮助,退出', N'查询生产订单的限额领料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3620
UNION ALL
SELECT 3625, 3620, N'领料需求查询', 5, 1, g.层次 + 1, N'Production/MaterielPrint/querywant.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,帮助,退出', N'查询生产订单的领料需求'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3620
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 3620 AND 3625
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
