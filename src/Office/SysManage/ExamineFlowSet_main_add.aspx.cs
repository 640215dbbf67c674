/*
 * Adds a new approval-flow entry, or edits one when strNumber is in the query string. The dropdown
 * lists the category names from 协同办公_事务类别, and ViewState["DTable"] keeps that table so the chosen
 * item can be turned back into its 类别编号 when saving. An edit fills the form from the stored entry
 * and keeps the number in ViewState["Number"]. Saving is triggered by the one-shot
 * Session["Event"] value btnSave1; afterwards the main frame is sent to ExamineFlowSet_main.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.Office.SysManage
{
	public class ExamineFlowSet_main_add : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.TextBox flowName;
		protected System.Web.UI.HtmlControls.HtmlTextArea TEXTAREA1;
		protected System.Data.DataTable DTable;
		/// <summary>
		/// Opened and closed around each single command in EditSave, Save and the adapter fill.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				TEXTAREA1.Value = "";
				// Must run before DropDownLoader, which needs the saved category table and the
				// filled dropdown items.
				DropDownInit();
			}

			//判断是否后否携带参数而且作出相应的改变
			if(Request.QueryString["strNumber"] != null)
			{
				// The stored entry is loaded only on the first request, so values typed in before
				// a postback are not overwritten; the number itself is saved to ViewState on every
				// request.
				if(!IsPostBack)
					DropDownLoader(Request.QueryString["strNumber"].ToString());
				this.ViewState["Number"]= Request.QueryString["strNumber"];
			}

			if(Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "btnSave1":
						Session.Remove("Event");
						
						//判断是否输入流程名称
						if(flowName.Text.ToString()=="")
						{
							JSUtil.Alert(this,"流程名称不能为空！");
							return ;
						}

						if(this.ViewState["Number"] != null)
						{
							EditSave(this.ViewState["Number"].ToString());
							this.ViewState.Remove("Number");
						}
						else
							Save();

						JSUtil.ExecuteBlock(this, "parent.frames[\"frame_main\"].location=\"ExamineFlowSet_main.aspx\"");
						break;
				}
			}

		}


		//点击保存进行编辑操作写到数据库
		private void EditSave(string str)
		{
			DTable = (DataTable)this.ViewState["DTable"];

			//设置临时变量存储类别号
			string tempValue = "";

			// Selects the category row whose index equals the dropdown's SelectedIndex, which
			// works because the items were added in table order. If no index matches, tempValue
			// stays empty.
			for(int i=0;i<DTable.Rows.Count;i++)
			{
				if(DropDownList1.SelectedIndex.ToString() == i.ToString())
				{
					tempValue = DTable.Rows[i]["类别编号"].ToString();
					break;
				}
			}

			SqlCommand cmd1 = new SqlCommand();
			cmd1.CommandText = "  update 协同办公_审批流程入口   ";
			// The category number is written into the statement as text, while the name, remark
			// and entry number are passed as parameters.
			cmd1.CommandText = cmd1.CommandText + "  set 审请类别="+tempValue+"  ,流程名称=@flowName,备注=@remark   ";
			cmd1.CommandText = cmd1.CommandText + "  where 入口序号=@number  ";
			// Reads the posted fields by control name and uses an empty string when a field is
			// missing.
			cmd1.Parameters.Add(new SqlParameter("@flowName", Request.Form["flowName"] == null ? "" : Request.Form["flowName"]));
			cmd1.Parameters.Add(new SqlParameter("@remark", Request.Form["TEXTAREA1"] == null ? "" : Request.Form["TEXTAREA1"]));
			cmd1.Parameters.Add(new SqlParameter("@number", str));
			cmd1.Connection = sqlConnection1;

			sqlConnection1.Open();

			// An error from the update is shown as an alert, and the connection is closed
			// afterwards as usual.
			try
			{
				cmd1.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				JSUtil.Alert(this,ex.Message.ToString());
			}

			sqlConnection1.Close();


		}
		

		//下拉框 初始化
		private void DropDownLoader(string str)
		{
			string strSQL = "select 审请类别,流程名称,备注 from 协同办公_审批流程入口 where 入口序号=@number  ";
			SqlCommand cmd1 = new SqlCommand(strSQL, sqlConnection1);
			cmd1.Parameters.Add(new SqlParameter("@number", str));
			SqlDataAdapter adapter = new SqlDataAdapter(cmd1);
			DataSet ds = new DataSet();
			adapter.Fill(ds, "审批流程入口");
			DataTable DTable2 = ds.Tables["审批流程入口"];
			DTable = (DataTable)this.ViewState["DTable"];
			if(DTable!=null)
			{
				for(int i = 0;i<DTable.Rows.Count;i++)
				{
					// Compares the entry's 审请类别 with column 0 (类别编号) of the category table and
					// selects the dropdown item at the same index. Example: with numbers 3, 5, 8
					// and 审请类别 5, i is 1 and the second item is selected.
					if(DTable2.Rows[0][0].ToString()==DTable.Rows[i][0].ToString())
					{
						DropDownList1.Items[i].Selected = true;
						break;
					}
				}//end for

			}
			// Rows[0] assumes an entry with this number exists; if the query returns no row, this
			// line throws.
			flowName.Text = DTable2.Rows[0][1].ToString();
			TEXTAREA1.Value = DTable2.Rows[0][2].ToString();
		}
		
		//下拉框初始化
		private void DropDownInit()
		{
			string strSQL = " select 类别编号  , 类别名称  from 协同办公_事务类别   order by 类别编号  ";
			DBZenberia Hexiedata = new DBZenberia();
			Hexiedata.ExecuteSelectCommand(strSQL,"事务类别");
			DTable= Hexiedata.theDataSet.Tables["事务类别"];
			if((DTable !=null)&&(DTable.Rows.Count>=1))
			{
				for(int i = 0;i<DTable.Rows.Count;i++)
				{
					// A ListItem built from text alone has a value equal to that text, which lets
					// Save match SelectedValue against 类别名称.
					DropDownList1.Items.Add(new ListItem(DTable.Rows[i]["类别名称"].ToString()));
				}
			}
			
			this.ViewState["DTable"] = DTable;
		}



		//判断点击的事件并向数据库写数据
		private void Save()
		{
			//设置临时变量存储值
			DTable = (DataTable)this.ViewState["DTable"] ;
			string gg = "";
			
			for(int i = 0 ; i < DTable.Rows.Count ; i++)
			{
				// Matches by category name, so if two categories share a name the first one's 类别编号
				// is used; no match leaves gg empty.
				if(DropDownList1.SelectedValue.ToString() == DTable.Rows[i]["类别名称"].ToString())
				{
					//查询类别编号
					gg = DTable.Rows[i]["类别编号"].ToString();
					break;
				}
			}
			
			//写入
			SqlCommand cmd1 = new SqlCommand();
			cmd1.CommandText = "  insert into 协同办公_审批流程入口(审请类别,流程名称,备注)  ";
			cmd1.CommandText=cmd1.CommandText+"  values("+gg+",@flowName,@remark)" ;
			cmd1.Parameters.Add(new SqlParameter("@flowName", flowName.Text.ToString()));
			cmd1.Parameters.Add(new SqlParameter("@remark", TEXTAREA1.Value.ToString()));
			cmd1.Connection = sqlConnection1;

			sqlConnection1.Open();

			// An error from the insert becomes an alert, and the connection is still closed
			// afterwards.
			try
			{
				cmd1.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				JSUtil.Alert(this,ex.Message.ToString());
			}

			sqlConnection1.Close();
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
