/*
 * Lists rows of 销售订单_报价主表 with 状态=2 and a non-null 跟催日期, joined to the customer table, in a
 * DataGridPro grid. ShowAll expands each 销售员 ID to "ID.name", adds a 状态 column, binds and keeps
 * the table in ViewState. Later loads act on session flags: Event chooses show all, search or
 * filter, while strFilter and strUrgeData hand data to the top frame and submit it. A double-click
 * opens edit_urgedateshow.aspx for the row's quote number. A single selection remembers that
 * number and asks the top frame to enable its button.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Configuration;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using Microsoft.Web.UI.WebControls;


namespace brametra.SalesOrder.Price //销售订单的模块
{
	/// <summary>
	/// edit_main 的摘要说明。
	/// </summary>
	public class edit_main : System.Web.UI.Page
	{
		 protected brametra.CustomControl.DataGridPro DataGridPro1;
         /// <summary>
         /// Shared by ShowAll's adapter and GetNameByID. GetNameByID closes it before opening, so a
         /// lookup must not run while another reader on it is open.
         /// </summary>
         protected SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
         //保存查询的结果
         protected DataTable dtUrgeData = new DataTable();
         #region  如果字段是员工的ID的话，通过ID得到它的名字

         /// <summary>
         /// Returns the trimmed 员工姓名 of the first row matching the ID, or null when none matches,
         /// so the caller keeps the bare ID.
         /// </summary>
         private string GetNameByID(string strID)
         {
             string strReturn = null;
             SqlDataReader objDataReader;
             SqlCommand cmdTemp = new SqlCommand();
             cmdTemp.Connection = this.sqlConnection1;
             sqlConnection1.Close();
             sqlConnection1.Open();
             cmdTemp.CommandText = "select  员工姓名   from  基础信息_员工编号  where  员工编号=@员工编号";
             // A null ID is sent as DBNull; "=" never matches NULL, so the method then returns
             // null.
             cmdTemp.Parameters.AddWithValue("@员工编号", (object)strID ?? DBNull.Value);
             objDataReader = cmdTemp.ExecuteReader();
             if (objDataReader.Read())
             {
                 strReturn = objDataReader[0].ToString().Trim();
             }
             objDataReader.Close();
             sqlConnection1.Close();
             return strReturn;
         }

         #endregion

		private void ShowAll()
		{
            string[] strFieldName;//字段名
            SqlDataAdapter da=new SqlDataAdapter();
            SqlCommand cmd = new SqlCommand();
            DataSet ds = new DataSet();
            da.SelectCommand = cmd;
            cmd.Connection = this.sqlConnection1;
            //销售订单_报价主表，按一些字段的重要程度排序
            strFieldName = new string[5];
            strFieldName[0] = "报价单号";
            // DATENAME(mm, …) gives the month name in the server's language, not a number, so the
            // shown text is year, month name and day joined by '-'.
            strFieldName[1] = "DATENAME(yyyy, 报价日期) + '-' + DATENAME(mm, 报价日期) + '-' + DATENAME(day, 报价日期)  AS  报价日期";
            strFieldName[2] = "DATENAME(yyyy, 跟催日期) + '-' + DATENAME(mm, 跟催日期) + '-' + DATENAME(day, 跟催日期)  AS  跟催日期";
            // Gives 客户信息 as customer number, '.', short name; rows without a matching customer are
            // dropped by the INNER JOIN.
            strFieldName[3] = "基础信息_客户档案.客户编号+'.'+基础信息_客户档案.客户简称  as  客户信息";
            strFieldName[4] = "销售员";
            cmd.CommandText = "select  " + strFieldName[0];
            for (int i = 1; i <= strFieldName.GetUpperBound(0); ++i)
            {
                cmd.CommandText = cmd.CommandText + "," + strFieldName[i];
            }
            cmd.CommandText += "  FROM  销售订单_报价主表  INNER JOIN  基础信息_客户档案  ON  基础信息_客户档案.客户编号= 销售订单_报价主表.客户编号  where 销售订单_报价主表.状态=2  and  跟催日期 IS NOT NULL";

            // The connection is closed here, so Fill opens it and closes it again by itself.
            da.Fill(ds);
            this.dtUrgeData = ds.Tables[0];

            // 状态 is added after the fill, so it is empty until the loop below sets it. It is the
            // sixth column the grid expects.
            this.dtUrgeData.Columns.Add(new DataColumn("状态", typeof(string)));
            //添加新的内容
            if (this.dtUrgeData != null && this.dtUrgeData.Rows.Count != 0)
            {
                for (int i = 0; i < this.dtUrgeData.Rows.Count; ++i)
                {
                    if (this.dtUrgeData.Rows[i]["销售员"].ToString().Trim() != "")//如果销售员不为空。则通过ID得到它的名字
                    {
                        // One query per row with a salesperson, so N rows cost N extra round
                        // trips.
                        string strTmp = GetNameByID(this.dtUrgeData.Rows[i]["销售员"].ToString().Trim());
                        if (strTmp != null)
                        {
                            // An ID "E01" with a found name becomes "E01." plus the name; when no
                            // name is found, the cell keeps the bare ID.
                            this.dtUrgeData.Rows[i]["销售员"] = this.dtUrgeData.Rows[i]["销售员"].ToString().Trim() + "." + strTmp;
                        }
                    }
                    // Every row gets the same text, which matches the 状态=2 condition in the query.
                    this.dtUrgeData.Rows[i]["状态"] = "2.已审核";
                }
            }

            //绑定查询结果
            DataGridPro1.DataSource = this.dtUrgeData;
            DataGridPro1.DataBind();
            

            //保存查询的结果
            this.ViewState.Add("tblShowBom", this.dtUrgeData);

		}

        /// <summary>
        /// Cell 0 holds 报价单号 because of the column order set in edit_main_Init. The same number is
        /// stored under both session keys before the 560×430 dialog opens.
        /// </summary>
        private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex)
        {
            int iMouseClickedRowIndex = iMouseDblClickedRowIndex;
            string strTmp = null;
            if (iMouseClickedRowIndex != -1)
            {
                strTmp = DataGridPro1.theDataGrid.Items[iMouseClickedRowIndex].Cells[0].Text.ToString().Trim();
                Session.Add("strQuoteIDMain", strTmp);
                Session.Add("strQuoteIDBelow", strTmp);
                JSUtil.OpenDialog(this, "edit_urgedateshow.aspx", 560, 430);
            }
        }
		
		private void ShowSearchResult()
		{
			if( this.ViewState["tblShowBom"]==null)
			{
				return;
			}
			//原来的数据
			DataTable dt=((DataTable)this.ViewState["tblShowBom"]).Copy();

			//读session的值
			string strSearchItem=null;
			bool flag=false;
            if (Session["EventArg"] != null)
            {
                strSearchItem = Session["EventArg"].ToString();
                // The argument is removed after it is read, so a repeat search without a new one
                // leaves the grid as it is.
                Session.Remove("EventArg");
            }
            else
            {
                return;
            }

			//查找指定的项目
			for(int i=0;i<dt.Rows.Count;++i)
			{
				// A row is kept when any column's text contains the search text (case-sensitive);
				// the copy leaves the ViewState table whole.
				flag=false;
				//在每一列上面查找
				for(int j=0;j<dt.Columns.Count;++j)
				{
                    //找到包含给出的参数的
                    if (dt.Rows[i][j].ToString().IndexOf(strSearchItem) != -1)
						{
							flag =true;
							break;
						}
				}
				if(flag==false)
				{
					dt.Rows.RemoveAt(i);
					// RemoveAt shifts the later rows up, so i steps back to re-test the row now at
					// i.
					i--;
				}
			}

			//绑定查询结果
			DataGridPro1.DataSource=dt;
			DataGridPro1.DataBind();
		}

         /// <summary>
         /// EventArg is taken as a DataTable.Select filter expression, so a malformed one makes
         /// Select throw. Matching rows are copied, as text, into a new table with the same column
         /// names and types, and that table is bound. EventArg is not removed here.
         /// </summary>
         private void ShowFilterResult()
        {
            if (this.ViewState["tblShowBom"] == null || Session["EventArg"]==null)
            {
                return;
            }
            //得到查询的结果
            DataTable dt=(DataTable)this.ViewState["tblShowBom"];
            //使用筛选条件筛选
            DataRow[] drFind = dt.Select(Session["EventArg"].ToString());
            //创建新的数据表存储筛选结果
            DataTable dtNew = new DataTable();
            //根据老的数据表添加新的数据列
            for (int j = 0; j < dt.Columns.Count; ++j)
            {
                // Only names and types are copied, not constraints or keys, so the new table
                // accepts the rows without further checks.
                dtNew.Columns.Add(new DataColumn(dt.Columns[j].ColumnName, dt.Columns[j].DataType));
            }
                //添加行数据
            for (int i = 0; i <= drFind.GetUpperBound(0); ++i)
            {
                    //创建新的行
                DataRow drNew = dtNew.NewRow();
                    //添加行里面的字段
                for (int j = 0; j < dtNew.Columns.Count; ++j)
                {
                    // Values pass through ToString, so DBNull arrives as an empty string.
                    drNew[j] = drFind[i][j].ToString();
                }
               //添加行    
               dtNew.Rows.Add(drNew);
            }
            //绑定数据
            DataGridPro1.DataSource = dtNew;
            DataGridPro1.DataBind();
        }
        /// <summary>
        /// The grid's handlers are attached on every request because delegate subscriptions are not
        /// kept between postbacks.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
		{
            if (Session["uid"] == null || Session["uid"].ToString() == "")//如果用户没有登陆
            {
                Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
                Response.End();
            }
            //事件处理函数,增加了双击事件
            DataGridPro1.OnDblClick += new DataGridPro.dlgtDblClickEventHandler(this.DataGridPro1_OnDblClick);
            DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

            //第一次加载页面时
            if (!IsPostBack)
            {
                //重新修改数据表格的中间六列的宽度，以实现数据表格的全范围输入

                DataGridPro1.szColumnsWidth = "100,100,100,150,120,80";

                //软件第一次运行时的初始化
                ShowAll();
            }
            //执行筛选
            if (Session["strFilter"] != null)
            {
                // The flag is removed at once so it acts one time. Returning after the handoff
                // means an Event set in the same request waits for the next load.
                Session.Remove("strFilter");
                if (this.ViewState["tblShowBom"] != null)
                {
                    DataTable dt = (DataTable)this.ViewState["tblShowBom"];
                    Session.Add("tblShowFilter", dt);
                    //通知顶层页面调用筛选函数执行筛选操作
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].edit_top");
                }
                return;
            }
            // Uses the quote number that DataGridPro1_OnSelectionChanged kept in ViewState;
            // without a selection, only the flag is removed.
            if (Session["strUrgeData"] != null)
            {
                Session.Remove("strUrgeData");
                if (this.ViewState["strSelectQuoteID"] != null)
                {
                    //设置对话框显示
                    Session.Add("strOpenDialog", "yes");
                    Session.Add("strQuoteIDMain", this.ViewState["strSelectQuoteID"].ToString()); //报价单
                    Session.Add("strQuoteIDBelow", this.ViewState["strSelectQuoteID"].ToString()); //报价单
                    //转到对话框处理
                    JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].edit_top");
                }
            }
            // Each handled event is set to null, so the next postback of this frame does not
            // repeat it.
            if (Session["Event"] == null)
            {
                return;
            }
            //根据事件的类型判断是那个工具条按钮被按下
            switch (Session["Event"].ToString())
            {
                case "ShowAll"://显示全部		
                    ShowAll();
                    Session["Event"] = null;
                    break;
                case "Search"://查询
                    ShowSearchResult();
                    Session["Event"] = null;
                    break;
                case "Filter":
                    ShowFilterResult();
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
            this.ID = "edit_main";
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.edit_main_Init);

		}
		#endregion

        //选择DataGridPro的一行
        private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
        {
            // StateBag.Add replaces an earlier value under the same key, so only the last selected
            // quote number is kept. EnableUrgeData is set even when the index is -1.
            int iMouseDblClickedRowIndex=iMouseClickedRowIndex;
            string strTmp = null;
            if (iMouseDblClickedRowIndex != -1)
            {
                strTmp = DataGridPro1.theDataGrid.Items[iMouseDblClickedRowIndex].Cells[0].Text.ToString().Trim();
                this.ViewState.Add("strSelectQuoteID", strTmp);
            }
            Session.Add("EnableUrgeData", "yes");
            //解除工具条上面的查看报价单的按钮
            JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].edit_top");
        }

        /// <summary>
        /// Runs from Page.Init. The six names must match ShowAll's column aliases plus the added
        /// 状态, and 报价单号 must stay first because both click handlers read cell 0.
        /// </summary>
        private void edit_main_Init(object sender, System.EventArgs e)
        {
            //重新初始化一下视图格的栏目
            BoundColumn bcl;
            string[] szName = new string[6];
            szName[0] = "报价单号";
            szName[1] = "报价日期";
            szName[2] = "跟催日期";
            szName[3] = "客户信息";
            szName[4] = "销售员";
            szName[5] = "状态";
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
