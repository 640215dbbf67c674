/*
 * Shows materials that have exception supply/demand rows, filtered by supply type, a material
 * number range, exception rules and an optional cutoff date. Each request first rebuilds the SQL
 * objects in PrepareSqlOperation. Page_Load then runs a small state machine on Hidden1 that opens
 * the date or material picker and, on the following postback, copies the choice from session into
 * a text box. When session key queryold01 holds "Disp", SelectData fills two tables, materials
 * first and then their supply/demand rows. BindData then flags, prunes and relates those rows
 * before binding the surviving materials to DataGridPro1.
 */
namespace brametra.PlanManage.MrpManage
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using brametra.CustomControl;
	using System.Data.SqlClient;
	using CrystalDecisions.CrystalReports.Engine;
	using CrystalDecisions.Web;
	using CrystalDecisions.Shared;
	using System.Configuration;

	/// <summary>
	/// query 的摘要说明。
	/// </summary>
	public class querynew02 : System.Web.UI.Page
	{
		/// <summary>
		/// Recreated by PrepareSqlOperation on every request; all commands share theSqlConnection
		/// and hang off theSqlDataAdapter.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand;
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand;
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand;
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand;
		protected System.Data.SqlClient.SqlConnection theSqlConnection;
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter;

		/// <summary>
		/// Holds 物料档案_基本档案 as Tables[0] and 计划管理_供需展开 as Tables[1], in the order SelectData fills
		/// them; BindData relies on that order.
		/// </summary>
		protected System.Data.DataSet theDataSet;
		/// <summary>
		/// 变量
		/// </summary>
		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.CheckBoxList CheckBoxList1;
		/// <summary>
		/// Carries picker state between postbacks: a value ending in "clicked" opens a dialog,
		/// while a bare "date", "start" or "end" reads the choice back from session.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtStart;
		protected System.Web.UI.WebControls.TextBox txtEnd;
		protected System.Web.UI.WebControls.CheckBoxList CheckBoxList2;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.DateTime DateValue;
		/// <summary>
		/// Parsed from txtDate in BindData; while CheckBox1 is unchecked it stays
		/// DateTime.MinValue, so the 审核日期 &lt; DateEnd test never flags a row.
		/// </summary>
		protected System.DateTime DateEnd;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// base.OnInit raises Init, so it must follow InitializeComponent, which attaches
			// querynew02_Init; reversed, the grid columns would never be added.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.CheckBox1.CheckedChanged += new System.EventHandler(this.CheckBox1_CheckedChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.querynew02_Init);

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{		
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				// An empty three-column table lets the grid show its headers before any query has
				// run.
				VirtualBind();
			}

			// Runs on every request, postbacks included, because the SQL objects live only for one
			// request and SelectData needs them.
			PrepareSqlOperation();
			this.txtStart.Attributes.Add("ondblclick" ,"dblclick1()")  ;
			this.txtEnd.Attributes.Add("ondblclick"   ,"dblclick2()")  ;
			this.txtDate.Attributes.Add("ondblclick"   ,"dblclick3()")  ;

			// Example: a postback carrying "startclicked" sets "start" and opens mater.aspx; the
			// next postback carrying "start" copies Session["ChooseMaterNo"] into txtStart, clears
			// it and returns before any query.
			switch(Hidden1.Value)
			{
				case "dateclicked":             
					this.Hidden1.Value = "date";
					JSUtil.OpenDialog(this,"../MrpSource/date.aspx",230,215, "top.frames['frame02'].querynew02");
					break;
				case "date":
					this.Hidden1.Value =null;
					if(Session["ChooseDate"] != null)
					{ 
						txtDate.Text = Session["ChooseDate"].ToString();
						Session["ChooseDate"] = null;		
						// Returning here skips the query check below, so a pending query flag
						// waits for a later request.
						return;
					}
					break;
				case "startclicked":
					this.Hidden1.Value = "start";
					JSUtil.OpenDialog(this,"../MrpSource/mater.aspx",680,480,"top.frames['frame02'].querynew02");
					break;
				case "start":
					this.Hidden1.Value=null;
					if(Session["ChooseMaterNo"] != null)
					{ 
						txtStart.Text = Session["ChooseMaterNo"].ToString();
						Session["ChooseMaterNo"] = null;	
						return;
					}
					break;
				case "endclicked":
					this.Hidden1.Value = "end";
					// Start and end share the material picker and the ChooseMaterNo key; only
					// Hidden1 decides which box gets the value.
					JSUtil.OpenDialog(this,"../MrpSource/mater.aspx",680,480,"top.frames['frame02'].querynew02");
					break;
				case "end":
					this.Hidden1.Value=null;
					if(Session["ChooseMaterNo"] != null)
					{ 
						txtEnd.Text = Session["ChooseMaterNo"].ToString();
						Session["ChooseMaterNo"] = null;	
						return;
					}
					break;
				default:
					this.Hidden1.Value=null;
					break;
			}		



			// The flag is cleared before querying, so it triggers one search only.
			if((Session["queryold01"]!=null)&&(Session["queryold01"].Equals("Disp")))
			{
				Session["queryold01"]=null;


				// -1 means SelectData has already shown an alert, so binding is skipped.
				if(SelectData()==-1) return;
				BindData();
			}


 		
		}
		private void PrepareSqlOperation()
		{
			this.theSqlConnection = new System.Data.SqlClient.SqlConnection();
			this.theDataSet = new System.Data.DataSet();
			this.theSqlSelectCommand = new System.Data.SqlClient.SqlCommand();
			this.theSqlInsertCommand = new System.Data.SqlClient.SqlCommand();
			this.theSqlDeleteCommand = new System.Data.SqlClient.SqlCommand();
			this.theSqlUpdateCommand = new System.Data.SqlClient.SqlCommand();
			this.theSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter();

			this.theSqlConnection.ConnectionString = ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			this.theDataSet.CaseSensitive=true;

			this.theSqlSelectCommand.Connection = this.theSqlConnection;
			this.theSqlInsertCommand.Connection= this.theSqlConnection;
			this.theSqlDeleteCommand.Connection= this.theSqlConnection;
			this.theSqlUpdateCommand.Connection= this.theSqlConnection;			

			this.theSqlDataAdapter.SelectCommand = this.theSqlSelectCommand;
			this.theSqlDataAdapter.InsertCommand = this.theSqlInsertCommand;
			this.theSqlDataAdapter.DeleteCommand = this.theSqlDeleteCommand;
			this.theSqlDataAdapter.UpdateCommand = this.theSqlUpdateCommand;

		}
		private void CheckBox1_CheckedChanged(object sender, System.EventArgs e)
		{
			if(CheckBox1.Checked) 
			{
				txtDate.Enabled = true ;
				txtDate.BackColor = Color.White;
			}
			else 
			{
				txtDate.Text = null;
				txtDate.BackColor =Color.Silver  ;
				txtDate.Enabled = false;
			}
		}
		private int SelectData()
		{
			string strSql;

			// Every slot starts as "N", and j is the same array. Each selected supply-type item
			// overwrites its own slot, e.g. items 0 and 2 with values P and M give {P, N, M, N}
			// for @Supply0..@Supply3.
			string[] i = {"N","N","N","N"};
			string[] j = i;
			for (int k=0; k<CheckBoxList1.Items.Count;k++)
				if(CheckBoxList1.Items[k].Selected)
				{
					j[k] = CheckBoxList1.Items[k].Value;
				}
			this.theSqlConnection.Open();
			strSql = "SELECT 冻结日期 FROM 计划管理_排程参数 WHERE (关键字 = '2')";
			theSqlSelectCommand.CommandText = strSql;
			SqlDataReader myReader =theSqlSelectCommand.ExecuteReader();

			// The freeze date is read when CheckBox1 is checked or the second exception rule is
			// selected. Otherwise DateValue stays DateTime.MinValue, so the date-window test in
			// BindData can never match.
			if(this.CheckBox1.Checked || this.CheckBoxList2.Items[1].Selected)
			{
				// A missing row for key '2' counts as a failure and ends the query with -1.
				if(myReader.Read())
				{
					try
					{
						DateValue = DateTime.Parse(myReader["冻结日期"].ToString());

					}
					catch(Exception systemex)
					{
						myReader.Close();
						this.theSqlConnection.Close();
						JSUtil.Alert(this, "取数据不成功\n"+systemex.ToString());
						return(-1);
					}
				}
				else
				{
					myReader.Close();
					this.theSqlConnection.Close();
					JSUtil.Alert(this, "取数据不成功\n");
					return(-1);
				}
				
			}
		
			// Closed here so the adapter opens and closes the connection itself around each Fill.
			myReader.Close();
			this.theSqlConnection.Close();
			// Keeps distinct materials of the chosen supply types whose supply/demand rows have
			// types 0–4, whose planning method is not MPS, and whose numbers fall in the inclusive
			// start–end range; 购制 is aliased to 供应形态 for relabelling in BindData.
			strSql = "SELECT DISTINCT a.物料编号, a.物料名称, a.购制 AS 供应形态 FROM 物料档案_基本档案 a INNER JOIN 计划管理_供需展开 b ON a.物料编号 = b.物料编号 INNER JOIN 物料档案_控制档案 ON b.物料编号 = 物料档案_控制档案.物料编号 WHERE (a.购制 IN (@Supply0, @Supply1, @Supply2, @Supply3)) AND (b.令单形态 IN ('0', '1', '2', '3', '4')) AND (物料档案_控制档案.计划方法 <> 'MPS') AND (a.物料编号 BETWEEN @Start AND @End)";
		
			theSqlSelectCommand.CommandText = strSql;
			theSqlSelectCommand.Parameters.Clear();
			theSqlSelectCommand.Parameters.Add("@Supply0", SqlDbType.VarChar).Value = j[0];
			theSqlSelectCommand.Parameters.Add("@Supply1", SqlDbType.VarChar).Value = j[1];
			theSqlSelectCommand.Parameters.Add("@Supply2", SqlDbType.VarChar).Value = j[2];
			theSqlSelectCommand.Parameters.Add("@Supply3", SqlDbType.VarChar).Value = j[3];
			theSqlSelectCommand.Parameters.Add("@Start", SqlDbType.VarChar).Value = txtStart.Text.Trim();
			theSqlSelectCommand.Parameters.Add("@End", SqlDbType.VarChar).Value = txtEnd.Text.Trim();

			try
			{
				this.theSqlDataAdapter.Fill(this.theDataSet, "物料档案_基本档案");			
			}
			catch(Exception systemex)
			{
				JSUtil.Alert(this, "取数据不成功\n"+systemex.ToString());
				return(-1);
			}

			// Same range and type filters but no supply-type test, reusing @Start and @End from
			// the parameters set above; 标志 starts as 'FALSE' for BindData to flip.
			strSql = "SELECT DISTINCT a.物料编号, a.令单形态, a.审核日期, a.供需日期, a.预测单号, a.预测行号, a.审核单号, a.审核行号, a.令单余量, a.上次数量, b.购制, a.备注, a.令单原量, a.重规划日,a.重规划量 ,'FALSE' AS 标志   FROM 计划管理_供需展开 a INNER JOIN 物料档案_控制档案 c ON a.物料编号 = c.物料编号 INNER JOIN 物料档案_基本档案 b ON c.物料编号 = b.物料编号 WHERE (a.令单形态 IN ('0', '1', '2', '3', '4')) AND (c.计划方法 <> 'MPS') AND (a.物料编号 BETWEEN @Start AND @End)"; 
			theSqlSelectCommand.CommandText = strSql;      
			try
			{
				// A failure here returns -1 even though Tables[0] is already filled.
				this.theSqlDataAdapter.Fill(this.theDataSet, "计划管理_供需展开");			
			}
			catch(Exception systemex)
			{
				JSUtil.Alert(this, "取数据不成功\n"+systemex.ToString());
				return(-1);
			}	
			return(0);
		}
		/// <summary>
		/// Flags supply/demand rows matching any selected rule, removes unflagged ones, then
		/// removes materials left without rows and binds the rest.
		/// </summary>
		private void BindData()
		{


				// With CheckBox1 checked, an empty or unparseable date stops binding with an
				// alert.
				if (this.CheckBox1.Checked)
			{
				
				try
				{
					DateEnd = DateTime.Parse(txtDate.Text);
				}
				catch
				{
					JSUtil.Alert(this,"输入的日期格式无效");
					return;				  
				}					
			}			

			foreach(DataRow theRow in theDataSet.Tables[1].Rows)
			{
				// Rules are ORed, since a match sets 标志 to TRUE and nothing resets it. This rule
				// flags types 0, 1 and 2, plus type 4 whose 审核日期 is before today.
				if (CheckBoxList2.Items[0].Selected)
				{
					if((theRow["令单形态"].Equals("0"))||(theRow["令单形态"].Equals("1"))||(theRow["令单形态"].Equals("2"))||((theRow["令单形态"].Equals("4"))&&(Convert.ToDateTime(theRow["审核日期"])<DateTime.Today)))
						theRow["标志"]="TRUE";
				}
				if (CheckBoxList2.Items[1].Selected)
				{
					// Type 2 needs 审核日期 within [today, DateValue]; e.g. today+3 with a freeze date
					// of today+7 is flagged, today+8 is not.
					if((theRow["令单形态"].Equals("0"))||((theRow["令单形态"].Equals("2"))&&(Convert.ToDateTime(theRow["审核日期"])>=DateTime.Today)&&(Convert.ToDateTime(theRow["审核日期"])<=DateValue)))
						theRow["标志"]="TRUE";

				}
				if (CheckBoxList2.Items[2].Selected)
				{
					// Flags type 2 rows whose 重规划日 is earlier than 供需日期, ignoring 重规划日 values on
					// or before 1900-01-01.
					if((theRow["令单形态"].Equals("0"))||(theRow["令单形态"].Equals("1"))||((theRow["令单形态"].Equals("2"))&&(Convert.ToDateTime(theRow["重规划日"])<Convert.ToDateTime(theRow["供需日期"]))&&(Convert.ToDateTime(theRow["重规划日"])>new DateTime(1900,1,1))))
						theRow["标志"]="TRUE";
				}
				if (CheckBoxList2.Items[4].Selected)
				{
					if((theRow["令单形态"].Equals("0"))||(theRow["令单形态"].Equals("1"))||((theRow["令单形态"].Equals("2"))&&(Convert.ToDateTime(theRow["重规划日"])>Convert.ToDateTime(theRow["供需日期"]))))
						theRow["标志"]="TRUE";
				}

				// Applies whatever rules are selected: any row with 审核日期 before the cutoff is
				// flagged.
				if(Convert.ToDateTime(theRow["审核日期"])<DateEnd)
					theRow["标志"]="TRUE";
			}
			foreach(DataRow theRow in theDataSet.Tables[1].Rows)
			{
				if(!theRow["标志"].Equals("TRUE"))
				{

					// Delete only marks the rows Fill left Unchanged as Deleted, so iterating Rows
					// stays valid; AcceptChanges below removes them.
					theRow.Delete();
				}
				
			}
			theDataSet.Tables[1].AcceptChanges();

				// Built after the prune so GetChildRows sees only flagged rows; false creates no
				// constraints, so rows need no matching parent.
				DataRelation dataRelation =  theDataSet.Relations.Add("Rls",   theDataSet.Tables["物料档案_基本档案"].Columns["物料编号"],  theDataSet.Tables["计划管理_供需展开"].Columns["物料编号"],false);		

				foreach(DataRow theRow in theDataSet.Tables["物料档案_基本档案"].Rows)
				{
					// Codes P, M, C and W become display labels; any other code stays as it is.
					switch (theRow["供应形态"].ToString().Trim())
					{
						case "P":
							theRow["供应形态"] = "采购";
							break;
						case "M":
							theRow["供应形态"] = "自制";
							break;
						case "C":
							theRow["供应形态"] = "成品";
							break;
						case "W":
							theRow["供应形态"] = "委外";	
							break;
						default:
							break;
					}

					if(theRow.GetChildRows(dataRelation).Length==0)
					{
				
						theRow.Delete();
				 
					}
				
				}
			
			theDataSet.Tables[0].AcceptChanges();
			// With nothing left, the page alerts and returns without rebinding the grid.
			if(theDataSet.Tables[0].Rows.Count==0)
			{
				JSUtil.Alert(this,"无资料");
				return;
			}
			DataGridPro1.DataSource = this.theDataSet.Tables[0];
			DataGridPro1.DataBind();
		}

		private void VirtualBind()
		{
			DataTable theDataSource = new DataTable();

			string[] array = {"物料编号","物料名称","供应形态"};
			for(int i=0;i<array.Length;i++)
			{
				theDataSource.Columns.Add(array[i]);
			}
			DataGridPro1.DataSource = theDataSource;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Runs at Init on every request: it turns selection off, sets the layout and adds one
		/// bound column per field, each headed by its own name. These names must match Tables[0]
		/// and VirtualBind's table.
		/// </summary>
		private void querynew02_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.bAllowMultiSelection=false;
			this.DataGridPro1.bAllowSelection =false;

			this.DataGridPro1.Top=80;
			this.DataGridPro1.Height=0;
			this.DataGridPro1.Align=DataGridPro.GridAlign.Bottom;

			BoundColumn theBoundColumn;
			string[] DataFields ={"物料编号","物料名称","供应形态"};
			for(int i=0;i<DataFields.Length;i++)
			{
				theBoundColumn = new BoundColumn();
				theBoundColumn.HeaderText = DataFields[i];
				theBoundColumn.DataField = DataFields[i];
				this.DataGridPro1.theDataGrid.Columns.Add(theBoundColumn);

			}
		}
	}
}
