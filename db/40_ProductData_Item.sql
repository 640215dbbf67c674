-- ProductData/Item (产品数据 / 物料档案): the menu rows of the folder's entry pages and the first
-- position's right to them.
-- The numbers are the ones the code uses for these pages: itembase_top passes 55 to AdjustToolbar and
-- WriteLog (物料档案维护), validation_top/validation_main 353 (物料数据检查). The code names no number for
-- the group that holds them: 2500, under the 产品数据 group 1002 (db/30_data.sql).
-- The tables and columns this folder uses are all in db/10_schema.sql; the category tree reads the
-- coding rule 116 (db/30_data.sql).

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 2500, 1002, N'物料档案', 1, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'物料档案的维护和检查'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1002
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 55, 2500, N'物料档案维护', 1, 1, g.层次 + 1, N'ProductData/Item/itembase.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'搜索,筛选,增加,修改,删除,设置,结构查询,工艺查询,相关记录,输出,打印,帮助,退出', N'按物料分类增加、修改、删除物料的基本、设计、控制、数量和成本档案'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2500
UNION ALL
SELECT 353, 2500, N'物料数据检查', 2, 1, g.层次 + 1, N'ProductData/Item/validation.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'检查,设置,输出,打印,帮助,退出', N'检查物料档案中不完整或相互矛盾的数据'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2500
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 IN (2500, 55, 353)
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
