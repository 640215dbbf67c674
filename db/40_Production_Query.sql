-- Production/Query (生产控制 / 工序查询): the menu rows of the folder's entry pages (3630-3633) and the first position's right to them.
SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3630, 1004, N'工序查询', 33, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'工序在制、用料和进度的查询'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1004
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3631, 3630, N'工序在制查询', 1, 1, g.层次 + 1, N'Production/Query/rolemaking.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,帮助,退出', N'查询工序的在制数量'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3630
UNION ALL
SELECT 3632, 3630, N'工序用料查询', 2, 1, g.层次 + 1, N'Production/Query/rolemateriel.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,帮助,退出', N'查询任务工序的用料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3630
UNION ALL
SELECT 3633, 3630, N'工序进度查询', 3, 1, g.层次 + 1, N'Production/Query/roleschedule.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,帮助,退出', N'查询生产订单各工序的进度'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3630
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 3630 AND 3633
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
