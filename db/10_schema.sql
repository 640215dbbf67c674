-- Brametra database: tables.
-- Every table and column the program reads or writes (as its SQL statements, the parameters it
-- binds and the casts in the code-behind show them). Plain T-SQL for
-- SQL Server; the stand-in in stubs/SqlServer loads it too. Batches end with GO.
--
-- Conventions
--   自动编号   uniqueidentifier DEFAULT NEWID(): the code reads it as a Guid and logs it as
--              基础信息_用户日志.数据编号 (bound as UniqueIdentifier).
--   text       nvarchar(n); n from the parameters the code binds, otherwise from the name.
--   dates      datetime.  flags read as bool: bit DEFAULT 0; 'Y'/'N' style flags: nvarchar.
--   numbers    quantities/amounts: float where the code unboxes (double) (inventory,
--              purchasing, quality, sales, office), decimal(18,4) in planning, production,
--              product data and costing (the code unboxes (decimal) there).
--   keys       primary keys where updates by SqlCommandBuilder or the master data need them;
--              IDENTITY where the code inserts without the column and reads it back.
--   Columns are NULL-able unless part of a key, so inserts that leave columns out succeed.

CREATE TABLE [物料档案_基本档案] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[物料编号] nvarchar(20) NOT NULL,
	[物料名称] nvarchar(100) NULL,
	[库存] nvarchar(10) NULL,
	[购制] nvarchar(10) NULL,
	[物料规格] nvarchar(100) NULL,
	[物料分类] nvarchar(20) NULL,
	[物料序号] nvarchar(20) NULL,
	[低位代码] int NULL,
	[缺省仓库] nvarchar(50) NULL,
	[控制] nvarchar(10) NULL,
	[商品代码] nvarchar(20) NULL,
	[计划员] nvarchar(20) NULL,
	[采购员] nvarchar(20) NULL,
	[保管员] nvarchar(20) NULL,
	[基本备注] nvarchar(1000) NULL,
	[帐本号] nvarchar(20) NULL,
	[帐页号] nvarchar(20) NULL,
	[最近交易] datetime NULL,
	[外协] bit NULL DEFAULT 0,
	[耗用] bit NULL DEFAULT 0,
	[自制] bit NULL DEFAULT 0,
	[虚拟] bit NULL DEFAULT 0,
	[采购] bit NULL DEFAULT 0,
	[销售] bit NULL DEFAULT 0,
	CONSTRAINT [PK_物料档案_基本档案] PRIMARY KEY ([物料编号])
)
GO

CREATE TABLE [仓储库存_业务主表] (
	[业务编号] nvarchar(10) NULL,
	[状态] nvarchar(10) NULL,
	[单据编号] nvarchar(20) NULL,
	[单据日期] datetime NULL,
	[业务单位] nvarchar(50) NULL,
	[有无订单] nvarchar(10) NULL DEFAULT 'R',
	[修改日期] datetime NULL,
	[修改人] nvarchar(20) NULL,
	[反冲类型] nvarchar(10) NULL DEFAULT 'N',
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[调入仓库] nvarchar(50) NULL,
	[调出仓库] nvarchar(50) NULL,
	[原因码] nvarchar(20) NULL,
	[采购订单号] nvarchar(20) NULL
)
GO

CREATE TABLE [基础信息_员工编号] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[员工编号] nvarchar(20) NOT NULL,
	[用户帐号] nvarchar(18) NULL,
	[员工姓名] nvarchar(20) NULL,
	[部门编号] nvarchar(20) NULL,
	[其它编号] nvarchar(20) NULL,
	[销售] nvarchar(10) NULL,
	[电话] nvarchar(20) NULL,
	[员工名称] nvarchar(20) NULL,
	CONSTRAINT [PK_基础信息_员工编号] PRIMARY KEY ([员工编号])
)
GO

CREATE TABLE [物料档案_控制档案] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[物料编号] nvarchar(20) NOT NULL,
	[使用状态] int NULL DEFAULT 1,
	[辅助量控制] bit NULL DEFAULT 0,
	[批次管理] bit NULL DEFAULT 0,
	[计划方法] nvarchar(10) NULL,
	[MRP提前期] int NULL,
	[计划时界] int NULL,
	[车间订单消耗] bit NULL DEFAULT 0,
	[需求时界] int NULL,
	[上次MPS计算时间] datetime NULL,
	[最大订货量] decimal(18,4) NULL,
	[最小订货量] decimal(18,4) NULL,
	[消耗算法] nvarchar(10) NULL,
	[考虑安全库存] bit NULL DEFAULT 0,
	[订货基数] decimal(18,4) NULL,
	[超过时界算法] nvarchar(10) NULL,
	[需求运算] nvarchar(10) NULL,
	[供需政策] nvarchar(10) NULL,
	[固定周期] int NULL,
	[批量原则] nvarchar(10) NULL,
	[第一供应商] nvarchar(20) NULL,
	[经济批量] decimal(18,4) NULL,
	[规划料品] nvarchar(10) NULL,
	[反冲件] nvarchar(1) NULL,
	[变动基数] decimal(18,4) NULL,
	[变动提前期] int NULL,
	[整批发料] nvarchar(1) NULL,
	[时栅编号] nvarchar(20) NULL,
	[第三供应商] nvarchar(20) NULL,
	[第二供应商] nvarchar(20) NULL,
	[结构批量] decimal(18,4) NULL,
	[重订货点] decimal(18,4) NULL,
	CONSTRAINT [PK_物料档案_控制档案] PRIMARY KEY ([物料编号])
)
GO

CREATE TABLE [仓储库存_业务子表] (
	[业务编号] nvarchar(10) NULL,
	[单据编号] nvarchar(20) NULL,
	[物料编号] nvarchar(20) NULL,
	[库存单位] nvarchar(50) NULL,
	[调入仓库] nvarchar(50) NULL,
	[采购订单行号] int NULL,
	[采购数量] float NULL,
	[采购订单号] nvarchar(20) NULL,
	[原因码] nvarchar(20) NULL,
	[批次编号] nvarchar(20) NULL,
	[辅助量] float NULL,
	[数量] float NULL DEFAULT 0,
	[行号] int NULL,
	[影响成本] nvarchar(1) NULL,
	[组号] nvarchar(10) NULL,
	[是否检验] nvarchar(1) NULL,
	[采购库存比] float NULL,
	[数据类型] nvarchar(50) NULL,
	[发票号码] nvarchar(20) NULL,
	[发票日期] datetime NULL,
	[工序名称] nvarchar(100) NULL,
	[货币名称] nvarchar(100) NULL,
	[汇率] float NULL,
	[发票联式] nvarchar(50) NULL,
	[付款条件] nvarchar(50) NULL,
	[税率编号] nvarchar(20) NULL,
	[采购员] nvarchar(20) NULL,
	[地区编号] nvarchar(20) NULL,
	[回执日期] datetime NULL,
	[调出仓库] nvarchar(50) NULL,
	[工序号] int NULL,
	[批次] nvarchar(50) NULL,
	[备注] nvarchar(1000) NULL
)
GO

CREATE TABLE [基础信息_部门编号] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[部门编号] nvarchar(20) NOT NULL,
	[部门名称] nvarchar(50) NULL,
	[地址] nvarchar(100) NULL,
	[电话] nvarchar(30) NULL,
	[负责人] nvarchar(20) NULL,
	[备注] nvarchar(1000) NULL,
	[末级标志] bit NULL DEFAULT 0,
	[编码级次] int NULL,
	CONSTRAINT [PK_基础信息_部门编号] PRIMARY KEY ([部门编号])
)
GO

CREATE TABLE [物料档案_数量档案] (
	[物料编号] nvarchar(20) NOT NULL,
	[辅助单位] nvarchar(50) NULL,
	[库存单位] nvarchar(50) NULL,
	[采购单位] nvarchar(50) NULL,
	[采购库存比] decimal(18,4) NULL,
	[物料单位] nvarchar(50) NULL,
	[销售单位] nvarchar(50) NULL,
	[安全库存] decimal(18,4) NULL,
	[现有数量] float NULL DEFAULT 0,
	[分配数量] decimal(18,4) NULL,
	[在单数量] decimal(18,4) NULL,
	[销售库存比] decimal(18,4) NULL,
	[待检数量] decimal(18,4) NULL,
	[辅助量] decimal(18,4) NULL,
	CONSTRAINT [PK_物料档案_数量档案] PRIMARY KEY ([物料编号])
)
GO

CREATE TABLE [仓储库存_仓库编号] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[仓库编号] nvarchar(20) NULL,
	[负责人] nvarchar(20) NULL,
	[仓库名称] nvarchar(100) NULL,
	[仓库类别] nvarchar(50) NULL,
	[需求计算] nvarchar(1) NULL,
	[仓库地址] nvarchar(100) NULL,
	[备注] nvarchar(1000) NULL,
	[库位管理] bit NULL DEFAULT 0,
	[所属部门] nvarchar(50) NULL,
	[期末月份] int NULL,
	[电话] nvarchar(30) NULL,
	[计价方式] nvarchar(50) NULL,
	[资金定额] float NULL,
	[子项编号] nvarchar(20) NULL,
	[应领数量] float NULL,
	[批次编号] nvarchar(20) NULL,
	[辅助量] float NULL,
	CONSTRAINT [PK_仓储库存_仓库编号] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [系统数据_参数规则] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[参数编号] int NOT NULL,
	[名称] nvarchar(50) NULL,
	[描述] nvarchar(255) NULL,
	[类型] nvarchar(50) NULL,
	[设置值] nvarchar(255) NULL,
	[缺省值] nvarchar(255) NULL,
	[是否可见] bit NULL DEFAULT 1,
	[是否有效] bit NULL DEFAULT 1,
	CONSTRAINT [PK_系统数据_参数规则] PRIMARY KEY ([参数编号])
)
GO

CREATE TABLE [基础信息_用户口令] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[用户帐号] nvarchar(18) NOT NULL,
	[用户口令] nvarchar(18) NULL DEFAULT '',
	[岗位编号] nvarchar(18) NULL,
	[开关] bit NOT NULL DEFAULT 1,
	[备注] nvarchar(1000) NULL,
	CONSTRAINT [PK_基础信息_用户口令] PRIMARY KEY ([用户帐号])
)
GO

CREATE TABLE [基础信息_岗位编号] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[岗位编号] nvarchar(18) NOT NULL,
	[岗位名称] nvarchar(50) NULL,
	[角色序号] int NULL DEFAULT 0,
	CONSTRAINT [PK_基础信息_岗位编号] PRIMARY KEY ([岗位编号])
)
GO

CREATE TABLE [基础信息_客户档案] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[客户编号] nvarchar(20) NULL,
	[客户简称] nvarchar(50) NULL,
	[客户名称] nvarchar(100) NULL,
	[折扣率] float NULL,
	[税率] float NULL,
	[分管部门] nvarchar(50) NULL,
	[分类编号] nvarchar(20) NULL,
	[货币名称] nvarchar(100) NULL,
	[业务员] nvarchar(20) NULL,
	[付款条件] nvarchar(50) NULL,
	[信用额度] money NULL,
	[发运方式] nvarchar(50) NULL,
	[地区编号] nvarchar(20) NULL,
	[传真] nvarchar(30) NULL,
	[使用频度] nvarchar(50) NULL,
	[信用期限] nvarchar(50) NULL,
	[信用等级] nvarchar(50) NULL,
	[停用日期] smalldatetime NULL,
	[发展日期] smalldatetime NULL,
	[发货仓库] nvarchar(50) NULL,
	[发货地址] nvarchar(100) NULL,
	[呼机] nvarchar(30) NULL,
	[地址] nvarchar(100) NULL,
	[应收余额] money NULL,
	[开户银行] nvarchar(50) NULL,
	[总公司编号] nvarchar(20) NULL,
	[手机] nvarchar(30) NULL,
	[最后交易日期] smalldatetime NULL,
	[最后交易金额] money NULL,
	[最后收款日期] smalldatetime NULL,
	[最后收款金额] money NULL,
	[法人] nvarchar(20) NULL,
	[电子信箱] nvarchar(100) NULL,
	[电话] nvarchar(30) NULL,
	[税号] nvarchar(20) NULL,
	[联系人] nvarchar(20) NULL,
	[行业编号] nvarchar(20) NULL,
	[邮政编码] nvarchar(20) NULL,
	[银行帐号] nvarchar(20) NULL,
	[状态] nvarchar(10) NULL,
	CONSTRAINT [PK_基础信息_客户档案] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [基础信息_原因码表] (
	[原因码] nvarchar(20) NULL,
	[说明] nvarchar(1000) NULL
)
GO

CREATE TABLE [基础信息_供应商档案] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[供应商编号] nvarchar(20) NULL,
	[供应商名称] nvarchar(100) NULL,
	[货币名称] nvarchar(100) NULL,
	[付款条件] nvarchar(50) NULL,
	[发票联式] nvarchar(50) NULL,
	[税别] nvarchar(50) NULL,
	[供应商简称] nvarchar(50) NULL,
	[分类编号] nvarchar(20) NULL,
	[状态] nvarchar(10) NULL,
	[仓库编号] nvarchar(20) NULL,
	[地区编号] nvarchar(20) NULL,
	[行业编号] nvarchar(20) NULL,
	[地址] nvarchar(100) NULL,
	[邮政编码] nvarchar(20) NULL,
	[税号] nvarchar(20) NULL,
	[税率] float NULL,
	[开户银行] nvarchar(50) NULL,
	[银行帐号] nvarchar(20) NULL,
	[法人] nvarchar(20) NULL,
	[电话] nvarchar(30) NULL,
	[传真] nvarchar(30) NULL,
	[电子信箱] nvarchar(100) NULL,
	[联系人] nvarchar(20) NULL,
	[呼机] nvarchar(30) NULL,
	[手机] nvarchar(30) NULL,
	[业务员] nvarchar(20) NULL,
	[折扣率] float NULL,
	[信用等级] nvarchar(50) NULL,
	[信用额度] money NULL,
	[信用期限] nvarchar(50) NULL,
	[到货地址] nvarchar(100) NULL,
	[到货方式] nvarchar(50) NULL,
	[总公司编码] nvarchar(20) NULL,
	[到货仓库] nvarchar(50) NULL,
	[分管部门] nvarchar(50) NULL,
	[应付余额] money NULL,
	[最后交易日期] smalldatetime NULL,
	[最后交易金额] money NULL,
	[最后付款日期] smalldatetime NULL,
	[最后付款金额] money NULL,
	[发展日期] smalldatetime NULL,
	[停用日期] smalldatetime NULL,
	[使用频度] nvarchar(50) NULL,
	[单价含税] bit NULL,
	CONSTRAINT [PK_基础信息_供应商档案] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [系统数据_单据编号] (
	[组别] nvarchar(10) NULL,
	[级数] int NULL,
	[前缀] nvarchar(4) NULL,
	[当前编号] int NULL,
	[结束编号] int NULL,
	[说明] nvarchar(50) NULL,
	[缺省] nvarchar(1) NULL DEFAULT 'N',
	[禁用] nvarchar(1) NULL DEFAULT 'N'
)
GO

CREATE TABLE [生产控制_已审订单] (
	[生产订单号] nvarchar(20) NULL,
	[行号] int NULL,
	[类型] nvarchar(10) NULL,
	[生产数量] decimal(18,4) NULL DEFAULT 0,
	[物料编号] nvarchar(20) NULL,
	[状态] nvarchar(10) NULL,
	[生产部门] nvarchar(50) NULL,
	[销售订单号] nvarchar(20) NULL,
	[预完工日] datetime NULL,
	[库存单位] nvarchar(50) NULL,
	[销售订单行号] int NULL,
	[预入仓库] nvarchar(50) NULL,
	[完工数量] decimal(18,4) NULL DEFAULT 0,
	[预开工日] datetime NULL,
	[关闭日期] datetime NULL DEFAULT '1900-01-01',
	[交易条件] nvarchar(50) NULL,
	[价税合计] decimal(18,4) NULL,
	[单价] decimal(18,4) NULL,
	[原因码] nvarchar(20) NULL,
	[原始日期] datetime NULL,
	[含税单价] decimal(18,4) NULL,
	[审核单号] nvarchar(20) NULL,
	[审核行号] int NULL,
	[税率] decimal(18,4) NULL,
	[税额] decimal(18,4) NULL,
	[编码] nvarchar(20) NULL,
	[货币名称] nvarchar(100) NULL,
	[金额合计] decimal(18,4) NULL,
	[领料仓库] nvarchar(50) NULL
)
GO

