-- inventory/Adjust (仓储库存 / 库存调整): the menu rows of its entry pages (group 5000 under 1007, numbers
-- 5001-5012: the code names none) and the first position's right to them. Numbering rows (组别 ADJI, TFO)
-- stand in db/30_data.sql.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5000, 1007, N'库存调整', 22, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'数量和金额调整、单价调整、调拨、借出和归还及其确认'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1007
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 5001, 5000, N'数量调整单', 1, 1, g.层次 + 1, N'inventory/Adjust/adjustamount.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'录入库存数量调整单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5000
UNION ALL
SELECT 5002, 5000, N'金额调整单', 2, 1, g.层次 + 1, N'inventory/Adjust/adjustmoney.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,搜索,筛选,帮助,退出', N'录入库存金额调整单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5000
UNION ALL
SELECT 5003, 5000, N'单价调整', 3, 1, g.层次 + 1, N'inventory/Adjust/adjustprice.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'修改,搜索,筛选,帮助,退出', N'调整库存单据的单价'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5000
UNION ALL
SELECT 5004, 5000, N'调整确认', 4, 1, g.层次 + 1, N'inventory/Adjust/adjustaffirm.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'确认一段单号和日期内的数量调整单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5000
UNION ALL
SELECT 5005, 5000, N'调拨单', 5, 1, g.层次 + 1, N'inventory/Adjust/removecreate.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'录入仓库间的调拨单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5000
UNION ALL
SELECT 5006, 5000, N'调拨确认', 6, 1, g.层次 + 1, N'inventory/Adjust/removeaffirm.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'确定,帮助,退出', N'确认一段单号和日期内的调拨单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5000
UNION ALL
SELECT 5007, 5000, N'借出单', 7, 1, g.层次 + 1, N'inventory/Adjust/createborrow.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'录入借给客户、厂商或部门的借出单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5000
UNION ALL
SELECT 5008, 5000, N'归还单', 8, 1, g.层次 + 1, N'inventory/Adjust/createreturn.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'1000,650', N'', N'增加,修改,删除,搜索,筛选,帮助,退出', N'录入借出物料的归还单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5000
UNION ALL
SELECT 5009, 5000, N'单据确认', 9, 1, g.层次 + 1, N'inventory/Adjust/affirm.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,340', N'', N'确定,帮助,退出', N'确认借出单和归还单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5000
UNION ALL
SELECT 5010, 5000, N'打印借出单', 10, 1, g.层次 + 1, N'inventory/Adjust/printborrow.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,340', N'', N'确定,帮助,退出', N'打印一段范围内的借出单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5000
UNION ALL
SELECT 5011, 5000, N'打印未归还', 11, 1, g.层次 + 1, N'inventory/Adjust/printnoreturn.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,340', N'', N'确定,帮助,退出', N'打印尚未归还的借出物料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5000
UNION ALL
SELECT 5012, 5000, N'打印归还单', 12, 1, g.层次 + 1, N'inventory/Adjust/printreturn.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'460,300', N'', N'', N'打印归还单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 5000
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m WHERE m.菜单编号 BETWEEN 5000 AND 5012
GO

-- 调整确认, 调拨确认 and 单据确认 confirm open (OP) adjustments, transfers, loans (TFOA) and returns (TFOB) and
-- change the stock then: with 批次更新 'Y' the entry pages close a document as soon as it is saved and its
-- stock never moves.
UPDATE 系统数据_业务控制 SET 批次更新 = 'N' WHERE 业务编号 IN (N'ADJI', N'TFO', N'TFOA', N'TFOB')
GO
