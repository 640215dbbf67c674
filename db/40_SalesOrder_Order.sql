-- SalesOrder/Order (销售管理 / 销售订单): the menu rows of its entry pages and the first position's right
-- to them. The numbers are the ones the pages pass to UIUtil.AdjustToolbar (272 录入, 273 审核, 274 变更,
-- 275 关闭, 276 还原, 491 结转, 493 状态查询, 494 明细查询); the group and the four print pages, which name
-- none, take 4200-4204.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4200, 1006, N'销售订单', 21, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'销售订单的录入、审核、变更、关闭、还原、结转、查询和打印'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1006
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 272, 4200, N'销售订单录入', 1, 1, g.层次 + 1, N'SalesOrder/Order/create.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,备注,帮助,退出', N'录入销售订单的表头和明细'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4200
UNION ALL
SELECT 273, 4200, N'销售订单审核', 2, 1, g.层次 + 1, N'SalesOrder/Order/auditing.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'搜索,筛选,审核,帮助,退出', N'审核录入的销售订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4200
UNION ALL
SELECT 274, 4200, N'销售订单变更', 3, 1, g.层次 + 1, N'SalesOrder/Order/rework.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'修改,保存,放弃,打印,帮助,退出', N'变更已审核的销售订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4200
UNION ALL
SELECT 275, 4200, N'关闭销售订单', 4, 1, g.层次 + 1, N'SalesOrder/Order/close.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'搜索,筛选,关闭,帮助,退出', N'关闭销售订单或订单明细'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4200
UNION ALL
SELECT 276, 4200, N'还原销售订单', 5, 1, g.层次 + 1, N'SalesOrder/Order/revert.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'搜索,筛选,还原,帮助,退出', N'还原已关闭的销售订单明细'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4200
UNION ALL
SELECT 491, 4200, N'订单结转销售分析', 6, 1, g.层次 + 1, N'SalesOrder/Order/conversion.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'结转,帮助,退出', N'把销售订单结转到销售分析'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4200
UNION ALL
SELECT 493, 4200, N'订单状态查询', 7, 1, g.层次 + 1, N'SalesOrder/Order/querystatus.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'搜索,筛选,帮助,退出', N'查询销售订单的状态'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4200
UNION ALL
SELECT 494, 4200, N'订单明细查询', 8, 1, g.层次 + 1, N'SalesOrder/Order/querypart.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'搜索,筛选,帮助,退出', N'按预计发货日期查询销售订单明细'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4200
UNION ALL
SELECT 4201, 4200, N'打印销售订单', 9, 1, g.层次 + 1, N'SalesOrder/Order/printno.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'打印,帮助,退出', N'按单号或日期打印销售订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4200
UNION ALL
SELECT 4202, 4200, N'打印订单明细', 10, 1, g.层次 + 1, N'SalesOrder/Order/printpart.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'打印,帮助,退出', N'打印销售订单明细'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4200
UNION ALL
SELECT 4203, 4200, N'打印交货', 11, 1, g.层次 + 1, N'SalesOrder/Order/printdelivery.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'打印,帮助,退出', N'按客户打印交货计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4200
UNION ALL
SELECT 4204, 4200, N'打印信用', 12, 1, g.层次 + 1, N'SalesOrder/Order/printcredit.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'打印,帮助,退出', N'打印客户信用报表'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4200
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE (m.菜单编号 BETWEEN 4200 AND 4204 OR m.菜单编号 IN (272, 273, 274, 275, 276, 491, 493, 494))
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
