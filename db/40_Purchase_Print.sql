-- Purchase/Print (采购管理 / 采购报表): the procedure 打印采购变更单 calls, the menu rows of the folder's entry pages
-- and the first position's right to them. The code names no menu numbers here: they take 38xx, in the group 3801
-- under the 采购管理 group 1005 (db/30_data.sql).

-- 打印采购变更单：采购订单号范围内的订单行（起始单号从 @startrow 行起，截止单号到 @endrow 行止，0 不限），订单的输入日期在
-- 范围内（1800-1-1 不限）；@type '1' 未结案的行，'2' 全部。返回 采购订单号, 采购订单行号，供报表的选择公式用。
CREATE PROCEDURE CG_print_varyorder
	@startdate datetime,
	@enddate datetime,
	@startordernum nvarchar(9),
	@endordernum nvarchar(9),
	@startrow smallint,
	@endrow smallint,
	@type char(1)
AS
BEGIN
	SELECT s.采购订单号, s.采购订单行号
	FROM 采购进货_订单子表 s, 采购进货_订单主表 m
	WHERE m.采购订单号 = s.采购订单号
		AND (@startordernum = '0' OR s.采购订单号 >= @startordernum)
		AND (@endordernum = '0' OR s.采购订单号 <= @endordernum)
		AND (s.采购订单号 <> @startordernum OR @startrow = 0 OR s.采购订单行号 >= @startrow)
		AND (s.采购订单号 <> @endordernum OR @endrow = 0 OR s.采购订单行号 <= @endrow)
		AND (@startdate <= '1800-01-01' OR m.输入日期 >= @startdate)
		AND (@enddate <= '1800-01-01' OR m.输入日期 <= @enddate)
		AND (@type = '2' OR ISNULL(s.状态, '') <> 'CL')
	ORDER BY s.采购订单号, s.采购订单行号
END
GO

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3801, 1005, N'采购报表', 4, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'采购订单、交货、逾期、发票和在检量的打印'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1005
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 3810, 3801, N'打印采购交货（未入厂）', 1, 1, g.层次 + 1, N'Purchase/Print/consignment.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,320', N'', N'确定,帮助,取消', N'按物料、销售订单、采购订单、供应商或预交日期打印未入厂的交货'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3801
UNION ALL
SELECT 3811, 3801, N'打印逾期未交', 2, 1, g.层次 + 1, N'Purchase/Print/latecomer.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,320', N'', N'确定,帮助,取消', N'打印逾期未交的采购订单行'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3801
UNION ALL
SELECT 3812, 3801, N'打印发票', 3, 1, g.层次 + 1, N'Purchase/Print/printinvoice.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,300', N'', N'确定,帮助,退出', N'打印有发票或无发票的验收单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3801
UNION ALL
SELECT 3813, 3801, N'打印采购单', 4, 1, g.层次 + 1, N'Purchase/Print/printpurchase.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,320', N'', N'确定,帮助,退出', N'按供应商和币别打印采购单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3801
UNION ALL
SELECT 3814, 3801, N'打印采购订单', 5, 1, g.层次 + 1, N'Purchase/Print/purchaseorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,260', N'', N'确定,帮助,退出', N'按采购订单号范围打印采购订单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3801
UNION ALL
SELECT 3815, 3801, N'打印在检量', 6, 1, g.层次 + 1, N'Purchase/Print/test.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,260', N'', N'确定,帮助,取消', N'按物料打印在检的采购收料'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3801
UNION ALL
SELECT 3816, 3801, N'打印采购变更单', 7, 1, g.层次 + 1, N'Purchase/Print/varyorder.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,300', N'', N'确定,帮助,退出', N'按订单号、行号和日期打印采购变更单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 3801
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE (m.菜单编号 = 3801 OR m.组别 = 3801)
	AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