CREATE TABLE [销售订单_订单子表] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[销售订单号] nvarchar(20) NULL,
	[物料编号] nvarchar(20) NULL,
	[行号] int NULL,
	[数量] float NULL,
	[状态] nvarchar(10) NULL,
	[销售单位] nvarchar(50) NULL,
	[客户编号] nvarchar(20) NULL,
	[金额] float NULL,
	[单价] float NULL,
	[库存] nvarchar(10) NULL,
	[预完工日] datetime NULL,
	[产品配制] nvarchar(50) NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[累计发货数量] float NULL DEFAULT 0,
	[预出货日] datetime NULL,
	[预发日期] datetime NULL,
	[预出仓库] nvarchar(50) NULL,
	[价税合计] float NULL,
	[修改次数] int NULL,
	[允出上限] nvarchar(50) NULL,
	[允出下限] nvarchar(50) NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[原因码] nvarchar(20) NULL,
	[含税单价] float NULL,
	[备注] nvarchar(1000) NULL,
	[客户物料编号] nvarchar(20) NULL,
	[折扣率] float NULL,
	[税率] float NULL,
	[税额] float NULL,
	[库存数量] float NULL DEFAULT 0,
	[退货数量] float NULL DEFAULT 0,
	[分类行号] int NULL,
	[销售分析] nvarchar(1) NULL DEFAULT N'N',
	CONSTRAINT [PK_销售订单_订单子表] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [系统数据_业务控制] (
	[业务编号] nvarchar(10) NOT NULL,
	[批次更新] nvarchar(1) NULL,
	[现有量控制] nvarchar(1) NULL,
	[上次月结期间年度] int NULL,
	[上次月结期间月份] int NULL,
	[业务说明] nvarchar(1000) NULL,
	[月份] int NULL,
	CONSTRAINT [PK_系统数据_业务控制] PRIMARY KEY ([业务编号])
)
GO

CREATE TABLE [系统数据_单据用户] (
	[组别] nvarchar(10) NULL,
	[级数] int NULL,
	[前缀] nvarchar(4) NULL,
	[用户帐号] nvarchar(18) NULL,
	[员工姓名] nvarchar(20) NULL
)
GO

CREATE TABLE [仓储库存_物料数量] (
	[批次编号] nvarchar(20) NULL,
	[物料编号] nvarchar(20) NULL,
	[仓库编号] nvarchar(20) NULL,
	[现有数量] float NULL DEFAULT 0,
	[辅助数量] float NULL,
	[分配数量] float NULL
)
GO

CREATE TABLE [销售订单_订单主表] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[销售订单号] nvarchar(20) NULL,
	[状态] nvarchar(10) NULL,
	[客户编号] nvarchar(20) NULL,
	[单据日期] datetime NULL,
	[客户单号] nvarchar(20) NULL,
	[预出日期] datetime NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[合计金额] float NULL,
	[预出仓库] nvarchar(50) NULL,
	[修改次数] int NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[折扣率] float NULL,
	[货币名称] nvarchar(100) NULL,
	[部门编号] nvarchar(20) NULL,
	[销售分析] nvarchar(1) NULL DEFAULT N'N',
	[销售类型] nvarchar(50) NULL,
	[业务编号] nvarchar(10) NULL,
	[交易条件] nvarchar(50) NULL,
	[产品配制] nvarchar(50) NULL,
	[价税合计] float NULL,
	[允出上限] nvarchar(50) NULL,
	[允出下限] nvarchar(50) NULL,
	[到货地址] nvarchar(100) NULL,
	[单价] float NULL,
	[发票地址] nvarchar(100) NULL,
	[发票联式] nvarchar(50) NULL,
	[含税单价] float NULL,
	[地区编号] nvarchar(20) NULL,
	[备注] nvarchar(1000) NULL,
	[收款条件] nvarchar(50) NULL,
	[数量] float NULL,
	[汇率] float NULL,
	[税率] float NULL,
	[税率编号] nvarchar(20) NULL,
	[税额] float NULL,
	[货运方式] nvarchar(50) NULL,
	[金额] float NULL,
	[销售单位] nvarchar(50) NULL,
	[销售员] nvarchar(20) NULL,
	[报价单号] nvarchar(20) NULL,
	CONSTRAINT [PK_销售订单_订单主表] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [物料档案_物料分类] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[分类编号] nvarchar(20) NULL,
	[分类名称] nvarchar(100) NULL,
	[缺省值] nvarchar(50) NULL,
	[末级标志] bit NULL DEFAULT 0,
	[编号级次] int NULL,
	CONSTRAINT [PK_物料档案_物料分类] PRIMARY KEY ([自动编号]),
	CONSTRAINT [UQ_物料档案_物料分类_分类编号] UNIQUE ([分类编号])
)
GO

CREATE TABLE [计划管理_供需主表] (
	[预测单号] nvarchar(20) NULL,
	[物料编号] nvarchar(20) NULL,
	[预测行号] int NULL,
	[类型] nvarchar(10) NULL,
	[修改计划量] real NULL,
	[审核单号] nvarchar(20) NULL,
	[审核行号] int NULL,
	[仓库编号] nvarchar(20) NULL,
	[优先级别] int NULL,
	[供需日期] datetime NULL,
	[建议计划量] decimal(18,4) NULL,
	[预完工日] datetime NULL,
	[预开工日] datetime NULL,
	[低位代码] int NULL,
	[计划单号] nvarchar(20) NULL,
	[计划员] nvarchar(20) NULL,
	[计划行号] int NULL,
	[修改次数] int NULL,
	[状态] nvarchar(10) NULL,
	[编码] nvarchar(20) NULL
)
GO

CREATE TABLE [产品结构_结构文件] (
	[父项编号] nvarchar(20) NULL,
	[子项编号] nvarchar(20) NULL,
	[构成数量] decimal(18,4) NULL,
	[产品配制] nvarchar(50) NULL,
	[结构状态] nvarchar(10) NULL,
	[图纸序号] int NULL,
	[备注说明] nvarchar(1000) NULL,
	[失效日期] datetime NULL,
	[父项系数] decimal(18,4) NULL,
	[生效日期] datetime NULL,
	[相关工序] uniqueidentifier NULL,
	[使用数量] decimal(18,4) NULL,
	[损耗系数] decimal(18,4) NULL
)
GO

CREATE TABLE [仓储库存_表变数量] (
	[单据编号] nvarchar(20) NULL,
	[单据行号] int NULL,
	[数据表名] nvarchar(50) NULL,
	[到货数量] float NULL,
	[退货数量] float NULL,
	[退货数量1] float NULL,
	[验收数量] float NULL DEFAULT 0,
	[在检数量] float NULL,
	[到货数量1] float NULL,
	[数量] float NULL,
	[在检数量1] float NULL,
	[验收数量1] float NULL
)
GO

CREATE TABLE [仓储库存_调整子表] (
	[单据编号] nvarchar(20) NULL,
	[业务编号] nvarchar(10) NULL,
	[行号] int NULL,
	[物料编号] nvarchar(20) NULL,
	[调入仓库] nvarchar(50) NULL,
	[金额] float NULL,
	[原因码] nvarchar(20) NULL,
	[数量] float NULL,
	[检验维修] nvarchar(1) NULL,
	[单价] float NULL,
	[库存单位] nvarchar(50) NULL,
	[采购订单行号] int NULL,
	[发票号码] nvarchar(20) NULL,
	[批次编号] nvarchar(20) NULL,
	[付款条件] nvarchar(50) NULL,
	[价税合计] float NULL,
	[发票日期] datetime NULL,
	[发票联式] nvarchar(50) NULL,
	[含税单价] float NULL,
	[汇率] float NULL,
	[税率] float NULL,
	[税额] float NULL,
	[货币名称] nvarchar(100) NULL,
	[辅助量] float NULL,
	[票据金额] float NULL,
	[成本] float NULL,
	[是否检验] nvarchar(1) NULL,
	[组号] nvarchar(10) NULL,
	[货运单价] float NULL,
	[采购订单号] nvarchar(20) NULL
)
GO

CREATE TABLE [物料档案_设计档案] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[物料编号] nvarchar(20) NOT NULL,
	[矩阵父项] bit NULL DEFAULT 0,
	[产品系列] nvarchar(50) NULL,
	[代用组号] int NULL,
	[替代项目] nvarchar(50) NULL,
	[设计备注] nvarchar(1000) NULL,
	CONSTRAINT [PK_物料档案_设计档案] PRIMARY KEY ([物料编号])
)
GO

CREATE TABLE [特征选项_选项编号] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[选项编号] nvarchar(20) NULL,
	[选项名称] nvarchar(100) NULL,
	[默认关系] bit NULL,
	[备注] nvarchar(1000) NULL,
	[选项集合] nvarchar(50) NULL,
	[末级标志] bit NULL DEFAULT 0,
	[编号级次] int NULL,
	[选项关系] int NULL,
	CONSTRAINT [PK_特征选项_选项编号] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [采购进货_订单子表] (
	[采购订单号] nvarchar(20) NULL,
	[采购订单行号] int NULL,
	[物料编号] nvarchar(20) NULL,
	[状态] nvarchar(10) NULL,
	[供应商] nvarchar(50) NULL,
	[数量] float NULL,
	[采购单位] nvarchar(50) NULL,
	[收料仓库] nvarchar(50) NULL,
	[货币名称] nvarchar(100) NULL,
	[采购类型] nvarchar(50) NULL,
	[库存] nvarchar(10) NULL,
	[采购库存比] float NULL,
	[销售订单号] nvarchar(20) NULL,
	[预交日期] datetime NULL,
	[分类行号] int NULL,
	[到货数量] float NULL,
	[在检数量] float NULL,
	[退货数量] float NULL,
	[预付日期] datetime NULL,
	[预检日期] datetime NULL,
	[验收数量] float NULL DEFAULT 0
)
GO

CREATE TABLE [基础信息_货币种类] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[货币名称] nvarchar(100) NULL,
	[货币符号] nvarchar(20) NULL,
	[是否本币] nvarchar(1) NULL DEFAULT 'N',
	[是否使用] bit NULL DEFAULT 0,
	[折算方式] nvarchar(50) NULL,
	[最大误差] float NULL,
	[汇率位数] int NULL,
	CONSTRAINT [PK_基础信息_货币种类] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [销售订单_报价主表] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[报价单号] nvarchar(20) NULL,
	[客户编号] nvarchar(20) NULL,
	[状态] nvarchar(10) NULL DEFAULT '1',
	[报价日期] datetime NULL,
	[货币名称] nvarchar(100) NULL,
	[有效日期] datetime NULL,
	[汇率] float NULL,
	[跟催日期] datetime NULL,
	[备注] nvarchar(1000) NULL,
	[部门编号] nvarchar(20) NULL,
	[销售员] nvarchar(20) NULL,
	[制单人] nvarchar(20) NULL,
	CONSTRAINT [PK_销售订单_报价主表] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [协同办公_事务申请] (
	[申请序号] int IDENTITY(1,1) NOT NULL,
	[申请人] nvarchar(20) NULL,
	[申请部门] nvarchar(50) NULL,
	[类别] nvarchar(50) NULL,
	[申请事由] nvarchar(1000) NULL,
	[申请时间] datetime NULL,
	[填报人] nvarchar(20) NULL,
	[审批否] nvarchar(1) NULL DEFAULT '0',
	[申请职位] nvarchar(50) NULL,
	[入口序号] int NULL,
	[登记否] nvarchar(1) NULL DEFAULT 'N',
	[备注] nvarchar(1000) NULL,
	CONSTRAINT [PK_协同办公_事务申请] PRIMARY KEY ([申请序号])
)
GO

CREATE TABLE [协同办公_事务类别] (
	[类别编号] int NULL,
	[类别名称] nvarchar(100) NULL,
	[说明] nvarchar(1000) NULL,
	[登记人] nvarchar(20) NULL,
	[系统标志] int NULL DEFAULT 0
)
GO

CREATE TABLE [销售订单_出货主表] (
	[出货单号] nvarchar(20) NULL,
	[交易格式] nvarchar(10) NULL,
	[销售类型] nvarchar(50) NULL,
	[单据日期] datetime NULL,
	[客户编号] nvarchar(20) NULL,
	[状态] nvarchar(10) NULL,
	[创建人] nvarchar(20) NULL,
	[销售订单号] nvarchar(20) NULL,
	[发票号码] nvarchar(20) NULL,
	[货币名称] nvarchar(100) NULL,
	[金额合计] float NULL,
	[业务员] nvarchar(20) NULL,
	[回执记录] nvarchar(1) NULL,
	[应收账款] nvarchar(1) NULL,
	[销售分析] nvarchar(1) NULL,
	[单据编号] nvarchar(20) NULL,
	[库存数量] float NULL,
	[汇率] float NULL,
	[税额] float NULL,
	[退出单号] nvarchar(20) NULL
)
GO

CREATE TABLE [基础信息_税率编号] (
	[税率] float NULL,
	[税率编号] nvarchar(20) NULL,
	[说明] nvarchar(50) NULL,
	[修改次数] int NULL
)
GO

CREATE TABLE [工艺路线_工艺文件] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[物料编号] nvarchar(20) NULL,
	[工序号] int NULL,
	[单件工时] decimal(18,4) NULL,
	[工序类型] nvarchar(10) NULL,
	[配备人数] int NULL,
	[产品配制] nvarchar(50) NULL,
	[准备工时] decimal(18,4) NULL,
	[单件机时] decimal(18,4) NULL,
	[备注] nvarchar(1000) NULL,
	[工作中心编号] nvarchar(20) NULL,
	[工序名称] nvarchar(100) NULL,
	[生产设备编号] nvarchar(20) NULL,
	[分类编号] nvarchar(20) NULL,
	[工序内容] nvarchar(4000) NULL,
	[相关信息] nvarchar(1000) NULL,
	[记数点] nvarchar(10) NULL,
	[质量控制点] nvarchar(50) NULL,
	[选择选项] nvarchar(50) NULL,
	[工序分类] nvarchar(20) NULL,
	CONSTRAINT [PK_工艺路线_工艺文件] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [物料档案_设计分类] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[设计分类] nvarchar(50) NULL,
	[备注] nvarchar(1000) NULL,
	CONSTRAINT [PK_物料档案_设计分类] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [仓储库存_平均成本] (
	[仓库编号] nvarchar(20) NULL,
	[物料编号] nvarchar(20) NULL,
	[现有量] float NULL,
	[在检量] float NULL,
	[分配量] float NULL,
	[在单量] float NULL,
	[辅助量] float NULL
)
GO

CREATE TABLE [生产控制_任务工序] (
	[生产订单号] nvarchar(20) NULL,
	[生产订单行号] int NULL,
	[工序名称] nvarchar(100) NULL,
	[生产数量] decimal(18,4) NULL,
	[工序号] int NULL,
	[物料编号] nvarchar(20) NULL,
	[完工日期] datetime NULL,
	[完成数量] decimal(18,4) NULL,
	[是否完工] nvarchar(1) NULL,
	[预计完工日] datetime NULL,
	[预计开工日] datetime NULL,
	[作业完工日期] datetime NULL,
	[作业开工日期] datetime NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[准备工时] decimal(18,4) NULL,
	[准备批数] int NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[制造批量] decimal(18,4) NULL,
	[单件工时] decimal(18,4) NULL,
	[周期准备] nvarchar(50) NULL,
	[完成工时] decimal(18,4) NULL,
	[工序优先] nvarchar(50) NULL,
	[工序行号] int NULL,
	[开工日期] datetime NULL,
	[搬运工时] decimal(18,4) NULL,
	[预完工日负荷] nvarchar(50) NULL,
	[预开工日负荷] nvarchar(50) NULL
)
GO

CREATE TABLE [计划管理_供需展开] (
	[物料编号] nvarchar(20) NULL,
	[预测单号] nvarchar(20) NULL,
	[供需日期] datetime NULL,
	[令单形态] nvarchar(2) NULL,
	[预测行号] int NULL,
	[令单余量] decimal(18,4) NULL DEFAULT 0,
	[令单原量] decimal(18,4) NULL,
	[审核单号] nvarchar(20) NULL,
	[审核行号] int NULL,
	[优先级别] int NULL,
	[净需求量] decimal(18,4) NULL,
	[审核日期] datetime NULL,
	[MPS件] nvarchar(2) NULL,
	[备注] nvarchar(1000) NULL,
	[上次数量] decimal(18,4) NULL,
	[重规划日] datetime NULL,
	[重规划量] decimal(18,4) NULL,
	[产品配制] nvarchar(50) NULL,
	[低位代码] int NULL,
	[供需] nvarchar(50) NULL,
	[毛需求量] decimal(18,4) NULL
)
GO

CREATE TABLE [仓储库存_调整主表] (
	[业务编号] nvarchar(10) NULL,
	[单据编号] nvarchar(20) NULL,
	[验收日期] datetime NULL,
	[业务单位] nvarchar(50) NULL,
	[状态] nvarchar(10) NULL,
	[有无订单] nvarchar(10) NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[反冲类型] nvarchar(10) NULL
)
GO

