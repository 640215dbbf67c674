/*
 * Serves an ASP.NET (ASMX) web service over one SQL Server connection, answering menu,
 * position-name, login, message and data-lock requests. The constructor builds every command and
 * adapter through InitializeComponent, then points the shared connection at the configured
 * database. Most methods set parameters on a pre-built command, open the connection, execute or
 * fill, and close it again. The typed datasets dsTopMenu1, tdsSubMenu and dsZenberia are instance
 * fields, so rows loaded by one call stay visible to later calls on the same instance. The lock
 * methods read and write the 基础信息_数据岗位 table through sql_daDataPosition.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.Services;
using System.Data.SqlClient ;


namespace brametra
{
	/// <summary>
	/// Only members marked WebMethod are exposed to service clients; the unmarked overloads and
	/// helpers are reachable only from code in the same process.
	/// </summary>
	[WebService(Namespace="http://brametra.example/webservices/")]
	public class ZenberiaDataBase : System.Web.Services.WebService
	{

		#region Webservice constructor and WebMethod constructor
		public ZenberiaDataBase()
		{
			//CODEGEN: This call is required by the ASP.NET Web Services Designer
			InitializeComponent();

			string strConnection = System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			// This must come after InitializeComponent, which both creates theSqlConnection and
			// assigns a designer literal; the configured BrametraSqlConnectionString value
			// replaces that literal.
			this.theSqlConnection.ConnectionString = strConnection;
		}
		#endregion
		#region Component Designer generated code

		// 公共声明
		private System.Data.SqlClient.SqlConnection theSqlConnection;
		/// <summary>
		/// Fills the GetTopSystemMenu table of dsTopMenu1 from the GetTopSystemMenu stored
		/// procedure, which takes no input parameters.
		/// </summary>
		private System.Data.SqlClient.SqlDataAdapter sqlDataAdapter1; //< 查找顶级菜单的Client
		private System.Data.SqlClient.SqlCommand     sqlSelectCommand1;
		private dsTopMenu dsTopMenu1;
		/// <summary>
		/// Maps two result sets of the GetPositionMenu procedure into the GetPositionMenu and
		/// Table1 tables of dsTopMenu1.
		/// </summary>
		private System.Data.SqlClient.SqlDataAdapter sqlDataAdapter2; //< 查找岗位菜单Client
		private System.Data.SqlClient.SqlCommand     sqlSelectCommand2;
		private System.Data.SqlClient.SqlCommand     sqlCommand1;
		private System.Data.SqlClient.SqlCommand     sqlCommand2;
		private System.Data.SqlClient.SqlCommand     sqlcmmInfo;
		/// <summary>
		/// Maps the two result sets of GetSubSystemMenu into GetSubSystemMenu and Table1 of
		/// tdsSubMenu.
		/// </summary>
		private System.Data.SqlClient.SqlDataAdapter sqldaSubMenu; //< 查找岗位下级菜单的Client
		private System.Data.SqlClient.SqlCommand     sqlSelectCommand3;
		private dsSubMenu tdsSubMenu;
		private System.Data.SqlClient.SqlCommand     sql_cmmGetPositionMenu;
		/// <summary>
		/// Has no table mappings, so the caller's Fill decides the table name; GetPositionMenu
		/// passes 基础信息_岗位菜单.
		/// </summary>
		private System.Data.SqlClient.SqlDataAdapter sql_daPositionMenu;  //< 按钮是否可见
		private System.Data.SqlClient.SqlDataAdapter sql_daCheckDataLock; //< 得到当前员工联系范围内的所有数据
		private System.Data.SqlClient.SqlCommand     sql_sel_cmmCheckDataLock;
        private ZenberiaDataSet dsZenberia; //< VS自动生成加强型类
		/// <summary>
		/// Full select/insert/update/delete on 基础信息_岗位编号; update and delete match on all three
		/// original column values, so a row changed in the database since it was read is not
		/// matched.
		/// </summary>
		private System.Data.SqlClient.SqlDataAdapter sql_daPositionNO;  //< adp得到所有岗位
		private System.Data.SqlClient.SqlDataAdapter sql_daDataPosition;
        private System.Data.SqlClient.SqlCommand sqlSelectCommand5;
        private System.Data.SqlClient.SqlCommand sqlInsertCommand2;
        private System.Data.SqlClient.SqlCommand sqlUpdateCommand2;
        private System.Data.SqlClient.SqlCommand sqlDeleteCommand2;
		private System.Data.SqlClient.SqlCommand	sqlSelectCommand4;
		private System.Data.SqlClient.SqlCommand	sqlInsertCommand1;
		private System.Data.SqlClient.SqlCommand    sqlUpdateCommand1;
		private System.Data.SqlClient.SqlCommand    sqlDeleteCommand1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;



        /// <summary>
        /// Creates every command and adapter, binds each command to theSqlConnection, and declares
        /// parameter sizes and table mappings; the BeginInit/EndInit pairs bracket the typed
        /// datasets' setup.
        /// </summary>
        private void InitializeComponent()
        {
            this.theSqlConnection = new System.Data.SqlClient.SqlConnection();
            this.sqlDataAdapter1 = new System.Data.SqlClient.SqlDataAdapter();
            this.sqlSelectCommand1 = new System.Data.SqlClient.SqlCommand();
            this.sqlDataAdapter2 = new System.Data.SqlClient.SqlDataAdapter();
            this.sqlSelectCommand2 = new System.Data.SqlClient.SqlCommand();
            this.sqlCommand1 = new System.Data.SqlClient.SqlCommand();
            this.sqlCommand2 = new System.Data.SqlClient.SqlCommand();
            this.sqlcmmInfo = new System.Data.SqlClient.SqlCommand();
            this.sqldaSubMenu = new System.Data.SqlClient.SqlDataAdapter();
            this.sqlSelectCommand3 = new System.Data.SqlClient.SqlCommand();
            this.sql_cmmGetPositionMenu = new System.Data.SqlClient.SqlCommand();
            this.sql_daPositionMenu = new System.Data.SqlClient.SqlDataAdapter();
            this.sql_daCheckDataLock = new System.Data.SqlClient.SqlDataAdapter();
            this.sql_sel_cmmCheckDataLock = new System.Data.SqlClient.SqlCommand();
            this.dsZenberia = new brametra.ZenberiaDataSet();
            this.sql_daPositionNO = new System.Data.SqlClient.SqlDataAdapter();
            this.sqlDeleteCommand1 = new System.Data.SqlClient.SqlCommand();
            this.sqlInsertCommand1 = new System.Data.SqlClient.SqlCommand();
            this.sqlSelectCommand4 = new System.Data.SqlClient.SqlCommand();
            this.sqlUpdateCommand1 = new System.Data.SqlClient.SqlCommand();
            this.sql_daDataPosition = new System.Data.SqlClient.SqlDataAdapter();
            this.sqlDeleteCommand2 = new System.Data.SqlClient.SqlCommand();
            this.sqlInsertCommand2 = new System.Data.SqlClient.SqlCommand();
            this.sqlSelectCommand5 = new System.Data.SqlClient.SqlCommand();
            this.sqlUpdateCommand2 = new System.Data.SqlClient.SqlCommand();
            this.dsTopMenu1 = new brametra.dsTopMenu();
            this.tdsSubMenu = new brametra.dsSubMenu();
            ((System.ComponentModel.ISupportInitialize)(this.dsZenberia)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsTopMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tdsSubMenu)).BeginInit();
            // 
            // theSqlConnection
            // 
            this.theSqlConnection.ConnectionString = "data source=localhost;initial catalog=brametra;password=\"\";persist security info" +
                "=True;user id=sa;workstation id=BUILDPC;packet size=4096";
            // 
            // sqlDataAdapter1
            // 
            this.sqlDataAdapter1.SelectCommand = this.sqlSelectCommand1;
            this.sqlDataAdapter1.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
            new System.Data.Common.DataTableMapping("Table", "GetTopSystemMenu", new System.Data.Common.DataColumnMapping[] {
                                                                                     new System.Data.Common.DataColumnMapping("自动编号", "自动编号"),
                                                                                     new System.Data.Common.DataColumnMapping("菜单编号", "菜单编号"),
                                                                                     new System.Data.Common.DataColumnMapping("组别", "组别"),
                                                                                     new System.Data.Common.DataColumnMapping("菜单名称", "菜单名称"),
                                                                                     new System.Data.Common.DataColumnMapping("层次", "层次"),
                                                                                     new System.Data.Common.DataColumnMapping("顺序", "顺序"),
                                                                                     new System.Data.Common.DataColumnMapping("开关", "开关"),
                                                                                     new System.Data.Common.DataColumnMapping("文件名称", "文件名称"),
                                                                                     new System.Data.Common.DataColumnMapping("按钮说明", "按钮说明"),
                                                                                     new System.Data.Common.DataColumnMapping("页面行数", "页面行数"),
                                                                                     new System.Data.Common.DataColumnMapping("页面选列", "页面选列"),
                                                                                     new System.Data.Common.DataColumnMapping("页面排序", "页面排序"),
                                                                                     new System.Data.Common.DataColumnMapping("页面字体", "页面字体"),
                                                                                     new System.Data.Common.DataColumnMapping("页面线框", "页面线框")})});
            // 
            // sqlSelectCommand1
            // 
            this.sqlSelectCommand1.CommandText = "[GetTopSystemMenu]";
            this.sqlSelectCommand1.CommandType = System.Data.CommandType.StoredProcedure;
            this.sqlSelectCommand1.Connection = this.theSqlConnection;
            this.sqlSelectCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RETURN_VALUE", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.ReturnValue, false, ((System.Byte)(10)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
            // 
            // sqlDataAdapter2
            // 
            this.sqlDataAdapter2.SelectCommand = this.sqlSelectCommand2;
            this.sqlDataAdapter2.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
            new System.Data.Common.DataTableMapping("Table", "GetPositionMenu", new System.Data.Common.DataColumnMapping[] {
                                                                                 new System.Data.Common.DataColumnMapping("自动编号", "自动编号"),
                                                                                 new System.Data.Common.DataColumnMapping("岗位编号", "岗位编号"),
                                                                                 new System.Data.Common.DataColumnMapping("菜单编号", "菜单编号"),
                                                                                 new System.Data.Common.DataColumnMapping("数据锁定", "数据锁定"),
                                                                                 new System.Data.Common.DataColumnMapping("按钮01", "按钮01"),
                                                                                 new System.Data.Common.DataColumnMapping("按钮02", "按钮02"),
                                                                                 new System.Data.Common.DataColumnMapping("按钮03", "按钮03"),
                                                                                 new System.Data.Common.DataColumnMapping("按钮04", "按钮04"),
                                                                                 new System.Data.Common.DataColumnMapping("按钮05", "按钮05"),
                                                                                 new System.Data.Common.DataColumnMapping("按钮06", "按钮06"),
                                                                                 new System.Data.Common.DataColumnMapping("按钮07", "按钮07"),
                                                                                 new System.Data.Common.DataColumnMapping("按钮08", "按钮08"),
                                                                                 new System.Data.Common.DataColumnMapping("按钮09", "按钮09"),
                                                                                 new System.Data.Common.DataColumnMapping("按钮10", "按钮10"),
                                                                                 new System.Data.Common.DataColumnMapping("按钮11", "按钮11"),
                                                                                 new System.Data.Common.DataColumnMapping("按钮12", "按钮12"),
                                                                                 new System.Data.Common.DataColumnMapping("按钮13", "按钮13"),
                                                                                 new System.Data.Common.DataColumnMapping("按钮14", "按钮14"),
                                                                                 new System.Data.Common.DataColumnMapping("按钮15", "按钮15"),
                                                                                 new System.Data.Common.DataColumnMapping("按钮16", "按钮16"),
                                                                                 new System.Data.Common.DataColumnMapping("按钮17", "按钮17"),
                                                                                 new System.Data.Common.DataColumnMapping("按钮18", "按钮18"),
                                                                                 new System.Data.Common.DataColumnMapping("页面行数", "页面行数"),
                                                                                 new System.Data.Common.DataColumnMapping("页面选列", "页面选列"),
                                                                                 new System.Data.Common.DataColumnMapping("页面排序", "页面排序"),
                                                                                 new System.Data.Common.DataColumnMapping("页面字体", "页面字体"),
                                                                                 new System.Data.Common.DataColumnMapping("页面线框", "页面线框")}),
            new System.Data.Common.DataTableMapping("Table1", "Table1", new System.Data.Common.DataColumnMapping[] {
                                                                        new System.Data.Common.DataColumnMapping("自动编号", "自动编号"),
                                                                        new System.Data.Common.DataColumnMapping("岗位编号", "岗位编号"),
                                                                        new System.Data.Common.DataColumnMapping("菜单编号", "菜单编号"),
                                                                        new System.Data.Common.DataColumnMapping("数据锁定", "数据锁定"),
                                                                        new System.Data.Common.DataColumnMapping("按钮01", "按钮01"),
                                                                        new System.Data.Common.DataColumnMapping("按钮02", "按钮02"),
                                                                        new System.Data.Common.DataColumnMapping("按钮03", "按钮03"),
                                                                        new System.Data.Common.DataColumnMapping("按钮04", "按钮04"),
                                                                        new System.Data.Common.DataColumnMapping("按钮05", "按钮05"),
                                                                        new System.Data.Common.DataColumnMapping("按钮06", "按钮06"),
                                                                        new System.Data.Common.DataColumnMapping("按钮07", "按钮07"),
                                                                        new System.Data.Common.DataColumnMapping("按钮08", "按钮08"),
                                                                        new System.Data.Common.DataColumnMapping("按钮09", "按钮09"),
                                                                        new System.Data.Common.DataColumnMapping("按钮10", "按钮10"),
                                                                        new System.Data.Common.DataColumnMapping("按钮11", "按钮11"),
                                                                        new System.Data.Common.DataColumnMapping("按钮12", "按钮12"),
                                                                        new System.Data.Common.DataColumnMapping("按钮13", "按钮13"),
                                                                        new System.Data.Common.DataColumnMapping("按钮14", "按钮14"),
                                                                        new System.Data.Common.DataColumnMapping("按钮15", "按钮15"),
                                                                        new System.Data.Common.DataColumnMapping("按钮16", "按钮16"),
                                                                        new System.Data.Common.DataColumnMapping("按钮17", "按钮17"),
                                                                        new System.Data.Common.DataColumnMapping("按钮18", "按钮18"),
                                                                        new System.Data.Common.DataColumnMapping("页面行数", "页面行数"),
                                                                        new System.Data.Common.DataColumnMapping("页面选列", "页面选列"),
                                                                        new System.Data.Common.DataColumnMapping("页面排序", "页面排序"),
                                                                        new System.Data.Common.DataColumnMapping("页面字体", "页面字体"),
                                                                        new System.Data.Common.DataColumnMapping("页面线框", "页面线框")})});
            // 
            // sqlSelectCommand2
            // 
            this.sqlSelectCommand2.CommandText = "[GetPositionMenu]";
            this.sqlSelectCommand2.CommandType = System.Data.CommandType.StoredProcedure;
            this.sqlSelectCommand2.Connection = this.theSqlConnection;
            this.sqlSelectCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RETURN_VALUE", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.ReturnValue, false, ((System.Byte)(10)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
            this.sqlSelectCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@SystemMenuID", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(10)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
            this.sqlSelectCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@UserName", System.Data.SqlDbType.Char, 18));
            // 
            // sqlCommand1
            // 
            this.sqlCommand1.CommandText = "dbo.[GetPositionName]";
            this.sqlCommand1.CommandType = System.Data.CommandType.StoredProcedure;
            this.sqlCommand1.Connection = this.theSqlConnection;
            this.sqlCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RETURN_VALUE", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.ReturnValue, false, ((System.Byte)(10)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
            this.sqlCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@UserName", System.Data.SqlDbType.Char, 18));
            this.sqlCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PositionName", System.Data.SqlDbType.Char, 28, System.Data.ParameterDirection.Output, false, ((System.Byte)(0)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
            // 
            // sqlCommand2
            // 
            this.sqlCommand2.CommandText = "dbo.[Account_VerifyLogin]";
            this.sqlCommand2.CommandType = System.Data.CommandType.StoredProcedure;
            this.sqlCommand2.Connection = this.theSqlConnection;
            this.sqlCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RETURN_VALUE", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.ReturnValue, false, ((System.Byte)(10)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
            this.sqlCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@UserName", System.Data.SqlDbType.Char, 18));
            this.sqlCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Password", System.Data.SqlDbType.Char, 18));
            this.sqlCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@UserID", System.Data.SqlDbType.Int, 16, System.Data.ParameterDirection.Output, false, ((System.Byte)(0)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
            // 
            // sqlcmmInfo
            // 
            this.sqlcmmInfo.CommandText = "dbo.[GetInfo]";
            this.sqlcmmInfo.CommandType = System.Data.CommandType.StoredProcedure;
            this.sqlcmmInfo.Connection = this.theSqlConnection;
            this.sqlcmmInfo.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RETURN_VALUE", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.ReturnValue, false, ((System.Byte)(10)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
            this.sqlcmmInfo.Parameters.Add(new System.Data.SqlClient.SqlParameter("@InfoNO", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(10)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
            this.sqlcmmInfo.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Info", System.Data.SqlDbType.NVarChar, 256, System.Data.ParameterDirection.Output, false, ((System.Byte)(0)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
            // 
            // dsTopMenu1
            // 
            this.dsTopMenu1.DataSetName = "dsTopMenu";
            this.dsTopMenu1.Locale = new System.Globalization.CultureInfo("zh-CN");
            this.dsTopMenu1.Namespace = "http://www.tempuri.org/dsTopMenu.xsd";
            // 
            // tdsSubMenu
            // 
            this.tdsSubMenu.DataSetName = "dsSubMenu";
            this.tdsSubMenu.Locale = new System.Globalization.CultureInfo("zh-CN");
            this.tdsSubMenu.Namespace = "http://www.tempuri.org/dsSubMenu.xsd";
            ((System.ComponentModel.ISupportInitialize)(this.dsTopMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tdsSubMenu)).EndInit();
            // 
            // sqldaSubMenu
            // 
            this.sqldaSubMenu.SelectCommand = this.sqlSelectCommand3;
            this.sqldaSubMenu.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
            new System.Data.Common.DataTableMapping("Table", "GetSubSystemMenu", new System.Data.Common.DataColumnMapping[] {
                                                                                 new System.Data.Common.DataColumnMapping("自动编号", "自动编号"),
                                                                                 new System.Data.Common.DataColumnMapping("菜单编号", "菜单编号"),
                                                                                 new System.Data.Common.DataColumnMapping("组别", "组别"),
                                                                                 new System.Data.Common.DataColumnMapping("菜单名称", "菜单名称"),
                                                                                 new System.Data.Common.DataColumnMapping("层次", "层次"),
                                                                                 new System.Data.Common.DataColumnMapping("顺序", "顺序"),
                                                                                 new System.Data.Common.DataColumnMapping("开关", "开关"),
                                                                                 new System.Data.Common.DataColumnMapping("文件名称", "文件名称"),
                                                                                 new System.Data.Common.DataColumnMapping("按钮说明", "按钮说明"),
                                                                                 new System.Data.Common.DataColumnMapping("页面行数", "页面行数"),
                                                                                 new System.Data.Common.DataColumnMapping("页面选列", "页面选列"),
                                                                                 new System.Data.Common.DataColumnMapping("页面排序", "页面排序"),
                                                                                 new System.Data.Common.DataColumnMapping("页面字体", "页面字体"),
                                                                                 new System.Data.Common.DataColumnMapping("页面线框", "页面线框")}),
            new System.Data.Common.DataTableMapping("Table1", "Table1", new System.Data.Common.DataColumnMapping[] {
                                                                        new System.Data.Common.DataColumnMapping("自动编号", "自动编号"),
                                                                        new System.Data.Common.DataColumnMapping("菜单编号", "菜单编号"),
                                                                        new System.Data.Common.DataColumnMapping("组别", "组别"),
                                                                        new System.Data.Common.DataColumnMapping("菜单名称", "菜单名称"),
                                                                        new System.Data.Common.DataColumnMapping("层次", "层次"),
                                                                        new System.Data.Common.DataColumnMapping("顺序", "顺序"),
                                                                        new System.Data.Common.DataColumnMapping("开关", "开关"),
                                                                        new System.Data.Common.DataColumnMapping("文件名称", "文件名称"),
                                                                        new System.Data.Common.DataColumnMapping("按钮说明", "按钮说明"),
                                                                        new System.Data.Common.DataColumnMapping("页面行数", "页面行数"),
                                                                        new System.Data.Common.DataColumnMapping("页面选列", "页面选列"),
                                                                        new System.Data.Common.DataColumnMapping("页面排序", "页面排序"),
                                                                        new System.Data.Common.DataColumnMapping("页面字体", "页面字体"),
                                                                        new System.Data.Common.DataColumnMapping("页面线框", "页面线框")})});
            // 
            // sqlSelectCommand3
            // 
            this.sqlSelectCommand3.CommandText = "[GetSubSystemMenu]";
            this.sqlSelectCommand3.CommandType = System.Data.CommandType.StoredProcedure;
            this.sqlSelectCommand3.Connection = this.theSqlConnection;
            this.sqlSelectCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RETURN_VALUE", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.ReturnValue, false, ((System.Byte)(10)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
            this.sqlSelectCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ParentMenuID", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(10)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
            this.sqlSelectCommand3.Parameters.Add(new System.Data.SqlClient.SqlParameter("@UserName", System.Data.SqlDbType.Char, 18));
            // 
            // sql_cmmGetPositionMenu
            // 
            this.sql_cmmGetPositionMenu.CommandText = "dbo.[GetPositionMenu]";
            this.sql_cmmGetPositionMenu.CommandType = System.Data.CommandType.StoredProcedure;
            this.sql_cmmGetPositionMenu.Connection = this.theSqlConnection;
            this.sql_cmmGetPositionMenu.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RETURN_VALUE", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.ReturnValue, false, ((System.Byte)(10)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
            this.sql_cmmGetPositionMenu.Parameters.Add(new System.Data.SqlClient.SqlParameter("@SystemMenuID", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(10)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
            this.sql_cmmGetPositionMenu.Parameters.Add(new System.Data.SqlClient.SqlParameter("@UserName", System.Data.SqlDbType.Char, 18));
            // 
            // sql_daPositionMenu
            // 
            this.sql_daPositionMenu.SelectCommand = this.sql_cmmGetPositionMenu;
            // 
            // sql_daCheckDataLock
            // 
            this.sql_daCheckDataLock.SelectCommand = this.sql_sel_cmmCheckDataLock;
            // 
            // sql_sel_cmmCheckDataLock
            // 
            this.sql_sel_cmmCheckDataLock.CommandText = "dbo.[CheckDataLock]";
            this.sql_sel_cmmCheckDataLock.CommandType = System.Data.CommandType.StoredProcedure;
            this.sql_sel_cmmCheckDataLock.Connection = this.theSqlConnection;
            this.sql_sel_cmmCheckDataLock.Parameters.Add(new System.Data.SqlClient.SqlParameter("@RETURN_VALUE", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.ReturnValue, false, ((System.Byte)(10)), ((System.Byte)(0)), "", System.Data.DataRowVersion.Current, null));
            this.sql_sel_cmmCheckDataLock.Parameters.Add(new System.Data.SqlClient.SqlParameter("@sUserID", System.Data.SqlDbType.Char, 18));
            this.sql_sel_cmmCheckDataLock.Parameters.Add(new System.Data.SqlClient.SqlParameter("@uiDataID", System.Data.SqlDbType.UniqueIdentifier, 16));
            // 
            // dsZenberia
            // 
            this.dsZenberia.DataSetName = "ZenberiaDataSet";
            this.dsZenberia.Locale = new System.Globalization.CultureInfo("zh-CN");
            this.dsZenberia.Namespace = "http://www.tempuri.org/ZenberiaDataSet.xsd";
            // 
            // sql_daPositionNO
            // 
            this.sql_daPositionNO.DeleteCommand = this.sqlDeleteCommand1;
            this.sql_daPositionNO.InsertCommand = this.sqlInsertCommand1;
            this.sql_daPositionNO.SelectCommand = this.sqlSelectCommand4;
            this.sql_daPositionNO.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
            new System.Data.Common.DataTableMapping("Table", "基础信息_岗位编号", new System.Data.Common.DataColumnMapping[] {
                                                                                  new System.Data.Common.DataColumnMapping("自动编号", "自动编号"),
                                                                                  new System.Data.Common.DataColumnMapping("岗位编号", "岗位编号"),
                                                                                  new System.Data.Common.DataColumnMapping("岗位名称", "岗位名称")})});
            this.sql_daPositionNO.UpdateCommand = this.sqlUpdateCommand1;
            // 
            // sqlDeleteCommand1
            // 
            this.sqlDeleteCommand1.CommandText = "DELETE FROM 基础信息_岗位编号 WHERE (岗位编号 = @Original_岗位编号) AND (岗位名称 = @Original" +
                "_岗位名称) AND (自动编号 = @Original_自动编号)";
            this.sqlDeleteCommand1.Connection = this.theSqlConnection;
            this.sqlDeleteCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_岗位编号", System.Data.SqlDbType.Char, 18, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "岗位编号", System.Data.DataRowVersion.Original, null));
            this.sqlDeleteCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_岗位名称", System.Data.SqlDbType.Char, 28, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "岗位名称", System.Data.DataRowVersion.Original, null));
            this.sqlDeleteCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_自动编号", System.Data.SqlDbType.Int, 16, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "自动编号", System.Data.DataRowVersion.Original, null));
            // 
            // sqlInsertCommand1
            // 
            this.sqlInsertCommand1.CommandText = "INSERT INTO 基础信息_岗位编号(自动编号, 岗位编号, 岗位名称) VALUES (@自动编号, @岗位编号, @岗" +
                "位名称); SELECT 自动编号, 岗位编号, 岗位名称 FROM 基础信息_岗位编号 WHERE (岗位编号 = @岗位编号" +
                ")";
            this.sqlInsertCommand1.Connection = this.theSqlConnection;
            this.sqlInsertCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@自动编号", System.Data.SqlDbType.Int, 16, "自动编号"));
            this.sqlInsertCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@岗位编号", System.Data.SqlDbType.Char, 18, "岗位编号"));
            this.sqlInsertCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@岗位名称", System.Data.SqlDbType.Char, 28, "岗位名称"));
            // 
            // sqlSelectCommand4
            // 
            this.sqlSelectCommand4.CommandText = "SELECT 自动编号, 岗位编号, 岗位名称 FROM 基础信息_岗位编号";
            this.sqlSelectCommand4.Connection = this.theSqlConnection;
            // 
            // sqlUpdateCommand1
            // 
            this.sqlUpdateCommand1.CommandText = @"UPDATE 基础信息_岗位编号 SET 自动编号 = @自动编号, 岗位编号 = @岗位编号, 岗位名称 = @岗位名称 WHERE (岗位编号 = @Original_岗位编号) AND (岗位名称 = @Original_岗位名称) AND (自动编号 = @Original_自动编号); SELECT 自动编号, 岗位编号, 岗位名称 FROM 基础信息_岗位编号 WHERE (岗位编号 = @岗位编号)";
            this.sqlUpdateCommand1.Connection = this.theSqlConnection;
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@自动编号", System.Data.SqlDbType.Int, 16, "自动编号"));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@岗位编号", System.Data.SqlDbType.Char, 18, "岗位编号"));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@岗位名称", System.Data.SqlDbType.Char, 28, "岗位名称"));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_岗位编号", System.Data.SqlDbType.Char, 18, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "岗位编号", System.Data.DataRowVersion.Original, null));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_岗位名称", System.Data.SqlDbType.Char, 28, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "岗位名称", System.Data.DataRowVersion.Original, null));
            this.sqlUpdateCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_自动编号", System.Data.SqlDbType.Int, 16, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "自动编号", System.Data.DataRowVersion.Original, null));
            // 
            // sql_daDataPosition
            // 
            this.sql_daDataPosition.DeleteCommand = this.sqlDeleteCommand2;
            this.sql_daDataPosition.InsertCommand = this.sqlInsertCommand2;
            this.sql_daDataPosition.SelectCommand = this.sqlSelectCommand5;
            this.sql_daDataPosition.TableMappings.AddRange(new System.Data.Common.DataTableMapping[] {
            new System.Data.Common.DataTableMapping("Table", "基础信息_数据岗位", new System.Data.Common.DataColumnMapping[] {
                                                                                  new System.Data.Common.DataColumnMapping("行列标志", "行列标志"),
                                                                                  new System.Data.Common.DataColumnMapping("自动编号", "自动编号"),
                                                                                  new System.Data.Common.DataColumnMapping("岗位编号", "岗位编号")})});
            this.sql_daDataPosition.UpdateCommand = this.sqlUpdateCommand2;
            // 
            // sqlDeleteCommand2
            // 
            this.sqlDeleteCommand2.CommandText = @"DELETE FROM 基础信息_数据岗位 WHERE (行列标志 = @Original_行列标志) AND (岗位编号 = @Original_岗位编号 OR @Original_岗位编号 IS NULL AND 岗位编号 IS NULL) AND (自动编号 = @Original_自动编号)";
            this.sqlDeleteCommand2.Connection = this.theSqlConnection;
            this.sqlDeleteCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_行列标志", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "行列标志", System.Data.DataRowVersion.Original, null));
            this.sqlDeleteCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_岗位编号", System.Data.SqlDbType.Char, 18, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "岗位编号", System.Data.DataRowVersion.Original, null));
            this.sqlDeleteCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_自动编号", System.Data.SqlDbType.UniqueIdentifier, 16, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "自动编号", System.Data.DataRowVersion.Original, null));
            // 
            // sqlInsertCommand2
            // 
            this.sqlInsertCommand2.CommandText = @"INSERT INTO 基础信息_数据岗位(自动编号, 岗位编号) VALUES (@自动编号, @岗位编号); SELECT 行列标志, 自动编号, 岗位编号 FROM 基础信息_数据岗位 WHERE (行列标志 = @@IDENTITY)";
            this.sqlInsertCommand2.Connection = this.theSqlConnection;
            this.sqlInsertCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@自动编号", System.Data.SqlDbType.UniqueIdentifier, 16, "自动编号"));
            this.sqlInsertCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@岗位编号", System.Data.SqlDbType.Char, 18, "岗位编号"));
            // 
            // sqlSelectCommand5
            // 
            this.sqlSelectCommand5.CommandText = "SELECT 行列标志, 自动编号, 岗位编号 FROM 基础信息_数据岗位";
            this.sqlSelectCommand5.Connection = this.theSqlConnection;
            // 
            // sqlUpdateCommand2
            // 
            this.sqlUpdateCommand2.CommandText = @"UPDATE 基础信息_数据岗位 SET 自动编号 = @自动编号, 岗位编号 = @岗位编号 WHERE (行列标志 = @Original_行列标志) AND (岗位编号 = @Original_岗位编号 OR @Original_岗位编号 IS NULL AND 岗位编号 IS NULL) AND (自动编号 = @Original_自动编号); SELECT 行列标志, 自动编号, 岗位编号 FROM 基础信息_数据岗位 WHERE (行列标志 = @行列标志)";
            this.sqlUpdateCommand2.Connection = this.theSqlConnection;
            this.sqlUpdateCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@自动编号", System.Data.SqlDbType.UniqueIdentifier, 16, "自动编号"));
            this.sqlUpdateCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@岗位编号", System.Data.SqlDbType.Char, 18, "岗位编号"));
            this.sqlUpdateCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_行列标志", System.Data.SqlDbType.Int, 4, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "行列标志", System.Data.DataRowVersion.Original, null));
            this.sqlUpdateCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_岗位编号", System.Data.SqlDbType.Char, 18, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "岗位编号", System.Data.DataRowVersion.Original, null));
            this.sqlUpdateCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Original_自动编号", System.Data.SqlDbType.UniqueIdentifier, 16, System.Data.ParameterDirection.Input, false, ((System.Byte)(0)), ((System.Byte)(0)), "自动编号", System.Data.DataRowVersion.Original, null));
            this.sqlUpdateCommand2.Parameters.Add(new System.Data.SqlClient.SqlParameter("@行列标志", System.Data.SqlDbType.Int, 4, "行列标志"));
            ((System.ComponentModel.ISupportInitialize)(this.dsZenberia)).EndInit();

        }
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}



		#region get top menu
		//=============================================================
		//	获取顶级菜单集合
		//=============================================================
		[WebMethod()]
		public DataSet GetTopMenuForCurUser(
			string sUserID)
		{
			
			// Returns one table, DisplayTopMenu, of Value/Text pairs: a first row with value -1,
			// then each top menu for which GetPositionMenu yields rows for this user.
			int	  i;
			this.theSqlConnection.Open();

			this.sqlSelectCommand1.ExecuteNonQuery();
			// dsTopMenu1 is not cleared first, so rows are added to whatever this instance already
			// holds.
			this.sqlDataAdapter1.Fill(this.dsTopMenu1);

			// sqlDataAdapter2 keeps appending into the same GetPositionMenu table, so a menu is
			// listed only when its fill raised the count; for example counts 0→3 list the menu,
			// 3→3 skip it, 3→5 list the next.
			int		iMemberTheOld = 0;
			DataSet theRetDataSet = new DataSet();
			DataTable theDataTable = theRetDataSet.Tables.Add("DisplayTopMenu");

			theDataTable.Columns.Add(new DataColumn("Value", typeof(int)));
			theDataTable.Columns.Add(new DataColumn("Text",  typeof(string)));

			DataRow theNewRow = theDataTable.NewRow();
			// The -1 row heads the list with a prompt so no real menu number is the default
			// choice.
			theNewRow[0] = -1;
			theNewRow[1] = "请您选择系统";
			theDataTable.Rows.Add(theNewRow);
			theDataTable.AcceptChanges();

			for(i=0; i<dsTopMenu1.GetTopSystemMenu.Count; i++)
			{
				// The same two parameters are overwritten on every pass, one top menu number at a
				// time.
				this.sqlSelectCommand2.Parameters["@SystemMenuID"].Value = dsTopMenu1.GetTopSystemMenu[i].菜单编号;
				this.sqlSelectCommand2.Parameters["@UserName"].Value	 = sUserID;
				this.sqlSelectCommand2.ExecuteNonQuery();
				this.sqlDataAdapter2.Fill(this.dsTopMenu1);
				
				if (dsTopMenu1.GetPositionMenu.Count > iMemberTheOld)
				{
					theNewRow = theDataTable.NewRow();
					theNewRow[0] = dsTopMenu1.GetTopSystemMenu[i].菜单编号;
					theNewRow[1] = dsTopMenu1.GetTopSystemMenu[i].菜单名称;
					theDataTable.Rows.Add(theNewRow);
					theDataTable.AcceptChanges();
					iMemberTheOld = dsTopMenu1.GetPositionMenu.Count;
				}
			}

			this.theSqlConnection.Close();
			return theRetDataSet;
		}

		#endregion

		#region get position name
		/// <summary>
		/// The output parameter's value is converted with ToString, so a database null comes back
		/// as an empty string.
		/// </summary>
		[WebMethod()]
		public string GetPositionName(string sUserID)
		{
			this.theSqlConnection.Open();

			this.sqlCommand1.Parameters["@UserName"].Value	    = sUserID;
			this.sqlCommand1.ExecuteNonQuery();
			string sPositionName = this.sqlCommand1.Parameters["@PositionName"].Value.ToString();

			this.theSqlConnection.Close();
			return sPositionName;
		}
		#endregion

		#region get the positionNo form the hx_basicInfo_position

		/// <summary>
		/// No explicit Open: Fill opens and closes a closed connection itself. The shared
		/// dsZenberia is returned, so it also carries any 基础信息_数据岗位 rows loaded by other calls.
		/// </summary>
		[WebMethod()]
		public ZenberiaDataSet GetAllPosition()
		{
			this.sql_daPositionNO.Fill( this.dsZenberia );
			return dsZenberia;
		}
		#endregion

		#region the verify log in 
		[WebMethod()]
		public bool AccountVerifyLogin(string sUserID, string sPassword)
		{
			this.theSqlConnection.Open();

			this.sqlCommand2.Parameters["@UserName"].Value = sUserID;
			this.sqlCommand2.Parameters["@Password"].Value = sPassword;
			this.sqlCommand2.ExecuteNonQuery();

			// Success rests on the procedure's return value: any value other than -1, for example
			// 0, counts as a valid login.
			int nUserID = (int)this.sqlCommand2.Parameters["@RETURN_VALUE"].Value;

			this.theSqlConnection.Close();

			if (nUserID != -1)
				return true;
			return false;
		}
		#endregion
		#region 信息条

		[WebMethod()]
		public string  Info(int nInfo)
		{
			this.theSqlConnection.Open();

			// The message number selects which text GetInfo writes into @Info.
			this.sqlcmmInfo.Parameters["@InfoNO"].Value = nInfo;
			this.sqlcmmInfo.ExecuteNonQuery();

			string strInfo = (string) this.sqlcmmInfo.Parameters["@Info"].Value.ToString();

			this.theSqlConnection.Close();

			return strInfo; ;
		}




		#endregion

		#region TopMenuByMenuID

		/// <summary>
		/// Reloads the top menus and searches them in memory, which is why the connection can close
		/// before the loop; an unmatched id returns an empty string.
		/// </summary>
		[WebMethod()]
		public string  GetTopMenuByMenuID(int iMenuID)
		{
			this.theSqlConnection.Open();

			this.sqlSelectCommand1.ExecuteNonQuery();
			this.sqlDataAdapter1.Fill(this.dsTopMenu1);

			this.theSqlConnection.Close();

			for(int i=0; i<this.dsTopMenu1.GetTopSystemMenu.Count; i++)
			{
				if(this.dsTopMenu1.GetTopSystemMenu[i].菜单编号==iMenuID)
				{
					return  this.dsTopMenu1.GetTopSystemMenu[i].菜单名称;
				}

			}
			return "";
		
		}




		#endregion 

		#region sub menu for cur user

		/// <summary>
		/// Outputs are fixed 256-slot arrays; nMenuNum tells how many leading slots hold data, and
		/// the rest stay null or zero.
		/// </summary>
		[WebMethod()]
		/// input:  int  iParentMenuID
		/// input:  string sUserID
		/// out:	string[] sMenuItem       菜单名称
		/// out:	int		 nMenuNum        菜单数量
		/// out:	int[]    nMenuID         菜单编号
		/// out:	string[] sFileName       菜单对应的文件的名称
		public string[] GetSubMenuForCurUser(int iParentMenuID, string sUserID,
			                                 out int nMenuNum,  out int[] nMenuID, out string[] sFileName)
		{
			string[] sMenuItem = new string[256];
			int[]	 iMenuID   = new int[256];
			     sFileName     = new string[256];
			int      iMemberIndex = 0;

			// Clearing first makes the counts below reflect only this call's fill.
			this.tdsSubMenu.Clear();

			this.theSqlConnection.Open();
			this.sqlSelectCommand3.Parameters["@ParentMenuID"].Value =  iParentMenuID;
			this.sqlSelectCommand3.Parameters["@UserName"].Value	 =  sUserID;
			this.sqlSelectCommand3.ExecuteNonQuery();
			this.sqldaSubMenu.Fill(this.tdsSubMenu);
			if (tdsSubMenu.GetSubSystemMenu.Count == 0) //< 特殊情况，技术人员等，如果不增加项目，值有一级菜单即可
			{
				for (int i = 0; i < tdsSubMenu.Table1.Count; i++)
				{
					iMenuID[iMemberIndex]	 =  tdsSubMenu.Table1[i].菜单编号;
					sFileName[iMemberIndex]  =  tdsSubMenu.Table1[i].文件名称;
					sMenuItem[iMemberIndex]  =  tdsSubMenu.Table1[i].菜单名称;
					iMemberIndex ++;
				}
			}
			else
			{
				for (int i = 0; i < tdsSubMenu.GetSubSystemMenu.Count; i++)
				{
					iMenuID[iMemberIndex]	 =  tdsSubMenu.GetSubSystemMenu[i].菜单编号;
					sFileName[iMemberIndex]  =  tdsSubMenu.GetSubSystemMenu[i].文件名称;
					sMenuItem[iMemberIndex]  =  tdsSubMenu.GetSubSystemMenu[i].菜单名称;
					iMemberIndex ++;
				}
			}

			// nMenuNum and nMenuID must be assigned on every path because they are out parameters.
			nMenuNum   = iMemberIndex;
			nMenuID    = iMenuID;

			this.theSqlConnection.Close();
			return sMenuItem;
		}

        /// <summary>
        /// Fills a fresh DataSet under the source name 基础信息_软件菜单, which matches none of
        /// sqldaSubMenu's mappings, so the table keeps that name and only its rows are read; Fill
        /// manages the connection itself.
        /// </summary>
        public string[] GetSubMenuForCurUser(
            int iParentMenuID,
            string sUserID,
            out int nMenuNum,
            out int[] nMenuID,
            out string[] sFileName,
            out string[] sImageUrl)
        {
            string[] sMenuItem = new string[256];
            nMenuID = new int[256];
            sFileName = new string[256];
            sImageUrl = new string[256];
            int iMemberIndex = 0;

            DataSet theDataSet = new DataSet();
            this.sqlSelectCommand3.Parameters["@ParentMenuID"].Value = iParentMenuID;
            this.sqlSelectCommand3.Parameters["@UserName"].Value = sUserID;

            this.sqldaSubMenu.Fill(theDataSet, "基础信息_软件菜单");

            for (int i = 0; i < theDataSet.Tables["基础信息_软件菜单"].Rows.Count; i++)
            {
                

                nMenuID[iMemberIndex] = (int)theDataSet.Tables["基础信息_软件菜单"].Rows[i]["菜单编号"]; 
                sFileName[iMemberIndex] = (string)theDataSet.Tables["基础信息_软件菜单"].Rows[i]["文件名称"];
                sImageUrl[iMemberIndex] = (string)theDataSet.Tables["基础信息_软件菜单"].Rows[i]["图片名称"];
                sMenuItem[iMemberIndex++] = (string)theDataSet.Tables["基础信息_软件菜单"].Rows[i]["菜单名称"];
            }

            nMenuNum = iMemberIndex;
            return sMenuItem;
        }

        /// <summary>
        /// Same as the previous overload, also returning the 图标名称 and 窗口大小 columns in parallel
        /// arrays indexed like the menu names.
        /// </summary>
        public string[] GetSubMenuForCurUser(
            int iParentMenuID,
            string sUserID,
            out int nMenuNum,
            out int[] nMenuID,
            out string[] sFileName,
            out string[] sImageUrl,
            out string[] sIconUrl,
            out string[] sDialogSize)
        {
            string[] sMenuItem = new string[256];
            nMenuID = new int[256];
            sFileName = new string[256];
            sImageUrl = new string[256];
            sIconUrl = new string[256];
            sDialogSize = new string[256];
            int iMemberIndex = 0;

            DataSet theDataSet = new DataSet();
            this.sqlSelectCommand3.Parameters["@ParentMenuID"].Value = iParentMenuID;
            this.sqlSelectCommand3.Parameters["@UserName"].Value = sUserID;

            this.sqldaSubMenu.Fill(theDataSet, "基础信息_软件菜单");

            for (int i = 0; i < theDataSet.Tables["基础信息_软件菜单"].Rows.Count; i++)
            {
                nMenuID[iMemberIndex] = (int)theDataSet.Tables["基础信息_软件菜单"].Rows[i]["菜单编号"];
                sFileName[iMemberIndex] = (string)theDataSet.Tables["基础信息_软件菜单"].Rows[i]["文件名称"];
                sImageUrl[iMemberIndex] = (string)theDataSet.Tables["基础信息_软件菜单"].Rows[i]["图片名称"];
                sIconUrl[iMemberIndex] = (string)theDataSet.Tables["基础信息_软件菜单"].Rows[i]["图标名称"];
                sDialogSize[iMemberIndex] = (string)theDataSet.Tables["基础信息_软件菜单"].Rows[i]["窗口大小"];
                sMenuItem[iMemberIndex++] = (string)theDataSet.Tables["基础信息_软件菜单"].Rows[i]["菜单名称"];
            }

            nMenuNum = iMemberIndex;
            return sMenuItem;
        }
        /// <summary>
        /// Returns picture names and dialog sizes but no icon names; every array shares the same
        /// index per row.
        /// </summary>
        public string[] GetSubMenuForCurUser(
            int iParentMenuID,
            string sUserID,
            out int nMenuNum,
            out int[] nMenuID,
            out string[] sFileName,
            out string[] sImageUrl,
            out string[] sDialogSize)
        {
            string[] sMenuItem = new string[256];
            nMenuID = new int[256];
            sFileName = new string[256];
            sImageUrl = new string[256];
            sDialogSize = new string[256];
            int iMemberIndex = 0;

            DataSet theDataSet = new DataSet();
            this.sqlSelectCommand3.Parameters["@ParentMenuID"].Value = iParentMenuID;
            this.sqlSelectCommand3.Parameters["@UserName"].Value = sUserID;

            this.sqldaSubMenu.Fill(theDataSet, "基础信息_软件菜单");

            for (int i = 0; i < theDataSet.Tables["基础信息_软件菜单"].Rows.Count; i++)
            {
                nMenuID[iMemberIndex] = (int)theDataSet.Tables["基础信息_软件菜单"].Rows[i]["菜单编号"];
                sFileName[iMemberIndex] = (string)theDataSet.Tables["基础信息_软件菜单"].Rows[i]["文件名称"];
                sImageUrl[iMemberIndex] = (string)theDataSet.Tables["基础信息_软件菜单"].Rows[i]["图片名称"];
                sDialogSize[iMemberIndex] = (string)theDataSet.Tables["基础信息_软件菜单"].Rows[i]["窗口大小"];
                sMenuItem[iMemberIndex++] = (string)theDataSet.Tables["基础信息_软件菜单"].Rows[i]["菜单名称"];
            }

            nMenuNum = iMemberIndex;
            return sMenuItem;
        }

		#endregion 

		#region 功能按钮是否可见
		/// <summary>
		/// The returned DataSet holds table 基础信息_岗位菜单, the shape CheckButtonVisibility expects as
		/// its second argument.
		/// </summary>
		[WebMethod()]
		public DataSet GetPositionMenu(string sUserID, int nMenuNO)
		{
			this.sql_cmmGetPositionMenu.Parameters["@SystemMenuID"].Value = nMenuNO;
			this.sql_cmmGetPositionMenu.Parameters["@UserName"].Value     = sUserID;
			DataSet dsPositionMenu = new DataSet();
			this.sql_daPositionMenu.Fill(dsPositionMenu,"基础信息_岗位菜单");

			return dsPositionMenu;
		}

        /// <summary>
        /// Visible exactly when the two-argument CheckDataLock reports false.
        /// </summary>
        public bool CheckDataVisibility(Guid uiDataID, string sUserID)
        {
            return !CheckDataLock(uiDataID, sUserID);
        }
		#endregion

		#region 按钮操作
		/// <summary>
		/// Returns false when the id has no row in 基础信息_数据岗位 or has a row with null 岗位编号; otherwise
		/// the answer depends on the count taken below.
		/// </summary>
		[WebMethod()]
		public bool CheckDataLock(Guid uiDataID, string sUserID)
		{
			////////////////////////////// 当前岗位对方已经锁定？
			this.sql_daDataPosition.Fill(this.dsZenberia);
			string findstr	  = "自动编号='" + uiDataID.ToString() + "'";
			DataRow[] rowfined = dsZenberia.基础信息_数据岗位.Select(findstr);
			if(rowfined.Length == 0)
				return false;

			////////////////////////////// 全体锁定？
			findstr = findstr + "AND 岗位编号 IS NULL";
			rowfined = dsZenberia.基础信息_数据岗位.Select(findstr);
			if(rowfined.Length != 0)
				return false;

			/////////////////派人来查锁定的单子///////////////		
			this.dsZenberia.基础信息_数据岗位.Clear();
			this.sql_daCheckDataLock.SelectCommand.Parameters["@uiDataID"].Value = uiDataID;
			this.sql_daCheckDataLock.SelectCommand.Parameters["@sUserID"].Value = sUserID;
			DataSet dsCheckDataLock = new DataSet();
			this.sql_daCheckDataLock.Fill(this.dsZenberia);
			this.sql_daCheckDataLock.Fill(dsCheckDataLock);
			// Zero rows in 基础信息_数据岗位 at this point yields true, any rows yield false.
			int  nMenberCount       = this.dsZenberia.基础信息_数据岗位.Count;
			// Leaves 基础信息_数据岗位 empty, so the one-argument CheckDataLock sees no rows until
			// FillDataPosition runs again.
			this.dsZenberia.基础信息_数据岗位.Clear();

			if(nMenberCount == 0 )
				return true;
			else
				return false;

		}
		/// <summary>
		/// Reads only the in-memory dsZenberia, so FillDataPosition must run first; true means at
		/// least one row exists for the id.
		/// </summary>
		public bool CheckDataLock(Guid uiDataID)
		{
			string	 findstr    = "自动编号='" + uiDataID.ToString() + "'";
			DataRow[] rowfined  = dsZenberia.基础信息_数据岗位.Select(findstr);

			if(rowfined.Length == 0)
				return false;
			
			return true;
		}

		/// <summary>
		/// Loads 基础信息_数据岗位 into dsZenberia for the in-memory lock check.
		/// </summary>
		public void FillDataPosition()
		{
			this.sql_daDataPosition.Fill(this.dsZenberia);
		}

		/// <summary>
		/// Replaces all lock rows for the given ids: it always unlocks first, so an empty position
		/// list just removes locks.
		/// </summary>
		public void LockData(string[] arr_sGuid, string[] arr_sPosNO)
		{
			if(arr_sGuid.Length == 0)
				return;
			UnlockData(arr_sGuid);
            if (arr_sPosNO.Length == 0)
                return;
            
            ZenberiaDataSet.基础信息_数据岗位Row     newRow;
			foreach(string strGuid in arr_sGuid)
			{
				// One row per id and position pair; 2 ids and 3 positions insert 6 rows.
				foreach(string strPosNO in arr_sPosNO)
				{
					newRow = dsZenberia.基础信息_数据岗位.New基础信息_数据岗位Row();
					// new Guid throws FormatException when a string is not a GUID.
					newRow.自动编号 = new Guid(strGuid);
					newRow.岗位编号 = strPosNO;
                    // This only sets a local key; the insert command does not send 行列标志, and its
                    // follow-up SELECT writes the server's value back into the row.
                    newRow.行列标志 += (int)dsZenberia.基础信息_数据岗位.行列标志Column.AutoIncrementStep;
					dsZenberia.基础信息_数据岗位.Add基础信息_数据岗位Row(newRow);
				}
			}

			this.sql_daDataPosition.Update(this.dsZenberia.基础信息_数据岗位);
		}

		public void UnlockData(string[] arr_sGuid)
		{
			this.sql_daDataPosition.Fill(this.dsZenberia);
			string findstr  = "";
            int npp;
            // Joins one equality test per id with OR; for ids a and b the filter is 自动编号='a' OR
            // 自动编号='b'.
            for (npp = 0; npp < arr_sGuid.Length; npp++)
            {
                findstr = findstr + "自动编号='" + arr_sGuid[npp] + "'";
                if (npp < arr_sGuid.Length - 1)
                    findstr += " OR ";
            }

			DataRow[] rowfined = this.dsZenberia.基础信息_数据岗位.Select(findstr);

            ZenberiaDataSet.基础信息_数据岗位Row aRow;
			foreach(DataRow r in rowfined)
			{
				aRow = (ZenberiaDataSet.基础信息_数据岗位Row)r;
				// Delete only marks the row; the Update call below sends one DELETE per marked
				// row.
				aRow.Delete();
			}

			this.sql_daDataPosition.Update(this.dsZenberia.基础信息_数据岗位);
		}

		public bool CheckButtonVisibility(string sButtonText, DataSet dsPositionMenu)
		{
			// Only the first row is consulted; when 数据锁定 is false every button is visible.
			if((bool)dsPositionMenu.Tables["基础信息_岗位菜单"].Rows[0]["数据锁定"])
			{
				// Ordinals 4 to 21 are 18 columns, which in the GetPositionMenu layout are 按钮01
				// through 按钮18 after 自动编号, 岗位编号, 菜单编号 and 数据锁定; a match hides the button.
				for(int i=4; i<22; i++)
				{
					if(dsPositionMenu.Tables["基础信息_岗位菜单"].Rows[0][i].ToString() == sButtonText) 
						return false;
				}
				return true;
			}
			else
			{
				return true;
			}


		}
		#endregion

	}
}
