-- Purchase/Quaere (采购管理 / 询价管理): the menu rows of the folder's entry pages and the first position's right to
-- them. The numbers are the ones the code passes for its pages (UIUtil.AdjustToolbar, DBUtil.WriteLog: 180 询价单录入,
-- 181 询价查询, 182 询价单打印（按物料）, 183 询价单打印（按供应商）, 184 询价历史查询); 打印交易资料, which passes 182 as
-- well, takes 3820. 3802 is the group that holds them, under the 采购管理 group 1005 (db/30_data.sql).

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3802, 1005, N'询价管理', 5, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'供应商询价的录入、查询和打印'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1005
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 180, 3802, N'询价单录入', 1, 1, g.层次 + 1, N'Purchase/Quaere/creat.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'筛选,增加,修改,删除,保存,放弃,帮助,退出', N'录入、修改和删除供应商的询价'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3802
UNION ALL
SELECT 181, 3802, N'询价查询', 2, 1, g.层次 + 1, N'Purchase/Quaere/query.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'帮助,退出', N'按物料、供应商查询询价'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3802
UNION ALL
SELECT 182, 3802, N'询价单打印（按物料）', 3, 1, g.层次 + 1, N'Purchase/Quaere/printpart.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,260', N'', N'预览,帮助,退出', N'按物料编号范围打印询价单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3802
UNION ALL
SELECT 183, 3802, N'询价单打印（按供应商）', 4, 1, g.层次 + 1, N'Purchase/Quaere/printprovider.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,260', N'', N'预览,帮助,退出', N'按供应商编号范围打印询价单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3802
UNION ALL
SELECT 184, 3802, N'询价历史查询', 5, 1, g.层次 + 1, N'Purchase/Quaere/queryhistory.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'帮助,退出', N'查询供应商的询价历史'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3802
UNION ALL
SELECT 3820, 3802, N'打印交易资料', 6, 1, g.层次 + 1, N'Purchase/Quaere/printhistory.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,260', N'', N'预览,帮助,退出', N'按物料编号范围打印采购交易资料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3802
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE (m.菜单编号 = 3802 OR m.组别 = 3802)
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