CREATE TABLE [基础信息_付款条件] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[付款条件编号] nvarchar(20) NULL,
	[付款条件名称] nvarchar(100) NULL,
	[优惠天数1] int NULL,
	[优惠天数2] int NULL,
	[优惠天数3] int NULL,
	[优惠天数4] int NULL,
	[优惠率1] float NULL,
	[优惠率2] float NULL,
	[优惠率3] float NULL,
	[优惠率4] float NULL,
	[信用天数] int NULL,
	CONSTRAINT [PK_基础信息_付款条件] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [基础信息_日期汇率] (
	[外币名称] nvarchar(100) NULL,
	[汇率日期] datetime NULL,
	[卖出汇率] float NULL
)
GO

CREATE TABLE [生产控制_限额领料] (
	[子项编号] nvarchar(20) NULL,
	[生产订单号] nvarchar(20) NULL,
	[生产订单行号] int NULL,
	[批次编号] nvarchar(20) NULL,
	[应领数量] float NULL,
	[领料仓库] nvarchar(50) NULL,
	[销售订单号] nvarchar(20) NULL,
	[销售订单行号] int NULL,
	[已领数量] float NULL,
	[审核日期] datetime NULL,
	[使用数量] decimal(18,4) NULL,
	[反冲件] nvarchar(1) NULL,
	[基本用量] decimal(18,4) NULL,
	[数量2] decimal(18,4) NULL,
	[需求日期] datetime NULL
)
GO

CREATE TABLE [协同办公_短信息表] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[发送时间] datetime NULL,
	[短信类型] nvarchar(10) NULL,
	[发送者] nvarchar(20) NULL,
	[接受者] nvarchar(20) NULL,
	[短信内容] nvarchar(4000) NULL,
	[提醒否] nvarchar(1) NULL DEFAULT 'N',
	[聊天室] nvarchar(50) NULL,
	CONSTRAINT [PK_协同办公_短信息表] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [基础信息_地区分类] (
	[分类编号] nvarchar(20) NULL,
	[地区名称] nvarchar(100) NULL
)
GO

CREATE TABLE [仓储库存_收发类型] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[类型编号] nvarchar(20) NULL,
	[类型名称] nvarchar(100) NULL,
	[收发标志] bit NULL DEFAULT 0,
	[末级标志] bit NULL DEFAULT 0,
	[编码级次] int NULL,
	CONSTRAINT [PK_仓储库存_收发类型] PRIMARY KEY ([自动编号]),
	CONSTRAINT [UQ_仓储库存_收发类型_类型编号] UNIQUE ([类型编号])
)
GO

CREATE TABLE [协同办公_公文类别] (
	[类别序号] int NULL,
	[类别名称] nvarchar(100) NULL,
	[拟制权限] nvarchar(4000) NULL,
	[类别说明] nvarchar(1000) NULL,
	[归档权限] nvarchar(4000) NULL,
	[销毁权限] nvarchar(4000) NULL
)
GO

CREATE TABLE [计划成本_成本主表] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[物料编号] nvarchar(20) NOT NULL,
	[当前制造累计] decimal(18,4) NULL,
	[当前材料累计] decimal(18,4) NULL,
	[当前人工累计] decimal(18,4) NULL,
	[当前材料增值] decimal(18,4) NULL,
	[计划人工累计] decimal(18,4) NULL,
	[计划制造累计] decimal(18,4) NULL,
	[计划材料累计] decimal(18,4) NULL,
	[当前人工增值] decimal(18,4) NULL,
	[当前制造增值] decimal(18,4) NULL,
	[计划人工增值] decimal(18,4) NULL,
	[计划制造增值] decimal(18,4) NULL,
	[计划材料增值] decimal(18,4) NULL,
	[上次人工增值] decimal(18,4) NULL,
	[上次制造增值] decimal(18,4) NULL,
	[上次材料增值] decimal(18,4) NULL,
	[更改增值时间] datetime NULL,
	[滚动成本时间] datetime NULL,
	CONSTRAINT [PK_计划成本_成本主表] PRIMARY KEY ([物料编号])
)
GO

CREATE TABLE [协同办公_考勤登记] (
	[处理事宜] nvarchar(1000) NULL,
	[状态] nvarchar(10) NULL,
	[考勤登记类型] nvarchar(10) NULL,
	[开始日期] datetime NULL,
	[用户帐号] nvarchar(18) NULL,
	[结束日期] datetime NULL,
	[批示标记] nvarchar(10) NULL,
	[顺序编号] int IDENTITY(1,1) NOT NULL,
	[外出欲出发时间] datetime NULL,
	[外出欲归来时间] datetime NULL,
	[请示领导帐号] nvarchar(20) NULL,
	CONSTRAINT [PK_协同办公_考勤登记] PRIMARY KEY ([顺序编号])
)
GO

CREATE TABLE [基础信息_单据备注] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[单据号] nvarchar(20) NULL,
	[单据种类] nvarchar(10) NULL,
	[行号] int NULL,
	[组群码] nvarchar(20) NULL,
	[备注] nvarchar(1000) NULL,
	[标题] nvarchar(100) NULL,
	[行序] nvarchar(50) NULL,
	CONSTRAINT [PK_基础信息_单据备注] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [基础信息_客户地址] (
	[地址编号] nvarchar(20) NULL,
	[客户编号] nvarchar(20) NULL,
	[地址] nvarchar(100) NULL
)
GO

CREATE TABLE [基础信息_用户日志] (
	[顺序编号] int IDENTITY(1,1) NOT NULL,
	[日志时间] datetime NULL,
	[用户帐号] nvarchar(18) NULL,
	[网络地址] nvarchar(50) NULL,
	[菜单编号] int NULL,
	[数据编号] uniqueidentifier NULL,
	[事件描述] nvarchar(4000) NULL,
	[文件名称] nvarchar(255) NULL,
	[文件内容] image NULL,
	CONSTRAINT [PK_基础信息_用户日志] PRIMARY KEY ([顺序编号])
)
GO

CREATE TABLE [物料档案_成本档案] (
	[物料编号] nvarchar(20) NOT NULL,
	[参考售价] decimal(18,4) NULL,
	[最低售价] decimal(18,4) NULL,
	[平均成本] decimal(18,4) NULL,
	[计划成本] decimal(18,4) NULL,
	[最新成本] decimal(18,4) NULL,
	CONSTRAINT [PK_物料档案_成本档案] PRIMARY KEY ([物料编号])
)
GO

CREATE TABLE [生产控制_未审订单] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[生产订单号] nvarchar(20) NULL,
	[物料编号] nvarchar(20) NULL,
	[行号] int NULL,
	[类型] nvarchar(10) NULL,
	[库存单位] nvarchar(50) NULL,
	[生产数量] real NULL,
	[状态] nvarchar(10) NULL,
	[生产部门] nvarchar(50) NULL,
	[完工日期] datetime NULL,
	[销售订单号] nvarchar(20) NULL,
	[低位代码] int NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[共同状态] nvarchar(1) NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[审核单号] nvarchar(20) NULL,
	[审核行号] int NULL,
	[开工日期] datetime NULL,
	[货币名称] nvarchar(100) NULL,
	[销售订单行号] int NULL,
	[预入仓库] nvarchar(50) NULL,
	[领料仓库] nvarchar(50) NULL,
	[产品配制] nvarchar(50) NULL,
	[价税合计] decimal(18,4) NULL,
	[单价] decimal(18,4) NULL,
	[原因码] nvarchar(20) NULL,
	[含税单价] decimal(18,4) NULL,
	[税率] decimal(18,4) NULL,
	[税额] decimal(18,4) NULL,
	[金额合计] decimal(18,4) NULL,
	CONSTRAINT [PK_生产控制_未审订单] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [生产控制_锁定母件] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[生产订单号] nvarchar(20) NULL,
	[类型] nvarchar(10) NULL,
	[物料编号] nvarchar(20) NULL,
	[行号] int NULL,
	[销售订单号] nvarchar(20) NULL,
	[生产数量] decimal(18,4) NULL DEFAULT 0,
	[库存单位] nvarchar(50) NULL,
	[销售订单行号] int NULL,
	[预完工日] datetime NULL,
	[预开工日] datetime NULL,
	[生产部门] nvarchar(50) NULL,
	[预入仓库] nvarchar(50) NULL,
	[价税合计] decimal(18,4) NULL,
	[单价] decimal(18,4) NULL,
	[原因码] nvarchar(20) NULL,
	[含税单价] decimal(18,4) NULL,
	[审核单号] nvarchar(20) NULL,
	[审核行号] int NULL,
	[状态] nvarchar(10) NULL,
	[税率] decimal(18,4) NULL,
	[税额] decimal(18,4) NULL,
	[货币名称] nvarchar(100) NULL,
	[金额合计] decimal(18,4) NULL,
	[领料仓库] nvarchar(50) NULL,
	[交易条件] nvarchar(50) NULL,
	[低位代码] int NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[共同状态] nvarchar(1) NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[编码] nvarchar(20) NULL,
	CONSTRAINT [PK_生产控制_锁定母件] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [基础信息_发运方式] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[发运编号] nvarchar(20) NULL,
	[发运名称] nvarchar(100) NULL,
	CONSTRAINT [PK_基础信息_发运方式] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [特征选项_选项关系] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[相关选项] nvarchar(50) NULL,
	[选中选项] nvarchar(50) NULL,
	[选项关系] bit NULL,
	CONSTRAINT [PK_特征选项_选项关系] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [质量检验_检验主表] (
	[厂商类别] nvarchar(10) NULL,
	[状态] nvarchar(10) NULL,
	[检验单号] nvarchar(20) NULL,
	[行号] int NULL,
	[判定结果] nvarchar(50) NULL,
	[检验日期] datetime NULL,
	[物料编号] nvarchar(20) NULL,
	[到货日期] datetime NULL,
	[厂商编号] nvarchar(20) NULL,
	[不合格数量] float NULL,
	[到货数量] float NULL,
	[可不合格数量] float NULL,
	[合格数量] float NULL,
	[应合格数量] float NULL,
	[应检数量] float NULL,
	[退货数量] float NULL,
	[验收数量] float NULL
)
GO

CREATE TABLE [仓储库存_批号备注主表] (
	[批次编号] nvarchar(20) NULL,
	[物料编号] nvarchar(20) NULL,
	[有效日期] datetime NULL,
	[编号类型] nvarchar(10) NULL,
	[验收单号] nvarchar(20) NULL,
	[验收单行号] int NULL,
	[供应商编号] nvarchar(20) NULL,
	[采购订单号] nvarchar(20) NULL,
	[采购订单行号] int NULL,
	[验收日期] datetime NULL
)
GO

-- 仓储库存_采购记录: the receipt lines (业务编号 6101, 采购收料 and 直接收料) as inspections, returns and
-- prints read them; 到货/退货/验收数量 kept per line in 仓储库存_表变数量 (数据表名 '仓储库存_采购记录').
CREATE VIEW [仓储库存_采购记录] AS
SELECT s.单据编号, s.行号 AS 单据行号, s.物料编号, s.调入仓库 AS 仓库编号, m.业务单位 AS 供应商, m.有无订单,
	s.货币名称, s.库存单位 AS 采购单位, m.单据日期 AS 到货日期, s.采购订单号 AS 采购单号, s.采购订单行号 AS 采购单行号,
	v.到货数量, s.发票号码, b.库存, CAST(0 AS float) AS 数量1, v.退货数量, s.采购库存比, v.验收数量
FROM 仓储库存_业务子表 s
	INNER JOIN 仓储库存_业务主表 m ON m.业务编号 = s.业务编号 AND m.单据编号 = s.单据编号
	LEFT OUTER JOIN 仓储库存_表变数量 v ON v.数据表名 = '仓储库存_采购记录' AND v.单据编号 = s.单据编号 AND v.单据行号 = s.行号
	LEFT OUTER JOIN 物料档案_基本档案 b ON b.物料编号 = s.物料编号
WHERE s.业务编号 = '6101'

GO

CREATE TABLE [协同办公_事务登记] (
	[登记序号] int NULL,
	[登记时间] nvarchar(50) NULL,
	[经办人] nvarchar(20) NULL,
	[部门] nvarchar(50) NULL,
	[事由] nvarchar(1000) NULL,
	[登记人] nvarchar(20) NULL,
	[申请序号] int NULL
)
GO

CREATE TABLE [协同办公_公文时限] (
	[公文序号] int NULL,
	[公文标题] nvarchar(100) NULL,
	[公文字号] nvarchar(20) NULL,
	[公文类别] nvarchar(50) NULL,
	[紧急程度] nvarchar(50) NULL,
	[内外公文标志] nvarchar(1) NULL DEFAULT '0',
	[办理状态] nvarchar(10) NULL,
	[密级] nvarchar(50) NULL,
	[办理类别] nvarchar(50) NULL,
	[主题词] nvarchar(1000) NULL,
	[公文摘要] nvarchar(1000) NULL,
	[发文单位名称] nvarchar(100) NULL,
	[拟制人] nvarchar(20) NULL,
	[拟制日期] datetime NULL,
	[收文单位名称] nvarchar(100) NULL,
	[登记人] nvarchar(20) NULL,
	[登记日期] datetime NULL,
	[附注] nvarchar(1000) NULL,
	[主送单位名称] nvarchar(100) NULL,
	[公文办理时限] nvarchar(50) NULL,
	[完成标志] nvarchar(1) NULL,
	[抄送单位名称] nvarchar(100) NULL,
	[拟制部门] nvarchar(50) NULL,
	[签发人] nvarchar(20) NULL,
	[签发日期] datetime NULL,
	[cxblxh] nvarchar(50) NULL,
	[保存期限] int NULL,
	[归档人] nvarchar(20) NULL,
	[归档日期] datetime NULL,
	[文档分类目录] nvarchar(50) NULL,
	[销毁人] nvarchar(20) NULL,
	[销毁日期] datetime NULL
)
GO

CREATE TABLE [协同办公_内部邮件] (
	[邮件编号] int NULL,
	[收信人] nvarchar(1000) NULL,
	[创建时间] datetime NULL,
	[发信人] nvarchar(20) NULL,
	[邮件主题] nvarchar(100) NULL,
	[邮件内容] nvarchar(4000) NULL,
	[删除标记] int NULL DEFAULT 0,
	[附件名1] nvarchar(100) NULL,
	[发送标记] int NULL DEFAULT 0,
	[阅读标记] int NULL DEFAULT 0,
	[附件内容] image NULL,
	[附件名] nvarchar(100) NULL,
	[附件类型] nvarchar(50) NULL,
	[会议主题] nvarchar(100) NULL,
	[会议名称] nvarchar(100) NULL,
	[发信人帐号] nvarchar(20) NULL,
	[抄送人] nvarchar(1000) NULL,
	[收信人帐号] nvarchar(20) NULL,
	[秘密抄送人] nvarchar(1000) NULL,
	[附件内容1] image NULL,
	[附件内容2] image NULL,
	[附件内容3] image NULL,
	[附件名2] nvarchar(100) NULL,
	[附件名3] nvarchar(100) NULL,
	[附件类型1] nvarchar(50) NULL,
	[附件类型2] nvarchar(50) NULL,
	[附件类型3] nvarchar(50) NULL
)
GO

CREATE TABLE [协同办公_审批建立] (
	[申请序号] int NULL,
	[审批人] nvarchar(20) NULL,
	[审批代理人] nvarchar(20) NULL,
	[事件流程编号] nvarchar(20) NULL,
	[流程编号] nvarchar(20) NULL,
	[入口序号] int NULL,
	[同级流转标志] int NULL DEFAULT 0,
	[审批标志] nvarchar(1) NULL DEFAULT '0',
	[创立时间] datetime NULL,
	[审批序号] int IDENTITY(1,1) NOT NULL,
	[审批意见] nvarchar(1000) NULL,
	[审批时间] datetime NULL,
	CONSTRAINT [PK_协同办公_审批建立] PRIMARY KEY ([审批序号])
)
GO

-- 考勤管理 reads select * by position: the times are columns 3-8, the types 9-14
CREATE TABLE [协同办公_排班设置] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[排班设置编号] nvarchar(20) NULL,
	[排班名称] nvarchar(50) NULL,
	[上下班规定时间1] nvarchar(10) NULL,
	[上下班规定时间2] nvarchar(10) NULL,
	[上下班规定时间3] nvarchar(10) NULL,
	[上下班规定时间4] nvarchar(10) NULL,
	[上下班规定时间5] nvarchar(10) NULL,
	[上下班规定时间6] nvarchar(10) NULL,
	[上下班登记类型1] nvarchar(50) NULL,
	[上下班登记类型2] nvarchar(50) NULL,
	[上下班登记类型3] nvarchar(50) NULL,
	[上下班登记类型4] nvarchar(50) NULL,
	[上下班登记类型5] nvarchar(50) NULL,
	[上下班登记类型6] nvarchar(50) NULL
)
GO

