/*
 * Shows employees joined with their department in a grid whose first column is a checkbox, and
 * returns the ticked names. Init rebuilds the grid's columns on every request, and Page_Load loads
 * the data on the first request. Each request then runs the handler named by Session["Event"],
 * which the toolbar frame and filter dialog set, and the handler clears Event afterwards. The
 * query result is cached in ViewState for search and filter, and in Session for the filter
 * dialog's field list. Names in Session["Edit"] start ticked.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.BaseInfo.ManufactureInfo
{
	/// <summary>
	/// public_main 的摘要说明。
	/// </summary>
	public class employeechoose1_main : System.Web.UI.Page
	{
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        protected SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		/// <summary>
		/// Binds the cached table first if there is one, but then always re-runs the query and
		/// binds again, so the grid ends up showing fresh rows.
		/// </summary>
		private void ShowAll()
		{
			//如果记录还在，可以显示
			if(ViewState["tblID"] !=null)
			{
				DataTable tblID=(DataTable)ViewState["tblID"];
				DataGridPro1.DataSource=tblID;
				DataGridPro1.DataBind();
			}

			string[] szColumnListTmp=new string[3];
			SqlCommand myCommand = new SqlCommand();
			SqlDataAdapter myDataAdapter = new SqlDataAdapter(); 
			DataSet myDataSet = new DataSet(); 

			myDataAdapter.SelectCommand = myCommand;
            szColumnListTmp[0] = "员工编号";
            szColumnListTmp[1] = "员工姓名";
            // The alias names the column 部门名称 to match the third bound column's DataField. The
            // inner join leaves out employees whose department number has no match.
            szColumnListTmp[2] = "基础信息_部门编号.部门名称 as 部门名称 ";
			myCommand.CommandText="select "+szColumnListTmp[0];
			for(int i=1; i<=szColumnListTmp.GetUpperBound(0); i++)
			{
				myCommand.CommandText=myCommand.CommandText+","+szColumnListTmp[i];
			}		
			myCommand.CommandText+=" from  基础信息_员工编号 INNER JOIN   基础信息_部门编号 ON 基础信息_员工编号.部门编号 = 基础信息_部门编号.部门编号  ";
			
			sqlConnection1.Open();
			myCommand.Connection=sqlConnection1;
			myDataAdapter.Fill(myDataSet,"Table1"); 

			DataGridPro1.DataSource=myDataSet.Tables["Table1"];
			DataGridPro1.DataBind();

            // Session["Edit"] holds comma-separated staff names (负责人 as stored). Each one ticks
            // the row whose cell 2 matches exactly after trimming.
            if (Session["Edit"] != null)
			{
				string szEdit=Session["Edit"].ToString();
                CheckBox ckSingle;
                string [] TmpEdit = szEdit.Split(',');
                for (int i = 0; i <= TmpEdit.GetUpperBound(0); i++)
                {
                    for (int j = 0; j < DataGridPro1.theDataGrid.Items.Count; j++)
                    {
                        // Cell 2 is 员工姓名, because the checkbox column sits at index 0.
                        if (TmpEdit[i] == DataGridPro1.theDataGrid.Items[j].Cells[2].Text.Trim())
                        {
                            // Controls[0] of cell 0 is the checkbox that TemplateCheckBox adds.
                            // Ticking comes after DataBind, because binding builds new, unticked
                            // rows.
                            ckSingle = (CheckBox)DataGridPro1.theDataGrid.Items[j].Cells[0].Controls[0];
                            ckSingle.Checked = true;
                        }
                    }
                }
			}

			//将记录到内存
			if(ViewState["tblID"]==null)
			{
				// Both caches are written only when empty, and public_main_Init removes them on
				// every non-postback request, so each fresh open stores the new result.
				ViewState.Add("tblID",myDataSet.Tables["Table1"]);
			}

			if(Session["tblID"]==null)
			{
				Session.Add("tblID",myDataSet.Tables["Table1"]);
			}
 
			sqlConnection1.Close();
		}
		
		private void ShowSearchResult()
		{
			// Rebinds the cached table so every row comes back, then hides each row where no
			// cell's text contains EventArg. For example, a search for 王 hides rows whose number,
			// name and department all lack 王.
			if(ViewState["tblID"] ==null) return;

			DataTable tblID=(DataTable)ViewState["tblID"];
			DataGridPro1.DataSource=tblID;
			DataGridPro1.DataBind();
			
			//实现表的搜索
			string szSearchtxt=null;
			bool bFound=false;
			if(Session["EventArg"] != null)
			{
				szSearchtxt=Session["EventArg"].ToString();
			}
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				bFound=false;
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					if(DataGridPro1.theDataGrid.Items[i].Cells[j].Text.IndexOf(szSearchtxt)!=-1)
					{
						bFound=true;
					}
				}
				if(!bFound)
				{
					DataGridPro1.theDataGrid.Items[i].Visible=false;
				}
			}
		}

		private void ShowFilterResult()
		{
			// EventArg is the clause the filter dialog built from column captions, and it is
			// passed unchanged to DataTable.Select.
			if(ViewState["tblID"] ==null || Session["EventArg"] ==null) return;

			DataTable tblID=(DataTable)ViewState["tblID"];

			DataRow [] FoundRows=tblID.Select(Session["EventArg"].ToString());

			// Matches are copied into a new table with the same column names and types, each value
			// going in as a string for the column to convert. With no matches GetUpperBound gives
			// -1, so the grid is empty.
			DataTable tblFilter=new DataTable();

			//创建列
			for(int i=0;i<tblID.Columns.Count;i++)
			{
				tblFilter.Columns.Add(new DataColumn(tblID.Columns[i].ColumnName,tblID.Columns[i].DataType));
			}
			//将筛选后的行插入到表中
			for (int i = 0; i <= FoundRows.GetUpperBound(0); i++)
			{
				DataRow r=tblFilter.NewRow();
				for(int k=0;k<tblFilter.Columns.Count;k++)
				{
					r[k]=FoundRows[i][k].ToString();
				}
				tblFilter.Rows.Add(r);
			}
			DataGridPro1.DataSource=tblFilter;
			DataGridPro1.DataBind();
		}

        /// <summary>
        /// Runs on a postback that doesn't rebind, so the ticks it reads are the posted ones.
        /// Ticking 王 and 李 builds "王,李," and stores "王,李". Zero ticks, or six or more, only raise
        /// an alert and store nothing.
        /// </summary>
        private void SaveChoose()
        {
            int iCount = 0;
            CheckBox ckSingle;
            string szSelect = null;

            for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
            {
                ckSingle = (CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
                if (ckSingle.Checked)
                {
                    iCount++;
                    szSelect = szSelect + DataGridPro1.theDataGrid.Items[i].Cells[2].Text.Trim() + ",";
                }
            }
            if (iCount == 0)
            {
                JSUtil.Alert(this, "请选择负责人！");
                return;
            }
            if (iCount >= 6)
            {
                JSUtil.Alert(this, "您所选负责人的人数过多！ （不超过5人）");
                return;
            }
            Session.Add("EmployeeID", szSelect.Remove(szSelect.Length - 1, 1));
            string szSubmitForm = "";

            // The startup script sets returnValue to SubmitForm and closes the parent window that
            // holds this page's frame.
            szSubmitForm += "window.returnValue='SubmitForm';\n";
            szSubmitForm += "window.parent.close()";

            //通过修改opener的表单，实现关闭窗口时页面刷新
            JSUtil.ExecuteStartup(this, szSubmitForm);
        }

		private void Page_Load(object sender, System.EventArgs e)
		{
			//判断用户是否已经登录，如果尚未登录，则跳会相应页面
			if(Session["uid"] ==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				DataGridPro1.szColumnsWidth="68,150,150,150,150";

				ShowAll();
			}
            
			// This also runs after the first-load ShowAll, so an event left in Session is handled
			// on first open. Each known case resets Event to null, while an unknown value stays.
			if(Session["Event"] !=null)
			{
				string szEvent=Session["Event"].ToString();
				switch(szEvent)
				{
					case "ShowAll":
						ShowAll();
						Session["Event"]=null;
						break;
                    case "SaveChoose":
                        SaveChoose();
                        Session["Event"] = null;
                        break;
					case "Search":
						ShowSearchResult();
						Session["Event"]=null;
						break;
					case "Filter":
						ShowFilterResult();
						Session["Event"]=null;
						break;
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
			this.ID = "employeechoose1_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init+=new EventHandler(public_main_Init);
		}
		#endregion

		/// <summary>
		/// The columns are added in code, so they must be rebuilt on every request, postbacks
		/// included, for view state and posted checkbox values to map back onto the rows.
		/// </summary>
		private void public_main_Init(object sender, EventArgs e)
		{
			//第一次打开浏览器时，清除session中相关的变量
			if(!IsPostBack)
			{
				ViewState.Remove("tblID");
				Session.Remove("tblID");
                ViewState.Remove("Edit");
                DataGridPro1.Align = DataGridPro.GridAlign.Full;

			}
			string[] szColumnList=new string[3];
            szColumnList[0] = "员工编号";
            szColumnList[1] = "员工姓名";
            szColumnList[2] = "部门名称";
 
			BoundColumn bcolumn;
            DataGridPro1.bAllowSelection=false;;

            for (int i = 0; i <= szColumnList.GetUpperBound(0); i++)
			{
				bcolumn=new BoundColumn();
				bcolumn.HeaderText=szColumnList[i];
				bcolumn.DataField=szColumnList[i];
				DataGridPro1.theDataGrid.Columns.Add(bcolumn);
			}
            TemplateColumn tclPayDetail = new TemplateColumn();
            tclPayDetail.HeaderText = "是否选择";
            tclPayDetail.ItemTemplate = new TemplateCheckBox();
            // Inserting the checkbox column at index 0 shifts the bound columns to 1–3, which is
            // why names are read from Cells[2].
            DataGridPro1.theDataGrid.Columns.AddAt(0, tclPayDetail);

		}

        /// <summary>
        /// One instance serves every row. The fixed ID ckSet is unique inside each grid row's
        /// naming container, and the ckSet field ends up holding the last box created.
        /// </summary>
        private class TemplateCheckBox : ITemplate
        {
            public CheckBox ckSet;

            public void InstantiateIn(System.Web.UI.Control container)
            {
                //对于服务器事件, 必须声明构件和提供构件ID
                ckSet = new CheckBox();
                ckSet.ID = "ckSet";
                container.Controls.Add(ckSet);
            }
        }

	}
}
