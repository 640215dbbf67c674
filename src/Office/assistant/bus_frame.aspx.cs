/*
 * Handles the form for entering, viewing and editing a 用车 request within an approval workflow. On
 * first load it clears the form and fills applicant details for the logged-in user through
 * InitShowAll. On every postback it saves uploaded files to disk through B_SaveAttach and
 * SaveAttach, which leave "folder,filename" strings in ViewState for later attachment inserts. The
 * Event query-string value then picks the action: btnOk submits (EventDealwith) or updates
 * (EventDealwithEdit), btnEdit opens edit mode, and DBC shows a read-only view. Session carries
 * the selected request number ("Selection") and the chosen workflow, and every query runs as SQL
 * text through DBZenberia.ExecuteSelectCommand.
 */
namespace brametra.Office.assistant
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Microsoft.Web.UI.WebControls;
    using brametra;

	public class bus_frame : System.Web.UI.Page
	{
		/// <summary>
		/// Scratch tables, reassigned to each query's result table; a value in them only matters
		/// within the method call that filled it.
		/// </summary>
		protected DataTable DTable = new DataTable();
		protected DataTable DTable1 = new DataTable();
		protected DataTable DTableY = new DataTable();
		protected DataTable DTableD = new DataTable();
		protected DataTable DTableI = new DataTable();
		protected System.Web.UI.HtmlControls.HtmlInputFile File1;
		protected System.Web.UI.HtmlControls.HtmlInputFile File2;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtRide;
		protected System.Web.UI.WebControls.TextBox txtStartTime;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtApply;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtNo;
		protected System.Web.UI.WebControls.TextBox txtEndTime;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtBranch;
		protected System.Web.UI.WebControls.TextBox txtWrite;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox txtPath;
		protected System.Web.UI.WebControls.TextBox txtResult;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.HtmlControls.HtmlInputFile File3;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.Label B_wang1;
		protected System.Web.UI.WebControls.Label B_wang2;
		protected System.Web.UI.WebControls.Label B_wang3;
		protected System.Web.UI.WebControls.Label Fujian1;
		protected System.Web.UI.WebControls.Label Fujian2;
		protected System.Web.UI.WebControls.Label Fujian3;
		protected System.Web.UI.WebControls.Label wang1;
		protected System.Web.UI.WebControls.Label wang2;
		protected System.Web.UI.WebControls.Label wang3;
		/// <summary>
		/// Holds "btnEdit" while the page is in edit mode; because the textbox keeps its text
		/// across postbacks, a later btnOk knows to update the existing request instead of
		/// inserting a new one.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtbtnEdit;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// First load: the number field shows a placeholder until a request is saved, txtNumber
			// starts at one attachment slot, and the applicant fields are filled from the
			// logged-in account in Session["uid"].
			if(!IsPostBack)
			{
				this.txtApply.Text="";
				this.txtBranch.Text="";
				this.txtEndTime.Text="";
				this.txtNo.Text="自动生成...";
				this.txtPath.Text="";
				this.txtResult.Text="";
				this.txtRide.Text="";
				this.txtStartTime.Text="";
				this.txtWrite.Text="";
				this.TextBox1.Text="";
				this.TextBox2.Text="";
				this.TextBox3.Text="";
				this.txtNumber.Text="1"; 
				this.txtbtnEdit.Text="";
				B_wang1.Visible=false;
				B_wang2.Visible=false;
				B_wang3.Visible=false;
				
				InitShowAll(Session["uid"].ToString());
			}
			else
			{
				if(File1.PostedFile!=null && File1.PostedFile.FileName!="")
				{
					// Keeps only the part after the last backslash, since the posted name may be a
					// full client path; "C:\docs\a b.txt" becomes "a b.txt". SaveAttach later
					// reads this ViewState entry.
					ViewState["File1"]=File1.PostedFile.FileName.Substring(File1.PostedFile.FileName.LastIndexOf("\\")+1);
				}
				
				if(File2.PostedFile!=null && File2.PostedFile.FileName!="")
				{
					ViewState["File2"]=File2.PostedFile.FileName.Substring(File2.PostedFile.FileName.LastIndexOf("\\")+1);
				}
								
				if(File3.PostedFile!=null && File3.PostedFile.FileName!="")
				{
					ViewState["File3"]=File3.PostedFile.FileName.Substring(File3.PostedFile.FileName.LastIndexOf("\\")+1);
				}

				// Files are written to disk here, before the Event handling below, so the
				// FileNAttach entries already exist when the submit or edit code inserts
				// attachment rows.
				if(File1.PostedFile.FileName!="" || File2.PostedFile.FileName!="" || File3.PostedFile.FileName!="")
				{
					B_SaveAttach();
				}
			}
			txtStartTime.Attributes.Add("Onblur","MyOnKeyDown()");
			txtApply.Attributes.Add("Ondblclick","dblClickAreaID()");
			txtApply.Attributes.Add("title","双击选择");
			Toolbar1.Attributes.Add("onbuttonclick","toolbar_onbuttonclick()");
			
			// A department or user picked in another dialog arrives in Session["strDepartmentID"].
			// The current applicant text is parked in Session["txtApply"] so InitShowAll can
			// restore it if the lookup finds no match, and the key is then cleared so it applies
			// only once.
			if(Session["strDepartmentID"]!=null&&Session["strDepartmentID"].ToString()!="")
			{
				Session["txtApply"]=this.txtApply.Text;
				this.txtApply.Text=Session["strDepartmentID"].ToString();
				this.txtApply_TextChanged(null,null);
				Session["strDepartmentID"]=null;
			}
			if(Request.QueryString["Event"]!=null)
			{
				if(Request.QueryString["Event"].ToString()=="btnOk")
				{
					// Edit mode updates the request held in Session["Selection"] and leaves edit
					// mode afterwards.
					if(txtbtnEdit.Text=="btnEdit")
					{
						EventDealwithEdit();
						txtbtnEdit.Text="";
					}
					else
					{
						// A false result means a setting is missing or a workflow-choice dialog
						// was opened, so the form stays editable; on success the new request
						// number becomes the Selection that ShowAll reads.
						if(!EventDealwith())return;
						Session["Selection"]=ViewState["申请序号"].ToString();	
					}
					
					// After saving, the fields and toolbar are locked and ShowAll reloads the
					// stored record; returnValue tells the opening window that the form was
					// submitted.
					txtEndTime.ReadOnly=true;
					txtPath.ReadOnly=true;
					txtResult.ReadOnly=true;
					txtRide.ReadOnly=true;				
					txtStartTime.ReadOnly=true;
					TextBox1.ReadOnly=true;
					UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnDelete",false);
					UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnAdd",false);
					UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnOk",false);	
					ShowAll();
					File1.Disabled=true;
					JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");

				}
				if(Request.QueryString["Event"].ToString()=="btnEdit")
				{
					// The flag must be set before ShowAll, which checks it to show upload inputs
					// and editable descriptions.
					txtbtnEdit.Text="btnEdit";
					ShowAll();
				}
				
				if(Request.QueryString["Event"].ToString()=="DBC")
				{
					ShowAll();
					txtEndTime.ReadOnly=true;
					txtPath.ReadOnly=true;
					txtResult.ReadOnly=true;
					txtRide.ReadOnly=true;				
					txtStartTime.ReadOnly=true;
					TextBox1.ReadOnly=true;
					UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnDelete",false);
					UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnAdd",false);
					UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnOk",false);
				}
				// Points the form back at the page without a query string, so the next post does
				// not repeat the same Event.
				JSUtil.ExecuteBlock(this, "bus_frame.action='bus_frame.aspx'"); 
			}
			
		}

		/// <summary>
		/// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. O'Neil
		/// becomes O''Neil; null is returned as null.
		/// </summary>
		private static string SqlText(string s)
		{
			return s==null?s:s.Replace("'","''");
		}

		#region 修改事件
		/// <summary>
		/// Order of work: update the reason, then insert or update the vehicle row, then replace
		/// and add attachments. If the first update throws, the user is alerted and nothing else
		/// runs.
		/// </summary>
		private void EventDealwithEdit()
		{
			string SQL="";
			SQL=string.Format(" update  协同办公_事务申请 set 申请事由='{0}'",SqlText(txtResult.Text));
			SQL=SQL+string.Format(" where 申请序号 ='{0}'",Session["Selection"].ToString());
            DBZenberia dbhexie=new DBZenberia();
			try
			{
                dbhexie.ExecuteSelectCommand(SQL, "协同办公_事务申请");
			}
			catch
			{
				JSUtil.Alert(this,"更新数据库出错！");
				return;
			}
			string M="N";
			// The first radio item stores "Y" in 是否住宿, any other choice stores "N"; ShowAll maps
			// it back the same way.
			if(this.RadioButtonList1.SelectedIndex==0) M="Y";
			SQL=string.Format(" select * from 协同办公_用车申请 where 申请序号='{0}'",Session["Selection"].ToString());
            DBZenberia dbhexie1=new DBZenberia();
            dbhexie1.ExecuteSelectCommand(SQL, "协同办公_用车申请");
            DTable=dbhexie1.theDataSet.Tables["协同办公_用车申请"];
			// An edited request that has no vehicle row yet gets one inserted; otherwise the
			// existing row is updated, both keyed by Session["Selection"].
			if(DTable.Rows.Count<1)
			{
				SQL="insert into 协同办公_用车申请([申请序号],[乘车人数],[起始时间],[截止时间],[用车路径],[是否住宿])";	
				SQL=SQL+string.Format(" values ('{0}','{1}','{2}','{3}','{4}','{5}')",Session["Selection"].ToString(),SqlText(this.txtRide.Text),SqlText(this.txtStartTime.Text),SqlText(this.txtEndTime.Text),SqlText(this.txtPath.Text),M);
                DBZenberia dbhexie2=new DBZenberia();
                dbhexie2.ExecuteSelectCommand(SQL, "协同办公_用车申请");
			}
			else
			{
				SQL=" update 协同办公_用车申请 set 乘车人数='{0}', 截止时间='{1}', 起始时间='{2}', 用车路径='{3}', 是否住宿='{4}'";
				// The placeholders here are in a different order from the insert above; each
				// argument matches its own column (end time into 截止时间, start time into 起始时间).
				SQL=string.Format(SQL,SqlText(this.txtRide.Text),SqlText(this.txtEndTime.Text),SqlText(this.txtStartTime.Text),SqlText(this.txtPath.Text),M);
				SQL=SQL+string.Format(" where 申请序号='{0}'",Session["Selection"].ToString());
                DBZenberia dbhexie3=new DBZenberia();
                dbhexie3.ExecuteSelectCommand(SQL, "协同办公_用车申请");
			
			}
			// txtNumber must hold an integer; each pass runs UpdateAttach with the slot number k.
			for(int i=1;i<=int.Parse(this.txtNumber.Text);i++)
			{

				UpdateAttach(i);
			}
			// Each saved upload is inserted once, and its entry is cleared so a later call does
			// not insert it again.
			if(ViewState["File1Attach"]!=null && ViewState["File1Attach"].ToString()!="")
			{
				InsertAttach(ViewState["File1Attach"].ToString(),TextBox1);
				ViewState["File1Attach"] = null;	
			}
			if(ViewState["File2Attach"] !=null && ViewState["File2Attach"].ToString()!="")
			{
				InsertAttach(ViewState["File2Attach"].ToString(),TextBox2);
				ViewState["File2Attach"] = null;	
			}
			if(ViewState["File3Attach"] !=null && ViewState["File3Attach"].ToString()!="")
			{
				InsertAttach(ViewState["File3Attach"].ToString(),TextBox3);
				ViewState["File3Attach"] = null;	
			}
		}
		/// <summary>
		/// The new attachment id is the current highest 附件编号 plus one, or 1 when the table is empty
		/// or the maximum is NULL; a highest id of 41 gives 42. The request number comes from
		/// ViewState["申请序号"], so the caller must have set it first. wang is the "folder,filename"
		/// string from SaveAttach.
		/// </summary>
		private void InsertAttach(string wang,TextBox inputBox)
		{
			string SQL="select max(附件编号) as ww  from 协同办公_申请附件 ";
            DBZenberia dbhexie4=new DBZenberia();
            dbhexie4.ExecuteSelectCommand(SQL, "协同办公_申请附件");
            DTable1=dbhexie4.theDataSet.Tables["协同办公_申请附件"];
			int sj=1;
			if(DTable1.Rows.Count>=1) 
			{	
				if(DTable1.Rows[0]["ww"]!=System.DBNull.Value)
				{
				    sj=int.Parse(DTable1.Rows[0]["ww"].ToString())+1;
				}
			}
			SQL="insert into 协同办公_申请附件([附件编号],[申请序号],[说明],[附件名称]) ";	
			SQL=SQL+" values ({0},{1},'{2}','{3}')";
			SQL=string.Format(SQL,sj,int.Parse(ViewState["申请序号"].ToString()),SqlText(inputBox.Text),SqlText(wang));
			DBZenberia dbhexie5=new DBZenberia();
            dbhexie5.ExecuteSelectCommand(SQL, "协同办公_申请附件");
		}
		/// <summary>
		/// Reads the request's existing attachments. Only when there are more than k of them does
		/// it walk every row; a row whose upload input File(i+1) is visible has its folder removed
		/// from disk and its row deleted by matching 说明. It then sets ViewState["申请序号"] for
		/// InsertAttach and calls B_SaveAttach to store any new uploads.
		/// </summary>
		private void UpdateAttach(int k)
		{
			string SQL="select 附件名称,说明 from 协同办公_申请附件 ";
			SQL=SQL+string.Format(" where 申请序号='{0}'",Session["Selection"].ToString());
			DBZenberia dbhexie6=new DBZenberia();
		    dbhexie6.ExecuteSelectCommand(SQL, "协同办公_申请附件");
			DTable1=dbhexie6.theDataSet.Tables["协同办公_申请附件"];
			if(DTable1.Rows.Count>k)
			{
				for(int i=0;i<DTable1.Rows.Count;i++)
				{
					if(((HtmlInputFile)Page.FindControl("File"+(i+1).ToString())).Visible)
					{
						// 附件名称 holds "folder,filename", so the first part is the folder name under
						// AttachFolder.
						string w=DTable1.Rows[i][0].ToString().Split(new char[]{','})[0];
						string uid="\\brametra\\Office\\AttachFolder\\"+w+"\\";
						try
						{

							// A failed folder delete is ignored, so the database row is deleted
							// regardless.
							System.IO.Directory.Delete(uid,true);
						}
						catch{}
						SQL="delete from 协同办公_申请附件  ";
						SQL=SQL+string.Format(" where 申请序号='{0}'",Session["Selection"].ToString());
						SQL=SQL+string.Format(" and 说明='{0}'",SqlText(DTable1.Rows[i]["说明"].ToString()));
						DBZenberia dbhexie7=new DBZenberia();
						dbhexie7.ExecuteSelectCommand(SQL, "协同办公_申请附件");
					}
				}
			}
			ViewState["申请序号"]=Session["Selection"].ToString();
			B_SaveAttach();
		}
		#endregion 修改事件结束

		#region 显示函数
		/// <summary>
		/// Loads the request in Session["Selection"] from three tables (vehicle details, the
		/// request itself, attachments) into the form, then arranges the attachment slots for view
		/// mode or edit mode according to txtbtnEdit.
		/// </summary>
		private void ShowAll()
		{
			this.txtNo.Text=Session["Selection"].ToString();
			string SQL=" select * from  协同办公_用车申请 ";
			SQL=SQL+string.Format(" where 申请序号='{0}'",Session["Selection"].ToString());
            DBZenberia dbhexie8=new DBZenberia();
            dbhexie8.ExecuteSelectCommand(SQL, "协同办公_用车申请");
            DTable1=dbhexie8.theDataSet.Tables["协同办公_用车申请"];
			if(DTable1.Rows.Count>=1)
			{
				this.txtPath.Text=DTable1.Rows[0]["用车路径"].ToString();
				this.txtRide.Text=DTable1.Rows[0]["乘车人数"].ToString();
				txtEndTime.Text=DTable1.Rows[0]["截止时间"].ToString();
				txtStartTime.Text=DTable1.Rows[0]["起始时间"].ToString();
				// "Y" selects the first radio item; any other stored value, including an empty
				// one, selects the second.
				if(DTable1.Rows[0]["是否住宿"].ToString()=="Y")
					RadioButtonList1.SelectedIndex=0;
				else
					RadioButtonList1.SelectedIndex=1;
			}
			SQL=" select *  from 协同办公_事务申请 ";
			SQL=SQL+string.Format(" where 申请序号='{0}'",Session["Selection"].ToString());
			DBZenberia dbhexie9=new DBZenberia();
			dbhexie9.ExecuteSelectCommand(SQL, "协同办公_事务申请");
			DTable1.Clear();
			DTable1=dbhexie9.theDataSet.Tables["协同办公_事务申请"];
			if(DTable1.Rows.Count>=1)
			{
				txtResult.Text=DTable1.Rows[0]["申请事由"].ToString();
				txtApply.Text=DTable1.Rows[0]["申请人"].ToString();
				// Re-resolves the stored applicant account so the department and applicant display
				// match the saved request.
				InitShowAll(txtApply.Text);
			}

			SQL=" select * from 协同办公_申请附件 ";
			SQL=SQL+string.Format(" where 申请序号='{0}'",Session["Selection"].ToString());
			DBZenberia dbhexie10=new DBZenberia();
		    dbhexie10.ExecuteSelectCommand(SQL, "协同办公_申请附件");
			DTable1.Clear();
			DTable1=dbhexie10.theDataSet.Tables["协同办公_申请附件"];
			// The overnight choice can only be changed in edit mode.
			if(txtbtnEdit.Text!="btnEdit")RadioButtonList1.Enabled=false;
			if(DTable1.Rows.Count<1)
			{
				// With no attachments in view mode, every slot is hidden except B_wang1, which
				// reads 无附件, and the client script btnNo runs.
				if(txtbtnEdit.Text!="btnEdit")
				{
					wang1.Visible=false;
					TextBox1.Visible=false;
					B_wang1.Visible=true;
					File1.Visible=false;
					B_wang1.Text="无附件";
					wang2.Visible=false;
					TextBox2.Visible=false;
					B_wang2.Visible=false;
					wang3.Visible=false;
					TextBox3.Visible=false;
					B_wang3.Visible=false;
					Fujian1.Visible=false;
					Fujian2.Visible=false;
					Fujian3.Visible=false;
					File2.Visible=false;
					File3.Visible=false;
					JSUtil.ExecuteStartup(this, "btnNo()");
				}
			}
			else
			{
				if(txtbtnEdit.Text=="")
				{
					// The attachment count is passed to the client script, e.g. btnwang(2) for two
					// rows.
					JSUtil.ExecuteStartup(this, "btnwang("+DTable1.Rows.Count.ToString()+")");
				}
			}
			// Row i maps to slot i+1 (File1, TextBox1, B_wang1 and so on). The stored
			// "folder,filename" value is split on the comma; "ab_12,plan.doc" becomes the link
			// /brametra/Office/AttachFolder/ab_12/plan.doc labelled 已有附件1.
			for(int i=0;i<DTable1.Rows.Count;i++)
			{
				if(txtbtnEdit.Text!="btnEdit")
				{
					((HtmlInputFile)Page.FindControl("File"+(i+1).ToString())).Visible=false;
					string[] wang=DTable1.Rows[i]["附件名称"].ToString().Split(new char[]{','});
					String wang1=wang[0];
					string[] wang2=DTable1.Rows[i]["附件名称"].ToString().Split(new char[]{','});

                    String wang4 = wang2[1];
                    
                   
					((Label)Page.FindControl("B_wang"+(i+1).ToString())).Visible=true;
					((Label)Page.FindControl("Fujian"+(i+1).ToString())).Visible=false;
                    ((Label)Page.FindControl("B_wang" + (i + 1).ToString())).Text = "<a  target ='_blank' title='请点击右键下载' href=\"/brametra/Office/AttachFolder/" + Server.HtmlEncode(wang1 + "/" + wang4) + "\">已有附件" + (i + 1) + "</a>";
					((TextBox)Page.FindControl("TextBox"+(i+1).ToString())).Text=DTable1.Rows[i]["说明"].ToString();
					((TextBox)Page.FindControl("TextBox"+(i+1).ToString())).ReadOnly=true;
				}
				else
				{
					((HtmlInputFile)Page.FindControl("File"+(i+1).ToString())).Visible=true;
					// In edit mode the upload input is shown so a new file can replace the old
					// one, and the description stays editable.
					string[] wang=DTable1.Rows[i]["附件名称"].ToString().Split(new char[]{','});
					String wang1=wang[0];
					string[] wang2=DTable1.Rows[i]["附件名称"].ToString().Split(new char[]{','});
					String wang3=wang2[1];
					((Label)Page.FindControl("B_wang"+(i+1).ToString())).Visible=false;
					((Label)Page.FindControl("Fujian"+(i+1).ToString())).Visible=true;
					((TextBox)Page.FindControl("TextBox"+(i+1).ToString())).Text=DTable1.Rows[i]["说明"].ToString();
				}
			}
			// In view mode, slots after the last attachment are hidden; one attachment hides slots
			// 2 and 3.
			if(DTable1.Rows.Count>=1)
			{
				for(int i=DTable1.Rows.Count;i<3;i++)
				{
					if(txtbtnEdit.Text!="btnEdit")
					{
						((Label)Page.FindControl("Fujian"+(i+1).ToString())).Visible=false;
						((Label)Page.FindControl("wang"+(i+1).ToString())).Visible=false;
						((HtmlInputFile)Page.FindControl("File"+(i+1).ToString())).Visible=false;
						((TextBox)Page.FindControl("TextBox"+(i+1).ToString())).Visible=false;
						((Label)Page.FindControl("B_wang"+(i+1).ToString())).Visible =false;
					}
				}
			}
		}
		/// <summary>
		/// Joins the employee, department, post and account tables for account ss. Column 0 is the
		/// account, 1 the post name and 2 the department name, so txtBranch shows
		/// "post[department]" and txtApply shows "account[department]". The account, department id
		/// and post id go into ViewState for EventDealwith's request insert.
		/// </summary>
		private void InitShowAll(string ss)
		{
			string SQL=" select 基础信息_员工编号.用户帐号,岗位名称,部门名称,基础信息_部门编号.部门编号,基础信息_岗位编号.岗位编号 from 基础信息_员工编号,基础信息_部门编号,基础信息_岗位编号,基础信息_用户口令  where ";
			SQL=SQL+" 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 and ";
			SQL=SQL+" 基础信息_岗位编号.岗位编号 =基础信息_用户口令.岗位编号  "; 
			SQL=SQL+" and  基础信息_用户口令.用户帐号 =  基础信息_员工编号.用户帐号 ";
			SQL=SQL+string.Format(" and 基础信息_员工编号.用户帐号='{0}'",SqlText(ss));
			DBZenberia dbhexie11=new DBZenberia();
            dbhexie11.ExecuteSelectCommand(SQL, "协同办公_事务类别");
			DTableI.Clear();
			DTableI=dbhexie11.theDataSet.Tables["协同办公_事务类别"];
			// With no match, the applicant text saved in Session["txtApply"] is put back and the
			// user is alerted; nothing is written to ViewState.
			if(DTableI.Rows.Count<1)
			{
				txtApply.Text=Session["txtApply"].ToString();
				JSUtil.Alert(this,"可能是数据库出错");
				return;
			}
			this.txtBranch.Text=DTableI.Rows[0][1].ToString()+"["+DTableI.Rows[0][2].ToString()+"]";
			this.txtApply.Text=DTableI.Rows[0][0].ToString()+"["+DTableI.Rows[0][2].ToString()+"]";
			if(IsPostBack==false)
				this.txtWrite.Text=DTableI.Rows[0][0].ToString();
			this.ViewState["申请人"]=DTableI.Rows[0]["用户帐号"].ToString();
			this.ViewState["部门编号"]=DTableI.Rows[0]["部门编号"].ToString();
			this.ViewState["岗位编号"]=DTableI.Rows[0]["岗位编号"].ToString();
		}
		#endregion


		//提交是事件
		private bool EventDealwith()
		{

			string SQL="";
			// With no workflow chosen yet: find the 用车 category, take the next request number as
			// the highest 申请序号 plus one (or 1 for an empty table), then find the category's
			// workflow entries. If more than one entry or more than one starting step matches, a
			// selection dialog opens and the method returns false. When Session already holds a
			// choice, this block is skipped, and 类别编号 and 申请序号 must already be in ViewState from
			// an earlier pass.
			if(Session["流程序号"]==null)
			{
				SQL=" select  * from 协同办公_事务类别 where 类别名称='用车'";
				DBZenberia dbhexie12=new DBZenberia();
				dbhexie12.ExecuteSelectCommand(SQL, "协同办公_事务类别");
				DTable=dbhexie12.theDataSet.Tables["协同办公_事务类别"];
				if(DTable.Rows.Count<1)
				{
					JSUtil.Alert(this,"没有用车类别");
					return false;
				}
				ViewState.Add("类别编号",DTable.Rows[0][0].ToString());
				SQL=" select * from 协同办公_事务申请 ";
				SQL=SQL+" order by 申请序号 desc ";
				DBZenberia dbhexie13=new DBZenberia();
				dbhexie13.ExecuteSelectCommand(SQL, "协同办公_事务类别");
				DTable1=dbhexie13.theDataSet.Tables["协同办公_事务类别"];
				if(DTable1.Rows.Count<1)
				{
					ViewState["申请序号"]="1";
				}
				else
					ViewState.Add("申请序号",Convert.ToString(int.Parse(DTable1.Rows[0]["申请序号"].ToString())+1));

				SQL=string.Format(" select  * from 协同办公_审批流程入口 where 审请类别 ='{0}'",DTable.Rows[0]["类别编号"].ToString());
				DBZenberia dbhexie14=new DBZenberia();
				dbhexie14.ExecuteSelectCommand(SQL, "协同办公_事务类别");
				DTable1=dbhexie14.theDataSet.Tables["协同办公_事务类别"];
				if(DTable1.Rows.Count<1)
				{
					JSUtil.Alert(this,"没有设置流程");
					return false;
				}
				if(DTable1.Rows.Count>1)
				{
					Session["wang"]="用车";
					JSUtil.OpenDialog(this,"application_maintain_frame_dialog.aspx",400,400,"parent.frames['frame_main'].document.forms[0]","bus_frame.aspx?Event=btnOk");
					return false;

				}
				
				SQL=string.Format(" select   * from 协同办公_审批流程 where 入口序号='{0}' and  流程入口标志='1'   ",DTable1.Rows[0]["入口序号"].ToString());
				SQL=SQL+" and 事件流程编号='0' order by 流程序号 desc ";
				DBZenberia dbhexie15=new DBZenberia();
		        dbhexie15.ExecuteSelectCommand(SQL, "协同办公_事务类别");
				DTable1.Clear();
				DTable1=dbhexie15.theDataSet.Tables["协同办公_事务类别"];
				if(DTable1.Rows.Count<1)
				{
					JSUtil.Alert(this,"你没有设置流程！");
					return false;
				}
				// Stored as "step,entry", e.g. "12,3"; the code below splits it back apart.
				Session["流程序号"]=DTable1.Rows[0]["流程序号"].ToString()+"," +DTable1.Rows[0]["入口序号"].ToString();
				if(DTable1.Rows.Count>1)
				{
					Session["wang"]="用车";
					JSUtil.OpenDialog(this,"application_maintain_frame_dialog.aspx",400,400,"parent.frames['frame_main'].document.forms[0]","bus_frame.aspx?Event=btnOk");
					return false;
				}
			}
			
			SQL=" select   * from 协同办公_审批流程 where 入口序号='{0}' and  流程入口标志='1'   ";
			string ssks=Session["流程序号"].ToString();
			// Element 1 of the split is the entry number and element 0 the step number, so "12,3"
			// queries entry 3, step 12.
			SQL=string.Format(SQL,ssks.Split(new char[]{','})[1]);
			string comstr=Session["流程序号"].ToString();
			SQL=SQL+string.Format(" and 事件流程编号='0' and 流程序号='{0}'",int.Parse(comstr.Split(new char[]{','})[0]));
			SQL=SQL+" order by 流程序号 desc ";
			DBZenberia dbhexie16=new DBZenberia();
			dbhexie16.ExecuteSelectCommand(SQL, "协同办公_事务类别");
			// The chosen workflow is used once; the next submission starts the selection again.
			Session["流程序号"]=null;
			DTable1.Clear();
			DTable1=dbhexie16.theDataSet.Tables["协同办公_事务类别"];
			if(DTable1.Rows.Count<1)
			{
				return false;
			}
			ViewState.Add("入口序号",DTable1.Rows[0]["入口序号"].ToString());
			ViewState.Add("流程序号",DTable1.Rows[0]["流程序号"].ToString() );
			ViewState.Add("事件流程编号",DTable1.Rows[0]["事件流程编号"].ToString() );
			ViewState.Add("同级流转标志",DTable1.Rows[0]["同级流转标志"].ToString() );
			ViewState.Add("入口条件",DTable1.Rows[0]["入口条件"].ToString() );
			ViewState["审批职位"]=DTable1.Rows[0]["审批职位"].ToString();
			SQL=" select 员工编号,基础信息_岗位编号.岗位编号,基础信息_部门编号.部门编号 ,基础信息_员工编号.用户帐号 from 基础信息_员工编号,基础信息_部门编号,基础信息_岗位编号,基础信息_用户口令   ";
			SQL=SQL+" where  基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 and ";
			SQL=SQL+" 基础信息_岗位编号.岗位编号 =基础信息_用户口令.岗位编号  ";
			SQL=SQL+" and  基础信息_用户口令.用户帐号 =  基础信息_员工编号.用户帐号 ";
			SQL=SQL+string.Format(" and 基础信息_员工编号.用户帐号='{0}'",Session["uid"].ToString());
			// The step's 入口条件 text is added as an extra SQL condition, with double quotes turned
			// into single quotes. If the current user then matches no row, submission stops.
			if(ViewState["入口条件"].ToString()!="")
			{
				SQL=SQL+" and "+ViewState["入口条件"].ToString().Replace("\"","'").Trim();
			}
			DBZenberia dbhexie17=new DBZenberia();
			dbhexie17.ExecuteSelectCommand(SQL, "协同办公_事务类别");
			DTableY.Clear();
			DTableY=dbhexie17.theDataSet.Tables["协同办公_事务类别"];
			if(DTableY.Rows.Count<1)
			{
				JSUtil.Alert(this,"当前用户没有设置流程！");
				return false;
			}
			Session["员工编号"]=DTableY.Rows[0][0].ToString();
			SQL=" select 基础信息_员工编号.用户帐号,岗位名称,部门名称,基础信息_部门编号.部门编号,基础信息_岗位编号.岗位编号,基础信息_员工编号.员工编号 from 基础信息_员工编号,基础信息_部门编号,基础信息_岗位编号,基础信息_用户口令  where ";
			SQL=SQL+" 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 and ";
			SQL=SQL+" 基础信息_岗位编号.岗位编号 =基础信息_用户口令.岗位编号  "; 
			SQL=SQL+" and  基础信息_用户口令.用户帐号 =  基础信息_员工编号.用户帐号 ";
			// 审批职位 is likewise an SQL condition, selecting the approver. The first match supplies
			// the approver account (column 0) and employee id (column 5). With no match, the
			// approver is "admin" and the submitter's own employee id is used.
			SQL=SQL+" and "+ViewState["审批职位"].ToString().Replace("\"","'").Trim();
			DBZenberia dbhexie18=new DBZenberia();
			dbhexie18.ExecuteSelectCommand(SQL, "协同办公_审批代理人");
			DTable=dbhexie18.theDataSet.Tables["协同办公_审批代理人"];
			if(DTable.Rows.Count>=1)
			{
				ViewState["审批人"]=DTable.Rows[0][0].ToString();
				ViewState["员工编号"]=DTable.Rows[0][5].ToString();
			}
			else
			{
				ViewState["审批人"]="admin";
				ViewState["员工编号"]=Session["员工编号"].ToString();
			}
			// One 审批建立 row is written per row of DTableY. If the approver has a proxy for this
			// category, the proxy goes into 审批代理人; otherwise the approver is recorded as their own
			// proxy.
			for(int i=0;i<DTableY.Rows.Count;i++)
			{
				SQL=string.Format(" select 代理人编号 from 协同办公_审批代理人 where 员工编号='{0}' and 申请类别='{1}'",ViewState["审批人"].ToString(),ViewState["类别编号"].ToString());
				DBZenberia dbhexie19=new DBZenberia();
				dbhexie19.ExecuteSelectCommand(SQL, "协同办公_事务类别");
				DTableD.Clear();
				DTableD=dbhexie19.theDataSet.Tables["协同办公_事务类别"];
				if(DTableD.Rows.Count>=1)
				{
					ViewState.Add("代理人编号",DTableD.Rows[0]["代理人编号"].ToString() );
				}
				SQL="insert into 协同办公_审批建立 (申请序号,流程编号,入口序号,审批人,同级流转标志,事件流程编号,创立时间,审批代理人) values ";
				int a=int.Parse(ViewState["申请序号"].ToString());
				int b=int.Parse(ViewState["流程序号"].ToString() );
				int c=int.Parse(ViewState["入口序号"].ToString());
				string d=ViewState["审批人"].ToString();
				string e=ViewState["事件流程编号"].ToString() ;
				string f=ViewState["同级流转标志"].ToString() ;
				DateTime w=System.DateTime.Now;
				// The creation time is written as DateTime.Now text in the server's culture
				// format; the request insert below does the same.
				string g=w.ToString();
				string h="";
				if(ViewState["代理人编号"]!=null)
				{
					h=ViewState["代理人编号"].ToString();
				}
				else
					h=d;
				SQL=SQL+" ({0},{1},{2},'{3}','{4}','{5}','{6}','{7}')";
				SQL=string.Format(SQL,a,b, c,d,f,e,g,h);
				DBZenberia dbhexie20=new DBZenberia();
				dbhexie20.ExecuteSelectCommand(SQL, "协同办公_审批建立");
			}

			// The request row is built from the category id and the applicant, post and department
			// values that InitShowAll left in ViewState.
			SQL="insert into 协同办公_事务申请 ([类别],[申请职位],[填报人],[申请人],[申请时间],[申请部门],[申请事由])";	
			int i1=int.Parse(ViewState["类别编号"].ToString());
			string i2=ViewState["岗位编号"].ToString();
			string i3=Session["uid"].ToString();
			string i4=ViewState["申请人"].ToString();
			DateTime e1=System.DateTime.Now;
			string i5=e1.ToString();
			string i6=ViewState["部门编号"].ToString();
			string i7=SqlText(this.txtResult.Text); 
			SQL=SQL+" values ({0},'{1}','{2}','{3}','{4}','{5}','{6}')";	
			SQL=string.Format(SQL,i1,i2,i3,i4,i5,i6,i7);
			DBZenberia dbhexie21=new DBZenberia();
			dbhexie21.ExecuteSelectCommand(SQL, "协同办公_审批建立");

			string M="N";
			if(this.RadioButtonList1.SelectedIndex==0) M="Y";
			// The vehicle row takes the request number computed above, linking it to the request
			// and its attachments.
			SQL="insert into 协同办公_用车申请([申请序号],[乘车人数],[起始时间],[截止时间],[用车路径],[是否住宿])";			
			SQL=SQL+" values ({0},'{1}','{2}','{3}','{4}','{5}')";	
			SQL=string.Format(SQL,int.Parse(ViewState["申请序号"].ToString()),SqlText(this.txtRide.Text),SqlText(this.txtStartTime.Text),SqlText(this.txtEndTime.Text),SqlText(this.txtPath.Text),M);
			DBZenberia dbhexie22=new DBZenberia();
			dbhexie22.ExecuteSelectCommand(SQL, "协同办公_用车申请");
			txtNo.Text=ViewState["申请序号"].ToString();
			// Each saved upload is inserted once and then cleared, as in EventDealwithEdit.
			if(ViewState["File1Attach"]!=null && ViewState["File1Attach"].ToString()!="")
			{
				InsertAttach(ViewState["File1Attach"].ToString(),TextBox1);
				ViewState["File1Attach"] = null;	
			}
			if(ViewState["File2Attach"] !=null && ViewState["File2Attach"].ToString()!="")
			{
				InsertAttach(ViewState["File2Attach"].ToString(),TextBox2);
				ViewState["File2Attach"] = null;	
			}
			if(ViewState["File3Attach"] !=null && ViewState["File3Attach"].ToString()!="")
			{
				InsertAttach(ViewState["File3Attach"].ToString(),TextBox3);
				ViewState["File3Attach"] = null;	
			}

			return true;
		}
		/// <summary>
		/// txtNumber (1 to 3) gives how many slots take part. Their combined ContentLength is
		/// compared with the FileUploadMaxLength app setting; with a limit of 2000000, uploads of
		/// 1500000 and 800000 total 2300000 and nothing is saved. Any other txtNumber value saves
		/// nothing.
		/// </summary>
		private void B_SaveAttach()
		{
			if(this.txtNumber.Text=="1")
			{
				if(File1.Visible&&File1.PostedFile.FileName!="" && File1.PostedFile.FileName!=null)
				{
					int len1=File1.PostedFile.ContentLength;
					int len=int.Parse(System.Configuration.ConfigurationSettings.AppSettings["FileUploadMaxLength"].ToString());
					if(len1>len)
					{
						JSUtil.Alert(this,"您添加的附件太大");
					}
					else
						SaveAttach(File1,TextBox1,ViewState["File1"].ToString());
				}
			}
			else if(this.txtNumber.Text=="2")
			{
				int len1=File1.PostedFile.ContentLength+File2.PostedFile.ContentLength;
				int len=int.Parse(System.Configuration.ConfigurationSettings.AppSettings["FileUploadMaxLength"].ToString());
				if(len1>len)
				{
					JSUtil.Alert(this,"您添加的附件太大");
				}
				else
				{
					SaveAttach(File1,TextBox1,ViewState["File1"].ToString());
					SaveAttach(File2,TextBox2,ViewState["File2"].ToString());
				}
				
			}
			else if(this.txtNumber.Text=="3")
			{
				int len1=File2.PostedFile.ContentLength+File1.PostedFile.ContentLength+File3.PostedFile.ContentLength;
				int len=int.Parse(System.Configuration.ConfigurationSettings.AppSettings["FileUploadMaxLength"].ToString());
				if(len1>len)
				{
					JSUtil.Alert(this,"您添加的附件太大");
				}
				else
				{
					SaveAttach(File1,TextBox1,ViewState["File1"].ToString());
					SaveAttach(File2,TextBox2,ViewState["File2"].ToString());
					SaveAttach(File3,TextBox3,ViewState["File3"].ToString());
				}
			}
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load and TextChanged handlers are
		/// attached before those events fire.
		/// </summary>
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		#region 附件处理
        /// <summary>
        /// Each file gets its own folder named after a new GUID with dashes turned into
        /// underscores, so equal file names never collide. Spaces become underscores: " my plan
        /// .doc" is trimmed, split into my, plan and .doc, and rejoined as "my_plan_.doc"; two
        /// spaces in a row give two underscores.
        /// </summary>
        private void SaveAttach(HtmlInputFile inputFile,TextBox inputBox,string ss)
		{
            String s = System.Guid.NewGuid().ToString().Replace("-", "_");
				String uid="\\brametra\\Office\\AttachFolder\\"+s;
				System.IO.Directory.CreateDirectory(uid);				
				string ss2=System.IO.Path.GetFileName(ss);
				ss2=ss2.Trim();
				string[] aa=ss2.Split(new char[]{' '});
				string aaa="";
				for(int i=0;i<aa.Length;i++) 
				{
					aaa=aaa+"_"+aa[i];
				}
				ss2=aaa.Remove(0,1);
				// A name that UIUtil.IsServerRunFile flags is refused with an alert, and no
				// ViewState entry is written.
				if(UIUtil.IsServerRunFile(ss2))
				{
					JSUtil.Alert(this,"不允许上传该类型的附件");
					return;
				}
				// The resolved target must lie inside the new folder and name a file, not the
				// folder itself; otherwise the method returns without saving or recording
				// anything.
				string baseDir=System.IO.Path.GetFullPath(uid).TrimEnd(System.IO.Path.DirectorySeparatorChar)+System.IO.Path.DirectorySeparatorChar;
				string target=System.IO.Path.GetFullPath(uid+"\\"+ss2);
				if(!target.StartsWith(baseDir,StringComparison.OrdinalIgnoreCase) || target.Length==baseDir.Length)
				{
					return;
				}
				inputFile.PostedFile.SaveAs(target);
				// The "folder,filename" string goes to the ViewState slot of the matching input.
				// InsertAttach stores it, and ShowAll splits it to build the download link.
				string attach = s + "," + ss2;
				if(File1==inputFile)
				{
					ViewState["File1Attach"] = attach;
				}
				if(File2==inputFile)
				{
					ViewState["File2Attach"] = attach;
				}
				if(File3==inputFile)
				{
					ViewState["File3Attach"] = attach;
				}
		}
		#endregion
		#region 查询部门用户
		/// <summary>
		/// Also called directly from Page_Load with null arguments after a department choice; it
		/// looks the applicant up again from whatever account text is in txtApply.
		/// </summary>
		private void txtApply_TextChanged(object sender, System.EventArgs e)
		{
			InitShowAll(txtApply.Text);		
		}
		#endregion
	}
}
