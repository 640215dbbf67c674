-- Production/Materiel (生产控制 / 领料申请): the menu rows of the folder's entry pages (3610-3612) and the first position's right to them.
SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3610, 1004, N'领料申请', 31, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'领料申请单的录入和修改'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1004
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3611, 3610, N'申请单录入', 1, 1, g.层次 + 1, N'Production/Materiel/create.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,删除,保存,帮助,退出', N'录入领料申请单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3610
UNION ALL
SELECT 3612, 3610, N'申请单修改', 2, 1, g.层次 + 1, N'Production/Materiel/edit.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'选择,修改,删除,保存,帮助,退出', N'修改领料申请单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3610
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 3610 AND 3612
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
