-- Production/Complete (生产控制 / 工序完工领料): the menu rows of the folder's entry pages (no number in the code: 3600-3605) and the first position's right to them.
SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3600, 1004, N'工序完工领料', 30, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'工序领料、退料、完工、异常和生产退料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1004
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3601, 3600, N'工序领料', 1, 1, g.层次 + 1, N'Production/Complete/rolemateriel.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'选择,增加,修改,删除,保存,放弃,帮助,退出', N'按任务工序向仓库领料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3600
UNION ALL
SELECT 3602, 3600, N'工序退料', 2, 1, g.层次 + 1, N'Production/Complete/roleuntread.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'选择,增加,修改,删除,保存,放弃,帮助,退出', N'把工序领用的物料退回仓库'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3600
UNION ALL
SELECT 3603, 3600, N'工序完工', 3, 1, g.层次 + 1, N'Production/Complete/rolecomplete.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'选择,增加,修改,删除,保存,放弃,帮助,退出', N'按生产订单报告工序完工数量'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3600
UNION ALL
SELECT 3604, 3600, N'工序异常', 4, 1, g.层次 + 1, N'Production/Complete/roleexception.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'选择,增加,修改,删除,保存,放弃,帮助,退出', N'报告工序的异常和不良数量'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3600
UNION ALL
SELECT 3605, 3600, N'退料(生产)', 5, 1, g.层次 + 1, N'Production/Complete/materieluntread.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'700,400', N'', N'确定,帮助,退出', N'把生产订单未用完的物料退回仓库'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3600
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 3600 AND 3605
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
