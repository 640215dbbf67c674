/*
 * Edits an existing approval point in 协同办公_审批流程 or adds a new one, then sends the main frame back
 * to Main_Setting_main.aspx. On the first request the query string picks the mode: flowName loads
 * one row and sets ViewState State to Edit, while strNumber only fills the two approval-point
 * lists. The list rows, the entry number and the original name are kept in ViewState, so the
 * toolbar postback can call SaveEdit or Save, each guarded by IsAllReady. A double-click opens a
 * filter dialog through Session, and the dialog's result comes back through Session Event and
 * EventArg.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Configuration;
using System.Data.SqlClient;

namespace brametra.Office.SysManage
{
	public class Main_Setting_main_add : System.Web.UI.Page
	{
		
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList2;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList3;
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList4;
		protected System.Web.UI.HtmlControls.HtmlTextArea Position;
		protected System.Web.UI.HtmlControls.HtmlTextArea Qualification;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		
		/// <summary>
		/// One data helper per request. DropDownInit and DropDownInit1 read their query results
		/// from its theDataSet under the table names they pass in.
		/// </summary>
		DBZenberia DBSelect =new DBZenberia(); 
		/// <summary>
		/// Only Save and SaveEdit use this connection. Each opens it before its command and closes
		/// it on both the success path and the error path.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Holds the approval points of the current entry in 流程序号 order. It is also stored in
		/// ViewState, so a later postback can turn a list index back into a 流程序号.
		/// </summary>
		protected System.Data.DataTable DTable;
		protected System.Web.UI.WebControls.DropDownList Examine1;
		protected System.Web.UI.WebControls.DropDownList Examine2;

		private void Page_Load(object sender, System.EventArgs e){
			// Only the first request starts with empty text areas. On postbacks they keep what was
			// posted or what filter_Area set.
			if (!IsPostBack)
			{
				Qualification.Value = "";
				Position.Value = "";
			}

			//修改
			if(Request.QueryString["flowName"] != null)
			{
				// flowName carries "流程序号,入口序号". For example, "12,3" sets flowNum to 12 and RowNum
				// to 3, and SaveEdit later updates the row with 入口序号 3 and 流程序号 12. A value
				// without a comma fails at str[1].
				string strArr = Request.QueryString["flowName"].ToString();
				string[] str = strArr.Split(',');
				this.ViewState["RowNum"] = str[1];
				this.ViewState["State"] = "Edit";
				this.ViewState["flowNum"] = str[0];
				DropDownInit1(str[0], str[1]);
				// The emitted script points the form's action at the page with no query string.
				// Later postbacks then carry no flowName, so the lists and fields are not loaded
				// again over the user's changes.
				JSUtil.ExecuteBlock(this, "parent.frames['main'].Main_Setting_main_add.action=\"Main_Setting_main_add.aspx?\"");
			}
			
			if(Request.QueryString["strNumber"] != null)
			{
				// Add mode: strNumber is the 入口序号 the new point will belong to. State stays unset,
				// so the save button calls Save.
				this.ViewState["RowNum"] = Request.QueryString["strNumber"].ToString();
				DropDownInit(this.ViewState["RowNum"].ToString());
			}

			//双击
			if(Request.QueryString["clickedid"] != null)
			{
				// clickedid names the double-clicked text area. Only Position and Qualification
				// open the dialog.
				OnDBClick(Request.QueryString["clickedid"]);
				JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].Main_Setting_main_add.action='Main_Setting_main_add.aspx?'");
			}
			
			//FrmChoose选择传值
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "Filter":
					{
						// Event is removed before handling, so the same result is not applied
						// again on the next request. EventArg is read by filter_Area before it is
						// removed.
						Session.Remove("Event");
						if(Session["EventArg"] != null)
						{
							filter_Area();
							Session.Remove("EventArg");
						}
						break;
					}
				}
			}
		}
		
		//初初始化数据
		private void DropDownInit1(string str1,string str2)
		{
			string sqlSelect,sqlSelect1;
			// ToNumber throws on text that is not a whole number in the long range, so only
			// canonical digits reach the concatenated SQL. For example, " 012" becomes "12".
			str1 = ToNumber(str1);
			str2 = ToNumber(str2);
			sqlSelect = "select 入口序号,事件不同意流程编号,事件流程编号,流程入口标志, " +
							"  入口条件,入口说明,审批点名称,审批职位,部门审批标志,审批权限,审批权限说明,同级流转标志  "+
							" from 协同办公_审批流程  where 入口序号= "+ str2 +"  and 流程序号="+ str1 +"  order by 流程序号 ";

			// Loads the single row being edited. Every Rows[0] read below fails if no row matches
			// both numbers.
			DBSelect.ExecuteSelectCommand(sqlSelect,"审批流程1");
			DataTable DTable1 = DBSelect.theDataSet.Tables["审批流程1"];
			
			sqlSelect1="  select 流程序号  ,审批点名称  "; 
			sqlSelect1 += " from 协同办公_审批流程  where  入口序号 = "+ str2 +"  order by 流程序号 ";

			// Loads every point of the same entry for the two lists. The edited point itself is
			// included, and IsAllReady rejects it as a target.
			DBSelect.ExecuteSelectCommand(sqlSelect1, "审批流程");
			DTable  = DBSelect.theDataSet.Tables["审批流程"];
			this.ViewState["DTable"] = DTable;   //存下拉列表数据
			if(DTable != null)
			{
				for(int i=0; i< DTable.Rows.Count; i++)//下拉列表数据集合
				{
					// Each row adds its name to both lists. A list selects the item just added
					// (Items.Count-1) when that row's 流程序号 equals the stored 事件不同意流程编号 for
					// Examine1 or 事件流程编号 for Examine2.
					Examine1.Items.Add(new ListItem( DTable.Rows[i]["审批点名称"].ToString()));
					if(DTable1.Rows[0]["事件不同意流程编号"].ToString() == DTable.Rows[i]["流程序号"].ToString())
					{
						Examine1.SelectedIndex = Examine1.Items.Count-1;
					}
					
					Examine2.Items.Add(new ListItem( DTable.Rows[i]["审批点名称"].ToString()));
					if(DTable1.Rows[0]["事件流程编号"].ToString() == DTable.Rows[i]["流程序号"].ToString())
					{
						Examine2.SelectedIndex = Examine2.Items.Count-1;
					}
				}
			}
			//流程入口标志
			if(DTable1.Rows[0]["流程入口标志"].ToString() == "0")
			{
				this.RadioButtonList4.Items[0].Selected = true;
			}
			else
			{
				this.RadioButtonList4.Items[1].Selected = true;
			}
			this.Qualification.Value = DTable1.Rows[0]["入口条件"].ToString();
			this.TextBox1.Text = DTable1.Rows[0]["审批点名称"].ToString();
			// The original name is kept so IsAllReady can stop either list from pointing at this
			// same point.
			this.ViewState["AppName"] = this.TextBox1.Text.ToString();
			this.Position.Value = DTable1.Rows[0]["审批职位"].ToString();
			
			//部门审批标志
			if(DTable1.Rows[0]["部门审批标志"].ToString() == "0" )
			{
				this.RadioButtonList1.Items[0].Selected = true;
			}
			else
			{
				this.RadioButtonList1.Items[1].Selected = true;
			}
			//审批权限
			if(DTable1.Rows[0]["审批权限"].ToString() == "0" )
			{
				this.RadioButtonList2.Items[0].Selected = true;
			}
			else if(DTable1.Rows[0]["审批权限"].ToString() == "1" )
			{
				this.RadioButtonList2.Items[1].Selected = true;
			}
			//同级流转标志
			if( DTable1.Rows[0]["同级流转标志"].ToString() == "0")
			{
				this.RadioButtonList3.Items[0].Selected = true;
			}
			else
			{
				this.RadioButtonList3.Items[1].Selected = true;
			}
		}
		
		//过滤区域
		private void filter_Area()
		{
			// TextAreaID was set by OnDBClick on an earlier request. It is removed after use, so a
			// later Filter event with no new double-click changes nothing.
			if(this.ViewState["TextAreaID"] != null)
			{
				switch(this.ViewState["TextAreaID"].ToString())
				{
					case "Position":
						this.Position.Value = Session["EventArg"].ToString();
						this.ViewState.Remove("TextAreaID");
						break;
					case "Qualification":
						this.Qualification.Value = Session["EventArg"].ToString();
						this.ViewState.Remove("TextAreaID");
						break;
				}
			}
		}
		
		//双击
		private void OnDBClick(string str)
		{
			// Context holds the dialog's display captions, the matching qualified columns and the
			// FROM clause with its joins. Both cases pass the same lookup and differ only in which
			// text area receives the result.
			string[] Context = new string[3];
			switch(str)
			{
				case "Position":
					Context[0] = "部门名称,岗位名称";
					Context[1] = "基础信息_部门编号.部门名称,基础信息_岗位编号.岗位名称";
					Context[2] = " 基础信息_部门编号  left join  基础信息_员工编号    on 基础信息_部门编号.部门编号 = 基础信息_员工编号.部门编号 left join 基础信息_用户口令  on 基础信息_用户口令.用户帐号 = 基础信息_员工编号.用户帐号 left join  基础信息_岗位编号   on 基础信息_岗位编号.岗位编号 = 基础信息_用户口令.岗位编号";
					Session["strContext"] = Context;
					JSUtil.OpenDialog(this, "../../../CommonUtility/xuUtility/filter.htm", 385, 320, "parent.frames[\"main\"].Main_Setting_main_add");
					this.ViewState["TextAreaID"] = "Position";
					break;
				case "Qualification":
					Context[0] = "部门名称,岗位名称";
					Context[1] = "基础信息_部门编号.部门名称,基础信息_岗位编号.岗位名称";
					Context[2] = " 基础信息_部门编号  left join  基础信息_员工编号    on 基础信息_部门编号.部门编号 = 基础信息_员工编号.部门编号 left join 基础信息_用户口令  on 基础信息_用户口令.用户帐号 = 基础信息_员工编号.用户帐号 left join  基础信息_岗位编号   on 基础信息_岗位编号.岗位编号 = 基础信息_用户口令.岗位编号";
					Session["strContext"] = Context;
					JSUtil.OpenDialog(this, "../../../CommonUtility/xuUtility/filter.htm", 385, 320, "parent.frames[\"main\"].Main_Setting_main_add");
					this.ViewState["TextAreaID"] = "Qualification";
					break;
			}
		}
		
		//初始化数据
		private void DropDownInit(string str)
		{
			//分类列表构件
			string sqlSelect;
			// Uses the same numeric normalisation as DropDownInit1. Nothing is preselected,
			// because a new point has no stored targets.
			str = ToNumber(str);
			sqlSelect = "select 流程序号  ,审批点名称  ";
			sqlSelect += "from 协同办公_审批流程  where 入口序号= "+ str +"  order by 流程序号 ";

			DBSelect.ExecuteSelectCommand(sqlSelect, "审批流程");
			DTable  = DBSelect.theDataSet.Tables["审批流程"];

			if(DTable != null)
			{
				for(int i = 0; i < DTable.Rows.Count; i++)
				{
					Examine1.Items.Add(new ListItem( DTable.Rows[i]["审批点名称"].ToString()));
					Examine2.Items.Add(new ListItem( DTable.Rows[i]["审批点名称"].ToString()));
				}
			}
			this.ViewState["DTable"] = DTable;   //存下拉列表数据
		}
		
		private static string ToNumber(string str)
		{
			// long.Parse accepts surrounding spaces and a sign, and throws FormatException or
			// OverflowException otherwise. Formatting the parsed value gives canonical text, so
			// "+0042" returns "42".
			return long.Parse(str).ToString();
		}
		
		//添加数据
		private void Save()
		{
			if(!IsAllReady()) return;
			if(this.ViewState["RowNum"] != null)
			{
				DTable = (DataTable)this.ViewState["DTable"];

				string strUid1,strUid2;//ID
				// List index 0 is stored as 流程序号 "0", and any other index k reads DTable row k-1.
				// Item k of the list must therefore correspond to row k-1.
				if(Examine1.SelectedIndex == 0)
				{
					strUid2 = "0";
				}
				else
				{
					strUid2 = DTable.Rows[this.Examine1.SelectedIndex - 1]["流程序号"].ToString();
				}
				if(Examine2.SelectedIndex == 0)
				{
					strUid1 = "0";
				}
				else
				{
					strUid1 = DTable.Rows[this.Examine2.SelectedIndex - 1]["流程序号"].ToString();
				}
				SqlCommand SqlCmd = new SqlCommand();
				SqlCmd.Connection = sqlConnection1;
				sqlConnection1.Open();
				
				//插入审批点
				SqlCmd.CommandText  = " insert into 协同办公_审批流程  ";
				// 流程序号 is not in the column list, so this insert never supplies it.
				SqlCmd.CommandText += " (入口序号,事件不同意流程编号,事件流程编号,流程入口标志,  ";
				SqlCmd.CommandText += " 入口条件,入口说明,审批点名称,审批职位,  ";
				SqlCmd.CommandText += " 部门审批标志,审批权限,审批权限说明,同级流转标志)  ";
				SqlCmd.CommandText += " values(@RowNum ,@Uid2 ,@Uid1 ,@EntryFlag ,  ";
				SqlCmd.CommandText += " @Condition ,@Explain ,@AppName ,@Position, ";
				SqlCmd.CommandText += "  @DeptFlag ,@Permission,'',@SameLevelFlag )  ";
				SqlCmd.Parameters.AddWithValue("@RowNum", this.ViewState["RowNum"].ToString());
				SqlCmd.Parameters.AddWithValue("@Uid2", strUid2);
				SqlCmd.Parameters.AddWithValue("@Uid1", strUid1);
				// Each flag is the selected radio index: normally 0 or 1, and -1 when a list has
				// no selection.
				SqlCmd.Parameters.AddWithValue("@EntryFlag", RadioButtonList4.SelectedIndex);
				// Single quotes in the text areas are stored as double quotes. The same condition
				// text fills both 入口条件 and 入口说明, and 审批权限说明 is written as an empty string.
				SqlCmd.Parameters.AddWithValue("@Condition", Qualification.Value.ToString().Replace("'","\""));
				SqlCmd.Parameters.AddWithValue("@Explain", Qualification.Value.ToString().Replace("'","\""));
				SqlCmd.Parameters.AddWithValue("@AppName", TextBox1.Text.ToString());
				SqlCmd.Parameters.AddWithValue("@Position", Position.Value.ToString().Replace("'","\""));
				SqlCmd.Parameters.AddWithValue("@DeptFlag", RadioButtonList1.SelectedIndex.ToString());
				SqlCmd.Parameters.AddWithValue("@Permission", RadioButtonList2.SelectedIndex.ToString());
				SqlCmd.Parameters.AddWithValue("@SameLevelFlag", RadioButtonList3.SelectedIndex.ToString());
				
				try
				{
					SqlCmd.ExecuteNonQuery();
				}
				catch(Exception err)
				{
					// The database error is shown in an alert, and the connection is closed before
					// returning.
					JSUtil.Alert(this, err.Message.ToString());
					sqlConnection1.Close();
					return;
				}
				sqlConnection1.Close();
			}
		}
		
		//数据验证
		private bool IsAllReady()
		{
			// In add mode AppName is null, and a null string equals no selected value. The two
			// self-reference checks therefore apply only when editing.
			if(Examine1.SelectedValue.ToString() == (string)this.ViewState["AppName"])
			{
				JSUtil.Alert(this,"审批点1名称不能为本身批点名称！");
				return false;
			}
			if(Examine2.SelectedValue.ToString() == (string)this.ViewState["AppName"])
			{
				JSUtil.Alert(this,"审批点2名称不能为本身批点名称！");
				return false;
			}
			if(TextBox1.Text.ToString() == "")
			{
				JSUtil.Alert(this,"审批点名称不能为空 !");
				return false;
			}
			if(Qualification.Value.ToString() == "")
			{
				JSUtil.Alert(this,"直接进入本审批点条件不能为空 !");
				return false;
			}
			if(Position.Value.ToString() == "")
			{
				JSUtil.Alert(this,"审批职位不能为空 !");
				return false;
			}
			return true;
		}
		
		//修改
		private void SaveEdit()
		{
			if(!IsAllReady()) return;
			if(this.ViewState["RowNum"] != null)
			{
				// The row to update is fixed by RowNum (入口序号) and flowNum (流程序号), both captured on
				// the first request, not by anything the user can change on the form.
				DTable = (DataTable)this.ViewState["DTable"];
				string strUid1=this.ViewState["flowNum"].ToString();
				string strFID = this.ViewState["RowNum"].ToString();

				string strUid3="";
				string strUid4="";

				// Uses the same index-to-流程序号 mapping as Save: index 0 gives "0", and index k
				// gives row k-1.
				if(Examine1.SelectedIndex == 0)
					strUid4 = "0";
				else
					strUid4 = DTable.Rows[this.Examine1.SelectedIndex - 1]["流程序号"].ToString();

				if(Examine2.SelectedIndex == 0)
					strUid3 = "0";
				else
					strUid3 = DTable.Rows[this.Examine2.SelectedIndex - 1]["流程序号"].ToString();


				SqlCommand SqlCmd = new SqlCommand();
				SqlCmd.Connection = sqlConnection1;
				sqlConnection1.Open();
				//更新审批点
				SqlCmd.CommandText = "   update 协同办公_审批流程          set  " ;
				SqlCmd.CommandText += "  事件不同意流程编号= @Uid4 ,事件流程编号=@Uid3  , ";
				SqlCmd.CommandText += " 流程入口标志=@EntryFlag ,  " ;
				SqlCmd.CommandText += "  入口条件=@Condition  ,   ";
				SqlCmd.CommandText += "  入口说明=@Explain  ,   ";
				SqlCmd.CommandText += "  审批点名称=@AppName  ,  ";
				SqlCmd.CommandText += "  审批职位=@Position  ,   ";
				SqlCmd.CommandText += "  部门审批标志= @DeptFlag ,  " ;
				SqlCmd.CommandText += "  审批权限=@Permission ,   "  ;
				SqlCmd.CommandText += "  同级流转标志=@SameLevelFlag ";
				SqlCmd.CommandText += "  where  入口序号= @FID  and 流程序号=@FlowNum ";
				SqlCmd.Parameters.AddWithValue("@Uid4", strUid4);
				SqlCmd.Parameters.AddWithValue("@Uid3", strUid3);
				SqlCmd.Parameters.AddWithValue("@EntryFlag", RadioButtonList4.SelectedIndex.ToString());
				SqlCmd.Parameters.AddWithValue("@Condition", Qualification.Value.ToString().Replace("'","\""));
				SqlCmd.Parameters.AddWithValue("@Explain", Qualification.Value.ToString().Replace("'","\""));
				SqlCmd.Parameters.AddWithValue("@AppName", TextBox1.Text.ToString());
				SqlCmd.Parameters.AddWithValue("@Position", Position.Value.ToString().Replace("'","\""));
				SqlCmd.Parameters.AddWithValue("@DeptFlag", RadioButtonList1.SelectedIndex.ToString());
				SqlCmd.Parameters.AddWithValue("@Permission", RadioButtonList2.SelectedIndex.ToString());
				SqlCmd.Parameters.AddWithValue("@SameLevelFlag", RadioButtonList3.SelectedIndex.ToString());
				SqlCmd.Parameters.AddWithValue("@FID", strFID);
				SqlCmd.Parameters.AddWithValue("@FlowNum", strUid1);

				//数据库操作
				try
				{
					SqlCmd.ExecuteNonQuery();
				}
				catch(Exception err)
				{
					JSUtil.Alert(this,err.Message.ToString());
					sqlConnection1.Close();
					return;
				}
				sqlConnection1.Close();
			}
		}
		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so Page_Load and the toolbar handler
			// are attached before the Load event fires.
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
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// The pressed button is recognised by the string form of the sender.
			if(sender.ToString()=="ToolbarButton - btnSave1")
			{
				// The Edit state exists only after a flowName request. Otherwise a new row is
				// inserted.
				if(this.ViewState["State"]!=null&&this.ViewState["State"].ToString()=="Edit")//修改
				{
					SaveEdit();
				}
				else
				{
					Save();
				}
				// Neither Save nor SaveEdit reports success. AppName is therefore cleared and the
				// frame is sent back in every case, even after a validation alert or a database
				// error.
				if(this.ViewState["AppName"] != null)
				{
					this.ViewState.Remove("AppName");
				}
				
				// RowNum must have been set from flowName or strNumber. It is URL-encoded into the
				// return address so the list page reopens the same entry.
				string strNumber = this.ViewState["RowNum"].ToString();
				JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].location=\"Main_Setting_main.aspx?RowNum="+ Server.UrlEncode(strNumber) +"\"");
			}
			if(sender.ToString()=="ToolbarButton - btnQuit")
			{
				if(this.ViewState["AppName"] != null)
				{
					this.ViewState.Remove("AppName");
				}
				
				string strNumber = this.ViewState["RowNum"].ToString();
				JSUtil.ExecuteBlock(this, "parent.frames[\"main\"].location=\"Main_Setting_main.aspx?RowNum="+ Server.UrlEncode(strNumber) +"\"");
			}
		}
	}
}
