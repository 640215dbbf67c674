-- inventory/Production and inventory/recoil (仓储库存 / 生产领料退料, 倒冲): the menu rows of their entry pages
-- (numbers 4800-4829: the code names none), the first position's right to them, and the procedures their
-- confirm and calculation pages call (pr_invAffirmHave stands in db/40_inventory_Purchase.sql).

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4800, 1007, N'生产领料退料', 22, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'生产订单领料、退料、倒冲领料及其确认'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1007
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4801, 4800, N'领料单(按申请)', 1, 1, g.层次 + 1, N'inventory/Production/createformal.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,删除,搜索,筛选,帮助,退出', N'按领料申请开领料单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4800
UNION ALL
SELECT 4802, 4800, N'领料单(有订单)', 2, 1, g.层次 + 1, N'inventory/Production/createhave.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'按生产订单领料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4800
UNION ALL
SELECT 4803, 4800, N'领料单(无订单)', 3, 1, g.层次 + 1, N'inventory/Production/createnothing.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'无生产订单的领料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4800
UNION ALL
SELECT 4804, 4800, N'退料单(有订单)', 4, 1, g.层次 + 1, N'inventory/Production/createhaveuntread.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'按生产订单退料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4800
UNION ALL
SELECT 4805, 4800, N'退料单(无订单)', 5, 1, g.层次 + 1, N'inventory/Production/untreadnothing.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'无生产订单的退料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4800
UNION ALL
SELECT 4806, 4800, N'倒冲领料', 6, 1, g.层次 + 1, N'inventory/Production/recoilhave.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,删除,搜索,筛选,帮助,退出', N'按生产订单倒冲领料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4800
UNION ALL
SELECT 4807, 4800, N'领料确认(有订单)', 7, 1, g.层次 + 1, N'inventory/Production/affirmhave.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'确认一段单号和日期内有订单的领料单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4800
UNION ALL
SELECT 4808, 4800, N'领料确认(无订单)', 8, 1, g.层次 + 1, N'inventory/Production/affirmnothing.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,340', N'', N'确定,帮助,退出', N'确认一段单号、日期和部门内无订单的领料单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4800
UNION ALL
SELECT 4809, 4800, N'退料确认', 9, 1, g.层次 + 1, N'inventory/Production/affirmuntread.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,340', N'', N'确定,帮助,退出', N'确认一段单号和日期内的退料单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4800
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4820, 1007, N'倒冲', 23, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'完工入库和退回、倒冲与耗用计算、差异调整'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1007
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4821, 4820, N'完工入库(倒冲)', 1, 1, g.层次 + 1, N'inventory/recoil/completeincome.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'生产完工入库'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4820
UNION ALL
SELECT 4822, 4820, N'完工退回(倒冲)', 2, 1, g.层次 + 1, N'inventory/recoil/completeuntread.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'退回完工入库的产品'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4820
UNION ALL
SELECT 4823, 4820, N'完工确认', 3, 1, g.层次 + 1, N'inventory/recoil/completeaffirm.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,320', N'', N'确定,帮助,退出', N'确认一段单号和日期内的完工入库或退回单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4820
UNION ALL
SELECT 4824, 4820, N'倒冲检查', 4, 1, g.层次 + 1, N'inventory/recoil/checkrecoil.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,修改,保存,帮助,退出', N'检查和修改开工数量'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4820
UNION ALL
SELECT 4825, 4820, N'理论耗用计算', 5, 1, g.层次 + 1, N'inventory/recoil/counttheory.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'计算一个期间内现场仓的理论耗用'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4820
UNION ALL
SELECT 4826, 4820, N'倒冲计算', 6, 1, g.层次 + 1, N'inventory/recoil/countrecoil.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'计算一个期间内现场仓的倒冲数量'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4820
UNION ALL
SELECT 4827, 4820, N'实际耗用计算', 7, 1, g.层次 + 1, N'inventory/recoil/countfact.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'计算一个期间内现场仓的实际耗用'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4820
UNION ALL
SELECT 4828, 4820, N'差异调整', 8, 1, g.层次 + 1, N'inventory/recoil/adjustdifference.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'按实际耗用调整委外仓和现场仓的差异'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4820
UNION ALL
SELECT 4829, 4820, N'打印倒冲报表', 9, 1, g.层次 + 1, N'inventory/recoil/printrecoil.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'打印,帮助,退出', N'打印仓库范围和期间内的倒冲报表'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4820
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m WHERE m.菜单编号 BETWEEN 4800 AND 4829
GO
