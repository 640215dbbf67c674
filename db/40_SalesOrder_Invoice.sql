-- SalesOrder/Invoice (销售管理 / 出货管理): the menu rows of its entry pages, the first position's right to them,
-- and the procedures its pages call. 出货单录入 takes 277, the number shipment_top passes to UIUtil.AdjustToolbar;
-- the group and the other pages, which name none, take 4300-4312.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4300, 1006, N'出货管理', 22, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'出货单、退货、发票、签回的录入、查询和打印'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1006
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 277, 4300, N'出货单录入', 1, 1, g.层次 + 1, N'SalesOrder/Invoice/shipment.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,备注,帮助,退出', N'录入出货单的表头和明细'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4300
UNION ALL
SELECT 4301, 4300, N'退货/取消退货', 2, 1, g.层次 + 1, N'SalesOrder/Invoice/cancel.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,查询,帮助,退出', N'录入或取消销售退货'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4300
UNION ALL
SELECT 4302, 4300, N'发票登记', 3, 1, g.层次 + 1, N'SalesOrder/Invoice/invoice.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,保存,帮助,退出', N'为出货单登记发票号码'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4300
UNION ALL
SELECT 4303, 4300, N'收款登记', 4, 1, g.层次 + 1, N'SalesOrder/Invoice/receipt.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,保存,帮助,退出', N'登记出货单的客户签回'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4300
UNION ALL
SELECT 4304, 4300, N'出货查询', 5, 1, g.层次 + 1, N'SalesOrder/Invoice/queryshipment.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,帮助,退出', N'查询出货单及明细'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4300
UNION ALL
SELECT 4305, 4300, N'发票查询', 6, 1, g.层次 + 1, N'SalesOrder/Invoice/queryinvoice.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,帮助,退出', N'查询出货单的发票'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4300
UNION ALL
SELECT 4306, 4300, N'收款查询', 7, 1, g.层次 + 1, N'SalesOrder/Invoice/queryreceipt.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'查询,帮助,退出', N'查询未签回的出货单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4300
UNION ALL
SELECT 4307, 4300, N'打印出货单', 8, 1, g.层次 + 1, N'SalesOrder/Invoice/printbill.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'打印,帮助,退出', N'按单号打印出货单或退货单'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4300
UNION ALL
SELECT 4308, 4300, N'打印出货', 9, 1, g.层次 + 1, N'SalesOrder/Invoice/printshipment.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'打印,帮助,退出', N'按日期打印出货'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4300
UNION ALL
SELECT 4309, 4300, N'打印近期退货', 10, 1, g.层次 + 1, N'SalesOrder/Invoice/printcancel.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'打印,帮助,退出', N'打印近期退货'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4300
UNION ALL
SELECT 4310, 4300, N'打印未生成发票的出货明细', 11, 1, g.层次 + 1, N'SalesOrder/Invoice/printfuture.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'打印,帮助,退出', N'打印未生成发票的出货明细'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4300
UNION ALL
SELECT 4311, 4300, N'打印追溯查询', 12, 1, g.层次 + 1, N'SalesOrder/Invoice/printpursue.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'打印,帮助,退出', N'按批号打印追溯查询'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4300
UNION ALL
SELECT 4312, 4300, N'出货单号', 13, 1, g.层次 + 1, N'SalesOrder/Invoice/domNumber.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'退出', N'出货单号（仅框架页）'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4300
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE (m.菜单编号 BETWEEN 4300 AND 4312 OR m.菜单编号 = 277)
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO

-- XS_invoice_mian_query: the shipments (交易格式 '1') numbered @startnum..@endnum ('0' or '' leaves that end
-- open) for 发票登记, in the columns of invoice_main's grid (the fourth takes the invoice number).
CREATE PROCEDURE XS_invoice_mian_query
	@startnum nvarchar(9),
	@endnum nvarchar(9),
	@createuser nvarchar(9)
AS
BEGIN
	SELECT h.出货单号, h.单据日期, c.客户简称, h.发票号码, h.金额合计 AS 销货总额, h.税额, h.货币名称, h.汇率
	FROM 销售订单_出货主表 h, 基础信息_客户档案 c
	WHERE h.客户编号 = c.客户编号 AND h.交易格式 = '1'
		AND (ISNULL(@startnum, '') = '' OR @startnum = '0' OR h.出货单号 >= @startnum)
		AND (ISNULL(@endnum, '') = '' OR @endnum = '0' OR h.出货单号 <= @endnum)
	ORDER BY h.出货单号
END
GO

-- XS_receipt_mian_query: the shipments dated @startdate..@enddate not yet signed back (回执记录 <> 'Y');
-- 收款登记 only asks whether there is one.
CREATE PROCEDURE XS_receipt_mian_query
	@startdate datetime,
	@enddate datetime,
	@createuser nvarchar(9)
AS
BEGIN
	SELECT h.出货单号, h.单据日期, h.客户编号
	FROM 销售订单_出货主表 h
	WHERE h.交易格式 = '1' AND ISNULL(h.回执记录, '') <> 'Y'
		AND h.单据日期 >= @startdate AND h.单据日期 <= @enddate
END
GO

-- XS_queryreceipt_main_query1: the shipments dated @startdate..@enddate (收款查询 asks whether there is one).
CREATE PROCEDURE XS_queryreceipt_main_query1
	@startdate datetime,
	@enddate datetime,
	@createuser nvarchar(9)
AS
BEGIN
	SELECT h.出货单号, h.单据日期, h.客户编号
	FROM 销售订单_出货主表 h
	WHERE h.交易格式 = '1' AND h.单据日期 >= @startdate AND h.单据日期 <= @enddate
