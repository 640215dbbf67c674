-- Purchase/Petition (采购管理 / 请购管理): the menu rows of the folder's entry pages and the first position's right
-- to them. The numbers are the ones the code passes for its pages (DBUtil.WriteLog: 410 请购单录入); the others
-- take 37xx. 3701 is the group that holds them, under the 采购管理 group 1005 (db/30_data.sql).

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3701, 1005, N'请购管理', 1, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'请购单的录入、确认和转订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1005
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3722, 3701, N'请购单确认', 1, 1, g.层次 + 1, N'Purchase/Petition/confirm.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,确认,帮助,退出', N'给请购单指定供应商并确认'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3701
UNION ALL
SELECT 3723, 3701, N'请购转订单', 2, 1, g.层次 + 1, N'Purchase/Petition/conversion.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'请购单转采购订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3701
UNION ALL
SELECT 410, 3701, N'请购单录入', 3, 1, g.层次 + 1, N'Purchase/Petition/creat.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'搜索,筛选,增加,修改,删除,保存,放弃,备注,帮助,退出', N'录入、修改和删除请购单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3701
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE (m.菜单编号 = 3701 OR m.组别 = 3701)
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
