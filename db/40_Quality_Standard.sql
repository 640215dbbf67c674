-- Quality/Standard (质量管理 / 质量标准): the menu rows of the folder's entry pages and the first position's
-- right to them. The 质量标准 group is 5200 under the 质量管理 group 1008
-- (db/30_data.sql), its pages 5201-5204 (the code names no menu numbers). The tables the pages write
-- (质量检验_检验内容, 内容主表/子表, 抽样主表/子表, 物料检验, 厂商检验, 检验水平) are in db/10_schema.sql.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5200, 1008, N'质量标准', 50, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'检验内容、抽样标准、物料检验内容和厂商检验标准的维护'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

SET IDENTITY_INSERT 基础信息_软件菜单 ON
INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5201, 5200, N'检验内容维护', 1, 1, g.层次 + 2, N'Quality/Standard/testcontent.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,删除,帮助,退出', N'维护检验内容编码及其分类'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
UNION ALL
SELECT 5202, 5200, N'抽样标准维护', 2, 1, g.层次 + 2, N'Quality/Standard/teststandard.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,删除,帮助,退出', N'维护抽样标准及其批量、样本和允收数'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
UNION ALL
SELECT 5203, 5200, N'物料检验内容', 3, 1, g.层次 + 2, N'Quality/Standard/materielcontent.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'修改,删除,查询,帮助,退出', N'维护每种物料的检验内容和检验水平'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
UNION ALL
SELECT 5204, 5200, N'厂商检验标准', 4, 1, g.层次 + 2, N'Quality/Standard/manufacturer.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,删除,查询,帮助,退出', N'维护供应商和外协厂每种物料的检验标准'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1008
SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE (m.菜单编号 = 5200 OR m.组别 = 5200)
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
