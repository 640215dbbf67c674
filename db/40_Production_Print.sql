-- Production/Print (生产控制 / 生产报表): the menu rows of the folder's entry pages and the first
-- position's right to them: the group 3520 under 生产控制 1004 (db/30_data.sql) and its pages 3521-3526
-- (the code names no menu numbers; 3500-3599 are the Production print folders').
-- The jobs print CrystalReport1/3/4/6.rpt over 生产控制_工序完工, 生产控制_工序不良 and 生产控制_任务工序
-- and pick from 生产控制_已审订单, 生产控制_工序外协 and 工艺路线_工序隶属: all in db/10_schema.sql.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3520, 1004, N'生产报表', 30, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'生产订单、车间任务和工序的报表打印'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1004
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3521, 3520, N'打印工序日程', 1, 1, g.层次 + 1, N'Production/Print/roledate.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按生产订单范围打印某日以后开工的未完工工序'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3520
UNION ALL
SELECT 3522, 3520, N'打印效率报表', 2, 1, g.层次 + 1, N'Production/Print/Efficiency.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按单据日期和工作中心范围打印工序完工的效率'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3520
UNION ALL
SELECT 3523, 3520, N'打印工序外协单', 3, 1, g.层次 + 1, N'Production/Print/docno.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'400,300', N'', N'确定,取消', N'按单据编号选择工序外协单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3520
UNION ALL
SELECT 3524, 3520, N'打印完工单', 4, 1, g.层次 + 1, N'Production/Print/rolebill.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按单据日期和生产订单范围打印工序完工单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3520
UNION ALL
SELECT 3525, 3520, N'打印工序异常', 5, 1, g.层次 + 1, N'Production/Print/roleexception.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按单据日期和工序范围打印工序不良'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3520
UNION ALL
SELECT 3526, 3520, N'打印工序用料', 6, 1, g.层次 + 1, N'Production/Print/rolemateriel.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'打印工序用料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3520
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 3520 AND 3526
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
