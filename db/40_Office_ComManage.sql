-- Office/ComManage and Office/ComManage/carInfoManage (协同办公 / 日常办公): the menu rows of the entry pages
-- and the first position's right to them. The code names no menu numbers for these pages (310, which
-- DayPlan_New_main and work_main_purchase_manage_add_main log under, is a log number shared by both):
-- 5500-5599 are theirs, in one group under 1009 协同办公 (db/30_data.sql). The vehicle pages'
-- toolbar (top1) takes the menu caption as nCarNO and switches on it, so each of its seven captions is a
-- row of its own opening the frame page carInfoManage.aspx (which hands MenuName on to top1 as nCarNO).

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5500, 1009, N'日常办公', 13, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'日程、考勤、会议、工作流程、公告、办公用品和车辆'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1009
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5501, 5500, N'日程安排', 1, 1, g.层次 + 1, N'Office/ComManage/DayPlan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'按月安排个人日程'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5500
UNION ALL
SELECT 5502, 5500, N'考勤管理', 2, 1, g.层次 + 1, N'Office/ComManage/attend.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'上下班、外出、请假、出差登记和考勤统计'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5500
UNION ALL
SELECT 5503, 5500, N'会议室管理', 3, 1, g.层次 + 1, N'Office/ComManage/boardroom.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'会议室及其预定'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5500
UNION ALL
SELECT 5504, 5500, N'日程安排查询', 4, 1, g.层次 + 1, N'Office/ComManage/dailyQuery.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'查询员工的日程安排'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5500
UNION ALL
SELECT 5505, 5500, N'工作流程办理', 5, 1, g.层次 + 1, N'Office/ComManage/flowWork.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'发起、办理、委托、接收和打印工作流卡'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5500
UNION ALL
SELECT 5506, 5500, N'个人日志查询', 6, 1, g.层次 + 1, N'Office/ComManage/logReport.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'查阅员工的工作日志'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5500
UNION ALL
SELECT 5507, 5500, N'会议管理', 7, 1, g.层次 + 1, N'Office/ComManage/meeting.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'会议登记、通知、回复和纪要'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5500
UNION ALL
SELECT 5508, 5500, N'公告通知管理', 8, 1, g.层次 + 1, N'Office/ComManage/proclaimmanage.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'发布和管理公告通知'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5500
UNION ALL
SELECT 5509, 5500, N'办公用品管理', 9, 1, g.层次 + 1, N'Office/ComManage/work.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'用品类别、预算、采购和库存'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5500
UNION ALL
SELECT 5510, 5500, N'车辆状态管理', 10, 1, g.层次 + 1, N'Office/ComManage/carInfoManage/carState.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'查看车辆状态'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5500
UNION ALL
SELECT 5511, 5500, N'车辆信息管理', 11, 1, g.层次 + 1, N'Office/ComManage/carInfoManage/carInfoManage.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'车辆登记'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5500
UNION ALL
SELECT 5512, 5500, N'车辆油耗管', 12, 1, g.层次 + 1, N'Office/ComManage/carInfoManage/carInfoManage.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'车辆油耗登记'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5500
UNION ALL
SELECT 5513, 5500, N'补贴情况查询', 13, 1, g.层次 + 1, N'Office/ComManage/carInfoManage/carInfoManage.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'车辆里程补贴查询'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5500
UNION ALL
SELECT 5514, 5500, N'维修情况查询', 14, 1, g.层次 + 1, N'Office/ComManage/carInfoManage/carInfoManage.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'车辆维修情况查询'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5500
UNION ALL
SELECT 5515, 5500, N'用车登记查询', 15, 1, g.层次 + 1, N'Office/ComManage/carInfoManage/carInfoManage.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'用车登记查询'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5500
UNION ALL
SELECT 5516, 5500, N'车辆类型管理', 16, 1, g.层次 + 1, N'Office/ComManage/carInfoManage/carInfoManage.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'车辆类型维护'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5500
UNION ALL
SELECT 5517, 5500, N'车辆状态管', 17, 1, g.层次 + 1, N'Office/ComManage/carInfoManage/carInfoManage.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'车辆状态维护'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5500
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 5500 AND 5599
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO

-- 考勤管理 (attend_main, attend_main_attend, attend_Particular_Query_below) reads the first shift of
-- 协同办公_排班设置 for its columns; 排班设置 (Office/SysManage/dutysetting) edits and removes shifts but
-- adds none, so the program starts with one day shift.
INSERT INTO 协同办公_排班设置 (排班设置编号, 排班名称, 上下班登记类型1, 上下班规定时间1, 上下班登记类型2, 上下班规定时间2)
VALUES (N'1', N'正常班', N'1', N'08:00', N'2', N'17:00')
GO
