/*
 * Lists the log entries of one material number and lets the user attach a file to each entry, then
 * download it again. Init builds the grid columns, and the same column names in strs are reused as
 * the SQL select list. On first load the material number comes from the session, the entries are
 * bound, and each row's text box and download link are filled in. A later request carrying
 * Session["Event"] = "FileSave" writes the uploaded files back to the log table. A request with a
 * fileName parameter is answered in Init with the stored file bytes instead of the page.
 */
namespace brametra.ProductData.Item
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Web;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using brametra;
    using brametra.CustomControl;

    /// <summary>
    /// item_Correlation 的摘要说明。
    /// </summary>
    public class item_Correlation : System.Web.UI.Page
    {
        #region 内部类，自定义HTML控件模板
        //自定义HTML控件模板类
        private class TemplateHtmlControl :ITemplate		
        {
            /// <summary>
            /// These fields only point at the controls of the last row instantiated, because the
            /// grid calls InstantiateIn once per row; the page reads each row's controls by
            /// position instead.
            /// </summary>
            public HtmlInputFile hcSet;
            public TextBox tbSet;
            public void InstantiateIn(Control container)
            {                
                // The file input is added before the text box, so each row's cell holds them at
                // Controls[0] and Controls[1]; FileSave and DataGridPro_AddInput depend on that
                // order.
                this.hcSet = new HtmlInputFile();
                this.hcSet.ID = "hcSet";
                this.hcSet.EnableViewState = true;
                this.hcSet.Attributes.Add("style","z-index:201;left:152px;top:-3px;position:relative;WIDTH:66px;  HEIGHT:21px");
                this.hcSet.Attributes.Add("onchange", "fileInputOnChange()");
                
                this.tbSet = new TextBox();
                this.tbSet.ID = "tbSet";
                this.tbSet.EnableViewState = true;
                tbSet.Attributes.Add("style","z-index:202;left:-75px;top:-2px;position:relative");
                //将以上两种控件加入容器控件中
                container.Controls.Add(this.hcSet);
                container.Controls.Add(this.tbSet);
            }
        }
        #endregion

        #region 私有变量
        protected brametra.CustomControl.DataGridPro DataGridPro1;
        /// <summary>
        /// No code here opens this connection: SqlDataAdapter.Fill and Update open a closed
        /// connection themselves and close it again afterwards.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Column names that serve as both grid DataFields and the SQL select list, so Init must
		/// fill them before SeekCorrelation or FileSave runs.
		/// </summary>
		protected string[] strs;		
		#endregion
		
		#region 页面加载、初始化
		private void Page_Load(object sender, System.EventArgs e)
		{
			if ( this.Session["uid"] == null || this.Session["uid"].ToString() == "")
			{ 
				// 当客户端导航到一个非授权的网页，重定向到等待授权窗口
				this.Response.Redirect(this.Request.ApplicationPath+"/PleaseLogin.aspx");
				this.Response.End();
			}
			//第一次进入页面
			if(!this.Page.IsPostBack)
			{
				// EditID takes precedence; otherwise the first selected key in DataGridSelection
				// is used, and with neither set the grid stays empty.
				if(this.Session["EditID"] != null)
				{
					this.SeekCorrelation(this.Session["EditID"].ToString());
				}
				else if(this.Session["DataGridSelection"] != null)
				{
					string [] strMatterNumber = (string [])this.Session["DataGridSelection"];
					string strID = strMatterNumber[0];
					this.SeekCorrelation(strID);
				}
            }
            // The flag is set by the top frame's Save button; it is cleared after the save so a
            // refresh does not save twice.
            if (this.Session["Event"] != null)
            {
                switch (this.Session["Event"].ToString())
                {
                    case "FileSave":
                        this.FileSave();
                        this.Session["Event"] = null;
                        JSUtil.ExecuteBlock(this, "top.close()");
                        break;
                    default:
                        break;
                }
            }

		}
	
		/// <summary>
		/// Runs before Page_Load, so a download request is answered and ended here, before any grid
		/// binding.
		/// </summary>
		private void item_Correlation_Init(object sender, EventArgs e)
		{
			//判断是否是下载文件请求
			if(this.Request["fileName"] != null)
			{
					if ( this.Session["uid"] == null || this.Session["uid"].ToString() == "")
					{ 
						// 当客户端导航到一个非授权的网页，重定向到等待授权窗口
						this.Response.Redirect(this.Request.ApplicationPath+"/PleaseLogin.aspx");
						this.Response.End();
						return;
					}
					this.DownloadTargetFile(this.Request["fileName"]);
			}
			this.DataGridPro1.bAllowSelection = false;
			this.DataGridPro1.szColumnsWidth = "100,80,80,150,60,150";
            this.DataGridPro1.Align = DataGridPro.GridAlign.Full;

			strs = new string[5];
			strs[0] = "日志时间";
			strs[1] = "用户帐号";
			strs[2] = "网络地址";
			strs[3] = "事件描述";
			strs[4] = "顺序编号";
				
			//DataGridPro添加五个Bound列
			for (int i=0; i<=strs.GetUpperBound(0); i++)
			{
				BoundColumn bc = new BoundColumn();
				bc.HeaderText = strs[i];
				bc.DataField = strs[i];
				this.DataGridPro1.theDataGrid.Columns.Add(bc);
			}
			
			//DataGridPro添加一个TemplateColumn列
			TemplateColumn templateLinkButton = new TemplateColumn();
			templateLinkButton.HeaderText = "选择文件名称";
			templateLinkButton.ItemTemplate = new TemplateHtmlControl();
			// Inserting at index 4 shifts 顺序编号 to column 5, giving: time, account, address,
			// description, file template (4), 顺序编号 (5), existing-file link (6).
			this.DataGridPro1.theDataGrid.Columns.AddAt(4,templateLinkButton);

			//DataGridPro添加一个Bound列
			BoundColumn filecontent = new BoundColumn();
			filecontent.HeaderText = "现有文件";
			this.DataGridPro1.theDataGrid.Columns.Add(filecontent);
			// This hides the 顺序编号 column; its cell text is still read as the row's log key by
			// DataGridPro_AddInput and FileSave.
			this.DataGridPro1.theDataGrid.Columns[5].Visible = false;	
		}
		#endregion

        #region private method
        //根据产品编号得到产品相关文件信息，来初始化页面，显示出已经添加的相关文件
		private void SeekCorrelation(string ID)
		{                
			// Kept in ViewState so FileSave, which runs on a later postback, queries the same
			// material.
			this.ViewState["matterNumber"] = ID;
			//输入SQL语句得到正确的资料信息
			SqlCommand Comm1 = new SqlCommand();
			Comm1.Connection = this.sqlConnection1;

			SqlDataAdapter Da1 = new SqlDataAdapter();
			DataTable DT = new DataTable();
			Da1.SelectCommand = Comm1;

			//生成查询命令
			Comm1.CommandText = "select " + strs[0];
			for (int i=1; i<=strs.GetUpperBound(0); i++)
                Comm1.CommandText += "," + strs[i];
            // Selects the log rows whose 数据编号 equals the 自动编号 of the material with this 物料编号,
            // newest first; 文件名称 becomes DataTable column 5.
            Comm1.CommandText +=",文件名称 FROM 基础信息_用户日志 where " + //日志中文件名下载回数据库再重命名为文件格式
                     " 数据编号 = (select 自动编号 from " +
                        "  物料档案_基本档案 where 物料编号= @ID)" +
                        "  order by 日志时间 desc";
            Comm1.Parameters.Add(new SqlParameter("@ID", ID));
          
			Da1.Fill(DT);
            // With no log rows the user gets message 1608 and the window closes.
            if (DT.Rows.Count <= 0)
            {
                ZenberiaDataBase DB = new ZenberiaDataBase();
                //查询资料库的产品编号
                JSUtil.Alert(this, DB.Info(1608));
                JSUtil.CloseWindow(this);
                return;
            }
            this.ShowDataGrid(DT);
            this.DataGridPro_AddInput(DT);
		}
		private void DataGridPro_AddInput(DataTable DT)
		{
            // Grid item i is assumed to be DataTable row i, which holds because the grid was just
            // bound to this same table.
            for (int i = 0; i < this.DataGridPro1.theDataGrid.Items.Count; i++)
            {
                if (DT.Rows[i][5].ToString() != "")
                {
                    TextBox tbClient = (TextBox)(((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[4].Controls[1]);
                    tbClient.Text = DT.Rows[i][5].ToString();
                    // Only the file name part is shown and sent. For example, a stored name
                    // C:\docs\spec.pdf with 顺序编号 42 gives a link to
                    // item_correlation.aspx?fileName=spec.pdf&logID=42.
                    string filename = Path.GetFileName(tbClient.Text);
                    ((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[6].Text = "<a href=\"item_correlation.aspx?fileName=" + HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(filename)) + "&logID=" +((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[5].Text+"\">" + HttpUtility.HtmlEncode(filename) + "</a>";
                }
            }
		}
		
		/// <summary>
		/// Loads the same log rows with 文件名称 and 文件内容, writes each chosen upload into the row whose
		/// 顺序编号 matches the grid row's hidden cell, and sends the changes back through the adapter.
		/// </summary>
		private void FileSave()
		{
			SqlCommand Comm1 = new SqlCommand();
			SqlDataAdapter Da1 = new SqlDataAdapter();
			DataTable DT = new DataTable();

			Comm1.Connection = this.sqlConnection1;
			Da1.SelectCommand = Comm1;
			//生成查询命令
			Comm1.CommandText = "select " + strs[0];
			for (int i=1; i<=strs.GetUpperBound(0); i++)
                Comm1.CommandText += "," + strs[i];
            Comm1.CommandText += ",文件名称,文件内容";
			Comm1.CommandText += "  from "+
                        "  基础信息_用户日志 where " +
                        " 数据编号 = (select 自动编号 from " +
                        "  物料档案_基本档案 where 物料编号= @matterNumber) ";
			Comm1.Parameters.Add(new SqlParameter("@matterNumber", this.ViewState["matterNumber"].ToString()));
			Da1.Fill(DT);
			// The builder derives the INSERT and UPDATE statements from the select command, so the
			// select text and the Update call must stay together.
			SqlCommandBuilder builder = new SqlCommandBuilder(Da1);
			Da1.InsertCommand = builder.GetInsertCommand();
			Da1.UpdateCommand = builder.GetUpdateCommand();
			   
			HtmlInputFile IFtest=null;
			for (int i=0; i<this.DataGridPro1.theDataGrid.Items.Count; i++)
			{
                try
                {
                    // If a row's cell does not hold the file input at Controls[0], the method
                    // returns before Update, and nothing is saved.
                    IFtest = (HtmlInputFile)((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[4].Controls[0];								
                }
                catch
                {
                    return;
                }
				// Rows where no file was chosen post an empty file name and are left unchanged.
				if(IFtest.PostedFile.FileName != "")
				{
					byte[] FileContent = new byte [IFtest.PostedFile.ContentLength];
					IFtest.PostedFile.InputStream.Read(FileContent, 0, FileContent.Length);
                    for (int j = 0; j < DT.Rows.Count; j++)
                    {
                        // DataTable column 4 is 顺序编号 and grid cell 5 is the hidden 顺序编号 column, so
                        // this pairs the upload with its log row.
                        if (DT.Rows[j][4].ToString().Trim() == ((TableRow)this.DataGridPro1.theDataGrid.Items[i]).Cells[5].Text.ToString().Trim())
                        {
                            DT.Rows[j][5] = IFtest.PostedFile.FileName;
                            DT.Rows[j][6] = FileContent;
                        }
                    }
				}
			}				
			// Only rows whose values changed are written, through the generated UPDATE command.
			Da1.Update(DT);
		}
        //下载文件到客户端
        private void DownloadTargetFile(string strFileName)
        {
            this.Response.Clear();
            this.Response.ContentType="binary";
            this.Response.AddHeader("content-disposition", "attachment; filename=" + Server.UrlEncode(strFileName));
            long logID;
            // A missing or non-numeric logID ends the response with no body.
            if (!long.TryParse(this.Request["logID"], out logID))
            {
                this.Response.End();
                return;
            }
            // The value is concatenated only after being parsed as a long, so logID=42 yields "...
            // WHERE 顺序编号=42".
            string sql = "SELECT 文件内容 FROM 基础信息_用户日志 WHERE 顺序编号="+logID.ToString();
            DBZenberia dataBaseZenberia = new DBZenberia();
            dataBaseZenberia.ExecuteSelectCommand(sql, "fileContent");
            // Response.End stops further processing of the request, so no page markup follows the
            // file bytes.
            this.Response.BinaryWrite((byte [])dataBaseZenberia.theDataSet.Tables["fileContent"].Rows[0][0]);
            this.Response.End();
        }
        //显示获取到的日志数据信息
        private void ShowDataGrid (DataTable dataReader)
        {
            this.DataGridPro1.DataSource = dataReader;
            this.DataGridPro1.DataBind();
        }	
        #endregion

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
            this.Init += new EventHandler(item_Correlation_Init);
		}
		#endregion
	}
}
