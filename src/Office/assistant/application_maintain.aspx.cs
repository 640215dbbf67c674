/*
 * Backs a web form that records a repair request for a vehicle picked from the registered plate
 * numbers, attaches it to an approval flow, and keeps up to three uploaded attachments. On first
 * load Page_Load fills the plate list and the applicant details. On every postback it first stores
 * any newly posted files through B_SaveAttach. EventDealwith then acts on the Event query value:
 * DBC shows a stored request, btnEdit switches into edit mode, and btnOk saves through InsertInto
 * for a new request or UpdateSet for an edit. The steps share state through ViewState keys (申请序号,
 * 申请人, 部门编号, 岗位编号, FileNAttach) and Session keys (uid, Selection, 流程序号), so InitShowAll and
 * B_SaveAttach must run before a save reads those keys.
 */
namespace brametra.Office.assistant
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.IO;
	using System.Configuration;
	using CrystalDecisions.CrystalReports.Engine;
	using CrystalDecisions.Shared;
	using System.Drawing.Printing;  

	using Microsoft.Web.UI.WebControls;
	/// <summary>
	///	报修登记,
	///		修改,保存期间,查表格信息
	/// </summary>
	public class application_maintain : System.Web.UI.Page
	{
		#region InitializeComponent

        // ToolBarWeb 命名空间: Microsoft.Web.UI.WebControls;

    	protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtNo;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtWrite;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtApply;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtBranch;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtResult;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label11;
        protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.TextBox txtRepair;
		protected System.Web.UI.WebControls.TextBox txtAppriasal;
		protected System.Web.UI.WebControls.TextBox txtAppraisalDate;
		protected System.Web.UI.WebControls.TextBox txtAppraisalNotion;
		protected System.Web.UI.WebControls.TextBox txtInfer;
		protected System.Web.UI.WebControls.TextBox txtInferDate;
		protected System.Web.UI.WebControls.TextBox txtInferNotion;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;		

		#endregion
	
		//对象
		protected System.Data.DataTable DTable=new System.Data.DataTable();
		/// <summary>
		/// DTableY holds the current user's match against the flow's entry condition in InsertInto.
		/// DTable, DTable1 and DTableI are scratch tables that each query step reassigns, so their
		/// rows only hold until the next query in the same method.
		/// </summary>
		protected System.Data.DataTable DTableY=new System.Data.DataTable();
		protected System.Data.DataTable DTable1=new System.Data.DataTable();
		protected System.Data.DataTable DTableI=new System.Data.DataTable();
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.TextBox txtReportDate;
		protected System.Web.UI.WebControls.TextBox txtRepairMoney;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label14;
		protected System.Web.UI.WebControls.Label Label15;
		protected System.Web.UI.WebControls.Label Label17;
		/// <summary>
		/// The text "1", "2" or "3" sets how many attachment slots B_SaveAttach and UpdateSet
		/// handle. It is set to "1" on first load, and any other value arrives with the posted
		/// form.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtNumber;
		/// <summary>
		/// Acts as a mode flag. "btnEdit" means the shown request is being edited, so btnOk updates
		/// it and ShowAll shows the file inputs; an empty text means view or new entry.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtbtnEdit;
		protected System.Web.UI.WebControls.Label Label19;
		protected System.Web.UI.WebControls.Label Label20;
		/// <summary>
		/// In view mode each B_wang label shows the download link for the stored attachment in the
		/// same slot. The FuJian labels are shown in its place in edit mode.
		/// </summary>
		protected System.Web.UI.WebControls.Label B_wang1;
		protected System.Web.UI.WebControls.Label B_wang2;
		protected System.Web.UI.WebControls.Label B_wang3;
		protected System.Web.UI.WebControls.Label FuJian1;
		protected System.Web.UI.WebControls.Label FuJian2;
		protected System.Web.UI.WebControls.Label FuJian3;
		protected System.Web.UI.WebControls.Label wang1;
		protected System.Web.UI.WebControls.Label wang2;
		protected System.Web.UI.WebControls.Label wang3;
		protected System.Web.UI.WebControls.Label FuJian33;
        protected System.Web.UI.HtmlControls.HtmlInputFile File1;
        protected System.Web.UI.HtmlControls.HtmlInputFile File2;
        protected System.Web.UI.HtmlControls.HtmlInputFile File3;
		/// <summary>
		/// The text of each txtAnnexN box is stored as 说明 with the attachment in the matching slot.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox txtAnnex1;
		protected System.Web.UI.WebControls.TextBox txtAnnex2;
		protected System.Web.UI.WebControls.TextBox txtAnnex3;
		private void Page_Load(object sender, System.EventArgs e)
		{
            // The applicant box is read-only, so a double-click runs the client script
            // dblClickAreaID instead of allowing typing.
            txtApply.Attributes.Add("Ondblclick", "dblClickAreaID()");
            txtApply.Attributes.Add("title", "双击选择");
            if(!IsPostBack)
			{
				// On first load there is one attachment slot and all download labels are hidden.
				// The number shows placeholder text because the real 申请序号 is only computed in
				// InsertInto.
				this.txtNumber.Text="1";
				this.B_wang1.Visible=false;
				this.B_wang2.Visible=false;
				this.B_wang3.Visible=false;
				this.txtNo.Text="自动生成...";
				this.txtNo.ReadOnly=true;
				this.txtWrite.ReadOnly=true;
				this.txtApply.ReadOnly=true;
				this.txtBranch.ReadOnly=true;				
				this.txtbtnEdit.Text="";
                //获取所有的车辆
                string Sqlstro = " select * from 协同办公_车辆登记表 order by  车辆序号 ";
                // Every query in this page follows the same pattern: the result is read back from
                // theDataSet under the same table name that was passed to ExecuteSelectCommand.
                DBZenberia dbO = new DBZenberia();
				dbO.ExecuteSelectCommand(Sqlstro,"协同办公_车辆登记表");
				this.DTable= dbO.theDataSet.Tables["协同办公_车辆登记表"];
				
				//将数据显示到下拉列表中
				for(int i=0 ; i < this.DTable.Rows.Count ; i ++)
				{                    
                    // Text and value are both the plate number. Later lookups match on item Text
                    // and take the first 协同办公_车辆登记表 row with that plate.
                    ListItem li = new ListItem(this.DTable.Rows[i]["号牌号码"].ToString(), 
                                                              this.DTable.Rows[i]["号牌号码"].ToString());
                    this.DropDownList1.Items.Add( li);
                }
                // Session["uid"] must be set before the page runs, because ToString on a missing
                // key throws.
                this.InitShowAll(Session["uid"].ToString());
			}
			else
			{
                // Only the part after the last backslash is kept, because the posted name can
                // carry a client path. For example, "C:\docs\a b.txt" becomes "a b.txt". A name
                // with no backslash gives LastIndexOf -1, so it is kept whole.
                if (File1.PostedFile != null && File1.PostedFile.FileName != "")
                {
                    this.ViewState["File1"] = this.File1.PostedFile.FileName.Substring(File1.PostedFile.FileName.LastIndexOf("\\") + 1);
                }
                if (File2.PostedFile != null && File2.PostedFile.FileName != "")
                {
                    this.ViewState["File2"] = this.File2.PostedFile.FileName.Substring(File2.PostedFile.FileName.LastIndexOf("\\") + 1);
                }
                if (File3.PostedFile != null && File3.PostedFile.FileName != "")
                {
                    this.ViewState["File3"] = this.File3.PostedFile.FileName.Substring(File3.PostedFile.FileName.LastIndexOf("\\") + 1);
                }
				// Files are saved here, before EventDealwith runs. This way a btnOk in the same
				// request already finds the FileNAttach keys in ViewState.
				if( (File1.PostedFile != null && File1.PostedFile.FileName != "")
					|| (File2.PostedFile != null && File2.PostedFile.FileName != "")
					|| (File3.PostedFile != null && File3.PostedFile.FileName != ""))
				{
					this.B_SaveAttach();							
				}	
			}
			//上一个页面传递过来的信息.
			if(Session["strDepartmentID"] != null && Session["strDepartmentID"].ToString() != "")
			{
				// The earlier applicant text is stored in Session first, so InitShowAll can
				// restore it if the new value matches no user. The Session key is then cleared so
				// the value is applied only once.
				Session["txtApply"] = txtApply.Text;
				txtApply.Text = Session["strDepartmentID"].ToString();
				txtApply_TextChanged(null,null);
				Session["strDepartmentID"] = null;
			}
			// Toolbar clicks are handled by the client script toolbar_onbuttonclick.
			Toolbar1.Attributes.Add("onbuttonclick","toolbar_onbuttonclick()");			
			//分配事件
			EventDealwith();
		}

		#region 事件处理
		/// <summary>
		/// 事件处理
		/// </summary>
		private void EventDealwith()
		{
			// Requests without an Event query value only load the page.
			if(Request.QueryString["Event"] != null)
			{	
				switch(Request.QueryString["Event"].ToString())
				{
					// DBC shows the request whose 申请序号 is in Session["Selection"] and disables
					// delete, add and save.
					case "DBC":		//双击
						ShowAll();		
						UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnDelete",false);
						UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnAdd",false);
						UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnOk",false);
						break;
					case "btnOk":	//保存
						// The flag was set by an earlier btnEdit request, so the shown request is
						// updated in place.
						if(this.txtbtnEdit.Text == "btnEdit")
						{
							UpdateSet();
							txtbtnEdit.Text="";
						}
						else
						{
                            // A false result means a lookup failed or a flow-choice dialog was
                            // opened. The break skips the locking below, so the form stays
                            // editable for the next try.
                            if (!InsertInto())
                            {
                                break;
                            }
                            // The new 申请序号 becomes the selection, so ShowAll reads back the
                            // request just written.
                            Session["Selection"] = this.ViewState["申请序号"].ToString();
						}
						ShowAll();
						// After a save, every input is locked, the file inputs are hidden, and the
						// toolbar buttons are disabled, so the shown record cannot be sent twice.
						this.File1.Disabled=true;
						this.txtAnnex1.ReadOnly=true;
						this.txtAnnex2.ReadOnly=true;
						this.txtAnnex3.ReadOnly=true;
						this.txtApply.ReadOnly=true;
						this.txtAppraisalDate.ReadOnly=true;
						this.txtAppraisalNotion.ReadOnly=true;
						this.txtAppriasal.ReadOnly=true;
						this.txtBranch.ReadOnly=true;
						this.txtbtnEdit.ReadOnly=true;
						this.txtInfer.ReadOnly=true;
						this.txtInferDate.ReadOnly=true;
						this.txtInferNotion.ReadOnly=true;
						this.txtNo.ReadOnly=true;
						this.txtNumber.ReadOnly=true;
						this.txtRepair.ReadOnly=true;
						this.txtRepairMoney.ReadOnly=true;
						this.txtReportDate.ReadOnly=true;
						this.txtResult.ReadOnly=true;
						this.txtWrite.ReadOnly=true;
						this.File1.Visible=false;
						this.File2.Visible=false;
						this.File3.Visible=false;
						this.DropDownList1.Enabled=false;
						UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnDelete",false);
						UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnAdd",false);
						UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnOk",false);
						// Sets window.returnValue to SubmitForm for the window that opened this
						// page.
						JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");						
						break;

					// Only the mode flag changes here. ShowAll then shows the file inputs and
					// FuJian labels instead of the download links.
					case "btnEdit": //改变可用状态，不能查询					
						this.txtbtnEdit.Text="btnEdit"; 
						ShowAll();
						break;			
				}
				// Resets the form action to the plain page URL, so a later postback does not carry
				// the Event query again and repeat the command.
				JSUtil.ExecuteBlock(this,"application_maintain.action='"+"application_maintain.aspx"+"'");
			}
		}
        #endregion

        #region 添加

        /// <summary>
        /// Returns true only after the approval, request, repair and attachment rows are all
        /// written. Each lookup that finds nothing alerts or returns false before any insert runs.
        /// </summary>
        private bool InsertInto()
        {
            string SqlStre ="";
            //判断是否已经保存信息
            if (Session["流程序号"] == null)
            {
               // The next 申请序号 is the highest stored one plus one. For example, a top row of 41
               // gives "42", and an empty table gives "1".
               SqlStre = " select * from 协同办公_事务申请 order by 申请序号 desc";
                DBZenberia dbO = new DBZenberia();
                dbO.ExecuteSelectCommand(SqlStre, "协同办公_事务类别");
                DTable1 = dbO.theDataSet.Tables["协同办公_事务类别"];
                if (this.DTable1.Rows.Count < 1)
                {
                    this.ViewState["申请序号"] = "1";
                }
                else
                {
                    this.ViewState.Add("申请序号", Convert.ToString(int.Parse(DTable1.Rows[0]["申请序号"].ToString()) + 1));
                }

                //获取数据库中车辆维修的申请类别
                SqlStre = " select * from 协同办公_事务类别  where 类别名称='车辆维修'";
                DBZenberia dbO1 = new DBZenberia();
                dbO1.ExecuteSelectCommand(SqlStre, "协同办公_申请类别");
                DTable = dbO1.theDataSet.Tables["协同办公_申请类别"];
                if (DTable.Rows.Count < 1)
                {
                    JSUtil.Alert(this, "没有用车类别");
                    return false;
                }
                this.ViewState["类别编号"] = DTable.Rows[0]["类别编号"].ToString();

                // 获取数据库中车辆维修的申请类别的设置流程
                SqlStre = string.Format(" select * from 协同办公_审批流程入口 where 审请类别='{0}'", DTable.Rows[0]["类别编号"].ToString());
                DBZenberia dbO2 = new DBZenberia();
                dbO2.ExecuteSelectCommand(SqlStre, "协同办公_申请类别");
                DTable1 = dbO2.theDataSet.Tables["协同办公_申请类别"];
                if (DTable1.Rows.Count < 1)
                {
                    JSUtil.Alert(this, "没有设置流程");
                    return false;
                }
                if (DTable1.Rows.Count > 1)
                {
                    Session["wang"] = "车辆维修";
                    JSUtil.OpenDialog(this, "application_maintain_frame_dialog.aspx", 400, 400, "document.forms[0]", "application_maintain.aspx?Event=btnOk");
                    return false;
                }

                //获取流程入口表
                SqlStre = string.Format(" select   * from 协同办公_审批流程 where 入口序号='{0}' and  流程入口标志='1'   ", DTable1.Rows[0]["入口序号"].ToString());
                SqlStre += " and 事件流程编号='0' order by 流程序号 desc ";
                DBZenberia dbO3 = new DBZenberia();
                dbO3.ExecuteSelectCommand(SqlStre, "协同办公_事务类别");
                DTable1.Clear();
                DTable1 = dbO3.theDataSet.Tables["协同办公_事务类别"];

                if (DTable1.Rows.Count < 1)
                {
                    JSUtil.Alert(this, "你没有设置流程！");
                    return false;
                }
                // Stores the pair as "流程序号,入口序号", for example "5,3". When more than one flow
                // matches, the dialog is opened and the save waits for a later pass.
                Session["流程序号"] = DTable1.Rows[0]["流程序号"].ToString() + "," + DTable1.Rows[0]["入口序号"].ToString();
                if (DTable1.Rows.Count > 1)
                {
                    Session["wang"] = "车辆维修";
                    JSUtil.OpenDialog(this, "application_maintain_frame_dialog.aspx", 400, 400, "parent.frames['frame_main'].document.forms[0]", "application_maintain.aspx?Event=btnOk");
                    return false;
                }
            }
            //获取流程代码
            SqlStre = string.Format(" select   * from 协同办公_审批流程 where 入口序号='{0}' and  流程入口标志='1'   ", Session["流程序号"].ToString().Split(',')[1]);
            SqlStre += string.Format(" and 事件流程编号='0' and 流程序号='{0}'", int.Parse(Session["流程序号"].ToString().Split(',')[0]));
            SqlStre += " order by 流程序号 desc ";
            DBZenberia dbO4 = new DBZenberia();
            dbO4.ExecuteSelectCommand(SqlStre, "协同办公_事务类别");
            Session["流程序号"] = null;
            DTable1.Clear();
            DTable1 = dbO4.theDataSet.Tables["协同办公_事务类别"];
            if (DTable1.Rows.Count < 1)
            {
                return false;
            }
            // These flow values fill the 协同办公_审批建立 row inserted below.
            this.ViewState.Add("入口序号", DTable1.Rows[0]["入口序号"].ToString());
            this.ViewState.Add("流程序号", DTable1.Rows[0]["流程序号"].ToString());
            this.ViewState.Add("事件流程编号", DTable1.Rows[0]["事件流程编号"].ToString());
            this.ViewState.Add("同级流转标志", DTable1.Rows[0]["同级流转标志"].ToString());
            this.ViewState.Add("入口条件", DTable1.Rows[0]["入口条件"].ToString());
            this.ViewState["审批职位"] = DTable1.Rows[0]["审批职位"].ToString();


            //获取社批人的编号
            SqlStre = " select 基础信息_员工编号.用户帐号,岗位名称,部门名称,基础信息_部门编号.部门编号,基础信息_岗位编号.岗位编号,基础信息_员工编号.员工编号 from 基础信息_员工编号,基础信息_部门编号,基础信息_岗位编号,基础信息_用户口令  where ";
            SqlStre += " 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 and ";
            SqlStre += " 基础信息_岗位编号.岗位编号 =基础信息_用户口令.岗位编号  ";
            SqlStre += " and  基础信息_用户口令.用户帐号 =  基础信息_员工编号.用户帐号 ";
            // The stored entry condition is added as raw SQL with double quotes turned into single
            // quotes, for example 岗位名称="x" becomes 岗位名称='x'. The account filter then checks that
            // the current user meets it.
            SqlStre += " and " + this.ViewState["入口条件"].ToString().Replace("\"", "'").Trim();
            SqlStre += string.Format(" and 基础信息_员工编号.用户帐号='{0}'", Session["uid"].ToString());
            DBZenberia dbO5 = new DBZenberia();
            dbO5.ExecuteSelectCommand(SqlStre, "协同办公_审批流程");
            DTableY = dbO5.theDataSet.Tables["协同办公_审批流程"];
            if (DTableY.Rows.Count < 1)
            {
                JSUtil.Alert(this, "当前用户没有设置流程！");
                return false;
            }
            // Column 5 follows the select list order and holds 员工编号.
            Session["员工编号"] = DTableY.Rows[0][5].ToString();

            //查询下一步审批人
            SqlStre = " select 基础信息_员工编号.用户帐号,岗位名称,部门名称,基础信息_部门编号.部门编号,基础信息_岗位编号.岗位编号,基础信息_员工编号.员工编号 from 基础信息_员工编号,基础信息_部门编号,基础信息_岗位编号,基础信息_用户口令  where ";
            SqlStre += " 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 and ";
            SqlStre += " 基础信息_岗位编号.岗位编号 =基础信息_用户口令.岗位编号  ";
            SqlStre += " and  基础信息_用户口令.用户帐号 =  基础信息_员工编号.用户帐号 ";
            // The 审批职位 condition selects the next approver, and the first matching row supplies
            // the account in column 0 and the 员工编号 in column 5. With no match, "admin" is used
            // along with the applicant's own 员工编号.
            SqlStre += " and " + this.ViewState["审批职位"].ToString().Replace("\"", "'").Trim();
            DBZenberia dbO6 = new DBZenberia();
            dbO6.ExecuteSelectCommand(SqlStre, "协同办公_审批代理人");
            DTable = dbO6.theDataSet.Tables["协同办公_审批代理人"];
            if (DTable.Rows.Count >= 1)
            {
                this.ViewState["审批人"] = DTable.Rows[0][0].ToString();
                this.ViewState["员工编号"] = DTable.Rows[0][5].ToString();
            }
            else
            {
                this.ViewState["审批人"] = "admin";
                this.ViewState["员工编号"] = Session["员工编号"].ToString();
            }

            //查询所有的工作代理
            SqlStre = " select 代理人编号 from 协同办公_审批代理人 ";
            SqlStre += string.Format(" where 员工编号='{0}' and 申请类别='{1}'",
                this.ViewState["审批人"].ToString(), this.ViewState["类别编号"].ToString());
            DBZenberia dbO7 = new DBZenberia();
            dbO7.ExecuteSelectCommand(SqlStre, "协同办公_事务申请");
            DTable = dbO7.theDataSet.Tables["协同办公_事务申请"];
            if (DTable.Rows.Count >= 1)
            {
                this.ViewState["代理人编号"] = DTable.Rows[0][0].ToString();
            }
            else
            {
                this.ViewState["代理人编号"] = this.ViewState["审批人"].ToString();
            }

            //插入数据库
            SqlStre = " insert into 协同办公_审批建立 (申请序号,流程编号,入口序号,审批人,同级流转标志,事件流程编号,审批代理人) values ";
            SqlStre += string.Format("('{0}','{1}','{2}','{3}','{4}','{5}','{6}') ",
                this.ViewState["申请序号"].ToString(),
                this.ViewState["流程序号"].ToString(),
                this.ViewState["入口序号"].ToString(),
                this.ViewState["审批人"].ToString(),
                this.ViewState["同级流转标志"].ToString(),
                this.ViewState["事件流程编号"].ToString(),
                this.ViewState["代理人编号"].ToString());
            DBZenberia dbO8 = new DBZenberia();
            dbO8.ExecuteSelectCommand(SqlStre, "协同办公_审批建立");

            //保存数据库
            SqlStre = " insert into 协同办公_事务申请  (类别,申请职位,填报人,申请人,申请时间,申请部门,申请事由) values ";
            SqlStre += string.Format("({0},'{1}','{2}','{3}','{4}','{5}','{6}')",
                                               int.Parse(this.ViewState["类别编号"].ToString()),
                                               this.ViewState["岗位编号"].ToString(),
                                               Session["uid"].ToString(),
                                               this.ViewState["申请人"].ToString(),
                                               DateTime.Now.ToString(),
                                               this.ViewState["部门编号"].ToString(),
                                               SqlText(txtResult.Text)
                                               );
            DBZenberia dbO9 = new DBZenberia();
            dbO9.ExecuteSelectCommand(SqlStre, "协同办公_事务申请");

            //车辆维修申请编号
            SqlStre = "select 消息编号 from 协同办公_车辆维修申请 order by 消息编号 desc";
            DBZenberia dbO10 = new DBZenberia();
            dbO10.ExecuteSelectCommand(SqlStre, "协同办公_事务申请");
            DTable = dbO10.theDataSet.Tables["协同办公_事务申请"];
            if (this.DTable.Rows.Count < 1)
            {
                this.ViewState["消息编号"] = "1";
            }
            else
            {
                this.ViewState["消息编号"] = Convert.ToString(int.Parse(DTable.Rows[0]["消息编号"].ToString()) + 1);
            }

            //车辆序号查询
            SqlStre = " select * from 协同办公_车辆登记表  ";
            SqlStre += string.Format(" where 号牌号码='{0}'",
                SqlText(this.DropDownList1.Items[this.DropDownList1.SelectedIndex].Text));
            DBZenberia dbO11 = new DBZenberia();
            dbO11.ExecuteSelectCommand(SqlStre, "协同办公_车辆登记表");
            DTable = dbO11.theDataSet.Tables["协同办公_车辆登记表"];
            if (this.DTable.Rows.Count < 1)
            {
                this.ViewState["车辆序号"] = "";
            }
            else
            {
                this.ViewState["车辆序号"] = DTable.Rows[0]["车辆序号"].ToString();
            }

            //进行插入操作
            SqlStre = " insert into 协同办公_车辆维修申请 (消息编号,申请序号,车辆序号,车号,报修日期,修理项目,维修费用,鉴定意见,鉴定人,鉴定日期,检测意见,检测人,检测日期) values ";
            SqlStre += string.Format("({0},{1},{2},'{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}','{12}')",
                int.Parse(this.ViewState["消息编号"].ToString()),
                int.Parse(this.ViewState["申请序号"].ToString()),
                int.Parse(this.ViewState["车辆序号"].ToString()),
                SqlText(this.DropDownList1.Items[this.DropDownList1.SelectedIndex].Text),
                SqlText(this.txtReportDate.Text),
                SqlText(this.txtRepair.Text),
                SqlText(this.txtRepairMoney.Text),
                SqlText(this.txtAppraisalNotion.Text),
                SqlText(this.txtAppriasal.Text),
                SqlText(this.txtAppraisalDate.Text),
                SqlText(this.txtInferNotion.Text),
                SqlText(this.txtInfer.Text),
                SqlText(this.txtInferDate.Text));
            DBZenberia dbO12 = new DBZenberia();
            dbO12.ExecuteSelectCommand(SqlStre, "协同办公_车辆维修申请");

            //添加附件
            if (this.ViewState["File1Attach"] != null && this.ViewState["File1Attach"].ToString() != "")
            {
                InsertAttach(this.ViewState["File1Attach"].ToString(), this.txtAnnex1);
                this.ViewState["File1Attach"] = null;
            }
            if (this.ViewState["File2Attach"] != null && this.ViewState["File2Attach"].ToString() != "")
            {
                InsertAttach(this.ViewState["File2Attach"].ToString(), this.txtAnnex2);
                this.ViewState["File2Attach"] = null;
            }
            if (this.ViewState["File3Attach"] != null && this.ViewState["File3Attach"].ToString() != "")
            {
                InsertAttach(this.ViewState["File3Attach"].ToString(), this.txtAnnex3);
                this.ViewState["File3Attach"] = null;
            }
            return true;
        }

        /// <summary>
        /// 保存附件
        /// </summary>
        /// <param name="wang"></param>
        /// <param name="inputBox"></param>
        private void InsertAttach(string wang, TextBox inputBox)
        {
            // MAX over an empty table still returns one row holding NULL, which is why DBNull is
            // checked before parsing. For example, a max of 7 gives 附件编号 8 and no rows gives 1.
            // wang is stored as 附件名称 against the 申请序号 currently in ViewState.
            string SqlStre = "select max(附件编号) as ww  from 协同办公_申请附件 ";
            DBZenberia dbO = new DBZenberia();
            dbO.ExecuteSelectCommand(SqlStre, "协同办公_申请附件");
            DTable1 = dbO.theDataSet.Tables["协同办公_申请附件"];
            int aa = 1;
            if (DTable1.Rows.Count >= 1 && DTable1.Rows[0]["ww"] != System.DBNull.Value)
            {
                aa = int.Parse(DTable1.Rows[0]["ww"].ToString()) + 1;
            }
            SqlStre = "insert into 协同办公_申请附件([附件编号],[申请序号],[说明],[附件名称]) ";
            SqlStre += string.Format(" values ({0},{1},'{2}','{3}')", aa, int.Parse(this.ViewState["申请序号"].ToString()), SqlText(inputBox.Text), SqlText(wang));
            DBZenberia dbO1 = new DBZenberia();
            dbO1.ExecuteSelectCommand(SqlStre, "协同办公_申请附件");
        }
		#endregion
 
		#region 修改

		//保存修改信息
		private void UpdateSet()
		{
            // Rewrites the 协同办公_事务申请 row keyed by Session["Selection"]. The filler becomes the
            // current user and the time becomes now.
            string SqlStrn = " update 协同办公_事务申请 set 填报人='{0}',申请时间='{1}',申请事由='{2}'";
            string UserID = Session["uid"].ToString();
            System.DateTime dateTime = System.DateTime.Now;
            string SqlStre= string.Format(SqlStrn,UserID,dateTime.ToString(), SqlText(txtResult.Text));
            SqlStre += string.Format(" where  申请序号='{0}'",
                Session["Selection"].ToString());
            DBZenberia dbO = new DBZenberia();
            dbO.ExecuteSelectCommand(SqlStre, "协同办公_车辆维修申请");

            //车辆序号查询
            SqlStre = " select * from 协同办公_车辆登记表  ";
            SqlStre += string.Format(" where 号牌号码='{0}'",
                SqlText(this.DropDownList1.Items[this.DropDownList1.SelectedIndex].Text));
            DBZenberia dbO1 = new DBZenberia();
            dbO1.ExecuteSelectCommand(SqlStre, "协同办公_车辆登记表");
            DTable = dbO1.theDataSet.Tables["协同办公_车辆登记表"];
            if (this.DTable.Rows.Count < 1)
            {
                this.ViewState["车辆序号"] = "";
            }
            else
            {
                this.ViewState["车辆序号"] = DTable.Rows[0]["车辆序号"].ToString();
            }
            // Unlike InsertInto, 车辆序号 is quoted here. It is empty when the selected plate matches
            // no vehicle row.
            String sqlstr= " update 协同办公_车辆维修申请 set 车辆序号='{0}',车号='{1}',报修日期='{2}',";
             
                    sqlstr +=
                    "修理项目='{3}',维修费用='{4}',鉴定意见='{5}',鉴定人='{6}',鉴定日期='{7}',检测意见='{8}',检测人='{9}',检测日期='{10}'";
            SqlStre = string.Format(sqlstr,this.ViewState["车辆序号"].ToString(),SqlText(this.DropDownList1.Items[this.DropDownList1.SelectedIndex].Text)
                ,SqlText(this.txtReportDate.Text),SqlText(this.txtRepair.Text),SqlText(this.txtRepairMoney.Text),SqlText(this.txtAppraisalNotion.Text) 
                ,SqlText(this.txtAppriasal.Text), SqlText(this.txtAppraisalDate.Text),SqlText(this.txtInferNotion.Text), SqlText(this.txtInfer.Text)
                ,SqlText(this.txtInferDate.Text));

            SqlStre += string.Format(" where 申请序号='{0}'", Session["Selection"].ToString());
            DBZenberia dbO2 = new DBZenberia();
            dbO2.ExecuteSelectCommand(SqlStre, "协同办公_车辆维修申请");
            // UpdateAttach runs once per slot count. For example, txtNumber "2" calls it with 1
            // and then 2, and each call queries the table again and runs B_SaveAttach.
            for (int i = 1; i <= int.Parse(this.txtNumber.Text); i++)
            {
                UpdateAttach(i);
            }
            //添加附件
            if (this.ViewState["File1Attach"] != null && this.ViewState["File1Attach"].ToString() != "")
            {
                InsertAttach(this.ViewState["File1Attach"].ToString(), this.txtAnnex1);
                this.ViewState["File1Attach"] = null;
            }
            if (this.ViewState["File2Attach"] != null && this.ViewState["File2Attach"].ToString() != "")
            {
                InsertAttach(this.ViewState["File2Attach"].ToString(), this.txtAnnex2);
                this.ViewState["File2Attach"] = null;
            }
            if (this.ViewState["File3Attach"] != null && this.ViewState["File3Attach"].ToString() != "")
            {
                InsertAttach(this.ViewState["File3Attach"].ToString(), this.txtAnnex3);
                this.ViewState["File3Attach"] = null;
            }
		}
		//添加附件数据库修改
		private void UpdateAttach(int k)
		{
            // Reads the stored attachments of the selected request. Rows are deleted only when
            // there are more than k. For example, with 3 rows and k of 1 or 2, every row whose
            // slot file input is visible is deleted.
            string SqlStre = "select 附件名称,说明 from 协同办公_申请附件 ";
            SqlStre += string.Format(" where 申请序号='{0}'", Session["Selection"].ToString());
           
            DBZenberia dbO = new DBZenberia();
            dbO.ExecuteSelectCommand(SqlStre, "协同办公_申请附件");
            DTable1 = dbO.theDataSet.Tables["协同办公_申请附件"];
            if (DTable1.Rows.Count > k)
            {
                for (int i = 0; i < DTable1.Rows.Count; i++)
                {
                    //判断控件是否显示
                    if ((FindControl("File" + (i + 1).ToString()) as HtmlInputFile).Visible)
                    {
                        string wa = DTable1.Rows[i][0].ToString();
                        // The folder path is built from the stored 附件名称 under
                        // \brametra\Office\AttachFolder and removed recursively. Any error from
                        // Directory.Delete is ignored.
                        string wr = "\\" + "brametra" + "\\" + "Office" + "\\" + "AttachFolder" + "\\" + wa + "\\";
                        try
                        {
                            Directory.Delete(wr, true);
                        }
                        catch { }
                        SqlStre = "delete from 协同办公_申请附件  ";
                        SqlStre += string.Format(" where 申请序号='{0}'", Session["Selection"].ToString());
                        // The delete matches on 申请序号 and 说明, so every attachment of this request
                        // that has the same description is removed.
                        SqlStre += string.Format(" and 说明='{0}'", SqlText(DTable1.Rows[i]["说明"].ToString()));
                        DBZenberia dbO1 = new DBZenberia();
                        dbO1.ExecuteSelectCommand(SqlStre, "协同办公_申请附件");
                    }
                }
            }
            // Points ViewState 申请序号 at the selected request so InsertAttach links newly saved
            // files to it.
            this.ViewState["申请序号"] = Session["Selection"].ToString();
            B_SaveAttach();
        }
		#endregion

		#region 查询
		//显示所有信息
		private void ShowAll()
		{
			// Every query in ShowAll is keyed by Session["Selection"], which must hold a 申请序号.
			this.txtNo.Text=Session["Selection"].ToString();
            string SqlStre = " select * from  协同办公_车辆维修申请 ";
            SqlStre += string.Format(" where 申请序号='{0}'", Session["Selection"].ToString());
            DBZenberia dbO = new DBZenberia();
            dbO.ExecuteSelectCommand(SqlStre, "协同办公_用车申请");
            DTable1 = dbO.theDataSet.Tables["协同办公_用车申请"];
			if(this.DTable1.Rows.Count >=1 )
			{
                   this.txtRepair.Text = this.DTable1.Rows[0]["修理项目"].ToString();
				   this.txtRepairMoney.Text = this.DTable1.Rows[0]["维修费用"].ToString();
				   this.txtReportDate.Text = this.DTable1.Rows[0]["报修日期"].ToString();
				   this.txtAppriasal.Text = this.DTable1.Rows[0]["鉴定人"].ToString();
				   this.txtAppraisalDate.Text = this.DTable1.Rows[0]["鉴定日期"].ToString();
				   this.txtAppraisalNotion.Text=this.DTable1.Rows[0]["鉴定意见"].ToString();
				   this.txtInfer.Text = this.DTable1.Rows[0]["检测人"].ToString();
				   this.txtInferDate.Text = this.DTable1.Rows[0]["检测日期"].ToString();
				   this.txtInferNotion.Text = this.DTable1.Rows[0]["检测意见"].ToString();
				   // Selects the plate whose text equals the stored 车号, and the last match wins.
				   // With no match the current selection stays.
				   for(int i=0;i<this.DropDownList1.Items.Count;i++)
				   {
				        if(this.DropDownList1.Items[i].Text == this.DTable1.Rows[0]["车号"].ToString())
						{						
							this.DropDownList1.SelectedIndex = i;					
						}
				   }
			 }
						
			//事务申请	
            SqlStre = " select *  from 协同办公_事务申请 ";
            SqlStre += string.Format(" where 申请序号='{0}'",
                         Session["Selection"].ToString());
			DBZenberia dbO2=new DBZenberia();
			dbO2.ExecuteSelectCommand(SqlStre,"协同办公_事务申请");
			this.DTable1.Clear();
			this.DTable1= dbO2.theDataSet.Tables["协同办公_事务申请"];
			if(this.DTable1.Rows.Count >= 1)
			{
				this.txtApply.Text = this.DTable1.Rows[0]["申请人"].ToString();
				this.txtResult.Text = this.DTable1.Rows[0]["申请事由"].ToString();
				// The stored 申请人 account goes through InitShowAll, which fills the department and
				// applicant display boxes.
				this.InitShowAll(txtApply.Text);	
			}
					
			//附件
			SqlStre = " select * from 协同办公_申请附件 ";
            SqlStre += string.Format(" where 申请序号='{0}'", Session["Selection"].ToString());
			DBZenberia dbO3=new DBZenberia();
			dbO3.ExecuteSelectCommand(SqlStre,"协同办公_申请附件");
			this.DTable1.Clear();
			this.DTable1=dbO3.theDataSet.Tables["协同办公_申请附件"];
			// Outside edit mode, a request with no attachments hides every attachment control,
			// shows 无附件, and runs the client function btnNo at startup.
			if(this.DTable1.Rows.Count < 1 )
			{
				if(this.txtbtnEdit.Text != "btnEdit")
				{
					this.B_wang1.Visible=true;
					this.wang1.Visible=false;
					this.wang2.Visible=false;
					this.wang3.Visible=false;
					this.FuJian1.Visible = false;
					this.FuJian2.Visible = false;
					this.FuJian3.Visible = false;
					this.txtAnnex1.Visible=false;
					this.File1.Visible=false;
					this.File2.Visible=false;
					this.File3.Visible=false;
					this.B_wang2.Visible=false;
					this.B_wang3.Visible = false;
					this.txtAnnex1.Visible = false;
					this.txtAnnex2.Visible = false;
					this.txtAnnex3.Visible = false;
					this.B_wang1.Text = "无附件";
					JSUtil.ExecuteStartup(this, "btnNo()");//加载
				}
			}
			else
			{
				//显示每条记录
				if(this.txtbtnEdit.Text == "")
				{
					// Passes the attachment count to the client function btnwang at startup, and
					// only in view mode.
					JSUtil.ExecuteStartup(this, "btnwang(" + this.DTable1.Rows.Count + ")");
				}
				for(int i=0;i<this.DTable1.Rows.Count;i++)
				{
					if(this.txtbtnEdit.Text != "btnEdit")
					{
                        (FindControl("File" + (i + 1).ToString()) as HtmlInputFile).Visible = false;												
						// 附件名称 holds "guid,name". Part 0 is the folder and part 1 is the file, so
						// the link points to AttachFolder/guid/name as SaveAttach recorded it.
						string Fujian = DTable1.Rows[i]["附件名称"].ToString().Split(',')[0];						
						string Fujian1 = DTable1.Rows[i]["附件名称"].ToString().Split(',')[1];																							
						(FindControl("B_wang" + (i + 1).ToString()) as Label).Visible=true;
						(FindControl("FuJian"+(i+1).ToString()) as Label).Visible=false;
						(FindControl("B_wang"+(i+1).ToString()) as Label).Text = 
							"<a  target ='_blank' title='请点击右键下载' href=\"/brametra/Office/AttachFolder/" + Server.HtmlEncode(Fujian + "/" + Fujian1) + "\">" + "已有附件"+(i+1)+"</a>";
						(FindControl("txtAnnex"+(i+1).ToString()) as TextBox).Text = DTable1.Rows[i]["说明"].ToString();
						(FindControl("txtAnnex"+(i+1).ToString()) as TextBox).ReadOnly = true;						
					}
					else
					{
						(FindControl("File"+(i+1).ToString()) as HtmlInputFile).Visible=true;
						string Fujian = DTable1.Rows[i]["附件名称"].ToString().Split(',')[0];
						string Fujian1 = DTable1.Rows[i]["附件名称"].ToString().Split(',')[1];																							
						(FindControl("B_wang"+(i+1).ToString()) as Label).Visible=false;
						(FindControl("FuJian"+(i+1).ToString()) as Label).Visible=true;
						(FindControl("txtAnnex"+(i+1).ToString()) as TextBox).Text = DTable1.Rows[i]["说明"].ToString();	
					}
				}
			
				//隐藏多余的Label控件
				if(this.DTable1.Rows.Count>=1)
				{
					// Slots after the last stored attachment, up to slot 3, are hidden in view
					// mode. For example, one stored row hides slots 2 and 3.
					for(int i=this.DTable1.Rows.Count;i<3;i++)
					{
						if(this.txtbtnEdit.Text != "btnEdit")
						{
							(FindControl("Fujian"+(i+1).ToString()) as Label).Visible=false;
							(FindControl("wang"+(i+1).ToString()) as Label).Visible=false;
							(FindControl("File"+(i+1).ToString()) as HtmlInputFile).Visible=false;
							(FindControl("txtAnnex"+(i+1).ToString()) as TextBox).Visible = false;
							(FindControl("B_wang"+(i+1).ToString()) as Label).Visible=false;							
						}
					}
				}
			}
		}

		#endregion

		#region 得到基础数据
		//通过UID获得申请人的信息		
		private void InitShowAll(string ss)
		{
			// The select list order matters, because columns are read by index below: 0 account, 1
			// 岗位名称, 2 部门名称, 3 部门编号, 4 岗位编号, 5 员工编号.
			string SqlStre = " select 基础信息_员工编号.用户帐号,岗位名称,部门名称,基础信息_部门编号.部门编号,基础信息_岗位编号.岗位编号,员工编号 from 基础信息_员工编号,基础信息_部门编号,基础信息_岗位编号,基础信息_用户口令  where ";
			SqlStre += " 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 and ";
			SqlStre += " 基础信息_岗位编号.岗位编号 =基础信息_用户口令.岗位编号  ";
			SqlStre += " and  基础信息_用户口令.用户帐号 =  基础信息_员工编号.用户帐号 ";
			SqlStre += string.Format(" and 基础信息_员工编号.用户帐号='{0}'",SqlText(ss));
            DBZenberia dbO = new DBZenberia();
			dbO.ExecuteSelectCommand(SqlStre,"协同办公_事务类别");
			this.DTableI.Clear();
			this.DTableI = dbO.theDataSet.Tables["协同办公_事务类别"];	
			// With no matching user, the applicant text is restored from Session["txtApply"],
			// which Page_Load stores before changing it.
			if( this.DTableI.Rows.Count < 1)
			{
				JSUtil.Alert(this,"可能是数据库出错");
				this.txtApply.Text = Session["txtApply"].ToString();
				return;
			}
			// Both boxes use the pattern "value[部门名称]". For example, account a01 in department D
			// shows as "a01[D]".
			this.txtBranch.Text = this.DTableI.Rows[0][1].ToString() + "[" + this.DTableI.Rows[0][2].ToString() + "]";
			this.txtApply.Text = this.DTableI.Rows[0][0].ToString() + "[" + this.DTableI.Rows[0][2].ToString() + "]";
			// The filler box is set only on first load, so it keeps the logged-in user when the
			// applicant is changed later.
			if(!IsPostBack)
			{
				this.txtWrite.Text = this.DTableI.Rows[0][0].ToString();
			}
			// InsertInto reads these three keys for the 协同办公_事务申请 insert, so this method must have
			// run on the page first.
			this.ViewState["申请人"] = this.DTableI.Rows[0]["用户帐号"].ToString();
			this.ViewState["部门编号"] = this.DTableI.Rows[0]["部门编号"].ToString();
			this.ViewState["岗位编号"] = this.DTableI.Rows[0]["岗位编号"].ToString();
		}
		#endregion


		#region 保持附件函数
		/// <summary>
		/// 保存附件
		/// </summary>
		private void B_SaveAttach()
		{
			// The txtNumber text picks how many slots are checked. Slot 1 alone is skipped when
			// its input is hidden or no new file name was captured in Page_Load.
			if(this.txtNumber.Text ==  "1")
			{
				//判断显示的控件
				if(!File1.Visible || File1.PostedFile == null || this.ViewState["File1"] == null)
				{
					return;
				}

                //判断文件大小是否符合
                int filelength = File1.PostedFile.ContentLength;
                // The limit comes from the FileUploadMaxLength app setting and applies to the
                // total size of the checked slots. For example, with a limit of 500000, files of
                // 300000 and 500000 bytes total 800000, so nothing is saved.
                int filemaxlength = int.Parse(ConfigurationSettings.AppSettings["FileUploadMaxLength"].ToString());
                if (filelength > filemaxlength)
                {
                    JSUtil.Alert(this, "您添加的附件太大");					
                    return;
                }
				SaveAttach(File1,txtAnnex1,this.ViewState["File1"].ToString());
				return;
			}
			else if(this.txtNumber.Text == "2") 
			{
				//判断文件大小是否符合
				int filelength = File1.PostedFile.ContentLength + File2.PostedFile.ContentLength;
				int filemaxlength = int.Parse(ConfigurationSettings.AppSettings["FileUploadMaxLength"].ToString());
				if(filelength > filemaxlength)
				{
					JSUtil.Alert(this,"您添加的附件太大");
					return;
				}
				// SaveAttach returns at once for a slot whose ViewState name is null, so unchanged
				// slots are skipped.
				SaveAttach(File1,txtAnnex1,(string)this.ViewState["File1"]);
				SaveAttach(File2,txtAnnex2,(string)this.ViewState["File2"]);
				return;
			}
			else if(this.txtNumber.Text == "3")
			{
				//判断文件大小是否符合
				int filelength = File2.PostedFile.ContentLength + File1.PostedFile.ContentLength+File3.PostedFile.ContentLength;
				int filemaxlength = int.Parse(ConfigurationSettings.AppSettings["FileUploadMaxLength"].ToString());
				if(filelength > filemaxlength)
				{
					JSUtil.Alert(this,"您添加的附件太大");
					return;
				}
				SaveAttach(File1,txtAnnex1,(string)this.ViewState["File1"]);
				SaveAttach(File2,txtAnnex2,(string)this.ViewState["File2"]);
				SaveAttach(File3,txtAnnex3,(string)this.ViewState["File3"]);
			}
		}

		/// <summary>
		/// ss is the file name captured in Page_Load, and a null value means no new file was chosen
		/// for this slot.
		/// </summary>
		private void SaveAttach(HtmlInputFile inputFile,TextBox inputBox,string ss)
		{
			//未选择新文件的不保存
			if(ss == null)
			{
				return;
			}
			//不允许保存服务器可执行的文件类型
			if (UIUtil.IsServerRunFile(ss))
			{
				JSUtil.Alert(this, "不允许上传该类型的附件");
				return;
			}
			//生成附件的目录
			string strGUID = System.Guid.NewGuid().ToString().Replace("-","_");
			string Path = "\\" + "brametra" + "\\" + "Office" + "\\" + "AttachFolder" + "\\" +strGUID + ""	;
			Directory.CreateDirectory( Path );

			//获得文件名
			string FileName = System.IO.Path.GetFileName(ss);
			FileName = FileName.Trim();
			// Spaces are turned into underscores by joining the parts with a leading underscore
			// and then dropping the first character. For example, "my report.doc" becomes
			// "_my_report.doc" and then "my_report.doc", and two spaces give two underscores.
			string[] ww = FileName.Split(' ');
			string aa = "";
			for(int k=0;k<ww.Length;k++)
			{
				aa = aa + "_" + ww[k];
			}
			FileName = aa.Remove(0,1);
			inputFile.PostedFile.SaveAs( Path + @"\" + FileName );
			//将目录名+文件名保存到数据库中
			string Atta = strGUID + "," + FileName ;
			if(File1 == inputFile)
			{
				this.ViewState["File1Attach"] = Atta;
			}
			if(File2 == inputFile)
			{
				this.ViewState["File2Attach"] = Atta;
			}
			if(File3 == inputFile)
			{
				this.ViewState["File3Attach"] = Atta;
			}
		}	
                
		#endregion

		/// <summary>
		/// Page_Load also calls this handler directly with null arguments after taking a new
		/// applicant from Session.
		/// </summary>
		private void txtApply_TextChanged(object sender, System.EventArgs e)
		{
			this.InitShowAll(this.txtApply.Text);
		}

		private static string SqlText(string value)
		{
			// Doubles single quotes so the text stays inside a quoted SQL literal; for example
			// it's becomes it''s. A null value is returned as null.
			return value == null ? null : value.Replace("'", "''");
		}


        #region Web 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // The event wiring in InitializeComponent runs before base.OnInit, so the Load and
            // TextChanged handlers are attached before the page lifecycle continues.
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

	}
}
