/*
 * Edits the MPS control parameters of one item: the item is chosen in the left frame and saved
 * from the top toolbar. The item key arrives in Session["DataGridSelection"] on a postback and is
 * moved into ViewState, so it stays with this page across later postbacks and the session slot is
 * free for the next selection. A save request arrives as Session["Event"] = "Save". Page_Load
 * consumes it, validates the text boxes with CheckContent and writes them with UpdateData, which
 * updates 物料档案_控制档案 and 物料档案_数量档案 and logs the change. When no event is pending, InitContent
 * reloads the fields from the database.
 */
namespace brametra.PlanManage.MpsManage
{
	using System;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using System.Configuration;

	/// <summary>
	/// parameter_right 的摘要说明。
	/// </summary>
	public class parameter_right1 : System.Web.UI.Page
	{
        /// <summary>
        /// A single connection shared by InitContent and UpdateData; each opens it and closes it
        /// again on its normal path.
        /// </summary>
        private System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.TextBox TextBox6;
		protected System.Web.UI.WebControls.TextBox TextBox7;
		protected System.Web.UI.WebControls.TextBox TextBox8;
		protected System.Web.UI.WebControls.TextBox TextBox9;
		protected System.Web.UI.WebControls.TextBox TextBox10;
		protected System.Web.UI.WebControls.TextBox TextBox11;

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
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox txtID;
	

        #region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit (e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.Load += new System.EventHandler(this.Page_Load);
        }
		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if(IsPostBack)
			{
				// The left frame's value is taken only on a postback, which that frame's form
				// submission causes; it is removed once copied.
				if(Session["DataGridSelection"] != null)
				{
					ViewState.Add("DataGridSelection", Session["DataGridSelection"].ToString().Trim());
					Session.Remove("DataGridSelection");
				}
				
			}
			// ViewState keeps the key across postbacks, so a save triggered from the top frame
			// still knows which item is meant.
			if(ViewState["DataGridSelection"] != null)
			{
				txtID.Text = ViewState["DataGridSelection"].ToString();
				// Fields are reloaded only when no event is pending; during a save the posted text
				// box values must be kept, not overwritten by database values.
				if(Session["Event"] == null)
				{
					InitContent();
				}
			}
			
