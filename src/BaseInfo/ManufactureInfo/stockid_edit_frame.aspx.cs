/*
 * Edits one row of 仓储库存_仓库编号 in a popup window. On first load, Page_Load takes the row key from
 * Session["DataGridSelection"] and fills the form and the department list. On Save, the toolbar
 * handler starts a SET list and its parameters, and UpdatePosition completes and runs them. The
 * SET text and parameters live in the fields strFields and alFieldParams, so the handler must fill
 * them before UpdatePosition appends to them. A successful save sets Session["Event"] to "ShowAll"
 * so the grid page reloads, then closes the window.
 */
using System;
using System.Data;
using System.Web;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.BaseInfo.ManufactureInfo
{
	public class stockid_edit_frame : System.Web.UI.Page
	{
		
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;



		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtStockID;
		protected System.Web.UI.WebControls.TextBox txtStockName;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.DropDownList ddlAffiliatedDepartment;
		protected System.Web.UI.WebControls.CheckBox cbxStockManage;
		protected System.Web.UI.WebControls.TextBox txtStockAddr;
		protected System.Web.UI.WebControls.TextBox txtTelephone;
		protected System.Web.UI.WebControls.TextBox txtPrincipal;
		protected System.Web.UI.WebControls.DropDownList ddlPriceMode;
		protected System.Web.UI.WebControls.TextBox txtBankrollRation;
		protected System.Web.UI.WebControls.TextBox txtPeriodMonth;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label14;
		protected System.Web.UI.WebControls.Label Label15;
		protected System.Web.UI.WebControls.Label Label16;
		protected System.Web.UI.WebControls.Label Label17;
		protected System.Web.UI.WebControls.Label Label18;
		protected System.Web.UI.WebControls.Label Label19;
		protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator2;

       /// <summary>
       /// One connection per page instance. Page_Load and UpdatePosition each open and close it,
       /// and UpdatePosition's error path closes it before returning.
       /// </summary>
       protected SqlConnection sqlConnection1 = new SqlConnection( System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	   protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();
	   /// <summary>
	   /// Department ID read from 所属部门 on first load, used only to preselect the matching entry in
	   /// the department list.
	   /// </summary>
	   protected string strAffiliatedDepartment = null;
	   /// <summary>
	   /// SET clause text built across two methods. The toolbar handler starts it with 仓库名称 and the
	   /// optional columns, then UpdatePosition appends 库位管理, 所属部门 and 计价方式, each with a leading
	   /// comma.
	   /// </summary>
	   protected string strFields=null;
	   protected System.Collections.ArrayList alFieldParams = new System.Collections.ArrayList();

/// <summary>
///		更新
/// </summary>
private int UpdatePosition()
{
	
		int flag=-1;

		SqlCommand sqlCommand1 = new SqlCommand();
        sqlCommand1.Connection=sqlConnection1;
        sqlConnection1.Open();

		if(cbxStockManage.Checked==false)
		{
			flag=0;
		}
		else
		{
			flag=1;
		}

		// 库位管理 goes into the SQL text as a literal 0 or 1 taken from the checkbox, not as a
		// parameter.
		strFields= strFields + ", 库位管理=";
        strFields= strFields + flag.ToString();

		//根据部门名称在数据库中查找部门编号与名称，组合备用
		SqlDataReader d1;
		string AffiliatedDepartment= null;
		//判断所属部门是否为空
		if((ddlAffiliatedDepartment.SelectedItem.Text.ToString().Trim())!="")
		{
			// Entries have the form "ID , Name" as built in Page_Load, so the text before the
			// first comma is taken as the ID; "D01 , Sales" gives "D01 ". The blank " " entry
			// trims to empty, which leaves AffiliatedDepartment null, so 所属部门 is not part of the
			// update and keeps its stored value.
			string stemp=ddlAffiliatedDepartment.SelectedItem.Text.ToString().Trim();
			string[] stemp1;
			char[] sting1=new char[1];
			sting1[0] =',';
			stemp1 = stemp.Split(sting1);
			AffiliatedDepartment =stemp1[0];

		}
		
	
		if(AffiliatedDepartment!=null)
		{strFields = strFields +", 所属部门= ";
    	 strFields = strFields + "@AffiliatedDepartment";
    	 alFieldParams.Add(new SqlParameter("@AffiliatedDepartment", AffiliatedDepartment));}


		strFields = strFields +", 计价方式= ";
    	strFields = strFields + "@PriceMode";
    	// 计价方式 is set on every save, from the selected item's text.
    	alFieldParams.Add(new SqlParameter("@PriceMode", ddlPriceMode.SelectedItem.Text.Trim()));

		foreach(SqlParameter fieldParam in alFieldParams)
		{
			sqlCommand1.Parameters.Add(fieldParam);
		}
		// @StockID comes from the text box filled from the grid selection, and the log query below
		// also uses it.
		sqlCommand1.Parameters.Add(new SqlParameter("@StockID", txtStockID.Text.Trim()));

	
		// With only name and phone filled, the box checked and no department chosen, this becomes:
		// update 仓储库存_仓库编号 set 仓库名称= @StockName, 电话= @Telephone, 库位管理=1, 计价方式= @PriceMode where
		// 仓库编号=@StockID.
		sqlCommand1.CommandText = string.Format("  update  仓储库存_仓库编号  set  {0} where 仓库编号=@StockID ", strFields);
        try 
		{
			sqlCommand1.ExecuteNonQuery();
		} 
		catch(Exception error1 ) 
		{
			// -1 makes the toolbar handler keep the window open. The connection is closed here
			// because the close at the end is skipped.
			JSUtil.Alert(this,"更新数据库出错，请重新再试！"+error1.Message);
			sqlConnection1.Close();
			return -1 ;
		}


		//写入用户操作日志
		sqlCommand1.CommandText="select 自动编号 from  仓储库存_仓库编号 where 仓库编号=@StockID";
		// The same command and its parameters are reused, and only @StockID appears in this query.
		// The row's 自动编号 is the value passed to the log.
		d1=sqlCommand1.ExecuteReader();
		if(d1.Read())
		{
			DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,41,d1[0].ToString(),"仓库编号更改成功！");
		}
		d1.Close();

		sqlConnection1.Close();

// 0 means the update ran. The caller then sets the refresh event and closes the window.
return 0 ;

}


private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}



			//处理弹出窗体返回值
			if(Session["EmployeeID"]!=null)
			{
				// The employee picker leaves its choice in Session["EmployeeID"]. It is copied
				// into the principal box and removed so it applies once, and the return skips the
				// first-load block.
				txtPrincipal.Text = Session["EmployeeID"].ToString();
				Session.Remove("EmployeeID");
				return;
			}


			if(!IsPostBack)
			{
				
		
				//加载时设置控件属性
				txtPrincipal.Attributes.Add("ondblclick", "dblClick()"   );


				SqlCommand sqlCommand1 = new SqlCommand();
                sqlCommand1.Connection=sqlConnection1;
                sqlConnection1.Open();
				SqlDataReader d1 ;
				bool bBz=false;

				// The key stored by the grid page's selection handler when rows were selected
				// there.
				txtStockID.Text=Session["DataGridSelection"].ToString();
				sqlCommand1.Parameters.Add(new SqlParameter("@StockID", txtStockID.Text));

				sqlCommand1.CommandText = "select 仓库名称,仓库地址,电话,负责人,计价方式,库位管理,资金定额,期末月份,备注 , 所属部门  from  仓储库存_仓库编号   where  仓库编号=@StockID";
				d1 = sqlCommand1.ExecuteReader();
				if(d1.Read())
				{
					txtStockName.Text    =d1[0].ToString();
					txtStockAddr.Text    =d1[1].ToString();
					txtTelephone.Text    =d1[2].ToString();
					txtPrincipal.Text    =d1[3].ToString();
					Session.Add("Edit",d1[3].ToString().Trim());
				    ddlPriceMode.SelectedIndex    =ddlPriceMode.Items.IndexOf(ddlPriceMode.Items.FindByText(d1[4].ToString().Trim()));
					// Column 5 (库位管理) is read as a boolean and applied to the checkbox at the end
					// of the first-load block.
					bBz      = d1.GetBoolean(5);
					txtBankrollRation.Text  =d1[6].ToString();
					txtPeriodMonth.Text     =d1[7].ToString();
					txtRemark.Text   =d1[8].ToString();
					strAffiliatedDepartment=d1[9].ToString();
				
					
				}
				d1.Close();
			
//列出部门下拉表中的内容，方便修改
				                sqlCommand1.CommandText = " select   部门名称,部门编号 from  基础信息_部门编号 order by  部门编号 ";				
								d1 = sqlCommand1.ExecuteReader();

								//列出部门下拉表中的内容
								ddlAffiliatedDepartment.Items.Clear();
								while(d1.Read())
								{
									// Each entry is "ID , Name". UpdatePosition relies on this
									// form to recover the ID.
									ddlAffiliatedDepartment.Items.Add(d1[1].ToString()+" , "+d1[0].ToString());
								}
								d1.Close() ;
			
				                // Preselects the stored department by rebuilding its text in the
				                // same "ID , Name" form, so FindByText can match it.
				                sqlCommand1.Parameters.Add(new SqlParameter("@DepartmentID", strAffiliatedDepartment==null ? "" : strAffiliatedDepartment));
				                sqlCommand1.CommandText = "select  部门编号, 部门名称  from  基础信息_部门编号   where  部门编号=@DepartmentID";
								d1 = sqlCommand1.ExecuteReader();
								if(d1.Read())
				                {
					               ddlAffiliatedDepartment.SelectedIndex=ddlAffiliatedDepartment.Items.IndexOf(ddlAffiliatedDepartment.Items.FindByText(d1[0].ToString()+" , "+d1[1].ToString()));
				                }
								d1.Close() ;
								// A blank entry is appended last so the user can pick no
								// department. Saving with it leaves 所属部门 out of the update.
								ddlAffiliatedDepartment.Items.Add(" ");



		
				//根据库位管理数据设置状态
				if(bBz==false)
				{
					cbxStockManage.Checked=false;
				}
				else
				{
					cbxStockManage.Checked=true;
				}

				sqlConnection1.Close();
			}
		}
		#region Web Form 设计器生成的代码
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "stockid_edit_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
{
	// The toolbar's string form carries the button ID, so buttons are told apart by comparing it.
	// Exit closes without saving.
	if(sender.ToString() == "ToolbarButton - btnExit")
	{
		JSUtil.CloseWindow(this);
		return;
	}
		//构造fields


		//录入数据合法性验证，不符合则返回


		//对仓库名称做非空处理
        if (txtStockName.Text.Trim() == "")
		{
		JSUtil.Alert(this,"仓库名称不能为空！");
		return;
		}




    	// The SET list is restarted on each click, beginning with the required name column, and
    	// alFieldParams is cleared with it.
    	strFields = " 仓库名称= ";
    	strFields = strFields + "@StockName";
    	alFieldParams.Clear();
    	alFieldParams.Add(new SqlParameter("@StockName", txtStockName.Text.Trim()));


		// Optional columns are added only when their box is non-blank, so emptying a box leaves
		// that column's stored value unchanged.
		if (txtStockAddr.Text.Trim() != "")
		{
    	strFields = strFields +", 仓库地址= ";
    	strFields = strFields + "@StockAddr";
    	alFieldParams.Add(new SqlParameter("@StockAddr", txtStockAddr.Text.Trim()));
		}


		if (txtTelephone.Text.Trim() != "")
		{
    	strFields = strFields +", 电话= ";
    	strFields = strFields + "@Telephone";
    	alFieldParams.Add(new SqlParameter("@Telephone", txtTelephone.Text.Trim()));
		}


    	if (txtPrincipal.Text.Trim() != "")
		{
    	strFields = strFields +", 负责人= ";
    	strFields = strFields + "@Principal";
    	alFieldParams.Add(new SqlParameter("@Principal", txtPrincipal.Text.Trim()));
		}


    	if (txtBankrollRation.Text.Trim() != "")
		{
    	strFields = strFields +", 资金定额= ";
    	strFields = strFields + "@BankrollRation";
    	alFieldParams.Add(new SqlParameter("@BankrollRation", txtBankrollRation.Text.Trim()));
		}


		if (txtPeriodMonth.Text.Trim() != "")
		{
    	strFields = strFields +", 期末月份= ";
    	strFields = strFields + "@PeriodMonth";
    	alFieldParams.Add(new SqlParameter("@PeriodMonth", txtPeriodMonth.Text.ToString().Trim()));
		}


		if (txtRemark.Text.Trim() != "")
		{
    	strFields = strFields +", 备注= ";
    	strFields = strFields + "@Remark";
    	alFieldParams.Add(new SqlParameter("@Remark", txtRemark.Text.Trim()));
		}

	// Only Save writes to the database. Other buttons, apart from Exit, build the field list and
	// stop here.
	if(sender.ToString() == "ToolbarButton - btnSave")
	   {

		   if (UpdatePosition()==-1)
		   {
			   return;
		   }

      //刷新数据浏览页面的datagrid
	  Session.Add("Event", "ShowAll");

	  //关闭窗体
	  JSUtil.CloseWindow(this);
	   }
}
	}
}
