/*
 * Drives the top frame of an application form. It fills the applicant, department and position
 * boxes from a user lookup, shows one of three toolbars according to the Event query value, and on
 * save passes five values to the main frame through Session["txtValue"] before submitting that
 * frame's form. Page_Load runs first and applies any applicant chosen in a popup through
 * Session["strDepartmentID"], then EventDealwith dispatches. Init_neck stores the applicant's
 * account, department id and position id in ViewState, and the save branches read them back, so a
 * lookup must have succeeded on an earlier request. Session["Selection"] carries the application
 * number between requests.
 */
namespace brametra.Office.assistant
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Security.Cryptography;
	using System.Web.Mail;
	using System.Web.UI;
	using System.Data.SqlClient;
	using Microsoft.Web.UI.WebControls;

	public class application_neckthings_top : System.Web.UI.Page
	{
		/// <summary>
		/// DTable holds an application row or the max-number result; DTableI holds the applicant
		/// lookup from Init_neck.
		/// </summary>
		protected System.Data.DataTable DTable=new DataTable() ;
		protected System.Data.DataTable DTableI=new DataTable() ;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar2;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox txtAdd;
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		protected System.Web.UI.WebControls.TextBox txtSelection;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtNo;
		protected System.Web.UI.WebControls.TextBox txtWrite;
		protected System.Web.UI.WebControls.TextBox txtApply;
		protected System.Web.UI.WebControls.TextBox txtBranch;
		protected System.Web.UI.WebControls.TextBox txtResult;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar3;
		private void Page_Load(object sender, System.EventArgs e)
		{
			//双击选人
			this.txtApply.Attributes.Add("Ondblclick","dblClickAreaID()");
			this.txtApply.Attributes.Add("title","双击选择");
			// On first load only: the number is generated at save time, and the applicant,
			// department and writer boxes are filled by code, not by typing.
			if(!IsPostBack)
			{
				this.txtAdd.Text = "";
				txtNo.Text = "自动生成...";
				txtNo.ReadOnly = true;
				txtApply.ReadOnly = true;
				txtBranch.ReadOnly = true;
				txtWrite.ReadOnly = true;
				Session["btnEditwang"]=null;
			}
			//选择申请人触发
			if(Session["strDepartmentID"]!=null && Session["strDepartmentID"].ToString()!= "")
			{
				// Keeps the previous applicant text so Init_neck can put it back if the chosen id
				// matches no user.
				Session["txtApply"]=txtApply.Text;
				txtApply.Text = Session["strDepartmentID"].ToString();
				txtApply_TextChanged(null,null);//当文本框内容改变时
				// Cleared so the same popup choice is not applied again on the next postback.
				Session["strDepartmentID"] = null;
			}

			if(Session["Selection"]!=null && Session["Selection"].ToString() !="")
			{
				txtSelection.Text = Session["Selection"].ToString();
			}

			EventDealwith();
		}

		private void EventDealwith()
		{
			if(Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{						
					// Edit mode: ShowAll needs Session["Selection"] to name an existing
					// application, and it sets txtApply to that row's applicant, which Init_neck
					// then looks up.
					case "btnEdit":
						Session["btnEditwang"]="btnEditwang";
						ShowAll();
						Init_neck(txtApply.Text);
						Toolbar1.Visible = false;
						Toolbar2.Visible = false;
						Toolbar3.Visible = true;
						break;
					
					case "btnAdd":
						// A new application starts with the logged-in user in Session["uid"] as
						// the applicant.
						Init_neck(Session["uid"].ToString());
						Toolbar1.Visible = true;
						Toolbar2.Visible = false;
						Toolbar3.Visible = false;
						this.txtAdd.Text = "btnAdd";
						break;

					case "DBC":
						ShowAll();
						Init_neck(txtApply.Text);
						Toolbar1.Visible = false;
						Toolbar2.Visible = true;
						Toolbar3.Visible = false;
						break;					

					case "AddSave":
						// Init_Show overwrites Session["Selection"] with the next number, which
						// becomes element 0 and is then cleared.
						Init_Show();
						string[] txtValue1 = new string[5];
						txtValue1[0] = Session["Selection"].ToString();
						Session["Selection"]=null;
						txtValue1[1] = txtResult.Text;
						// These ViewState keys exist only after an Init_neck lookup has found a
						// row on this page.
						txtValue1[2] = this.ViewState["申请人"].ToString();
						txtValue1[3] = this.ViewState["部门编号"].ToString();
						txtValue1[4] = this.ViewState["岗位编号"].ToString();
						Session["txtValue"] = txtValue1;
						// Points the main frame's form at its AddSave event and submits it; that
						// page takes the five values from Session["txtValue"].
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].application_neckthings_main.action=\"application_neckthings_main.aspx?Event=AddSave\";");
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].application_neckthings_main");
						break;
					
					case "EditSave":
						// Edit keeps the existing number shown in txtNo instead of generating one.
						string[] txtValue2 = new string[5] {txtNo.Text,txtResult.Text,this.ViewState["申请人"].ToString(),this.ViewState["部门编号"].ToString(),this.ViewState["岗位编号"].ToString() };
						Session["txtValue"] = txtValue2;
						JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].application_neckthings_main.action=\"application_neckthings_main.aspx?Event=EditSave\";");
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].application_neckthings_main");
						break;

					case "Success":
						this.txtResult.ReadOnly = true;
						this.txtAdd.Text = "";
						// Sets window.returnValue so the window that opened this one can see that
						// the submit went through.
						JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
						break;


				}
				// Resets this form's action without the query string so the next postback does not
				// replay the same Event.
				JSUtil.ExecuteBlock(this,"application_neckthings_top.action='application_neckthings_top.aspx'");
			}
		}

		//显示申请序号的最大值
		private void Init_Show()
		{
			string strSelect="select max(申请序号) as maxsqdh from 协同办公_事务申请 ";
			DBZenberia SelectDBC = new DBZenberia();
			SelectDBC.ExecuteSelectCommand(strSelect,"协同办公_事务申请");
			DTable=SelectDBC.theDataSet.Tables["协同办公_事务申请"];
			// An empty table gives a null max, so the first number is 1. Otherwise it is max plus
			// 1, so a max of 41 gives "42". The number is stored as a string.
			Session["Selection"]=(DTable.Rows[0]["maxsqdh"]==DBNull.Value ? 1 : int.Parse(DTable.Rows[0]["maxsqdh"].ToString())+1).ToString();
		}

		//显示
		private void ShowAll()
		{
			// Single quotes are doubled so the value stays inside the SQL literal. Rows[0] is read
			// directly, so a row must exist.
			string strSelect=string.Format(" select * from 协同办公_事务申请 where 申请序号='{0}'",Session["Selection"].ToString().Replace("'","''"));
			DBZenberia SelectDBC = new DBZenberia();
			SelectDBC.ExecuteSelectCommand(strSelect,"协同办公_申请类别");
			DTable=SelectDBC.theDataSet.Tables["协同办公_申请类别"];

			this.txtResult.Text = DTable.Rows[0]["申请事由"].ToString();
			this.txtNo.Text =Session["Selection"].ToString();
			this.txtApply.Text=DTable.Rows[0]["申请人"].ToString();
		}

		//初始化申请人、部门名称、岗位名称
		private void Init_neck(string ss)
		{
			// The four tables are joined on department id, position id and account and filtered to
			// account ss. The index reads below depend on the selected column order: 0 is the
			// account, 1 is 岗位名称, 2 is 部门名称.
			string strSelect = " select 基础信息_员工编号.用户帐号,岗位名称,部门名称,基础信息_部门编号.部门编号,基础信息_岗位编号.岗位编号 from 基础信息_员工编号,基础信息_部门编号,基础信息_岗位编号,基础信息_用户口令  where ";
			strSelect+=" 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 and ";
			strSelect+=" 基础信息_岗位编号.岗位编号 =基础信息_用户口令.岗位编号  ";
			strSelect+=" and  基础信息_用户口令.用户帐号 =  基础信息_员工编号.用户帐号 ";
			strSelect+=string.Format(" and 基础信息_员工编号.用户帐号='{0}'",ss == null ? "" : ss.Replace("'","''"));

			DBZenberia SelectDBC = new DBZenberia();
			SelectDBC.ExecuteSelectCommand(strSelect,"协同办公_事务类别");
			DTableI.Clear();
			DTableI=SelectDBC.theDataSet.Tables["协同办公_事务类别"];



			// When no user matches, the applicant text saved in Page_Load is put back, and
			// ViewState keeps the ids from any earlier lookup.
			if(DTableI.Rows.Count < 1)
			{	
				txtApply.Text=Session["txtApply"].ToString();
				JSUtil.Alert(this,"可能是数据库出错");
				return ;
			}


			// Both boxes show a name followed by the department in brackets, so a name "a" and a
			// department "d" give "a[d]".
			txtBranch.Text = DTableI.Rows[0][1].ToString() + "["+ DTableI.Rows[0][2].ToString()+ "]";
			txtApply.Text = DTableI.Rows[0][0].ToString() +"["+ DTableI.Rows[0][2].ToString()+ "]";

			if(!IsPostBack)
			{
				// Set on first load only, so txtWrite keeps the first account looked up while
				// later applicant changes leave it unchanged.
				txtWrite.Text = DTableI.Rows[0][0].ToString();
			}

			// These three ids are what the AddSave and EditSave branches send.
			this.ViewState["申请人"]=DTableI.Rows[0]["用户帐号"].ToString();
			this.ViewState["部门编号"]=DTableI.Rows[0]["部门编号"].ToString();
			this.ViewState["岗位编号"]=DTableI.Rows[0]["岗位编号"].ToString();
		}

		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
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
			this.Toolbar2.ButtonClick += new System.EventHandler(this.Toolbar2_ButtonClick);
			this.Toolbar3.ButtonClick += new System.EventHandler(this.Toolbar3_ButtonClick);
			this.txtApply.TextChanged += new System.EventHandler(this.txtApply_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		/// <summary>
		/// Buttons are told apart by the sender's ToString text. Each branch only queues client
		/// script; no server data changes here.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{

			if(sender.ToString()=="ToolbarButton - btnAddCancel")
			{
				JSUtil.CloseParent(this);//关闭当前窗
			}
			else if(sender.ToString()=="ToolbarButton - btnAddSave")
			{
				JSUtil.ExecuteStartup(this," btnSave();\n ");
			}
			else if(sender.ToString()=="ToolbarButton - btnAddAdd")
			{
				string Script = "<script language=JavaScript>";
				Script += "btnAddAdd()";
				Script += "</script>";
				// The time suffix varies the key, because RegisterStartupScript skips a key
				// already registered on the page.
				this.RegisterStartupScript("areadelete1" + DateTime.Now.ToString(),Script);
			}
			else if(sender.ToString()=="ToolbarButton - btnAddDel")
			{
				string Script = "<script language=JavaScript>";
				Script += "btnAddDel()";
				Script += "</script>";
				this.RegisterStartupScript("areadelete1" + DateTime.Now.ToString(),Script);
			}
		}

		/// <summary>
		/// Toolbar2 is shown in the DBC view mode and offers only exit and delete.
		/// </summary>
		private void Toolbar2_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);//关闭当前窗
			}
			else if(sender.ToString()=="ToolbarButton - btnDelete")
			{
				string Script = "<script language=JavaScript>";
				Script += "btnDelete()";
				Script += "</script>";
				this.RegisterStartupScript("areadelete1" + DateTime.Now.ToString(),Script);
			}
		}

		/// <summary>
		/// Toolbar3 is shown in edit mode and mirrors Toolbar1's cancel, save, add and delete
		/// actions.
		/// </summary>
		private void Toolbar3_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnEditCancel")
			{
				JSUtil.CloseParent(this);//关闭当前窗
			}
			else if(sender.ToString()=="ToolbarButton - btnEditSave")
			{
				JSUtil.ExecuteStartup(this," btnSave();");
			}
			else if(sender.ToString()=="ToolbarButton - btnEditAdd")
			{
				string Script = "<script language=JavaScript>";
				Script += "btnEditAdd()";
				Script += "</script>";
				this.RegisterStartupScript("areadelete1" + DateTime.Now.ToString(),Script);
			}
			else if(sender.ToString()=="ToolbarButton - btnEditDel")
			{
				string Script = "<script language=JavaScript>";
				Script += "btnEditDel()";
				Script += "</script>";
				this.RegisterStartupScript("areadelete1" + DateTime.Now.ToString(),Script);
			}

		}


		/// <summary>
		/// Page_Load also calls this directly with null arguments after a popup choice; it reruns
		/// the lookup on the current text.
		/// </summary>
		private void txtApply_TextChanged(object sender, System.EventArgs e)
		{
			Init_neck(this.txtApply.Text);
		}

	}
}
