-- PlanManage/MrpSource, MrpPreparative, BomPlan and ProductionPlan (计划管理 / MRP来源, MRP准备, BOM计划,
-- 生产计划): the menu rows of the entry pages, the first position's right to them, and the procedures the
-- pages of these four folders call.
-- The code passes no menu numbers for these pages (no WriteLog, AdjustToolbar), so they take 3100-3199:
-- groups 3100-3103 under 1003 计划管理 (db/30_data.sql), entries 3110-3135.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3100, 1003, N'MRP来源', 21, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'预测销售的录入、查询、打印、关闭和还原，销售订单作为MRP需求'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1003
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3110, 3100, N'预测销售录入', 1, 1, g.层次 + 1, N'PlanManage/MrpSource/input.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'录入预测销售单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3100
UNION ALL
SELECT 3111, 3100, N'预测销售查询', 2, 1, g.层次 + 1, N'PlanManage/MrpSource/query.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'按单号、日期或物料查询预测销售'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3100
UNION ALL
SELECT 3112, 3100, N'打印预测销售', 3, 1, g.层次 + 1, N'PlanManage/MrpSource/print.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'500,330', N'', N'', N'打印一个单号范围的预测销售'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3100
UNION ALL
SELECT 3113, 3100, N'关闭预测销售单', 4, 1, g.层次 + 1, N'PlanManage/MrpSource/closereport.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'关闭整张预测销售单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3100
UNION ALL
SELECT 3114, 3100, N'关闭预测销售行', 5, 1, g.层次 + 1, N'PlanManage/MrpSource/closerow.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'关闭预测销售单的行'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3100
UNION ALL
SELECT 3115, 3100, N'还原预测销售单', 6, 1, g.层次 + 1, N'PlanManage/MrpSource/revertreport.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'还原已关闭的预测销售单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3100
UNION ALL
SELECT 3116, 3100, N'还原预测销售行', 7, 1, g.层次 + 1, N'PlanManage/MrpSource/revertrow.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'还原已关闭的预测销售行'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3100
UNION ALL
SELECT 3117, 3100, N'销售订单查询', 8, 1, g.层次 + 1, N'PlanManage/MrpSource/search.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'选择销售订单作为MRP需求'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3100
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3101, 1003, N'MRP准备', 22, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'MRP运算前的仓库、提前期、排程参数设置和数据检查'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1003
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3120, 3101, N'MRP仓库设置', 1, 1, g.层次 + 1, N'PlanManage/MrpPreparative/Depot.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'600,400', N'', N'', N'选择参与MRP运算的仓库'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3101
UNION ALL
SELECT 3121, 3101, N'提前期计算', 2, 1, g.层次 + 1, N'PlanManage/MrpPreparative/Leadtime.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'500,300', N'', N'', N'按工艺路线计算物料的提前期'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3101
UNION ALL
SELECT 3122, 3101, N'无BOM物料检查', 3, 1, g.层次 + 1, N'PlanManage/MrpPreparative/Nobill.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'列出没有产品结构的自制物料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3101
UNION ALL
SELECT 3123, 3101, N'计划任务检查', 4, 1, g.层次 + 1, N'PlanManage/MrpPreparative/Plantask.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'MRP运算前检查计划任务'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3101
UNION ALL
SELECT 3124, 3101, N'异常库存检查', 5, 1, g.层次 + 1, N'PlanManage/MrpPreparative/abnormity.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'', N'MRP运算前检查异常库存'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3101
UNION ALL
SELECT 3125, 3101, N'排程参数设置', 6, 1, g.层次 + 1, N'PlanManage/MrpPreparative/source.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'700,500', N'', N'', N'设置MRP排程参数'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3101
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3102, 1003, N'BOM计划', 23, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'按产品结构展开供需计划、重计算和打印'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1003
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3130, 3102, N'BOM展开', 1, 1, g.层次 + 1, N'PlanManage/BomPlan/spread.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'按产品结构展开需求，生成供需计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3102
UNION ALL
SELECT 3131, 3102, N'重计算', 2, 1, g.层次 + 1, N'PlanManage/BomPlan/recalculation.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'500,300', N'', N'', N'重新计算供需计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3102
UNION ALL
SELECT 3132, 3102, N'打印供需计划', 3, 1, g.层次 + 1, N'PlanManage/BomPlan/print.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'500,330', N'', N'', N'打印供需计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3102
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3103, 1003, N'生产计划', 24, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'生产计划的执行'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1003
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3135, 3103, N'生产计划执行', 1, 1, g.层次 + 1, N'PlanManage/ProductionPlan/carryPlan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'', N'按物料和日期执行生产计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3103
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 3100 AND 3199
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