CREATE TABLE [工艺路线_工具编号] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[工具编号] nvarchar(20) NULL,
	[工具名称] nvarchar(100) NULL,
	[工具规格] nvarchar(100) NULL,
	[备注] nvarchar(1000) NULL,
	[工具分类] nvarchar(50) NULL,
	CONSTRAINT [PK_工艺路线_工具编号] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [工艺路线_模具编号] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[模具编号] nvarchar(20) NULL,
	[模具名称] nvarchar(100) NULL,
	[模具规格] nvarchar(100) NULL,
	[备注] nvarchar(1000) NULL,
	[模具分类] nvarchar(50) NULL,
	CONSTRAINT [PK_工艺路线_模具编号] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [计划管理_MRP预测] (
	[产品配制] nvarchar(50) NULL,
	[物料编号] nvarchar(20) NULL,
	[需求数量] decimal(18,4) NULL,
	[需求日期] datetime NULL,
	[预测编号] nvarchar(20) NULL,
	[状态] nvarchar(10) NULL,
	[制单人] nvarchar(20) NULL,
	[制单日期] datetime NULL,
	[备注] nvarchar(1000) NULL,
	[行号] int NULL,
	[订单价值] decimal(18,4) NULL
)
GO

CREATE TABLE [计划管理_产品预测] (
	[物料编号] nvarchar(20) NULL,
	[预测版本] nvarchar(20) NULL,
	[状态] nvarchar(10) NULL,
	[结束日期] datetime NULL,
	[行号] int NULL,
	[起始日期] datetime NULL,
	[预测数量] decimal(18,4) NULL,
	[号码] nvarchar(20) NULL,
	[均化类型] nvarchar(10) NULL,
	[工厂车间] nvarchar(50) NULL
)
GO

CREATE TABLE [计划管理_计划参数] (
	[预测版本] nvarchar(50) NULL,
	[关键字] nvarchar(10) NULL,
	[上次计划] int NULL,
	[冻结天数] int NULL,
	[冻结日期] datetime NULL,
	[截止天数] int NULL,
	[截止日期] datetime NULL,
	[时栅编号] nvarchar(20) NULL,
	[编码] nvarchar(20) NULL,
	[最长提前期] int NULL,
	[物料编号] nvarchar(20) NULL
)
GO

CREATE TABLE [质量检验_检验内容] (
	[检验内容编号] nvarchar(20) NULL,
	[说明] nvarchar(1000) NULL
)
GO

CREATE TABLE [协同办公_办理工作] (
	[办理工作编号] nvarchar(20) NULL,
	[办理工作名称] nvarchar(100) NULL,
	[定制流程权限] int NULL,
	[前提工作编号] nvarchar(20) NULL
)
GO

CREATE TABLE [协同办公_图书类别] (
	[类别名称] nvarchar(100) NULL,
	[类别编号] int NULL
)
GO

CREATE TABLE [协同办公_审批流程入口] (
	[入口序号] int IDENTITY(1,1) NOT NULL,
	[申请类别] nvarchar(50) NULL,
	[流程名称] nvarchar(100) NULL,
	[类别编号] int NULL,
	[审请类别] nvarchar(50) NULL,
	[备注] nvarchar(1000) NULL,
	CONSTRAINT [PK_协同办公_审批流程入口] PRIMARY KEY ([入口序号])
)
GO

CREATE TABLE [协同办公_密级权限] (
	[密级序号] int NULL,
	[密级名称] nvarchar(100) NULL,
	[密级级别] nvarchar(50) NULL,
	[密级说明] nvarchar(1000) NULL,
	[查看标题权限] nvarchar(4000) NULL,
	[阅读内容权限] nvarchar(4000) NULL
)
GO

CREATE TABLE [基础信息_工作中心] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[人工费用费率] float NULL,
	[制造费用费率] float NULL,
	[备注] nvarchar(1000) NULL,
	[工作中心编号] nvarchar(20) NULL,
	[所属部门] nvarchar(50) NULL,
	[工作中心名称] nvarchar(100) NULL,
	[日最大工时] float NULL,
	[日最大机时] float NULL,
	[日额定工时] float NULL,
	[日额定机时] float NULL,
	[是否关键] bit NULL DEFAULT 0,
	CONSTRAINT [PK_基础信息_工作中心] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [基础信息_软件菜单] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[菜单编号] int IDENTITY(1,1) NOT NULL,
	[组别] int NOT NULL DEFAULT 0,
	[菜单名称] nvarchar(50) NOT NULL DEFAULT '',
	[层次] int NULL DEFAULT 1,
	[顺序] int NULL DEFAULT 0,
	[开关] bit NOT NULL DEFAULT 1,
	[文件名称] nvarchar(255) NOT NULL DEFAULT '',
	[按钮说明] nvarchar(1000) NULL,
	[页面行数] int NULL,
	[页面选列] nvarchar(1000) NULL,
	[页面排序] nvarchar(200) NULL,
	[页面字体] nvarchar(50) NULL,
	[页面线框] nvarchar(50) NULL,
	[窗口大小] nvarchar(50) NOT NULL DEFAULT '',
	[图片名称] nvarchar(255) NOT NULL DEFAULT '',
	[图标名称] nvarchar(255) NOT NULL DEFAULT '',
	[菜单说明] nvarchar(1000) NULL,
	[各列宽度] nvarchar(1000) NULL,
	CONSTRAINT [PK_基础信息_软件菜单] PRIMARY KEY ([菜单编号])
)
GO

CREATE TABLE [工艺路线_工序隶属] (
	[工序名称] nvarchar(100) NULL,
	[工序编号] nvarchar(20) NULL,
	[工作中心] nvarchar(50) NULL
)
GO

CREATE TABLE [系统数据_帮助文件] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[文件名称] nvarchar(255) NULL,
	[帮助内容] nvarchar(4000) NULL,
	[帮助标题] nvarchar(100) NULL,
	CONSTRAINT [PK_系统数据_帮助文件] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [计划管理_预测销售] (
	[状态] nvarchar(10) NULL,
	[预测单号] nvarchar(20) NULL,
	[行号] int NULL,
	[完工日期] datetime NULL,
	[物料编号] nvarchar(20) NULL,
	[供应日期] datetime NULL,
	[数量] decimal(18,4) NULL,
	[产品配制] nvarchar(50) NULL,
	[修改次数] int NULL
)
GO

CREATE TABLE [采购进货_订单主表] (
	[采购订单号] nvarchar(20) NULL,
	[采购类型] nvarchar(50) NULL,
	[状态] nvarchar(10) NULL,
	[货币名称] nvarchar(100) NULL,
	[输入日期] datetime NULL,
	[供应商] nvarchar(20) NULL,
	[采购人员] nvarchar(20) NULL,
	[税率] nvarchar(20) NULL,
	[收料仓库] nvarchar(20) NULL
)
GO

CREATE TABLE [产品结构_预配置表] (
	[产品配置] nvarchar(50) NULL,
	[预配置号] nvarchar(20) NULL,
	[物料编号] nvarchar(20) NULL
)
GO

CREATE TABLE [仓储库存_盘点数量] (
	[盘点单号] nvarchar(20) NULL,
	[仓库编号] nvarchar(20) NULL,
	[物料编号] nvarchar(20) NULL,
	[批次编号] nvarchar(20) NULL,
	[帐面数量] float NULL,
	[盘点日期] datetime NULL,
	[盘点数量] float NULL
)
GO

-- 考勤管理 reads select * by position: the time is column 3
CREATE TABLE [协同办公_上下班登记] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[用户帐号] nvarchar(18) NULL,
	[上下班登记次序] nvarchar(10) NULL,
	[上下班登记时间] datetime NULL
)
GO

CREATE TABLE [协同办公_审批代理人] (
	[代理人编号] nvarchar(20) NULL,
	[员工编号] nvarchar(20) NULL,
	[申请类别] nvarchar(50) NULL
)
GO

CREATE TABLE [协同办公_审批流程] (
	[入口序号] int NULL,
	[流程序号] int IDENTITY(1,1) NOT NULL,
	[同级流转标志] int NULL DEFAULT 0,
	[流程入口标志] int NULL DEFAULT 0,
	[事件流程编号] nvarchar(20) NULL,
	[入口条件] nvarchar(50) NULL,
	[审批职位] nvarchar(50) NULL,
	[审批点名称] nvarchar(100) NULL,
	[审批权限] int NULL,
	[部门审批标志] int NULL DEFAULT 0,
	[事件不同意流程编号] nvarchar(20) NULL,
	[入口说明] nvarchar(1000) NULL,
	[审批权限说明] nvarchar(1000) NULL,
	[事件不同意流程序号] int NULL,
	[事件流程序号] int NULL,
	CONSTRAINT [PK_协同办公_审批流程] PRIMARY KEY ([流程序号])
)
GO

CREATE TABLE [协同办公_用品库存] (
	[用品名称] nvarchar(100) NULL,
	[用品编号] int IDENTITY(1,1) NOT NULL,
	[类别编号] nvarchar(20) NULL,
	[平均进价] float NULL,
	[单位] nvarchar(50) NULL,
	[库存报警] int NULL DEFAULT 0,
	[规格] nvarchar(100) NULL,
	[仓库数量] float NULL,
	[入库数量] float NULL,
	[购细时间] datetime NULL,
	[序号] int NULL
)
GO

CREATE TABLE [工艺路线_工具分类] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[分类名称] nvarchar(100) NULL,
	[分类编号] nvarchar(20) NULL,
	[末级标志] bit NULL DEFAULT 0,
	[分类级次] int NULL,
	CONSTRAINT [PK_工艺路线_工具分类] PRIMARY KEY ([自动编号]),
	CONSTRAINT [UQ_工艺路线_工具分类_分类编号] UNIQUE ([分类编号])
)
GO

CREATE TABLE [质量检验_检验水平] (
	[检验水平编号] nvarchar(20) NULL,
	[说明] nvarchar(1000) NULL
)
GO

CREATE TABLE [销售订单_产品分析] (
	[年] int NULL,
	[物料编号] nvarchar(20) NULL,
	[月] int NULL,
	[销售金额] float NULL,
	[预计销售金额] float NULL,
	[销退金额] float NULL,
	[预计销售数量] float NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[修改次数] int NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[销售成本] float NULL,
	[销售数量] float NULL,
	[销退数量] float NULL
)
GO

CREATE TABLE [销售订单_出货子表] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[出货单号] nvarchar(20) NULL,
	[交易格式] nvarchar(10) NULL,
	[物料编号] nvarchar(20) NULL,
	[批次编号] nvarchar(20) NULL,
	[状态] nvarchar(10) NULL,
	[行号] int NULL,
	[仓库编号] nvarchar(20) NULL,
	[库存] nvarchar(10) NULL,
	[库存单位] nvarchar(50) NULL,
	[金额] float NULL,
	[价税合计] float NULL,
	[单价] float NULL,
	[原因码] nvarchar(20) NULL,
	[备注] nvarchar(1000) NULL,
	[客户物料编号] nvarchar(20) NULL,
	[应收账款] nvarchar(1) NULL,
	[数量] float NULL,
	[税额] float NULL,
	[辅助量] float NULL,
	[销售分析] nvarchar(1) NULL,
	[销售类型] nvarchar(50) NULL,
	[销售订单号] nvarchar(20) NULL,
	[销售订单行号] int NULL,
	[折扣率] float NULL,
	[税率] float NULL,
	[含税单价] float NULL,
	CONSTRAINT [PK_销售订单_出货子表] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [销售订单_客户货币] (
	[客户编号] nvarchar(20) NULL,
	[年] int NULL,
	[货币名称] nvarchar(100) NULL,
	[月] int NULL,
	[销售金额] float NULL,
	[预计销售金额] float NULL,
	[销退金额] float NULL,
	[预计销售数量] float NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[修改次数] int NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[销售成本] float NULL,
	[销售数量] float NULL,
	[销退数量] float NULL
)
GO

CREATE TABLE [销售订单_报价子表] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[报价单号] nvarchar(20) NULL,
	[物料编号] nvarchar(20) NULL,
	[产品配制] nvarchar(50) NULL,
	[单位] nvarchar(50) NULL,
	[价税合计] float NULL,
	[含税单价] float NULL,
	[折扣率] float NULL,
	[折扣金额] float NULL,
	[报价单价] float NULL,
	[报价数量] float NULL,
	[报价金额] float NULL,
	[税率] float NULL,
	[税额] float NULL,
	[行号] int NULL,
	CONSTRAINT [PK_销售订单_报价子表] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [协同办公_会议信息] (
	[会议序号] int IDENTITY(1,1) NOT NULL,
	[主持人] nvarchar(20) NULL,
	[会议名称] nvarchar(100) NULL,
	[开始时间] datetime NULL,
	[会议主题] nvarchar(100) NULL,
	[会议地点] nvarchar(50) NULL,
	[纪要主题] nvarchar(100) NULL,
	[纪要内容] nvarchar(4000) NULL,
	[纪要时间] datetime NULL,
	[纪要附件1] nvarchar(50) NULL,
	[纪要附件2] nvarchar(50) NULL,
	[纪要附件3] nvarchar(50) NULL,
	[书记员] nvarchar(20) NULL,
	[会议说明] nvarchar(1000) NULL,
	[出席人员] nvarchar(1000) NULL,
	[结束时间] datetime NULL,
	[登记人] nvarchar(20) NULL,
	[登记时间] datetime NULL,
	CONSTRAINT [PK_协同办公_会议信息] PRIMARY KEY ([会议序号])
)
GO

CREATE TABLE [协同办公_流程名称] (
	[流程编号] int IDENTITY(1,1) NOT NULL,
	[流程名称] nvarchar(100) NULL,
	[流程卡号] nvarchar(20) NULL,
	[流程类型] nvarchar(50) NULL,
	[有附件否] int NULL DEFAULT 0
)
GO

CREATE TABLE [基础信息_货币汇率] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[会计期间] tinyint NULL,
	[汇率值] float NULL,
	[货币名称] nvarchar(100) NULL,
	[日期] datetime NULL,
	[汇率类型] tinyint NULL,
	CONSTRAINT [PK_基础信息_货币汇率] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [销售订单_人员分析] (
	[年] int NULL,
	[销售员] nvarchar(20) NULL,
	[月] int NULL,
	[销售金额] float NULL,
	[销退金额] float NULL,
	[预计销售数量] float NULL,
	[预计销售金额] float NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[修改次数] int NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[销售成本] float NULL,
	[销售数量] float NULL,
	[销退数量] float NULL
)
GO

CREATE TABLE [销售订单_部门商品] (
	[商品代码] nvarchar(20) NULL,
	[年] int NULL,
	[部门编号] nvarchar(20) NULL,
	[月] int NULL,
	[销售金额] float NULL,
	[销退金额] float NULL,
	[预计销售数量] float NULL,
	[预计销售金额] float NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[修改次数] int NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[销售成本] float NULL,
	[销售数量] float NULL,
	[销退数量] float NULL
)
GO

CREATE TABLE [仓储库存_期初仓库] (
	[仓库编号] nvarchar(20) NULL,
	[期初数量] float NULL,
	[年] int NULL,
	[月] int NULL,
	[期初金额] float NULL,
	[物料编号] nvarchar(20) NULL,
	[数量1] float NULL,
	[数量10] float NULL,
	[数量11] float NULL,
	[数量12] float NULL,
	[数量2] float NULL,
	[数量3] float NULL,
	[数量4] float NULL,
	[数量5] float NULL,
	[数量6] float NULL,
	[数量7] float NULL,
	[数量8] float NULL,
	[数量9] float NULL,
	[金额1] float NULL,
	[金额10] float NULL,
	[金额11] float NULL,
	[金额12] float NULL,
	[金额2] float NULL,
	[金额3] float NULL,
	[金额4] float NULL,
	[金额5] float NULL,
	[金额6] float NULL,
	[金额7] float NULL,
	[金额8] float NULL,
	[金额9] float NULL
)
GO

CREATE TABLE [协同办公_会议室表] (
	[会议室编号] nvarchar(20) NULL,
	[名称] nvarchar(100) NULL,
	[可容纳人数] int NULL,
	[地点] nvarchar(50) NULL,
	[使用说明] nvarchar(1000) NULL,
	[备注] nvarchar(1000) NULL,
	[设备情况] nvarchar(50) NULL
)
GO

CREATE TABLE [协同办公_流程步骤] (
	[文件记录编号] nvarchar(20) NULL,
	[用户帐号] nvarchar(18) NULL,
	[步骤编号] nvarchar(20) NULL,
	[流程状态] nvarchar(20) NULL,
	[步骤创建时间] datetime NULL
)
GO

