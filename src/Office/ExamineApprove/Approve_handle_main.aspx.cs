/*
 * Handles one approval step of an office-affair request. On load it reads the approval record
 * named by the spxh query value, joins it to its request and category, reads the step's flow
 * settings, and fills the form with the request details and the next-step choices. When the
 * toolbar's 确定 button is pressed, HandleData turns the chosen option into a status flag and calls
 * AffairSubmit, AffairCancel or AffairTransfer. Those methods rewrite pending rows in 协同办公_审批建立
 * and the request's 审批否 value, and HandleData then writes the user's own decision. All methods
 * share f_database and the fields LCBH, RKXH, LBBH and BZ, and those fields are not kept between
 * requests, so Page_Load fills them on every request, postbacks included, before any handler runs.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ExamineApprove
{
	/// <summary>
	/// Approve_handle 的摘要说明。
	/// </summary>
	public class Approve_handle_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtTime;
		protected System.Web.UI.WebControls.TextBox txtAproveSay;

		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtDepartment;
		protected System.Web.UI.WebControls.TextBox txtPerson;
		protected System.Web.UI.WebControls.TextBox txtReason;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtClass;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		/// <summary>
		/// rBtnYes and rBtnNo act as one choice: each list's change handler clears the other, so at
		/// most one of them has a selection when HandleData runs.
		/// </summary>
		protected System.Web.UI.WebControls.RadioButtonList rBtnNo;
		protected System.Web.UI.WebControls.RadioButtonList rBtnYes;
		protected Microsoft.Web.UI.WebControls.Toolbar f_toolbar;
		protected System.Web.UI.WebControls.DropDownList ddlYes;
		protected System.Web.UI.WebControls.DropDownList ddlNo;

		protected DBZenberia f_database=new DBZenberia();
		/// <summary>
		/// The three flow settings default to "1" and keep it when the step has no settings row or
		/// a column is DBNull. SPQX "1" makes the yes list offer only 提交 when a next step exists,
		/// and TJLZBZ "0" selects the countersign path in HandleData.
		/// </summary>
		protected String SPQX="1";
		protected String BMSPBZ="1";
		protected String TJLZBZ="1";
		/// <summary>
		/// LCBH, RKXH and LBBH are read from the approval record in Page_Load. BZ is set by
		/// HandleData and written to 审批否 by the Affair methods.
		/// </summary>
		protected int LCBH;
		protected int RKXH;
		protected String BZ;
		protected int LBBH;
		protected System.Web.UI.WebControls.DropDownList ddlZhuanZou;
		protected System.Web.UI.WebControls.RadioButton rButtonZZ;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			DataTable dt=GetExamineApproveInfo(int.Parse(Request["spxh"]));
			LCBH=int.Parse(dt.Rows[0]["流程编号"].ToString()); 
			LBBH=int.Parse(dt.Rows[0]["类别编号"].ToString()); 
			RKXH=int.Parse(dt.Rows[0]["入口序号"].ToString()); 

			// Must come after the three parses above, because ZenberiaSystemOA filters by LCBH and
			// RKXH.
			DataTable dt2=ZenberiaSystemOA();
			if(dt2!=null)
			{
				SPQX=dt2.Rows[0]["审批权限"]==System.DBNull.Value?"1":dt2.Rows[0]["审批权限"].ToString();
				BMSPBZ=dt2.Rows[0]["部门审批标志"]==System.DBNull.Value?"1":dt2.Rows[0]["部门审批标志"].ToString();
				TJLZBZ=dt2.Rows[0]["同级流转标志"]==System.DBNull.Value?"1":dt2.Rows[0]["同级流转标志"].ToString();
			}
			if(!IsPostBack)
			{
				// Later methods read sqxh and spxh from ViewState, not from Request.
				ViewState["sqxh"]=Request["sqxh"];
				ViewState["spxh"]=Request["spxh"];
				txtClass.Text=dt.Rows[0]["类别名称"].ToString();
				txtDepartment.Text=dt.Rows[0]["申请部门"].ToString();
				txtPerson.Text=dt.Rows[0]["申请人"].ToString();
				txtTime.Text=dt.Rows[0]["申请时间"].ToString();
				txtReason.Text=dt.Rows[0]["申请事由"].ToString();

				// IsLeafNode returns the name of the step that follows this one, or null when
				// there is none.
				String strself=IsLeafNode();

				if(strself!=null)
				{	
					// With a next step, 提交 is offered in both lists. The same ListItem object goes
					// into both, and the next step's name fills both dropdowns.
					ListItem li=new ListItem("提交","提交");
					rBtnNo.Items.Add(li);
					if(SPQX=="1")
						rBtnYes.Items.Clear();
					rBtnYes.Items.Add(li);
					li=new ListItem(strself,strself);
					ddlYes.Items.Clear();
					ddlYes.Items.Add(li);
					ddlNo.Items.Clear();
					ddlNo.Items.Add(li);                    
					rBtnNo.Width=180;
					//------如果有不同意分支
					if(IfDisagree()!=null)
					{
						rButtonZZ.Visible=true;
						ddlZhuanZou.Visible=true;
						// IfDisagree returns "流程序号,事件流程编号,审批点名称", so index 2 is the step name: for
						// "12,5,A" the transfer dropdown gets A. The query runs a second time
						// here.
						string[] ss=IfDisagree().Split(',');
						li=new ListItem(ss[2],ss[2]);
						ddlZhuanZou.Items.Add(li);
					}
					else
					{
						rButtonZZ.Visible=false;
						ddlZhuanZou.Visible=false;
					}
				}
				else
				{
					// With no next step there is no step name to show, so all three dropdowns are
					// hidden.
					ddlNo.Visible=false;
					ddlYes.Visible=false;
					ddlZhuanZou.Visible=false;
					rBtnNo.Width=120;
				}
			}
		}
		
		private String IsLeafNode()
		{
			// Matches steps whose 事件流程编号 equals LCBH within the same entry. The code treats a zero
			// return from ExecuteSelectCommand as no rows and otherwise reads the first row's
			// 审批点名称.
			String strProcessPointNext="SELECT * FROM 协同办公_审批流程 WHERE 事件流程编号={0} AND 入口序号={1}";
			strProcessPointNext=String.Format(strProcessPointNext,LCBH,RKXH);
			int result=f_database.ExecuteSelectCommand(strProcessPointNext,"IsLeafNode");

			if(result==0)
				return null;
			else
				return f_database.theDataSet.Tables["IsLeafNode"].Rows[0]["审批点名称"].ToString();
		}

		private String IfDisagree()
		{
			String strProcessPointNext="SELECT 流程序号,事件流程编号,审批点名称 FROM 协同办公_审批流程 WHERE 事件不同意流程编号={0} AND 入口序号={1}";
			strProcessPointNext=String.Format(strProcessPointNext,LCBH,RKXH);
			int result=f_database.ExecuteSelectCommand(strProcessPointNext,"IfDisagree");
			if(result==0)
				return null;
			else
			{
				// A DBNull step name becomes empty, so the joined string still splits into three
				// parts.
				String appointProcessName=f_database.theDataSet.Tables["IfDisagree"].Rows[0][2]==System.DBNull.Value?"":f_database.theDataSet.Tables["IfDisagree"].Rows[0][2].ToString();
				return f_database.theDataSet.Tables["IfDisagree"].Rows[0][0].ToString()+","+
					f_database.theDataSet.Tables["IfDisagree"].Rows[0][1].ToString()+","+appointProcessName;
			}

		}
		private DataTable ZenberiaSystemOA()
		{
			// Filters on 流程序号, not 事件流程编号, so it reads the current step's own settings. Callers
			// read only Rows[0].
			String strProcessPointNext="SELECT 审批权限,部门审批标志,同级流转标志 FROM 协同办公_审批流程 WHERE 流程序号={0} AND 入口序号={1}";
			strProcessPointNext=String.Format(strProcessPointNext,LCBH,RKXH);
			int result=f_database.ExecuteSelectCommand(strProcessPointNext,"ZenberiaSystemOA");
			if(result==0)
				return null;
			else
				return f_database.theDataSet.Tables["ZenberiaSystemOA"];
		}
		/// <summary>
		/// 判断是否最后一个会签人
		/// </summary>
		/// <returns></returns>
		private Boolean IsTJFinish()
		{
		
			// True when no other pending ('0') record exists for this request and flow. For
			// example, with three countersigners of whom two have already decided, the query finds
			// 0 other pending rows, so this user is the last.
			String sql="SELECT * FROM 协同办公_审批建立 WHERE 申请序号={0} AND 流程编号={1} AND 审批标志='0' AND 审批序号<>{2}";
			sql=String.Format(sql,int.Parse(ViewState["sqxh"].ToString()),LCBH,int.Parse(ViewState["spxh"].ToString()));
			int result=f_database.ExecuteSelectCommand(sql,"IsTJFinish");
			
			if(result==0)
				return true;
			else
				return false;
			
		}
		/// <summary>
		/// 查找流程中的信息
		/// </summary>
		/// <param name="nNO"></param>
		/// <returns></returns>
		private DataTable GetExamineApproveInfo(int nNO)
		{
			String str="";
			// Joins the approval record to its request by 申请序号 and to the category by 类别. The
			// select's return value is ignored, so the table is returned however many rows it
			// holds.
			str += " SELECT  协同办公_审批建立.* ,协同办公_事务类别.类别编号,";
			str += "         协同办公_事务类别.类别名称 ,协同办公_事务申请.申请人,";
			str += "         协同办公_事务申请.申请时间,协同办公_事务申请.申请部门,";
			str += "         协同办公_事务申请.申请事由";
			str += " FROM    协同办公_审批建立,协同办公_事务申请,协同办公_事务类别";
			str += " WHERE   协同办公_审批建立.申请序号=协同办公_事务申请.申请序号  AND";
			str += "         协同办公_事务类别.类别编号=协同办公_事务申请.类别 AND ";
			str += String.Format("   协同办公_审批建立.审批序号={0}   ",nNO);
			f_database.ExecuteSelectCommand(str,"result");
			return f_database.theDataSet.Tables["result"];

		}
		private void HandleData()
		{
			//判断转走
			string myYes =rBtnYes.SelectedIndex !=-1?rBtnYes.SelectedItem.Text:rBtnNo.SelectedItem.Text;
			// BZ is "2" for 提交 from either list, "Y" for any other yes item, "1" for 退回, and "N"
			// for any other no item such as 终止.
			if(myYes=="提交")
				BZ="2";
			else if(  rBtnYes.SelectedIndex!=-1)
				BZ ="Y";
			else if(myYes=="退回")   
				BZ="1";
			else
				BZ="N";
		
			//判断流程完成
			if(TJLZBZ=="0")  //同级会签
			{	
				// In countersign mode only the last pending countersigner advances the flow. myYes
				// is not checked on this path, so 退回 or 终止 here never calls AffairCancel.
				if(IsTJFinish())  //最后一个会签
					AffairSubmit();
				//其他会签人: 只记下自己的处理信息, 其余会签人仍待审批
			}
			else if(myYes=="终止" || myYes=="退回")
				AffairCancel();
			else if(myYes=="转走")
				AffairTransfer();
			else
				AffairSubmit();
			
			//将自己的处理信息写入表协同办公_审批建立
			string str="UPDATE 协同办公_审批建立 SET 审批时间='{0}' , 审批人='{1}' , 审批标志='{2}' , 审批意见='{3}' WHERE 审批序号={4}";
			// The stored flag depends on which list was used, not on BZ, so 提交 chosen from the no
			// list is stored as N. Single quotes are doubled so the text fits inside the SQL
			// literals.
			str=String.Format(str,DateTime.Now,Session["uid"].ToString().Replace("'","''"),rBtnYes.SelectedIndex!=-1?"Y":"N",txtAproveSay.Text.Replace("'","''"),int.Parse(ViewState["spxh"].ToString()));
			f_database.ExecuteModifyCommand(str);
		}
		private void AffairCancel()
		{
				// Deletes this request's rows whose 事件流程编号 is LCBH and sets 审批否 to BZ. It then
				// deletes every other row at this step, decided or not, except the user's own.
				String str="DELETE FROM 协同办公_审批建立 WHERE 事件流程编号={0} AND 申请序号={1}";
				str=String.Format(str,LCBH,int.Parse(ViewState["sqxh"].ToString()));
				f_database.ExecuteDeleteCommand(str);
				//更新表协同办公_事务申请
				str="UPDATE 协同办公_事务申请 SET 审批否='"+ BZ+"' WHERE 申请序号="+int.Parse(ViewState["sqxh"].ToString());
				f_database.ExecuteModifyCommand(str);
				//将同级审批会签人删除
				str="DELETE FROM 协同办公_审批建立 WHERE 流程编号="+LCBH+" AND 申请序号="+int.Parse(ViewState["sqxh"].ToString())+" AND 审批序号<>"+int.Parse(ViewState["spxh"].ToString());
				f_database.ExecuteDeleteCommand(str);
			
		}
		private void AffairSubmit()
		{
				String str="DELETE FROM 协同办公_审批建立 WHERE 事件流程编号={0} AND 申请序号={1}";
				str=String.Format(str,LCBH,int.Parse(ViewState["sqxh"].ToString()));
				f_database.ExecuteDeleteCommand(str);
				//更新表协同办公_事务申请
				str="UPDATE 协同办公_事务申请 SET 审批否='"+ BZ+"' WHERE 申请序号="+int.Parse(ViewState["sqxh"].ToString());
				f_database.ExecuteModifyCommand(str);
				//将同级未审批的会签人删除
				str="DELETE FROM 协同办公_审批建立 WHERE 流程编号="+LCBH+" AND 申请序号="+int.Parse(ViewState["sqxh"].ToString())+" AND 审批序号<>"+int.Parse(ViewState["spxh"].ToString())+" AND 审批标志='0'";
				f_database.ExecuteDeleteCommand(str);

				//将下一步的审批人写入表协同办公_审批建立（提交时才有下一步）
			
				str="SELECT 审批职位,流程序号 FROM 协同办公_审批流程 WHERE 事件流程编号='"+LCBH+"' AND 入口序号="+RKXH;				
				f_database.ExecuteSelectCommand(str,"SPZW");
				// New approvers are added only for 提交 when a following step exists. A Y decision
				// at the last step only updates 审批否 and clears rows.
				if(BZ!="2" || f_database.theDataSet.Tables["SPZW"].Rows.Count==0)
					return;
				String str1="SELECT distinct 基础信息_用户口令.用户帐号 FROM 基础信息_用户口令 INNER JOIN 基础信息_岗位编号 ON 基础信息_用户口令.岗位编号 = 基础信息_岗位编号.岗位编号 INNER JOIN 基础信息_员工编号 INNER JOIN 基础信息_部门编号 ON 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 ON 基础信息_用户口令.用户帐号 = 基础信息_员工编号.用户帐号 ";
				// 审批职位 holds a condition that is appended as the WHERE clause, with double quotes
				// turned into single quotes. A DBNull value leaves the query unfiltered, so every
				// account is returned.
				if(f_database.theDataSet.Tables["SPZW"]!=null&&f_database.theDataSet.Tables["SPZW"].Rows[0][0]!=System.DBNull.Value)
					str1=str1+"WHERE "+f_database.theDataSet.Tables["SPZW"].Rows[0][0].ToString().Replace("\"","'");
				f_database.ExecuteSelectCommand(str1,"ZHZH");
				DataTable dt=f_database.theDataSet.Tables["ZHZH"];
				String myDLR=null;
				for(int i=0;i<dt.Rows.Count;i++)
				{
			
					//将代理人找出
					String strAgent="SELECT 代理人编号 FROM 协同办公_审批代理人 WHERE 申请类别={0} AND 员工编号='{1}'";
					strAgent=String.Format(strAgent,LBBH,dt.Rows[i][0].ToString());
					// Cleared before each lookup so that Rows[0] cannot hold the agent found for
					// the previous account.
					if(f_database.theDataSet.Tables["SPDLR"]!=null)
						f_database.theDataSet.Tables["SPDLR"].Clear();
					int result2=f_database.ExecuteSelectCommand(strAgent,"SPDLR");
					myDLR=null;
					if(result2>0)
						myDLR=f_database.theDataSet.Tables["SPDLR"].Rows[0][0].ToString();
					
					String strAffairEXInsert="INSERT INTO 协同办公_审批建立 (申请序号,流程编号,入口序号,审批人,审批标志,审批代理人,事件流程编号) VALUES ({0},{1},{2},'{3}','0',{4},{5})";
					// Each new row takes the next step's 流程序号 as 流程编号, '0' as pending, the agent
					// quoted or SQL NULL, and LCBH as 事件流程编号. The first delete of a later call
					// matches that 事件流程编号.
					strAffairEXInsert=String.Format(strAffairEXInsert,int.Parse(ViewState["sqxh"].ToString()),f_database.theDataSet.Tables["SPZW"].Rows[0]["流程序号"],
						RKXH,dt.Rows[i][0].ToString(),myDLR==null?"NULL":"'"+myDLR+"'",LCBH);
					f_database.ExecuteInsertCommand(strAffairEXInsert);
				}
		}
		private void AffairTransfer()
		{
			//将原自己的记录清除			
			String str="DELETE FROM 协同办公_审批建立 WHERE 事件流程编号={0} AND 申请序号={1}";
			str=String.Format(str,LCBH,int.Parse(ViewState["sqxh"].ToString()));
			f_database.ExecuteDeleteCommand(str);
			//更新表协同办公_事务申请
			str="UPDATE 协同办公_事务申请 SET 审批否='"+ BZ+"' WHERE 申请序号="+int.Parse(ViewState["sqxh"].ToString());
			f_database.ExecuteModifyCommand(str);
			//将同级审批会签人删除
			str="DELETE FROM 协同办公_审批建立 WHERE 流程编号="+LCBH+" AND 申请序号="+int.Parse(ViewState["sqxh"].ToString())+" AND 审批序号<>"+int.Parse(ViewState["spxh"].ToString());
			f_database.ExecuteDeleteCommand(str);
			// 审批职位 is read from the row whose 流程序号 is LCBH, which is the current step, not the
			// disagree step.
			str="SELECT 审批职位 FROM 协同办公_审批流程 WHERE 流程序号="+LCBH+" AND 入口序号="+RKXH;
			
		
			f_database.ExecuteSelectCommand(str,"SPZW");
			String str1="SELECT distinct 基础信息_用户口令.用户帐号 FROM 基础信息_用户口令 INNER JOIN 基础信息_岗位编号 ON 基础信息_用户口令.岗位编号 = 基础信息_岗位编号.岗位编号 INNER JOIN 基础信息_员工编号 INNER JOIN 基础信息_部门编号 ON 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号 ON 基础信息_用户口令.用户帐号 = 基础信息_员工编号.用户帐号 ";
			if(f_database.theDataSet.Tables["SPZW"]!=null&&f_database.theDataSet.Tables["SPZW"].Rows[0][0]!=System.DBNull.Value)
				str1=str1+"WHERE "+f_database.theDataSet.Tables["SPZW"].Rows[0][0].ToString().Replace("\"","'");
			f_database.ExecuteSelectCommand(str1,"ZHZH");
			DataTable dt=f_database.theDataSet.Tables["ZHZH"];
			String myDLR=null;
			string strDisagree=IfDisagree();
			// Expects IfDisagree to return a value; the page offers the transfer option only when
			// it does. Parts 0 and 1 become the new rows' 流程编号 and 事件流程编号.
			string[] sDisagree=strDisagree.Split(',');
			for(int i=0;i<dt.Rows.Count;i++)
			{
			
				//将代理人找出
				String strAgent="SELECT 代理人编号 FROM 协同办公_审批代理人 WHERE 申请类别={0} AND 员工编号='{1}'";
				strAgent=String.Format(strAgent,LBBH,dt.Rows[i][0].ToString());
				if(f_database.theDataSet.Tables["SPDLR"]!=null)
					f_database.theDataSet.Tables["SPDLR"].Clear();
				int result2=f_database.ExecuteSelectCommand(strAgent,"SPDLR");
				myDLR=null;
				if(result2>0)
					myDLR=f_database.theDataSet.Tables["SPDLR"].Rows[0][0].ToString();
					
				String strAffairEXInsert="INSERT INTO 协同办公_审批建立 (申请序号,流程编号,入口序号,审批人,审批标志,审批代理人,事件流程编号) VALUES ({0},{1},{2},'{3}','0',{4},{5})";
				strAffairEXInsert=String.Format(strAffairEXInsert,int.Parse(ViewState["sqxh"].ToString()),sDisagree[0],
					RKXH,dt.Rows[i][0].ToString(),myDLR==null?"NULL":"'"+myDLR+"'",sDisagree[1]);
				f_database.ExecuteInsertCommand(strAffairEXInsert);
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
			this.f_toolbar.ButtonClick+=new EventHandler(f_toolbar_ButtonClick);
			this.rBtnNo.SelectedIndexChanged += new System.EventHandler(this.rBtnNo_SelectedIndexChanged);
			this.rBtnYes.SelectedIndexChanged += new System.EventHandler(this.rBtnYes_SelectedIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void rBtnYes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			rBtnNo.SelectedIndex =-1 ;
		}

		private void rBtnNo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			rBtnYes.SelectedIndex=-1 ;
		}

		private void f_toolbar_ButtonClick(object sender, System.EventArgs e)
		{
			Microsoft.Web.UI.WebControls.ToolbarButton btn =(Microsoft.Web.UI.WebControls.ToolbarButton)sender ;
			// Any button other than 确定 closes the parent window without writing anything.
			if(btn.Text=="确定")
			{
				//录次处理信息
				//判断是否选中一个值
				if(rBtnNo.SelectedIndex ==-1 && rBtnYes.SelectedIndex ==-1)
				{
					JSUtil.Alert(this,"请选择一种处理方式！");
					return ;
				}
				HandleData();
				// ShowAll is passed back as the return value only after HandleData has finished
				// writing.
				MCUtil.SetReturnValue(this,"ShowAll");
			}
			else
			{
				JSUtil.CloseParent(this);
			}
		}
	}
}
