-- SalesOrder/Object (销售管理 / 销售目标): the menu rows of its entry pages (numbers 4000-4016: the code
-- names none), the first position's right to them, and the two procedures the folder calls.
--
-- 收集方式 / 计算方式 (@v_type, the RadioButtonList of Collect_main and pullulation_main, 1-based):
--   '1' 产品  销售订单_产品分析 (物料编号)
--   '2' 客户  销售订单_客户货币 (客户编号, 货币名称)
--   '3' 人员  销售订单_人员分析 (销售员 = 出货主表.业务员)
-- Actual sales are the shipments (销售订单_出货主表/出货子表) dated in the year: 销售数量 = SUM(数量),
-- 销售金额 = SUM(金额), per month (月) of 单据日期.

SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4000, 1006, N'销售目标', 20, 1, g.层次 + 1, N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'', N'', N'', N'按部门、地区、客户、人员和产品设定销售目标，收集实绩，计算增长'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 1006
GO

INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 顺序, 开关, 层次, 文件名称, 图片名称, 图标名称, 窗口大小, 各列宽度, 按钮说明, 菜单说明)
SELECT 4001, 4000, N'部门产品目标', 1, 1, g.层次 + 1, N'SalesOrder/Object/Branch.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,帮助,退出', N'按部门和产品设定各月的销售目标'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4000
UNION ALL
SELECT 4002, 4000, N'部门商品目标', 2, 1, g.层次 + 1, N'SalesOrder/Object/branchclass.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,帮助,退出', N'按部门和商品代码设定各月的销售目标'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4000
UNION ALL
SELECT 4003, 4000, N'地区分析', 3, 1, g.层次 + 1, N'SalesOrder/Object/area.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,帮助,退出', N'按地区设定各月的销售目标'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4000
UNION ALL
SELECT 4004, 4000, N'地区商品目标', 4, 1, g.层次 + 1, N'SalesOrder/Object/areaclass.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,帮助,退出', N'按地区和商品代码设定各月的销售目标'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4000
UNION ALL
SELECT 4005, 4000, N'地区人员目标', 5, 1, g.层次 + 1, N'SalesOrder/Object/areapersonnel.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,帮助,退出', N'按地区和销售员设定各月的销售目标'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4000
UNION ALL
SELECT 4006, 4000, N'地区产品目标', 6, 1, g.层次 + 1, N'SalesOrder/Object/areaproduct.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,帮助,退出', N'按地区和产品设定各月的销售目标'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4000
UNION ALL
SELECT 4007, 4000, N'客户目标', 7, 1, g.层次 + 1, N'SalesOrder/Object/client.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,帮助,退出', N'按客户和货币设定各月的销售目标'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4000
UNION ALL
SELECT 4008, 4000, N'客户商品目标', 8, 1, g.层次 + 1, N'SalesOrder/Object/clientclass.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,帮助,退出', N'按客户和商品代码设定各月的销售目标'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4000
UNION ALL
SELECT 4009, 4000, N'客户产品目标', 9, 1, g.层次 + 1, N'SalesOrder/Object/clientproduct.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,帮助,退出', N'按客户和产品设定各月的销售目标'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4000
UNION ALL
SELECT 4010, 4000, N'人员分析目标', 10, 1, g.层次 + 1, N'SalesOrder/Object/personnel.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,帮助,退出', N'按销售员设定各月的销售目标'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4000
UNION ALL
SELECT 4011, 4000, N'人员商品目标', 11, 1, g.层次 + 1, N'SalesOrder/Object/personnelclass.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,帮助,退出', N'按销售员和商品代码设定各月的销售目标'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4000
UNION ALL
SELECT 4012, 4000, N'人员产品目标', 12, 1, g.层次 + 1, N'SalesOrder/Object/personnelproduct.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,帮助,退出', N'按销售员和产品设定各月的销售目标'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4000
UNION ALL
SELECT 4013, 4000, N'产品分析目标', 13, 1, g.层次 + 1, N'SalesOrder/Object/product.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,帮助,退出', N'按产品设定各月的销售预测'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4000
UNION ALL
SELECT 4014, 4000, N'商品代码', 14, 1, g.层次 + 1, N'SalesOrder/Object/class.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'900,600', N'', N'增加,修改,删除,保存,放弃,帮助,退出', N'按商品代码设定各月的销售目标'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4000
UNION ALL
SELECT 4015, 4000, N'销售收集', 15, 1, g.层次 + 1, N'SalesOrder/Object/Collect.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,320', N'', N'确定,帮助,退出', N'把一年的出货实绩收集到销售目标表'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4000
UNION ALL
SELECT 4016, 4000, N'销售增长计算', 16, 1, g.层次 + 1, N'SalesOrder/Object/pullulation.aspx', N'images/menu/blank.gif', N'images/menu/blank.gif', N'560,320', N'', N'确定,帮助,退出', N'按上一年的实绩和增长率算出本年的销售目标'
FROM 基础信息_软件菜单 g WHERE g.菜单编号 = 4000
GO

SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 第一个岗位（系统管理员 '01'）可以使用以上菜单
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号)
SELECT N'01', m.菜单编号 FROM 基础信息_软件菜单 m
WHERE m.菜单编号 BETWEEN 4000 AND 4016
AND NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO

-- XS_collect: the year's shipments into the 销售数量/销售金额 and its returns (交易格式 '2') into the
-- 销退数量/销退金额 of the @v_type table, one row per key and month (a missing row is made with targets 0);
-- whatever the type, also into 销售订单_地区分析 (the customer's 地区编号; amounts only) and 销售订单_商品代码
-- (the item's 商品代码), which 销售比率/销售增长 by 地区 and 类别 print. Returns 99999 when the year has no shipments.
CREATE PROCEDURE XS_collect
	@v_type char(1),
	@v_year smallint
AS
BEGIN
	SELECT m.业务员 AS 销售员, m.客户编号, m.货币名称, d.物料编号, DATEPART(mm, m.单据日期) AS 月,
		(SELECT c.地区编号 FROM 基础信息_客户档案 c WHERE c.客户编号 = m.客户编号) AS 地区编号,
		(SELECT b.商品代码 FROM 物料档案_基本档案 b WHERE b.物料编号 = d.物料编号) AS 商品代码,
		CASE WHEN d.交易格式 = '2' THEN 0 ELSE ISNULL(d.数量, 0) END AS 数量,
		CASE WHEN d.交易格式 = '2' THEN 0 ELSE ISNULL(d.金额, 0) END AS 金额,
		CASE WHEN d.交易格式 = '2' THEN ISNULL(d.数量, 0) ELSE 0 END AS 退数量,
		CASE WHEN d.交易格式 = '2' THEN ISNULL(d.金额, 0) ELSE 0 END AS 退金额
	INTO #出货
	FROM 销售订单_出货主表 m, 销售订单_出货子表 d
	WHERE m.出货单号 = d.出货单号 AND DATEPART(yy, m.单据日期) = @v_year

	IF NOT EXISTS (SELECT * FROM #出货)
		RETURN 99999

	INSERT INTO 销售订单_地区分析 (年, 月, 地区编号, 预计销售数量, 预计销售金额, 创建日期)
	SELECT DISTINCT @v_year, s.月, s.地区编号, 0, 0, GETDATE() FROM #出货 s
	WHERE ISNULL(s.地区编号, '') <> '' AND NOT EXISTS (SELECT * FROM 销售订单_地区分析 t WHERE t.年 = @v_year AND t.月 = s.月 AND t.地区编号 = s.地区编号)
	UPDATE 销售订单_地区分析
	SET 销售金额 = (SELECT ISNULL(SUM(s.金额), 0) FROM #出货 s WHERE s.地区编号 = 销售订单_地区分析.地区编号 AND s.月 = 销售订单_地区分析.月),
		销退金额 = (SELECT ISNULL(SUM(s.退金额), 0) FROM #出货 s WHERE s.地区编号 = 销售订单_地区分析.地区编号 AND s.月 = 销售订单_地区分析.月)
	WHERE 年 = @v_year
	INSERT INTO 销售订单_商品代码 (年, 月, 商品代码, 预计销售数量, 预计销售金额, 创建日期)
	SELECT DISTINCT @v_year, s.月, s.商品代码, 0, 0, GETDATE() FROM #出货 s
	WHERE ISNULL(s.商品代码, '') <> '' AND NOT EXISTS (SELECT * FROM 销售订单_商品代码 t WHERE t.年 = @v_year AND t.月 = s.月 AND t.商品代码 = s.商品代码)
	UPDATE 销售订单_商品代码
	SET 销售数量 = (SELECT ISNULL(SUM(s.数量), 0) FROM #出货 s WHERE s.商品代码 = 销售订单_商品代码.商品代码 AND s.月 = 销售订单_商品代码.月),
		销售金额 = (SELECT ISNULL(SUM(s.金额), 0) FROM #出货 s WHERE s.商品代码 = 销售订单_商品代码.商品代码 AND s.月 = 销售订单_商品代码.月),
		销退数量 = (SELECT ISNULL(SUM(s.退数量), 0) FROM #出货 s WHERE s.商品代码 = 销售订单_商品代码.商品代码 AND s.月 = 销售订单_商品代码.月),
		销退金额 = (SELECT ISNULL(SUM(s.退金额), 0) FROM #出货 s WHERE s.商品代码 = 销售订单_商品代码.商品代码 AND s.月 = 销售订单_商品代码.月)
	WHERE 年 = @v_year

	IF @v_type = '1'
	BEGIN
		INSERT INTO 销售订单_产品分析 (年, 月, 物料编号, 预计销售数量, 预计销售金额, 创建日期)
		SELECT DISTINCT @v_year, s.月, s.物料编号, 0, 0, GETDATE() FROM #出货 s
		WHERE NOT EXISTS (SELECT * FROM 销售订单_产品分析 t WHERE t.年 = @v_year AND t.月 = s.月 AND t.物料编号 = s.物料编号)
		UPDATE 销售订单_产品分析
		SET 销售数量 = (SELECT ISNULL(SUM(s.数量), 0) FROM #出货 s WHERE s.物料编号 = 销售订单_产品分析.物料编号 AND s.月 = 销售订单_产品分析.月),
			销售金额 = (SELECT ISNULL(SUM(s.金额), 0) FROM #出货 s WHERE s.物料编号 = 销售订单_产品分析.物料编号 AND s.月 = 销售订单_产品分析.月),
			销退数量 = (SELECT ISNULL(SUM(s.退数量), 0) FROM #出货 s WHERE s.物料编号 = 销售订单_产品分析.物料编号 AND s.月 = 销售订单_产品分析.月),
			销退金额 = (SELECT ISNULL(SUM(s.退金额), 0) FROM #出货 s WHERE s.物料编号 = 销售订单_产品分析.物料编号 AND s.月 = 销售订单_产品分析.月)
		WHERE 年 = @v_year
	END
	IF @v_type = '2'
	BEGIN
		INSERT INTO 销售订单_客户货币 (年, 月, 客户编号, 货币名称, 预计销售数量, 预计销售金额, 创建日期)
		SELECT DISTINCT @v_year, s.月, s.客户编号, s.货币名称, 0, 0, GETDATE() FROM #出货 s
		WHERE NOT EXISTS (SELECT * FROM 销售订单_客户货币 t WHERE t.年 = @v_year AND t.月 = s.月 AND t.客户编号 = s.客户编号 AND t.货币名称 = s.货币名称)
		UPDATE 销售订单_客户货币
		SET 销售数量 = (SELECT ISNULL(SUM(s.数量), 0) FROM #出货 s WHERE s.客户编号 = 销售订单_客户货币.客户编号 AND s.货币名称 = 销售订单_客户货币.货币名称 AND s.月 = 销售订单_客户货币.月),
			销售金额 = (SELECT ISNULL(SUM(s.金额), 0) FROM #出货 s WHERE s.客户编号 = 销售订单_客户货币.客户编号 AND s.货币名称 = 销售订单_客户货币.货币名称 AND s.月 = 销售订单_客户货币.月),
			销退数量 = (SELECT ISNULL(SUM(s.退数量), 0) FROM #出货 s WHERE s.客户编号 = 销售订单_客户货币.客户编号 AND s.货币名称 = 销售订单_客户货币.货币名称 AND s.月 = 销售订单_客户货币.月),
			销退金额 = (SELECT ISNULL(SUM(s.退金额), 0) FROM #出货 s WHERE s.客户编号 = 销售订单_客户货币.客户编号 AND s.货币名称 = 销售订单_客户货币.货币名称 AND s.月 = 销售订单_客户货币.月)
		WHERE 年 = @v_year
	END
	IF @v_type = '3'
	BEGIN
		INSERT INTO 销售订单_人员分析 (年, 月, 销售员, 预计销售数量, 预计销售金额, 创建日期)
		SELECT DISTINCT @v_year, s.月, s.销售员, 0, 0, GETDATE() FROM #出货 s
		WHERE NOT EXISTS (SELECT * FROM 销售订单_人员分析 t WHERE t.年 = @v_year AND t.月 = s.月 AND t.销售员 = s.销售员)
		UPDATE 销售订单_人员分析
		SET 销售数量 = (SELECT ISNULL(SUM(s.数量), 0) FROM #出货 s WHERE s.销售员 = 销售订单_人员分析.销售员 AND s.月 = 销售订单_人员分析.月),
			销售金额 = (SELECT ISNULL(SUM(s.金额), 0) FROM #出货 s WHERE s.销售员 = 销售订单_人员分析.销售员 AND s.月 = 销售订单_人员分析.月),
			销退数量 = (SELECT ISNULL(SUM(s.退数量), 0) FROM #出货 s WHERE s.销售员 = 销售订单_人员分析.销售员 AND s.月 = 销售订单_人员分析.月),
			销退金额 = (SELECT ISNULL(SUM(s.退金额), 0) FROM #出货 s WHERE s.销售员 = 销售订单_人员分析.销售员 AND s.月 = 销售订单_人员分析.月)
		WHERE 年 = @v_year
	END
	RETURN 0
END
GO

-- XS_pullulation: the @v_type table's targets of @v_year from the actual sales of the year before,
-- grown by @v_rate percent (预计 = 实绩 x (100 + rate) / 100); rows of @v_year are made where missing and
-- their targets replaced. Returns 99998 when the year before has no rows.
CREATE PROCEDURE XS_pullulation
	@v_type char(1),
	@v_year smallint,
	@v_rate smallint
AS
BEGIN
	IF @v_type = '1'
	BEGIN
		IF NOT EXISTS (SELECT * FROM 销售订单_产品分析 WHERE 年 = @v_year - 1)
			RETURN 99998
		INSERT INTO 销售订单_产品分析 (年, 月, 物料编号, 预计销售数量, 预计销售金额, 创建日期)
		SELECT DISTINCT @v_year, s.月, s.物料编号, 0, 0, GETDATE() FROM 销售订单_产品分析 s
		WHERE s.年 = @v_year - 1 AND NOT EXISTS (SELECT * FROM 销售订单_产品分析 t WHERE t.年 = @v_year AND t.月 = s.月 AND t.物料编号 = s.物料编号)
		SELECT * INTO #上年1 FROM 销售订单_产品分析 WHERE 年 = @v_year - 1
		UPDATE 销售订单_产品分析
		SET 预计销售数量 = (SELECT ISNULL(SUM(s.销售数量), 0) * (100 + @v_rate) / 100 FROM #上年1 s WHERE s.物料编号 = 销售订单_产品分析.物料编号 AND s.月 = 销售订单_产品分析.月),
			预计销售金额 = (SELECT ISNULL(SUM(s.销售金额), 0) * (100 + @v_rate) / 100 FROM #上年1 s WHERE s.物料编号 = 销售订单_产品分析.物料编号 AND s.月 = 销售订单_产品分析.月)
		WHERE 年 = @v_year
	END
	IF @v_type = '2'
	BEGIN
		IF NOT EXISTS (SELECT * FROM 销售订单_客户货币 WHERE 年 = @v_year - 1)
			RETURN 99998
		INSERT INTO 销售订单_客户货币 (年, 月, 客户编号, 货币名称, 预计销售数量, 预计销售金额, 创建日期)
		SELECT DISTINCT @v_year, s.月, s.客户编号, s.货币名称, 0, 0, GETDATE() FROM 销售订单_客户货币 s
		WHERE s.年 = @v_year - 1 AND NOT EXISTS (SELECT * FROM 销售订单_客户货币 t WHERE t.年 = @v_year AND t.月 = s.月 AND t.客户编号 = s.客户编号 AND t.货币名称 = s.货币名称)
		SELECT * INTO #上年2 FROM 销售订单_客户货币 WHERE 年 = @v_year - 1
		UPDATE 销售订单_客户货币
		SET 预计销售数量 = (SELECT ISNULL(SUM(s.销售数量), 0) * (100 + @v_rate) / 100 FROM #上年2 s WHERE s.客户编号 = 销售订单_客户货币.客户编号 AND s.货币名称 = 销售订单_客户货币.货币名称 AND s.月 = 销售订单_客户货币.月),
			预计销售金额 = (SELECT ISNULL(SUM(s.销售金额), 0) * (100 + @v_rate) / 100 FROM #上年2 s WHERE s.客户编号 = 销售订单_客户货币.客户编号 AND s.货币名称 = 销售订单_客户货币.货币名称 AND s.月 = 销售订单_客户货币.月)
		WHERE 年 = @v_year
	END
	IF @v_type = '3'
	BEGIN
		IF NOT EXISTS (SELECT * FROM 销售订单_人员分析 WHERE 年 = @v_year - 1)
			RETURN 99998
		INSERT INTO 销售订单_人员分析 (年, 月, 销售员, 预计销售数量, 预计销售金额, 创建日期)
		SELECT DISTINCT @v_year, s.月, s.销售员, 0, 0, GETDATE() FROM 销售订单_人员分析 s
		WHERE s.年 = @v_year - 1 AND NOT EXISTS (SELECT * FROM 销售订单_人员分析 t WHERE t.年 = @v_year AND t.月 = s.月 AND t.销售员 = s.销售员)
		SELECT * INTO #上年3 FROM 销售订单_人员分析 WHERE 年 = @v_year - 1
		UPDATE 销售订单_人员分析
		SET 预计销售数量 = (SELECT ISNULL(SUM(s.销售数量), 0) * (100 + @v_rate) / 100 FROM #上年3 s WHERE s.销售员 = 销售订单_人员分析.销售员 AND s.月 = 销售订单_人员分析.月),
			预计销售金额 = (SELECT ISNULL(SUM(s.销售金额), 0) * (100 + @v_rate) / 100 FROM #上年3 s WHERE s.销售员 = 销售订单_人员分析.销售员 AND s.月 = 销售订单_人员分析.月)
		WHERE 年 = @v_year
	END
	RETURN 0
END
GO
