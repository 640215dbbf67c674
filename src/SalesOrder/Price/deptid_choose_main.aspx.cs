/*
 * Lists the rows of 基础信息_部门编号 in a DataGridPro grid inside the department chooser and returns the
 * double-clicked row to the caller. On first load, ShowAll queries four columns, binds them and
 * keeps the table in ViewState. Later loads read a command that the toolbar frame left in
 * Session["Event"], then either reload everything or filter a copy of the saved table by
 * Session["EventArg"]. A double-click stores "id . name" in Session["strDeptID"] and closes the
 * parent window. The grid's columns are added in the Init handler, so they exist before view state
 * is restored on each request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;

namespace brametra.SalesOrder.Price //销售订单的模块
{
	/// <summary>
	/// deptid_choose_main 的摘要说明。
	/// </summary>
	public class deptid_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// One connection per page instance; ShowAll opens it only around the fill.
        /// </summary>
        protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]); //数据链接


        /// <summary>
        /// The select list uses the same four names that deptid_choose_main_Init gives as DataField
        /// values, so each bound column finds its result column; change both lists together.
        /// </summary>
        private void ShowAll()
        {
            string[] szName;//字段名
            SqlCommand cmd = new SqlCommand();//命令
            cmd.Connection = this.sqlConnection1; //链接数据库
            DataSet ds = new DataSet();
            DataTable dtbDept;
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;

            //查询基础信息_部门编号表
            szName = new string[4];
            szName[0] = "部门编号";
            szName[1] = "部门名称";
            szName[2] = "负责人";
            szName[3] = "地址";


            // With the four names, the loop produces "select 部门编号,部门名称,负责人,地址 FROM 基础信息_部门编号".
            cmd.CommandText = "select " + szName[0];
            for (int i = 1; i <= szName.GetUpperBound(0); ++i)
            {
                cmd.CommandText = cmd.CommandText + "," + szName[i];
            }
            cmd.CommandText = cmd.CommandText + " FROM   基础信息_部门编号   ";

            // Closing first keeps Open from failing if the connection was left open; Close on a
            // closed SqlConnection does nothing.
            sqlConnection1.Close();
            sqlConnection1.Open();
            da.Fill(ds);
            dtbDept = ds.Tables[0];
            // Fill leaves an already opened connection open, so it is closed explicitly here.
            this.sqlConnection1.Close();

            //绑定查询结果
            DataGridPro1.DataSource = dtbDept;
            // The table is then kept in ViewState, so searches can filter it without another
            // query. It travels inside the page, so its size grows with the row count.
            DataGridPro1.DataBind();

            //保存查询的结果
            this.ViewState.Add("tblShowBom", dtbDept);
        }
        /// <summary>
        /// Only the row index is used. Cells 0 and 1 hold 部门编号 and 部门名称 because of the column order
        /// set in Init, so cells "01" and "A" give "01 . A".
        /// </summary>
        private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
        {
            int iMouseClickedRowIndex=iMouseDblClickedRowIndex;
            string strSelectedDeptID = DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex].Cells[0].Text.Trim().ToString() + " . " + DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex].Cells[1].Text.Trim().ToString();
            Session.Add("strDeptID",strSelectedDeptID);

            string str="";
            str += "window.returnValue='SubmitForm';\n";
            str += "window.parent.close()";
            JSUtil.ExecuteStartup(this, str);

        }

        /// <summary>
        /// Works on a copy, so the table in ViewState keeps every row for later searches. A row
        /// stays when the text of any of its columns contains the search text (case-sensitive
        /// IndexOf).
        /// </summary>
        private void ShowSearchResult()
        {
            if (this.ViewState["tblShowBom"] == null)
            {
                return;
            }
            DataTable dt = ((DataTable)this.ViewState["tblShowBom"]).Copy();

            //读session的值
            string strSearchItem = null;
            bool flag = false;
            if (Session["EventArg"] != null)
            {
                strSearchItem=Session["EventArg"].ToString();
            }

            //查找指定的项目
            for (int i = 0; i < dt.Rows.Count; ++i)
            {
                flag = false;
                //在每一列上面查找
                for (int j = 0; j < dt.Columns.Count; ++j)
                {
                    //找到包含给出的参数的
                    if (dt.Rows[i][j].ToString().IndexOf(strSearchItem)!=-1)
                    {
                        flag = true;
                        break;
                    }
                }
                if (flag == false)
                {
                    // RemoveAt shifts the following rows up, so i steps back to test the row that
                    // moved into slot i.
                    dt.Rows.RemoveAt(i);
                    i--;
                }
            }

            //绑定查询结果
            DataGridPro1.DataSource = dt;
            DataGridPro1.DataBind();
        }

        /// <summary>
        /// The double-click handler is attached on every request because delegate subscriptions are
        /// not kept between postbacks.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["uid"] == null || Session["uid"].ToString() == "")//如果用户没有登陆
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
            //事件处理函数
            DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);

                //第一次加载页面时
            if (!IsPostBack)
            {
                //重新修改数据表格的中间四列的宽度，以实现数据表格的全范围输入

                DataGridPro1.szColumnsWidth = "100,100,110,120";

                //软件第一次运行时的初始化
                ShowAll();
            }
            // Each handled event is set to null, so a later postback of this frame does not repeat
            // it. Unknown values stay in the session untouched.
            if (Session["Event"] == null)
            {
                return;
            }
            //根据事件的类型判断是那个工具条按钮被按下
            switch (Session["Event"].ToString())
            {
                case "ShowAll":
                    ShowAll();
                    Session["Event"] = null;
                    break;
                case "Search":
                    ShowSearchResult();
                    Session["Event"] = null;
                    break;
                default:
                    break;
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
            this.Init += new System.EventHandler(this.deptid_choose_main_Init);

		}
		#endregion

        /// <summary>
        /// Runs from Page.Init. GetUpperBound(0) is 3 for the four names, so the loop adds four
        /// BoundColumns whose DataField values must match the aliases ShowAll selects.
        /// </summary>
        private void deptid_choose_main_Init(object sender, System.EventArgs e)
        {
            //重新初始化一下视图格的栏目
            BoundColumn bcl;
            //基础信息_部门编号表的字段
            string[] szName = new string[4];
            szName[0] = "部门编号";
            szName[1] = "部门名称";
            szName[2] = "负责人";
            szName[3] = "地址";
            DataGridPro1.Align = DataGridPro.GridAlign.Full;//设置对齐方式 
            DataGridPro1.bAllowMultiSelection = false;//不允许多选
            for (int i = 0; i <= szName.GetUpperBound(0); ++i)
            {
                bcl = new BoundColumn();
                bcl.HeaderText = szName[i];
                bcl.DataField = szName[i];
                DataGridPro1.theDataGrid.Columns.Add(bcl);
            }
        }
	}
}
