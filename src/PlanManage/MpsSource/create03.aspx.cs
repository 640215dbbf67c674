/*
 * Lets the user edit forecast rows for one material under one forecast version in a grid, and
 * syncs with the sibling frames create01 and create02. Page_Load works as a dispatcher over
 * Session keys, ViewState and a hidden field, and checks in order: a grid double-click, a date
 * returned from the calendar dialog, a hand-off from create02, the material-picker round trip,
 * then a command from create01. Each database method opens and closes its own connection. After a
 * save, a row delete or a full delete, the averaging procedure pr_average0101 runs for the current
 * material.
 */
namespace brametra.PlanManage.MpsSource
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;

	using brametra.CommonUtility;
	using brametra.CommonUtility.BelvodexClass;

	/// <summary>
	///		Summary description for create03.
	/// </summary>
	public class create03 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtVersion;
		protected System.Web.UI.WebControls.TextBox txtId;
		/// <summary>
		/// Drives the material-picker round trip: "clicked" opens the dialog and moves to
		/// "getvalue", and the next post back reads the pick and resets the field to null.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.TextBox txtPart;
		/// <summary>
		/// Grid layout comes from create03_Init: cell 0 holds the row number as plain text, cells 1
		/// to 3 hold text boxes, cell 4 a drop-down list and cell 5 the status, and the methods
		/// below cast Cells[n].Controls[0] to match.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		#region 页面载入
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The client double-click hook is added on every request, because attributes set here
			// are not kept across post backs.
			txtId.Attributes.Add("ondblclick", "txtDblClick()");

			// The first request shows an empty grid that has the column schema, so the headers
			// render before any material is chosen.
			if(!Page.IsPostBack)
				VirtualBind();

			#region 用户用鼠标双击datagridpro的时间和日历的index
			// Each branch below ends with return, so a single request handles only one of: grid
			// double-click, calendar return or create02 hand-off.
			if(Request["iHiddenMouseDblClickedColumnIndex"]!=null
				&& Request["iHiddenMouseDblClickedColumnIndex"]!="" 
				&& Request["iHiddenMouseDblClickedRowIndex"]!=null
				&& Request["iHiddenMouseDblClickedRowIndex"]!="")
			{
				// Only client columns 2 and 3 open the calendar. The cell index used later is the
				// column minus one, so these map to cells 1 and 2, the start and end date boxes.
				// Any other column still returns without doing anything.
				if(Request["iHiddenMouseDblClickedColumnIndex"].Equals("2")||Request["iHiddenMouseDblClickedColumnIndex"].Equals("3"))
				{
					string[] rolColIndex = new string[2]; 
					rolColIndex[0]=Request["iHiddenMouseDblClickedRowIndex"].ToString();
					rolColIndex[1]=Request["iHiddenMouseDblClickedColumnIndex"].ToString();
					// The clicked cell is kept in ViewState so that the later post back carrying
					// the chosen date knows which text box to fill.
					ViewState.Add("RolColIndex", rolColIndex);
					JSUtil.OpenDialog(this, "../MrpSource/date.aspx", 230, 215,"create03");
				}
				return;
			}
			#endregion

			#region 从调出日历中返回值
			// The chosen date is read once and its Session key is cleared, so it is not written
			// into the grid again on later post backs.
			if(Session["ChooseDate"]!=null)
			{
				string Date = Session["ChooseDate"].ToString();
				Session["ChooseDate"]=null;

				// Example: stored row "0" and column "3" write the date into Items[0].Cells[2],
				// the end date box.
				if(ViewState["RolColIndex"]!=null)
				{
					string[] rolColIndex = new string[2]; 
					rolColIndex[0]=((string[])ViewState["RolColIndex"])[0];
					rolColIndex[1]=((string[])ViewState["RolColIndex"])[1];
					((TextBox)((TableRow)DataGridPro1.theDataGrid.Items[int.Parse(rolColIndex[0])]).Cells[int.Parse(rolColIndex[1])-1].Controls[0]).Text=Date;
				}
				return;
			}
			#endregion

			#region 从create02中传送过来的参数
			// create02 passes a two-element array, version then material id. The entry is shown
			// read-only with its stored rows, and create01 is told to refresh through the IsClose
			// key.
			if(Session["content_create02"]!=null)
			{
				string[] strArgus = (string[])Session["content_create02"];
				Session["content_create02"]=null;

				this.txtVersion.Text=strArgus[0];
				this.txtId.Text=strArgus[1];

				this.txtId.ReadOnly=true;
				this.txtId.BackColor = Color.Silver;

				DisplaySelect(strArgus[0],strArgus[1]);

				Session.Add("IsClose","Colosed");
				JSUtil.SubmitForm(this, "top.frames['frame01'].create01");

				return;
			}
			#endregion

			#region 用鼠标点击多功能按钮
			//增加一个隐刺字段,判断是不是已经弹出了选择框
			switch(Hidden1.Value)
			{
				case "clicked":
					Hidden1.Value="getvalue";
					// The picker lists only materials whose control record has planned flag 'M' or
					// planning method 'MPS' and whose use status is not '4'. The 购制 codes are
					// turned into display labels.
					string sqlClear = "SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_控制档案.规划料品 = 'M' OR 物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_控制档案.使用状态 <> '4') ";
					Session.Add("materpublicselect",sqlClear);
					JSUtil.OpenDialog(this,"../MpsParameter/materpublic.aspx",680,480,"create03");
					break;
				case "getvalue":
					// Resetting the field ends the picker cycle whether or not a material came
					// back.
					Hidden1.Value=null;
					if(Session["publicMaterID"]!=null)
					{
						this.txtId.Text=Session["publicMaterID"].ToString();
						Session["publicMaterID"]=null;
						// Short-circuit order matters: the repeat check runs only for a valid
						// material. Both checks alert and clear txtId on failure, and on success
						// create01 is told through CheckArgs_create03.
						if(IsAvailableMater()&&!IsRepeatMater())
						{
							Session.Add("CheckArgs_create03","sucess");
							JSUtil.SubmitForm(this, "top.frames['frame01'].create01");
						}
					}
					break;
			}
			#endregion

			#region 查看从create01传过来的参数
			// Each case clears the command key first, so a refresh or a later post back does not
			// run it again.
			if(Session["EventArgs_create03"]!=null)
			{
				switch(Session["EventArgs_create03"].ToString())
				{
					case "Add":
						Session["EventArgs_create03"]=null;
						txtId.ReadOnly=false;
						this.txtId.BackColor = Color.White;
						this.txtId.Text=null;
						// A new entry starts with the current forecast version from the parameter
						// table, an editable id and an empty grid.
						this.txtVersion.Text=Version();
						VirtualBind();
						break;
					case "AddRow":
						Session["EventArgs_create03"]=null;
						txtId.ReadOnly=true;
						this.txtId.BackColor = Color.Silver;
						// The grid is saved before a row is added. If validation or saving fails,
						// no row is added and the user's edits stay on screen.
						if(SaveData()==false)
							return;
						AddOneRow();
						break;
					case "CutRow":
						Session["EventArgs_create03"]=null;
						txtId.ReadOnly=true;
						this.txtId.BackColor = Color.Silver;
						// The last grid row is removed from the database and the grid is reloaded
						// from storage.
						DeleteOneRow();
						DisplaySelect(txtVersion.Text,txtId.Text);
						break;
					case "Save":
						Session["EventArgs_create03"]=null;
						txtId.ReadOnly=true;
						this.txtId.BackColor = Color.Silver;
						if(SaveData()==false)
							return;
						// After a successful save, the version is passed to create02 through
						// Session and that frame is resubmitted.
						Session.Add("Version_create03",txtVersion.Text);
						JSUtil.SubmitForm(this, "top.frames['frame02'].create02");
						break;
					case "Edit":
						Session["EventArgs_create03"]=null;
						// Editing is refused when any grid row is closed or missing in the
						// database, and create01 is told to close the entry.
						if(IsClose()==true)
						{
							Session.Add("IsClose","Colosed");
							JSUtil.SubmitForm(this, "top.frames['frame01'].create01");
							return;
						}
						txtId.ReadOnly=true;
						this.txtId.BackColor = Color.Silver;
						break;
					case "Delete":
						Session["EventArgs_create03"]=null;
						if(IsClose()==true)
						{
							Session.Add("IsClose","Colosed");
							JSUtil.SubmitForm(this, "top.frames['frame01'].create01");
							return;
						}
						this.Delete();
						break;
				}		
			}
			#endregion
		}
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit raises Init, so create03_Init is attached in
		/// time to build the grid columns on every request.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.txtId.TextChanged += new System.EventHandler(this.txtId_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.create03_Init);

		}
		#endregion

		#region 绑定表格数据
		/// <summary>
		/// Column names match the DataField names used in create03_Init, so binding this empty
		/// table yields headers and no rows.
		/// </summary>
		private void VirtualBind()
		{
			DataTable myTable = new DataTable();
			myTable.Columns.Add("行号", typeof(Int32));
			myTable.Columns.Add("起始日期", typeof(Int32));
			myTable.Columns.Add("结束日期", typeof(string));
			myTable.Columns.Add("预测数量", typeof(string));
			myTable.Columns.Add("均化类型", typeof(string));
			myTable.Columns.Add("状态", typeof(string));
			DataGridPro1.DataSource = myTable;
			DataGridPro1.DataBind();
		}
		#endregion

		#region 表体操作
		/// <summary>
		/// 取预测版本
		/// </summary>
		/// <returns></returns>
		private string Version()
		{
			string version=null;
			SqlConnection myConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand myCommand = new SqlCommand(null,myConnection);
			myConnection.Open();
			// There is no filter, so the version comes from the first row read. If the table is
			// empty, null is returned.
			myCommand.CommandText="SELECT 预测版本 FROM 计划管理_计划参数";
			SqlDataReader myReader = myCommand.ExecuteReader();
			if(myReader.Read())
			{
				version=myReader["预测版本"].ToString();
			}
			myConnection.Close();
			return version;
		}

		/// <summary>
		/// 是否是规划件
		/// </summary>
		/// <returns></returns>
		private bool IsAvailableMater()
		{
			// True only when a control record exists for txtId and its planning method is "MPS" or
			// its planned flag is "M".
			bool cRtn = false;
			//连接数据库
			SqlConnection myCon=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand myCmd=new SqlCommand(null,myCon);
			myCon.Open();
			myCmd.Parameters.Add(new SqlParameter("@id",SqlDbType.NVarChar,20));
			myCmd.Parameters["@id"].Value=this.txtId.Text;
			myCmd.CommandText="SELECT 计划方法, 规划料品, 物料编号 FROM 物料档案_控制档案 WHERE (物料编号 = @id)";
			SqlDataReader myReader=myCmd.ExecuteReader();
			if(myReader.Read())
			{
				if(myReader["计划方法"].Equals("MPS")||myReader["规划料品"].Equals("M"))
					cRtn=true;
				else
					cRtn=false;
			}
			else
				cRtn=false;
			myCon.Close();
			
			#region 验证物品是否合法
			// The alert and the clearing happen here, so callers only need the return value.
			if(cRtn==false)
			{
				JSUtil.Alert(this,"物品必须是规划品或MPS件!");
				this.txtId.Text=null;
			}
			#endregion
			
			return cRtn;
		}

		/// <summary>
		/// 是否是重复资料
		/// </summary>
		/// <returns></returns>
		private bool IsRepeatMater()
		{
			// True when the version already has at least one forecast row for this material. In
			// that case the id is cleared and an alert is shown.
			bool cRtn = false;
			//连接数据库
			SqlConnection myCon=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand myCmd=new SqlCommand(null,myCon);
			myCon.Open();
			myCmd.Parameters.Add(new SqlParameter("@id",SqlDbType.NVarChar,20));
			myCmd.Parameters["@id"].Value=this.txtId.Text;
			myCmd.Parameters.Add(new SqlParameter("@version",SqlDbType.NVarChar,9));
			myCmd.Parameters["@version"].Value=this.txtVersion.Text;
			myCmd.CommandText="SELECT COUNT(*) AS 行数 FROM 计划管理_产品预测 WHERE (预测版本 = @version) AND (物料编号 = @id)";
			SqlDataReader myReader=myCmd.ExecuteReader();
			if(myReader.Read())
			{
				if(Convert.ToInt32(myReader["行数"])>0)
				{
					cRtn=true;
					this.txtId.Text=null;
					JSUtil.Alert(this,"资料重复!");
				}
			}
			myCon.Close();
			
			return cRtn;
		}

		/// <summary>
		/// 表体是否有确认或者完成记录
		/// </summary>
		private bool IsClose()
		{
			// Checks each grid row in the database. It stops with true at the first row whose
			// status is "CL" (with an alert) or at the first row not found (no alert). An empty
			// grid returns false.
			bool cRtn = false;
			SqlConnection myCon=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand myCmd=new SqlCommand(null,myCon);
			myCon.Open();
			// 从第一行开始更新
			for(int i=0;i < DataGridPro1.theDataGrid.Items.Count;i++)
			{	
				int row=int.Parse(DataGridPro1.theDataGrid.Items[i].Cells[0].Text);
				
				myCmd.Parameters.Clear();
				myCmd.Parameters.Add(new SqlParameter("@version",SqlDbType.NVarChar,9));
				myCmd.Parameters["@version"].Value=this.txtVersion.Text;
				myCmd.Parameters.Add(new SqlParameter("@part",SqlDbType.NVarChar,20));
				myCmd.Parameters["@part"].Value=this.txtId.Text.Trim();
				myCmd.Parameters.Add(new SqlParameter("@seq",SqlDbType.Int));
				myCmd.Parameters["@seq"].Value=row;
				myCmd.CommandText="SELECT 状态 FROM 计划管理_产品预测 WHERE 预测版本=@version AND 物料编号=@part AND 行号=@seq";
				SqlDataReader myReader=myCmd.ExecuteReader();
				if(myReader.Read())
				{
					if(myReader["状态"].Equals("CL"))
					{
						cRtn=true;
						JSUtil.Alert(this,"本资料已确认或关闭,不可修改和删除!");
						break;
					}
				}
				else
				{
					cRtn=true;
					break;
				}
				// The reader is closed before the next iteration because the connection is reused
				// for the next query.
				myReader.Close();
			}
			myCon.Close();
			return cRtn;
		}

		/*保存数据*/
		private bool SaveData()
		{
			// Validation runs before any write. Each row is then upserted inside one transaction:
			// an UPDATE by version, material and row number, and an INSERT when no row matched.
			// Example: if the grid holds rows 1 and 2 but only row 1 is stored, row 1 is updated
			// and row 2 is inserted.
			if(CheckDataGrid()==false)
				return false;
			bool bResult = true;
				
			SqlConnection myConnection=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand myCommand=new SqlCommand(null,myConnection);
			myConnection.Open();
			SqlTransaction myTran;
			myTran= myConnection.BeginTransaction();   
			myCommand.Transaction=myTran;   
			myCommand.CommandType=CommandType.Text;   

			try
			{
                //从第一行开始更新
				for( int i=0 ; i < DataGridPro1.theDataGrid.Items.Count ; i++ )
				{	
					myCommand.Parameters.Clear();
					myCommand.Parameters.Add("@version",SqlDbType.NVarChar,9);
					myCommand.Parameters.Add("@part",SqlDbType.NVarChar,20);
					myCommand.Parameters.Add("@seq",SqlDbType.Int);
					myCommand.Parameters.Add("@sdate",SqlDbType.DateTime);
					myCommand.Parameters.Add("@edate",SqlDbType.DateTime);
					myCommand.Parameters.Add("@qty",SqlDbType.Decimal);
					myCommand.Parameters.Add("@avgtype",SqlDbType.Char);
					myCommand.Parameters["@version"].Value=this.txtVersion.Text.Trim();
					myCommand.Parameters["@part"].Value=this.txtId.Text.Trim();
					myCommand.Parameters["@seq"].Value=int.Parse(DataGridPro1.theDataGrid.Items[i].Cells[0].Text);
					myCommand.Parameters["@sdate"].Value=DateTime.Parse(((TextBox)DataGridPro1.theDataGrid.Items[i].Cells[1].Controls[0]).Text);
					myCommand.Parameters["@edate"].Value=DateTime.Parse(((TextBox)DataGridPro1.theDataGrid.Items[i].Cells[2].Controls[0]).Text);
					myCommand.Parameters["@qty"].Value=decimal.Parse(((TextBox)DataGridPro1.theDataGrid.Items[i].Cells[3].Controls[0]).Text);
					myCommand.Parameters["@avgtype"].Value=((DropDownList)DataGridPro1.theDataGrid.Items[i].Cells[4].Controls[0]).SelectedItem.Value;
					myCommand.CommandText="UPDATE 计划管理_产品预测 SET 起始日期=@sdate, 结束日期=@edate, 预测数量=@qty,均化类型=@avgtype WHERE 预测版本=@version AND  物料编号=@part AND 行号=@seq";
					if(myCommand.ExecuteNonQuery()==0)
					{
						// New rows start with status 'OP', which is the only status DeleteOneRow
						// removes.
						myCommand.CommandText="INSERT INTO 计划管理_产品预测(预测版本,工厂车间,物料编号,行号,起始日期,结束日期,预测数量,状态,均化类型 ) VALUES( @version, '********', @part, @seq, @sdate, @edate, @qty, 'OP', @avgtype )";
						myCommand.ExecuteNonQuery();
					}
				}
				//提交
				myTran.Commit();
			}
			catch (Exception e) 
			{
				// A failing rollback is swallowed so that the original exception text still
				// reaches the alert.
				try
				{
					myTran.Rollback();
				}
				catch
				{}
				bResult = false;
				JSUtil.Alert(this,"保存数据不成功!\n"+e.ToString());
			}

			//均化
			myCommand.Parameters.Clear();
			// The averaging procedure gets the same trimmed material id as both of its parameters.
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.CommandText = "[pr_average0101]";
			//创建变量以及赋值
			myCommand.Parameters.Add("@v_spart", SqlDbType.NVarChar,20);
			myCommand.Parameters.Add("@v_epart", SqlDbType.NVarChar,20);
			myCommand.Parameters["@v_spart"].Value=this.txtId.Text.Trim();
			myCommand.Parameters["@v_epart"].Value=this.txtId.Text.Trim();
			myCommand.ExecuteNonQuery();
							   	
			myConnection.Close();
			return bResult;
		}

		/// <summary>
		/// 显示表体
		/// </summary>
		/// <param name="version"></param>
		/// <param name="part"></param>
		private void DisplaySelect(string version,string part)
		{
			SqlConnection myConnection=new SqlConnection((ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]));
			SqlCommand myCommand=new SqlCommand(null,myConnection);
			myConnection.Open();
			myCommand.Parameters.Clear();
			myCommand.Parameters.Add("@version",SqlDbType.NVarChar,9);
			myCommand.Parameters.Add("@part",SqlDbType.NVarChar,20);
			myCommand.Parameters["@version"].Value=version;
			myCommand.Parameters["@part"].Value=part;
			myCommand.CommandText="SELECT 预测版本, 物料编号, 行号, 起始日期, 结束日期, 预测数量, 状态, 均化类型 FROM 计划管理_产品预测 WHERE 预测版本=@version AND 物料编号=@part ORDER BY 行号";
			try
			{
				// The reader is bound directly, and load errors are shown as an alert instead of
				// being thrown.
				DataGridPro1.DataSource=myCommand.ExecuteReader();
				DataGridPro1.DataBind();
			}
			catch(Exception e)
			{
				JSUtil.Alert(this,"取数据不成功!\n"+e.ToString());
			}
			myConnection.Close();
		}
			
		/// <summary>
		/// 附加一条记录
		/// </summary>
		private void AddOneRow()
		{
			SqlConnection myConnection=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand myCommand=new SqlCommand(null,myConnection);
			SqlDataAdapter myAdapter=new SqlDataAdapter();//定义一个适配器
			DataTable dtTemp = new DataTable();
			myConnection.Open();

			myCommand.Parameters.Add("@version",SqlDbType.NVarChar,9);
			myCommand.Parameters.Add("@part",SqlDbType.NVarChar,20);
			myCommand.Parameters["@version"].Value=this.txtVersion.Text.Trim();
			myCommand.Parameters["@part"].Value=this.txtId.Text.Trim();
			myCommand.CommandText="SELECT 预测版本, 物料编号, 行号, 起始日期, 结束日期, 预测数量, 状态, 均化类型 FROM 计划管理_产品预测 WHERE 预测版本=@version AND 物料编号=@part ORDER BY 行号";
			myAdapter.SelectCommand=myCommand;
			try
			{
				myAdapter.Fill(dtTemp);
			}
			catch(Exception e)
			{
				myConnection.Close();
				JSUtil.Alert(this,"取数据不成功!\n"+e.ToString());
				return;
			}
			myConnection.Close();
			// Example: with three stored rows the new row gets number 4. The new row has no dates
			// or quantity, status "OP" and averaging type "N", and exists only in the grid until a
			// later save.
			int newSeq=dtTemp.Rows.Count+1;
			dtTemp.Rows.Add(new object[]{this.txtVersion.Text.Trim(),this.txtId.Text.Trim(), newSeq,null,null,null,"OP","N"});
			DataGridPro1.DataSource=dtTemp;
			DataGridPro1.DataBind();		
		}

		/// <summary>
		/// 删除一条记录
		/// </summary>
		private void DeleteOneRow()
		{
			int temp=0;
			// With fewer than two rows nothing happens, so at least one row always stays.
			if((temp=DataGridPro1.theDataGrid.Items.Count)<2)
				return;

			SqlConnection myConnection=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand myCommand=new SqlCommand(null,myConnection);			
			myConnection.Open();
			myCommand.Parameters.Add("@version",SqlDbType.NVarChar,9);
			myCommand.Parameters.Add("@part",SqlDbType.NVarChar,20);
			myCommand.Parameters.Add("@seq",SqlDbType.Int);
			myCommand.Parameters["@version"].Value=txtVersion.Text.Trim();
			myCommand.Parameters["@part"].Value=txtId.Text.Trim();
			myCommand.Parameters["@seq"].Value=int.Parse(DataGridPro1.theDataGrid.Items[temp-1].Cells[0].Text);
			// Only rows with status 'OP' are removed. For any other status, zero rows are
			// affected, yet the averaging step below still runs.
			myCommand.CommandText="DELETE FROM 计划管理_产品预测 WHERE 预测版本=@version AND 物料编号=@part AND 行号=@seq AND 状态='OP'";
			myCommand.ExecuteNonQuery();
			
			//均化
			myCommand.Parameters.Clear();
			myCommand.CommandType = CommandType.StoredProcedure;
			myCommand.CommandText = "[pr_average0101]";
			//创建变量以及赋值
			myCommand.Parameters.Add("@v_spart", SqlDbType.NVarChar,20);
			myCommand.Parameters.Add("@v_epart", SqlDbType.NVarChar,20);
			myCommand.Parameters["@v_spart"].Value=this.txtId.Text.Trim();
			myCommand.Parameters["@v_epart"].Value=this.txtId.Text.Trim();
			myCommand.ExecuteNonQuery();
            
			myConnection.Close();
		}

		/// <summary>
		/// 删除表体和单头
		/// </summary>
		private bool Delete()
		{
			// Removes every forecast row for this version and material and then runs averaging. On
			// success it tells create02 and resets the form; on failure it alerts and returns
			// false.
			SqlConnection myConnection=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand myCommand=new SqlCommand(null,myConnection);
			myConnection.Open();
			try
			{
				myCommand.Parameters.Add("@version",SqlDbType.NVarChar,9);
				myCommand.Parameters.Add("@part",SqlDbType.NVarChar,20);
				myCommand.Parameters["@version"].Value=txtVersion.Text.Trim();
				myCommand.Parameters["@part"].Value=txtId.Text.Trim();
				myCommand.CommandText="DELETE FROM 计划管理_产品预测 WHERE 预测版本=@version AND 物料编号=@part";
				myCommand.ExecuteNonQuery();
						
				//均化
				myCommand.Parameters.Clear();
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.CommandText = "[pr_average0101]";
				//创建变量以及赋值
				myCommand.Parameters.Add("@v_spart", SqlDbType.NVarChar,20);
				myCommand.Parameters.Add("@v_epart", SqlDbType.NVarChar,20);
				myCommand.Parameters["@v_spart"].Value=this.txtId.Text.Trim();
				myCommand.Parameters["@v_epart"].Value=this.txtId.Text.Trim();
				myCommand.ExecuteNonQuery();
			}
			catch(Exception evtArgs)
			{
				myConnection.Close();
				JSUtil.Alert(this, "删除不成功!\n"+evtArgs.ToString());
				return false;
			}
			myConnection.Close();
			Session.Add("Version_create03",this.txtVersion.Text);
			JSUtil.SubmitForm(this, "top.frames['frame02'].create02");	
			VirtualBind();
			this.txtId.Text=null;
			txtId.ReadOnly=true;
			this.txtId.BackColor = Color.Silver;
			return true;
		}
		#endregion

		#region 文本校验
		/// <summary>
		/// 检查数据,返回字段,不正确的表体所在行
		/// </summary>
		private bool CheckDataGrid()
		{
			// Stops at the first bad row and alerts with its one-based number. A parse failure in
			// either date or in the quantity gives the format message. Equal start and end dates
			// pass, and a quantity of 0 fails.
			bool ISSUCCESS=true;
			for(int i=0;i < DataGridPro1.theDataGrid.Items.Count;i++)
			{
				try
				{
					DateTime start=DateTime.Parse(((TextBox)DataGridPro1.theDataGrid.Items[i].Cells[1].Controls[0]).Text);
					DateTime end=DateTime.Parse(((TextBox)DataGridPro1.theDataGrid.Items[i].Cells[2].Controls[0]).Text);
					decimal quntity=decimal.Parse(((TextBox)DataGridPro1.theDataGrid.Items[i].Cells[3].Controls[0]).Text);
					if(start.CompareTo(end)>0)
					{
						ISSUCCESS=false;
						JSUtil.Alert(this,Convert.ToString(i+1)+"行\t结束日期不可小于开始日期");
						break;
					}
					if(quntity<=0)
					{
						ISSUCCESS=false;
						JSUtil.Alert(this,Convert.ToString(i+1)+"行\t数量不可小于零");
						break;
					}
				}
				catch
				{
					ISSUCCESS=false;
					JSUtil.Alert(this,Convert.ToString(i+1)+"行\t输入格式不正确");
					break;
				}
			}
			return ISSUCCESS;
		}
		#endregion

		/// <summary>
		/// Typing an id runs the same checks as picking one, then notifies create01.
		/// </summary>
		private void txtId_TextChanged(object sender, System.EventArgs e)
		{
			if(IsAvailableMater()&&!IsRepeatMater())
			{
				Session.Add("CheckArgs_create03","sucess");
				JSUtil.SubmitForm(this, "top.frames['frame01'].create01");
			}
		}

		//初始化表格
		private void create03_Init(object sender, System.EventArgs e)
		{
			// Columns are added on every Init because added columns are not restored from view
			// state, and the grid items need them before post back data is read.
			DataGridPro1.DisplayArrowMark=true;
			DataGridPro1.bAllowMultiSelection=false;
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.Top=80;
			DataGridPro1.Height=0;
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Bottom;

			BoundColumn TempBoundColumn;

			//构造附注
			string[,] isAvgDataSource={
										  {"不均化","N"},{"周均化","W"},{"月均化","M"}
									  };

			//行号
			TempBoundColumn=new BoundColumn();
			TempBoundColumn.HeaderText="行号";
			TempBoundColumn.DataField="行号";
			TempBoundColumn.HeaderStyle.CssClass="MustFillItem";
			DataGridPro1.theDataGrid.Columns.Add(TempBoundColumn);

			//起始日期
			TemplateColumn tempTemplateColumn;
			tempTemplateColumn=new TemplateColumn();
			tempTemplateColumn.HeaderText="起始日期";
			tempTemplateColumn.ItemTemplate=new CTemplateTextboxColumn("起始日期",true,false);
			DataGridPro1.theDataGrid.Columns.AddAt(1,tempTemplateColumn);

			//结束日期
			tempTemplateColumn=new TemplateColumn();
			tempTemplateColumn.HeaderText="结束日期";
			tempTemplateColumn.ItemTemplate=new CTemplateTextboxColumn("结束日期",true,false);
			DataGridPro1.theDataGrid.Columns.AddAt(2,tempTemplateColumn);

			//预测数量
			tempTemplateColumn=new TemplateColumn();
			tempTemplateColumn.HeaderText="预测数量";
			tempTemplateColumn.ItemTemplate=new CTemplateTextboxColumn("预测数量");
			DataGridPro1.theDataGrid.Columns.AddAt(3,tempTemplateColumn);

			//均化类型
			tempTemplateColumn=new TemplateColumn();
			tempTemplateColumn.HeaderText="均化类型";
			// The drop-down offers the display/value pairs defined above, and the selected value
			// is what SaveData stores as @avgtype.
			tempTemplateColumn.ItemTemplate=new CTemplateDataListColumn("均化类型",isAvgDataSource);
			DataGridPro1.theDataGrid.Columns.AddAt(4,tempTemplateColumn);

			//状态
			TempBoundColumn=new BoundColumn();
			TempBoundColumn.HeaderText="状态";
			TempBoundColumn.DataField="状态";
			DataGridPro1.theDataGrid.Columns.AddAt(5,TempBoundColumn);
		}

		/// <summary>
		/// Repeats the checks of txtId_TextChanged.
		/// </summary>
		private void txtId_TextChanged_1(object sender, System.EventArgs e)
		{
			if(IsAvailableMater()&&!IsRepeatMater())
			{
				Session.Add("CheckArgs_create03","sucess");
				JSUtil.SubmitForm(this, "top.frames['frame01'].create01");
			}
		}
	}
}
