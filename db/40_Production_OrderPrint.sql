-- Production/OrderPrint (生产控制 / 生产订单打印): the menu rows of the folder's entry pages and the first
-- position's right to them: the group 3500 under 生产控制 1004 (db/30_data.sql) and its pages 3501-3507
-- (the code names no menu numbers; 3500-3599 are the Production print folders').
-- The jobs print printorder1, printyesorder1, printnoorder1-3, printlock1-3 and printcomplete1-5.rpt and
-- list 生产控制_已审订单, 生产控制_未审订单 and 生产控制_锁定母件: all in db/10_schema.sql.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3500, 1004, N'生产订单打印', 25, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'生产订单的打印和完工、锁定查询'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1004
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3501, 3500, N'打印生产订单', 1, 1, g.层次 + 1, N'Production/OrderPrint/printorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按生产订单号和预开工日范围打印已审核的生产订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3500
UNION ALL
SELECT 3502, 3500, N'打印已审订单', 2, 1, g.层次 + 1, N'Production/OrderPrint/printyesorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按订单号、开工/完工日、部门范围打印已审核的生产订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3500
UNION ALL
SELECT 3503, 3500, N'打印未审订单', 3, 1, g.层次 + 1, N'Production/OrderPrint/printnoorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按销售订单、物料或生产订单范围打印尚未审核的生产订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3500
UNION ALL
SELECT 3504, 3500, N'打印锁定订单', 4, 1, g.层次 + 1, N'Production/OrderPrint/printlock.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按生产订单、销售订单或物料范围打印锁定的母件订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3500
UNION ALL
SELECT 3505, 3500, N'打印完工报表', 5, 1, g.层次 + 1, N'Production/OrderPrint/printcomplete.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'打印,帮助,退出', N'按订单、销售订单、物料、预完工日或部门打印生产订单的完工情况'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3500
UNION ALL
SELECT 3506, 3500, N'完工查询', 6, 1, g.层次 + 1, N'Production/OrderPrint/querycomplete.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,帮助,退出', N'按订单、销售订单、物料或预完工日查询生产订单的完工情况'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3500
UNION ALL
SELECT 3507, 3500, N'锁定订单查询', 7, 1, g.层次 + 1, N'Production/OrderPrint/querylock.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,帮助,退出', N'按生产订单、销售订单或物料查询锁定的母件订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3500
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 3500 AND 3507
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
