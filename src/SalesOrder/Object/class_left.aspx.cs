/*
 * Lists year and product-class rows from 销售订单_商品代码, with class names joined from 物料档案_设计分类, in a
 * single-select DataGridPro, and steers the frames frame_top, frame_main and frame_below from that
 * list. Selecting a row stores its year and class in two text boxes and posts "year;class" as
 * strLeft to class_main and class_below, while class_top is reloaded with strLeft=Yes. An
 * Event=Delete query value deletes the row named by the posted text boxes, reloads the grid and
 * resets the other frames, and Event=ShowAll only reloads the grid.
 */
namespace brametra.SalesOrder.Object
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using brametra.CustomControl;

	/// <summary>
	/// class_left 的摘要说明。
	/// </summary>
	public class class_left : System.Web.UI.Page
	{
		/// <summary>
		/// Year of the selected row, posted back so Delete can use it as its first key.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox SelectFirstData;
		/// <summary>
		/// Product class of the selected row, the second key for Delete.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox SelectSecondData;
		protected brametra.CustomControl.DataGridPro DataGridPro1;


		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			if (!IsPostBack)
			{
				ShowAll();
			}


			// Attached on every request, postbacks included, because event subscriptions are not
			// kept from one request to the next.
			DataGridPro1.functionSelectedIndexChangedEventHandler += 
				new CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);

			// Runs before the text boxes are blanked below, so a Delete still sees the year and
			// class posted from the browser.
			EventDealWith();

			SelectFirstData.Text = "";
			SelectSecondData.Text = "";

		}

		#region 事件处理

		private void EventDealWith()
		{
			// Each branch first resets this form's action to plain class_left.aspx, so a later
			// submit of the form does not carry the Event again.
			if (Request.QueryString["Event"] != null)
			{
				switch (Request.QueryString["Event"].ToString())
				{
					// After a successful delete the other frames are reset: class_top loses
					// strLeft=Yes, so edit and delete are disabled, and class_main and class_below
					// get an empty strLeft, which class_main takes as a signal to clear its
					// fields.
					case "Delete"://删除事件

						//用于改变提交表单的url
						JSUtil.ExecuteBlock(this,"class_left.action=\"class_left.aspx\"");

						//执行删除操作
						if (Delete())
						{
							//重新显示
							ShowAll();

							//改变右上frame的url
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"class_top.aspx\";");
							//改变右侧frame的url
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].class_main.action=\"class_main.aspx?strLeft="+""+"\";");
							//提交form
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].class_main");
							//改变右下frame的url
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].class_below.action=\"class_below.aspx?strLeft="+""+"\";");
							//提交form
							JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].class_below");
							
						}
						break;
					case "ShowAll"://查询全部事件

						//用于改变提交表单的url
						JSUtil.ExecuteBlock(this,"class_left.action=\"class_left.aspx\"");

						//重新显示
						ShowAll();

						break;
					default:
						break;
				}
			}
		}
		#endregion

		#region 删除记录的方法

		/// <summary>
		/// Deletes the rows of 销售订单_商品代码 that match the year and product class in the text boxes,
		/// passing both as parameters, and returns true on success or alerts and returns false when
		/// the command throws.
		/// </summary>
		private bool Delete()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection = sqlConnection1;
			// Open is outside the try, so a failure to connect throws out of Delete instead of
			// returning false.
			sqlConnection1.Open();

			sqlCommand1.CommandText = "delete from 销售订单_商品代码 where  年=@Year and 商品代码=@ProductClass";
			sqlCommand1.Parameters.Add(new SqlParameter("@Year",SelectFirstData.Text));
			sqlCommand1.Parameters.Add(new SqlParameter("@ProductClass",SelectSecondData.Text));
			try
			{
				sqlCommand1.ExecuteNonQuery();

				// Logging is inside the try, so an exception from it also takes the catch path and
				// returns false after the delete has already run.
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,TableName.销售订单_商品代码,null,"删除表“销售订单_商品代码”中记录成功！");

			}
			catch(Exception Ex)
			{
				JSUtil.Alert(this,"删除记录出错，请重试！" + Ex.Message);
				sqlConnection1.Close();
               
				return false;
			}
			
			sqlConnection1.Close();

			return true;
		}


		#endregion

		#region 显示DataGridPro1方法

		/// <summary>
		/// The LEFT OUTER JOIN keeps classes with no match in 物料档案_设计分类, whose 类别名称 is then null;
		/// the aliases 年度, 产品类别 and 类别名称 must equal the DataField names set in class_left_Init.
		/// </summary>
		private void ShowAll()
		{
			//获得在页面上显示的数据
			string strSql = " SELECT distinct  销售订单_商品代码.年 AS 年度, 销售订单_商品代码.商品代码 AS 产品类别,物料档案_设计分类.备注 AS 类别名称 "+
				" FROM 销售订单_商品代码  LEFT OUTER JOIN "+
				" 物料档案_设计分类  ON  销售订单_商品代码.商品代码 =物料档案_设计分类.设计分类  ORDER BY 销售订单_商品代码.年, 销售订单_商品代码.商品代码 ";
			DBZenberia d = new DBZenberia();
			d.ExecuteSelectCommand(strSql,"销售订单_商品代码");
			ShowDataGrid((DataTable)d.theDataSet.Tables["销售订单_商品代码"]);

		}

		private void ShowDataGrid(DataTable DT)
		{
			this.DataGridPro1.DataSource = DT;
			this.DataGridPro1.DataBind();
		}
		#endregion

		#region 改变datagrid事件的处理
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelelection,int iMouseClickedRowIndex)
		{
			// Only slots 0 and 1 are filled, since cells 0 and 1 hold year and class in the column
			// order built by class_left_Init.
			string[] arrTemp = new string[3];  

			if (DataGridPro1.SelectedItemCount == 0)
			{
				SelectFirstData.Text = "";  
				SelectSecondData.Text = "";

				return;
			}

			// Multi-selection is switched off in class_left_Init, so the first selected row is the
			// only one.
			int iSelectedRow = DataGridPro1.GetFirstSelectedItemIndex();

			for (int i = 0; i < 2; i++)
			{
				arrTemp[i] = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[iSelectedRow].Cells[i]);
			}

			//第一个模块为 年 ， 第二个模块为 产品类别
			SelectFirstData.Text = arrTemp[0].Trim();  
			// Both frames get the same strLeft; for example year 2005 and class A1 give "2005;A1",
			// which URL-encodes to 2005%3bA1 and is split on ';' again by class_main.
			SelectSecondData.Text = arrTemp[1].Trim();


			//改变右上frame的url
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_top\"].location=\"class_top.aspx?strLeft=Yes\";");
			//改变右侧frame的url
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main\"].class_main.action=\"class_main.aspx?strLeft="+Server.UrlEncode(arrTemp[0] + ";" + arrTemp[1])+"\";");
			//提交form
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].class_main");

			//改变右下frame的url
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_below\"].class_below.action=\"class_below.aspx?strLeft="+Server.UrlEncode(arrTemp[0] + ";" + arrTemp[1])+"\";");
			//提交form
			JSUtil.SubmitForm(this,"parent.frames[\"frame_below\"].class_below");
			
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.class_left_Init);

		}
		#endregion

		/// <summary>
		/// Used only by Delete; each page instance builds it from the BrametraSqlConnectionString
		/// app setting.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	
		/// <summary>
		/// Adds the three bound columns during Init, before view state and posted data are
		/// processed, so the grid has its columns on every request; each column's header and
		/// DataField are the same alias from ShowAll's query.
		/// </summary>
		private void class_left_Init(object sender, System.EventArgs e)
		{
			//HeadText的数组
			string[] cols ={"年度","产品类别","类别名称"};
	
			//设置DataGridPro1的属性

			this.DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			this.DataGridPro1.bAllowMultiSelection = false;

			//动态的的添加模块

			for (int i = 0;i <= cols.GetUpperBound(0);i++)
			{
				BoundColumn col=new BoundColumn();
				col.HeaderText = cols[i];
				col.DataField = cols[i];
				this.DataGridPro1.theDataGrid.Columns.Add(col);
			}
		}
	}
}
