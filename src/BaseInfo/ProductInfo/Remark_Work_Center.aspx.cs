/*
 * Shows the rows of 基础信息_工作中心 in a grid with a leading checkbox column and passes the ticked rows
 * back through session. Init rebuilds the grid columns on every request from the session
 * ShowFields array, so the grid exists before Load runs. Page_Load then gathers the ticked keys
 * and acts on session flags that the toolbar page sets: Event (ShowSelected or Search), Checked
 * (hand back CheckID and close) and Edit (pre-tick the listed keys). Session keys are the only
 * channel between this page, its toolbar and its caller.
 */
namespace brametra.BaseInfo.ProductInfo
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	/// <summary>
	/// Summary description for Remark_Work_Center.
	/// </summary>
	public class Remark_Work_Center : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Appends the second-column text of each ticked row plus a comma to strChecked, so ticking
		/// A1 and B2 gives "A1,B2,". Cell 0 holds the checkbox because Init inserts the template
		/// column at index 0. The method adds to whatever strChecked already holds.
		/// </summary>
		private void AttatchCheckBoxEvent ()
		{
			CheckBox ckFlag;
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				ckFlag=(CheckBox)(DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0]);
				if (ckFlag.Checked) 
				{
					strChecked+=DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString().Trim();
					strChecked+=",";
				}
			}
		}
		private void ShowDataGrid (SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// Builds "select f1,f2,... from 基础信息_工作中心" from the session ShowFields array, adds an
		/// order by when OrderField is set, and binds the reader to the grid. If ShowFields is
		/// missing, it shows an alert and runs no query.
		/// </summary>
		private void ShowSlected ()
		{
			string[] strShow;
			int i;
			SqlCommand sqlCommand1=new SqlCommand();
			SqlDataReader dreader;
			if (Session["ShowFields"]==null) 
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			strShow=(string[])Session["ShowFields"];
			sqlCommand1.CommandText="select "+strShow[0];
			for (i=1;i<=strShow.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText=sqlCommand1.CommandText+","+strShow[i];
			}
			sqlCommand1.CommandText=sqlCommand1.CommandText+" from 基础信息_工作中心";
			if (Session["OrderField"]!=null) 
			{
				sqlCommand1.CommandText=sqlCommand1.CommandText+" order by " +Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			sqlCommand1.Connection=sqlConnection1;
			dreader=sqlCommand1.ExecuteReader();
			ShowDataGrid(dreader);
			// The reader is closed only after DataBind has read every row; closing it earlier
			// would leave the grid empty.
			dreader.Close();
			sqlConnection1.Close();

		}
		private void ShowSearchResult ()
		{
			SqlCommand sqlCommand1=new SqlCommand();
			SqlDataReader sqlReader;
			sqlCommand1.Connection=sqlConnection1;
			if (Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] strShow=(string[])Session["ShowFields"];
			sqlCommand1.CommandText="select "+strShow[0];
			for (int i=1;i<=strShow.GetUpperBound(0);i++)
			{
				
				sqlCommand1.CommandText+=","+strShow[i];
			}
			sqlCommand1.CommandText+=" from 基础信息_工作中心 ";
			sqlCommand1.CommandText+="where "+strShow[0]+" like @EventArg ";
			sqlCommand1.Parameters.Add("@EventArg",SqlDbType.NVarChar).Value="%"+Session["EventArg"].ToString()+"%";
			for (int i=1;i<=strShow.GetUpperBound(0);i++)
			{
				sqlCommand1.CommandText+= "or "+strShow[i]+" like @EventArg ";
			}
			if (Session["OrderField"]!=null)
			{
				sqlCommand1.CommandText=sqlCommand1.CommandText+" order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			sqlReader=sqlCommand1.ExecuteReader();
			ShowDataGrid(sqlReader);
			sqlReader.Close();
			sqlConnection1.Close();
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Runs first, so it reads the posted ticks against the grid items rebuilt in Init,
			// before any rebind in this handler replaces them.
			AttatchCheckBoxEvent();
			if (Session["uid"]==null||Session["uid"].ToString()=="") 
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			
			if (!(IsPostBack))
			{
				ShowSlected();
				Session.Add("WorkCenter","OK");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				
			}
			

			// Event is set to null after it is handled, so a later postback does not rerun the
			// same query.
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowSelected":
						ShowSlected ();
						Session["Event"]=null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;
				}
			}

			// When Checked is set, this clears the grid keys, publishes the gathered keys as
			// CheckID with Show = true, and closes the window.
			if (Session["Checked"]!=null) 
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				Session.Remove("Checked");
				Session.Add("CheckID",strChecked);
				Session.Add("Show",true);
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				strChecked=null;
				JSUtil.CloseWindow(this);
			}

			// Adds a trailing comma so the last key is also ended. Characters collect in str until
			// a comma, and then rows whose second cell equals str are ticked. For example, "A1,B2"
			// becomes "A1,B2," and ticks A1, then B2.
			if (Session["Edit"]!=null) 
			{
				string strEdit=Session["Edit"].ToString().Trim();
				strEdit+=",".Trim();
				for (int i=0;i<strEdit.Length;i++) 
				{
					if (strEdit[i]!=',') 
					{
						str+=strEdit[i].ToString().Trim();
					}
					else
					{
						for (int j=0;j<DataGridPro1.theDataGrid.Items.Count;j++)
						{
							CheckBox ckbox;
							ckbox=(CheckBox)(DataGridPro1.theDataGrid.Items[j].Cells[0].Controls[0]);
							if (DataGridPro1.theDataGrid.Items[j].Cells[1].Text.ToString().Trim()==str) ckbox.Checked=true;
						}
						str=null;
					}
				}
				Session.Remove("Edit");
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
			this.Init += new System.EventHandler(this.Remark_Work_Center_main_Init);

		}
		#endregion

		/// <summary>
		/// On the first request this resets the session grid keys and seeds the three headers as
		/// all, shown and key fields. Columns are added on every request, postbacks included,
		/// because the grid items and their checkboxes can only be restored against these columns.
		/// </summary>
		private void Remark_Work_Center_main_Init(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!IsPostBack) 
			{
                Session.Remove("DataGridSelection");
                Session.Remove("AllFields");
                Session.Remove("ShowFields");
                Session.Remove("KeyField");
                Session.Remove("OrderField");
                Session.Remove("NoOrderFields");
				string[] DataGridHeader={"工作中心编号","工作中心名称","所属部门"};
				Session.Add("AllFields",DataGridHeader);
				Session.Add("ShowFields",DataGridHeader);
				Session.Add("KeyField",DataGridHeader[0]);
				Session.Add("NoOrderFields","");

				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;

			}
			DataGridPro1.bAllowSelection=false;

			// On a postback ShowFields must still be in session, or this cast yields null and the
			// loop throws.
			string[] str2=(string [])Session["ShowFields"];

			for (int i=0;i<=str2.GetUpperBound(0); i++)
			{
				BoundColumn bc=new BoundColumn();
				bc.HeaderText=str2[i];
				bc.DataField=str2[i];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}


			TemplateColumn tc=new TemplateColumn();
			tc.HeaderText="请您选择";
			tc.ItemTemplate=new TemplateCheckBox();
			// Inserting at index 0 makes the checkbox cell 0 and the first data field cell 1,
			// which both the tick gathering and the Edit matching read.
			DataGridPro1.theDataGrid.Columns.AddAt(0,tc);
		}
       /// <summary>
       /// Puts one checkbox with ID ckSet into each item; the ckSet field keeps only the checkbox
       /// created last.
       /// </summary>
       private class TemplateCheckBox: ITemplate
        {
            public CheckBox ckSet;
            public void InstantiateIn (Control container)
            {
                ckSet=new CheckBox();
                ckSet.ID="ckSet";
                container.Controls.Add(ckSet);

            }

        }


		#region Private Fields
		/// <summary>
		/// Holds the comma-terminated keys gathered during one request; after CheckID is stored it
		/// is reset to null.
		/// </summary>
		private string strChecked=null;
		/// <summary>
		/// Holds the key being built while Edit is parsed; it is reset to null after each comma.
		/// </summary>
		private string str=null;
		#endregion

        private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	}


}
