/*
 * Runs the edit form for one 协同办公_办理工作 record: a two-digit 编号, a 工作名称, a list of prerequisite IDs,
 * and a checkbox saved to 定制流程权限 as 1 or 0. If Session["Event"] carries an ID on arrival, the
 * record is loaded and OK updates it. Without one, OK inserts a new record after checking that the
 * ID is unused. Prerequisites are picked in a separate dialog, and the next postback reads them
 * from Session["thingNumber"]. The comma-joined IDs stay in ViewState["thingNumber"] while the
 * text box shows the matching names.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Text;
using System.Security.Cryptography;

namespace brametra.Office.SysManage
{
	/// <summary>
	/// Summary description for documentparametersetting_transactiondefine_add.
	/// </summary>
	public class documentparametersetting_transactiondefine_add : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.CheckBox CheckBox1;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.TextBox txtJobName;
		protected System.Web.UI.WebControls.TextBox txtPreconditionWork;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		/// <summary>
		/// Doubles single quotes so a value can sit inside a '...' literal in the SQL built below.
		/// A null value becomes an empty string.
		/// </summary>
		private static string SqlText(string value)
		{
			if (value == null)
				return "";
			return value.Replace("'", "''");
		}
	  
		private void TextBoxes_Init(string strID)
		{
			// In edit mode the ID is the key of an existing record, so the box is made read-only.
			this.txtNumber.ReadOnly = true;
			this.txtNumber.BackColor=System.Drawing.Color.Silver;

            DBZenberia theDB = new DBZenberia();
            StringBuilder theStringBuilder = new StringBuilder();
            
            theStringBuilder.Append( "select 办理工作编号 ,办理工作名称 ,前提工作编号 ,");
            theStringBuilder.Append( "定制流程权限 ");
            theStringBuilder.Append(  " from 协同办公_办理工作");
            theStringBuilder.Append(  " where 办理工作编号='"+SqlText(strID)+"'");
            theDB.ExecuteSelectCommand( theStringBuilder.ToString(),"协同办公_办理工作");
            DataTable theDataTable = theDB.theDataSet.Tables["协同办公_办理工作"];
			string[] str;

			// Keeps the stored comma-joined IDs for saving. The DataTable copy of the column is
			// then overwritten with names, for display only.
			this.ViewState["thingNumber"] = theDataTable.Rows[0]["前提工作编号"].ToString();

			// Each piece is looked up by ID, and its name is appended with a trailing comma.
			// "01,02," splits into "01", "02" and an empty piece. A piece adds a name only when a
			// row matches it, so two matches give something like "A,B,".
			str =theDataTable.Rows[0]["前提工作编号"].ToString().Split(',') ;
			theDataTable.Rows[0]["前提工作编号"]="";
			for(int i=0;i<=str.GetUpperBound(0);i++)
			{
                theStringBuilder.Length=0;
                theStringBuilder.Append("select 办理工作名称 from 协同办公_办理工作 ");
                theStringBuilder.Append(" where 办理工作编号='" + SqlText(str[i]) + "'");
        
                if (theDB.ExecuteSelectCommand(theStringBuilder.ToString(), "协同办公_办理工作_办理工作名称")>0)
				{
                    DataTable dataTable = theDB.theDataSet.Tables["协同办公_办理工作_办理工作名称"];
					theDataTable.Rows[0]["前提工作编号"]+=dataTable.Rows[0]["办理工作名称"].ToString()+",";
					// Empties the shared result table before the next lookup reuses its name.
					dataTable.Clear();
				}
            }

           
			this.txtNumber.Text=theDataTable.Rows[0]["办理工作编号"].ToString();
			this.txtJobName.Text=theDataTable.Rows[0]["办理工作名称"].ToString();
			this.txtPreconditionWork.Text=theDataTable.Rows[0]["前提工作编号"].ToString();
			// Only a trimmed "0" clears the checkbox; any other value, empty included, checks it.
			if (theDataTable.Rows[0]["定制流程权限"].ToString().Trim()=="0")
			{
				this.CheckBox1.Checked=false;
			}
			else
			{
				this.CheckBox1.Checked=true;
			}
            }

		private void Page_Load(object sender, System.EventArgs e)
		{
            if (Session["uid"] == null || Session["uid"].ToString() == "")
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
                return;
            }
           
			if(!IsPostBack)
			{
				// Set only on first load. Because the attribute belongs to the control, it is
				// rendered again on postbacks.
				this.txtPreconditionWork.Attributes.Add("OnDblClick","return TextBoxes_OnDblClick('前提工作')");
			}

			if (Session["Event"] != null)
			{
				// Here Session["Event"] carries the ID of the record to edit, not an event name.
				// It is moved into ViewState and cleared, so later postbacks neither reload the
				// record nor forget which record is being edited.
				this.ViewState["SelectionNumber"]=Session["Event"].ToString();

				Session["Event"]=null;

				TextBoxes_Init(this.ViewState["SelectionNumber"].ToString());
			}


			// Both keys must be present. KindCommon is set only after this page opened the picker,
			// so a session selection without it is left alone.
			if(this.ViewState["KindCommon"]!=null && Session["thingNumber"]!=null)
			{
				string[] str1;
				string str2="";

				str1 =(string[])Session["thingNumber"] ;

				switch(this.ViewState["KindCommon"].ToString())
				{
					case "前提工作":

						str2="";
						
						this.txtPreconditionWork.Text="";
						
						// Rebuilds both forms of the list. For a selection of "01" and "02", str2
						// becomes "01,02," for saving, and the box shows each matching name
						// followed by a comma.
						for(int i=0;i<=str1.GetUpperBound(0);i++)
						{
							str2+=str1[i]+",";

                            DBZenberia theDB = new DBZenberia();
                            StringBuilder theStringBuilder = new StringBuilder();

                            theStringBuilder.Append("select 办理工作名称 from 协同办公_办理工作 ");
                            theStringBuilder.Append(" where 办理工作编号='" + SqlText(str1[i]) + "'");
                            if (theDB.ExecuteSelectCommand(theStringBuilder.ToString(), "协同办公_办理工作") > 0)
							{
								DataTable dataTable =theDB.theDataSet.Tables["协同办公_办理工作"];
								
								this.txtPreconditionWork.Text+=dataTable.Rows[0]["办理工作名称"].ToString()+",";
								dataTable.Clear();
							}
						}
						
						// Clearing KindCommon and the session selection makes this block run once
						// per use of the picker.
						this.ViewState["thingNumber"]=str2;
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
		
				}
			}
			else
			{
				// HiddenCommon names the field whose picker was requested. PreRender echoes it
				// back and the script below blanks it in the browser, so each request opens the
				// dialog only once.
				if((Request["HiddenCommon"]!=null)&&(Request["HiddenCommon"]!=""))
					switch(Request["HiddenCommon"])
					{
						case "前提工作":

							JSUtil.OpenDialog(this,"documentparametersetting_transactiondefine_PreconditionWork.htm",420,520,"documentparametersetting_transactiondefine_add");
							this.ViewState["KindCommon"]="前提工作";

							break;
		
					}
                        
			}
			JSUtil.ExecuteBlock(this,"parent.frames[\"main\"].documentparametersetting_transactiondefine_add.HiddenCommon.value=\"\"");

		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.documentparametersetting_transactiondefine_add_PreRender);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			if(sender.ToString()=="ToolbarButton - btnCancel")
			{
				JSUtil.CloseWindow(this);
			}
			else
				if(sender.ToString()=="ToolbarButton - btnOK")
			{
                DBZenberia dblink = new DBZenberia(); 

				// The checks run in order and stop at the first failure, alerting and refocusing
				// the offending box after 200 ms. "07" passes, "7" fails the length test, and "a1"
				// fails short.Parse.
				if (this.txtNumber.Text.Trim()=="")
				{	
					JSUtil.Alert(this,"请输入两位数字编号");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtNumber.focus()\",200)");
					return;
				}
				if (this.txtNumber.Text.Trim().Length!=2)
				{	
					JSUtil.Alert(this,"请输入两位数字编号");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtNumber.focus()\",200)");
					return;
				}
				try
				{
					short.Parse(this.txtNumber.Text.Trim());
				}
				catch
				{
					JSUtil.Alert(this,"请输入两位数字编号");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtNumber.focus()\",200)");
					return;
				}

				if (this.txtJobName.Text.Trim()=="")
				{	
					JSUtil.Alert(this,"工作名称不能为空，请输入！");
					JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtJobName.focus()\",200)");
					return;
				}
	
                StringBuilder theStringBuilder = new StringBuilder();

				// A non-empty SelectionNumber means the form was opened on an existing record. The
				// ID is then kept, and the other three fields are written to that record.
				if ((this.ViewState["SelectionNumber"]!=null) && (this.ViewState["SelectionNumber"].ToString() != ""))
				{
                    theStringBuilder.Append( "update  协同办公_办理工作 set  办理工作名称='{0}' , 前提工作编号='{1}' , 定制流程权限='{2}'  ");
                    theStringBuilder.Append( " where 办理工作编号='{3}'");

                    // {2} receives 1 or 0 from the checkbox. The text fields pass through SqlText
                    // before String.Format places them inside quotes.
                    string StrSql = String.Format(theStringBuilder.ToString(),SqlText(this.txtJobName.Text.Trim()),SqlText(this.ViewState["thingNumber"].ToString()),this.CheckBox1.Checked?1:0,SqlText(this.ViewState["SelectionNumber"].ToString()));

					try
					{			
                        dblink.ExecuteModifyCommand(StrSql);
					}
					catch(Exception ee)
					{
						JSUtil.Alert(this,"更改协同办公_办理工作记录出错，出错原因为："+ee.Message.ToString());
						return;
					}

				}
				else
				{
                    String DataBase = "协同办公_办理工作";

                    // Any existing row with the entered ID stops the insert with a duplicate
                    // warning.
                    theStringBuilder.Append("select * from 协同办公_办理工作 where 办理工作编号='" + SqlText(this.txtNumber.Text.Trim()) + "'");
                    if (dblink.ExecuteSelectCommand(theStringBuilder.ToString(), DataBase) > 0)
					{
						JSUtil.Alert(this,"编号重复，请重新输入！");
						JSUtil.ExecuteStartup(this,"window.setTimeout(\"document.all.txtNumber.focus()\",200)");
						return;
					}

                    theStringBuilder.Length=0;
                    theStringBuilder.Append("insert into 协同办公_办理工作(办理工作编号,办理工作名称,前提工作编号,定制流程权限)values('{0}','{1}','{2}','{3}')");
                    // Convert.ToString turns a missing ViewState["thingNumber"] into an empty
                    // string, so a new record with no prerequisites stores ''.
                    string StrSql = String.Format(theStringBuilder.ToString(),SqlText(this.txtNumber.Text.Trim()),SqlText(this.txtJobName.Text.Trim()),SqlText(Convert.ToString(this.ViewState["thingNumber"])),this.CheckBox1.Checked?1:0);

					try
					{
                        dblink.ExecuteInsertCommand(StrSql);
					}
					catch(Exception ee)
					{
						JSUtil.Alert(this,"保存协同办公_办理工作记录出错，出错原因为："+ee.Message.ToString());
						return;
					}

				}

				// Setting Event to "ShowAll" makes a listing page that checks this key reread all
				// its rows. returnValue "SubmitForm" goes to the window that opened this one.
				Session["Event"]="ShowAll";

				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");

				JSUtil.CloseWindow(this);

				// Clearing the ID afterward means a further OK on this page would take the insert
				// path.
				this.ViewState["SelectionNumber"]=null;
			}
		}

		private void documentparametersetting_transactiondefine_add_PreRender(object sender, System.EventArgs e)
		{
			// Re-registers HiddenCommon with the value just posted, so the form carries the field
			// on every render.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}

	}
}