CREATE TABLE [协同办公_车辆登记表] (
	[号牌号码] nvarchar(20) NULL,
	[车辆序号] int NULL,
	[厂牌型号] nvarchar(20) NULL,
	[发证日期] datetime NULL,
	[核定载客] int NULL,
	[车辆名称] nvarchar(100) NULL,
	[车辆状态] nvarchar(50) NULL,
	[车辆类型] nvarchar(50) NULL,
	[前排载人] nvarchar(20) NULL,
	[发动机号] nvarchar(20) NULL,
	[发证机关] nvarchar(50) NULL,
	[备注] nvarchar(1000) NULL,
	[开始使用日期] datetime NULL,
	[总质量] float NULL,
	[核定载质量] float NULL,
	[消息编号] nvarchar(20) NULL,
	[登记日期] datetime NULL,
	[百公里油耗] float NULL,
	[类别编号] nvarchar(20) NULL,
	[购车费用] float NULL,
	[车主住址] nvarchar(50) NULL,
	[车主名称] nvarchar(100) NULL,
	[车辆图片] nvarchar(50) NULL,
	[车驾号] nvarchar(20) NULL
)
GO

CREATE TABLE [基础信息_交易条件] (
	[交易条件] nvarchar(50) NULL,
	[说明] nvarchar(1000) NULL
)
GO

CREATE TABLE [基础信息_信息提示] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[提示编号] int NOT NULL,
	[提示内容] nvarchar(256) NULL,
	[备注] nvarchar(255) NULL,
	CONSTRAINT [PK_基础信息_信息提示] PRIMARY KEY ([提示编号])
)
GO

CREATE TABLE [基础信息_备注主表] (
	[组群码] nvarchar(20) NULL,
	[说明] nvarchar(1000) NULL
)
GO

CREATE TABLE [基础信息_外协厂档案] (
	[外协厂编号] nvarchar(20) NULL,
	[简称] nvarchar(50) NULL,
	[外协厂名称] nvarchar(100) NULL,
	[状态] nvarchar(10) NULL
)
GO

CREATE TABLE [基础信息_客户分类] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[分类编号] nvarchar(20) NULL,
	[分类名称] nvarchar(100) NULL,
	[分类级次] int NULL,
	[末级标志] bit NULL DEFAULT 0,
	CONSTRAINT [PK_基础信息_客户分类] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [基础信息_工厂日历] (
	[是否休息] bit NULL DEFAULT 0,
	[公历日期] datetime NULL,
	[工厂日历] int NULL
)
GO

CREATE TABLE [工艺路线_生产设备] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[备注] nvarchar(1000) NULL,
	[生产设备编号] nvarchar(20) NULL,
	[设备分类] nvarchar(50) NULL,
	[人工费用费率] decimal(18,4) NULL,
	[制造费用费率] decimal(18,4) NULL,
	[生产设备名称] nvarchar(100) NULL,
	[生产设备规格] nvarchar(100) NULL,
	CONSTRAINT [PK_工艺路线_生产设备] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [生产控制_工序完工] (
	[单据编号] nvarchar(20) NULL,
	[单据日期] datetime NULL,
	[生产订单号] nvarchar(20) NULL,
	[单据行号] int NULL,
	[工序名称] nvarchar(100) NULL,
	[主工序否] nvarchar(1) NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[工序号] int NULL,
	[工时] decimal(18,4) NULL,
	[数量] decimal(18,4) NULL,
	[生产订单行号] int NULL
)
GO

CREATE TABLE [系统数据_系统期间] (
	[年度] int NULL,
	[系统编号] nvarchar(10) NULL,
	[开始日期] datetime NULL,
	[月份] int NULL,
	[结束日期] datetime NULL
)
GO

CREATE TABLE [计划管理_主生产计划] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[物料编号] nvarchar(20) NOT NULL,
	[需求日期] datetime NOT NULL,
	[预计可用量] decimal(18,4) NULL,
	[MPS计划] decimal(18,4) NULL,
	[状态] nvarchar(10) NULL,
	[净需求量] decimal(18,4) NULL,
	[可承诺量] decimal(18,4) NULL,
	[客户订单] decimal(18,4) NULL,
	[毛需求量] decimal(18,4) NULL,
	[生产预测] decimal(18,4) NULL,
	[计划编号] nvarchar(20) NULL,
	CONSTRAINT [PK_计划管理_主生产计划] PRIMARY KEY ([物料编号], [需求日期])
)
GO

CREATE TABLE [计划管理_排程参数] (
	[关键字] nvarchar(10) NULL,
	[冻结日期] datetime NULL,
	[需求来源] int NULL,
	[上次计划] int NULL,
	[冻结天数] int NULL,
	[截止天数] int NULL,
	[截止日期] datetime NULL
)
GO

CREATE TABLE [质量检验_抽样主表] (
	[合格质量水平] nvarchar(50) NULL,
	[检验水平编号] nvarchar(20) NULL,
	[行号] int NULL
)
GO

CREATE TABLE [质量检验_物料检验] (
	[物料编号] nvarchar(20) NULL,
	[是否检验] nvarchar(1) NULL,
	[合格质量水平] nvarchar(50) NULL,
	[检验内容编号] nvarchar(20) NULL,
	[检验水平编号] nvarchar(20) NULL
)
GO

CREATE TABLE [销售订单_地区产品] (
	[地区编号] nvarchar(20) NULL,
	[年] int NULL,
	[物料编号] nvarchar(20) NULL,
	[月] int NULL,
	[预计销售数量] float NULL,
	[预计销售金额] float NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[修改次数] int NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[销售成本] float NULL,
	[销售金额] float NULL,
	[销退金额] float NULL
)
GO

CREATE TABLE [销售订单_地区人员] (
	[地区编号] nvarchar(20) NULL,
	[年] int NULL,
	[销售员] nvarchar(20) NULL,
	[月] int NULL,
	[预计销售数量] float NULL,
	[预计销售金额] float NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[修改次数] int NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[销售成本] float NULL,
	[销售金额] float NULL,
	[销退金额] float NULL
)
GO

CREATE TABLE [销售订单_客户产品] (
	[客户编号] nvarchar(20) NULL,
	[年] int NULL,
	[物料编号] nvarchar(20) NULL,
	[货币名称] nvarchar(100) NULL,
	[月] int NULL,
	[销售金额] float NULL,
	[销退金额] float NULL,
	[销售成本] float NULL,
	[销售数量] float NULL,
	[销退数量] float NULL,
	[预计销售数量] float NULL,
	[预计销售金额] float NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[修改次数] int NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL
)
GO

CREATE TABLE [销售订单_客户商品] (
	[商品代码] nvarchar(20) NULL,
	[客户编号] nvarchar(20) NULL,
	[年] int NULL,
	[货币名称] nvarchar(100) NULL,
	[月] int NULL,
	[销售金额] float NULL,
	[销退金额] float NULL,
	[销售成本] float NULL,
	[销售数量] float NULL,
	[销退数量] float NULL,
	[预计销售数量] float NULL,
	[预计销售金额] float NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[修改次数] int NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL
)
GO

CREATE TABLE [销售订单_部门产品] (
	[年] int NULL,
	[物料编号] nvarchar(20) NULL,
	[部门编号] nvarchar(20) NULL,
	[月] int NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[修改次数] int NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[销售金额] float NULL,
	[销退金额] float NULL,
	[预计销售数量] float NULL,
	[预计销售金额] float NULL,
	[销售成本] float NULL,
	[销售数量] float NULL,
	[销售订单数量] float NULL,
	[销售订单金额] float NULL,
	[销退数量] float NULL
)
GO

CREATE TABLE [仓储库存_期初物料] (
	[年] int NULL,
	[月] int NULL,
	[期初数量] float NULL,
	[期初金额] float NULL,
	[物料编号] nvarchar(20) NULL,
	[数量1] float NULL,
	[数量10] float NULL,
	[数量2] float NULL,
	[数量3] float NULL,
	[数量4] float NULL,
	[数量5] float NULL,
	[数量6] float NULL,
	[数量7] float NULL,
	[数量8] float NULL,
	[数量9] float NULL,
	[金额1] float NULL,
	[金额10] float NULL,
	[金额2] float NULL,
	[金额3] float NULL,
	[金额4] float NULL,
	[金额5] float NULL,
	[金额6] float NULL,
	[金额7] float NULL,
	[金额8] float NULL,
	[金额9] float NULL,
	[平均成本] float NULL,
	[数量11] float NULL,
	[数量12] float NULL,
	[金额11] float NULL,
	[金额12] float NULL
)
GO

CREATE TABLE [协同办公_公告通知] (
	[公告编号] nvarchar(20) NULL,
	[失效日期] datetime NULL,
	[生效日期] datetime NULL,
	[主题] nvarchar(100) NULL,
	[发送日期] datetime NULL,
	[部门范围] nvarchar(1000) NULL,
	[用户帐号] nvarchar(18) NULL,
	[内容] nvarchar(4000) NULL
)
GO

CREATE TABLE [协同办公_图书明细] (
	[书名] nvarchar(100) NULL,
	[作者] nvarchar(20) NULL,
	[ISBN号] nvarchar(20) NULL,
	[借阅人] nvarchar(20) NULL,
	[借阅状态] nvarchar(50) NULL,
	[借阅范围] nvarchar(1000) NULL,
	[出版日期] datetime NULL,
	[出版社] nvarchar(100) NULL,
	[图书编号] int NULL,
	[存放地点] nvarchar(50) NULL,
	[所属部门] nvarchar(50) NULL,
	[数量] float NULL,
	[类别编号] int NULL,
	[价格] float NULL,
	[内容简介] nvarchar(1000) NULL,
	[备注] nvarchar(1000) NULL,
	[定价] float NULL
)
GO

CREATE TABLE [协同办公_工作流卡] (
	[流程卡号] int NULL,
	[流程卡名] nvarchar(50) NULL,
	[表单打印模块名称] nvarchar(100) NULL
)
GO

CREATE TABLE [协同办公_日程安排] (
	[用户帐号] nvarchar(18) NULL,
	[内容] nvarchar(4000) NULL,
	[开始日期] datetime NULL,
	[结束日期] datetime NULL,
	[事务类型] nvarchar(50) NULL,
	[日程编号] nvarchar(20) NULL
)
GO

CREATE TABLE [协同办公_步骤名称] (
	[流程编号] nvarchar(20) NULL,
	[步骤编号] nvarchar(20) NULL,
	[步骤名称] nvarchar(100) NULL,
	[经办人姓名] nvarchar(20) NULL,
	[可写字段名] nvarchar(1000) NULL
)
GO

CREATE TABLE [协同办公_流程汇总] (
	[流程编号] nvarchar(20) NULL,
	[文件记录编号] int IDENTITY(1,1) NOT NULL,
	[文件记录名称] nvarchar(100) NULL
)
GO

CREATE TABLE [协同办公_用品类别] (
	[类别名称] nvarchar(100) NULL,
	[类别编号] nvarchar(20) NULL,
	[部门名称] nvarchar(100) NULL
)
GO

CREATE TABLE [基础信息_供应商分类] (
	[分类编号] nvarchar(20) NULL,
	[分类名称] nvarchar(100) NULL,
	[末级标志] bit NULL DEFAULT 0,
	[编号级次] int NULL
)
GO

CREATE TABLE [基础信息_备注子表] (
	[备注] nvarchar(1000) NULL,
	[标题] nvarchar(100) NULL,
	[组群码] nvarchar(20) NULL,
	[行号] int NULL
)
GO

CREATE TABLE [基础信息_客户物料] (
	[客户物料编号] nvarchar(20) NULL,
	[客户编号] nvarchar(20) NULL,
	[物料编号] nvarchar(20) NULL
)
GO

CREATE TABLE [基础信息_岗位菜单] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[岗位编号] nvarchar(18) NOT NULL,
	[菜单编号] int NOT NULL,
	[数据锁定] bit NOT NULL DEFAULT 0,
	[按钮01] nvarchar(50) NULL,
	[按钮02] nvarchar(50) NULL,
	[按钮03] nvarchar(50) NULL,
	[按钮04] nvarchar(50) NULL,
	[按钮05] nvarchar(50) NULL,
	[按钮06] nvarchar(50) NULL,
	[按钮07] nvarchar(50) NULL,
	[按钮08] nvarchar(50) NULL,
	[按钮09] nvarchar(50) NULL,
	[按钮10] nvarchar(50) NULL,
	[按钮11] nvarchar(50) NULL,
	[按钮12] nvarchar(50) NULL,
	[按钮13] nvarchar(50) NULL,
	[按钮14] nvarchar(50) NULL,
	[按钮15] nvarchar(50) NULL,
	[按钮16] nvarchar(50) NULL,
	[按钮17] nvarchar(50) NULL,
	[按钮18] nvarchar(50) NULL,
	[页面行数] int NULL,
	[页面选列] nvarchar(1000) NULL,
	[页面排序] nvarchar(200) NULL,
	[页面字体] nvarchar(50) NULL,
	[页面线框] nvarchar(50) NULL,
	[各列宽度] nvarchar(1000) NULL,
	CONSTRAINT [PK_基础信息_岗位菜单] PRIMARY KEY ([岗位编号], [菜单编号])
)
GO

CREATE TABLE [基础信息_结算方式] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[结算编号] nvarchar(20) NULL,
	[结算名称] nvarchar(100) NULL,
	[管理标志] bit NULL DEFAULT 0,
	[末级标志] bit NULL DEFAULT 0,
	[结算级次] int NULL,
	CONSTRAINT [PK_基础信息_结算方式] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [工艺路线_工序工具] (
	[工具编号] nvarchar(20) NULL,
	[相关工序] uniqueidentifier NULL,
	[顺序编号] int NULL
)
GO

CREATE TABLE [工艺路线_工序模具] (
	[模具编号] nvarchar(20) NULL,
	[相关工序] uniqueidentifier NULL,
	[顺序编号] int NULL
)
GO

CREATE TABLE [工艺路线_工序量具] (
	[量具编号] nvarchar(20) NULL,
	[相关工序] uniqueidentifier NULL,
	[顺序编号] int NULL
)
GO

CREATE TABLE [工艺路线_模具分类] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[分类名称] nvarchar(100) NULL,
	[分类编号] nvarchar(20) NULL,
	[末级标志] bit NULL DEFAULT 0,
	[分类级次] int NULL,
	CONSTRAINT [PK_工艺路线_模具分类] PRIMARY KEY ([自动编号]),
	CONSTRAINT [UQ_工艺路线_模具分类_分类编号] UNIQUE ([分类编号])
)
GO

CREATE TABLE [工艺路线_设备分类] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[分类名称] nvarchar(100) NULL,
	[分类编号] nvarchar(20) NULL,
	[末级标志] bit NULL DEFAULT 0,
	[分类级次] int NULL,
	CONSTRAINT [PK_工艺路线_设备分类] PRIMARY KEY ([自动编号]),
	CONSTRAINT [UQ_工艺路线_设备分类_分类编号] UNIQUE ([分类编号])
)
GO

CREATE TABLE [工艺路线_量具编号] (
	[量具编号] nvarchar(20) NULL,
	[量具名称] nvarchar(100) NULL,
	[量具规格] nvarchar(100) NULL,
	[量具分类] nvarchar(50) NULL,
	[备注] nvarchar(1000) NULL
)
GO

CREATE TABLE [物料档案_物料单位] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[物料单位] nvarchar(50) NULL,
	[备注] nvarchar(1000) NULL,
	CONSTRAINT [PK_物料档案_物料单位] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [生产控制_任务用料] (
	[子项编号] nvarchar(20) NULL,
	[工序名称] nvarchar(100) NULL,
	[数量1] decimal(18,4) NULL,
	[数量2] decimal(18,4) NULL,
	[生产订单号] nvarchar(20) NULL,
	[生产订单行号] int NULL,
	[批次编号] nvarchar(20) NULL,
	[仓库编号] nvarchar(20) NULL,
	[工序号] int NULL,
	[父项编号] nvarchar(20) NULL
)
GO

CREATE TABLE [采购进货_询价子表] (
	[供应商] nvarchar(50) NULL,
	[物料编号] nvarchar(20) NULL,
	[货币名称] nvarchar(100) NULL,
	[单价] float NULL,
	[含税单价] float NULL,
	[有效时间] datetime NULL,
	[税率] float NULL,
	[询价时间] datetime NULL,
	[序号] int NULL,
	[行号] int NULL
)
GO

CREATE TABLE [销售订单_人员产品] (
	[年] int NULL,
	[物料编号] nvarchar(20) NULL,
	[销售员] nvarchar(20) NULL,
	[月] int NULL,
	[销售金额] float NULL,
	[销退金额] float NULL,
	[预计销售数量] float NULL,
	[预计销售金额] float NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[修改次数] int NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[销售成本] float NULL,
	[销售数量] float NULL,
	[销退数量] float NULL
)
GO

