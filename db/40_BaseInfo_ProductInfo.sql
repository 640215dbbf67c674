-- BaseInfo/ProductInfo (基础信息 / 产品信息): the menu rows of the folder's entry pages and the first
-- position's right to them.
-- The numbers are the ones the code passes to UIUtil.AdjustToolbar / ResetDataGridColumnWidth and
-- DBUtil.WriteLog: 46 物料分类维护 (itemclassify), 47 物料单位维护 (itemunit), 48 材料分类维护
-- (stuffclassify), 49 设计分类维护 (designclassify), 50 工序名称维护 (phasename), 364 工艺分类维护
-- (techclassify), 365 工序分类维护 (phaseclassify). The code names no number for the 产品信息 group that
-- holds them: 2300, under the 基础信息 group 1001 (db/30_data.sql).

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 2300, 1001, N'产品信息', 5, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'物料分类、物料单位、材料、设计、工艺和工序分类及标准工序的维护'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1001
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 46, 2300, N'物料分类维护', 1, 1, g.层次 + 1, N'BaseInfo/ProductInfo/itemclassify.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,删除,生成,帮助,退出', N'按层次维护物料分类'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2300
UNION ALL
SELECT 47, 2300, N'物料单位维护', 2, 1, g.层次 + 1, N'BaseInfo/ProductInfo/itemunit.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'维护物料的计量单位'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2300
UNION ALL
SELECT 48, 2300, N'材料分类维护', 3, 1, g.层次 + 1, N'BaseInfo/ProductInfo/stuffclassify.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'维护材料分类'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2300
UNION ALL
SELECT 49, 2300, N'设计分类维护', 4, 1, g.层次 + 1, N'BaseInfo/ProductInfo/designclassify.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'维护设计分类'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2300
UNION ALL
SELECT 50, 2300, N'工序名称维护', 5, 1, g.层次 + 1, N'BaseInfo/ProductInfo/phasename.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,输出,打印,帮助,退出', N'按工序分类维护标准工序及其工作中心'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2300
UNION ALL
SELECT 364, 2300, N'工艺分类维护', 6, 1, g.层次 + 1, N'BaseInfo/ProductInfo/techclassify.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'维护工艺路线的分类'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2300
UNION ALL
SELECT 365, 2300, N'工序分类维护', 7, 1, g.层次 + 1, N'BaseInfo/ProductInfo/phaseclassify.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,删除,帮助,退出', N'按层次维护工序分类'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2300
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE (m.菜单编号 = 2300 OR m.组别 = 2300)
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
