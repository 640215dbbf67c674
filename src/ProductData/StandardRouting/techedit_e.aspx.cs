/*
 * Shows and edits the list of tools attached to one process step of a material's routing. It
 * renders each row of a four-column grid as HTML inputs named eee{row}{col}, so a posted form can
 * be read back through Request.Form under the same names. Page_Load reads Session flags to choose
 * one action: save new rows (ADDinE), replace an edited step's rows (EditinE), load a step for
 * editing (eEdit, ShowTool), or render blank rows (ShowNone, then eAdd). Validation (CheckEFG,
 * EditCheck) and the tool lookups (GetToolID, GetName, GetStandard) run against the same tool
 * table. The step key comes from GetGX, using Session MaterielNumber and gxNumber.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// techedit_e 的摘要说明。
	/// 功能：显示、添加、修改、删除工艺文件扩展区资料
	/// </summary>
	public class techedit_e : System.Web.UI.Page
	{
		/// <summary>
		/// Grid whose inner theDataGrid receives its columns in techedit_e_Init; every method binds
		/// it first and then rewrites cell text, because Items exist only after DataBind.
		/// </summary>
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		// 以下是定义全局变量
        
		// 定义与数据库连接的对象实例
		SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// GetGX alone uses sqlConnection2. GetGX is called while sqlConnection1 is already open
		/// inside ADDinE and EditinE, so the second connection lets it open and close on its own.
		/// </summary>
		SqlConnection sqlConnection2 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Number of rows eEdit loaded, kept in Session so a later postback can check (EditCheck)
		/// and save (EditinE) exactly those inputs; reads 0 when unset and is reset to 0 after a
		/// committed edit.
		/// </summary>
		private int editendrow
		{
			get { return Session["techedit_e_editendrow"] == null ? 0 : (int)Session["techedit_e_editendrow"]; }
			set { Session["techedit_e_editendrow"] = value; }
		}

		/// <summary>
		/// 该方法功能是修改时显示相应资料
		/// </summary>
		private void ShowTool()
		{
			// Both keys are required; without either, the grid keeps whatever it was bound to
			// earlier in the request.
			if(Session["EditRow"]!=null && Session["MaterielNumber"]!=null)
			{
				//生成与数据库交互的适配器对象
				SqlDataAdapter myDataAdapter = new SqlDataAdapter("select 工艺路线_工序工具.顺序编号,"+
					"工艺路线_工具编号.工具编号,工艺路线_工具编号.工具名称,"+
					"工艺路线_工具编号.工具规格 from 工艺路线_工艺文件,工艺路线_工序工具,"+
					"工艺路线_工具编号 where 工艺路线_工艺文件.自动编号=工艺路线_工序工具.相关工序"+
					" and 工艺路线_工序工具.工具编号=工艺路线_工具编号.工具编号 and 工艺路线_工艺文件.工序号=@EditRow"+
					" and  工艺路线_工艺文件.物料编号=@MaterielNumber order by 工艺路线_工序工具.顺序编号",sqlConnection1);
				// The query joins step, step-tool and tool tables on the step's 自动编号 and the tool
				// id, and orders rows by 顺序编号.
				myDataAdapter.SelectCommand.Parameters.AddWithValue("@EditRow", Session["EditRow"].ToString());
				myDataAdapter.SelectCommand.Parameters.AddWithValue("@MaterielNumber", Session["MaterielNumber"].ToString());
		
				DataSet myDataSet = new DataSet();
				myDataAdapter.Fill(myDataSet);

				// The view's column names match the BoundColumn DataField values set in
				// techedit_e_Init, which is how values land in the four grid columns.
				DataView myDataView=new DataView(myDataSet.Tables[0]);
				
				DataGridPro1.DataSource = myDataView;
				DataGridPro1.DataBind();
			}
		}

		/// <summary>
		/// 该方法功能是增加空白行,（只显示空白行）
		/// </summary>
		private void eAdd()
		{

			//生成与数据库交互的适配器对象
			ShowNone();

			//绑定数据，显示数据
			DataView myDataView = (DataView)DataGridPro1.DataSource;

			// Depends on ShowNone having just bound a DataView, because the cast below reads
			// DataGridPro1.DataSource.
			int addline;		// 行循环变量
			//增加空白行
			for(addline=0; addline < Convert.ToInt32(Session["theAddEditNumber"].ToString()); addline++)
			{
				// Each AddNew call appends one empty row to the view; for example,
				// theAddEditNumber "3" gives Count 3 and inputs eee00 through eee21.
				myDataView.AddNew();
			}

			// 得出记录数目
			int row=myDataView.Count;

			// Rebinding creates one grid item per view row, so the loop below can index
			// Items[0..row-1].
			DataGridPro1.DataSource = myDataView;
			DataGridPro1.DataBind();

			//得出字段名
			string[] ShowFields = (string[])Session["ShowFields_e"];

			//  下面是赋值和添加事件
			for (int intr = 0; intr < row; intr++)
			{
				// Columns follow ShowFields order: 0 and 1 become inputs the user fills, while 2
				// and 3 (name, spec) stay read-only and shaded.
				for (int intc = 0; intc < 4 ; intc++)
				{
					// 对第一列赋值
					if(intc == 0)
					{
						// 将其赋值为文本框类型
						DataGridPro1.theDataGrid.Items[intr].Cells[intc].Text ="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"eee"+intr.ToString()+"0\">";
					}

					// 对第二列赋值
					if(intc == 1)
					{
						// The input name joins row and column digit, so row 2 column 1 is "eee21".
						// Double-clicking the cell runs the client function SelectToolID().
						DataGridPro1.theDataGrid.Items[intr].Cells[intc].Text ="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"eee"+intr.ToString()+"1\" title=\"双击选择工具编号\">";
						DataGridPro1.theDataGrid.Items[intr].Cells[intc].Attributes.Add("OnDblClick","SelectToolID()");
					}

					// 对第三列和第四列赋值
					if(intc == 2 || intc == 3)
					{
						// 对格挑颜色
						DataGridPro1.theDataGrid.Items[intr].Cells[intc].BackColor = System.Drawing.Color.LightBlue;
					}
                    
				}
			}
		}

		/// <summary>
		/// 该方法功能是修改-》继续时，刷新得出的页面
		/// </summary>
		private void eEdit()
		{
			// eEdit needs EditArg and MaterielNumber; if either is missing it returns and leaves
			// the grid unchanged.
			if(Session["EditArg"]==null)
			{
				return;
			}

			if(Session["MaterielNumber"]==null)
			{
				return;
			}

			// Same join as ShowTool but keyed by EditArg, with no ORDER BY clause.
			SqlDataAdapter myDataAdapter = new SqlDataAdapter("select 工艺路线_工序工具.顺序编号,"+
				"工艺路线_工具编号.工具编号,工艺路线_工具编号.工具名称,"+
				"工艺路线_工具编号.工具规格 from 工艺路线_工艺文件,工艺路线_工序工具,"+
				"工艺路线_工具编号 where 工艺路线_工艺文件.自动编号=工艺路线_工序工具.相关工序"+
				" and 工艺路线_工序工具.工具编号=工艺路线_工具编号.工具编号 and 工艺路线_工艺文件.工序号=@EditArg"+
				" and  工艺路线_工艺文件.物料编号=@MaterielNumber",sqlConnection1);
			myDataAdapter.SelectCommand.Parameters.AddWithValue("@EditArg", Session["EditArg"].ToString());
			myDataAdapter.SelectCommand.Parameters.AddWithValue("@MaterielNumber", Session["MaterielNumber"].ToString());
		
			DataSet myDataSet = new DataSet();
			myDataAdapter.Fill(myDataSet);

			//绑定
			DataView myDataView=new DataView(myDataSet.Tables[0]);
			DataGridPro1.DataSource = myDataView;
			// Binding first makes Items.Count equal the number of loaded rows, which is stored in
			// editendrow for EditCheck and EditinE.
			DataGridPro1.DataBind();

			//保存行的全局变量
			editendrow=DataGridPro1.theDataGrid.Items.Count;

			//line 是记录行的

			for(int line=0; line < DataGridPro1.theDataGrid.Items.Count; line++)
			{
				// Each bound cell's text is read before it is replaced, so the loaded sequence
				// number and tool id become the inputs' starting values, attribute-encoded so
				// quotes cannot break the markup.
				for (int clo = 0; clo < 4 ; clo++)
				{

					// 对第一列赋值
					if(clo == 0)
					{
						// 将其赋值为文本框类型
						DataGridPro1.theDataGrid.Items[line].Cells[clo].Text ="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\""+HttpUtility.HtmlAttributeEncode(DataGridPro1.theDataGrid.Items[line].Cells[clo].Text)+"\" name=\"eee"+line.ToString()+"0\">";
					}

					// 对第二列赋值
					if(clo == 1)
					{
						// Same as column 0 but named eee{line}1, with the double-click tool
						// selector attached.
						DataGridPro1.theDataGrid.Items[line].Cells[clo].Text ="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\""+HttpUtility.HtmlAttributeEncode(DataGridPro1.theDataGrid.Items[line].Cells[clo].Text)+"\" name=\"eee"+line.ToString()+"1\" title=\"双击选择工具编号\">";
						DataGridPro1.theDataGrid.Items[line].Cells[clo].Attributes.Add("OnDblClick","SelectToolID()");
					}

					// 对第三列和第四列赋值
					if(clo == 2 || clo == 3)
					{
						// 对格挑颜色
						DataGridPro1.theDataGrid.Items[line].Cells[clo].BackColor = System.Drawing.Color.LightBlue;
					}
                    
				}
			}
		}
		/// <summary>
		/// 该方法功能是当显示添加时，显示的空白行,（不显示数据）
		/// </summary>
		private void ShowNone()
		{
			//生成与数据库交互的适配器对象
			SqlDataAdapter myDataAdapter = new SqlDataAdapter("select 工艺路线_工序工具.顺序编号,"+
				"工艺路线_工具编号.工具编号,工艺路线_工具编号.工具名称,"+
				"工艺路线_工具编号.工具规格 from 工艺路线_工艺文件,工艺路线_工序工具,"+
				"工艺路线_工具编号 where 工艺路线_工艺文件.自动编号=工艺路线_工序工具.相关工序"+
				" and 工艺路线_工序工具.工具编号=工艺路线_工具编号.工具编号 and 工艺路线_工艺文件.工序号=Null",sqlConnection1);
		
			// The condition 工序号=Null matches no row under standard SQL null comparison, so the
			// result is an empty table that still carries the four column names.
			DataSet myDataSet = new DataSet();
			myDataAdapter.Fill(myDataSet);

			DataView myDataView=new DataView(myDataSet.Tables[0]);
			
			// Every blank-row path builds on this empty binding: eAdd, Page_Init, and the
			// Page_Load fallbacks.
			DataGridPro1.DataSource = myDataView;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// 该方法功能是由物料编号和工序号返回唯一辨别字符串
		/// </summary>
		/// <returns>返回物料编号＋工序号的唯一辨别字符串</returns>
		private string GetGX()
		{
			// Stays null when no step matches the material and step number; callers turn null into
			// an empty string.
			string theGX = null;

			//生成数据命令对象
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection2;
			cmd.CommandText = "select 自动编号 from 工艺路线_工艺文件 where 物料编号=@MaterielNumber and 工序号=@gxNumber ";
			cmd.Parameters.AddWithValue("@MaterielNumber", Session["MaterielNumber"].ToString());
			// Uses Session gxNumber, not EditRow or EditArg, to identify the step.
			cmd.Parameters.AddWithValue("@gxNumber", Session["gxNumber"].ToString());
			sqlConnection2.Open();

			SqlDataReader myDataReader = cmd.ExecuteReader();
			// If several rows match, the last one read wins.
			while(myDataReader.Read())
			{
				theGX = myDataReader[0].ToString();
			}

			myDataReader.Close();
			sqlConnection2.Close();

			return theGX;
		}

		/// <summary>
		/// 该方法功能是增加新行到数据库 
		/// </summary>
		/// <returns>成功else 失败</returns>
		private bool ADDinE()
		{

			// Returns false without touching the database when no material is selected.
			if(Session["MaterielNumber"] == null)
				return false;

			//生成数据命令对象
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			// One open connection serves all inserts, and every exit path below closes it.
			sqlConnection1.Open();

			// Scans only indexes 0 to theAddEditNumber-1, the blank rows eAdd rendered.
			for (int addrow = 0; addrow < Convert.ToInt32(Session["theAddEditNumber"].ToString()); addrow++)
			{
				// Rows with a missing or blank sequence input are skipped, so empty lines are
				// never inserted.
				if(Request.Form[string.Format("eee{0}0",addrow.ToString())]!=null && Request.Form[string.Format("eee{0}0",addrow.ToString())].ToString().Trim() != "")
				{
					cmd.CommandText = "insert into 工艺路线_工序工具(顺序编号,相关工序,工具编号) " +
						" values (@SequenceNumber,@RelatedProcess,@ToolID)  " ;
					// The same command is reused for every row; clearing first stops AddWithValue
					// from adding duplicate parameter names.
					cmd.Parameters.Clear();
					cmd.Parameters.AddWithValue("@SequenceNumber", Request.Form[string.Format("eee{0}0",addrow.ToString())].ToString().Trim());
					// GetGX runs a query on sqlConnection2 for each inserted row.
					cmd.Parameters.AddWithValue("@RelatedProcess", GetGX() ?? "");
					cmd.Parameters.AddWithValue("@ToolID", Request.Form[string.Format("eee{0}1",addrow.ToString())].ToString().Trim());
					
					//判断执行SQL语句时出的错误
					try
					{
						// No transaction is used, so rows inserted before a failing row stay in
						// the table.
						cmd.ExecuteNonQuery();
					}
					catch(Exception exp)
					{
						JSUtil.Alert(this,"更新数据库出错，请重新再试！"+exp.Message);
						sqlConnection1.Close();
						return false;
					}
				}

			}

			sqlConnection1.Close();
			return true;
		}

		/// <summary>
		/// 该方法功能是检查从表的初步的输入错误
		/// </summary>
		/// <returns></returns>
		private bool CheckEFG()
		{
			// row starts at -1 and is pre-incremented, so the loop visits rows 0 through
			// reallynumber inclusive; theAddEditNumber 2 checks rows 0, 1 and 2.
			int row= -1;	//输出字符串询问字段
			int rowup = 0;	//参加比较的字段行位置

			int rownow = 0;	
			int reallynumber = Convert.ToInt32(Session["theAddEditNumber"].ToString()); //输入值
			// gdshow stays 0, so rownow always equals row.
			int gdshow = 0;	//显示按钮时增加的行,当前行与之相减就是上一步输入时增加的行

			while((row=row+1)
				<= reallynumber )
			{
				rownow = gdshow+row;

				// A row whose sequence input was not posted is skipped entirely.
				if(Request.Form[string.Format("eee{0}0",rownow.ToString())]!=null)
				{
					//比较check序号类型
					if(Request.Form[string.Format("eee{0}0",rownow.ToString())].ToString().Trim()
						!="")
					{
						// Every character must be a digit: "12a" fails at j=2. rowup turns the
						// index into a 1-based row number for the message.
						for(int j=0;j<Request.Form[string.Format("eee{0}0",rownow.ToString())].ToString().Trim().Length;j++)
						{
							if(Request.Form[string.Format("eee{0}0",rownow.ToString())].ToString().Trim()[j]>'9' || Request.Form[string.Format("eee{0}0",rownow.ToString())].ToString().Trim()[j]<'0')
							{
								rowup = rownow + 1;
								JSUtil.Alert(this,"输入的("+rowup.ToString()+")顺序号类型有误，应在0-9之间！");
								return false;
							}
						}

						// 检查是否溢出
						if(Request.Form[string.Format("eee{0}0",rownow.ToString())].ToString().Trim().Length>4)
						{
							rowup = rownow + 1;
							JSUtil.Alert(this,"顺序号(在"+rowup.ToString()+"行)应为1-4位的一个整数！");
							return false;
						}
					}

					//判断工具编号是否存在
					if(Request.Form[string.Format("eee{0}1",rownow.ToString())]!= null && Request.Form[string.Format("eee{0}1",rownow.ToString())].ToString().Trim()!="")
						if(false == GetToolID(Request.Form[string.Format("eee{0}1",rownow.ToString())].ToString().Trim()))
						{
							rowup = rownow + 1;
							JSUtil.Alert(this,"所填的("+rowup.ToString()+"行2列)工具编号不存在！");
							return false;
						}


				}	
			}
			return true;
		}


		#region GetToolID 判断工具编号是否存在
		/// <summary>
		/// 该方法功能是判断工具编号是否存在
		/// </summary>
		/// <param name="strs"></param>
		/// <returns></returns>
		private bool GetToolID(string strs)
		{
			// Opens and closes sqlConnection1 itself, so it must only be called while that
			// connection is closed; CheckEFG and EditCheck run before ADDinE or EditinE open it.
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			cmd.CommandText = "select "+
				" 工具编号"+
				" from 工艺路线_工具编号 where "
				+"工具编号=@ToolID";
			cmd.Parameters.AddWithValue("@ToolID", strs);

			sqlConnection1.Open();		
			SqlDataReader myDataReader = cmd.ExecuteReader();


			// Any returned row means the id exists.
			if(myDataReader.Read())
			{
				myDataReader.Close();
				sqlConnection1.Close();			
				return true;
			}
			else
			{
				myDataReader.Close();
				sqlConnection1.Close();			
				return false;
			}
		}
		#endregion

		/// <summary>
		/// 该方法功能是刷新显示的页面
		/// </summary>
		private void Refresh()
		{
			//绑定数据，显示数据
			DataView myDataView = (DataView)DataGridPro1.DataSource;

			// Assumes a DataView was bound earlier in this request by ShowTool or ShowNone in
			// Page_Load; blank rows are appended to it.
			int addline;		// 行循环变量
			//增加空白行
			for(addline=0; addline < Convert.ToInt32(Session["theAddEditNumber"].ToString()); addline++)
			{
				myDataView.AddNew();
			}

			// 得出记录数目
			int row=myDataView.Count;

			DataGridPro1.DataSource = myDataView;
			DataGridPro1.DataBind();

			//得出字段名
			string[] ShowFields = (string[])Session["ShowFields_e"];

			//  下面是赋值和添加事件
			for (int intr = 0; intr < row; intr++)
			{
				// 对第一列赋值
				if(Request.Form[string.Format("eee{0}0",intr.ToString())]!=null)
				{
					// Rows are rebuilt from the posted values so the user's entries survive the
					// postback; an index with no posted field gets an empty input.
					if(Request.Form[string.Format("eee{0}0",intr.ToString())].ToString().Trim() != "")
						// 将其赋值为文本框类型
						DataGridPro1.theDataGrid.Items[intr].Cells[0].Text ="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\""+HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("eee{0}0",intr.ToString())].ToString().Trim())+"\" name=\"eee"+intr.ToString()+"0\">";
					else
						// 将其赋值为文本框类型
						DataGridPro1.theDataGrid.Items[intr].Cells[0].Text ="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"eee"+intr.ToString()+"0\">";
				}
				else
					DataGridPro1.theDataGrid.Items[intr].Cells[0].Text ="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"eee"+intr.ToString()+"0\">";
				

				// 对第二列赋值
				if(Request.Form[string.Format("eee{0}1",intr.ToString())]!=null)
				{
					if(Request.Form[string.Format("eee{0}1",intr.ToString())].ToString().Trim() != "")
					{
						DataGridPro1.theDataGrid.Items[intr].Cells[1].Text ="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\""+HttpUtility.HtmlAttributeEncode(Request.Form[string.Format("eee{0}1",intr.ToString())].ToString().Trim())+"\" name=\"eee"+intr.ToString()+"1\" title=\"双击选择工具编号\">";
					}
					else
					{
						DataGridPro1.theDataGrid.Items[intr].Cells[1].Text ="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"eee"+intr.ToString()+"1\" title=\"双击选择工具编号\">";
					}
					DataGridPro1.theDataGrid.Items[intr].Cells[1].Attributes.Add("OnDblClick","SelectToolID()");

					DataGridPro1.theDataGrid.Items[intr].Cells[2].BackColor = System.Drawing.Color.LightBlue;
					// Name and spec are looked up from the posted tool id, with one query each per
					// row; an id with no match gives empty text. When eee{n}1 was not posted,
					// columns 2 and 3 keep their bound values.
					DataGridPro1.theDataGrid.Items[intr].Cells[2].Text = HttpUtility.HtmlEncode(GetName(Request.Form[string.Format("eee{0}1",intr.ToString())].ToString().Trim()));

					DataGridPro1.theDataGrid.Items[intr].Cells[3].BackColor = System.Drawing.Color.LightBlue;
					DataGridPro1.theDataGrid.Items[intr].Cells[3].Text = HttpUtility.HtmlEncode(GetStandard(Request.Form[string.Format("eee{0}1",intr.ToString())].ToString().Trim()));
				}
				else
				{
					DataGridPro1.theDataGrid.Items[intr].Cells[1].Text ="<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\"\" name=\"eee"+intr.ToString()+"1\" title=\"双击选择工具编号\">";
					DataGridPro1.theDataGrid.Items[intr].Cells[1].Attributes.Add("OnDblClick","SelectToolID()");
				}

			}

			// 返回特定工具编号显示
			int rr		=	0;
			string strr	=	"";

			// After the tool selector is used, clickedid names the input that asked for it, for
			// example "eee21". The first row whose column-1 name matches receives the tool id,
			// name and spec from Session.
			if(Session["SelectTool"] != null)
				if(Request.QueryString["clickedid"]!= null)
				{
					//检测是否可以放置
					for(rr=0;rr<row;rr++)
					{
						strr = "eee"+rr.ToString()+"1";
						if(strr == Request.QueryString["clickedid"].ToString())
						{
							DataGridPro1.theDataGrid.Items[rr].Cells[1].Text = "<INPUT style=\"FONT-SIZE: 9pt;COLOR: blue; BORDER-TOP-STYLE: none; BORDER-BOTTOM: blue 1px solid; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none;\" type=\"text\" value=\""+HttpUtility.HtmlAttributeEncode(Session["SelectTool"].ToString().Trim())+"\" name=\"eee"+rr.ToString()+"1\" title=\"双击选择工具编号\">";

							DataGridPro1.theDataGrid.Items[rr].Cells[2].Text = HttpUtility.HtmlEncode(Session["ToolName"].ToString().Trim());
							DataGridPro1.theDataGrid.Items[rr].Cells[2].BackColor = System.Drawing.Color.LightBlue;
						
							DataGridPro1.theDataGrid.Items[rr].Cells[3].Text = HttpUtility.HtmlEncode(Session["ToolStandard"].ToString().Trim());
							DataGridPro1.theDataGrid.Items[rr].Cells[3].BackColor = System.Drawing.Color.LightBlue;
							break;
						}
					}
				}
		}

		#region GetName 得出工具名
		/// <summary>
		/// 该方法功能是由工具编号返回工具名称
		/// </summary>
		/// <param name="strs">该参数是工具编号</param>
		/// <returns>工具名称</returns>
		private string GetName(string strs)
		{
			// Returns "" when no tool matches, or the last name read if several do.
			string theName = "";

			//生成数据命令对象
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			cmd.CommandText = "select 工具名称 from 工艺路线_工具编号 where 工具编号=@ToolID ";
			cmd.Parameters.AddWithValue("@ToolID", strs);
			sqlConnection1.Open();

			SqlDataReader myDataReader = cmd.ExecuteReader();
			while(myDataReader.Read())
			{
				theName = myDataReader[0].ToString();
			}

			myDataReader.Close();
			sqlConnection1.Close();

			return theName;
		}
		#endregion

		#region GetStandard 得到工具规格
		/// <summary>
		/// 该方法功能是由参数工具编号得到的规格名；
		/// </summary>
		/// <param name="strs"></param>
		/// <returns></returns>
		private string GetStandard(string strs)
		{
			// Returns "" when no tool matches, or the last spec read if several do.
			string theStandard = "";

			//生成数据命令对象
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			cmd.CommandText = "select 工具规格 from 工艺路线_工具编号 where 工具编号=@ToolID ";
			cmd.Parameters.AddWithValue("@ToolID", strs);
			sqlConnection1.Open();

			SqlDataReader myDataReader = cmd.ExecuteReader();
			while(myDataReader.Read())
			{
				theStandard = myDataReader[0].ToString();
			}

			myDataReader.Close();
			sqlConnection1.Close();

			return theStandard;
		}
		#endregion		

		/// <summary>
		/// 该方法功能是在修改文件时检查所填入内容的合法性
		/// 检查顺序号以及工具编号
		/// </summary>
		/// <returns></returns>
		private bool EditCheck()
		{
			// Checks only rows 0 to editendrow-1, the rows eEdit loaded. Unlike CheckEFG, it
			// applies no length limit.
			int rowup;	//输出参加比较的字段行	

			for(int rownow= 0; rownow < editendrow; rownow++)
			{
				// A blank sequence skips the row, tool check included. A missing sequence input
				// falls through to the tool check.
				if(Request.Form[string.Format("eee{0}0",rownow.ToString())]!=null)
				{
					//比较 顺序 类型
					if(Request.Form[string.Format("eee{0}0",rownow.ToString())].ToString().Trim() !="")
					{
						for(int j=0;j<Request.Form[string.Format("eee{0}0",rownow.ToString())].ToString().Trim().Length;j++)
						{
							if(Request.Form[string.Format("eee{0}0",rownow.ToString())].ToString().Trim()[j]>'9' || Request.Form[string.Format("eee{0}0",rownow.ToString())].ToString().Trim()[j]<'0')
							{
								rowup = rownow + 1;
								JSUtil.Alert(this,"输入的("+rowup.ToString()+")顺序号类型有误，应在0-9之间！");
								return false;
							}
						}
					}
					else
						continue;
				}

				if(Request.Form[string.Format("eee{0}1",rownow.ToString())]!=null && Request.Form[string.Format("eee{0}1",rownow.ToString())].ToString().Trim() != "" && false == GetToolID(Request.Form[string.Format("eee{0}1",rownow.ToString())].ToString().Trim()))
				{
					JSUtil.Alert(this,"工具编号(在第"+rownow.ToString()+"行)不存在!");
					return false;
				}
				
			}
			return true;

		}

		/// <summary>
		/// 该方法功能是将扩展区数据添加到数据库
		/// </summary>
		private void EditinE()
		{
			// Replaces the step's whole tool set: it deletes every row for the step, then inserts
			// the posted rows. Both parts run in one transaction, so any failure rolls back the
			// delete too.
			if(Session["MaterielNumber"] == null)
				return;

			//生成数据命令对象
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;
			sqlConnection1.Open();
			SqlTransaction tran = sqlConnection1.BeginTransaction();
			// A command on a connection with a pending transaction must carry that transaction to
			// execute.
			cmd.Transaction = tran;

			cmd.CommandText = "delete 工艺路线_工序工具 where  相关工序=@RelatedProcess ";
			// GetGX runs on sqlConnection2, outside this transaction.
			cmd.Parameters.AddWithValue("@RelatedProcess", GetGX() ?? "");
			
			//判断执行SQL语句时出的错误
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(Exception exp)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！"+exp.Message);
				tran.Rollback();
				sqlConnection1.Close();
				return;
			}

			// 循环添加工序信息
			for(int forea= 0; forea < editendrow; forea++)
			{
				// Only rows with a non-empty sequence are reinserted, so clearing a row's sequence
				// removes that tool from the step.
				if(Request.Form[string.Format("eee{0}0",forea.ToString())]!=null && Request.Form[string.Format("eee{0}0",forea.ToString())].ToString().Trim() != "")
				{
					cmd.CommandText = "insert into 工艺路线_工序工具(顺序编号,相关工序,工具编号) " +
						" values (@SequenceNumber,@RelatedProcess,@ToolID)  " ;
					cmd.Parameters.Clear();
					cmd.Parameters.AddWithValue("@SequenceNumber", Request.Form[string.Format("eee{0}0",forea.ToString())].ToString().Trim());
					cmd.Parameters.AddWithValue("@RelatedProcess", GetGX() ?? "");
					cmd.Parameters.AddWithValue("@ToolID", Request.Form[string.Format("eee{0}1",forea.ToString())].ToString().Trim());
					
					//判断执行SQL语句时出的错误
					try
					{
						cmd.ExecuteNonQuery();
					}
					catch(Exception exp)
					{
						JSUtil.Alert(this,"更新数据库出错，请重新再试！"+exp.Message);
						tran.Rollback();
						sqlConnection1.Close();
						return;
					}
				}
			}// 增加工序信息结束

			// After commit, editendrow returns to 0 so later checks and saves see no rows until
			// eEdit loads a step again.
			tran.Commit();
			editendrow = 0;
			sqlConnection1.Close();
		}

		/// <summary>
		/// The Session flags are tested in a fixed order, and the first one that matches ends the
		/// request, so reordering these blocks changes which action wins.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Requests without a login id are redirected before any Session flag is read.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{				
				//没有登录.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				// 请求终止.
				Response.End();
				return;
			}
			
			// 如果是第一次打开此页面，则不运行以下代码
			if(!IsPostBack)
				return;

			// 将信息加入数据库
			if(Session["savecontinue"]!=null && Session["savecontinue"].ToString()=="hello")
			{
				// Save-and-continue: stores the rows and then rebinds a fresh blank set for the
				// next entry; ADDinE's result is not checked here.
				ADDinE();
				ShowNone();
				eAdd();

				//转页
				JSUtil.SubmitForm(this,"parent.frames[\"frame_f\"].techedit_f");
				return;
			}

			// 更新信息到数据库
			if(Session["editcontinue"]!=null && Session["editcontinue"].ToString()=="hello")
			{
				// Edit-and-continue runs EditinE without EditCheck, then rebinds blank.
				EditinE();
				ShowNone();
				//转页
				JSUtil.SubmitForm(this,"parent.frames[\"frame_f\"].techedit_f");
				return;
			}

			//修改-》继续 时运行以下代码
			if(Session["e_Edit"]!=null)
			{
				eEdit();
				// Cleared after one use so the next postback does not reload the step.
				Session["e_Edit"]=null;
				return;
			}
			else
			{
				// Binds the grid through ShowTool or ShowNone; when savesave is "okok" neither
				// runs here.
				if(Session["EditRow"]!=null)
				{
					ShowTool();
				}
				else

					if(Session["savesave"]!=null)
					{
						if(Session["savesave"].ToString().CompareTo("okok")!=0 )
						{
							ShowNone();
						}
					}
					else
					{
						ShowNone();
					}
			}

			//处理点击保存按扭后出现的删除行、显示不出现的工具编号问题
			if(Session["SelectTool"] != null)
			{
				// Refresh needs the grid bound just above. The selection values are cleared so a
				// later postback does not apply them again.
				Refresh();

				Session["SelectTool"]=null;
				Session["ToolName"]=null;
				Session["ToolStandard"]=null;
				return;
			}


			// 关闭发生时判断的语句
			if(Session["SaveExit"]!=null )
			{
				// 判断是不是在修改界面下
				if(Session["EditinE"]==null)
				{					
					// EditinE unset means add mode: validate, and insert only when savesave is
					// "okok". A failed insert sets thekeep.
					if(false==CheckEFG())
					{
						return;
					}
					else
					{				
						if(Session["savesave"]!=null && Session["savesave"].ToString()=="okok")
						{
							//如果“站统一确认操作内容和数据没有问题，则执行以下程序”
							if(true==ADDinE())
							{	
								JSUtil.SubmitForm(this, "parent.frames[\"frame_f\"].techedit_f");
								return;
							}
							else
							{
								Session.Add("thekeep","yes");
								return;
							}
						}
					}
				}
				else
				{
					// Edit mode: sets EditinF and submits first, then saves only if EditCheck
					// passes. EditinE stays set when the check fails.
					Session.Add("EditinF","ok");
					
					// 执行修改操作
					JSUtil.SubmitForm(this,"parent.frames[\"frame_f\"].techedit_f");

					//如果“站统一确认操作内容和数据没有问题，则执行以下程序”
					if(true==EditCheck())
					{
						EditinE();
						Session["EditinE"]=null;
					}
					return;
				}
			}
			
			//运行出现 add 空白行，add成功
			if(Session["e_Add"]!=null || Session["AddOKe"]!=null)
			{
				// Renders blank rows for a new add or after a successful add, then clears both
				// flags.
				eAdd();
				Session["e_Add"]=null;
				Session["AddOKe"]=null;
			}
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent attaches the Load and Init handlers before base.OnInit raises Init,
		/// so techedit_e_Init runs during that call.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.techedit_e_Init);

		}
		#endregion

		/// <summary>
		/// 初始化扩展区的数据列
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void techedit_e_Init(object sender, System.EventArgs e)
		{
			// Builds the grid's columns on every request, postbacks included, so any binding later
			// in the request has all four columns.
			string[] ShowFields;

			if(!IsPostBack)
			{
				// On first load, savesave is cleared and the field list is stored in Session so
				// postbacks reuse the same names.
				Session["savesave"]=null;

				Session.Remove("ShowFields_e");
				ShowFields =new string[4];
				ShowFields[0] = "顺序编号";
				ShowFields[1] = "工具编号";
				ShowFields[2] = "工具名称";
				ShowFields[3] = "工具规格";

				Session.Add("ShowFields_e",ShowFields);
			}

			DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;

			// 动态绑定列字段
			ShowFields = (string[])Session["ShowFields_e"];

			for (int i = 0; i <= ShowFields.GetUpperBound(0) ; i++)
			{
				BoundColumn objTemplate = new BoundColumn();
				objTemplate.HeaderText = ShowFields[i];
				// DataField equals the query column names, which maps each result column to its
				// grid column; the header shows the same text.
				objTemplate.DataField = ShowFields[i];
				this.DataGridPro1.theDataGrid.Columns.Add(objTemplate);
			}

			//设置明细区域数据表不允许用户选择其内容
			this.DataGridPro1.bAllowSelection = false;

			// With savesave unset, the page starts from an empty grid.
			if(Session["savesave"]==null)
			{
				ShowNone();
			}
		}
    
	}



	/// <summary>
	/// techedit_e_selectToolID_dialog 的摘要说明。
	/// </summary>
	public class techedit_e_selectToolID_dialog : System.Web.UI.Page
	{
		/// <summary>
		/// Empty handler; this dialog page does nothing beyond the designer wiring of its Load
		/// event.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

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
		/// Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}

	/// <summary>
	/// techedit_e_selectToolID_filter_dialog 的摘要说明。
	/// </summary>
	public class techedit_e_selectToolID_filter_dialog : System.Web.UI.Page
	{
		/// <summary>
		/// Empty handler, wired the same way as the other dialog page.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面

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
		/// Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
