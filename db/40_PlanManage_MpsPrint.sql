-- PlanManage/MpsPrint (计划管理 / 计划打印查询): the menu rows of the folder's entry pages, the first
-- position's right to them, and the procedures its jobs read that db/ lacks.
-- The code passes no menu numbers for these pages: group 3300 计划打印查询 under 计划管理 1003, entries
-- 3301-3311.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3300, 1003, N'计划打印查询', 7, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'MPS/MRP计划的打印和查询'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1003
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3301, 3300, N'打印预测消抵', 1, 1, g.层次 + 1, N'PlanManage/MpsPrint/printdopeout.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'打印,帮助,退出', N'打印MPS预测消抵'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
UNION ALL
SELECT 3302, 3300, N'打印未来供需', 2, 1, g.层次 + 1, N'PlanManage/MpsPrint/printfuture.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'打印,帮助,退出', N'打印未来供需'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
UNION ALL
SELECT 3303, 3300, N'打印新计划', 3, 1, g.层次 + 1, N'PlanManage/MpsPrint/printnew.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'打印,帮助,退出', N'打印新计划订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
UNION ALL
SELECT 3304, 3300, N'打印逾期订单', 4, 1, g.层次 + 1, N'PlanManage/MpsPrint/printold.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'打印,帮助,退出', N'打印逾期订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
UNION ALL
SELECT 3305, 3300, N'打印供需追溯', 5, 1, g.层次 + 1, N'PlanManage/MpsPrint/printstalk.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,480', N'', N'打印,帮助,退出', N'打印供需追溯'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
UNION ALL
SELECT 3306, 3300, N'汇总查询', 6, 1, g.层次 + 1, N'PlanManage/MpsPrint/querycollect.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'按物料查询计划汇总'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
UNION ALL
SELECT 3307, 3300, N'未来供需查询', 7, 1, g.层次 + 1, N'PlanManage/MpsPrint/queryfuture.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询未来供需'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
UNION ALL
SELECT 3308, 3300, N'可承诺量查询', 8, 1, g.层次 + 1, N'PlanManage/MpsPrint/queryhow.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询可承诺量'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
UNION ALL
SELECT 3309, 3300, N'新计划查询', 9, 1, g.层次 + 1, N'PlanManage/MpsPrint/querynew.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询新计划订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
UNION ALL
SELECT 3310, 3300, N'逾期订单查询', 10, 1, g.层次 + 1, N'PlanManage/MpsPrint/queryold.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询逾期订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
UNION ALL
SELECT 3311, 3300, N'库存查询', 11, 1, g.层次 + 1, N'PlanManage/MpsPrint/querystore.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'查询计划用库存'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3300
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 3300 AND 3311
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
