-- BaseInfo/FinanceInfo (基础信息 / 财务信息): the menu rows of the folder's entry pages and the first
-- position's right to them.
-- The numbers are the ones the code uses: every entry page (balance.aspx, bank.aspx, ... FinanceInfo.aspx)
-- lists the sub-menus of group 25 (GetSubMenuForCurUser(25, ...)), and UIUtil.AdjustToolbar /
-- ResetDataGridColumnWidth / DBUtil.WriteLog pass 26 会计科目, 27 凭证类别, 28 常用摘要, 29 货币种类,
-- 30 货币汇率, 31 开户银行, 32 结算方式, 33 付款条件. An entry's icon page opens x_dialog.aspx (the
-- frameset of x_top and x_main) for each of them. Group 25 sits under the 基础信息 group 1001 (db/30_data.sql).

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 25, 1001, N'财务信息', 3, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'会计科目、凭证类别、常用摘要、货币、汇率、开户银行、结算方式和付款条件的维护'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1001
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 26, 25, N'会计科目维护', 1, 1, g.层次 + 1, N'BaseInfo/FinanceInfo/subject.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'维护会计科目表：按资产、负债、权益、成本、损益分类查看、增加、修改、删除科目'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 25
UNION ALL
SELECT 27, 25, N'凭证类别维护', 2, 1, g.层次 + 1, N'BaseInfo/FinanceInfo/credence.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'维护凭证类别字、名称、限制方式和受限科目'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 25
UNION ALL
SELECT 28, 25, N'常用摘要维护', 3, 1, g.层次 + 1, N'BaseInfo/FinanceInfo/summary.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'维护填制凭证时使用的常用摘要及其相关科目'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 25
UNION ALL
SELECT 29, 25, N'货币种类维护', 4, 1, g.层次 + 1, N'BaseInfo/FinanceInfo/moneyclass.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'维护外币的名称、符号、折算方式、汇率位数和最大误差'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 25
UNION ALL
SELECT 30, 25, N'货币汇率维护', 5, 1, g.层次 + 1, N'BaseInfo/FinanceInfo/exchangerate.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'维护各外币各会计期间的汇率'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 25
UNION ALL
SELECT 31, 25, N'开户银行维护', 6, 1, g.层次 + 1, N'BaseInfo/FinanceInfo/bank.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'维护企业的开户银行及银行帐号'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 25
UNION ALL
SELECT 32, 25, N'结算方式维护', 7, 1, g.层次 + 1, N'BaseInfo/FinanceInfo/balance.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'维护收付款的结算方式（按编码级次分级）'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 25
UNION ALL
SELECT 33, 25, N'付款条件维护', 8, 1, g.层次 + 1, N'BaseInfo/FinanceInfo/payment.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'维护信用天数和各档现金折扣（优惠天数、优惠率）'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 25
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 25 AND 33
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
