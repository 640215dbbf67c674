/*
 * Form for starting a new workflow record. The drop-down lists every flow name. When a session
 * Event of addSave arrives with a non-empty name, Save writes the record and its first step, then
 * sets Event to Recover and posts the top frame's form.
 */
namespace brametra.office.ComManage
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;

	public class flowWork_mainAdd : System.Web.UI.Page
	{
		protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Data.DataTable DTable;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// The list is filled only on first load; postbacks rely on view state to keep the
				// items and the selection.
				DListInit();
			}
			if (Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "addSave":
					{	
						Session.Remove("Event");
						// Event is already removed, so an empty name alerts once and nothing is
						// saved.
						if (TextBox1.Text.ToString() == "")
						{
							JSUtil.Alert(this,"请输入完整的信息！");
							return;
						}
						Save();		
						Session["Event"] = "Recover";										
						JSUtil.SubmitForm(this,"parent.frames['frame_top'].flowWork_top");
						break;
					}	
				}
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
			this.Load += new System.EventHandler(this.Page_Load);

		}

		#endregion

		private void Save()
		{						
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			// Looks up the flow id by the selected name; if no row matches, nothing is inserted
			// and the connection is just closed.
			cmd.CommandText="select 流程编号 from 协同办公_流程名称 where 流程名称=@FlowName ";
			cmd.Parameters.Add("@FlowName", SqlDbType.NVarChar).Value = DropDownList1.SelectedValue.ToString();
			SqlDataReader dr= cmd.ExecuteReader();		
			if(dr.Read())
			{								
				int b=dr.GetInt32(0);				
				dr.Close();
				dr.Close();
                try
                {
                    cmd.CommandText = " INSERT INTO 协同办公_流程汇总 (文件记录名称,流程编号) ";

                    cmd.CommandText = cmd.CommandText + " values (@FileName," + (b).ToString() + ")";
                    cmd.Parameters.Add("@FileName", SqlDbType.NVarChar).Value = this.TextBox1.Text.ToString();
                    cmd.ExecuteNonQuery();
                    // Reads back the record id by name and flow, newest first, so with duplicate
                    // names Rows[0] is the highest 文件记录编号, taken as the one just inserted.
                    string strSQL = " select 文件记录编号 from 协同办公_流程汇总"
                                              + "  where 文件记录名称='" + this.TextBox1.Text.ToString().Replace("'", "''") + "'"
                                              + "  and 流程编号=" + (b).ToString() + "  order by 文件记录编号 desc ";
                    DBZenberia db = new DBZenberia();
                    db.ExecuteSelectCommand(strSQL, "流程汇总12");
                    DataTable Rs = db.theDataSet.Tables["流程汇总12"];
                    cmd.CommandText = " INSERT INTO 协同办公_流程步骤(文件记录编号,步骤编号,用户帐号,步骤创建时间,流程状态)";
                    // The first step is number 1 for the current uid with status 未接收, stamped with
                    // the server's current time in its default string format.
                    cmd.CommandText = cmd.CommandText + " values( " + Rs.Rows[0][0] + "," + 1 + ",'" + Session["uid"] + "','" + System.DateTime.Now.ToString() + "','未接收')";
                    cmd.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,ex.Message.ToString());
					sqlConnection1.Close();
					return;
				}		
			}
			sqlConnection1.Close();
		}

		
		private void DListInit()
		{
			string strSQL=" select 流程编号,流程名称 from 协同办公_流程名称 ";
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strSQL,"流程名称12");
			DTable=db.theDataSet.Tables["流程名称12"];
            for (int i = 0; i < DTable.Rows.Count; i++)
            {
                // Only names are added, so each item's value equals its text, which Save uses as
                // @FlowName.
                DropDownList1.Items.Add(DTable.Rows[i]["流程名称"].ToString());
            }
		}
	}
}
