-- ProductData/StandardRouting (产品数据 / 工艺路线): the menu rows of its entry pages (numbers 2700-2799,
-- the code names none) and the first position's right to them.
-- The dialogs 矩阵物料选择 (matrix_dialog.aspx) and 工序分类选择 (txtGXFL_dialog.aspx) open from
-- 工艺路线维护 (techedit_d) and 工艺查询 (techquery_middle).

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 2700, 1002, N'工艺路线', 3, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'物料工艺路线的维护、查询和检查，工作中心和物料的工作报表'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1002
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 2701, 2700, N'工艺路线维护', 1, 1, g.层次 + 1, N'ProductData/StandardRouting/techedit.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,650', N'', N'增加,复制,修改,删除,删除工序,搜索,筛选,记录查询,设置,输出,打印,帮助,退出', N'维护物料的工艺路线：工序、工具、量具和模具'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2700
UNION ALL
SELECT 2702, 2700, N'工艺查询', 2, 1, g.层次 + 1, N'ProductData/StandardRouting/techquery.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,搜索,筛选,设置,输出,打印,帮助,退出', N'按物料范围和工序分类查询工艺路线'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2700
UNION ALL
SELECT 2703, 2700, N'工艺检查', 3, 1, g.层次 + 1, N'ProductData/StandardRouting/techcheck.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'检查,设置,输出,打印,帮助,退出', N'列出没有工艺路线的自制物料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2700
UNION ALL
SELECT 2704, 2700, N'工作报表', 4, 1, g.层次 + 1, N'ProductData/StandardRouting/workreport.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,搜索,筛选,设置,输出,打印,帮助,退出', N'按工作中心或物料范围列出工艺'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2700
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 2700 AND 2799
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
