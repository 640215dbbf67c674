-- Brametra database: the procedures the start and the menu need.
-- Written from their callers in ZenberiaDataBase.asmx.cs (the only file that calls them);
-- the module scripts db/40_*.sql add the procedures of their pages.
-- Plain T-SQL for SQL Server; batches end with GO.

-- Account_VerifyLogin: ZenberiaDataBase.AccountVerifyLogin reads @RETURN_VALUE and accepts the
-- login when it is not -1. The account must exist, be switched on (开关 = 1) and its password
-- must match. The return value (and @UserID) is the account's number: its place among the
-- accounts in the order of 用户帐号, counting from 1.
CREATE PROCEDURE Account_VerifyLogin
	@UserName char(18),
	@Password char(18),
	@UserID int = NULL OUTPUT
AS
BEGIN
	DECLARE @Account nvarchar(18)
	DECLARE @Stored nvarchar(18)
	DECLARE @Switch bit

	SET @UserID = -1
	SELECT @Account = 用户帐号, @Stored = 用户口令, @Switch = 开关
		FROM 基础信息_用户口令
		WHERE 用户帐号 = RTRIM(@UserName)
	IF @Account IS NULL
		RETURN -1
	IF @Switch = 0
		RETURN -1
	IF ISNULL(RTRIM(@Stored), '') <> ISNULL(RTRIM(@Password), '')
		RETURN -1

	SELECT @UserID = COUNT(*) FROM 基础信息_用户口令 WHERE 用户帐号 <= @Account
	RETURN @UserID
END
GO

-- GetInfo: ZenberiaDataBase.Info(n) passes @InfoNO and shows @Info (alerts and confirms).
-- The texts live in 基础信息_信息提示 (maintained by BaseInfo/UserManage/sys_msg_*).
CREATE PROCEDURE GetInfo
	@InfoNO int,
	@Info nvarchar(256) = NULL OUTPUT
AS
BEGIN
	SET @Info = NULL
	SELECT @Info = 提示内容 FROM 基础信息_信息提示 WHERE 提示编号 = @InfoNO
	IF @Info IS NULL
		RETURN 1
	RETURN 0
END
GO

-- GetTopSystemMenu: the top-level menu groups (组别 = 0) that are switched on, in their order.
-- Filled into dsTopMenu.GetTopSystemMenu; the caller then asks GetPositionMenu per group.
CREATE PROCEDURE GetTopSystemMenu
AS
BEGIN
	SELECT 自动编号, 菜单编号, 组别, 菜单名称, 层次, 顺序, 开关, 文件名称, 按钮说明,
		页面行数, 页面选列, 页面排序, 页面字体, 页面线框, 窗口大小, 图片名称, 图标名称, 菜单说明
		FROM 基础信息_软件菜单
		WHERE 组别 = 0 AND 开关 = 1
		ORDER BY 顺序, 菜单编号
	RETURN 0
END
GO

-- GetSubSystemMenu: the switched-on sub menus of @ParentMenuID that the user's position holds
-- (基础信息_岗位菜单), in their order. Left.aspx and MainFrame.aspx build the tree and the icons
-- from the first result (菜单编号, 菜单名称, 文件名称, 图片名称, 图标名称, 窗口大小).
-- The second result ("Table1") is what the first overload of GetSubMenuForCurUser falls back to
-- when the first is empty ("特殊情况，技术人员等"): for an account that has no position, the
-- switched-on sub menus of @ParentMenuID; otherwise nothing. It must stay empty under a leaf, as
-- MainFrame.IsLowestGradeMenu counts these rows to tell a page from a group.
CREATE PROCEDURE GetSubSystemMenu
	@ParentMenuID int,
	@UserName char(18)
AS
BEGIN
	DECLARE @Position nvarchar(18)
	SELECT @Position = 岗位编号 FROM 基础信息_用户口令 WHERE 用户帐号 = RTRIM(@UserName)

	SELECT m.自动编号, m.菜单编号, m.组别, m.菜单名称, m.层次, m.顺序, m.开关, m.文件名称, m.按钮说明,
		m.页面行数, m.页面选列, m.页面排序, m.页面字体, m.页面线框, m.窗口大小, m.图片名称, m.图标名称, m.菜单说明
		FROM 基础信息_软件菜单 m INNER JOIN 基础信息_岗位菜单 p ON m.菜单编号 = p.菜单编号
		WHERE m.组别 = @ParentMenuID AND m.开关 = 1 AND p.岗位编号 = @Position
		ORDER BY m.顺序, m.菜单编号

	SELECT m.自动编号, m.菜单编号, m.组别, m.菜单名称, m.层次, m.顺序, m.开关, m.文件名称, m.按钮说明,
		m.页面行数, m.页面选列, m.页面排序, m.页面字体, m.页面线框, m.窗口大小, m.图片名称, m.图标名称, m.菜单说明
		FROM 基础信息_软件菜单 m
		WHERE m.组别 = @ParentMenuID AND m.开关 = 1 AND @Position IS NULL
		ORDER BY m.顺序, m.菜单编号
	RETURN 0