CREATE TABLE [销售订单_人员商品] (
	[商品代码] nvarchar(20) NULL,
	[年] int NULL,
	[销售员] nvarchar(20) NULL,
	[月] int NULL,
	[销售金额] float NULL,
	[销退金额] float NULL,
	[预计销售数量] float NULL,
	[预计销售金额] float NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[修改次数] int NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[销售成本] float NULL,
	[销售数量] float NULL,
	[销退数量] float NULL
)
GO

CREATE TABLE [销售订单_商品代码] (
	[商品代码] nvarchar(20) NULL,
	[年] int NULL,
	[月] int NULL,
	[销售金额] float NULL,
	[销退金额] float NULL,
	[预计销售数量] float NULL,
	[预计销售金额] float NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[修改次数] int NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[销售成本] float NULL,
	[销售数量] float NULL,
	[销退数量] float NULL
)
GO

CREATE TABLE [仓储库存_申请主表] (
	[申请单号] nvarchar(20) NULL,
	[状态] nvarchar(10) NULL,
	[部门编号] nvarchar(20) NULL,
	[申请日期] datetime NULL
)
GO

CREATE TABLE [协同办公_会议室预定] (
	[申请序号] int NULL,
	[结束时间] datetime NULL,
	[起始时间] datetime NULL,
	[会议室编号] nvarchar(20) NULL,
	[备注] nvarchar(1000) NULL
)
GO

CREATE TABLE [协同办公_催办记录] (
	[公文序号] int NULL,
	[催办序号] int NULL,
	[催办时间] datetime NULL,
	[催办内容] nvarchar(4000) NULL,
	[转送人员帐号] nvarchar(20) NULL,
	[附送人员帐号] nvarchar(20) NULL
)
GO

CREATE TABLE [协同办公_公文办理] (
	[公文序号] int NULL,
	[办理人] nvarchar(20) NULL,
	[办理序号] int NULL,
	[办理标志] nvarchar(1) NULL,
	[工作点序号] int NULL,
	[代理人] nvarchar(20) NULL,
	[修改标志] nvarchar(1) NULL,
	[办理意见] nvarchar(1000) NULL,
	[处理时限] nvarchar(50) NULL,
	[工作点编号] nvarchar(20) NULL
)
GO

CREATE TABLE [协同办公_办理代理] (
	[公文类别] nvarchar(50) NULL,
	[员工编号] nvarchar(20) NULL,
	[代理人编号] nvarchar(20) NULL
)
GO

CREATE TABLE [协同办公_打印选项] (
	[流程卡号] nvarchar(20) NULL,
	[打印项名称] nvarchar(100) NULL,
	[宽度] int NULL,
	[打印类别] nvarchar(50) NULL,
	[打印项编号] nvarchar(20) NULL,
	[此字段之后换行] nvarchar(2) NULL,
	[高度] int NULL
)
GO

CREATE TABLE [协同办公_文件内容] (
	[分类编号] int NULL,
	[附件编号] nvarchar(50) NULL,
	[文件名称] nvarchar(255) NULL,
	[文件编号] int IDENTITY(1,1) NOT NULL,
	[附件名称] nvarchar(100) NULL,
	[附件说明] nvarchar(1000) NULL,
	[内容] nvarchar(4000) NULL,
	[时间] datetime NULL,
	CONSTRAINT [PK_协同办公_文件内容] PRIMARY KEY ([文件编号])
)
GO

CREATE TABLE [协同办公_用品预算] (
	[部门编号] nvarchar(20) NULL,
	[实际领用金额] float NULL,
	[年月] nvarchar(7) NULL,
	[预算金额] float NULL
)
GO

CREATE TABLE [协同办公_用车申请] (
	[申请序号] int NULL,
	[截止时间] datetime NULL,
	[起始时间] datetime NULL,
	[乘车人数] int NULL,
	[是否住宿] nvarchar(1) NULL,
	[用车路径] nvarchar(1000) NULL
)
GO

CREATE TABLE [基础信息_会计科目] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[级次] int NULL,
	[科目名称] nvarchar(100) NULL,
	[科目编码] nvarchar(20) NULL,
	[科目类型] nvarchar(50) NULL,
	[银行帐科目对帐方向] nvarchar(20) NULL,
	[外币名称] nvarchar(100) NULL,
	CONSTRAINT [PK_基础信息_会计科目] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [基础信息_供应商地址] (
	[地址编号] nvarchar(20) NULL,
	[供应商编号] nvarchar(20) NULL,
	[地址] nvarchar(100) NULL
)
GO

CREATE TABLE [基础信息_常用摘要] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[摘要编号] nvarchar(20) NULL,
	[摘要正文] nvarchar(4000) NULL,
	[相关科目] nvarchar(50) NULL,
	CONSTRAINT [PK_基础信息_常用摘要] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [基础信息_开户银行] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[银行编号] nvarchar(20) NULL,
	[开关] bit NULL DEFAULT 0,
	[开户银行] nvarchar(50) NULL,
	[银行帐号] nvarchar(20) NULL,
	CONSTRAINT [PK_基础信息_开户银行] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [工艺路线_工序名称] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[工序名称] nvarchar(100) NULL,
	[备注] nvarchar(1000) NULL,
	[工序分类] nvarchar(20) NULL,
	CONSTRAINT [PK_工艺路线_工序名称] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [工艺路线_工艺分类] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[分类编号] nvarchar(20) NULL,
	[分类名称] nvarchar(100) NULL,
	[备注] nvarchar(1000) NULL,
	CONSTRAINT [PK_工艺路线_工艺分类] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [物料档案_商品代码] (
	[商品代码] nvarchar(20) NULL,
	[代码名称] nvarchar(100) NULL
)
GO

CREATE TABLE [物料档案_材料分类] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[材料] nvarchar(50) NULL,
	[备注] nvarchar(1000) NULL,
	CONSTRAINT [PK_物料档案_材料分类] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [生产控制_工序不良] (
	[单据编号] nvarchar(20) NULL,
	[单据日期] datetime NULL,
	[工序名称] nvarchar(100) NULL,
	[单据行号] int NULL,
	[生产订单号] nvarchar(20) NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[原因码] nvarchar(20) NULL,
	[工序号] int NULL,
	[数量] decimal(18,4) NULL,
	[物料编号] nvarchar(20) NULL,
	[生产订单行号] int NULL
)
GO

CREATE TABLE [生产控制_批次编号] (
	[已领数量] decimal(18,4) NULL,
	[物料编号] nvarchar(20) NULL,
	[生产订单号] nvarchar(20) NULL,
	[生产订单行号] int NULL,
	[销售订单号] nvarchar(20) NULL,
	[销售订单行号] int NULL,
	[批次编号1] nvarchar(50) NULL,
	[预入仓库1] nvarchar(50) NULL,
	[批次编号] nvarchar(20) NULL,
	[预入仓库] nvarchar(50) NULL
)
GO

CREATE TABLE [生产控制_生产类型] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[类型编号] nvarchar(20) NULL,
	[类型名称] nvarchar(100) NULL,
	[收发类型] nvarchar(50) NULL,
	[默认值] bit NULL DEFAULT 0,
	CONSTRAINT [PK_生产控制_生产类型] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [系统数据_报表文件] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[报表文件] nvarchar(100) NULL,
	[报表名称] nvarchar(100) NULL,
	[调用文件] nvarchar(100) NULL,
	CONSTRAINT [PK_系统数据_报表文件] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [系统数据_管理知识] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[知识编号] int IDENTITY(1,1) NOT NULL,
	[知识内容] nvarchar(4000) NULL,
	[知识标题] nvarchar(100) NULL,
	CONSTRAINT [PK_系统数据_管理知识] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [计划管理_MPS预测] (
	[物料编号] nvarchar(20) NOT NULL,
	[需求数量] decimal(18,4) NULL,
	[需求日期] datetime NOT NULL,
	[预测编号] nvarchar(20) NULL,
	CONSTRAINT [PK_计划管理_MPS预测] PRIMARY KEY ([物料编号], [需求日期])
)
GO

CREATE TABLE [计划管理_时栅主表] (
	[时栅编号] nvarchar(20) NULL,
	[说明] nvarchar(1000) NULL
)
GO

CREATE TABLE [质量检验_内容子表] (
	[检验内容编号] nvarchar(20) NULL,
	[主表行号] int NULL,
	[分类行号] int NULL,
	[行号] int NULL,
	[说明] nvarchar(1000) NULL
)
GO

CREATE TABLE [质量检验_厂商检验] (
	[厂商类别] nvarchar(10) NULL,
	[厂商编号] nvarchar(20) NULL,
	[检验状态] nvarchar(50) NULL,
	[物料编号] nvarchar(20) NULL
)
GO

CREATE TABLE [采购进货_行备注表] (
	[采购订单号] nvarchar(20) NULL,
	[采购订单行号] int NULL,
	[备注] nvarchar(1000) NULL
)
GO

CREATE TABLE [采购进货_询价主表] (
	[供应商] nvarchar(50) NULL,
	[物料编号] nvarchar(20) NULL,
	[货币名称] nvarchar(100) NULL,
	[供应商物料简称] nvarchar(50) NULL,
	[供应商物料编号] nvarchar(20) NULL,
	[供应商物料说明] nvarchar(1000) NULL,
	[单价] float NULL,
	[含税单价] float NULL,
	[有效时间] datetime NULL,
	[税率] float NULL,
	[询价时间] datetime NULL
)
GO

CREATE TABLE [采购进货_采购类型] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[采购类型] nvarchar(50) NULL,
	[类型名称] nvarchar(100) NULL,
	[收发类型] nvarchar(50) NULL,
	[默认值] bit NULL DEFAULT 0,
	CONSTRAINT [PK_采购进货_采购类型] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [销售订单_地区分析] (
	[地区编号] nvarchar(20) NULL,
	[年] int NULL,
	[月] int NULL,
	[预计销售数量] float NULL,
	[预计销售金额] float NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[修改次数] int NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[销售成本] float NULL,
	[销售金额] float NULL,
	[销退金额] float NULL
)
GO

CREATE TABLE [销售订单_地区商品] (
	[商品代码] nvarchar(20) NULL,
	[地区编号] nvarchar(20) NULL,
	[年] int NULL,
	[月] int NULL,
	[预计销售数量] float NULL,
	[预计销售金额] float NULL,
	[修改人] nvarchar(20) NULL,
	[修改日期] datetime NULL,
	[修改次数] int NULL,
	[创建人] nvarchar(20) NULL,
	[创建日期] datetime NULL,
	[销售成本] float NULL,
	[销售金额] float NULL,
	[销退金额] float NULL
)
GO

CREATE TABLE [销售订单_报价跟催] (
	[报价单号] nvarchar(20) NULL,
	[行号] int NULL,
	[跟催日期] datetime NULL,
	[跟催说明] nvarchar(1000) NULL
)
GO

CREATE TABLE [销售订单_销售类型] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[类型编号] nvarchar(20) NULL,
	[类型名称] nvarchar(100) NULL,
	[收发类型] nvarchar(50) NULL,
	[默认值] bit NULL DEFAULT 0,
	CONSTRAINT [PK_销售订单_销售类型] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [销售订单_销售费用] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[费用项目编号] nvarchar(20) NULL,
	[备注] nvarchar(1000) NULL,
	[费用项目名称] nvarchar(100) NULL,
	CONSTRAINT [PK_销售订单_销售费用] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [仓储库存_批号备注子表] (
	[批次编号] nvarchar(20) NULL,
	[标题] nvarchar(100) NULL,
	[物料编号] nvarchar(20) NULL,
	[编号类型] nvarchar(10) NULL,
	[行号] int NULL,
	[说明] nvarchar(1000) NULL,
	[验收单号] nvarchar(20) NULL,
	[验收单行号] int NULL
)
GO

CREATE TABLE [仓储库存_期初设置] (
	[仓库编号] nvarchar(20) NULL,
	[批次编号] nvarchar(20) NULL,
	[期初数量] float NULL,
	[期初金额] float NULL,
	[物料编号] nvarchar(20) NULL,
	[年] int NULL,
	[月] int NULL
)
GO

CREATE TABLE [协同办公_娱乐休闲] (
	[菜单名称] nvarchar(100) NULL,
	[内容简介] nvarchar(1000) NULL,
	[图标名称] nvarchar(100) NULL,
	[操作说明] nvarchar(1000) NULL,
	[文件名称] nvarchar(255) NULL
)
GO

CREATE TABLE [协同办公_文件分类] (
	[分类名称] nvarchar(100) NULL,
	[用户帐号] nvarchar(18) NULL,
	[分类编号] int IDENTITY(1,1) NOT NULL,
	CONSTRAINT [PK_协同办公_文件分类] PRIMARY KEY ([分类编号])
)
GO

CREATE TABLE [协同办公_用品申请] (
	[申请序号] int NULL,
	[用品编号] nvarchar(20) NULL,
	[申请数量] float NULL,
	[明细编号] nvarchar(20) NULL
)
GO

CREATE TABLE [协同办公_用品登记] (
	[用品编号] nvarchar(20) NULL,
	[登记序号] int NULL,
	[领用数量] float NULL,
	[申请数量] float NULL
)
GO

CREATE TABLE [协同办公_用品采购子表] (
	[用品编号] nvarchar(20) NULL,
	[采购入库单号] nvarchar(20) NULL,
	[单价] float NULL,
	[数量] float NULL,
	[采购序号] int NULL,
	[采购日期] datetime NULL
)
GO

CREATE TABLE [协同办公_规章制度] (
	[主题] nvarchar(100) NULL,
	[执行时间] datetime NULL,
	[执行部门] nvarchar(50) NULL,
	[编制人] nvarchar(20) NULL,
	[规章编号] int IDENTITY(1,1) NOT NULL,
	[内容] nvarchar(4000) NULL
)
GO

CREATE TABLE [协同办公_论坛编号] (
	[父项编号] int NULL,
	[编号] int IDENTITY(1,1) NOT NULL,
	[名称] nvarchar(100) NULL,
	CONSTRAINT [PK_协同办公_论坛编号] PRIMARY KEY ([编号])
)
GO

CREATE TABLE [协同办公_车辆维修登记] (
	[修理费用] float NULL,
	[修理项目] nvarchar(50) NULL,
	[维修日期] datetime NULL,
	[备注] nvarchar(1000) NULL,
	[登记序号] int NULL,
	[车号] nvarchar(20) NULL,
	[车辆序号] int NULL
)
GO

CREATE TABLE [协同办公_重大事件] (
	[主题] nvarchar(100) NULL,
	[发生时间] datetime NULL,
	[密级程度] nvarchar(50) NULL,
	[事件编号] int IDENTITY(1,1) NOT NULL,
	[记录人] nvarchar(20) NULL,
	[内容] nvarchar(4000) NULL,
	[备注] nvarchar(1000) NULL,
	[修改人] nvarchar(20) NULL
)
GO

CREATE TABLE [基础信息_企业信息] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[企业编号] nvarchar(20) NULL,
	[企业名称] nvarchar(100) NULL,
	[企业简称] nvarchar(50) NULL,
	[英文名称] nvarchar(100) NULL,
	[企业地址] nvarchar(100) NULL,
	[邮政编码] nvarchar(20) NULL,
	[电话] nvarchar(30) NULL,
	[传真] nvarchar(30) NULL,
	[电子邮件] nvarchar(100) NULL,
	[网址] nvarchar(100) NULL,
	[税号] nvarchar(20) NULL,
	[法人] nvarchar(20) NULL,
	[启用年度] int NULL,
	[启用月度] int NULL,
	[本位币名称] nvarchar(100) NULL,
	[备注] nvarchar(1000) NULL,
	CONSTRAINT [PK_基础信息_企业信息] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [基础信息_凭证类别主表] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[凭证类别字] nvarchar(50) NULL,
	[凭证类别名称] nvarchar(100) NULL,
	[凭证类别排序号] int NULL,
	[限制方式] nvarchar(50) NULL,
	CONSTRAINT [PK_基础信息_凭证类别主表] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [基础信息_凭证类别子表] (
	[凭证类别字] nvarchar(50) NULL,
	[受限科目] nvarchar(1000) NULL
)
GO

CREATE TABLE [工艺路线_工序分类] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[分类名称] nvarchar(100) NULL,
	[分类编号] nvarchar(20) NULL,
	[分类级次] int NULL,
	[末级标志] bit NULL DEFAULT 0,
	CONSTRAINT [PK_工艺路线_工序分类] PRIMARY KEY ([自动编号]),
	CONSTRAINT [UQ_工艺路线_工序分类_分类编号] UNIQUE ([分类编号])
)
GO

