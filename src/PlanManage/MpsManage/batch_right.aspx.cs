/*
 * Applies one set of control values to a batch of materials on postback, after validating the
 * form. SaveContent reads the range and filter from the session "hashCondition" table, then loads
 * the matching control records and overwrites their fields with the form values. It saves them
 * through command-builder commands, then sets safety stock on the quantity records linked to those
 * control rows and saves those too. Finally it shows both row counts and writes a log entry. The
 * commands are rebuilt before each save because each builder works from the select text in use at
 * that moment.
 */
namespace brametra.PlanManage.MpsManage{
	using System;

	using System.Collections;

	using System.Data;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class batch_right : System.Web.UI.Page {

		#region 自动生成的代码
		protected SqlCommand theSqlSelectCommand = new SqlCommand();
		protected SqlCommand theSqlInsertCommand = new SqlCommand();
		protected SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected SqlCommand theSqlUpdateCommand = new SqlCommand();
		protected SqlConnection theSqlConnection = new SqlConnection();
		protected SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();

		protected DataSet theDataSet = new DataSet();
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.TextBox TextBox6;
		protected System.Web.UI.WebControls.TextBox TextBox7;
		protected System.Web.UI.WebControls.TextBox TextBox8;
		protected System.Web.UI.WebControls.TextBox TextBox9;
		protected System.Web.UI.WebControls.TextBox TextBox10;
		protected System.Web.UI.WebControls.TextBox txtMax;
		protected System.Web.UI.WebControls.TextBox txtBase;
		protected System.Web.UI.WebControls.TextBox txtNeed;
		protected System.Web.UI.WebControls.TextBox txtSafe;
		protected System.Web.UI.WebControls.TextBox txtMin;
		protected System.Web.UI.WebControls.TextBox txtPre;
		protected System.Web.UI.WebControls.TextBox txtPlan;
		protected System.Web.UI.WebControls.DropDownList ddlUse;
		protected System.Web.UI.WebControls.DropDownList ddlOver;
		protected System.Web.UI.WebControls.CheckBox chkSafe;
		protected System.Web.UI.WebControls.CheckBox chkSO;
		protected System.Web.UI.WebControls.TextBox TextBox11;
		protected SqlCommandBuilder SqlBuilder =null;
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The first request only renders the form; saving happens only on a postback.
			if(IsPostBack==true)
			{
				if(CheckContent()==-1)
				{					
					JSUtil.Alert(this,"输入值为空或无效,请重新输入");
					return;
				}
				if(Session["hashCondition"]==null)
				{
					JSUtil.Alert(this,"没有得到参数,请重新输入");
					return;
				}				
				SaveContent();					
			}	
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.txtMin.TextChanged += new System.EventHandler(this.txtMin_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		
		private void PrepareSqlOperation()
		{		
			theSqlConnection.ConnectionString=ConfigurationSettings.AppSettings["BrametraSqlConnectionString"];
			theSqlSelectCommand.Connection=theSqlConnection;
			theSqlInsertCommand.Connection=theSqlConnection;
			theSqlDeleteCommand.Connection=theSqlConnection;
			theSqlUpdateCommand.Connection=theSqlConnection;
			theSqlDataAdapter.SelectCommand=theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand=theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand=theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand=theSqlUpdateCommand;
		}

		private int SaveContent()
		{
			int result;			
			SqlDataReader dr;
			string strStartID;
			string strEndID;
			string strTYPE;
			string strPreDate;
			string strPurchase;
			// Called here rather than in Page_Load, so the commands are wired only when a save is
			// attempted.
			PrepareSqlOperation();
			if(Session["hashCondition"]==null)
				return -1;
			strStartID=((Hashtable)Session["hashCondition"])["StartId"].ToString().Trim();
			strEndID=((Hashtable)Session["hashCondition"])["EndID"].ToString().Trim();
			strTYPE=((Hashtable)Session["hashCondition"])["Type"].ToString().Trim();
			strPreDate=((Hashtable)Session["hashCondition"])["PreDate"].ToString().Trim();
			// "1" maps to "P"; any other value maps to "M".
			strPurchase=Convert.ToString(((Hashtable)Session["hashCondition"])["Purchase"].ToString().Trim());
		   if(strPurchase.Equals("1"))
			   strPurchase="P";
			else
				strPurchase ="M";    
			// Picks control records whose material is in the category and the P/M class and is
			// planned by the logged-in user. The code must be in the start–end range, and the last
			// MPS time must equal PreDate. Single quotes in values are doubled.
			theSqlSelectCommand.CommandText=" select 物料编号,最大订货量,最小订货量,订货基数,MRP提前期,需求时界,计划时界,考虑安全库存,消耗算法,车间订单消耗,超过时界算法 FROM 物料档案_控制档案 WHERE 物料编号 IN " +
				" (SELECT 物料档案_基本档案.物料编号 " +
				"FROM 物料档案_基本档案 INNER JOIN " +
				" 基础信息_员工编号 ON  " + 
				" 物料档案_基本档案.计划员 = 基础信息_员工编号.员工编号 " +
				" WHERE (物料档案_基本档案.物料分类 = '" + strTYPE.Replace("'","''") + "') AND (物料档案_基本档案.购制 = '" + strPurchase + "') AND  " +
				" (基础信息_员工编号.用户帐号 = '" + Session["uid"].ToString().Replace("'","''") + "'))" +
				" AND 物料编号 >='" + strStartID.Replace("'","''") + "' AND 物料编号 <= '" + strEndID.Replace("'","''") +
				"' AND  上次MPS计算时间 = '" + strPreDate.Replace("'","''") + "'"; 
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"物料档案_控制档案");
			}
			catch(Exception)
			{
				JSUtil.Alert(this,"[物料档案_控制档案]取数据不成功,请和系统管理员联系");
				result=-1;
				return result;
			}	
		
			// Every fetched row gets the same form values. The texts were already parsed by
			// CheckContent.
			foreach(DataRow theRow in theDataSet.Tables["物料档案_控制档案"].Rows)
			{
				theRow["最大订货量"]=Convert.ToDecimal(this.txtMax.Text);
				theRow["最小订货量"]=Convert.ToDecimal(this.txtMin.Text);
				theRow["订货基数"]=Convert.ToDecimal(this.txtBase.Text);
				theRow["MRP提前期"]=Convert.ToInt32(this.txtPre.Text);
				theRow["需求时界"]=Convert.ToInt32(this.txtNeed.Text);
				theRow["计划时界"]=Convert.ToInt32(this.txtPlan.Text);
				// Boolean.GetHashCode gives 1 for true and 0 for false, so each checkbox is stored
				// as 1 or 0.
				theRow["考虑安全库存"]=this.chkSafe.Checked.GetHashCode();
				theRow["消耗算法"]=this.ddlUse.SelectedItem.Value.ToString(); 
				theRow["车间订单消耗"]=this.chkSO.Checked.GetHashCode();
				theRow["超过时界算法"]=this.ddlOver.SelectedItem.Value.ToString(); 
			}			

			// The builder derives its commands from the control-table select that just ran.
			SqlBuilder= new SqlCommandBuilder(theSqlDataAdapter);
			theSqlDataAdapter.DeleteCommand=SqlBuilder.GetDeleteCommand();
			theSqlDataAdapter.InsertCommand=SqlBuilder.GetInsertCommand();
			theSqlDataAdapter.UpdateCommand=SqlBuilder.GetUpdateCommand();
			
			int rc1 = 0;
			int rc2 = 0;
			try
			{
				// rc1 is the number of control rows written. Any failure alerts and returns -1.
				rc1=theSqlDataAdapter.Update(theDataSet,"物料档案_控制档案"); 
			}
			catch
			{
				JSUtil.Alert(this,"[物料档案_控制档案]更新不成功,请和系统管理员联系.");
				result=-1;
				return result;
			}	
			
			// This query filters only by code range. Quantity rows with no matching control row
			// stay unchanged, so Update skips them.
			theSqlSelectCommand.CommandText="SELECT 物料编号,安全库存 from 物料档案_数量档案 WHERE 物料编号 >= '" + strStartID.Replace("'","''") + "' AND 物料编号 <= '" + strEndID.Replace("'","''") + "'";
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"物料档案_数量档案"); 
			}
			catch(Exception)
			{
				JSUtil.Alert(this,"[物料档案_数量档案]取数据不成功,请和系统管理员联系");
				result=-1;
				return result;
			}		
			try
			{
				// The relation has no constraint. GetParentRow returns null for a control row with
				// no quantity row, and such a control row is skipped.
				theDataSet.Relations.Add("Rls",theDataSet.Tables["物料档案_数量档案"].Columns["物料编号"],theDataSet.Tables["物料档案_控制档案"].Columns["物料编号"],false);
			}
			catch
			{
				// A failure to add the relation returns -1 without an alert.
				result=-1;
				return result;
			}
	
			foreach(DataRow theRow in theDataSet.Tables["物料档案_控制档案"].Rows)
			{
				DataRow theParentRow=theRow.GetParentRow("Rls");
				if(theParentRow!=null)
					theParentRow["安全库存"]=Convert.ToDecimal(this.txtSafe.Text);
			}
				
			// A new builder is needed because SelectCommand now holds the quantity-table query.
			SqlBuilder= new SqlCommandBuilder(theSqlDataAdapter);
			theSqlDataAdapter.DeleteCommand=SqlBuilder.GetDeleteCommand();
			theSqlDataAdapter.InsertCommand=SqlBuilder.GetInsertCommand();
			theSqlDataAdapter.UpdateCommand=SqlBuilder.GetUpdateCommand(); 			
			try
			{
				rc2=theSqlDataAdapter.Update(theDataSet,"物料档案_数量档案"); 
			}
			catch
			{
				JSUtil.Alert(this,"[物料档案_数量档案]更新不成功,请和系统管理员联系");
				result=-1;
				return result;
			}	
			JSUtil.Alert(this,"[物料档案_控制档案]更新" + rc1.ToString() + "条,  [物料档案_数量档案]更新" + rc2.ToString() + "条");
			theDataSet.Clear();
			// The log is written only if control rows changed. It uses the 自动编号 of the record
			// whose code equals the start of the range, and it is skipped if no such record
			// exists.
			if(rc1>0)
			{			
				theSqlConnection.Open();
				theSqlSelectCommand.CommandText="select 自动编号 from 物料档案_控制档案 where 物料编号='"+ strStartID.Replace("'","''") + "'";
				dr = theSqlSelectCommand.ExecuteReader();
				if(dr.Read())
				{
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,
						162,									
						dr[0].ToString(),
						"更改[物料档案_控制档案],[物料档案_数量档案]"+rc1.ToString()+ "条信息成功！");
				}
				dr.Close();
				theSqlConnection.Close();   
			}    
			// Returns 0 on success and -1 on any failure. Page_Load discards this result, since
			// the alerts have already been shown.
			return 0;	
		}

		/// <summary>
		/// Returns -1 if any field is blank or fails to parse, if any value is negative, if plan
		/// &lt; need, or if max &lt; min. For example, need 5 and plan 3 gives -1.
		/// </summary>
		private int CheckContent()
		{
			try
			{
				if(decimal.Parse(this.txtMax.Text)<0)
					return -1;
				if(decimal.Parse(this.txtMin.Text)<0)
					return -1;
				if(decimal.Parse(this.txtBase.Text)<0)
					return -1;
				if(int.Parse(this.txtPre.Text)<0)
					return -1;
				if(int.Parse(this.txtNeed.Text)<0)
					return -1;
				if(int.Parse(this.txtPlan.Text)<0)
					return -1;
				if(decimal.Parse(this.txtSafe.Text)<0)
					return -1;
				if(int.Parse(this.txtPlan.Text)<int.Parse(this.txtNeed.Text))
					return -1;
				if(decimal.Parse(txtMax.Text)<decimal.Parse(txtMin.Text))
					return -1;
			}
			catch
			{
				return -1;
			}     		
			return 0;	
		}
		private void txtMin_TextChanged(object sender, System.EventArgs e)
		{
		
		}
		
	}
}
