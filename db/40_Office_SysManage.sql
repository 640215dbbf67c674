-- Office/SysManage, Office/publicInfo, Office/SignificantInfo (协同办公 / 办公系统设置、公共信息、重要信息):
-- the menu rows of the entry pages and the first position's right to them. The code names no menu numbers
-- for these pages: 5400-5449 are theirs, in three groups under 1009 协同办公 (db/30_data.sql).

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5400, 1009, N'办公系统设置', 10, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'审批流程、公文参数、排班、工作流程与表单、娱乐休闲和论坛的设置'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1009
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5401, 5400, N'审批流程设置', 1, 1, g.层次 + 1, N'Office/SysManage/ExamineFlowSet.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'按事务类别设定审批流程'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5400
UNION ALL
SELECT 5402, 5400, N'公文参数设置', 2, 1, g.层次 + 1, N'Office/SysManage/documentparametersetting.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'公文类别、模板、密级权限、流程模板和办理工作'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5400
UNION ALL
SELECT 5403, 5400, N'排班设置', 3, 1, g.层次 + 1, N'Office/SysManage/dutysetting.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'上下班登记类型和规定时间'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5400
UNION ALL
SELECT 5404, 5400, N'流程表单设置', 4, 1, g.层次 + 1, N'Office/SysManage/flowFormSet.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'工作流卡的打印表单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5400
UNION ALL
SELECT 5405, 5400, N'工作流程设置', 5, 1, g.层次 + 1, N'Office/SysManage/flowSet.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'工作流程及其步骤'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5400
UNION ALL
SELECT 5406, 5400, N'娱乐休闲设置', 6, 1, g.层次 + 1, N'Office/SysManage/GameSetup.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'娱乐休闲菜单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5400
UNION ALL
SELECT 5407, 5400, N'论坛设置', 7, 1, g.层次 + 1, N'Office/SysManage/setforum.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'论坛版面和用户权限'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5400
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5420, 1009, N'公共信息', 11, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'邮编区号、电话区号、列车时刻和公交线路查询'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1009
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5421, 5420, N'邮编区号查询', 1, 1, g.层次 + 1, N'Office/publicInfo/AreaCode.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'查询邮政编码和区号'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5420
UNION ALL
SELECT 5422, 5420, N'电话区号查询', 2, 1, g.层次 + 1, N'Office/publicInfo/PhoneCode.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'查询国内和国际电话区号'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5420
UNION ALL
SELECT 5423, 5420, N'列车时刻查询', 3, 1, g.层次 + 1, N'Office/publicInfo/TrainTransport.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'查询列车时刻和票价'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5420
UNION ALL
SELECT 5424, 5420, N'公交线路更新', 4, 1, g.层次 + 1, N'Office/publicInfo/buslineUpdate.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'导入公交线路数据文件'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5420
UNION ALL
SELECT 5425, 5420, N'公交线路查询', 5, 1, g.层次 + 1, N'Office/publicInfo/buslinequery.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'查询公交线路'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5420
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5440, 1009, N'重要信息', 12, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'规章制度和重大事件'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1009
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5441, 5440, N'规章制度', 1, 1, g.层次 + 1, N'Office/SignificantInfo/Bylaw.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'维护公司规章制度'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5440
UNION ALL
SELECT 5442, 5440, N'规章制度(静态页)', 2, 1, g.层次 + 1, N'Office/SignificantInfo/Bylaw1.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'规章制度静态页'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5440
UNION ALL
SELECT 5443, 5440, N'重大事件', 3, 1, g.层次 + 1, N'Office/SignificantInfo/Event.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'记录公司重大事件'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5440
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 5400 AND 5449
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
