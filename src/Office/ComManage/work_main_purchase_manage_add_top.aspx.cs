/*
 * Shows and edits the header of one purchase record (number, handler, date, remark) in the top
 * frame and passes saves on to the main frame. The "action" query string picks a mode: btnAdd
 * pre-fills today's date and the signed-in user's name, while btnEdit and Dbl load the record
 * named by the first entry of Session["Selection"] through ShowAll. Each mode shows one of three
 * toolbars. The "Event" query string drives saving: the handler's name is mapped back to an
 * account, the four values go into Session["strValue"], and the main frame's form is posted with
 * the same Event.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Office.ComManage
{
	/// <summary>
	/// work_main_purchase_manage_add_top 的摘要说明。
	/// </summary>
	public class work_main_purchase_manage_add_top : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtPurchase;
		/// <summary>
		/// Holds the handler, shown as a name but turned into the account value before saving.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox btnAdmin;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.TextBox txtSyntax;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Data.DataTable DTable=new DataTable();
		protected string[] strShowFields;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
		/// <summary>
		/// Set to "btnAdd" while in add mode and cleared after a successful save.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtAdd;
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox txtSelection;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

			if(!IsPostBack)
			{
				txtDate.ReadOnly = true;
				txtPurchase.ReadOnly = true;
				txtSyntax.ReadOnly = true;
				btnAdmin.ReadOnly = true;
				
				txtAdd.Text = "";
			}

			// Session["Selection"] must be a string array; its first entry is the record number
			// that btnEdit and Dbl load.
			if(Session["Selection"] != null&&Session["Selection"].ToString()!="")
			{
				txtSelection.Text = ((string[])Session["Selection"])[0].ToString();
			}
			
			if(Request.QueryString["action"] != null)
			{
                #region
                string ss;
				string sSql;
                switch (Request.QueryString["action"])
				{
					case "btnAdd":
						// Uses the server's current-culture short date format, and the date is
						// saved as this text.
						txtDate.Text = System.DateTime.Now.ToShortDateString();

						sSql = " select  *  from  基础信息_员工编号 ";
						// Single quotes are doubled so the account stays inside the string
						// literal.
						sSql += string.Format(" where 用户帐号='{0}'"
							,Session["uid"].ToString().Replace("'","''"));
						DBZenberia DBH=new DBZenberia();
						
						DBH.ExecuteSelectCommand(sSql,"基础信息_员工编号");

						DTable.Clear();
						DTable = DBH.theDataSet.Tables["基础信息_员工编号"];
						
						// With no matching employee row, the handler box keeps its previous text.
						if(DTable.Rows.Count >= 1)
						{
							btnAdmin.Text = DTable.Rows[0]["员工姓名"].ToString();
						}
						
						// A placeholder only; the real number is assigned by Init_Code when
						// AddSave runs.
						txtPurchase.Text = "自动生成...";
						txtSyntax.ReadOnly = false;

						Toolbar1.Visible = true;
						Toolbar2.Visible = false;
						Toolbar3.Visible = false;

						txtAdd.Text = "btnAdd";
						break;

					case "btnEdit":

						txtSyntax.ReadOnly = false;

						Toolbar1.Visible = false;
						Toolbar2.Visible = false;
						Toolbar3.Visible = true;

						// Edit and view load the same record; they differ only in whether the
						// remark is editable and which toolbar is shown.
						ss = txtSelection.Text;

						ShowAll(ss);

						break;

					case "Dbl":
						ss = txtSelection.Text;

						ShowAll(ss);

						Toolbar1.Visible = false;
						Toolbar2.Visible = true;
						Toolbar3.Visible = false;

						break;

					default:
						break;
				}

                // Clears the query string from the form action so a later postback is not taken
                // for the same action again.
                JSUtil.ExecuteBlock(this , "work_main_purchase_manage_add_top.action='work_main_purchase_manage_add_top.aspx'");
                #endregion
            }


			if(Request.QueryString["Event"] != null)
			{
                #region
				string sSql;
                switch (Request.QueryString["Event"])
				{
					case "AddSave":

						// The number comes from the current maximum at save time and replaces the
						// placeholder shown since btnAdd.
						Init_Code();

						string[] strv=new string[4];
						
						sSql = " select  *  from  基础信息_员工编号 ";
						sSql += string.Format(" where 员工姓名='{0}'"
							,btnAdmin.Text.Replace("'","''"));
						DBZenberia DBZenberia01=new DBZenberia();

						DBZenberia01.ExecuteSelectCommand(sSql,"基础信息_员工编号");

						DTable.Clear();
						DTable = DBZenberia01.theDataSet.Tables["基础信息_员工编号"];
						
						// The name is matched exactly. With two employees of the same name, the
						// first row's account is used; with none, the name itself is saved.
						if(DTable.Rows.Count >= 1)
						{
							btnAdmin.Text = DTable.Rows[0]["用户帐号"].ToString();
						}

						strv[0] = txtPurchase.Text;
						strv[1] = btnAdmin.Text;
						strv[2] = txtDate.Text;
						strv[3] = txtSyntax.Text;

						// Order is number, handler account, date, remark.
						Session["strValue"] = strv;

						// The main frame's form action is set to carry Event=AddSave, then that
						// form is submitted.
						JSUtil.ExecuteStartup(this , "parent.frames[\"frame_main\"].work_main_purchase_manage_add_main.action=\"work_main_purchase_manage_add_main.aspx?Event=AddSave\";");
					
						JSUtil.SubmitForm(this , "parent.frames[\"frame_main\"].work_main_purchase_manage_add_main");
					
						break;


					// Unlike AddSave, Init_Code is not called here, so the number loaded by
					// ShowAll is kept.
					case "EditSave":

						string[] strValue=new string[4];
						
						sSql = " select  *  from  基础信息_员工编号 ";
						sSql += string.Format(" where 员工姓名='{0}'"
							,btnAdmin.Text.Replace("'","''"));
						DBZenberia DBZenberia=new DBZenberia();

						DBZenberia.ExecuteSelectCommand(sSql,"基础信息_员工编号");

						DTable.Clear();
						DTable = DBZenberia.theDataSet.Tables["基础信息_员工编号"];
						
						if(DTable.Rows.Count >= 1)
						{
							btnAdmin.Text = DTable.Rows[0]["用户帐号"].ToString();
						}

						strValue[0] = txtPurchase.Text;
						strValue[1] = btnAdmin.Text;
						strValue[2] = txtDate.Text;
						strValue[3] = txtSyntax.Text;

						Session["strValue"] = strValue;

						JSUtil.ExecuteStartup(this , "parent.frames[\"frame_main\"].work_main_purchase_manage_add_main.action=\"work_main_purchase_manage_add_main.aspx?Event=EditSave\";");
					
						JSUtil.SubmitForm(this , "parent.frames[\"frame_main\"].work_main_purchase_manage_add_main");
					
						break;

					case "Success":
						txtAdd.Text = "";

						
						txtDate.ReadOnly = true;
						txtPurchase.ReadOnly = true;
						txtSyntax.ReadOnly = true;
						btnAdmin.ReadOnly = true;

						JSUtil.ExecuteBlock(this , "window.returnValue=\"SubmitForm\"");		

						break;
				}
				
				JSUtil.ExecuteBlock(this , "work_main_purchase_manage_add_top.action='work_main_purchase_manage_add_top.aspx'");
                #endregion
            }

		}

		/// <summary>
		/// Sets txtPurchase to one more than the largest stored number: a maximum of 41 gives "42".
		/// An empty table, where MAX returns NULL, gives "1". The stored value must parse as an
		/// int, or int.Parse throws. The result is read back from theDataSet under the name passed
		/// to ExecuteSelectCommand, not under the queried table's name.
		/// </summary>
		private void Init_Code()
		{
			#region
			string sSql = " select distinct  max(采购入库单号) from 协同办公_用品采购主表 ";
			DBZenberia DBZenberia=new DBZenberia();

			DBZenberia.ExecuteSelectCommand(sSql,"协同办公_用品类别");

			DTable = DBZenberia.theDataSet.Tables["协同办公_用品类别"];

			if(DTable.Rows.Count < 1)
			{
				txtPurchase.Text = "1";
				return;
			}
						
			if(DTable.Rows[0][0] == System.DBNull.Value)
			{
				txtPurchase.Text = "1";
			}
			else
			{
				txtPurchase.Text = System.Convert.ToString((int.Parse(DTable.Rows[0][0].ToString())+1));
			}
            #endregion
        }

		/// <summary>
		/// Loads one record by number into the four boxes, reading columns by position in the order
		/// of strShowFields. It then swaps the handler account for the third column of the matching
		/// employee row. If the number is not found, the parent window is closed. For ss it runs:
		/// select 采购入库单号 as 采购单,经办人,登记日期,备注说明 from 协同办公_用品采购主表 where 采购入库单号='ss'.
		/// </summary>
		private void ShowAll(string ss)
		{
			strShowFields = new string[4];
			strShowFields[0] = "采购入库单号 as 采购单";
			strShowFields[1] = "经办人";
			strShowFields[2] = "登记日期";
			strShowFields[3] = "备注说明";

			string sSql="select  " + strShowFields[0];

			// GetUpperBound(0) is 3, so fields 1 to 3 are appended after the first, each preceded
			// by a comma.
			for(int j=1;j<=strShowFields.GetUpperBound(0);j ++)
				sSql = sSql + "," + strShowFields[j];
			
			sSql += "  from  协同办公_用品采购主表  ";
			sSql += string.Format(" where 采购入库单号='{0}'",ss.Replace("'","''"));
			DBZenberia DBZenberia=new DBZenberia();

			DBZenberia.ExecuteSelectCommand(sSql,"协同办公_用品类别");

			DTable = DBZenberia.theDataSet.Tables["协同办公_用品类别"];

			if(DTable.Rows.Count < 1) 
			{
				JSUtil.CloseParent(this);
				return;
			}
			
			txtPurchase.Text = DTable.Rows[0][0].ToString();
			
			btnAdmin.Text = DTable.Rows[0][1].ToString();

			txtDate.Text = DTable.Rows[0][2].ToString();
			
			txtSyntax.Text = DTable.Rows[0][3].ToString();
			
			sSql = " select  *  from  基础信息_员工编号 ";
			sSql += string.Format(" where 用户帐号='{0}'"
				,btnAdmin.Text.Replace("'","''"));
			DBZenberia DBZenberia01=new DBZenberia();

			DBZenberia01.ExecuteSelectCommand(sSql,"基础信息_员工编号");

			DTable.Clear();
			DTable = DBZenberia01.theDataSet.Tables["基础信息_员工编号"];
			
			// If the account has no employee row, the box keeps showing the account.
			if(DTable.Rows.Count < 1)
			{
				return;
			}
			
			btnAdmin.Text = DTable.Rows[0][2].ToString();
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
			this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
			this.Toolbar2.ButtonClick += new EventHandler(this.Toolbar2_ButtonClick);
			this.Toolbar3.ButtonClick += new EventHandler(this.Toolbar3_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Add-mode toolbar: cancel closes the window, save calls the client function btnSave(),
		/// and the other two buttons call btnAddAdd() or btnAddDel() through startup scripts.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnAddCancel")
			{
				JSUtil.CloseParent(this);
			}
			else
			{
				if(sender.ToString() == "ToolbarButton - btnAddSave")
				{
					JSUtil.ExecuteStartup(this , " btnSave();\n ");
				}
				else
				{
					if(sender.ToString() == "ToolbarButton - btnAddAdd")
					{
						string sRegisterScript="<script language=JavaScript>";
						
						sRegisterScript += "btnAddAdd()";

						sRegisterScript += "</script>";

						// The string carries its own script tags because RegisterStartupScript
						// writes it into the page as given.
						RegisterStartupScript("areadelete1" + System.DateTime.Now.ToString() , sRegisterScript );
					}
					else
					{
						if(sender.ToString() == "ToolbarButton - btnAddDel")
						{
							string sRegisterScript="<script language=JavaScript>";
						
							sRegisterScript += "btnAddDel()";

							sRegisterScript += "</script>";

							RegisterStartupScript("areadelete1" + System.DateTime.Now.ToString() , sRegisterScript );

						}
					}
				}
			}
		}

		/// <summary>
		/// Toolbar for the read-only view opened by Dbl: exit closes the window, and delete calls
		/// the client function btnDelete().
		/// </summary>
		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else
			{
				if(sender.ToString() == "ToolbarButton - btnDelete")
				{
					string sRegisterScript="<script language=JavaScript>";
						
					sRegisterScript += "btnDelete()";

					sRegisterScript += "</script>";

					RegisterStartupScript("areadelete1" + System.DateTime.Now.ToString() , sRegisterScript );
				}
			}
		}
		
		/// <summary>
		/// Edit-mode toolbar, mirroring Toolbar1 with btnEditAdd() and btnEditDel() as the client
		/// functions.
		/// </summary>
		private void Toolbar3_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnEditCancel")
			{
				JSUtil.CloseParent(this);
			}
			else
			{
				if(sender.ToString() == "ToolbarButton - btnEditSave")
				{
					JSUtil.ExecuteStartup(this , " btnSave();");
				}
				else
				{
					if(sender.ToString() == "ToolbarButton - btnEditAdd")
					{
						string sRegisterScript="<script language=JavaScript>";
						
						sRegisterScript += "btnEditAdd()";

						sRegisterScript += "</script>";

						RegisterStartupScript("areadelete1" + System.DateTime.Now.ToString() , sRegisterScript );
					}
					else
					{
						if(sender.ToString() == "ToolbarButton - btnEditDel")
						{
							string sRegisterScript="<script language=JavaScript>";
						
							sRegisterScript += "btnEditDel()";

							sRegisterScript += "</script>";

							RegisterStartupScript("areadelete1" + System.DateTime.Now.ToString() , sRegisterScript );

						}
					}
				}
			}
		}

	}
}
