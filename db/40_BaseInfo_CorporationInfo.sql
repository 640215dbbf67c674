-- BaseInfo/CorporationInfo (基础信息 / 企业信息): the menu rows of the folder's entry pages and the first
-- position's right to them.
-- The numbers are the ones the code uses for these pages (UIUtil.AdjustToolbar, ResetDataGridColumnWidth,
-- DBUtil.WriteLog): 12 企业信息维护, 13 部门编号维护, 14 员工编号信息管理, 15 客户分类维护, 16 客户档案维护,
-- 17 供应商分类维护, 18 供应商档案维护. inventory.aspx (入库业务控制) passes no number: 2002.
-- 2000 is the 企业信息 group that holds them, under the 基础信息 group 1001 (db/30_data.sql).
-- The 编码级次 parameter rows the tree pages read by 自动编号 (客户分类, 供应商分类, 部门) and the
-- 系统数据_业务控制 rows are in db/30_data.sql; the tables and columns in db/10_schema.sql.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 2000, 1001, N'企业信息', 2, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'企业信息、部门、员工、客户和供应商等往来单位资料的维护'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1001
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 12, 2000, N'企业信息维护', 1, 1, g.层次 + 1, N'BaseInfo/CorporationInfo/info.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'640,520', N'', N'修改,输出,打印,帮助,退出', N'维护本企业的名称、地址、银行帐号等信息'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2000
UNION ALL
SELECT 13, 2000, N'部门编号维护', 2, 1, g.层次 + 1, N'BaseInfo/CorporationInfo/unit.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,删除,帮助,退出', N'按编码级次维护部门树'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2000
UNION ALL
SELECT 14, 2000, N'员工编号信息管理', 3, 1, g.层次 + 1, N'BaseInfo/CorporationInfo/workid.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,复制增加,修改,删除,设置,输出,打印,帮助,退出', N'增加、修改、删除员工及其部门'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2000
UNION ALL
SELECT 15, 2000, N'客户分类维护', 4, 1, g.层次 + 1, N'BaseInfo/CorporationInfo/clientclass.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,删除,帮助,退出', N'按编码级次维护客户分类树'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2000
UNION ALL
SELECT 16, 2000, N'客户档案维护', 5, 1, g.层次 + 1, N'BaseInfo/CorporationInfo/client.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'增加、修改、删除客户档案'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2000
UNION ALL
SELECT 17, 2000, N'供应商分类维护', 6, 1, g.层次 + 1, N'BaseInfo/CorporationInfo/providerclass.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'增加,修改,删除,帮助,退出', N'按编码级次维护供应商分类树'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2000
UNION ALL
SELECT 18, 2000, N'供应商档案维护', 7, 1, g.层次 + 1, N'BaseInfo/CorporationInfo/provider.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'搜索,筛选,增加,修改,删除,设置,输出,打印,帮助,退出', N'增加、修改、删除供应商档案'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2000
UNION ALL
SELECT 2002, 2000, N'入库业务控制', 8, 1, g.层次 + 1, N'BaseInfo/CorporationInfo/inventory.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'800,600', N'', N'修改,保存,取消,输出,打印,帮助,退出', N'设定采购、生产等入库业务的控制开关'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 2000
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 IN (2000, 12, 13, 14, 15, 16, 17, 18, 2002)
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO

-- 企业信息维护 only updates the one row of 基础信息_企业信息 (info_edit_frame: UPDATE without WHERE);
-- the program starts with that row, to be filled in through the job.
INSERT INTO 基础信息_企业信息 (企业编号, 企业名称, 企业简称, 启用年度, 启用月度, 本位币名称)
SELECT N'001', N'本企业', N'本企业', 2026, 1, N'人民币'
WHERE NOT EXISTS (SELECT * FROM 基础信息_企业信息)
GO
