-- Brametra database: the data the program needs to start and work (no business data).
-- First account: 用户帐号 admin, 用户口令 admin (the code stores and compares passwords as plain
-- text: BaseInfo/UserManage/sys_idedit_frame compares the stored 用户口令 with the typed one).
-- Plain T-SQL for SQL Server; batches end with GO.

-- 1. The first department, position, account and employee --------------------------------------
INSERT INTO 基础信息_部门编号 (部门编号, 部门名称, 末级标志, 编码级次) VALUES (N'01', N'总经理室', 1, 1)
GO
INSERT INTO 基础信息_岗位编号 (岗位编号, 岗位名称, 角色序号) VALUES (N'01', N'系统管理员', 1)
GO
INSERT INTO 基础信息_用户口令 (用户帐号, 用户口令, 岗位编号, 开关, 备注) VALUES (N'admin', N'admin', N'01', 1, N'系统管理员')
GO
INSERT INTO 基础信息_员工编号 (员工编号, 用户帐号, 员工姓名, 部门编号) VALUES (N'001', N'admin', N'系统管理员', N'01')
GO

-- 2. System parameters the code reads by number (系统数据_参数规则) -------------------------------
-- 117/119/120 are also read by their 自动编号 (client_left, provider_left, unit_left ...).
INSERT INTO 系统数据_参数规则 (参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES (45, N'系统名称', N'主窗口的标题（MainFrame.aspx 写入 window.parent.document.title）', N'字符', N'企业资源计划管理系统', N'企业资源计划管理系统', 1, 1)
GO
INSERT INTO 系统数据_参数规则 (参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES (116, N'物料分类编码级次', N'物料分类编号每一级的位数，每位数字为一级', N'编码规则', N'222', N'222', 1, 1)
GO
INSERT INTO 系统数据_参数规则 (自动编号, 参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES ('5A9EEEE8-BDF8-4408-A974-FF2DED503B9E', 117, N'客户分类编码级次', N'客户分类编号每一级的位数，每位数字为一级', N'编码规则', N'222', N'222', 1, 1)
GO
INSERT INTO 系统数据_参数规则 (参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES (118, N'地区分类编码级次', N'地区分类编号每一级的位数，每位数字为一级', N'编码规则', N'222', N'222', 1, 1)
GO
INSERT INTO 系统数据_参数规则 (自动编号, 参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES ('29CBBA72-15C9-436B-B1F0-61A89A6AD865', 119, N'供应商分类编码级次', N'供应商分类编号每一级的位数，每位数字为一级', N'编码规则', N'222', N'222', 1, 1)
GO
INSERT INTO 系统数据_参数规则 (自动编号, 参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES ('FD34C699-C2ED-42FB-978C-319DAA99B087', 120, N'部门编码级次', N'部门编号每一级的位数，每位数字为一级', N'编码规则', N'222', N'222', 1, 1)
GO
INSERT INTO 系统数据_参数规则 (参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES (121, N'cSettleLevel', N'结算方式编码级次：结算方式编号每一级的位数，每位数字为一级（balance_add_left 按编号、balance_add_right 按名称 cSettleLevel 读取）', N'编码规则', N'22', N'22', 1, 1)
GO
INSERT INTO 系统数据_参数规则 (参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES (122, N'收发类别编码级次', N'收发类型编号每一级的位数，每位数字为一级', N'编码规则', N'22', N'22', 1, 1)
GO
INSERT INTO 系统数据_参数规则 (参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES (124, N'科目编码级次', N'会计科目编码每一级的位数，每位数字为一级', N'编码规则', N'4222', N'4222', 1, 1)
GO
INSERT INTO 系统数据_参数规则 (参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES (142, N'菜单树名称', N'左侧菜单树根节点显示的文字（Left.aspx、DisplayDetail.aspx）', N'字符', N'系统菜单', N'系统菜单', 1, 1)
GO
INSERT INTO 系统数据_参数规则 (参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES (228, N'工具分类编码级次', N'工具分类编号每一级的位数，每位数字为一级', N'编码规则', N'222', N'222', 1, 1)
GO
INSERT INTO 系统数据_参数规则 (参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES (229, N'量具分类编码级次', N'量具分类编号每一级的位数，每位数字为一级', N'编码规则', N'222', N'222', 1, 1)
GO
INSERT INTO 系统数据_参数规则 (参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES (230, N'模具分类编码级次', N'模具分类编号每一级的位数，每位数字为一级', N'编码规则', N'222', N'222', 1, 1)
GO
INSERT INTO 系统数据_参数规则 (参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES (231, N'工序分类编码级次', N'工序分类编号每一级的位数，每位数字为一级', N'编码规则', N'222', N'222', 1, 1)
GO
INSERT INTO 系统数据_参数规则 (参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES (232, N'设备分类编码级次', N'设备分类编号每一级的位数，每位数字为一级', N'编码规则', N'222', N'222', 1, 1)
GO
INSERT INTO 系统数据_参数规则 (参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES (233, N'MPS计划周期数', N'主生产计划展望的周数', N'数字', N'52', N'52', 1, 1)
GO
INSERT INTO 系统数据_参数规则 (参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES (234, N'特征选项编码级次', N'特征选项编号每一级的位数，每位数字为一级', N'编码规则', N'264', N'264', 1, 1)
GO
INSERT INTO 系统数据_参数规则 (参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES (235, N'提示设为首页', N'1：登录后提示把系统设为浏览器首页；0：不提示', N'开关', N'0', N'0', 1, 1)
GO
INSERT INTO 系统数据_参数规则 (参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES (236, N'IE下载地址', N'浏览器版本低于 IE 6.0 时登录页提示下载的地址', N'字符', N'http://www.microsoft.com/windows/ie/', N'http://www.microsoft.com/windows/ie/', 1, 1)
GO
INSERT INTO 系统数据_参数规则 (参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES (237, N'登录页缓存版本', N'登录页输出缓存的版本（Global.asax GetVaryByCustomString "login"）', N'字符', N'1', N'1', 1, 1)
GO
INSERT INTO 系统数据_参数规则 (参数编号, 名称, 描述, 类型, 设置值, 缺省值, 是否可见, 是否有效) VALUES (238, N'菜单显示方式', N'1：显示全部菜单，无权使用的为灰色；0：只显示本岗位可用的菜单', N'开关', N'0', N'0', 1, 1)
GO

-- 3. Message texts that GetInfo returns for the numbers the code passes to Info(n) --------------
-- (1604 reaches Info through a variable: ProductData/Item/itembase_top IfDelete.)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1001, N'原口令不正确，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1002, N'新口令的格式不正确（只能由字母、数字和下划线组成），请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1003, N'两次输入的新口令不一致，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1004, N'口令修改成功！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1005, N'用户帐号的格式不正确（只能由字母、数字和下划线组成），请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1006, N'口令的格式不正确（只能由字母、数字和下划线组成），请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1007, N'该用户帐号已经存在，请输入其他帐号！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1008, N'确定要删除选中的记录吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1009, N'确定要删除选中的这些记录吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1010, N'确定要删除选中的用户吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1011, N'确定要删除选中的这些用户吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1014, N'确定要删除选中的记录吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1015, N'确定要删除选中的这些记录吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1018, N'该菜单下还有子菜单，不能删除！请先删除它的子菜单。', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1019, N'确定要删除选中的菜单吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1021, N'确定要删除选中的帮助文件吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1022, N'确定要删除选中的这些帮助文件吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1024, N'确定要删除选中的记录吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1025, N'确定要删除选中的这些提示信息吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1030, N'英文名称的格式不正确，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1031, N'邮政编码的格式不正确，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1032, N'电话号码的格式不正确，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1033, N'传真号码的格式不正确，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1034, N'电子邮件地址的格式不正确，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1035, N'网址的格式不正确，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1036, N'部门电话的格式不正确，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1038, N'部门电话的格式不正确，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1039, N'该部门下还有下级部门，不能删除！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1040, N'确定要删除选中的部门吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1041, N'复制增加时只能选择一条记录！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1042, N'该员工编号已经存在，请输入其他编号！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1043, N'电话号码的格式不正确，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1044, N'电话号码的格式不正确，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1048, N'该分类编号已经存在，请输入其他编号！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1049, N'该客户分类下还有下级分类，不能删除！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1050, N'确定要删除选中的客户分类吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1051, N'邮政编码的格式不正确，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1052, N'电话号码的格式不正确，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1053, N'传真号码的格式不正确，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1054, N'电子邮件地址的格式不正确，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1055, N'呼机号码的格式不正确，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1056, N'手机号码的格式不正确，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1057, N'确定要删除选中的记录吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1058, N'确定要删除选中的这些记录吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1063, N'该供应商分类下还有下级分类，不能删除！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1064, N'确定要删除选中的供应商分类吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1071, N'确定要删除选中的供应商吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1072, N'确定要删除选中的这些供应商吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1076, N'确定要删除选中的记录吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1077, N'确定要删除选中的这些记录吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1079, N'确定要删除选中的记录吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1080, N'确定要删除选中的这些记录吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1082, N'确定要删除选中的报表吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1083, N'确定要删除选中的这些报表吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1128, N'该费用项目编号已经存在，请输入其他编号！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1129, N'确定要删除选中的记录吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1130, N'确定要删除选中的这些记录吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1132, N'该销售类型编号已经存在，请输入其他编号！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1136, N'该发运方式编号已经存在，请输入其他编号！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1140, N'该类型编号已经存在，请输入其他编号！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1144, N'确定要删除选中的记录吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1145, N'确定要删除选中的这些记录吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1147, N'该仓库编号已经存在，请输入其他编号！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1156, N'该工作中心编号已经存在，请输入其他编号！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1173, N'确定要删除选中的记录吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1175, N'确定要删除选中的物料单位吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1176, N'确定要删除选中的这些物料单位吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1179, N'确定要删除选中的记录吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1180, N'确定要删除选中的这些记录吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1183, N'确定要删除选中的设计分类吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1184, N'确定要删除选中的这些设计分类吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1195, N'该分类下还有下级分类，不能删除！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1196, N'确定要删除选中的分类吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1400, N'本页面暂时没有帮助信息。', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1401, N'提示编号不能为空！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1402, N'提示编号必须是数字！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1403, N'提示内容不能为空！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1404, N'该提示编号已经存在，请输入其他编号！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1405, N'提示编号不能为空！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1406, N'提示内容不能为空！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1407, N'请输入筛选的值！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1408, N'确定要删除选中的这些记录吗？', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1409, N'帮助标题不能为空！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1410, N'请输入筛选的值！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1411, N'该岗位编号已经存在，请输入其他编号！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1412, N'岗位编号不能为空！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1413, N'岗位名称不能为空！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1414, N'岗位编号不能为空！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1415, N'岗位名称不能为空！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1416, N'请输入筛选的值！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1417, N'请输入筛选的值！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1418, N'菜单名称不能为空！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1419, N'菜单名称不能为空！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1420, N'用户帐号不能为空！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1421, N'请输入筛选的值！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1422, N'开关的值只能是 0 或 1！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1506, N'该编号已经存在，请输入其他编号！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1507, N'名称不能为空！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1508, N'读取数据出错：', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1509, N'编号或名称为空或已经存在，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1510, N'保存数据出错：', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1511, N'请输入查询的值！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1512, N'编号不符合编码规则，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1513, N'汇率位数必须在 0 到 9 之间！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1514, N'请先设置要显示的字段！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1515, N'查询数据出错！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1516, N'关键字段', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1517, N'不能从显示的字段中去掉！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1518, N'删除结算方式', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1519, N'时出错：', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1520, N'该银行编号已经存在，请输入其他编号！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1521, N'银行编号不能为空！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1522, N'请选择开关！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1523, N'该编号已经存在，请输入其他编号！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1524, N'该货币名称已经存在，请输入其他名称！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1525, N'汇率位数必须是整数！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1526, N'最大误差必须是 0 到 1 之间的数！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1527, N'该付款条件编号已经存在，请输入其他编号！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1528, N'该摘要编号已经存在，请输入其他编号！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1604, N'该物料是其他物料的替代项目，不能删除！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1605, N'已经是产品结构的最顶层了！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1606, N'已经是产品结构的最底层了！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1608, N'没有找到相关的资料！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1609, N'该物料还没有工艺资料！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1649, N'没有找到符合条件的记录！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1800, N'还没有设置工厂日历！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1801, N'子项物料编号不存在，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1802, N'增加该子项会使产品结构循环嵌套，请重新输入！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1803, N'图纸序号必须是数字！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1804, N'构成数量不能为空！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1805, N'构成数量必须是正整数！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1806, N'构成数量不能大于 10000！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1807, N'子项物料编号不能为空！', NULL)
INSERT INTO 基础信息_信息提示 (提示编号, 提示内容, 备注) VALUES (1808, N'该子项已经存在，不能重复增加！', NULL)
GO

-- 4. Document numbering (系统数据_单据编号 / 系统数据_单据用户) ---------------------------------
-- 级数 1: one row per group (BaseInfo/SoftwareInfo/autonumber_left lists them); 级数 2: a prefix of
-- the group (BodNumber.cs, inventory/autoNumber.cs: number = prefix + counter padded to 9 characters,
-- taken while 当前编号 < 结束编号 and 禁用 = 'N'), given to the first account in 系统数据_单据用户.
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'QUO', 1, NULL, NULL, NULL, N'报价单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'QUO', 2, N'QUO', 1, 999999, N'报价单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'QUO', 2, N'QUO', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'ORD', 1, NULL, NULL, NULL, N'销售订单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'ORD', 2, N'ORD', 1, 999999, N'销售订单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'ORD', 2, N'ORD', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'SHP', 1, NULL, NULL, NULL, N'销售出货单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'SHP', 2, N'SHP', 1, 999999, N'销售出货单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'SHP', 2, N'SHP', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'RTN', 1, NULL, NULL, NULL, N'销售退货单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'RTN', 2, N'RTN', 1, 999999, N'销售退货单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'RTN', 2, N'RTN', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'MOM', 1, NULL, NULL, NULL, N'生产订单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'MOM', 2, N'MOM', 1, 999999, N'生产订单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'MOM', 2, N'MOM', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'PUR', 1, NULL, NULL, NULL, N'采购订单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'PUR', 2, N'PUR', 1, 999999, N'采购订单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'PUR', 2, N'PUR', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'6000', 1, NULL, NULL, NULL, N'请购单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'6000', 2, N'6000', 1, 99999, N'请购单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'6000', 2, N'6000', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'6101', 1, NULL, NULL, NULL, N'采购收料单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'6101', 2, N'6101', 1, 99999, N'采购收料单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'6101', 2, N'6101', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'6102', 1, NULL, NULL, NULL, N'采购退料单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'6102', 2, N'6102', 1, 99999, N'采购退料单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'6102', 2, N'6102', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'6301', 1, NULL, NULL, NULL, N'采购验收入库单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'6301', 2, N'6301', 1, 99999, N'采购验收入库单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'6301', 2, N'6301', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'6302', 1, NULL, NULL, NULL, N'采购直接入库单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'6302', 2, N'6302', 1, 99999, N'采购直接入库单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'6302', 2, N'6302', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'6303', 1, NULL, NULL, NULL, N'采购验退单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'6303', 2, N'6303', 1, 99999, N'采购验退单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'6303', 2, N'6303', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'7101', 1, NULL, NULL, NULL, N'完工入库单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'7101', 2, N'7101', 1, 99999, N'完工入库单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'7101', 2, N'7101', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'7102', 1, NULL, NULL, NULL, N'完工退库单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'7102', 2, N'7102', 1, 99999, N'完工退库单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'7102', 2, N'7102', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'7302', 1, NULL, NULL, NULL, N'外协退料单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'7302', 2, N'7302', 1, 99999, N'外协退料单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'7302', 2, N'7302', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'7501', 1, NULL, NULL, NULL, N'外协验收单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'7501', 2, N'7501', 1, 99999, N'外协验收单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'7501', 2, N'7501', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'8100', 1, NULL, NULL, NULL, N'生产领料申请单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'8100', 2, N'8100', 1, 99999, N'生产领料申请单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'8100', 2, N'8100', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'8101', 1, NULL, NULL, NULL, N'生产领料单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'8101', 2, N'8101', 1, 99999, N'生产领料单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'8101', 2, N'8101', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'8102', 1, NULL, NULL, NULL, N'生产退料单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'8102', 2, N'8102', 1, 99999, N'生产退料单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'8102', 2, N'8102', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'OBS', 1, NULL, NULL, NULL, N'报废单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'OBS', 2, N'OBS', 1, 999999, N'报废单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'OBS', 2, N'OBS', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'ADJI', 1, NULL, NULL, NULL, N'库存调整单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'ADJI', 2, N'ADJI', 1, 99999, N'库存调整单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'ADJI', 2, N'ADJI', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'CHK', 1, NULL, NULL, NULL, N'盘点单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'CHK', 2, N'CHK', 1, 999999, N'盘点单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'CHK', 2, N'CHK', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'TFO', 1, NULL, NULL, NULL, N'调拨单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'TFO', 2, N'TFO', 1, 999999, N'调拨单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'TFO', 2, N'TFO', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'TFOA', 1, NULL, NULL, NULL, N'借出单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'TFOA', 2, N'TFOA', 1, 99999, N'借出单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'TFOA', 2, N'TFOA', N'admin', N'系统管理员')
GO
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'TFOB', 1, NULL, NULL, NULL, N'归还单', NULL, NULL)
INSERT INTO 系统数据_单据编号 (组别, 级数, 前缀, 当前编号, 结束编号, 说明, 缺省, 禁用) VALUES (N'TFOB', 2, N'TFOB', 1, 99999, N'归还单默认前缀', 'Y', 'N')
INSERT INTO 系统数据_单据用户 (组别, 级数, 前缀, 用户帐号, 员工姓名) VALUES (N'TFOB', 2, N'TFOB', N'admin', N'系统管理员')
GO

-- 5. Inventory business codes (系统数据_业务控制): the inventory, production and quality pages read
-- 业务说明, 现有量控制 and 批次更新 of these codes; MCL holds the last month-end period (set it with
-- inventory/other/editcourse before the first month-end). 批次更新 'Y' means 立即更新 to the pages (入库业务控制
-- shows it so): they post a document (pr_invAffirmSaved, as its confirm page would) as soon as it is saved. The
-- documents that move stock (6301-8102) ship 'N' (批次更新: saved open, posted by 确认).
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'6101', N'采购收料', 'Y', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'6102', N'采购退料', 'Y', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'6301', N'采购验收入库', 'N', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'6302', N'采购直接入库', 'N', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'6303', N'采购验退', 'N', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'6304', N'采购退货', 'N', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'7101', N'完工入库', 'N', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'7102', N'完工退库', 'N', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'7301', N'外协收料', 'N', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'7302', N'外协退料', 'N', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'7501', N'外协验收入库', 'N', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'7502', N'外协直接入库', 'N', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'7503', N'外协验退', 'N', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'8101', N'生产领料', 'N', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'8102', N'生产退料', 'N', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'9101', N'其他入库', 'Y', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'9102', N'其他出库', 'Y', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'ADJI', N'库存调整', 'Y', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'CHK', N'盘点', 'Y', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'OBS', N'报废', 'Y', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'RTN', N'销售退货', 'Y', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'SHP', N'销售出货', 'Y', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'TSH', N'销售退回', 'Y', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'TFO', N'调拨', 'Y', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'TFI', N'调入', 'Y', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'TFOA', N'借出', 'Y', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 批次更新, 现有量控制) VALUES (N'TFOB', N'归还', 'Y', 'Y')
INSERT INTO 系统数据_业务控制 (业务编号, 业务说明, 上次月结期间年度, 上次月结期间月份, 月份) VALUES (N'MCL', N'月结', NULL, NULL, 0)
GO

-- 6. Menu: the top-level groups of the tree (Left.aspx) and of the icon page (MainFrame.aspx).
-- 组别 = parent 菜单编号 (0 = top level), 层次 = depth (0 = top level, as sys_menu_add_frame writes it),
-- 文件名称 = page path from the application root ('' for a group). The module scripts
-- db/40_*.sql add their groups and pages under these numbers (1001..1009); 1..1000 stay free for the
-- page numbers the code logs under (DBUtil.WriteLog, UIUtil.AdjustToolbar).
SET IDENTITY_INSERT 基础信息_软件菜单 ON
GO
INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 层次, 顺序, 开关, 文件名称, 按钮说明, 窗口大小, 图片名称, 图标名称, 菜单说明, 各列宽度) VALUES (1001, 0, N'基础信息', 0, 1, 1, N'', N'', N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'企业、往来单位、物料、财务、生产和用户权限等基础资料', N'')
INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 层次, 顺序, 开关, 文件名称, 按钮说明, 窗口大小, 图片名称, 图标名称, 菜单说明, 各列宽度) VALUES (1002, 0, N'产品数据', 0, 2, 1, N'', N'', N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'物料档案、产品结构、工艺路线、特征选项和标准成本', N'')
INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 层次, 顺序, 开关, 文件名称, 按钮说明, 窗口大小, 图片名称, 图标名称, 菜单说明, 各列宽度) VALUES (1003, 0, N'计划管理', 0, 3, 1, N'', N'', N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'主生产计划和物料需求计划', N'')
INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 层次, 顺序, 开关, 文件名称, 按钮说明, 窗口大小, 图片名称, 图标名称, 菜单说明, 各列宽度) VALUES (1004, 0, N'生产控制', 0, 4, 1, N'', N'', N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'生产订单、车间任务、领料和完工', N'')
INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 层次, 顺序, 开关, 文件名称, 按钮说明, 窗口大小, 图片名称, 图标名称, 菜单说明, 各列宽度) VALUES (1005, 0, N'采购管理', 0, 5, 1, N'', N'', N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'请购、采购订单、到货和采购结算', N'')
INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 层次, 顺序, 开关, 文件名称, 按钮说明, 窗口大小, 图片名称, 图标名称, 菜单说明, 各列宽度) VALUES (1006, 0, N'销售管理', 0, 6, 1, N'', N'', N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'报价、销售订单、出货和销售统计', N'')
INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 层次, 顺序, 开关, 文件名称, 按钮说明, 窗口大小, 图片名称, 图标名称, 菜单说明, 各列宽度) VALUES (1007, 0, N'仓储库存', 0, 7, 1, N'', N'', N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'入库、出库、调拨、盘点和库存查询', N'')
INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 层次, 顺序, 开关, 文件名称, 按钮说明, 窗口大小, 图片名称, 图标名称, 菜单说明, 各列宽度) VALUES (1008, 0, N'质量管理', 0, 8, 1, N'', N'', N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'来料、外协和生产检验', N'')
INSERT INTO 基础信息_软件菜单 (菜单编号, 组别, 菜单名称, 层次, 顺序, 开关, 文件名称, 按钮说明, 窗口大小, 图片名称, 图标名称, 菜单说明, 各列宽度) VALUES (1009, 0, N'协同办公', 0, 9, 1, N'', N'', N'', N'images/menu/blank.gif', N'images/menu/blank.gif', N'邮件、短信、会议、公文、审批、车辆和办公用品', N'')
GO
SET IDENTITY_INSERT 基础信息_软件菜单 OFF
GO

-- 7. The first position holds every menu row there is (the module scripts give it their own rows
-- the same way).
INSERT INTO 基础信息_岗位菜单 (岗位编号, 菜单编号, 数据锁定)
SELECT N'01', m.菜单编号, 0 FROM 基础信息_软件菜单 m
WHERE NOT EXISTS (SELECT * FROM 基础信息_岗位菜单 p WHERE p.岗位编号 = N'01' AND p.菜单编号 = m.菜单编号)
GO
