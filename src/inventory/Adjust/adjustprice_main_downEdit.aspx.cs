/*
 * Lets a user change the unit prices and amounts on the lines of one ADJI adjustment document,
 * shown in the lower frame. On the first load the lines are read into a DataTable that is kept in
 * ViewState. On a postback the posted text inputs are copied back into its 单价1 and 金额1 columns,
 * and the grid is then bound again with input boxes in columns 6 and 7. Saving is not started by a
 * control on this page: it runs when Session["Event"] is "EditSave", which the toolbar page sets
 * before it submits this frame's form. The Init handler must run before Page_Load, because it
 * allocates strShowFileds, which DataGridPro_Init then fills.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


namespace brametra.inventory.Adjust
{
	/// <summary>
	/// adjustprice_main_downEdit 的摘要说明。
	/// </summary>
	public class adjustprice_main_downEdit : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Holds the column names while the Init handler builds the bound columns, then is reused
		/// by DataGridPro_Init for the select-list expressions; the aliases in those expressions
		/// must equal the DataField names, or binding will not find the columns.
		/// </summary>
		protected string[] strShowFileds;
		/// <summary>
		/// The working copy of the document lines; it is null until DataGridPro_Init fills it or
		/// DataGridPro_TOtable restores it from ViewState.
		/// </summary>
		protected System.Data.DataTable theDTable;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"]== null|| Session["uid"].ToString()=="")   //判断用户是否登录
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
				return;
			}
            
			if(!this.Page.IsPostBack)
			{
				if(Request.QueryString["strNumber"] != null && Request.QueryString["strNumber"] != "" )
				{	        
					// Kept in ViewState because the save branch below reads the number from there
					// to build the URL of the read-only page.
					ViewState["strNumber"]=Request.QueryString["strNumber"];
					DataGridPro_Init(Request.QueryString["strNumber"]);	
				}
			}
			else
			{
				// The posted inputs are merged into the table before DataGridPro_Text binds again,
				// so the boxes are written out with the values the user just entered.
				DataGridPro_TOtable();
			}

			
			// Runs on every request, because the input boxes are plain text in the cells and must
			// be written out again each time the grid is bound.
			DataGridPro_Text();

			//按钮的 Server 端处理
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "EditSave":
						// The event is cleared before saving, so a later request from this frame
						// does not save again.
						Session["Event"]=null;
						// EditSave returns -1 when a line fails to update, so the lower frame only
						// switches back to the read-only page after a successful save.
						if(EditSave()!=-1)//执行成功，返回信息页
						{
							JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].location=\"adjustprice_main_downShow.aspx?strNumber=" + Server.UrlEncode(ViewState["strNumber"].ToString()) + "\"");
						}
						break;
				}
			}
		}

		/// <summary>
		/// Binds theDTable, then walks every cell: cells outside columns 6 and 7 are tinted, and
		/// those two are replaced by raw HTML inputs named "Name{row}Row{col}", so row 2's price
		/// box is "Name2Row6". DataGridPro_TOtable reads Request.Form by these exact names. The
		/// boxes show 单价1 and 金额1, which hold the pending edits, while 单价 and 金额 keep the stored
		/// values for the comparison in EditSave.
		/// </summary>
		private void DataGridPro_Text()
		{
			ShowDataGrid(theDTable);
			string strName="";
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				for(int j=0;j<DataGridPro1.theDataGrid.Columns.Count;j++)
				{
					strName="Name"+i.ToString()+"Row"+j.ToString();	
					if(j!=6&&j!=7)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].BackColor=Color.LightBlue;	
					}			
					if(j==6)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\" onchange=\"DataGridPro_onchange('')\">",strName,theDTable.Rows[i]["单价1"].ToString());
					}
					if(j==7)
					{
						DataGridPro1.theDataGrid.Items[i].Cells[j].Text=string.Format("<INPUT name=\"{0}\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none; WIDTH: 100%; HEIGHT: 15px; TEXT-ALIGN: right\" value=\"{1}\"  type=\"text\"  onchange=\"DataGridPro_onchange('')\">",strName,theDTable.Rows[i]["金额1"].ToString());
					}
				}
			}
		}




		/// <summary>
		/// 初始化DataGridPro
		/// </summary>
		private void DataGridPro_Init(string strID)
		{
			// Replaces the header names set in Init with qualified SQL expressions; column 0 is
			// aliased 序号 but is overwritten with a running number by ShowDataGrid.
			strShowFileds[0]="仓储库存_调整子表.采购订单行号 as 序号";
			strShowFileds[1]="仓储库存_调整子表.物料编号";
			strShowFileds[2]="仓储库存_调整子表.库存单位";
			strShowFileds[3]="仓储库存_调整子表.调入仓库 as  仓库编号";
			strShowFileds[4]="仓储库存_调整子表.批次编号  as  批号";
			strShowFileds[5]="仓储库存_调整子表.数量  as  调整数量";
			strShowFileds[6]="仓储库存_调整子表.单价";
			strShowFileds[7]="仓储库存_调整子表.金额";
			strShowFileds[8]="物料档案_数量档案.辅助单位";
			strShowFileds[9]="仓储库存_调整子表.辅助量";


			string strSql;
			strSql="select  " + strShowFileds[0] ;
			int i;
			// GetUpperBound(0) is 9 for the ten-element array, so elements 1 to 9 are appended
			// after element 0.
			for(i=1;i<=strShowFileds.GetUpperBound(0);i++)
			{
				strSql =strSql+ "," + strShowFileds[i];
			}
			// 单价1 and 金额1 are second copies of price and amount that receive the user's edits;
			// 单据编号 and 行号 identify each line in the UPDATE in EditSave.
			strSql=strSql+",仓储库存_调整子表.单价 as 单价1 ,仓储库存_调整子表.金额 as 金额1,仓储库存_调整子表.单据编号,仓储库存_调整子表.行号  from  仓储库存_调整子表 left " +
				" outer join  物料档案_数量档案 on (仓储库存_调整子表.物料编号=物料档案_数量档案.物料编号)  " +
				" where  仓储库存_调整子表.业务编号='ADJI' and  仓储库存_调整子表.单据编号='" + strID.Replace("'","''") + "'";
			

			DBZenberia mydb=new DBZenberia();
			mydb.ExecuteSelectCommand(strSql,"仓储库存_调整子表");
				

			// Storing the table in ViewState lets postbacks restore it without querying again.
			ViewState["theDTable"]=mydb.theDataSet.Tables["仓储库存_调整子表"];
			theDTable=mydb.theDataSet.Tables["仓储库存_调整子表"];
		}


		/// <summary>
		/// 将输入框的值赋传给Table
		/// </summary>
		private void DataGridPro_TOtable()
		{
			// No table is stored when the first request had no strNumber, so there is nothing to
			// update.
			if(ViewState["theDTable"]==null)
			{
				return;
			}
			theDTable=(System.Data.DataTable)ViewState["theDTable"];
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				if(Request.Form["Name"+i.ToString()+"Row6"]!="")
				{
					try
					{
						// Zero is stored as DBNull, which is the same as a blank input, so a value
						// of 0 is never treated as a change. If the text cannot be converted, the
						// value is cleared and the user gets a message naming the row.
						theDTable.Rows[i]["单价1"]=Convert.ToDouble(Request.Form["Name"+i.ToString()+"Row6"]);
						if(theDTable.Rows[i]["单价1"].ToString()=="0")
						{
							theDTable.Rows[i]["单价1"]=System.DBNull.Value;
						}
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行单价类型出错，请重新输入！");
						theDTable.Rows[i]["单价1"]=System.DBNull.Value;
					}		
				}
				else
				{
					// A blank box clears the edit, so EditSave sees no change for this field.
					theDTable.Rows[i]["单价1"]=System.DBNull.Value;
				}
				if(Request.Form["Name"+i.ToString()+"Row7"]!="")
				{
					try
					{
						theDTable.Rows[i]["金额1"]=Convert.ToDouble(Request.Form["Name"+i.ToString()+"Row7"]);
						if(theDTable.Rows[i]["金额1"].ToString()=="0")
						{
							theDTable.Rows[i]["金额1"]=System.DBNull.Value;
						}
					}
					catch
					{
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行金额类型出错，请重新输入！");
						theDTable.Rows[i]["金额1"]=System.DBNull.Value;
					}		
				}
				else
				{
					theDTable.Rows[i]["金额1"]=System.DBNull.Value;
				}
			}

		}

		/// <summary>
		/// 将数据绑定
		/// </summary>
		/// <param name="DT"></param>
		private void ShowDataGrid(DataTable DT)
		{
			// Column 0 is overwritten with a 1-based sequence, so three rows show 1, 2, 3; lines
			// are matched for saving by 行号, not by this column.
			for(int i=1;i<=DT.Rows.Count;i++)
			{
				DT.Rows[i-1][0]=i;
			}

			DataGridPro1.DataSource=DT;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// 将修改的信息保存到数据库中
		/// </summary>
		/// <returns></returns>
		private int EditSave()
		{		
			// Stays 0 unless some line's update throws, in which case it becomes -1.
			int result=0;
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=sqlConnection1;
			// One connection is opened for all lines and closed after the loop.
			sqlConnection1.Open();
			for(int i=0;i<theDTable.Rows.Count;i++)
			{	
				// A zero quantity becomes DBNull, so the steps below treat it as missing and never
				// divide by zero.
				theDTable.Rows[i]["调整数量"]=theDTable.Rows[i]["调整数量"].ToString()=="0"?System.DBNull.Value:theDTable.Rows[i]["调整数量"];
				myCommand.CommandText="";
				myCommand.Parameters.Clear();
				object price=null;
				object amount=null;
				//修改单价	
				if(theDTable.Rows[i]["单价"].ToString()!=theDTable.Rows[i]["单价1"].ToString()&&theDTable.Rows[i]["单价1"].ToString()!="")
				{
					price=theDTable.Rows[i]["单价1"];
					amount=theDTable.Rows[i]["调整数量"].ToString()==""?(object)System.DBNull.Value:(object)((double)theDTable.Rows[i]["单价1"]*(double)theDTable.Rows[i]["调整数量"]);
				}
				else if(theDTable.Rows[i]["金额"].ToString()!=theDTable.Rows[i]["金额1"].ToString()&&theDTable.Rows[i]["金额1"].ToString()!="")
				{
					// Otherwise an amount edit gives the price as amount ÷ quantity, e.g. 10 ÷ 4 =
					// 2.5; with no quantity the stored price is kept. If both fields were edited,
					// only the price branch runs.
					price=theDTable.Rows[i]["调整数量"].ToString()==""?theDTable.Rows[i]["单价"]:(object)((double)theDTable.Rows[i]["金额1"]/(double)theDTable.Rows[i]["调整数量"]);
					amount=theDTable.Rows[i]["金额1"];
				}
				// price stays null when neither branch applies, which leaves CommandText empty and
				// skips the line.
				if(price!=null)
				{
					// The same price goes into 单价 and 货运单价, and the same amount into 金额 and 票据金额.
					myCommand.CommandText="update  仓储库存_调整子表  set  单价=@price,货运单价=@price,金额=@amount,票据金额=@amount  where  业务编号='ADJI'  and 单据编号=@number  and 行号=@line";
					myCommand.Parameters.Add(new SqlParameter("@price",price));
					myCommand.Parameters.Add(new SqlParameter("@amount",amount));
					myCommand.Parameters.Add(new SqlParameter("@number",theDTable.Rows[i]["单据编号"].ToString()));
					// A blank 行号 is sent as 0.
					myCommand.Parameters.Add(new SqlParameter("@line",theDTable.Rows[i]["行号"].ToString()==""?(object)0:theDTable.Rows[i]["行号"]));
				}
				if(myCommand.CommandText!="")
				{
					try
					{
						// A failure on one line is recorded, so the remaining lines are still
						// updated.
						myCommand.ExecuteNonQuery();
					}
					catch
					{
						result=-1;
						JSUtil.Alert(this,"第"+Convert.ToString(i+1)+"行保存出错，请重新输入！");
					}
				}
			}

			sqlConnection1.Close();

			return result;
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
			this.Init += new System.EventHandler(this.adjustprice_main_downEdit_Init);

		}
		#endregion

		/// <summary>
		/// Runs before Page_Load on every request, postbacks included. It adds ten BoundColumns
		/// whose DataField names must match the aliases selected in DataGridPro_Init, and it
		/// allocates strShowFileds for that method.
		/// </summary>
		private void adjustprice_main_downEdit_Init(object sender, System.EventArgs e)
		{
			//初始化DataGridPro
			DataGridPro1.bAllowSelection=false;			
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;//表格布局
			// A page size of 10000 keeps a document's lines on a single page unless it has more
			// lines than that.
			DataGridPro1.PageSize=10000;//设置每页的行数

			// Ten widths, one for each column added below, in the same order.
			DataGridPro1.szColumnsWidth="32,100,60,70,70,60,60,60,60,70";

			strShowFileds=new string[10];
			strShowFileds[0]="序号";
			strShowFileds[1]="物料编号";
			strShowFileds[2]="库存单位";
			strShowFileds[3]="仓库编号";
			strShowFileds[4]="批号";
			strShowFileds[5]="调整数量";
			strShowFileds[6]="单价";
			strShowFileds[7]="金额";
			strShowFileds[8]="辅助单位";
			strShowFileds[9]="辅助量";
		

			for(int i=0;i<=strShowFileds.GetUpperBound(0);i++)
			{
				BoundColumn bdc=new BoundColumn();
				bdc.HeaderText=strShowFileds[i];
				bdc.DataField=strShowFileds[i];
				DataGridPro1.theDataGrid.Columns.Add(bdc);
			}
		}

		/// <summary>
		/// Built from the BrametraSqlConnectionString app setting; only EditSave uses it.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1=new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
	}
}