END
GO

-- XS_queryreceipt_main_query2: as query1, for the clients @startcientid..@endcientid.
CREATE PROCEDURE XS_queryreceipt_main_query2
	@startdate datetime,
	@enddate datetime,
	@startcientid nvarchar(9),
	@endcientid nvarchar(9),
	@createuser nvarchar(9)
AS
BEGIN
	SELECT h.出货单号, h.单据日期, h.客户编号
	FROM 销售订单_出货主表 h
	WHERE h.交易格式 = '1' AND h.单据日期 >= @startdate AND h.单据日期 <= @enddate
		AND h.客户编号 >= @startcientid AND h.客户编号 <= @endcientid
END
GO

-- XS_cancel_left_show: every return (交易格式 '2'): 退货单号, 单据日期, 状态.
CREATE PROCEDURE XS_cancel_left_show
AS
BEGIN
	SELECT h.出货单号 AS 退货单号, CONVERT(varchar(10), h.单据日期, 120) AS 单据日期, h.状态
	FROM 销售订单_出货主表 h
	WHERE h.交易格式 = '2'
	ORDER BY h.出货单号
END
GO

-- XS_cancel_left_query: the returns numbered @startnum..@endnum ('0' leaves that end open).
CREATE PROCEDURE XS_cancel_left_query
	@startnum nvarchar(9),
	@endnum nvarchar(9)
AS
BEGIN
	SELECT h.出货单号 AS 退货单号, CONVERT(varchar(10), h.单据日期, 120) AS 单据日期, h.状态
	FROM 销售订单_出货主表 h
	WHERE h.交易格式 = '2'
		AND (ISNULL(@startnum, '') = '' OR @startnum = '0' OR h.出货单号 >= @startnum)
		AND (ISNULL(@endnum, '') = '' OR @endnum = '0' OR h.出货单号 <= @endnum)
	ORDER BY h.出货单号
END
GO

-- The three header look-ups of 退货 return one row of 24 columns in the order of cancel_main's Box enum
-- (出货单号, 客户编号, 货币, 地区, 部门, 业务员, 付款条件, 税率, 折扣率, 仓库, 销售订单号, 冲销, 预收, 发票类型,
-- 汇率, 发票号码, 退货单号, 退货日期, 备注, 状态) and then 前缀, 交易格式, 销售类型, 创建人.
-- XS_cancel_main_show: the return @shipmentID1 (交易格式 '2').
CREATE PROCEDURE XS_cancel_main_show
	@shipmentID1 nvarchar(9)
AS
BEGIN
	SELECT h.退出单号, h.客户编号, h.货币名称, c.地区编号, c.分管部门, h.业务员, c.付款条件, h.税额, c.折扣率, c.发货仓库,
		h.销售订单号, '', '', '', h.汇率, h.发票号码, h.出货单号, CONVERT(varchar(10), h.单据日期, 120), '', h.状态,
		'', h.交易格式, h.销售类型, h.创建人
	FROM 销售订单_出货主表 h LEFT JOIN 基础信息_客户档案 c ON c.客户编号 = h.客户编号
	WHERE h.交易格式 = '2' AND h.出货单号 = @shipmentID1
END
GO

-- XS_cancel_main_shipchange: the shipment @shipmentID1 (交易格式 '1') a return is made from, with the code
-- (税率编号, which the page turns into the rate it shows) of the client's tax rate (the shipment keeps only its
-- 税额) and no state of its own (the new return is OP).
CREATE PROCEDURE XS_cancel_main_shipchange
	@shipmentID1 nvarchar(9)
AS
BEGIN
	SELECT h.出货单号, h.客户编号, h.货币名称, c.地区编号, c.分管部门, h.业务员, c.付款条件, (SELECT TOP 1 t.税率编号 FROM 基础信息_税率编号 t WHERE t.税率 = c.税率), c.折扣率, c.发货仓库,
		h.销售订单号, '', '', '', h.汇率, h.发票号码, '', '', '', '',
		'', h.交易格式, h.销售类型, h.创建人
	FROM 销售订单_出货主表 h LEFT JOIN 基础信息_客户档案 c ON c.客户编号 = h.客户编号
	WHERE h.交易格式 = '1' AND h.出货单号 = @shipmentID1
END
GO

-- XS_cancel_main_salesorderchange: the sales order @SalesOrderID (or, without one, the client @ClientID) a
-- return is made against, with the client's terms (its tax rate as its 税率编号, as above).
CREATE PROCEDURE XS_cancel_main_salesorderchange
	@SalesOrderID nvarchar(9),
	@ClientID nvarchar(9)
AS
BEGIN
	SELECT '', c.客户编号, c.货币名称, c.地区编号, c.分管部门, c.业务员, c.付款条件, (SELECT TOP 1 t.税率编号 FROM 基础信息_税率编号 t WHERE t.税率 = c.税率), c.折扣率, c.发货仓库,
		o.销售订单号, '', '', '', NULL, '', '', '', '', '',
		'', '2', '', ''
	FROM 基础信息_客户档案 c LEFT JOIN 销售订单_订单主表 o ON o.客户编号 = c.客户编号 AND o.销售订单号 = @SalesOrderID
	WHERE (ISNULL(@SalesOrderID, '') <> '' AND c.客户编号 = (SELECT 客户编号 FROM 销售订单_订单主表 WHERE 销售订单号 = @SalesOrderID))
		OR (ISNULL(@SalesOrderID, '') = '' AND c.客户编号 = @ClientID)
END
GO
