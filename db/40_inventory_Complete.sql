-- inventory/Complete (仓储库存 / 完工入库): the menu rows of its entry pages (numbers 4900-4906: the code
-- names none) and the first position's right to them. Numbering rows (组别 7101/7102) stand in
-- db/30_data.sql; the confirm pages call pr_invAffirmHave (db/40_inventory_Purchase.sql).

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4900, 1007, N'完工入库', 22, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'完工入库、完工退回及其确认'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1007
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4901, 4900, N'完工入库 (有订单)', 1, 1, g.层次 + 1, N'inventory/Complete/completehave.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'按生产订单完工入库'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4900
UNION ALL
SELECT 4902, 4900, N'完工入库 (无订单)', 2, 1, g.层次 + 1, N'inventory/Complete/completenothing.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'无生产订单的完工入库'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4900
UNION ALL
SELECT 4903, 4900, N'完工入库确认', 3, 1, g.层次 + 1, N'inventory/Complete/completeaffirm.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'确认一段单号和日期内的完工入库单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4900
UNION ALL
SELECT 4904, 4900, N'完工退回 (有订单)', 4, 1, g.层次 + 1, N'inventory/Complete/untreadhave.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'按生产订单退回完工入库的物料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4900
UNION ALL
SELECT 4905, 4900, N'完工退回 (无订单)', 5, 1, g.层次 + 1, N'inventory/Complete/untreadnothing.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'无生产订单的完工退回'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4900
UNION ALL
SELECT 4906, 4900, N'完工退回确认', 6, 1, g.层次 + 1, N'inventory/Complete/untreadaffirm.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'确认一段单号和日期内的完工退回单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4900
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m WHERE m.菜单编号 BETWEEN 4900 AND 4906
GO
