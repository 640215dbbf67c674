/*
 * Shows one material's detail and lets its time-fence code be edited and saved, driven by session
 * keys set by the other frames. On each load Page_Load first handles the time-code picker through
 * Hidden1 and Session timecode_time04. Then it handles a row selected in itemtime02
 * (idselected_itemtime03), which loads the record and locks the code box. Last comes an Edit or
 * Save request from itemtime01. Each key is cleared once read, so one request is handled once.
 */
namespace brametra.PlanManage.MpsParameter 
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;
	/// <summary>
	///		itemtime03 的摘要说明。
	/// </summary>
	public class itemtime03 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtId;
		protected System.Web.UI.WebControls.TextBox txtTimecode;
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.TextBox txtDescription;
		protected System.Web.UI.WebControls.TextBox txtStyle;
		protected System.Web.UI.WebControls.TextBox txtUnit;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.Label Label6;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			txtTimecode.Attributes.Add("ondblclick","txtDblclick()");
			// Picker handling comes first and returns early, so a postback that opens or returns
			// from the time04 dialog does not also load or save data.
			switch(Hidden1.Value)
			{
				case "clicked":
					Hidden1.Value="getdata";
					// Hidden1 is left as getdata, so the next postback falls to the default branch
					// and picks up the chosen code.
					JSUtil.OpenDialog(this,"../MpsParameter/time04.aspx",680,480,"itemtime03");
					return;
				default:
					if(Session["timecode_time04"]!=null)
					{
						txtTimecode.Text=Session["timecode_time04"].ToString();
						Session["timecode_time04"]=null;
						return;
					}
					break;
			}
			//以下是取数据库中的数据，显示页面
			if(Session["idselected_itemtime03"]!=null)
			{
				string id=Session["idselected_itemtime03"].ToString();
				Session["idselected_itemtime03"]=null;				
				// A freshly loaded record stays read-only until Edit is pressed.
				txtTimecode.ReadOnly = true;
				txtTimecode.BackColor=System.Drawing.Color.Silver;

				//取数据库数据并显示
				BindData(id);
			}
			else if(Session["EventArgs_itemtime01"]!=null && Session["EventArgs_itemtime01"].Equals("Edit"))
			{
				Session["EventArgs_itemtime01"]=null;

				// Edit needs a record loaded first; txtId is filled only by BindData.
				if(txtId.Text.Trim()=="")
				{
					JSUtil.Alert(this,"无可修改内容");
					return;
				}
				txtTimecode.ReadOnly=false;
				txtTimecode.BackColor = System.Drawing.Color.White;
				return;
			}
			else if(Session["EventArgs_itemtime01"]!=null && Session["EventArgs_itemtime01"].Equals("Save"))
			{
				// Save runs and the box is locked again even when SaveData stops with an alert.
				Session["EventArgs_itemtime01"]=null;
				//保存
				SaveData();
				txtTimecode.ReadOnly=true;
				txtTimecode.BackColor=System.Drawing.Color.Silver;
			}

		}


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

		/// <summary>
		/// Runs the stored procedure for one material code and fills the six boxes from the first
		/// row; when no row comes back the boxes keep their previous text.
		/// </summary>
		private void BindData(string id)
		{
			SqlConnection myConnection =new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand myCommand=new System.Data.SqlClient.SqlCommand("pr_itemtime0301",myConnection);
			myConnection.Open();
			myCommand.CommandType=System.Data.CommandType.StoredProcedure;
			// The code is sent as a fixed-length NChar of 20.
			SqlParameter parm = myCommand.Parameters.Add("@id", SqlDbType.NChar, 20);
			parm.Value = id;
			SqlDataReader SqlDreader ;
			try
			{
				SqlDreader = myCommand.ExecuteReader();
			}
			catch(Exception ex)
			{
				myConnection.Close();
				JSUtil.Alert(this,"取数据不成功\n"+ex.ToString());
				return;
			}
			if(SqlDreader.Read())
			{
				txtId.Text=SqlDreader["物料编号"].ToString();
				txtDescription.Text=SqlDreader["物料名称"].ToString();
				txtState.Text=SqlDreader["供应形态"].ToString();
				txtStyle.Text=SqlDreader["物料规格"].ToString();
				txtUnit.Text=SqlDreader["库存单位"].ToString();
				txtTimecode.Text=SqlDreader["时栅编号"].ToString();
			}
			myConnection.Close();
		}

		/// <summary>
		/// Checks that the typed time-fence code exists in the time-fence master table, then writes
		/// it to the material's control record and reports how many rows changed. It does nothing
		/// when no material is loaded.
		/// </summary>
		private void SaveData()
		{
			if(txtId.Text.Trim()=="")
			{
				return;
			}

			int i; //影响行数的变量
			SqlConnection myConnection =new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			// The procedure name given here is replaced by the count query before use, and
			// CommandType stays Text.
			SqlCommand myCommand=new System.Data.SqlClient.SqlCommand("pr_itemtime0301",myConnection);
			myConnection.Open();
			
			//判断时栅编号
			myCommand.CommandText="select count(*) as 行数 from 计划管理_时栅主表 where 时栅编号=@timecode";
			myCommand.Parameters.Add("@timecode",SqlDbType.NVarChar).Value=txtTimecode.Text;
			SqlDataReader myReader;
			try
			{
				myReader = myCommand.ExecuteReader();
				if(myReader.Read())
				{
					// A count below 1 means the code is unknown, so nothing is written.
					if((int)myReader["行数"]<1)
					{
						myConnection.Close();
						JSUtil.Alert(this,"无此时栅编号\n");
						return;
					}
				}
			}
			catch(Exception ex)
			{
				myConnection.Close();
				JSUtil.Alert(this,"保存数据不成功\n"+ex.ToString());
				return;
			}
			// The reader is closed before the same connection runs the update.
			myReader.Close();
			myCommand.CommandText="UPDATE 物料档案_控制档案 SET 时栅编号=@timecode WHERE 物料编号=@id";
			// Cleared because @timecode is added again with the trimmed value.
			myCommand.Parameters.Clear();
			// An empty code is written as NULL.
			myCommand.Parameters.Add("@timecode",SqlDbType.NVarChar).Value=txtTimecode.Text.Trim()==""?(object)DBNull.Value:txtTimecode.Text.Trim();
			myCommand.Parameters.Add("@id",SqlDbType.NVarChar).Value=txtId.Text.Trim();
			try
			{
				i=myCommand.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				myConnection.Close();
				JSUtil.Alert(this,"保存数据不成功\n"+ex.ToString());
				return;
			}
			myConnection.Close();
			JSUtil.Alert(this,i.ToString()+"\t行受影响");
		}

	}
}
