-- SalesOrder/Price (销售管理 / 销售报价): the menu rows of its entry pages, and the first position's right
-- to them. The numbers are the ones the pages pass to UIUtil.AdjustToolbar (285 录入, 286 审核 and the
-- tian_ 审核, 287 跟催查看, 288 查询, 406 确认, 407 跟催, 480 修改); the group and the entries whose code
-- names no number of its own take 4100-4104 (物料公共选择's toolbar asks for 68, 产品结构's group).

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4100, 1006, N'销售报价', 10, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'报价单的录入、审核、确认、跟催、查询、打印和转销售订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1006
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 285, 4100, N'报价单录入', 1, 1, g.层次 + 1, N'SalesOrder/Price/create.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,复制,备注,帮助,退出', N'录入报价单的表头和明细，可复制已有报价单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4100
UNION ALL
SELECT 480, 4100, N'报价单修改', 2, 1, g.层次 + 1, N'SalesOrder/Price/rework.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'修改,删除,保存,放弃,帮助,退出', N'修改尚未审核的报价单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4100
UNION ALL
SELECT 286, 4100, N'报价单审核', 3, 1, g.层次 + 1, N'SalesOrder/Price/auditing.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'审核,搜索,筛选,帮助,退出', N'审核报价单，审核后可确认和转订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4100
UNION ALL
SELECT 4101, 4100, N'报价单审核(按单位)', 4, 1, g.层次 + 1, N'SalesOrder/Price/tian_audition.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'审核,搜索,筛选,帮助,退出', N'按报价单位审核报价单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4100
UNION ALL
SELECT 406, 4100, N'报价单确认', 5, 1, g.层次 + 1, N'SalesOrder/Price/confirm.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'确认,搜索,筛选,帮助,退出', N'记录客户对已审核报价单的确认'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4100
UNION ALL
SELECT 4102, 4100, N'报价转销售订单', 6, 1, g.层次 + 1, N'SalesOrder/Price/conversion.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'转换,帮助,退出', N'把已确认的报价单转成销售订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4100
UNION ALL
SELECT 407, 4100, N'报价跟催', 7, 1, g.层次 + 1, N'SalesOrder/Price/edit.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'跟催,搜索,筛选,帮助,退出', N'登记报价单的跟催记录'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4100
UNION ALL
SELECT 287, 4100, N'报价跟催查看', 8, 1, g.层次 + 1, N'SalesOrder/Price/seeabout.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'搜索,筛选,帮助,退出', N'查看报价单的跟催情况'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4100
UNION ALL
SELECT 288, 4100, N'报价单查询', 9, 1, g.层次 + 1, N'SalesOrder/Price/query.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,搜索,筛选,帮助,退出', N'按条件查询报价单及其明细'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4100
UNION ALL
SELECT 4103, 4100, N'打印报价单', 10, 1, g.层次 + 1, N'SalesOrder/Price/print.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'打印,帮助,退出', N'打印所选的报价单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4100
UNION ALL
SELECT 4104, 4100, N'物料公共选择', 11, 1, g.层次 + 1, N'SalesOrder/Price/public_dialog.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'搜索,筛选,帮助,退出', N'按物料分类查询报价用的物料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4100
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE (m.组别 = 4100 OR m.菜单编号 = 4100)
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
