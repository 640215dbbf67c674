-- Office/Communion (论坛、内部邮件、内部短信息、工作日志、即时信息) and Office/GameWindow (娱乐休闲):
-- the menu rows of the entry pages and the first position's right to them. The code names no menu numbers
-- for these pages: 5700-5799 are theirs, in one group under 1009 协同办公 (db/30_data.sql).

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5700, 1009, N'信息交流', 15, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'论坛、内部邮件、短信息、即时信息和娱乐休闲'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1009
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5701, 5700, N'论坛', 1, 1, g.层次 + 1, N'Office/Communion/Forum.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'阅读和发表版面文章'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5700
UNION ALL
SELECT 5702, 5700, N'内部邮件', 2, 1, g.层次 + 1, N'Office/Communion/email.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'收发内部邮件'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5700
UNION ALL
SELECT 5703, 5700, N'内部短信息', 3, 1, g.层次 + 1, N'Office/Communion/innerShortMessage.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'发送和阅读短信息'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5700
UNION ALL
SELECT 5704, 5700, N'工作日志', 4, 1, g.层次 + 1, N'Office/Communion/workDaily.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'工作日志'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5700
UNION ALL
SELECT 5705, 5700, N'即时信息', 5, 1, g.层次 + 1, N'Office/Communion/Messenger/Main.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'300,500', N'', N'', N'联系人和即时聊天'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5700
UNION ALL
SELECT 5706, 5700, N'娱乐休闲', 6, 1, g.层次 + 1, N'Office/GameWindow/GameWindow.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'游戏窗口'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5700
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 5700 AND 5799
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