			if(Session["Event"] != null)
			{
				// A save with no item chosen is consumed and only shows an alert.
				if(ViewState["DataGridSelection"] == null)
				{
					Session.Remove("Event");
                    JSUtil.Alert(this,"请选择一条物料");
					return;
				}
				
				if(Session["Event"].Equals("Save"))
				{
					// The event is removed before validation, so a rejected save does not fire
					// again on the next postback.
					Session.Remove("Event");
					if(CheckContent()==-1)
					{
						JSUtil.Alert(this,"输入值为空或无效,重新输入");
						return;
					}
					UpdateData();
				}
			}
			
		}

		private void InitContent()
		{

			// Joins the control and quantity records of one item; the reader looks up columns by
			// these names below.
			string sql="select 最大订货量,最小订货量,订货基数,MRP提前期,需求时界, 计划时界,安全库存,考虑安全库存,车间订单消耗,消耗算法,超过时界算法 from 物料档案_控制档案 inner join 物料档案_数量档案 on [物料档案_控制档案].物料编号 = [物料档案_数量档案].物料编号 where [物料档案_控制档案].物料编号= @id order by [物料档案_控制档案].物料编号\t";
			
			SqlCommand sqlCommand1=new SqlCommand(sql,sqlConnection1);
			sqlCommand1.Parameters.Add(new SqlParameter("@id",ViewState["DataGridSelection"].ToString().Trim()));
			sqlConnection1.Open();
			SqlDataReader sqlDataReader1= sqlCommand1.ExecuteReader();
			// If no row matches, every field keeps its current value.
			if(sqlDataReader1.Read())
			{
				txtBase.Text = sqlDataReader1["订货基数"].ToString();//控制档案订货基数
				txtMax.Text = sqlDataReader1["最大订货量"].ToString();//控制档案最大订货量
				txtMin.Text = sqlDataReader1["最小订货量"].ToString();//控制档案最小订货量
				txtNeed.Text = sqlDataReader1["需求时界"].ToString();//控制档案需求时界
				txtPlan.Text = sqlDataReader1["计划时界"].ToString();//控制档案计划时界
				txtPre.Text = sqlDataReader1["MRP提前期"].ToString();//控制档案MRP提前期
				txtSafe.Text = sqlDataReader1["安全库存"].ToString();//数量档案安全库存

				// A bit column's ToString gives "True" or "False", so the lower-case compare sets
				// the check box; a NULL gives an empty string and reads as unchecked.
				chkSafe.Checked = sqlDataReader1["考虑安全库存"].ToString().ToLower().Equals("true");//控制档案考虑安全库存
                chkSO.Checked = sqlDataReader1["车间订单消耗"].ToString().ToLower().Equals("true");//控制档案车间订单消耗

				// Every item is deselected first, because a DropDownList with two selected items
				// fails when it renders.
				for(int i=0;i<ddlOver.Items.Count;i++) 
				{
					ddlOver.Items[i].Selected=false;
				}
				for(int i=0;i<ddlUse.Items.Count;i++) 
				{
					ddlUse.Items[i].Selected=false;
				}

				if(sqlDataReader1["超过时界算法"].ToString().Trim()!="")
				{
					try
					{
						// FindByValue returns null for a value that is not in the list, and
						// setting Selected on null throws the exception caught below.
						ddlOver.Items.FindByValue(sqlDataReader1["超过时界算法"].ToString().Trim()).Selected = true;//控制档案超过时界算法
					}
					catch(NullReferenceException)
					{
						JSUtil.Alert(this,ViewState["DataGridSelection"].ToString().Trim()+"[超过时界算法]没有设置有效值");
					}
				}
				else 
				{
					JSUtil.Alert(this,ViewState["DataGridSelection"].ToString().Trim()+"[超过时界算法]没有设置有效值");
				}

				if(sqlDataReader1["消耗算法"].ToString().Trim()!="")
				{
					try
					{
						// Here any exception, not only a null reference, leads to the alert.
						ddlUse.Items.FindByValue(sqlDataReader1["消耗算法"].ToString().Trim()).Selected = true;//控制档案消耗算法
					}
					catch
                    {
                		JSUtil.Alert(this,ViewState["DataGridSelection"].ToString().Trim()+"[消耗算法]没有设置有效值");
					}
				}
				else 
				{
					JSUtil.Alert(this,ViewState["DataGridSelection"].ToString().Trim()+"[消耗算法]没有设置有效值");
				}
				
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Returns 0 when every field parses and passes, otherwise -1; an empty, non-numeric or
		/// overflowing entry makes Parse throw, and the catch returns -1. Example: 需求时界 5 with 计划时界
		/// 3 fails the time-fence check, and 最大订货量 10 with 最小订货量 20 fails the last check.
		/// </summary>
		private int CheckContent()
		{
			try
			{
                if((System.Decimal.Parse(txtMax.Text)<0)) {return -1;}//是否为大于等于0的数
                if((System.Decimal.Parse(txtMin.Text)<0)) {return -1;}//是否为大于等于0的数
                if((System.Decimal.Parse(txtBase.Text)<0)) {return -1;}//是否为大于等于0的数
                // These three fields must be whole numbers: "2.5" fails Int32.Parse and ends in
                // the catch.
                if((System.Int32.Parse(txtPre.Text)<0)) {return -1;}//是否为大于等于0的整数
                if((System.Int32.Parse(txtNeed.Text)<0)) {return -1;}//是否为大于等于0的整数
                if((System.Int32.Parse(txtPlan.Text)<0)) {return -1;}//是否为大于等于0的整数
                if((System.Decimal.Parse(txtSafe.Text)<0)) {return -1;}//是否为大于等于0的数
                if((System.Int32.Parse(txtPlan.Text)<System.Int32.Parse(txtNeed.Text))) {return -1;}//计划时界是否大于等于需求时界
				if((System.Decimal.Parse(txtMax.Text)<System.Decimal.Parse(txtMin.Text))) {return -1;}//最大订货量是否大于等于最小订货量

			}
			catch
			{
				return -1;
			}
			return 0;
		}
		
		/// <summary>
		/// Runs only after CheckContent returned 0, so the Convert calls below receive text that
		/// parses.
		/// </summary>
		private void UpdateData()//更新数量档案和控制档案
		{
		    int result=0;
		    int r=0;

			// The numbers are placed in the SQL text; the check boxes become 1 or 0 through
			// GetHashCode (true gives 1). The two drop-down values and the key go in as
			// parameters.
			string sqlstr="update 物料档案_控制档案 set 最大订货量 = "+System.Convert.ToDecimal(txtMax.Text)+
							",最小订货量 = "+System.Convert.ToDecimal(txtMin.Text)+
							",订货基数 = "+System.Convert.ToDecimal(txtBase.Text)+
							",MRP提前期 = "+System.Convert.ToInt32(txtPre.Text)+
							",需求时界 = "+System.Convert.ToInt32(txtNeed.Text)+
							", 计划时界 = "+System.Convert.ToInt32(txtPlan.Text)+
							",考虑安全库存 = "+chkSafe.Checked.GetHashCode()+
							",车间订单消耗 = "+chkSO.Checked.GetHashCode()+
							",消耗算法 = @use"+
							",超过时界算法 = @over"+
							" where 物料编号= @id";
			SqlCommand sqlCommand1=new SqlCommand(sqlstr,sqlConnection1);
			sqlCommand1.Parameters.Add(new SqlParameter("@use",ddlUse.SelectedItem.Value.Trim()));
			sqlCommand1.Parameters.Add(new SqlParameter("@over",ddlOver.SelectedItem.Value.Trim()));
			sqlCommand1.Parameters.Add(new SqlParameter("@id",ViewState["DataGridSelection"].ToString().Trim()));
			sqlConnection1.Open();
			try
			{
				result  =sqlCommand1.ExecuteNonQuery();
			}
			catch
			{
				throw new Exception("[物料档案_控制档案]更新不成功");
			}

			// The same command object is reused, so its @id parameter still applies to this
			// statement, while @use and @over stay attached unused.
			sqlstr="Update 物料档案_数量档案 set 安全库存 = "+System.Convert.ToDecimal(txtSafe.Text)+" where 物料编号= @id";
		    sqlCommand1.CommandText=sqlstr;
		    try
			{
				r=sqlCommand1.ExecuteNonQuery();
			}
			catch
			{
				throw new Exception("[物料档案_数量档案]更新不成功");
			}

		    // Both row counts are shown, so a 0 reveals an item that has no row in that table.
		    JSUtil.Alert(this,"[物料档案_控制档案]更新行数"+result+"行"
		            +"  [物料档案_数量档案]更新行数"+r+"行");


            // When no control row changed, logging is skipped and the connection is closed early.
            if (result <= 0)
            {
                sqlConnection1.Close();
                return;
            }

            // The key is placed inside quotes with any single quote doubled, so a quote in the key
            // stays inside the literal.
            sqlCommand1.CommandText = "select 自动编号 from 物料档案_控制档案 where 物料编号='" + ViewState["DataGridSelection"].ToString().Trim().Replace("'","''") + "'";
            SqlDataReader sqldatareader=sqlCommand1.ExecuteReader();
            // The log entry records the user, the client address and the row's 自动编号; nothing is
            // logged if no row is found.
            if(sqldatareader.Read())
                DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 162, sqldatareader[0].ToString(), "更改[物料档案_控制档案],[物料档案_数量档案]" + result.ToString() + "条信息成功！");
            sqldatareader.Close();

            sqlConnection1.Close();

		}

	}
}
