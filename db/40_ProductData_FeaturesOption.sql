-- ProductData/FeaturesOption (产品数据 / 特征选项): the menu rows of the folder's entry pages and the
-- first position's right to them.
-- The numbers are the ones the code uses for these pages: productdefine_top/su_pdefine 62 (产品特征定义),
-- optionquery_top/optionquery_main 65 (特征选项查询), define_main_color/define_top's WriteLog 66
-- (选项关系定义), query_top1/query_main1 67 (选项关系查询), check_top/check_middle 354 (特征选项有效性检查).
-- circle_top/circle_main pass 354 too; as a menu number is one page's, 循环互斥检查 takes 2502. The group
-- that holds them is 61, the number FeaturesOption.aspx (the folder's menu page) lists the entries of,
-- under the 产品数据 group 1002 (db/30_data.sql).
-- The option tree reads the coding rule 234 (db/30_data.sql).

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 61, 1002, N'特征选项', 4, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'产品特征选项及其关系的定义、查询和检查'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1002
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 62, 61, N'产品特征定义', 1, 1, g.层次 + 1, N'ProductData/FeaturesOption/productdefine.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,输出,打印,帮助,退出', N'定义产品的特征和选项'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 61
UNION ALL
SELECT 66, 61, N'选项关系定义', 2, 1, g.层次 + 1, N'ProductData/FeaturesOption/define.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'搜索,筛选,修改,保存,补充关系,输出,打印,帮助,退出', N'定义选项之间必选、可选、不选的关系'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 61
UNION ALL
SELECT 65, 61, N'特征选项查询', 3, 1, g.层次 + 1, N'ProductData/FeaturesOption/optionquery.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'查询,搜索,筛选,设置,输出,打印,帮助,退出', N'查询特征选项'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 61
UNION ALL
SELECT 67, 61, N'选项关系查询', 4, 1, g.层次 + 1, N'ProductData/FeaturesOption/query.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,查询,输出,打印,帮助,退出', N'查询选项之间的关系'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 61
UNION ALL
SELECT 354, 61, N'特征选项有效性检查', 5, 1, g.层次 + 1, N'ProductData/FeaturesOption/check.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'检查,搜索,筛选,输出,打印,帮助,退出', N'检查特征选项的有效性'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 61
UNION ALL
SELECT 2502, 61, N'循环互斥检查', 6, 1, g.层次 + 1, N'ProductData/FeaturesOption/circle.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'检查,搜索,筛选,输出,打印,帮助,退出', N'检查选项关系中的循环互斥'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 61
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 IN (61, 62, 65, 66, 67, 354, 2502)
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO

-- 选项编号 is the option's key: 产品特征定义's 增加 (su_pdefine) refuses a number already there by its insert failing.
ALTER TABLE [特征选项_选项编号] ADD CONSTRAINT [UQ_特征选项_选项编号_选项编号] UNIQUE ([选项编号])
GO
