/*
 * Shows the 质量检验_厂商检验 rows joined to 物料档案_基本档案 in a single-select, read-only grid. On the first
 * request it shows the table in Session["①SaveDataTable①"], or an empty grid with the right
 * structure. A "Query" event in Session["Event"] clears that saved table, runs the query with the
 * where clause from Session["EventArg"], and stores a non-empty result back in the session for
 * manufacturer_mainEdit. Selecting a row sends a three-part key to the top frame's form.
 */
namespace brametra.Quality.Standard
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class manufacturer_mainShow : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strShowFields;
		protected System.Data.DataTable DTable;


		private void ShowDataGrid(System.Data.DataTable DT)
		{
			//将内容显示成DataGrid；
			for(int i = 1; i <= DT.Rows.Count; i++)
			{
				// 序号 is filled 1..n before each bind, so a row's number always reflects its
				// current position.
				DT.Rows[i-1]["序号"] = i;
				
			}				


			DataGridPro1.DataSource = DT;
			DataGridPro1.DataBind();

			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				DataGridPro1.theDataGrid.Items[i].Cells[0].Style.Add("TEXT-ALIGN","center");
				DataGridPro1.theDataGrid.Items[i].Cells[1].Style.Add("TEXT-ALIGN","center");
				DataGridPro1.theDataGrid.Items[i].Cells[5].Style.Add("TEXT-ALIGN","center");
			}
	
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			int index = DataGridPro1.GetFirstSelectedItemIndex();
			string str;

			if(index == -1)
			{
				// {*null*} tells the top frame that no row is selected.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].manufacturer_top.action=\"manufacturer_top.aspx?SelectionNumber={*null*}\";\n parent.frames[\"frame_top\"].manufacturer_top.submit();");
				return;
			}	

			// The key joins 厂商类别, 厂商编号 and 物料编号 with ①. The category label is turned back into its
			// code, so 供应商, A01 and M100 give V①A01①M100.
			str = ((TableRow)DataGridPro1.theDataGrid.Items[index]).Cells[1].Text.Replace("供应商","V").Replace("委外商","S") + "①" + ((TableRow)DataGridPro1.theDataGrid.Items[index]).Cells[2].Text + "①" + ((TableRow)DataGridPro1.theDataGrid.Items[index]).Cells[3].Text;

			JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].manufacturer_top.action=\"manufacturer_top.aspx?SelectionNumber=" + Server.UrlEncode(str) + "\";\n parent.frames[\"frame_top\"].manufacturer_top.submit();");

		}

		/// <summary>
		/// The top 0 query returns only the structure, so the grid shows headers and no rows. The
		/// session is left untouched.
		/// </summary>
		private void DataGridPro_Init()
		{
			//链接数据库，只取记录结构，所以这个表DTable会是一个空表；
			string strSqlString = "select top 0 序号 = 0 , 质量检验_厂商检验.厂商类别, 质量检验_厂商检验.厂商编号,质量检验_厂商检验.物料编号,质量检验_厂商检验.检验状态,物料档案_基本档案.物料名称 ";
			strSqlString = strSqlString + " from 质量检验_厂商检验,物料档案_基本档案";		
		
            DBZenberia theDBZenberia = new DBZenberia();

			theDBZenberia.ExecuteSelectCommand(strSqlString,"质量检验_厂商检验");
			DTable =	theDBZenberia.theDataSet.Tables["质量检验_厂商检验"];
			ShowDataGrid(DTable);
		}

		private void ShowQueryResult()
		{
			string strSqlstring = "select  序号 = 0, 质量检验_厂商检验.厂商类别, 质量检验_厂商检验.厂商编号,质量检验_厂商检验.物料编号,质量检验_厂商检验.检验状态,物料档案_基本档案.物料名称 ";
			strSqlstring = strSqlstring + " from 质量检验_厂商检验,物料档案_基本档案";
			// As on the edit page, the where clause comes whole from Session["EventArg"],
			// including any join condition.
			strSqlstring = strSqlstring + " where " + Session["EventArg"].ToString();
			strSqlstring = strSqlstring + " ORDER BY 质量检验_厂商检验.厂商编号  ASC,质量检验_厂商检验.物料编号  ASC ";

			DBZenberia theDBZenberia = new DBZenberia();
			int n;
			try	
			{
				n = theDBZenberia.ExecuteSelectCommand(strSqlstring,"质量检验_厂商检验");
			}
			catch(Exception e)
			{
				n = 0;
			}				

			if(n < 1 )
			{
				// A failed or empty query shows the empty grid. The saved table was already
				// cleared by the caller, so nothing stale stays in the session.
				DataGridPro_Init();
				return;
			}
			
		

			DTable =	theDBZenberia.theDataSet.Tables["质量检验_厂商检验"];

				
			ShowDataGrid(DTable);
			// Stored for manufacturer_mainEdit and for later first loads of this page.
			Session["①SaveDataTable①"] = DTable;
		}
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			//对DataGrid字段的内容进行转换成汉字
			TableCell theCell1 = ((TableRow)e.Item).Cells[1];
			// The query selects 检验状态 before 物料名称, but the bound columns pick fields by name, so
			// cell 5 is still 检验状态.
			TableCell theCell5 = ((TableRow)e.Item).Cells[5];

			if(theCell1.Text.Trim().ToUpper() == "V")
			{
				theCell1.Text = "供应商";
			}
			if(theCell1.Text.Trim().ToUpper() == "S")	theCell1.Text = "委外商";

			if(theCell5.Text.Trim().ToUpper() == "Y")	theCell5.Text = "应检";
			if(theCell5.Text.Trim().ToUpper() == "N")	theCell5.Text = "免检";
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			//权限检测
			if( Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}


			//在这个网页中绑定一个函数，用这个函数来对数据进行处理
			DataGridPro1.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);

			// Handlers are attached again on every request, because subscriptions are not kept
			// across postbacks.
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			if(!Page.IsPostBack)
			{
				if(Session["①SaveDataTable①"] != null)
				{
					DataTable theDataTable = (DataTable)Session["①SaveDataTable①"];

					ShowDataGrid(theDataTable);
				}
				else
				{
					DataGridPro_Init();
				}
			}

			if( Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "Query":
						// The saved table is cleared before the query, so a failed query cannot
						// leave an old result for the edit page.
						Session["①SaveDataTable①"] = null;
						ShowQueryResult();
						Session["Event"] = null;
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
			this.Init += new System.EventHandler(this.manufacturer_mainShow_Init);
		}
		#endregion

			private void manufacturer_mainShow_Init(object sender, System.EventArgs e)
			{
				// With single selection, GetFirstSelectedItemIndex names the one row whose key is
				// sent upward.
				DataGridPro1.bAllowMultiSelection = false;
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
				DataGridPro1.szColumnsWidth = "30,60,100,100,200,60";
				strShowFields = new string[6];

				strShowFields[0]= "序号";
				strShowFields[1]= "厂商类别";
				strShowFields[2]= "厂商编号";
				strShowFields[3]= "物料编号";
				strShowFields[4]= "物料名称";
				strShowFields[5]= "检验状态";


				System.Web.UI.WebControls.BoundColumn boundColumn;
				for(int i=0;i<=strShowFields.GetUpperBound(0);i++)
				{
					boundColumn = new BoundColumn();

					boundColumn.HeaderText = strShowFields[i];
					boundColumn.DataField = strShowFields[i];
					// Columns 1 to 3, the three key fields, get the MustFillItem header style, the
					// same as on the edit page.
					if(i==1 || i==2 || i==3)
					{
						boundColumn.HeaderStyle.CssClass = "MustFillItem";
					}
					DataGridPro1.theDataGrid.Columns.Add(boundColumn);
				}
			}

	}
}
