-- BaseInfo/ManufactureInfo (基础信息 / 生产信息): the menu rows of the folder's entry pages and the first
-- position's right to them.
-- 工厂日历维护 (plantdate.aspx) is menu 388: plantdate_top and plantdate_main pass 388 to
-- UIUtil.AdjustToolbar / ResetDataGridColumnWidth. The 生产信息 group that holds it takes the next
-- identity number under the 基础信息 group 1001 (db/30_data.sql) and is looked up by its name.
-- 基础信息_工厂日历 (工厂日历, 公历日期, 是否休息) is in db/10_schema.sql.

INSERT INTO 基础信息_软件菜单 (组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 1001, N'生产信息', 4, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'工厂日历等生产基础资料的维护'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1001
GO

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 388, g.菜单编号, N'工厂日历维护', 1, 1, g.层次 + 1, N'BaseInfo/ManufactureInfo/plantdate.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,输出,打印,帮助,退出', N'生成工厂日历，设定公休日并为工作日顺序编号'
FROM 基础信息_软件菜单 g WHERE g.组别 = 1001 AND g.菜单名称 = N'生产信息'
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE ((m.组别 = 1001 AND m.菜单名称 = N'生产信息')
	OR m.组别 IN (SELECT g.菜单编号 FROM 基础信息_软件菜单 g WHERE g.组别 = 1001 AND g.菜单名称 = N'生产信息'))
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
