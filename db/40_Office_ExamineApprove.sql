-- Office/ExamineApprove, Office/ExamineQuery (协同办公 / 事务审批): the menu rows of the entry pages and the
-- first position's right to them. The code names no menu numbers for these pages: 5900-5999 are theirs,
-- in the group 5900 under 1009 协同办公 (db/30_data.sql). The approval flows the jobs run through
-- are set up by 审批流程设置 (db/40_Office_SysManage.sql).

-- The system affair categories (系统标志 1; numbers up to 20 are reserved for them, AffairClass_add numbers
-- the users' own from 21): the application pages of Office/assistant look them up by these names.
INSERT INTO 协同办公_事务类别 (类别编号, 类别名称, 说明, 登记人, 系统标志) VALUES (1, N'办公用品领用', N'办公用品领用申请', N'admin', 1)
INSERT INTO 协同办公_事务类别 (类别编号, 类别名称, 说明, 登记人, 系统标志) VALUES (2, N'办公用品采购', N'办公用品采购申请', N'admin', 1)
INSERT INTO 协同办公_事务类别 (类别编号, 类别名称, 说明, 登记人, 系统标志) VALUES (3, N'会议室', N'会议室使用申请', N'admin', 1)
INSERT INTO 协同办公_事务类别 (类别编号, 类别名称, 说明, 登记人, 系统标志) VALUES (4, N'车辆维修', N'车辆维修申请', N'admin', 1)
INSERT INTO 协同办公_事务类别 (类别编号, 类别名称, 说明, 登记人, 系统标志) VALUES (5, N'用车', N'用车申请', N'admin', 1)
GO

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5900, 1009, N'事务审批', 13, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'事务类别、事务审批与审批代理人、事务登记打印和审批查询'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1009
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5901, 5900, N'事务类别维护', 1, 1, g.层次 + 1, N'Office/ExamineApprove/AffairClass.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'增加、修改、删除审批的事务类别'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5900
UNION ALL
SELECT 5902, 5900, N'事务审批', 2, 1, g.层次 + 1, N'Office/ExamineApprove/Approve.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'审批交给本人的事务申请，设定审批代理人'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5900
UNION ALL
SELECT 5903, 5900, N'打印事务登记', 3, 1, g.层次 + 1, N'Office/ExamineApprove/Print.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'400,300', N'', N'', N'打印车辆维修、接待住宿、接待用餐和办公用品领用登记'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5900
UNION ALL
SELECT 5904, 5900, N'事务申请查询打印', 4, 1, g.层次 + 1, N'Office/ExamineApprove/Query.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'查询事务申请并打印其审批单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5900
UNION ALL
SELECT 5905, 5900, N'审批查询', 5, 1, g.层次 + 1, N'Office/ExamineQuery/Query.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'查询事务申请的审批情况'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5900
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 5900 AND 5999
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
