-- Office/InnerResource (协同办公 / 内部资源): the menu rows of the entry pages and the first position's right
-- to them. The code names no menu numbers for these pages: 5600-5699 are theirs, in one group under
-- 1009 协同办公 (db/30_data.sql). Office/ComManage/Meeting and Conference are opened from 日常办公 (5503
-- 会议室管理, 5507 会议管理, db/40_Office_ComManage.sql).

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5600, 1009, N'内部资源', 14, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'图书明细和图书类别'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1009
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5601, 5600, N'图书明细管理', 1, 1, g.层次 + 1, N'Office/InnerResource/booksliterature.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'登记、修改、借阅和删除图书'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5600
UNION ALL
SELECT 5602, 5600, N'图书类别维护', 2, 1, g.层次 + 1, N'Office/InnerResource/booksliterature_class.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'增加、修改和删除图书类别'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5600
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 5600 AND 5699
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
