-- BaseInfo/EquipmentInfo (基础信息 / 设备信息): the menu rows of the folder's entry pages and the first
-- position's right to them.
-- 52 is the 设备信息 group: EquipmentInfo.aspx lists the entries of menu group 52
-- (GetSubMenuForCurUser(52, ...)). It stands under the 基础信息 group 1001 (db/30_data.sql).
-- The page numbers are the ones the code passes (UIUtil.AdjustToolbar / ResetDataGridColumnWidth /
-- DBUtil.WriteLog): 367 设备分类维护, 368 工具分类维护, 369 工具编号维护, 370 量具分类维护,
-- 371 量具编号维护, 372 模具分类 (dieclassify_left/main log 372), 373 模具编号维护, 381 生产设备维护.
-- The classification code rules are parameters 228 工具, 229 量具, 230 模具, 232 设备 (db/30_data.sql);
-- the tables are in db/10_schema.sql.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 52, 1001, N'设备信息', 6, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'生产设备、模具、量具和工具的分类与编号'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1001
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 367, 52, N'设备分类维护', 1, 1, g.层次 + 1, N'BaseInfo/EquipmentInfo/equipclassify.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,删除,帮助,退出', N'按编码规则维护生产设备的分类树'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 52
UNION ALL
SELECT 381, 52, N'生产设备维护', 2, 1, g.层次 + 1, N'BaseInfo/EquipmentInfo/equipments.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,输出,打印,帮助,退出', N'按设备分类增加、修改、删除生产设备'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 52
UNION ALL
SELECT 372, 52, N'模具分类', 3, 1, g.层次 + 1, N'BaseInfo/EquipmentInfo/dieclassify.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,删除,帮助,退出', N'按编码规则维护模具的分类树'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 52
UNION ALL
SELECT 373, 52, N'模具编号维护', 4, 1, g.层次 + 1, N'BaseInfo/EquipmentInfo/dieid.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,输出,打印,帮助,退出', N'按模具分类增加、修改、删除模具'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 52
UNION ALL
SELECT 370, 52, N'量具分类维护', 5, 1, g.层次 + 1, N'BaseInfo/EquipmentInfo/measureclassify.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,删除,帮助,退出', N'按编码规则维护量具的分类树'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 52
UNION ALL
SELECT 371, 52, N'量具编号维护', 6, 1, g.层次 + 1, N'BaseInfo/EquipmentInfo/measureid.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,输出,打印,帮助,退出', N'查看、搜索、删除、输出和打印量具'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 52
UNION ALL
SELECT 368, 52, N'工具分类维护', 7, 1, g.层次 + 1, N'BaseInfo/EquipmentInfo/toolclassify.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,删除,帮助,退出', N'按编码规则维护工具的分类树'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 52
UNION ALL
SELECT 369, 52, N'工具编号维护', 8, 1, g.层次 + 1, N'BaseInfo/EquipmentInfo/toolid.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,输出,打印,帮助,退出', N'按工具分类增加、修改、删除工具'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 52
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE (m.菜单编号 = 52 OR m.组别 = 52)
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
