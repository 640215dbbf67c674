-- Production/Order (生产控制 / 生产订单): the menu rows of the folder's entry pages in a group of their own
-- under 1004 生产控制 (the code names no menu numbers for them: 3400-3412), and the first position's right
-- to them. The order jobs call no stored procedure.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3400, 1004, N'生产订单', 10, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'生产订单的录入、修改、审核、封锁、关闭和重工'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1004
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3401, 3400, N'生产订单录入', 1, 1, g.层次 + 1, N'Production/Order/create.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,备注,打印,帮助,退出', N'录入新的生产订单及其备注'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3400
UNION ALL
SELECT 3402, 3400, N'生产订单修改', 2, 1, g.层次 + 1, N'Production/Order/editorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'选择,修改,保存,删除,帮助,退出', N'修改、删除尚未审核的生产订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3400
UNION ALL
SELECT 3403, 3400, N'生产订单审核', 3, 1, g.层次 + 1, N'Production/Order/auditing.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'审核,帮助,退出', N'审核生产订单，转入已审订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3400
UNION ALL
SELECT 3404, 3400, N'生产订单封锁', 4, 1, g.层次 + 1, N'Production/Order/lockorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,500', N'', N'封锁,解锁,帮助,退出', N'封锁或解除封锁生产订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3400
UNION ALL
SELECT 3405, 3400, N'关闭/还原生产订单', 5, 1, g.层次 + 1, N'Production/Order/onoff.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'关闭,还原,帮助,退出', N'关闭已审核的生产订单或把关闭的订单还原'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3400
UNION ALL
SELECT 3406, 3400, N'订单前缀预设', 6, 1, g.层次 + 1, N'Production/Order/purchase_pre.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'600,400', N'', N'搜索,退出', N'查看本人可用的生产订单号前缀'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3400
UNION ALL
SELECT 3407, 3400, N'计划转生产订单', 7, 1, g.层次 + 1, N'Production/Order/editplan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'选择,修改,保存,帮助,退出', N'把计划转成生产订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3400
UNION ALL
SELECT 3408, 3400, N'锁定计划', 8, 1, g.层次 + 1, N'Production/Order/lockplan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'选择,锁定,帮助,退出', N'按销售订单锁定计划'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3400
UNION ALL
SELECT 3409, 3400, N'锁定订单维护', 9, 1, g.层次 + 1, N'Production/Order/editlockorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'选择,修改,保存,删除,帮助,退出', N'维护锁定的母件和子件订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3400
UNION ALL
SELECT 3410, 3400, N'锁定订单审核', 10, 1, g.层次 + 1, N'Production/Order/auditinglock.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'审核,帮助,退出', N'审核锁定的生产订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3400
UNION ALL
SELECT 3411, 3400, N'生产订单重工', 11, 1, g.层次 + 1, N'Production/Order/rework.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'修改,保存,返回,帮助,退出', N'对已审核的生产订单重工'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3400
UNION ALL
SELECT 3412, 3400, N'重工计划', 12, 1, g.层次 + 1, N'Production/Order/reworkplan.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'修改,保存,删除,返回,帮助,退出', N'由计划生成重工订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3400
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 3400 AND 3412
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
