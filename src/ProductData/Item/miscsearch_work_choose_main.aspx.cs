/*
 * Employee picker frame that lists five columns of 基础信息_员工编号 in a grid whose first column holds an
 * auto-posting checkbox, and hands the ticked row's employee number to the opener through
 * Session["thingNumber"]. The Init handler fills strs and builds the grid columns before Page_Load
 * uses strs to compose its queries. A sibling frame asks for a reload or a search by putting
 * "ShowAll" or "Search" in Session["Event"]. Page_Load runs that request and then clears the key
 * so it fires only once.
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

namespace brametra.ProductData.Item
{
	public class miscsearch_work_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected string[]strs;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();	
				return;
			}

			
			if(this.Page.IsPostBack==false)
			{
				this.ShowAll();
			}
			else
			{
				CheckBoxEventClick();
			}

			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll() ;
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

		/// <summary>
		/// Cells[0] is the checkbox column inserted at index 0, and Cells[1] is the first bound
		/// column, 员工编号. Each checked row overwrites Session["thingNumber"], so when several are
		/// ticked the last one stays. The script sets the dialog's return value to "SubmitForm"
		/// before closing it.
		/// </summary>
		private void CheckBoxEventClick()
		{
			CheckBox cc;
			for(int i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				cc=(CheckBox)((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0].Controls[0];
				if(cc.Checked==true)
				{
					Session["thingNumber"]=((TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[1].Text.ToString();
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);
				}
			}
		}

		private void ShowSearchResult()
		{
			SqlCommand sqlCommand1=new SqlCommand();  
			sqlCommand1.Connection=this.sqlConnection1;
			sqlCommand1.CommandText=sqlCommand1.CommandText+"select "+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText=sqlCommand1.CommandText+","+strs[i];
			}
			sqlCommand1.CommandText=sqlCommand1.CommandText+" FROM 基础信息_员工编号  ";

			
			sqlCommand1.CommandText=sqlCommand1.CommandText+"  where("+strs[0]+" like @EventArg";
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText=sqlCommand1.CommandText+"  or "+strs[i]+" like @EventArg";
			}
			sqlCommand1.CommandText=sqlCommand1.CommandText+")";
			sqlCommand1.Parameters.Add("@EventArg",SqlDbType.NVarChar).Value="%"+Session["EventArg"].ToString()+"%";
			

			//===============
			this.sqlConnection1.Open();
			SqlDataReader sqlDataReader=sqlCommand1.ExecuteReader();
			// With no rows, this shows the text Info returns for 1649 and leaves the grid
			// unchanged.
			if (sqlDataReader.Read()==false)
			{
				ZenberiaDataBase zenberiaDataBase1=new ZenberiaDataBase();
				JSUtil.Alert(this,zenberiaDataBase1.Info(1649));
				sqlDataReader.Close();
				this.sqlConnection1.Close();
				return;
			}
			sqlDataReader.Close();
			// The probe Read consumed the first row and the reader cannot rewind, so the command
			// runs again to bind the full result.
			sqlDataReader=sqlCommand1.ExecuteReader();
			this.ShowDataGrid(sqlDataReader);
			sqlDataReader.Close();
			this.sqlConnection1.Close();

		}

		/// <summary>
		/// Binds straight from the open reader, so callers may close the connection only after this
		/// returns.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dataReader)
		{
			DataGridPro1.DataSource=dataReader;
			DataGridPro1.DataBind();
		}


		private void ShowAll()
		{
			SqlCommand sqlCommand1=new SqlCommand();  
			sqlCommand1.Connection=this.sqlConnection1;
			sqlCommand1.CommandText=sqlCommand1.CommandText+"select "+strs[0];
			for(int i=1;i<=strs.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText=sqlCommand1.CommandText+","+strs[i];
			}
			sqlCommand1.CommandText=sqlCommand1.CommandText+" FROM 基础信息_员工编号 ";

			this.sqlConnection1.Open();
			SqlDataReader sqlDataReader=sqlCommand1.ExecuteReader();
			this.ShowDataGrid(sqlDataReader);
			sqlDataReader.Close();
			this.sqlConnection1.Close();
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
			this.ID = "miscsearch_work_choose_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.miscsearch_word_choose_main_Init);

		}
		#endregion

		/// <summary>
		/// Runs on every request because dynamically added columns are not kept across postbacks.
		/// Inserting the checkbox column at index 0 makes the bound columns start at cell 1. The
		/// order of strs sets both the column order and the SELECT list.
		/// </summary>
		private void miscsearch_word_choose_main_Init(object sender, System.EventArgs e)
		{
			this.DataGridPro1.bAllowSelection=false;
			TemplateColumn tc=new TemplateColumn();
			tc.HeaderText="选择";
			tc.ItemTemplate=new TemplateCheckBox();
			this.DataGridPro1.theDataGrid.Columns.AddAt(0,tc);
			if(this.Page.IsPostBack==false)
			{
				this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			strs=new string[5];
			strs[0]="员工编号";
			strs[1]="员工姓名";
			strs[2]="部门编号";
			strs[3]="电话";
			strs[4]="用户帐号";

			//绑定
			for(int i=0;i<=strs.GetUpperBound(0);i++)
			{
				BoundColumn boundColumn=new BoundColumn();
				boundColumn.HeaderText=strs[i];
				boundColumn.DataField=strs[i];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);
			}
		}

		/// <summary>
		/// Gives each row its own checkbox with AutoPostBack on, so ticking one submits the page
		/// and CheckBoxEventClick handles it on that postback. ckSet refers only to the last box
		/// created.
		/// </summary>
		private class TemplateCheckBox:System.Web.UI.ITemplate
		{
			public CheckBox ckSet;
			public void InstantiateIn(Control container)
			{
				ckSet=new CheckBox();
				ckSet.ID="ckSet";
				ckSet.AutoPostBack=true;
				container.Controls.Add(ckSet);
			}
		}

	}
}
