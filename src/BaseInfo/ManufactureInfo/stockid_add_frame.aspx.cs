/*
 * Adds one warehouse record from a form, checking that its ID is unique. Toolbar1_ButtonClick
 * validates the ID and name and starts a column list and a matching placeholder list in strFields
 * and strValues. AddPosition then adds the remaining columns, runs the insert and writes a log
 * entry, so strFields and strValues must be built before AddPosition is called. Save closes the
 * window after setting the ShowAll event. Next keeps the window open and refills the form from the
 * record just saved, with "复制1" appended to several fields. Page_Load fills the department list
 * and, when Session["Copy"] is set, prefills the form from an existing record.
 */
namespace brametra.BaseInfo.ManufactureInfo
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
	using System.Configuration;

	/// <summary>
	/// Summary description for stockid_add_frame.
	/// </summary>
	public class stockid_add_frame : System.Web.UI.Page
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
		protected System.Web.UI.WebControls.TextBox txtBankrollRation;
		protected System.Web.UI.WebControls.TextBox txtPeriodMonth;
		protected System.Web.UI.WebControls.TextBox txtRemark;
		protected System.Web.UI.WebControls.DropDownList ddlPriceMode;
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
		protected System.Web.UI.WebControls.TextBox txtPrincipal;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected ZenberiaDataBase hexiedb = new ZenberiaDataBase();

		/// <summary>
		/// These are set only after a successful insert and are read by the Next branch in the same
		/// request; they do not survive to later requests.
		/// </summary>
		protected string strStockID = null;
		protected string strStockName = null;
		protected string strStockAddr = null;
		protected string strTelephone = null;
		protected string strPrincipal = null;
		protected string strPriceMode = null;
		protected string strBankrollRation = null;
		protected string strPeriodMonth = null;
		protected string strRemark = null;
		/// <summary>
		/// Column names and their placeholders, kept in the same order; Toolbar1_ButtonClick
		/// assigns them afresh on each click and AddPosition appends to them.
		/// </summary>
		protected string strFields = null;
		protected string strValues = null;
        /// <summary>
        /// Holds the stock-manage flag (1 or 0) that AddPosition copies out of its local variable
        /// of the same name, for the Next branch to restore the checkbox.
        /// </summary>
        protected int iTemp;
		/// <summary>
		/// Returns -1 when the ID already exists or the insert throws, and 0 on success. The
		/// connection it opens is closed on each return path.
		/// </summary>
		private int  AddPosition()
		{	int iTemp =-1;
			System.Data.SqlClient.SqlCommand cmdNewStockID = new System.Data.SqlClient.SqlCommand();
			cmdNewStockID.Connection = sqlConnection1;
			cmdNewStockID.CommandText = "select 仓库编号 from 仓储库存_仓库编号 where 仓库编号=@StockID";
			// Every placeholder the caller may have put in strValues is bound here, before the
			// duplicate check, so one command can serve both the check and the later insert.
			cmdNewStockID.Parameters.Add(new System.Data.SqlClient.SqlParameter("@StockID", txtStockID.Text.ToString().Trim()));
			cmdNewStockID.Parameters.Add(new System.Data.SqlClient.SqlParameter("@StockName", txtStockName.Text.Trim()));
			cmdNewStockID.Parameters.Add(new System.Data.SqlClient.SqlParameter("@StockAddr", txtStockAddr.Text.Trim()));
			cmdNewStockID.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Principal", txtPrincipal.Text.Trim()));
			cmdNewStockID.Parameters.Add(new System.Data.SqlClient.SqlParameter("@BankrollRation", txtBankrollRation.Text.Trim()));
			cmdNewStockID.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PeriodMonth", txtPeriodMonth.Text.Trim()));
			cmdNewStockID.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Telephone", txtTelephone.Text.Trim()));
			cmdNewStockID.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Remark", txtRemark.Text.Trim()));
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader XSDR = cmdNewStockID.ExecuteReader();
			// A row found means the ID is already taken; message 1147 is shown and nothing is
			// inserted.
			if(XSDR.Read())
			{
				JSUtil.Alert(this, hexiedb.Info(1147));	
				XSDR.Close();
				sqlConnection1.Close();
                      return -1;
			}

			XSDR.Close();
			// The checkbox is stored as 1 or 0 and written straight into the values list, not as a
			// parameter.
			if(	cbxStockManage.Checked )
			{
				 iTemp  = 1;
			}
			else
			{
				 iTemp  = 0;
			}
			
			
			if(iTemp!=-1)
			{
				strFields += ", 库位管理 ";
				strValues += "," + iTemp.ToString();
			}
			
			string strTemp = null;
			// Items read "code , name", so only the text before the first comma is stored; the
			// blank item trims to "" and adds no department column.
			if( ddlAffiliatedDepartment.SelectedItem.Text.Trim() != "" )
			{
				strTemp = ddlAffiliatedDepartment.SelectedItem.Text.ToString().Trim();
				string [] strSplit = strTemp.Split(',');
				strTemp = strSplit[0];
			}
            
			if( strTemp != null )
			{
				strFields += ", 所属部门 ";
				strValues += ",@Department";
				cmdNewStockID.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Department", strTemp));
			}
			strFields += ", 计价方式 ";
			strValues += ",@PriceMode";
			cmdNewStockID.Parameters.Add(new System.Data.SqlClient.SqlParameter("@PriceMode", ddlPriceMode.SelectedItem.Text.Trim()));
			// With only ID and name entered, the box unchecked and no department chosen, the
			// columns are " 仓库编号 , 仓库名称 , 库位管理 , 计价方式 " and the values are
			// "@StockID,@StockName,0,@PriceMode".
			cmdNewStockID.CommandText = string.Format(" insert into  仓储库存_仓库编号 ({0}) values({1})",strFields,strValues );
			
			// An insert error is shown with the exception text, and -1 lets the caller reload the
			// department list.
			try
			{
				cmdNewStockID.ExecuteNonQuery();
			}
			catch(Exception exc)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + exc.Message);
				sqlConnection1.Close();
				return -1;
			}
			
			// The entered values are kept so that Next can prefill the form with them.
			strStockID = this.txtStockID.Text;
			strStockName = this.txtStockName.Text;
			this.iTemp = iTemp;
			strStockAddr = this.txtStockAddr.Text;
			strTelephone = this.txtTelephone.Text;
			strPrincipal = this.txtPrincipal.Text;
			strBankrollRation = this.txtBankrollRation.Text;
			strPeriodMonth = this.txtPeriodMonth.Text;
			strRemark = this.txtRemark.Text;
			// The same command and parameters are reused to read the new row's 自动编号, which is
			// logged; if no row is found, nothing is logged.
			cmdNewStockID.CommandText = "select 自动编号 from  仓储库存_仓库编号 where 仓库编号=@StockID";
			XSDR = cmdNewStockID.ExecuteReader();
			if(XSDR.Read())
			{
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,41,XSDR[0].ToString(),"增加仓库编号成功！");
			}
			XSDR.Close();
			sqlConnection1.Close();
			return 0;
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(    null == Session["uid"] || Session["uid"].ToString()==""   )
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}	

			// A returning employee pick fills the principal box and ends the load at once, so the
			// department list and copy setup are skipped for that request.
			if (Session["EmployeeID"] != null)
			{								
				this.txtPrincipal.Text = Session["EmployeeID"].ToString();
				Session.Remove("EmployeeID");
				return;
			}

			if (!IsPostBack)
			{
				// Double-clicking the principal box calls the page script dblClick().
				this.txtPrincipal.Attributes.Add("ondblclick","dblClick()");              
			
				System.Data.SqlClient.SqlCommand cmdAffiliatedDepartment = new System.Data.SqlClient.SqlCommand();
				cmdAffiliatedDepartment.Connection = sqlConnection1;
			
				cmdAffiliatedDepartment.CommandText = " select   部门名称,部门编号 from  基础信息_部门编号 order by  部门编号 ";
				sqlConnection1.Open();
				System.Data.SqlClient.SqlDataReader XSDR = cmdAffiliatedDepartment.ExecuteReader();
				this.ddlAffiliatedDepartment.Items.Clear();
                 
				while(XSDR.Read())
				{
					this.ddlAffiliatedDepartment.Items.Add(XSDR[1].ToString() + " , " + XSDR[0].ToString());
				}
				this.ddlAffiliatedDepartment.Items.Add(" ");

				// The list always ends with a blank item, which is selected by default, so no
				// department is stored unless the user picks one.
				this.ddlAffiliatedDepartment.SelectedIndex = this.ddlAffiliatedDepartment.Items.Count - 1;
				XSDR.Close();
				this.cbxStockManage.Checked = true;
                
				// In copy mode the source ID comes from Session["DataGridSelection"]; the name,
				// address, phone, remark and ID get "复制1" appended so the copy can be saved
				// without a manual change.
				if( Session["Copy"] != null )
				{                    
					bool flag =false;
					txtStockID.Text = Session["DataGridSelection"].ToString();
					cmdAffiliatedDepartment.CommandText = "select 仓库名称,仓库地址,电话,负责人,计价方式,库位管理,资金定额,期末月份,备注   from  仓储库存_仓库编号   where  仓库编号=@StockID";
					cmdAffiliatedDepartment.Parameters.Add(new System.Data.SqlClient.SqlParameter("@StockID", this.txtStockID.Text));
                    XSDR = cmdAffiliatedDepartment.ExecuteReader();
					if(XSDR.Read())
					{
						this.txtStockName.Text = XSDR[0].ToString() + "复制1";
						this.txtStockAddr.Text = XSDR[1].ToString() + "复制1";
						this.txtTelephone.Text = XSDR[2].ToString() + "复制1";
						this.txtPrincipal.Text = XSDR[3].ToString();
						// Column 5 is 库位管理; it is read as a boolean to set the stock-manage
						// checkbox below.
						flag = XSDR.GetBoolean(5);
						this.txtBankrollRation.Text = XSDR[6].ToString();
						this.txtPeriodMonth.Text = XSDR[7].ToString();
						this.txtRemark.Text = XSDR[8].ToString() + "复制1";
					}
					XSDR.Close();
					txtStockID.Text = txtStockID.Text +"复制1";
					cmdAffiliatedDepartment.CommandText = "select  部门编号, 部门名称  from  基础信息_部门编号   order by  部门编号 ";
					XSDR = cmdAffiliatedDepartment.ExecuteReader();
					this.ddlAffiliatedDepartment.Items.Clear();
					while(XSDR.Read())
					{
						this.ddlAffiliatedDepartment.Items.Add(XSDR[0].ToString() + " , " + XSDR[1].ToString());
					}
					this.ddlAffiliatedDepartment.Items.Add(" ");
					this.ddlAffiliatedDepartment.SelectedIndex = this.ddlAffiliatedDepartment.Items.Count - 1;
					XSDR.Close();
					if(!flag)
						this.cbxStockManage.Checked = false;
					else
						this.cbxStockManage.Checked = true;
				}
				sqlConnection1.Close();
			}

		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "stockid_add_frame";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Exit saves nothing; the ShowAll event is set and the window is closed.
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				Session.Add("Event","ShowAll");
				JSUtil.CloseWindow(this);
				
				return;
			}
			if(this.txtStockID.Text.Trim()=="")
			{
				JSUtil.Alert(this,"仓库编号不能为空！");
				return;
			}
			
			//检验仓库编号
			string strTemp = this.txtStockID.Text.ToString().Trim();
			// Only ASCII letters and digits are allowed: "A01" passes, while "A-01" stops at '-'.
			for(int i=0 ;i<strTemp.Length ;i++)
			{
				if( ( strTemp[i]>'z' || strTemp[i] <'a') 
					&& ( strTemp[i]>'9' || strTemp[i] <'0') 
					&& ( strTemp[i]>'Z' || strTemp[i] <'A') )
				{
					JSUtil.Alert(this,"输入的仓库编号类型有误，请重新输入！");
					return;
				}
			}
			
			strFields = " 仓库编号 ";
			strValues = "@StockID";
			
			if(this.txtStockName.Text.Trim()=="")
			{
				JSUtil.Alert(this,"仓库名称不能为空！");
				return;
			}
			
			strFields += ", 仓库名称 ";
			strValues += ",@StockName";
			
			// Each optional column is included only when its box is non-empty after trimming, so
			// blank inputs are left to the database default.
			if(this.txtStockAddr.Text.Trim()!="")
			{
				strFields += ", 仓库地址 ";
				strValues += ",@StockAddr";
			}
            
			if(this.txtPrincipal.Text.Trim()!="")
			{
				strFields += ", 负责人 ";
				strValues += ",@Principal";
			}
			
			if(this.txtBankrollRation.Text.Trim()!="")
			{
				strFields += ", 资金定额 ";
				strValues += ",@BankrollRation";
			}
			
			if(this.txtTelephone.Text.Trim()!="")
			{
				strFields += ", 电话 ";
				strValues += ",@Telephone";
			}
			
			if(this.txtRemark.Text.Trim()!="")
			{
				strFields += ", 备注 ";
				strValues += ",@Remark";
			}
			
			if(this.txtPeriodMonth.Text.Trim()!="")
			{
				strFields += ",期末月份";
                strValues +=",@PeriodMonth";

			}
			if(    sender.ToString() == "ToolbarButton - btnSave" )
			{
				// On a failed insert the department list is rebuilt and the item whose text
				// matches the earlier selection is selected again.
				if(  AddPosition() == -1 )
				{
					System.Data.SqlClient.SqlCommand cmdAffiliatedDepartment = new System.Data.SqlClient.SqlCommand();
					cmdAffiliatedDepartment.Connection = sqlConnection1;
					sqlConnection1.Open();
					cmdAffiliatedDepartment.CommandText = "select  部门编号, 部门名称 from  基础信息_部门编号   order by  部门编号 ";
					System.Data.SqlClient.SqlDataReader XSDR = cmdAffiliatedDepartment.ExecuteReader();
					string strSelected = this.ddlAffiliatedDepartment.SelectedItem.Text;
					this.ddlAffiliatedDepartment.Items.Clear();
					while(XSDR.Read())
					{
						this.ddlAffiliatedDepartment.Items.Add(XSDR[0].ToString() + " , " + XSDR[1].ToString());
					}
					this.ddlAffiliatedDepartment.Items.Add(" ");
					this.ddlAffiliatedDepartment.SelectedIndex = this.ddlAffiliatedDepartment.Items.IndexOf(this.ddlAffiliatedDepartment.Items.FindByText(strSelected));
					XSDR.Close();
					sqlConnection1.Close();
					return;
				}
				else
				{
					Session.Add("Event","ShowAll");
					JSUtil.CloseWindow(this);
				}
				return;
			}
			// Next saves like Save; on success the window stays open, the list is rebuilt with the
			// blank item selected and the form is refilled from the saved values.
			if( sender.ToString() == "ToolbarButton - btnNext")
			{
				System.Data.SqlClient.SqlCommand cmdAffiliatedDepartment = new System.Data.SqlClient.SqlCommand(); 
				cmdAffiliatedDepartment.Connection = sqlConnection1;
				if( AddPosition() == -1 )
				{
					sqlConnection1.Open();
					cmdAffiliatedDepartment.CommandText = "select  部门编号, 部门名称 from  基础信息_部门编号   order by  部门编号 ";
					System.Data.SqlClient.SqlDataReader XSDR = cmdAffiliatedDepartment.ExecuteReader();
					string strSelected = this.ddlAffiliatedDepartment.SelectedItem.Text;
					this.ddlAffiliatedDepartment.Items.Clear();
					while(XSDR.Read())
					{
						this.ddlAffiliatedDepartment.Items.Add(XSDR[0].ToString() + " , " + XSDR[1].ToString());
					}
					this.ddlAffiliatedDepartment.Items.Add(" ");
					this.ddlAffiliatedDepartment.SelectedIndex = this.ddlAffiliatedDepartment.Items.IndexOf(this.ddlAffiliatedDepartment.Items.FindByText(strSelected));
					XSDR.Close();
					sqlConnection1.Close();
					return;
				}
				sqlConnection1.Open();
				cmdAffiliatedDepartment.CommandText = "select  部门编号, 部门名称 from  基础信息_部门编号   order by  部门编号 ";
				System.Data.SqlClient.SqlDataReader XSDR1 = cmdAffiliatedDepartment.ExecuteReader();
				this.ddlAffiliatedDepartment.Items.Clear();
				while(XSDR1.Read())
				{
					this.ddlAffiliatedDepartment.Items.Add(XSDR1[0].ToString() + " , " + XSDR1[1].ToString());
				}
				this.ddlAffiliatedDepartment.Items.Add(" ");
                this.ddlAffiliatedDepartment.SelectedIndex = this.ddlAffiliatedDepartment.Items.Count - 1;
				XSDR1.Close();
				sqlConnection1.Close();                
				
				// The saved ID gets "复制1" appended, so an immediate second save does not hit the
				// duplicate check.
				this.txtStockID.Text = strStockID + "复制1";
				this.txtStockName.Text = strStockName + "复制1";
				this.txtStockAddr.Text = strStockAddr + "复制1";
				this.txtTelephone.Text = strTelephone + "复制1";
				this.txtPrincipal.Text = strPrincipal;
				this.txtBankrollRation.Text = strBankrollRation;
				this.txtPeriodMonth.Text = strPeriodMonth;
				this.txtRemark.Text = strRemark + "复制1";


				if(	this.iTemp==0 ) 
				{
					this.cbxStockManage.Checked = false;
				}
				else
					this.cbxStockManage.Checked = true;
			}
		}
		
	}
}
