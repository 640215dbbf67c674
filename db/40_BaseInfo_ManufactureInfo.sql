-- BaseInfo/ManufactureInfo (基础信息 / 生产信息): the menu rows of the folder's entry pages and the first
-- position's right to them.
-- The numbers are the ones the code passes to UIUtil.AdjustToolbar / ResetDataGridColumnWidth and
-- DBUtil.WriteLog: 39 生产类型维护 (mantype), 40 采购类型维护 (ordertype), 41 仓库编号维护 (stockid),
-- 42 收发类型维护 (srtype), 43 工作中心维护 (workcenter), 388 工厂日历维护 (plantdate). The 生产信息 group that holds it takes the next
-- identity number under the 基础信息 group 1001 (db/30_data.sql) and is looked up by its name.
-- 基础信息_工厂日历 (工厂日历, 公历日期, 是否休息) is in db/10_schema.sql.

INSERT INTO 基础信息_软件菜单 (组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 1001, N'生产信息', 4, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'生产类型、采购类型、仓库、收发类型、工作中心和工厂日历的维护'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1001
GO

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 388, g.菜单编号, N'工厂日历维护', 1, 1, g.层次 + 1, N'BaseInfo/ManufactureInfo/plantdate.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,输出,打印,帮助,退出', N'生成工厂日历，设定公休日并为工作日顺序编号'
FROM 基础信息_软件菜单 g WHERE g.组别 = 1001 AND g.菜单名称 = N'生产信息'
UNION ALL
SELECT 39, g.菜单编号, N'生产类型维护', 2, 1, g.层次 + 1, N'BaseInfo/ManufactureInfo/mantype.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'维护生产订单的生产类型及其默认收发类型'
FROM 基础信息_软件菜单 g WHERE g.组别 = 1001 AND g.菜单名称 = N'生产信息'
UNION ALL
SELECT 40, g.菜单编号, N'采购类型维护', 3, 1, g.层次 + 1, N'BaseInfo/ManufactureInfo/ordertype.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'维护采购订单的采购类型及其默认收发类型'
FROM 基础信息_软件菜单 g WHERE g.组别 = 1001 AND g.菜单名称 = N'生产信息'
UNION ALL
SELECT 41, g.菜单编号, N'仓库编号维护', 4, 1, g.层次 + 1, N'BaseInfo/ManufactureInfo/stockid.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'维护仓库的编号、名称、所属部门和计价方式'
FROM 基础信息_软件菜单 g WHERE g.组别 = 1001 AND g.菜单名称 = N'生产信息'
UNION ALL
SELECT 42, g.菜单编号, N'收发类型维护', 5, 1, g.层次 + 1, N'BaseInfo/ManufactureInfo/srtype.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,删除,帮助,退出', N'按层次维护仓库的收发类型'
FROM 基础信息_软件菜单 g WHERE g.组别 = 1001 AND g.菜单名称 = N'生产信息'
UNION ALL
SELECT 43, g.菜单编号, N'工作中心维护', 6, 1, g.层次 + 1, N'BaseInfo/ManufactureInfo/workcenter.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'维护工作中心的部门、费率和日工时、机时'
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
