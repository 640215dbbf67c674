-- BaseInfo/UserManage (基础信息 / 用户管理): the menu rows of the module's entry pages and the first
-- position's right to them.
-- The numbers are the ones the code uses for these pages: UIUtil.AdjustToolbar / ResetDataGridColumnWidth
-- and DBUtil.WriteLog pass 4 用户口令维护, 5 岗位编号维护, 6 软件菜单维护, 7 岗位菜单权限设置,
-- 8 帮助文件维护, 9 信息提示维护, 10 用户日志; sys_idedit_frame logs 修改口令 as menu 3.
-- 2 is the 用户管理 group that holds them, under the 基础信息 group 1001 (db/30_data.sql).
-- The tables and columns this folder uses are all in db/10_schema.sql.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 2, 1001, N'用户管理', 1, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'用户、岗位、菜单权限、信息提示、帮助文件和用户日志的维护'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1001
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3, 2, N'修改口令', 1, 1, g.层次 + 1, N'BaseInfo/UserManage/sys_idedit.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'320,200', N'', N'保存,取消', N'修改本人的登录口令'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2
UNION ALL
SELECT 4, 2, N'用户口令维护', 2, 1, g.层次 + 1, N'BaseInfo/UserManage/sys_user.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'增加、修改、删除用户帐号及其口令、岗位和开关'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2
UNION ALL
SELECT 5, 2, N'岗位编号维护', 3, 1, g.层次 + 1, N'BaseInfo/UserManage/sys_jobid.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'增加、修改、删除岗位'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2
UNION ALL
SELECT 6, 2, N'软件菜单维护', 4, 1, g.层次 + 1, N'BaseInfo/UserManage/sys_menu.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,删除,帮助,退出', N'维护软件的菜单树'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2
UNION ALL
SELECT 7, 2, N'岗位菜单权限设置', 5, 1, g.层次 + 1, N'BaseInfo/UserManage/sys_jobmenu.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'设置,更新,帮助,退出', N'设定各岗位可以使用的菜单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2
UNION ALL
SELECT 8, 2, N'帮助文件维护', 6, 1, g.层次 + 1, N'BaseInfo/UserManage/sys_help.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'维护各页面的在线帮助'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2
UNION ALL
SELECT 9, 2, N'信息提示维护', 7, 1, g.层次 + 1, N'BaseInfo/UserManage/sys_msg.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'维护系统的提示信息'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2
UNION ALL
SELECT 10, 2, N'用户日志', 8, 1, g.层次 + 1, N'BaseInfo/UserManage/sys_log.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,删除,设置,输出,打印,帮助,退出', N'查看和清除用户日志'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 2 AND 10
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
