-- ProductData/BillOfMaterials (产品数据 / 产品结构): the menu rows of the folder's entry pages and the
-- first position's right to them.
-- The numbers are the ones the code uses for these pages: billofmaterials.aspx lists the sub-menu of
-- 68 (the group); UIUtil.AdjustToolbar / ResetDataGridColumnWidth / DBUtil.WriteLog pass 69 产品结构维护,
-- 70 不完整结构检查, 71 结构嵌套检查, 72 低位码重置, 73 BOM工艺检查, 74 产品结构查询 (多级),
-- 356 产品特征选项查询, 357 产品结构查询, 358 产品结构分解, 359 反查, 360 产品结构比较.
-- 预配置物料维护 and 物料公共查询 get numbers of their own (2600, 2601): the code names none for them.
-- The jobs of this folder call no stored procedure; the tables and columns are in db/10_schema.sql.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 68, 1002, N'产品结构', 2, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'产品结构的维护、查询、比较和检查'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1002
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 69, 68, N'产品结构维护', 1, 1, g.层次 + 1, N'ProductData/BillOfMaterials/bomedit.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,删除,复制,替换,查询,帮助,退出', N'维护父项与子项的构成关系'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 68
UNION ALL
SELECT 74, 68, N'产品结构查询', 2, 1, g.层次 + 1, N'ProductData/BillOfMaterials/bomquery.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,筛选,输出,帮助,退出', N'多层展开查询产品结构'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 68
UNION ALL
SELECT 357, 68, N'产品结构简单查询', 3, 1, g.层次 + 1, N'ProductData/BillOfMaterials/query.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,筛选,设置,帮助,退出', N'按物料查询产品结构'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 68
UNION ALL
SELECT 358, 68, N'产品结构分解', 4, 1, g.层次 + 1, N'ProductData/BillOfMaterials/reduce.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,筛选,输出,帮助,退出', N'把产品逐层分解到最底层的物料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 68
UNION ALL
SELECT 359, 68, N'反查', 5, 1, g.层次 + 1, N'ProductData/BillOfMaterials/reverse.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,筛选,输出,帮助,退出', N'查询一个物料用在哪些父项中'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 68
UNION ALL
SELECT 360, 68, N'产品结构比较', 6, 1, g.层次 + 1, N'ProductData/BillOfMaterials/compare.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'比较,设置,输出,帮助,退出', N'比较两个产品的结构'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 68
UNION ALL
SELECT 70, 68, N'不完整结构检查', 7, 1, g.层次 + 1, N'ProductData/BillOfMaterials/fullcheck.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'检查,查询,筛选,输出,帮助,退出', N'找出自制件中没有子项的物料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 68
UNION ALL
SELECT 71, 68, N'结构嵌套检查', 8, 1, g.层次 + 1, N'ProductData/BillOfMaterials/nestingcheck.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'检查,查询,筛选,帮助,退出', N'找出产品结构中自己包含自己的循环'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 68
UNION ALL
SELECT 73, 68, N'BOM工艺检查', 9, 1, g.层次 + 1, N'ProductData/BillOfMaterials/techcheck.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'检查,查询,筛选,帮助,退出', N'找出有产品结构而没有工艺路线的物料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 68
UNION ALL
SELECT 72, 68, N'低位码重置', 10, 1, g.层次 + 1, N'ProductData/BillOfMaterials/Lowcode.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'重置,帮助,退出', N'按产品结构重新计算物料的低位码'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 68
UNION ALL
SELECT 356, 68, N'产品特征选项查询', 11, 1, g.层次 + 1, N'ProductData/BillOfMaterials/query_CharacterOption.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,筛选,设置,帮助,退出', N'查询产品的特征和选项'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 68
UNION ALL
SELECT 2600, 68, N'预配置物料维护', 12, 1, g.层次 + 1, N'ProductData/BillOfMaterials/prefabricate.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,删除,帮助,退出', N'按特征选项生成预配置物料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 68
UNION ALL
SELECT 2601, 68, N'物料公共查询', 13, 1, g.层次 + 1, N'ProductData/BillOfMaterials/public.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,筛选,帮助,退出', N'按物料分类查询物料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 68
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE (m.菜单编号 = 68 OR m.组别 = 68)
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
