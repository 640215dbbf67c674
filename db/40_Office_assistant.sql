-- Office/assistant, Office/assistant/File, Office/document (协同办公 / 个人办公): the menu rows of the entry pages
-- and the first position's right to them. The code names no menu numbers for these pages: 5800-5899 are theirs,
-- in the group 5800 under 1009 协同办公 (db/30_data.sql). 考勤登记 stands as timecard.htm, the name
-- todaywork looks its menu row up by and opens.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5800, 1009, N'个人办公', 9, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'个人文件柜、通讯录、事务申请、考勤登记、今日工作、公文办理和公告通知浏览'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1009
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5801, 5800, N'个人文件柜', 1, 1, g.层次 + 1, N'Office/assistant/SelfFile.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'个人文件夹与文件的建立、上传、修改和删除'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5800
UNION ALL
SELECT 5802, 5800, N'通讯录', 2, 1, g.层次 + 1, N'Office/assistant/address.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'个人通讯录'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5800
UNION ALL
SELECT 5803, 5800, N'事务申请', 3, 1, g.层次 + 1, N'Office/assistant/application.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'申请办公用品、会议室、用车等事务并查看审批情况'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5800
UNION ALL
SELECT 5804, 5800, N'考勤登记', 4, 1, g.层次 + 1, N'Office/assistant/timecard.htm', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'上下班登记、请假和出差申请'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5800
UNION ALL
SELECT 5805, 5800, N'今日工作', 5, 1, g.层次 + 1, N'Office/assistant/todaywork.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'今日的公告通知、邮件、日程和待办事宜'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5800
UNION ALL
SELECT 5806, 5800, N'公文办理', 6, 1, g.层次 + 1, N'Office/document/beonthemove.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'公文登记、办理、催办和代理'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5800
UNION ALL
SELECT 5807, 5800, N'公告通知浏览', 7, 1, g.层次 + 1, N'Office/document/proclaim.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'浏览公告通知'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5800
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 5800 AND 5899
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