END
GO

-- GetPositionMenu: the user's position's row of 基础信息_岗位菜单 for menu @SystemMenuID.
-- Column order matters: ZenberiaDataBase.CheckButtonVisibility reads 数据锁定 by name and the
-- hidden button captions 按钮01..按钮18 as columns 4 to 21. GetTopMenuForCurUser counts the rows
-- of the first result to decide whether the user sees a top-level group.
-- The second result ("Table1") holds the position's rows for the sub menus of @SystemMenuID.
CREATE PROCEDURE GetPositionMenu
	@SystemMenuID int,
	@UserName char(18)
AS
BEGIN
	DECLARE @Position nvarchar(18)
	SELECT @Position = 岗位编号 FROM 基础信息_用户口令 WHERE 用户帐号 = RTRIM(@UserName)

	SELECT p.自动编号, p.岗位编号, p.菜单编号, p.数据锁定,
		p.按钮01, p.按钮02, p.按钮03, p.按钮04, p.按钮05, p.按钮06, p.按钮07, p.按钮08, p.按钮09,
		p.按钮10, p.按钮11, p.按钮12, p.按钮13, p.按钮14, p.按钮15, p.按钮16, p.按钮17, p.按钮18,
		p.页面行数, p.页面选列, p.页面排序, p.页面字体, p.页面线框
		FROM 基础信息_岗位菜单 p
		WHERE p.岗位编号 = @Position AND p.菜单编号 = @SystemMenuID

	SELECT p.自动编号, p.岗位编号, p.菜单编号, p.数据锁定,
		p.按钮01, p.按钮02, p.按钮03, p.按钮04, p.按钮05, p.按钮06, p.按钮07, p.按钮08, p.按钮09,
		p.按钮10, p.按钮11, p.按钮12, p.按钮13, p.按钮14, p.按钮15, p.按钮16, p.按钮17, p.按钮18,
		p.页面行数, p.页面选列, p.页面排序, p.页面字体, p.页面线框
		FROM 基础信息_岗位菜单 p INNER JOIN 基础信息_软件菜单 m ON p.菜单编号 = m.菜单编号
		WHERE p.岗位编号 = @Position AND m.组别 = @SystemMenuID AND m.开关 = 1
		ORDER BY m.顺序, m.菜单编号
	RETURN 0
END
GO

-- GetPositionName: the name of the user's position in @PositionName (char(28) at the caller).
CREATE PROCEDURE GetPositionName
	@UserName char(18),
	@PositionName char(28) = NULL OUTPUT
AS
BEGIN
	SET @PositionName = NULL
	SELECT @PositionName = g.岗位名称
		FROM 基础信息_用户口令 u INNER JOIN 基础信息_岗位编号 g ON u.岗位编号 = g.岗位编号
		WHERE u.用户帐号 = RTRIM(@UserName)
	IF @PositionName IS NULL
		RETURN 1
	RETURN 0
END
GO

-- CheckDataLock: the rows of 基础信息_数据岗位 that open the locked record @uiDataID (its
-- 自动编号) to the user's position. ZenberiaDataBase.CheckDataLock fills them into
-- ZenberiaDataSet.基础信息_数据岗位 (行列标志, 自动编号, 岗位编号) and treats "no row" as locked.
CREATE PROCEDURE CheckDataLock
	@sUserID char(18),
	@uiDataID uniqueidentifier
AS
BEGIN
	DECLARE @Position nvarchar(18)
	SELECT @Position = 岗位编号 FROM 基础信息_用户口令 WHERE 用户帐号 = RTRIM(@sUserID)

	SELECT d.行列标志, d.自动编号, d.岗位编号
		FROM 基础信息_数据岗位 d
		WHERE d.自动编号 = @uiDataID AND (d.岗位编号 = @Position OR d.岗位编号 IS NULL)
	RETURN 0
END
GO