CREATE TABLE [生产控制_锁定子件] (
	[生产订单号] nvarchar(20) NULL,
	[生产订单行号] int NULL,
	[应领数量] decimal(18,4) NULL,
	[物料编号] nvarchar(20) NULL,
	[使用数量] decimal(18,4) NULL,
	[审核日期] datetime NULL,
	[销售订单号] nvarchar(20) NULL,
	[销售订单行号] int NULL,
	[预入仓库] nvarchar(50) NULL,
	[反冲件] nvarchar(1) NULL,
	[基本用量] decimal(18,4) NULL,
	[子件损耗率] decimal(18,4) NULL,
	[已领数量] decimal(18,4) NULL,
	[批次编号] nvarchar(20) NULL,
	[需求日期] datetime NULL
)
GO

CREATE TABLE [计划管理_时格主表] (
	[时格编号] nvarchar(20) NULL,
	[说明] nvarchar(1000) NULL
)
GO

CREATE TABLE [质量检验_内容主表] (
	[检验内容编号] nvarchar(20) NULL,
	[分类行号] int NULL,
	[行号] int NULL,
	[说明] nvarchar(1000) NULL
)
GO

CREATE TABLE [质量检验_抽样子表] (
	[主表行号] int NULL,
	[检验水平编号] nvarchar(20) NULL,
	[不合格数量] float NULL,
	[合格数量] float NULL,
	[截止数量] float NULL,
	[抽检数量] float NULL,
	[行号] int NULL,
	[起始数量] float NULL
)
GO

CREATE TABLE [协同办公_会议室登记] (
	[结束时间] datetime NULL,
	[起始时间] datetime NULL,
	[登记序号] int NULL,
	[会议室编号] nvarchar(20) NULL,
	[序号] int NULL,
	[登记否] nvarchar(1) NULL DEFAULT 'N'
)
GO

CREATE TABLE [协同办公_会议通知] (
	[通知标题] nvarchar(100) NULL,
	[会议序号] int NULL DEFAULT 0,
	[发布人] nvarchar(20) NULL,
	[发布时间] datetime NULL,
	[通知序号] int IDENTITY(1,1) NOT NULL,
	[通知范围] nvarchar(1000) NULL,
	[通知说明] nvarchar(1000) NULL,
	CONSTRAINT [PK_协同办公_会议通知] PRIMARY KEY ([通知序号])
)
GO

CREATE TABLE [协同办公_公交线路] (
	[城市] nvarchar(50) NULL,
	[公交线路编号] nvarchar(20) NULL,
	[线路途经站点] nvarchar(1000) NULL,
	[末班车时间] nvarchar(10) NULL,
	[车型] nvarchar(50) NULL,
	[首班车时间] nvarchar(10) NULL
)
GO

CREATE TABLE [协同办公_公文模板] (
	[模板序号] int NULL,
	[模板内容] nvarchar(4000) NULL,
	[模板名称] nvarchar(100) NULL,
	[模板说明] nvarchar(1000) NULL,
	[类别序号] int NULL
)
GO

CREATE TABLE [协同办公_工作点定义] (
	[公文序号] int NULL,
	[工作点序号] int NULL,
	[加签权限] int NULL,
	[工作点名称] nvarchar(100) NULL,
	[撤消权限] int NULL,
	[退签权限] int NULL
)
GO

CREATE TABLE [协同办公_打印汇总] (
	[文件记录编号] nvarchar(20) NULL,
	[打印内容] nvarchar(4000) NULL,
	[打印项编号] nvarchar(20) NULL
)
GO

CREATE TABLE [协同办公_流程模板] (
	[流程编号] nvarchar(20) NULL,
	[备注] nvarchar(1000) NULL,
	[流程名称] nvarchar(100) NULL
)
GO

CREATE TABLE [协同办公_版面文章] (
	[作者帐号] nvarchar(20) NULL,
	[标题] nvarchar(100) NULL,
	[版面编号] nvarchar(20) NULL,
	[相关主题] nvarchar(100) NULL,
	[编号] int IDENTITY(1,1) NOT NULL,
	[内容] nvarchar(4000) NULL,
	[发表时间] datetime NULL
)
GO

CREATE TABLE [协同办公_用品采购主表] (
	[采购入库单号] nvarchar(20) NULL,
	[备注说明] nvarchar(1000) NULL,
	[登记日期] datetime NULL,
	[经办人] nvarchar(20) NULL,
	[明细] nvarchar(50) NULL
)
GO

CREATE TABLE [协同办公_用户权限] (
	[版面编号] nvarchar(20) NULL,
	[权限] int NULL DEFAULT 0,
	[用户帐号] nvarchar(18) NULL
)
GO

CREATE TABLE [协同办公_申请附件] (
	[申请序号] int NULL,
	[申请事由] nvarchar(1000) NULL,
	[申请人] nvarchar(20) NULL,
	[说明] nvarchar(1000) NULL,
	[附件名称] nvarchar(100) NULL,
	[附件编号] nvarchar(20) NULL,
	[乘车人数] int NULL,
	[修理项目] nvarchar(50) NULL,
	[截止时间] datetime NULL,
	[报修日期] datetime NULL,
	[是否住宿] nvarchar(1) NULL,
	[检测人] nvarchar(20) NULL,
	[检测意见] nvarchar(1000) NULL,
	[检测日期] datetime NULL,
	[用车路径] nvarchar(1000) NULL,
	[维修费用] float NULL,
	[起始时间] datetime NULL,
	[车号] nvarchar(20) NULL,
	[鉴定人] nvarchar(20) NULL,
	[鉴定意见] nvarchar(1000) NULL,
	[鉴定日期] datetime NULL
)
GO

CREATE TABLE [协同办公_车次编号] (
	[到达时间] nvarchar(10) NULL,
	[开车时间] nvarchar(10) NULL,
	[车次] nvarchar(50) NULL,
	[车次编号] nvarchar(20) NULL,
	[公里数] float NULL,
	[天数] int NULL,
	[类别编号] nvarchar(20) NULL,
	[始发站] nvarchar(20) NULL,
	[终点站] nvarchar(20) NULL
)
GO

CREATE TABLE [协同办公_车站名称] (
	[车站名称] nvarchar(100) NULL,
	[车站编号] nvarchar(20) NULL
)
GO

CREATE TABLE [基础信息_数据岗位] (
	[行列标志] int IDENTITY(1,1) NOT NULL,
	[自动编号] uniqueidentifier NOT NULL,
	[岗位编号] nvarchar(18) NULL,
	CONSTRAINT [PK_基础信息_数据岗位] PRIMARY KEY ([行列标志])
)
GO

CREATE TABLE [工艺路线_资源编号] (
	[资源名称] nvarchar(100) NULL,
	[资源编号] nvarchar(20) NULL
)
GO

CREATE TABLE [生产控制_车间任务] (
	[物料编号] nvarchar(20) NULL,
	[状态] nvarchar(10) NULL,
	[计划开工日期] datetime NULL,
	[计划生产数量] decimal(18,4) NULL,
	[计划完工日期] datetime NULL
)
GO

CREATE TABLE [计划管理_品种结构] (
	[品种编号] nvarchar(20) NULL,
	[使用数量] decimal(18,4) NULL,
	[基本用量] decimal(18,4) NULL,
	[子项编号] nvarchar(20) NULL,
	[结构批量] decimal(18,4) NULL,
	[行号] int NULL,
	[计划比例] decimal(18,4) NULL
)
GO

CREATE TABLE [质量检验_检验子表] (
	[主表行号] int NULL,
	[分类行号] int NULL,
	[厂商类别] nvarchar(10) NULL,
	[原因码] nvarchar(20) NULL,
	[检验内容] nvarchar(1000) NULL,
	[检验单号] nvarchar(20) NULL,
	[不合格数量] float NULL,
	[合格数量] float NULL,
	[行号] int NULL
)
GO

CREATE TABLE [销售订单_报价合并] (
	[客户编号] nvarchar(20) NULL,
	[报价单号] nvarchar(20) NULL,
	[物料编号] nvarchar(20) NULL,
	[报价日期] datetime NULL,
	[货币名称] nvarchar(100) NULL,
	[汇率] float NULL,
	[有效日期] datetime NULL,
	[单位] nvarchar(50) NULL,
	[数量] float NULL,
	[单价] float NULL,
	[产品配制] nvarchar(50) NULL
)
GO

CREATE TABLE [mps20120] (
	[令单形态] nvarchar(2) NULL,
	[优先级别] int NULL,
	[低位代码] int NULL,
	[供需日期] datetime NULL,
	[审核单号] nvarchar(20) NULL,
	[审核行号] int NULL,
	[物料编号] nvarchar(20) NULL,
	[行号] int NULL,
	[重规划日] datetime NULL,
	[重规划量] decimal(18,4) NULL,
	[预测单号] nvarchar(20) NULL,
	[预约数量] decimal(18,4) NULL
)
GO

CREATE TABLE [产品结构_结构计算] (
	[产品配制] nvarchar(50) NULL,
	[使用数量] decimal(18,4) NULL DEFAULT 0,
	[失效日期] datetime NULL,
	[子项编号] nvarchar(20) NULL,
	[父项编号] nvarchar(20) NULL,
	[生效日期] datetime NULL,
	[结构批量] decimal(18,4) NULL DEFAULT 0
)
GO

CREATE TABLE [仓储库存_库存总帐] (
	[发出数量] float NULL,
	[年月] nvarchar(6) NULL,
	[物料编号] nvarchar(20) NULL
)
GO

CREATE TABLE [仓储库存_开工数量] (
	[仓库编号] nvarchar(20) NULL,
	[年] int NULL,
	[批次编号] nvarchar(20) NULL,
	[月] int NULL,
	[物料编号] nvarchar(20) NULL,
	[结束数量] float NULL,
	[起始数量] float NULL,
	[理论耗用] float NULL,
	[倒冲数量] float NULL,
	[实际耗用] float NULL
)
GO

CREATE TABLE [协同办公_个人日志] (
	[日志类型] nvarchar(50) NULL,
	[输入时间] datetime NULL,
	[日志内容] nvarchar(4000) NULL,
	[用户帐号] nvarchar(18) NULL
)
GO

CREATE TABLE [协同办公_住宿登记] (
	[住宿费] float NULL,
	[其他费用] float NULL,
	[备注] nvarchar(1000) NULL,
	[总计] float NULL,
	[房号] nvarchar(20) NULL,
	[水果费用] float NULL,
	[电话费] float NULL,
	[登记序号] int NULL,
	[香烟费] float NULL,
	[开始时间] datetime NULL,
	[结束时间] datetime NULL
)
GO

CREATE TABLE [协同办公_即时信息] (
	[内容] nvarchar(4000) NULL,
	[时间] datetime NULL,
	[聊天室] nvarchar(50) NULL,
	[发送方] nvarchar(50) NULL
)
GO

CREATE TABLE [协同办公_就餐登记] (
	[其他费用] float NULL,
	[就餐时间] nvarchar(20) NULL,
	[总人数] int NULL,
	[总计] float NULL,
	[来客单位] nvarchar(50) NULL,
	[烟酒费] float NULL,
	[登记序号] int NULL,
	[餐费] float NULL,
	[备注] nvarchar(1000) NULL
)
GO

CREATE TABLE [协同办公_日志列表] (
	[日志序号] int NULL,
	[修改人] nvarchar(20) NULL,
	[修改时间] datetime NULL,
	[公文序号] int NULL
)
GO

CREATE TABLE [协同办公_用户关系] (
	[关系] nvarchar(50) NULL,
	[状态] nvarchar(10) NULL,
	[用户] nvarchar(50) NULL,
	[联系人] nvarchar(20) NULL
)
GO

CREATE TABLE [协同办公_用车申请明细表] (
	[申请序号] int NULL,
	[主车人] nvarchar(20) NULL,
	[明细编号] nvarchar(20) NULL,
	[车辆序号] int NULL
)
GO

CREATE TABLE [协同办公_类别价格] (
	[公里数] float NULL,
	[普快] bit NULL DEFAULT 0,
	[普快卧铺] bit NULL DEFAULT 0,
	[特快] nvarchar(50) NULL,
	[特快卧铺] nvarchar(50) NULL,
	[空调普快] bit NULL DEFAULT 0,
	[空调普快卧铺] bit NULL DEFAULT 0,
	[空调特快] nvarchar(50) NULL,
	[空调特快卧铺] nvarchar(50) NULL,
	[普慢卧铺] nvarchar(50) NULL
)
GO

CREATE TABLE [协同办公_车站次序] (
	[公里数] float NULL,
	[天数] int NULL,
	[车次编号] nvarchar(20) NULL,
	[车站编号] nvarchar(20) NULL,
	[到站时间] nvarchar(10) NULL,
	[发车时间] nvarchar(10) NULL,
	[车站序号] int NULL
)
GO

CREATE TABLE [协同办公_车辆油耗登记表] (
	[加油人] nvarchar(20) NULL,
	[加油量] float NULL,
	[日期] datetime NULL,
	[路码表读数] float NULL,
	[里程数] float NULL,
	[金额] float NULL,
	[编号] int IDENTITY(1,1) NOT NULL,
	[备注] nvarchar(1000) NULL,
	[车辆序号] int NULL
)
GO

CREATE TABLE [协同办公_车辆维修申请] (
	[申请序号] int NULL,
	[修理项目] nvarchar(50) NULL,
	[报修日期] datetime NULL,
	[检测人] nvarchar(20) NULL,
	[检测意见] nvarchar(1000) NULL,
	[检测日期] datetime NULL,
	[消息编号] nvarchar(20) NULL,
	[维修费用] float NULL,
	[车号] nvarchar(20) NULL,
	[车辆序号] int NULL,
	[鉴定人] nvarchar(20) NULL,
	[鉴定意见] nvarchar(1000) NULL,
	[鉴定日期] datetime NULL
)
GO

CREATE TABLE [协同办公_车辆里程补贴] (
	[年月] nvarchar(6) NULL,
	[车辆序号] int NULL,
	[夜班补贴合计] float NULL,
	[补贴金额合计] float NULL,
	[里程数合计] float NULL
)
GO

CREATE TABLE [协同办公_邮编区号] (
	[省份] nvarchar(50) NULL,
	[地区名称] nvarchar(50) NULL,
	[区号] nvarchar(20) NULL,
	[邮政编码] nvarchar(20) NULL
)
GO

CREATE TABLE [协同办公_采购申请明细表] (
	[申请序号] int NULL,
	[单价] float NULL,
	[品名规格] nvarchar(100) NULL,
	[备注] nvarchar(1000) NULL,
	[数量] float NULL,
	[明细编号] nvarchar(20) NULL,
	[要求交换日期] datetime NULL,
	[金额] float NULL
)
GO

CREATE TABLE [基础信息_总账分类] (
	[总帐分类] nvarchar(50) NULL,
	[类别] nvarchar(50) NULL,
	[说明] nvarchar(1000) NULL
)
GO

CREATE TABLE [工艺路线_量具分类] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[分类名称] nvarchar(100) NULL,
	[分类编号] nvarchar(20) NULL,
	[末级标志] bit NULL DEFAULT 0,
	[分类级次] int NULL,
	CONSTRAINT [PK_工艺路线_量具分类] PRIMARY KEY ([自动编号]),
	CONSTRAINT [UQ_工艺路线_量具分类_分类编号] UNIQUE ([分类编号])
)
GO

CREATE TABLE [生产控制_车间任务单] (
	[物料编号] nvarchar(20) NULL,
	[状态] nvarchar(10) NULL,
	[计划开工日期] datetime NULL,
	[需求数量] decimal(18,4) NULL
)
GO

CREATE TABLE [计划管理_MRP准备] (
	[准备编号] nvarchar(20) NULL,
	[备注] nvarchar(1000) NULL,
	[物料编号] nvarchar(20) NULL,
	[需求数量] decimal(18,4) NULL,
	[需求日期] datetime NULL,
	[需求来源] int NULL,
	[产品配制] nvarchar(50) NULL,
	[行号] int NULL
)
GO

CREATE TABLE [计划管理_例外报告] (
	[物料编号] nvarchar(20) NULL,
	[供需日期] datetime NULL,
	[令单形态] nvarchar(2) NULL,
	[预测单号] nvarchar(20) NULL,
	[行号] int NULL,
	[审核单号] nvarchar(20) NULL,
	[审核行号] int NULL,
	[例外说明] nvarchar(255) NULL
)
GO

CREATE TABLE [计划管理_供需子表] (
	[MPS件] nvarchar(2) NULL,
	[供应类型] nvarchar(1) NULL,
	[完工日期] datetime NULL,
	[审核单号] nvarchar(20) NULL,
	[审核行号] int NULL,
	[数量] decimal(18,4) NULL,
	[物料编号] nvarchar(20) NULL,
	[行号] int NULL,
	[需求类型] nvarchar(1) NULL,
	[预测单号] nvarchar(20) NULL
)
GO

