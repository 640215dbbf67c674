/*
 * Drives the header frame of a request record in 协同办公_事务申请: it looks up an applicant's post and
 * department, shows an existing request, and hands a save to the main frame. Each request reads
 * the Event query value in EventDealwith, which picks one of three toolbars (Toolbar1 for add,
 * Toolbar2 for view, Toolbar3 for edit) and fills the fields through ShowAll and Init_neck. A save
 * packs the request number, reason, applicant, department and post into Session["txtValue"], then
 * client script submits the main frame's form to application_stock_main.aspx. Session["Selection"]
 * carries the request number between requests, and Init_neck keeps the applicant ids in ViewState
 * for a later save.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace brametra.Office.assistant
{
	public class application_stock_top : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtResult;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtBranch;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtApply;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtWrite;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtNo;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtSelection;
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox txtAdd;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Holds the last request-table result; ShowAll and Init_Show each replace it with the
		/// table from their own query.
		/// </summary>
		protected System.Data.DataTable DTable = new DataTable();
		/// <summary>
		/// Holds the applicant lookup from Init_neck, whose columns are read partly by position.
		/// </summary>
		protected System.Data.DataTable DTableI = new DataTable();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The double-click hook is added on every request, so the client dblClickAreaID
			// function can be reached from the read-only applicant box.
			txtApply.Attributes.Add("Ondblclick","dblClickAreaID()");
			txtApply.Attributes.Add("title","双击选择");
			// First load only: the number box shows a placeholder until a save assigns one, and
			// the identity fields are read-only because Init_neck fills them.
			if (!IsPostBack)
			{
				txtAdd.Text="";
				txtNo.Text="自动生成...";
				txtNo.ReadOnly = true;
				txtApply.ReadOnly = true;
				txtBranch.ReadOnly = true;
				txtWrite.ReadOnly = true;
				
				Session["btnEditwang"]=null;
			}
			// A non-empty Session["strDepartmentID"] is used as the applicant account once and
			// then cleared. The current text goes to Session["txtApply"] first, because Init_neck
			// puts it back from there when the account finds no row.
			if (Session["strDepartmentID"] != null && Session["strDepartmentID"].ToString() != "")
			{
				Session["txtApply"] = txtApply.Text;
				txtApply.Text = Session["strDepartmentID"].ToString();
				txtApply_TextChanged(null, null);
				Session["strDepartmentID"] = null;
			}
			if (Session["Selection"] != null && Session["Selection"].ToString() != "")
			{
				txtSelection.Text = Session["Selection"].ToString();
			}
			EventDealwith();
		}

		/// <summary>
		/// Does nothing without an Event query value; an unknown value only resets the form action.
		/// </summary>
		private void EventDealwith()
		{
			if (Request.QueryString["Event"] != null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					// ShowAll must run before Init_neck here, since it writes the stored applicant
					// into txtApply, which Init_neck then looks up.
					case "btnEdit":
						Session["btnEditwang"]="btnEditwang";
						ShowAll();
						Init_neck(txtApply.Text);
						Toolbar1.Visible = false;
						Toolbar2.Visible = false;
						Toolbar3.Visible = true;
						break;
					// Add mode takes the logged-in account from Session["uid"] as applicant; the
					// "btnAdd" marker in txtAdd is cleared again by Success.
					case "btnAdd":
						Init_neck(Session["uid"].ToString());
						Toolbar1.Visible = true;
						Toolbar2.Visible = false;
						Toolbar3.Visible = false;
						txtAdd.Text = "btnAdd";
						break;
					// DBC shows the record under Toolbar2, whose only actions are exit and delete.
					case "DBC":
						ShowAll();
						Init_neck(txtApply.Text);
						Toolbar1.Visible = false;
						Toolbar2.Visible = true;
						Toolbar3.Visible = false;
						break;
					case "AddSave":
						//初始化新的申请序号
						Init_Show();
						// Slots are 0 request number, 1 reason, 2 applicant account, 3 department
						// id, 4 post id. Slots 2 to 4 come from ViewState written by Init_neck on
						// an earlier request, so a save needs a prior lookup that found a row.
						string[] t = new string[5];
						t[0] = Session["Selection"].ToString();
						// The new number is cleared from Session once copied, so the next add
						// starts without a selection.
						Session["Selection"] = null;
						t[1] = txtResult.Text;
						t[2] = ViewState["申请人"].ToString();
						t[3] = ViewState["部门编号"].ToString();
						t[4] = ViewState["岗位编号"].ToString();
						Session["txtValue"] = t;
						// Retargets the main frame's form to its AddSave handler and submits it;
						// the values travel in Session["txtValue"], not in the form.
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].application_stock_main.action=\"application_stock_main.aspx?Event=AddSave\";");
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].application_stock_main");
						break;
					case "EditSave":
						// Same as AddSave, except the number is the existing one shown in txtNo.
						string[] t2 = new string[5];
						t2[0] = txtNo.Text;
						t2[1] = txtResult.Text;
						t2[2] = ViewState["申请人"].ToString();
						t2[3] = ViewState["部门编号"].ToString();
						t2[4] = ViewState["岗位编号"].ToString();
						Session["txtValue"] = t2;
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].application_stock_main.action=\"application_stock_main.aspx?Event=EditSave\";");
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].application_stock_main");
						break;
					case "Success":
						txtResult.ReadOnly = true;
						txtAdd.Text = "";
						// Locks the reason box and sets window.returnValue, which the script that
						// opened this window as a dialog can read.
						JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
						break;
				}
				// Resets this form's action to the bare page, so a later postback does not repeat
				// the Event value still in the URL.
				JSUtil.ExecuteBlock(this, "application_stock_top.action='application_stock_top.aspx'");
			}
		}
		/// <summary>
		/// 初始化申请序号
		/// </summary>
		private void Init_Show()
		{
			// The next key is max+1, for example a max of 41 gives "42"; on an empty table MAX
			// returns NULL and the first key is "1". Two users saving at the same time can get the
			// same number.
			string str = "select max(申请序号) as maxsqdh from 协同办公_事务申请 ";
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(str,"协同办公_事务申请");
			DTable = db.theDataSet.Tables["协同办公_事务申请"];
			// For a max of 41 the session gets "42"; int.Parse requires the stored numbers to be
			// integers.
			Session["Selection"] = (DTable.Rows[0]["maxsqdh"]==DBNull.Value ? 1 : int.Parse(DTable.Rows[0]["maxsqdh"].ToString())+1).ToString();

		}
		private void ShowAll()
		{
			// Quotes are doubled so the number stays one SQL string literal. Rows[0] is read
			// without a check, so the number must match an existing row.
			string strCommand = string.Format(" select * from 协同办公_事务申请 where 申请序号='{0}'",Session["Selection"].ToString().Replace("'", "''"));
			DBZenberia db = new DBZenberia();
			db.ExecuteSelectCommand(strCommand,"协同办公_申请类别");
			DTable = db.theDataSet.Tables["协同办公_申请类别"];
			txtResult.Text = DTable.Rows[0]["申请事由"].ToString();
			txtNo.Text = Session["Selection"].ToString();
			txtApply.Text= DTable.Rows[0]["申请人"].ToString();
		}
		private void Init_neck(string ss)
		{	//表连接取值
            // Joins employee, department, post and user tables to find one account's post and
            // department. Selected column order is 0 account, 1 post name, 2 department name, 3
            // department id, 4 post id, 5 employee id; indexes 0 to 2 are read below.
            string strCom = " select 基础信息_员工编号.用户帐号,岗位名称,部门名称,基础信息_部门编号.部门编号,基础信息_岗位编号.岗位编号,员工编号 from 基础信息_员工编号,基础信息_部门编号,基础信息_岗位编号,基础信息_用户口令  where ";
			strCom += @" 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 and ";
			strCom += @" 基础信息_岗位编号.岗位编号 =基础信息_用户口令.岗位编号  ";
			strCom += " and  基础信息_用户口令.用户帐号 =  基础信息_员工编号.用户帐号 ";
			// A null account is treated as empty; quotes are doubled as in ShowAll.
			strCom += string.Format(" and 基础信息_员工编号.用户帐号='{0}'",(ss ?? "").Replace("'", "''"));
			DBZenberia bao = new DBZenberia();
			bao.ExecuteSelectCommand(strCom,"协同办公_事务类别");
			DTableI.Clear();
			DTableI = bao.theDataSet.Tables["协同办公_事务类别"];
			// On no row txtApply gets back the text saved by Page_Load and an alert is shown,
			// while ViewState keeps its earlier ids.
			if(DTableI.Rows.Count < 1)
			{
				txtApply.Text = Session["txtApply"].ToString();
				JSUtil.Alert(this, "可能是数据库出错");
				return;
			}
			// For account "li", post "clerk" and department "sales", txtBranch becomes
			// "clerk[sales]" and txtApply "li[sales]".
			txtBranch.Text = DTableI.Rows[0][1].ToString()+"["+DTableI.Rows[0][2].ToString()+"]";
			txtApply.Text = DTableI.Rows[0][0].ToString()+"["+DTableI.Rows[0][2].ToString()+"]";
			// txtWrite is set on first load only, so it keeps the first looked-up account across
			// postbacks.
			if (!IsPostBack)
			{
				txtWrite.Text = DTableI.Rows[0][0].ToString();
			}
			// AddSave and EditSave read these three back on a later request.
			ViewState["申请人"] = DTableI.Rows[0]["用户帐号"].ToString();//申请人的用户帐号
			ViewState["部门编号"]=DTableI.Rows[0]["部门编号"].ToString();
			ViewState["岗位编号"]=DTableI.Rows[0]["岗位编号"].ToString();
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
			this.txtApply.TextChanged += new System.EventHandler(this.txtApply_TextChanged);
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Toolbar3.ButtonClick += new System.EventHandler(this.Toolbar3_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <summary>
		/// 增加页工具栏操作
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			//取消按钮
			if (sender.ToString() == "ToolbarButton - btnAddCancel")
			{
				JSUtil.CloseParent(this);
			} // 保存按钮
			else if(sender.ToString() == "ToolbarButton - btnAddSave")
			{
				// Save is handed to the client btnSave function; nothing is written on the server
				// here.
				JSUtil.ExecuteStartup(this," btnSave();\n ");

			} // 添加按钮 
			else if(sender.ToString() == "ToolbarButton - btnAddAdd")
			{
				string str = "<script language=JavaScript>";
				str += "btnAddAdd()";
				str += "</script>";
				// The key carries the current time, so it differs from keys used in earlier
				// seconds; a startup script key is registered only once per page.
				RegisterStartupScript("areadelete1" + DateTime.Now.ToString(), str);

			} // 清空按钮 
			else if(sender.ToString() == "ToolbarButton - btnAddDel")
			{
				string str = "<script language=JavaScript>";
				str += "btnAddDel()";
				str += "</script>";
				RegisterStartupScript("areadelete1" + DateTime.Now.ToString(), str);
			}
		}

		/// <summary>
		/// 返回页工具栏操作
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Toolbar2_ButtonClick(object sender, EventArgs e)
		{
			// Buttons are told apart by sender's ToString, which is "ToolbarButton - " followed by
			// the button id.
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			} // 删除按钮 
			else if(sender.ToString() == "ToolbarButton - btnDelete")
			{
				string str = "<script language=JavaScript>";
				str += "btnDelete()";
				str += "</script>";
				RegisterStartupScript("areadelete1" + DateTime.Now.ToString(), str);
			}
		}

		/// <summary>
		/// 修改页工具栏操作
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Toolbar3_ButtonClick(object sender, EventArgs e)
		{
			// 取消按钮
			if (sender.ToString() == "ToolbarButton - btnEditCancel")
			{
				JSUtil.CloseParent(this);
			} // 保存按钮
			else if(sender.ToString() == "ToolbarButton - btnEditSave")
			{
				JSUtil.ExecuteStartup(this," btnSave();");
							
			} // 添加按钮 
			else if(sender.ToString() == "ToolbarButton - btnEditAdd")
			{
				string str = "<script language=JavaScript>";
				str += "btnEditAdd()";
				str += "</script>";
				RegisterStartupScript("areadelete1" + DateTime.Now.ToString(), str);
			} // 清空按钮 
			else if(sender.ToString() == "ToolbarButton - btnEditDel")
			{
				string str = "<script language=JavaScript>";
				str += "btnEditDel()";
				str += "</script>";
				RegisterStartupScript("areadelete1" + DateTime.Now.ToString(), str);
			}
		}

		private void txtApply_TextChanged(object sender, System.EventArgs e)
		{
			// Any posted change to the applicant box reloads post and department for the new text.
			Init_neck(txtApply.Text);
		
		}

	}
}
