/*
 * Recomputes the labour and overhead values of routing operations and rolls them up into the cost
 * master table. The toolbar's btnRepeat only sets Session["Display"] and resubmits the form, and
 * Page_Load on that next post calls Start. On every postback Page_Load first wires the shared
 * commands and loads the work-centre, control, basic and cost-detail tables into theDataSet. Start
 * then loads the filtered routing rows, joins them in Table into childTable with computed value
 * columns, and writes matching detail rows in update. Replace finally moves the current master
 * values into the 上次 columns and re-sums them from the detail table.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using System.IO;

namespace brametra.ProductData.StandardCost
{
	/// <summary>
	/// techcost_main 的摘要说明。
	/// </summary>
	public class techcost_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.CheckBox chkType;
		protected System.Web.UI.WebControls.DropDownList ddlType;
		protected System.Web.UI.WebControls.TextBox txtStartID;
		protected System.Web.UI.WebControls.TextBox txtEndID;
		protected System.Web.UI.WebControls.CheckBox chkID;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// Once PrepareSqlOperation runs, all four commands share theSqlConnection. Only
		/// theSqlSelectCommand is ever given text, by each *Table method and by Replace, so its
		/// CommandText and Parameters carry over from one use to the next.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand theSqlSelectCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlInsertCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlDeleteCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlCommand theSqlUpdateCommand = new SqlCommand();
		protected System.Data.SqlClient.SqlConnection theSqlConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Used only by update(), which fills and saves through its own adapter on this separate
		/// connection.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection nwindConn = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Data.SqlClient.SqlDataAdapter theSqlDataAdapter = new SqlDataAdapter();
		/// <summary>
		/// Holds the named tables 工艺文件, 工作中心, 控制档案, 基本档案, 成本子表 and the joined childTable; Table()
		/// looks them up by these names.
		/// </summary>
		protected System.Data.DataSet theDataSet = new DataSet();
		protected System.Web.UI.WebControls.Label lblDisp;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// These fills run on every postback before Start can run, and Table() depends on the
			// four tables being present. A failed fill returns false here and is not checked.
			if(IsPostBack) 
			{
				PrepareSqlOperation();
				WordTable(null);
				ControlTable(null);
				BaseTable(null);
				childBaseTable(null);
			}
			// The flag set by btnRepeat is removed before Start runs, so a later post does not
			// repeat the computation.
			if (Session["Display"]!=null)
			{
				Session.Remove("Display");
				Start();
			}
			// Load runs before the toolbar click handler, so btnRepeat's message still shows in
			// its own response. The following post, which runs Start, renders the label empty.
			lblDisp.Text="";
		}

		#region Web Form Designer generated code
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Buttons are told apart by sender.ToString(), which is matched against "ToolbarButton
			// - " followed by the button id.
			if(sender.ToString()=="ToolbarButton - btnExit") 
			{
				JSUtil.CloseWindow(this);
			}
			else if(sender.ToString()=="ToolbarButton - btnRepeat")
			{
				// The work is not done in this click. The flag and the resubmit make the next
				// request call Start from Page_Load.
				lblDisp.Text="正在建立累计成本······";
				Session.Add("Display","正在建立累计成本······");
				JSUtil.SubmitForm(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnHelp") 
			{
				// Help lookup order: a static page under the application's help folder, then a
				// help record from DBUtil, otherwise an alert with message 1400.
				if (File.Exists( Server.MapPath(Request.ApplicationPath) + "\\help\\ProductData\\StandardCost\\techcost.htm") == true )
				{
					JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/help/ProductData/StandardCost/techcost.htm", 250);						
				}
				else
				{
					if( DBUtil.IsHelpExists("ProductData/StandardCost/techcost.aspx") == true )	
					{
						JSUtil.OpenIEWindowRight(this, Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=ProductData/StandardCost/techcost.aspx", 250);	
					}
					else
					{
						JSUtil.Alert(this, new ZenberiaDataBase().Info(1400) );
					}
				}
			}
		}

		/// <summary>
		/// Must run before any *Table fill, because theSqlDataAdapter fills through SelectCommand.
		/// </summary>
		private void PrepareSqlOperation()
		{
			theSqlSelectCommand.Connection = theSqlConnection;
			theSqlInsertCommand.Connection = theSqlConnection;
			theSqlDeleteCommand.Connection = theSqlConnection;
			theSqlUpdateCommand.Connection = theSqlConnection;
			theSqlDataAdapter.SelectCommand = theSqlSelectCommand;
			theSqlDataAdapter.InsertCommand = theSqlInsertCommand;
			theSqlDataAdapter.DeleteCommand = theSqlDeleteCommand;
			theSqlDataAdapter.UpdateCommand = theSqlUpdateCommand;
		}


		protected bool TechTable(string Condition)
		{
					
			// 工艺路线维护 keeps an operation's kind (M 制造, S 准备, P 计划) in 工序类型
			theSqlSelectCommand.CommandText="select 物料编号,工作中心编号,配备人数,准备工时,单件工时,单件工时,工序号,单件机时,工序类型 as 工序分类 from 工艺路线_工艺文件 ";
			// A null or blank condition loads every operation.
			if(Condition != null && Condition.Trim() != "") 
			{
				theSqlSelectCommand.CommandText+="  where "+Condition;
			}
			theSqlSelectCommand.CommandText +=" order by 物料编号 ";
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"工艺文件");
			}
			catch
			{
				return false;
			}			
			return true;
		}

		protected bool WordTable(string Condition)
		{
      
			// Loads the labour and overhead rates per work centre; Table() copies them onto each
			// operation through the 工作中心编号 relation.
			theSqlSelectCommand.CommandText="select 工作中心编号,人工费用费率,制造费用费率 from 基础信息_工作中心  ";  
			if(Condition != null && Condition.Trim() != "") 
			{
				theSqlSelectCommand.CommandText+="  where "+Condition;
			}
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"工作中心");
			}
			catch
			{
				return false;
			}			
			return true;
			
		}


		protected bool ControlTable(string Condition)
		{
       
      
			// Supplies 经济批量, the divisor of 准备工时 in the labour expression for P-type operations.
			theSqlSelectCommand.CommandText="select 物料编号,经济批量 from 物料档案_控制档案";  
			if(Condition != null && Condition.Trim() != "") 
			{
				theSqlSelectCommand.CommandText+="  where "+Condition;
			}
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"控制档案");
			}
			catch
			{
				return false;
			}			
			return true;
			
		}


		protected bool BaseTable(string Condition)
		{
       
      
			// Supplies 购制, which update() tests against "M" when chkType is checked.
			theSqlSelectCommand.CommandText="select 物料编号,购制 from 物料档案_基本档案";  
			if(Condition != null && Condition.Trim() != "") 
			{
				theSqlSelectCommand.CommandText+="  where "+Condition;
			}
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"基本档案");
			}
			catch
			{
				return false;
			}			
			return true;
			
		}


		protected bool childBaseTable(string Condition)
		{
       
      
			// The rows loaded here are not used by update(), which reads 计划成本_成本子表 again through
			// its own adapter.
			theSqlSelectCommand.CommandText="select * from 计划成本_成本子表";  
			if(Condition != null && Condition.Trim() != "") 
			{
				theSqlSelectCommand.CommandText+="  where "+Condition;
			}
			try
			{
				theSqlDataAdapter.Fill(theDataSet,"成本子表");
			}
			catch
			{
				return false;
			}			
			return true;
			
		}


		/// <summary>
		/// Builds childTable, one row per operation joined to its rates, 购制 and 经济批量. It returns
		/// false if any step throws, including a missing source table.
		/// </summary>
		protected bool Table()
		{
			try
			{
//建立视图
				DataTable childTable = theDataSet.Tables.Add("childTable");
				// Column types are copied from the filled tables, so all four source tables must
				// already exist in theDataSet.
				childTable.Columns.Add("物料编号",theDataSet.Tables["工艺文件"].Columns["物料编号"].DataType);
				childTable.Columns.Add("工作中心编号",theDataSet.Tables["工作中心"].Columns["工作中心编号"].DataType);
				childTable.Columns.Add("配备人数",theDataSet.Tables["工艺文件"].Columns["配备人数"].DataType);
				childTable.Columns.Add("工序号",theDataSet.Tables["工艺文件"].Columns["工序号"].DataType);
				childTable.Columns.Add("准备工时",theDataSet.Tables["工艺文件"].Columns["准备工时"].DataType);
				childTable.Columns.Add("人工费用费率",theDataSet.Tables["工作中心"].Columns["人工费用费率"].DataType);
				childTable.Columns.Add("单件工时",theDataSet.Tables["工艺文件"].Columns["单件工时"].DataType);
				childTable.Columns.Add("制造费用费率",theDataSet.Tables["工作中心"].Columns["制造费用费率"].DataType);
				childTable.Columns.Add("单件机时",theDataSet.Tables["工艺文件"].Columns["单件机时"].DataType);
				childTable.Columns.Add("工序分类",theDataSet.Tables["工艺文件"].Columns["工序分类"].DataType);
				childTable.Columns.Add("购制",theDataSet.Tables["基本档案"].Columns["购制"].DataType);
				childTable.Columns.Add("经济批量",theDataSet.Tables["控制档案"].Columns["经济批量"].DataType);

				
//计算列
				DataColumn clac1 = new DataColumn();
				clac1.DataType = System.Type.GetType("System.Decimal");
				clac1.ColumnName = "当前人工增值";
				// Only P operations use 准备工时/经济批量; the others use 单件工时. Example: a P row with 准备工时
				// 30, 经济批量 10, 配备人数 2 and rate 5 gives 30/10*2*5 = 30. A non-P row with 单件工时 1.5
				// and the same staff and rate gives 1.5*2*5 = 15.
				clac1.Expression = "( (准备工时/经济批量) * IIF( 工序分类 = 'P',1,0) + 单件工时 * IIF( 工序分类 = 'P',0,1) ) * 配备人数 * 人工费用费率  ";
			
				DataColumn clac2 = new DataColumn();
				clac2.DataType = System.Type.GetType("System.Decimal");
				clac2.ColumnName = "当前制造增值";
				// Example: 单件机时 0.5 at 制造费用费率 40 gives 20.
				clac2.Expression = "  单件机时 * 制造费用费率  ";
			
				childTable.Columns.Add(clac1);
				childTable.Columns.Add(clac2);

				//建立联系
				DataRelation WordRelation1 = theDataSet.Relations.Add("TechWordRls",theDataSet.Tables["工作中心"].Columns["工作中心编号"],theDataSet.Tables["工艺文件"].Columns["工作中心编号"],false);
				DataRelation ControlRelation1 = theDataSet.Relations.Add("ControlTechRls",theDataSet.Tables["控制档案"].Columns["物料编号"],theDataSet.Tables["工艺文件"].Columns["物料编号"],false);
				DataRelation BaseRelation1 = theDataSet.Relations.Add("BaseTechRls",theDataSet.Tables["基本档案"].Columns["物料编号"],theDataSet.Tables["工艺文件"].Columns["物料编号"],false);
				

				// Operations are reached only through their work centre, so an operation whose
				// 工作中心编号 matches no 工作中心 row is left out of childTable.
				foreach(DataRow parentRow in theDataSet.Tables["工作中心"].Rows)
				{
					foreach(DataRow childRow in parentRow.GetChildRows(WordRelation1))
					{
						DataRow cRow = childTable.NewRow();
							//返回当前子行
						cRow["物料编号"] = childRow["物料编号"];
						cRow["工作中心编号"] = childRow["工作中心编号"];
						cRow["配备人数"] = childRow["配备人数"];
						cRow["工序号"] = childRow["工序号"];
						cRow["准备工时"] = childRow["准备工时"];
 						// 返回当前子行的父行
						cRow["人工费用费率"] = childRow.GetParentRow(WordRelation1)["人工费用费率"];
						cRow["单件工时"] = childRow["单件工时"];
 						// 返回当前子行的父行
						cRow["制造费用费率"] = childRow.GetParentRow(WordRelation1)["制造费用费率"];
						cRow["单件机时"] = childRow["单件机时"];
						cRow["工序分类"] = childRow["工序分类"];
 						// 返回当前子行的父行
						cRow["购制"] = childRow.GetParentRow(BaseRelation1)["购制"];
						// 返回当前子行的父行
						cRow["经济批量"] = childRow.GetParentRow(ControlRelation1)["经济批量"];
						
						childTable.Rows.Add(cRow);
					}
				}
				return true;
			}
			catch
			{
				return false;
			}			
		}


		/// <summary>
		/// Copies the computed labour and overhead values into 计划成本_成本子表 rows that match on both
		/// item number and step number, then writes the rows back; an operation without its row
		/// gets one first. SqlCommandBuilder needs a primary key on that table to generate the
		/// insert and update.
		/// </summary>
		protected bool update()
		{
			// A fresh fill of the whole detail table, separate from the 成本子表 copy loaded in
			// Page_Load.
			SqlDataAdapter date1 = new SqlDataAdapter("SELECT * FROM 计划成本_成本子表",nwindConn);
			SqlCommandBuilder cb = new SqlCommandBuilder(date1);
			DataSet dv2 = new DataSet();

			int flagTrue1;
			int flagTrue2;

			bool Flag = false;
			

			// The connection is opened explicitly, so Fill leaves it open for the Update at the
			// end.
			nwindConn.Open();
      
			date1.Fill(dv2,"计划成本_成本子表");

			foreach(DataRow parentRow1 in theDataSet.Tables["childTable"].Rows)
			{
				// Operations without a step number are skipped, as are pairs already present.
				// Select also sees rows added earlier in this loop, so a pair that occurs twice in
				// childTable is inserted once.
				if(parentRow1["工序号"]==DBNull.Value || dv2.Tables["计划成本_成本子表"].Select("物料编号='"+parentRow1["物料编号"].ToString().Replace("'","''")+"' and 工序号="+parentRow1["工序号"].ToString()).Length>0)
					continue;
				DataRow newRow=dv2.Tables["计划成本_成本子表"].NewRow();
				newRow["物料编号"]=parentRow1["物料编号"];
				newRow["工序号"]=parentRow1["工序号"];
				newRow["工序分类"]=parentRow1["工序分类"];
				newRow["购制"]=parentRow1["购制"];
				dv2.Tables["计划成本_成本子表"].Rows.Add(newRow);
			}
      
			// Compares every detail row with every childTable row, and copies values only where
			// 物料编号 and 工序号 both match. Detail rows that match nothing keep their stored values.
			foreach(DataRow childRow1 in dv2.Tables["计划成本_成本子表"].Rows)
			{  
				foreach(DataRow parentRow1 in theDataSet.Tables["childTable"].Rows)
				{
					// An item counts as in range only when CompareTo returns exactly 1 or 0
					// against txtStartID and -1 or 0 against txtEndID. Example: start "A100", end
					// "A200" and item "A150" set both flags to 1.
					flagTrue1 = ((string)parentRow1["物料编号"]).CompareTo(txtStartID.Text);
					flagTrue2 = ((string)parentRow1["物料编号"]).CompareTo(txtEndID.Text);

					if((flagTrue1==1)||(flagTrue1==0))
					{
						flagTrue1=1;
					}
					else
					{
						flagTrue1=0;
					}

					if((flagTrue2==(-1))||(flagTrue2==0))
					{
						flagTrue2=1;
					}
					else
					{
						flagTrue2=0;
					}

					// Flag by checkbox state: chkID alone requires 工序分类 M or S, chkType alone
					// requires 购制 M, both require both tests, and neither copies nothing.
					if((chkID.Checked) && (!chkType.Checked))
					{
						if(((string)parentRow1["工序分类"] == "M")||((string)parentRow1["工序分类"] == "S"))
						{
							Flag = true;
						}	
						else
						{
							Flag = false;
						}
					} 

					if((!chkID.Checked) && (chkType.Checked))
					{
						if((string)parentRow1["购制"] == "M")
						{
							Flag = true;
						}
						else
						{
							Flag = false;
						}
					}  

					if((chkID.Checked)&&(chkType.Checked))
					{
						if(((string)parentRow1["购制"] == "M") && ((string)parentRow1["工序分类"] == "M" || (string)parentRow1["工序分类"] == "S"))
						{
							Flag = true;
						}
						else
						{
							Flag = false;
						}
					}

					if((!chkID.Checked)&&(!chkType.Checked))
					{
						Flag=false;
					}

					//两个条件
					if((chkID.Checked) && (childRow1["物料编号"].Equals(parentRow1["物料编号"])) && (childRow1["工序号"].Equals(parentRow1["工序号"])))
					{
						if(flagTrue1==1)
						{
							if(flagTrue2==1)
							{       
								if(Flag==true)
								{
									childRow1["当前人工增值"] = parentRow1["当前人工增值"];
									childRow1["当前制造增值"] = parentRow1["当前制造增值"];
								}
							}    
						}
					}  

					//一个条件
					if((chkType.Checked) && (childRow1["物料编号"].Equals(parentRow1["物料编号"])) && (childRow1["工序号"].Equals(parentRow1["工序号"])))
					{
						if(Flag==true)
						{
							childRow1["当前人工增值"] = parentRow1["当前人工增值"];
							childRow1["当前制造增值"] = parentRow1["当前制造增值"];
						}    
					}  

				} 
			}    
			try
			{
				// Writes both the rows inserted above and the changed values. A failure returns
				// false.
				date1.Update(dv2,"计划成本_成本子表");
			}
			catch
			{
				return false;
			}
			nwindConn.Close();
			return true;
		}


		/// <summary>
		/// Runs two UPDATE statements directly in the database, independent of theDataSet.
		/// </summary>
		protected bool Replace()
		{
			theSqlConnection.Open();
			theSqlSelectCommand.Connection = theSqlConnection;
			// Touches every master row, so the 上次 columns become a copy of the current values
			// before these are recomputed. 当前材料增值 itself is left unchanged.
			theSqlSelectCommand.CommandText = "update 计划成本_成本主表 " + 
									          " set " + 
									          " 上次材料增值 = 当前材料增值 , " + 
									          " 上次人工增值 = 当前人工增值 , " + 
									          " 上次制造增值 = 当前制造增值 ";
			try 
			{	
				theSqlSelectCommand.ExecuteNonQuery();
			}
			catch(Exception  exc) 
			{
				JSUtil.Alert(this, "兄弟！对不起，更新数据库出错，请重新再试！" + exc.Message.ToString());
				theSqlConnection.Close();
				return false;
			} 

			// The join limits this to master items that have at least one detail row. Other items
			// keep current values that equal their 上次 values after the first statement.
			theSqlSelectCommand.CommandText = "update 计划成本_成本主表 " +
				" SET 计划成本_成本主表.当前人工增值 = (SELECT SUM(计划成本_成本子表.当前人工增值) "+ 
				" FROM 计划成本_成本子表 "+
				" WHERE 计划成本_成本子表.物料编号 = 计划成本_成本主表.物料编号 ), "+
				" 计划成本_成本主表.当前制造增值 = (SELECT SUM(计划成本_成本子表.当前制造增值) "+ 
				" FROM 计划成本_成本子表 "+
				" WHERE 计划成本_成本子表.物料编号 = 计划成本_成本主表.物料编号 ),    更改增值时间 =  @changeTime " +
				" From  计划成本_成本主表, 计划成本_成本子表 WHERE 计划成本_成本子表.物料编号 = 计划成本_成本主表.物料编号";
			// The time is passed as the string form of DateTime.Now.
			theSqlSelectCommand.Parameters.Add("@changeTime", System.DateTime.Now.ToString());
			try 
			{	
				theSqlSelectCommand.ExecuteNonQuery();
				// Reads Session["uid"] to write log entry 81 only after both updates succeed.
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,81,null,"更改增值成功！");
			}
			catch(Exception  exc) 
			{
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + exc.Message);
				theSqlConnection.Close();
				return false;
			} 
			theSqlConnection.Close();
			return true;
		       
		}


		/// <summary>
		/// Builds the item-number range condition on Field. It returns null when both boxes are
		/// empty or chkID is unchecked.
		/// </summary>
		protected string strField(string Field)
		{

			string strStart;
			string strEnd;
			string strResult="";
 
			if((txtStartID.Text==null)||(txtStartID.Text==""))
			{
				strStart="";
			}
			else
			{
				strStart=txtStartID.Text;
			}
			if((txtEndID.Text==null)||(txtEndID.Text==""))
			{
				strEnd="";
			}
			else
			{
				strEnd=txtEndID.Text;
			}

			if((strEnd.Length==0)&&(strStart.Length==0))
			{
				return null;
			}

			// Start only: " Field >= @startID ". Both: adds " and Field <= @endID ". End only: "
			// Field <= @endID ".
			if (strStart.Length!=0)
			{
				strResult=" "+Field+" >= @startID ";
			}
			if((strStart.Length!=0)&&(strEnd.Length!=0))
			{
				strResult=strResult+"  and  "+Field+" <= @endID ";
			}
			if((strStart.Length==0)&&(strEnd.Length!=0))
			{
				strResult=strResult+"   "+Field+" <= @endID ";
			}

			if(chkID.Checked)
			{
				return strResult;
			}
			else
			{
				return null;
			}
		}


		/// <summary>
		/// Returns the 工序类型 filter picked in ddlType: item 0 gives M or S, item 1 gives P. It
		/// returns null when chkType is unchecked or neither item is selected.
		/// </summary>
		protected string strStepType()
		{
			if(chkType.Checked)
			{
				if(ddlType.Items[0].Selected)
				{
					string strResult1 = " 工序类型 = 'M'  or 工序类型 = 'S'  ";
					return strResult1;
				}
				else if (ddlType.Items[1].Selected)
				{
					string strResult1 = " 工序类型 = 'P'  ";
					return strResult1;		
				}
			}
			return null;
		}


		/// <summary>
		/// Returns " 购制 = 'M' " when chkID is checked, otherwise null.
		/// </summary>
		protected string strIDType()
		{
			if(chkID.Checked)
			{
				string strResult1 = " 购制 = 'M'  ";
				return strResult1;
			}
			else
			{
				return null;
			}
		}
   

		/// <summary>
		/// Runs only from Page_Load's postback path, after the reference tables are loaded. Each
		/// failure stops with an alert.
		/// </summary>
		protected void Start()
		{
			// With chkID checked both bounds are required, so strField always yields the two-sided
			// range here.
			if(chkID.Checked)
			{
				if((txtStartID.Text==null)||(txtStartID.Text==""))
				{
					JSUtil.Alert(this,"兄弟！对不起，我没有起始编号");
					return;
				}
 				if((txtEndID.Text==null)||(txtEndID.Text==""))
				{
					JSUtil.Alert(this,"兄弟！对不起，我没有结束编号");
					return;
				}
			}

			
			string strwhere="";

			// The range and step-type conditions are joined with " and " when both exist.
			if(this.strField("物料编号")!=null)
			{
				strwhere=" "+this.strField("物料编号")+" ";
			}
			if(this.strStepType()!=null)
			{
				if(this.strField("物料编号")!=null)
				{
					strwhere=strwhere+" and "+this.strStepType()+" ";
				}
				else
				{
					strwhere=strwhere+" "+this.strStepType()+" ";
				}
			}
			
			// The built condition, including the step-type filter, is used only when chkID is
			// checked. Otherwise every routing operation is loaded.
			if(chkID.Checked)
			{
				theSqlSelectCommand.Parameters.Clear();
				theSqlSelectCommand.Parameters.Add("@startID", txtStartID.Text);
				theSqlSelectCommand.Parameters.Add("@endID", txtEndID.Text);
				if(TechTable(strwhere)==false)
				{
					JSUtil.Alert(this,"兄弟！对不起，[工艺路线_工艺文件]数据源有问题，请和系统管理员联系");
					return;
				}					
			}
			else
			{
				if(TechTable(null)==false)
				{
					JSUtil.Alert(this,"兄弟！对不起，[工艺路线_工艺文件]数据源有问题，请和系统管理员联系");
					return;
				}					
			}

			// Table's result is not checked. If it fails, update() reads childTable as far as it
			// was built.
			Table();
			if(update()==false)
			{
				JSUtil.Alert(this,"兄弟！对不起，置换不成功，请和系统管理员联系");
				return;
			}

			// Empties the rows of every table in theDataSet; Replace works only in the database.
			theDataSet.Clear();
			if(Replace()==true)
			{
                JSUtil.Alert(this,"兄弟！恭喜你重置成功");
				return;
			}
			JSUtil.Alert(this,"兄弟！对不起，置换不成功，请和系统管理员联系");
		}
	}
}