CREATE TABLE [计划管理_子项预测] (
	[号码] nvarchar(20) NULL,
	[预测版本] nvarchar(50) NULL,
	[物料编号] nvarchar(20) NULL,
	[行号] int NULL
)
GO

CREATE TABLE [计划管理_时格子表] (
	[日数] int NULL,
	[时格编号] nvarchar(20) NULL,
	[类型] nvarchar(10) NULL,
	[行号] int NULL,
	[起始位置] decimal(18,4) NULL
)
GO

CREATE TABLE [计划管理_物料需求计划] (
	[BOM级次] int NULL,
	[MRP计划] decimal(18,4) NULL,
	[净需求] decimal(18,4) NULL,
	[分配数量] decimal(18,4) NULL,
	[在单数量] decimal(18,4) NULL,
	[备注] nvarchar(1000) NULL,
	[开始日期] datetime NULL,
	[毛需求] decimal(18,4) NULL,
	[物料编号] nvarchar(20) NULL,
	[计划库存] decimal(18,4) NULL,
	[需求日期] datetime NULL
)
GO

CREATE TABLE [计划管理_预测供应] (
	[MPS件] nvarchar(2) NULL,
	[令单余量] decimal(18,4) NULL DEFAULT 0,
	[令单原量] decimal(18,4) NULL,
	[令单形态] nvarchar(2) NULL,
	[优先级别] int NULL,
	[低位代码] int NULL,
	[供需日期] datetime NULL,
	[净需求量] decimal(18,4) NULL,
	[备注] nvarchar(20) NULL,
	[审核单号] nvarchar(20) NULL,
	[审核日期] datetime NULL,
	[审核行号] int NULL,
	[截止日期] datetime NULL,
	[毛需求量] decimal(18,4) NULL,
	[物料编号] nvarchar(20) NULL,
	[组装] bit NULL DEFAULT 0,
	[行号] int NULL,
	[重规划日] datetime NULL,
	[重规划量] decimal(18,4) NULL DEFAULT 0,
	[预测单号] nvarchar(20) NULL,
	[预约数量] decimal(18,4) NULL
)
GO

CREATE TABLE [计划管理_预测需求] (
	[MPS件] nvarchar(2) NULL,
	[令单余量] decimal(18,4) NULL DEFAULT 0,
	[令单原量] decimal(18,4) NULL,
	[令单形态] nvarchar(2) NULL,
	[令单形态2] nvarchar(1) NULL,
	[优先级别] int NULL,
	[低位代码] int NULL,
	[供需日期] datetime NULL,
	[供需日期2] datetime NULL,
	[净需求量] decimal(18,4) NULL,
	[分配数量] decimal(18,4) NULL,
	[前缀编号] nvarchar(20) NULL,
	[前缀行号] int NULL,
	[备注] nvarchar(20) NULL,
	[审核单号] nvarchar(20) NULL,
	[审核日期] datetime NULL,
	[审核行号] int NULL,
	[截止日期] datetime NULL,
	[毛需求量] decimal(18,4) NULL,
	[物料编号] nvarchar(20) NULL,
	[物料编号2] nvarchar(20) NULL,
	[组装] bit NULL DEFAULT 0,
	[重规划日] datetime NULL,
	[重规划量] decimal(18,4) NULL DEFAULT 0,
	[预测单号] nvarchar(20) NULL,
	[预测行号] int NULL,
	[时栅日期] datetime NULL,
	[预测来源] nvarchar(50) NULL
)
GO

CREATE TABLE [采购进货_请购主表] (
	[自动编号] uniqueidentifier NOT NULL DEFAULT NEWID(),
	[请购人] nvarchar(20) NULL,
	[请购单号] nvarchar(20) NULL,
	[请购日期] datetime NULL,
	[部门编号] nvarchar(20) NULL,
	CONSTRAINT [PK_采购进货_请购主表] PRIMARY KEY ([自动编号])
)
GO

CREATE TABLE [采购进货_请购子表] (
	[请购单号] nvarchar(20) NULL,
	[单位] nvarchar(50) NULL,
	[原因码] nvarchar(20) NULL,
	[备注] nvarchar(1000) NULL,
	[物料编号] nvarchar(20) NULL,
	[状态] nvarchar(10) NULL,
	[行号] int NULL,
	[请购数量] float NULL,
	[需求日期] datetime NULL,
	[采购库存比] float NULL,
	[采购员] nvarchar(20) NULL,
	[第一供应商] nvarchar(20) NULL,
	[第二供应商] nvarchar(20) NULL,
	[第三供应商] nvarchar(20) NULL
)
GO

CREATE TABLE [mps10102] (
	[days] int NULL,
	[seq] int NULL,
	[startloc] nvarchar(50) NULL,
	[tbcode] nvarchar(50) NULL,
	[tbtype] nvarchar(50) NULL
)
GO

CREATE TABLE [仓储库存_现有量表] (
	[仓库编号] nvarchar(20) NULL,
	[物料编号] nvarchar(20) NULL,
	[货位编号] nvarchar(20) NULL,
	[箱位编号] nvarchar(20) NULL,
	[批次编号] nvarchar(20) NULL,
	[现有数量] float NULL
)
GO

CREATE TABLE [仓储库存_调拨数量] (
	[业务编号] nvarchar(10) NULL,
	[交易日期] datetime NULL,
	[仓库编号] nvarchar(20) NULL,
	[单据编号] nvarchar(20) NULL,
	[单据行号] int NULL,
	[批次编号] nvarchar(20) NULL,
	[数量] float NULL,
	[物料编号] nvarchar(20) NULL,
	[现有数量] float NULL
)
GO

CREATE TABLE [协同办公_会议通知回复] (
	[出席标记] bit NULL DEFAULT 0,
	[回复时间] datetime NULL,
	[用户帐号] nvarchar(18) NULL,
	[会议序号] int NULL,
	[回复说明] nvarchar(1000) NULL
)
GO

CREATE TABLE [协同办公_公文内容] (
	[公文序号] int NULL
)
GO

CREATE TABLE [协同办公_公文排版] (
	[公文序号] int NULL
)
GO

CREATE TABLE [协同办公_列车类别] (
	[类别编号] nvarchar(20) NULL,
	[类别名称] nvarchar(50) NULL
)
GO

CREATE TABLE [协同办公_工作流定义] (
	[公文序号] int NULL
)
GO

CREATE TABLE [协同办公_档案目录] (
	[分类号] nvarchar(20) NULL,
	[类别目录名称] nvarchar(100) NULL
)
GO

CREATE TABLE [协同办公_用品事务] (
	[申请序号] int NULL,
	[登记序号] int NULL,
	[登记时间] datetime NULL,
	[部门编号] nvarchar(20) NULL
)
GO

CREATE TABLE [协同办公_用户状态] (
	[状态] nvarchar(10) NULL,
	[用户] nvarchar(50) NULL
)
GO

CREATE TABLE [协同办公_用车审清明细表] (
	[主车人] nvarchar(20) NULL,
	[申请序号] int NULL,
	[车辆序号] int NULL
)
GO

CREATE TABLE [协同办公_用车登记明细表] (
	[明细编号] nvarchar(20) NULL,
	[登记序号] int NULL
)
GO

CREATE TABLE [协同办公_车辆状态管理] (
	[状态名称] nvarchar(100) NULL,
	[状态型号] nvarchar(20) NULL,
	[状态类型] nvarchar(50) NULL
)
GO

CREATE TABLE [协同办公_车辆类型表] (
	[类型名称] nvarchar(100) NULL,
	[类型型号] nvarchar(20) NULL
)
GO

CREATE TABLE [协同办公_通讯记录] (
	[人员编号] int IDENTITY(1,1) NOT NULL,
	[姓名] nvarchar(50) NULL,
	[昵称] nvarchar(50) NULL,
	[性别] nvarchar(50) NULL,
	[出生日期] datetime NULL,
	[职务] nvarchar(50) NULL,
	[配偶] nvarchar(50) NULL,
	[子女] nvarchar(50) NULL,
	[单位名称] nvarchar(100) NULL,
	[单位地址] nvarchar(100) NULL,
	[单位邮编] nvarchar(50) NULL,
	[单位电话] nvarchar(50) NULL,
	[单位传真] nvarchar(50) NULL,
	[家庭住址] nvarchar(100) NULL,
	[家庭邮编] nvarchar(50) NULL,
	[家庭电话] nvarchar(50) NULL,
	[手机] nvarchar(50) NULL,
	[寻呼机] nvarchar(50) NULL,
	[电子邮件] nvarchar(100) NULL,
	[OICQ_号码] nvarchar(50) NULL,
	[ICQ_号码] nvarchar(50) NULL,
	[备注] nvarchar(1000) NULL
)
GO

CREATE TABLE [基础信息_行业分类] (
	[分类名称] nvarchar(100) NULL,
	[分类编号] nvarchar(20) NULL
)
GO

CREATE TABLE [基础信息_订单子表] (
	[物料编号] nvarchar(20) NULL
)
GO

CREATE TABLE [外协加工_外协数量] (
	[单位] nvarchar(50) NULL,
	[外协厂编号] nvarchar(20) NULL,
	[数量] float NULL,
	[物料编号] nvarchar(20) NULL,
	[状态] nvarchar(10) NULL,
	[预测单号] nvarchar(20) NULL,
	[预测行号] int NULL
)
GO

CREATE TABLE [外协加工_外协记录] (
	[到货日期] datetime NULL,
	[单据编号] nvarchar(20) NULL,
	[单据行号] int NULL
)
GO

CREATE TABLE [实施向导_向导链接] (
	[菜单编号] nvarchar(20) NULL
)
GO

CREATE TABLE [审批流程] (
	[入口序号] int NULL,
	[审批职位] nvarchar(50) NULL,
	[流程序号] int NULL
)
GO

CREATE TABLE [生产控制_任务关系] (
	[主工序否] nvarchar(1) NULL,
	[前工序号] int NULL,
	[前工序名称] nvarchar(100) NULL,
	[工序关联] nvarchar(50) NULL,
	[工序号] int NULL,
	[工序名称] nvarchar(100) NULL,
	[延迟时间] int NULL,
	[生产订单号] nvarchar(20) NULL,
	[生产订单行号] int NULL
)
GO

CREATE TABLE [生产控制_任务备注] (
	[备注] nvarchar(1000) NULL,
	[工序号] int NULL,
	[工序名称] nvarchar(100) NULL,
	[标题] nvarchar(100) NULL,
	[生产订单号] nvarchar(20) NULL,
	[生产订单行号] int NULL,
	[组群码] nvarchar(20) NULL,
	[行号] int NULL,
	[行序] nvarchar(50) NULL
)
GO

CREATE TABLE [生产控制_任务资源] (
	[主工序否] nvarchar(1) NULL,
	[作业工时] decimal(18,4) NULL,
	[准备工时] decimal(18,4) NULL,
	[工序号] int NULL,
	[工序名称] nvarchar(100) NULL,
	[父项编号] nvarchar(20) NULL,
	[生产订单号] nvarchar(20) NULL,
	[生产订单行号] int NULL,
	[资源编号] nvarchar(20) NULL
)
GO

CREATE TABLE [生产控制_工序外协] (
	[单据编号] nvarchar(20) NULL,
	[单据行号] int NULL,
	[外协厂编号] nvarchar(20) NULL
)
GO

CREATE TABLE [票据现金_银行编号] (
	[分行名称] nvarchar(100) NULL,
	[银行名称] nvarchar(100) NULL,
	[银行编号] nvarchar(20) NULL
)
GO

CREATE TABLE [计划成本_成本子表] (
	[工序分类] nvarchar(20) NULL,
	[工序号] int NOT NULL,
	[当前人工增值] decimal(18,4) NULL,
	[当前制造增值] decimal(18,4) NULL,
	[物料编号] nvarchar(20) NOT NULL,
	[购制] nvarchar(10) NULL,
	CONSTRAINT [PK_计划成本_成本子表] PRIMARY KEY ([物料编号], [工序号])
)
GO

CREATE TABLE [计划管理_供需追溯] (
	[令单号码] nvarchar(20) NULL,
	[令单数量] decimal(18,4) NULL,
	[令单日期] datetime NULL,
	[令单行号] int NULL,
	[审核号码] nvarchar(20) NULL,
	[审核行号] int NULL,
	[数量] decimal(18,4) NULL,
	[料品编号] nvarchar(20) NULL,
	[日期] datetime NULL,
	[物料编号] nvarchar(20) NULL
)
GO

CREATE TABLE [计划管理_可承诺量] (
	[加工时间] nvarchar(29) NULL,
	[物料编号] nvarchar(20) NULL,
	[日期] datetime NULL,
	[数量] decimal(18,4) NULL
)
GO

CREATE TABLE [计划管理_时栅子表] (
	[时栅编号] nvarchar(20) NULL,
	[时间] int NULL,
	[行号] int NULL,
	[预测来源] nvarchar(50) NULL
)
GO

CREATE TABLE [计划管理_生产计划子表] (
	[产品配制] nvarchar(50) NULL
)
GO

CREATE TABLE [计划管理_结构计算] (
	[MPS件] nvarchar(2) NULL,
	[传递] nvarchar(50) NULL,
	[低位代码] int NULL,
	[供应倍数] decimal(18,4) NULL,
	[供应期间] nvarchar(50) NULL,
	[供需政策] nvarchar(10) NULL,
	[切除尾数] nvarchar(50) NULL,
	[变动基数] decimal(18,4) NULL,
	[变动提前期] int NULL,
	[固定提前期] int NULL,
	[安全库存] decimal(18,4) NULL,
	[是否合并] nvarchar(1) NULL DEFAULT 'N',
	[最大订货量] decimal(18,4) NULL,
	[最小订货量] decimal(18,4) NULL,
	[物料编号] nvarchar(20) NULL,
	[现有量] decimal(18,4) NULL,
	[类型] nvarchar(10) NULL,
	[结构批量] decimal(18,4) NULL,
	[采购库存比] decimal(18,4) NULL
)
GO

CREATE TABLE [计划管理_计划数量] (
	[加工时间] nvarchar(29) NULL,
	[行号] int NULL,
	[起始日期] datetime NULL,
	[结束日期] datetime NULL,
	[物料编号] nvarchar(20) NULL,
	[需求量] decimal(18,4) NULL DEFAULT 0,
	[在单量] decimal(18,4) NULL DEFAULT 0,
	[计划量] decimal(18,4) NULL DEFAULT 0
)
GO

CREATE TABLE [计划管理_计划订单] (
	[备注] nvarchar(1000) NULL,
	[完工日期] datetime NULL,
	[开工日期] datetime NULL,
	[物料编号] nvarchar(20) NULL,
	[计划编号] nvarchar(20) NULL,
	[购制] nvarchar(10) NULL,
	[需求数量] decimal(18,4) NULL,
	[需求日期] datetime NULL
)
GO

CREATE TABLE [计划管理_逾期订单] (
	[令单余量] decimal(18,4) NULL,
	[令单原量] decimal(18,4) NULL,
	[令单号码] nvarchar(20) NULL,
	[令单形态] nvarchar(2) NULL,
	[令单日期] datetime NULL,
	[物料名称] nvarchar(100) NULL,
	[物料编号] nvarchar(20) NULL,
	[行号] int NULL
)
GO

CREATE TABLE [计划管理_重订货计划] (
	[备注] nvarchar(1000) NULL,
	[开始日期] datetime NULL,
	[物料编号] nvarchar(20) NULL,
	[需求数量] decimal(18,4) NULL,
	[需求日期] datetime NULL
)
GO

CREATE TABLE [计划管理_锁定数量] (
	[加工时间] nvarchar(29) NULL,
	[行号] int NULL,
	[锁定在单量] decimal(18,4) NULL
)
GO

CREATE TABLE [计划管理_预测数量] (
	[物料编号] nvarchar(20) NULL,
	[供需日期] datetime NULL,
	[预测单号] nvarchar(20) NULL,
	[行号] int NULL,
	[数量] decimal(18,4) NULL
)
GO

CREATE TABLE [计划管理_预测消抵] (
	[消抵数量] decimal(18,4) NULL,
	[物料编号] nvarchar(20) NULL,
	[结束日期] datetime NULL,
	[行号] int NULL,
	[订单原量] decimal(18,4) NULL,
	[起始日期] datetime NULL,
	[销售单号] nvarchar(20) NULL,
	[预出日期] datetime NULL,
	[预测数量] decimal(18,4) NULL
)
GO

CREATE TABLE [采购进货_交易资料] (
	[物料编号] nvarchar(20) NULL
)
GO

CREATE TABLE [采购进货_拆单维护] (
	[供应商编号] nvarchar(20) NULL,
	[行号] int NULL,
	[请购单号] nvarchar(20) NULL,
	[采购数量] float NULL,
	[采购比率] float NULL
)
GO
