-- BaseInfo/SoftwareInfo (基础信息 / 软件信息): the menu rows of the folder's entry pages and the first
-- position's right to them.
-- The numbers are the ones the code uses for these pages: UIUtil.AdjustToolbar / ResetDataGridColumnWidth
-- and DBUtil.WriteLog pass 20 参数规则维护 (parameter_top/_main/_add_frame), 23 管理知识维护 (lore_*),
-- 24 报表文件维护 (report_*); autonumber_main passes 409 单据编号设置 and period_main 434 系统期间设置.
-- 2400 is the 软件信息 group that holds them, under the 基础信息 group 1001 (db/30_data.sql).
-- The tables these pages use (系统数据_参数规则, _管理知识, _报表文件, _单据编号, _单据用户, _系统期间,
-- 基础信息_员工编号) and the texts they ask GetInfo for (1014, 1076, 1077, 1079, 1080, 1400) are in
-- db/10_schema.sql and db/30_data.sql.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 2400, 1001, N'软件信息', 2, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'系统参数、单据编号、系统期间、报表文件和管理知识的维护'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1001
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 20, 2400, N'参数规则维护', 1, 1, g.层次 + 1, N'BaseInfo/SoftwareInfo/parameter.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'维护系统参数和编码规则'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2400
UNION ALL
SELECT 409, 2400, N'单据编号设置', 2, 1, g.层次 + 1, N'BaseInfo/SoftwareInfo/autonumber.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,增加,修改,删除,帮助,退出', N'设定各类单据的编号前缀、编号范围和使用的用户'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2400
UNION ALL
SELECT 434, 2400, N'系统期间设置', 3, 1, g.层次 + 1, N'BaseInfo/SoftwareInfo/period.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,删除,保存,放弃,帮助,退出', N'设定各子系统每一年度的会计期间'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2400
UNION ALL
SELECT 24, 2400, N'报表文件维护', 4, 1, g.层次 + 1, N'BaseInfo/SoftwareInfo/report.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'登记报表文件及其调用文件'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2400
UNION ALL
SELECT 23, 2400, N'管理知识维护', 5, 1, g.层次 + 1, N'BaseInfo/SoftwareInfo/lore.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'维护管理知识库'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2400
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE (m.菜单编号 = 2400 OR m.组别 = 2400)
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
