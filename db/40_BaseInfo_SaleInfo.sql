-- BaseInfo/SaleInfo (基础信息 / 销售信息): the menu rows of the folder's entry pages and the first
-- position's right to them.
-- The numbers are the ones the code uses for these pages (UIUtil.AdjustToolbar, ResetDataGridColumnWidth,
-- DBUtil.WriteLog): 35 销售费用维护, 36 销售类型维护, 37 发运方式维护.
-- 2001 is the 销售信息 group that holds them, under the 基础信息 group 1001 (db/30_data.sql).

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 2001, 1001, N'销售信息', 3, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'销售费用、销售类型和发运方式的维护'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1001
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 35, 2001, N'销售费用维护', 1, 1, g.层次 + 1, N'BaseInfo/SaleInfo/salefee.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'增加、修改、删除销售费用项目'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2001
UNION ALL
SELECT 36, 2001, N'销售类型维护', 2, 1, g.层次 + 1, N'BaseInfo/SaleInfo/saletype.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'增加、修改、删除销售类型'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2001
UNION ALL
SELECT 37, 2001, N'发运方式维护', 3, 1, g.层次 + 1, N'BaseInfo/SaleInfo/shipmethod.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'增加、修改、删除发运方式'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2001
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 IN (2001, 35, 36, 37)
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
