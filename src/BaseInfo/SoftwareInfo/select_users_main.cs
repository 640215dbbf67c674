/*
 * Lists employees that have a user account in a two-column grid and returns the one the user
 * double-clicks. Init attaches the double-click handler and adds the account and name columns on
 * every request. Page_Load lists all such users on the first request, then runs any ShowAll or
 * Search command in Session["Event"] and clears it. The chosen account and name go back through
 * Session["ArrID_Name"].
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI;

namespace brametra.BaseInfo.SoftwareInfo
{
	/// <summary>
	/// select_users_main 的摘要说明。
	/// </summary>
	public class select_users_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro  DataGridPro1;
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"] );
		/// <summary>
		/// Unlike the report grid, this binding keeps the columns added in Init, so each query must
		/// supply the 用户帐号 and 员工姓名 fields they bind to.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}

		private void ShowAll()
		{
			SqlCommand thecommand = new SqlCommand();
			thecommand.CommandText="SELECT 用户帐号,员工姓名 FROM 基础信息_员工编号 WHERE 用户帐号 IS NOT NULL";
			thecommand.Connection=sqlConnection1;

			sqlConnection1.Open();
			SqlDataReader thereader=thecommand.ExecuteReader();
			ShowDataGrid(thereader);
			
			thereader.Close();
			sqlConnection1.Close();
		}
		private void ShowSearchResult()
		{
			SqlCommand thecommand = new SqlCommand();
			thecommand.Connection=sqlConnection1;
			
			thecommand.CommandText="select 用户帐号,员工姓名 from  基础信息_员工编号 ";
			// The term is wrapped in % wildcards, so abc becomes %abc%. Because SQL evaluates and
			// before or, the IS NOT NULL test applies only to the name match.
			thecommand.Parameters.Add(new SqlParameter("@EventArg","%" + Session["EventArg"].ToString () +"%"));
			thecommand.CommandText+= "where 用户帐号 like @EventArg ";

			thecommand.CommandText+= "or 员工姓名 like @EventArg and  用户帐号 IS NOT NULL" ;

			sqlConnection1.Open();
			SqlDataReader thereader=thecommand.ExecuteReader();
			ShowDataGrid(thereader);
			
			thereader.Close();
			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				ShowAll();
			}
				// This check runs on first requests as well as postbacks, so a pending Event is
				// handled right after the initial listing.
				if(Session["Event"]!=null)
				{
					switch( Session["Event"].ToString() )
					{
						case "ShowAll":
							ShowAll();
							Session["Event"]=null;
							break;
						case "Search":
							this.ShowSearchResult();
							Session["Event"]=null;
							break;
						default:
							break;
					}
				}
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
			this.Init += new System.EventHandler(this.select_users_main_Init);

		}
		#endregion

		private void DblclickRowd(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{   //从DataGridPro控件获取结果
			string[] ArrID_Name=new string[2];
			// The first two cells of the double-clicked row hold account and name, in the order
			// the columns were added in Init.
			ArrID_Name[0]=((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[0].Text.Trim();
			ArrID_Name[1]=((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex]).Cells[1].Text.Trim();

			Session.Add("ArrID_Name",ArrID_Name);
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
			JSUtil.Alert(this,String.Format("双击行：{0}，{1}\n    列：{2}，{3}",iMouseDblClickedRowIndex,ArrID_Name[0],iMouseDblClickedColumnIndex,ArrID_Name[1]));
		}


		private void select_users_main_Init(object sender, System.EventArgs e)
		{
			// The handler is attached on every request, since subscriptions are not kept between
			// requests.
			DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DblclickRowd);
			string [] ShowFields=new string[2];
			ShowFields[0]="用户帐号";
			ShowFields[1]="员工姓名";

			// Leftover grid settings from other pages are cleared only on the first request.
			if(!IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");

				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;


			}

			BoundColumn thecol;
			for(int i=0;i<2;i++)
			{
				thecol =new BoundColumn();
				thecol.HeaderText =ShowFields[i];
				thecol.DataField=ShowFields[i];
				DataGridPro1.theDataGrid.Columns.Add(thecol );
			}
		}
	}
}
