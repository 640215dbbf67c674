/*
 * Shows and edits one material's MPS settings, held in 物料档案_控制档案 and 物料档案_数量档案. On the first load
 * InitDisp reads them into the controls. On each request that gets past the code check,
 * ValidateAll checks the boxes; if they pass, IDParameter copies them into Session
 * mps_IDParameter. When Session ReCulculate is "Yes", SaveSetVar then writes them back; on success
 * ReCulculate is set to "Yes_middle" and the middle frame's form is submitted. The material code
 * is taken from Session mpsMaterID once and then kept in ViewState.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.PlanManage.MpsManage
{
	public class mpsmenu_left : System.Web.UI.Page
	{
		#region 控件变量

		protected System.Web.UI.WebControls.TextBox txtMax;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtMin;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtBase;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtSafe;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtNeed;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtPlan;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtPre;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.DropDownList ddlMethod;
		protected System.Web.UI.WebControls.CheckBox chkSafe;
		protected System.Web.UI.WebControls.CheckBox chkForecast;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.DropDownList ddlOver;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label10;
		#endregion
		/// <summary>
		/// One connection per page instance, opened and closed by hand around the database steps in
		/// InitDisp and SaveSetVar.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		
	
		private void Page_Load(object sender, System.EventArgs e)
		{			
			
			// Without a code in Session nothing else runs: no fields are loaded, checked or saved.
			if(Session["mpsMaterID"] == null)
			{
				JSUtil.Alert(this, "本网页没有得到物料编号，可能是没有点击记录行。如是其它情况，请重新开始:mpsmenu_left.aspx");
				return;
			}

			// Copied only when ViewState lacks it, so postbacks keep working on the material shown
			// when the page first opened, even if Session mpsMaterID changes later.
			if(ViewState["mpsMaterID"] == null)
			{
				ViewState.Add("mpsMaterID", Session["mpsMaterID"].ToString());
			}
			Label10.Text = ViewState["mpsMaterID"].ToString();
			Label10.ForeColor = Color.Red;
			Label10.Font.Bold = true;
			Label10.ToolTip = "您当前选中的物料编号是：" + Label10.Text.ToString();
			if(!IsPostBack)
			{
				InitDisp();
			}
			
			// A failed check stops here, so IDParameter and SaveSetVar only see values that parse
			// as non-negative decimals.
			if(!this.ValidateAll())
			{
				JSUtil.Alert(this, "必须输入数值字符！");
				return;
			}			
			IDParameter();

			//如果在BOM树上有重新计算的事件发生
			if(Session["ReCulculate"] != null && Session["ReCulculate"].ToString().Trim()=="Yes")
			{
				// On a failed save, SaveSetVar has already shown an alert, and ReCulculate stays
				// "Yes".
				if(this.SaveSetVar() != - 1)
				{
					Session.Add("ReCulculate", "Yes_middle");
					JSUtil.SubmitForm(this, "parent.frames[\"mps_middle\"].mpsmenu_middle");
				}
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		#region 成员函数
		//Procedure IDParameter
		//传参数IDParameter至主窗口，窗口间传递参数请使用会话级对象
		private void IDParameter()
		{
			// A snapshot of the current box values as text, keyed by column name; it is rebuilt on
			// each request that passes validation and replaces the earlier one in Session.
			Hashtable theHashtable = new Hashtable(10);	//创建效率高的HashTable
			theHashtable["最大订货量"] = txtMax.Text;
			theHashtable["最小订货量"] = txtMin.Text;
			theHashtable["超过时界算法"] = ddlOver.SelectedItem.Value;
			theHashtable["车间订单消耗"] = chkForecast.Checked.ToString();
			theHashtable["考虑安全库存"] = chkSafe.Checked.ToString();
			theHashtable["消耗算法"] = ddlMethod.SelectedItem.Value.ToString();
			theHashtable["MRP提前期"] = txtPre.Text.ToString();
			theHashtable["计划时界"] = txtPlan.Text.ToString();
			theHashtable["需求时界"] =txtNeed.Text.ToString();
			theHashtable["订货基数"] = txtBase.Text.ToString();
			theHashtable["安全库存"] = txtSafe.Text.ToString();

			Session.Add("mps_IDParameter", theHashtable);
		}


		//Procedure InitDisp
		//显示初始情况
		private void InitDisp()
		{
			//首先查询2个表：物料档案.控制档案和数量档案，将需要进行控制的数值放在控件里
			string strSQL = "select 最大订货量,最小订货量, 超过时界算法, 车间订单消耗, 考虑安全库存, 消耗算法, "+
						" MRP提前期 , 计划时界 , 需求时界 , "+
						" 订货基数 "+
						" from 物料档案_控制档案 where 物料编号 = @materID";
			
			// Both queries reuse this command and its single @materID parameter. The first reader
			// is closed before the second is opened because an ADO.NET connection allows only one
			// open reader by default. If no row is found, the controls keep their markup values.
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = theSqlConnection;
			cmd.CommandText = strSQL;
			cmd.Parameters.Add(new SqlParameter("@materID", this.ViewState["mpsMaterID"].ToString().Trim()));

			theSqlConnection.Open();

			SqlDataReader theData = cmd.ExecuteReader();
			if(theData.Read())
			{
				this.txtMax.Text = theData["最大订货量"].ToString();
				this.txtMin.Text = theData["最小订货量"].ToString();
			
				// A stored value that matches no list item leaves the list's current selection
				// unchanged.
				ListItem overItem = ((ListControl)ddlOver).Items.FindByValue(theData["超过时界算法"].ToString().Trim());
				if(overItem != null)
				{
					overItem.Selected = true;
				}
				// Index 3 is 车间订单消耗 in the select list; a flag counts as set only when its text
				// equals "true", ignoring case.
				this.chkForecast.Checked = theData[3].ToString().ToUpper().Equals("TRUE");
				this.chkSafe.Checked = theData["考虑安全库存"].ToString().ToUpper().Equals("TRUE");
				ListItem methodItem = ((ListControl)ddlMethod).Items.FindByValue(theData["消耗算法"].ToString().Trim());
				if(methodItem != null)
				{
					methodItem.Selected = true;
				}

				this.txtPre.Text = theData["MRP提前期"].ToString();
				this.txtPlan.Text =	theData["计划时界"].ToString();
				this.txtNeed.Text = theData["需求时界"].ToString();

				this.txtBase.Text = theData["订货基数"].ToString();
			} 

			theData.Close();

			strSQL = "select 安全库存 from 物料档案_数量档案 where 物料编号 = @materID";
			
			cmd.CommandText = strSQL;

			theData = cmd.ExecuteReader();
			if(theData.Read())
			{
				this.txtSafe.Text = theData["安全库存"].ToString();

			} 
			theData.Close();

			theSqlConnection.Close();
		}
		//Procedure SaveSetVar
		//保存当前设置的参数
		private int SaveSetVar()
		{
			// Runs two updates on one command, each inside its own try. Either failure shows an
			// alert, closes the connection and returns -1; success shows an alert and returns 0.
			// If the second update fails, the first has already been applied.
			SqlCommand cmd = new SqlCommand();
			theSqlConnection.Open();
			cmd.Connection = theSqlConnection;
			
			cmd.CommandText = "update 物料档案_控制档案 set 最大订货量 = @max,最小订货量 = @min" +
							",超过时界算法 = @over, 车间订单消耗 = @forecast" +
							",考虑安全库存 = @considerSafe,消耗算法 = @method,MRP提前期 = @pre" +
							",计划时界 = @plan,需求时界 = @need, 订货基数 = @base" + 
							" where 物料编号=@materID";
			cmd.Parameters.Add(new SqlParameter("@max", decimal.Parse(txtMax.Text.Trim())));
			cmd.Parameters.Add(new SqlParameter("@min", decimal.Parse(txtMin.Text.Trim())));
			cmd.Parameters.Add(new SqlParameter("@over", ddlOver.SelectedItem.Value));
			// A bool's hash code is 1 for true and 0 for false, so the flags are written as 1 or
			// 0.
			cmd.Parameters.Add(new SqlParameter("@forecast", chkForecast.Checked.GetHashCode()));
			cmd.Parameters.Add(new SqlParameter("@considerSafe", chkSafe.Checked.GetHashCode()));
			cmd.Parameters.Add(new SqlParameter("@method", ddlMethod.SelectedItem.Value.Trim()));
			cmd.Parameters.Add(new SqlParameter("@pre", decimal.Parse(txtPre.Text)));
			cmd.Parameters.Add(new SqlParameter("@plan", decimal.Parse(txtPlan.Text)));
			cmd.Parameters.Add(new SqlParameter("@need", decimal.Parse(txtNeed.Text)));
			cmd.Parameters.Add(new SqlParameter("@base", decimal.Parse(txtBase.Text)));
			cmd.Parameters.Add(new SqlParameter("@materID", this.ViewState["mpsMaterID"].ToString().Trim()));
			
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(Exception ee)
			{
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ee.GetBaseException().ToString());
				theSqlConnection.Close();
				return - 1;
			}

			// The command keeps the earlier parameters; only @safe is new, and @materID still
			// selects the row.
			cmd.CommandText = "update 物料档案_数量档案 set 安全库存 = @safe where 物料编号=@materID";
			cmd.Parameters.Add(new SqlParameter("@safe", decimal.Parse(txtSafe.Text)));
			
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(Exception ee)
			{
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + ee.Message);
				theSqlConnection.Close();
				return - 1;
			}

			theSqlConnection.Close();
			JSUtil.Alert(this, "更改参数信息成功！");
			return 0;
		}
		//Function ValidateAll
		//用于判断输入正确性的过程，如果输入有错误，返回false
		private bool ValidateAll()
		{
			// Every numeric box must parse as a decimal and be zero or more, txtMax must be at
			// least txtMin, and txtPlan at least txtNeed. Any parse failure, such as an empty box,
			// also returns false. For example, max 100 with min 200 fails.
			try
			{
				if(decimal.Parse(txtBase.Text) < 0)
				{
					return false;
				}
				
				if(decimal.Parse(txtMax.Text) < 0)
				{
					return false;
				}
			
				if(decimal.Parse(txtMin.Text) < 0)
				{
					return false;
				}
			
				if(decimal.Parse(txtNeed.Text) < 0)
				{
					return false;
				}	

				if(decimal.Parse(txtPlan.Text) < 0)
				{
					return false;
				}

				if(decimal.Parse(txtPre.Text) < 0)
				{
					return false;
				}

				if(decimal.Parse(txtSafe.Text) < 0)
				{
					return false;
				}

				//判断最大订货量必须大于等于最小订货量
				if(decimal.Parse(txtMax.Text) < decimal.Parse(txtMin.Text))
				{
					return false;
				}
				//判断计划时界必须大于等于需求时界
				if(decimal.Parse(txtPlan.Text) < decimal.Parse(txtNeed.Text))
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
			return true;
		}
		#endregion
	}
}
