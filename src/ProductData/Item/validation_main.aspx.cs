/*
 * Results frame for the material checks: it lists the rows of 物料档案_基本档案 that fail the check chosen
 * in the top frame and reports their count in Label1. The Init handler runs first. On the first
 * request it stores the table's column names in the session; on every request it rebuilds the grid
 * columns from Session["ShowFields"] and maps Session["Value"] to L. Page_Load then runs the
 * command named in Session["Event"] (ShowAll, Print or Output) and clears it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.ProductData.Item
{
	public class validation_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// Holds the selected check, 1 to 3. It stays 0 when Session["Value"] holds anything else,
		/// and ShowAll builds a FROM clause only for 1 to 3.
		/// </summary>
		protected int L;
		protected SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();	
			}
			//正常初始化界面

			if(this.Page.IsPostBack==false)
			{
				UIUtil.ResetDataGridColumnWidth(this.DataGridPro1,353);

			}

			//特殊事件处理
			if (Session["Event"]!=null)
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						ShowAll(this.L) ;
						Session["Event"]=null;
						break;
					case "Print":

						this.Print(this.DataGridPro1.theDataGrid);
						Session["Event"]=null;
						break;
					case "Output":
						this.Output();
						Session["Event"]=null;
						break;
					default:
						break;
				}
			}
		}

		private void ShowAll(int L)
		{
			SqlCommand sqlCommand=new SqlCommand();
			sqlCommand.Connection=this.sqlConnection1;
			SqlDataReader sqlDataReader;

			string strSqlCondition="";
			string[]strFields=(string[])Session["ShowFields"];

		    // L=1 finds purchased items ('P') whose control record has no first supplier. L=2
		    // finds items whose control record lacks a planning method. L=3 finds items never used
		    // as a child in 产品结构_结构文件.
		    if(this.L==1)
			{
			  strSqlCondition=" from 物料档案_基本档案 where  物料编号 in (select 物料编号 from  物料档案_控制档案  where 第一供应商=''"+" or "+" 第一供应商 is null ) and "+" 购制 = 'P' ";	
			}
			if(this.L==2)
			{
				strSqlCondition="  from 物料档案_基本档案 "+"  where 物料编号 in (select 物料编号 from 物料档案_控制档案 "+" where 计划方法=''"+"  or "+"计划方法 is null)";
			}
			if(this.L==3)
			{
				strSqlCondition="  From 物料档案_基本档案 Where 物料编号 not  In  ( select Distinct 子项编号  From 产品结构_结构文件)";
			}
			sqlConnection1.Open();
			// The count and the row query share the same condition, so the number in the label
			// matches the rows bound below.
			sqlCommand.CommandText="select count(1)  "+strSqlCondition;
			int count=(int) sqlCommand.ExecuteScalar();

			if(this.L==1)
			{
				Label1.Text="当物料档案_基本档案中的购制为\""+"采购"+"\""+"时物料档案_控制档案中有"+count.ToString()+"条第一供应商为空记录(两表物料编号相等）";
			}
			if(this.L==2)
			{
				Label1.Text="当物料档案_控制档案中计划方法为\"空\""+"时物料档案_基本档案中有"+count.ToString()+"条记录(两表物料编号相等）";
			}

			if(this.L==3)
			{
				Label1.Text="物料档案_控制档案中的物料编号不在产品结构_结构文件的子项编号中的有"+count.ToString()+"条记录(两表物料编号相等）";
			}
			//================================general sql

			sqlCommand.CommandText="select "+strFields[0];
			for(int i=1;i<=strFields.GetUpperBound(0);i++)
			{
				sqlCommand.CommandText=sqlCommand.CommandText+","+strFields[i];
			}
			sqlCommand.CommandText=sqlCommand.CommandText+strSqlCondition;
			//================================sorting
			if(Session["OrderField"]!=null&&IsKnownOrderField(Session["OrderField"].ToString()))
			{
				// The sort text comes from the session, so it is appended only after
				// IsKnownOrderField has accepted each part of it.
				sqlCommand.CommandText=sqlCommand.CommandText+"order by  "+Session["OrderField"];
			}

			//=========================execute
			sqlDataReader=sqlCommand.ExecuteReader();
			this.ShowDataGrid(sqlDataReader);
			sqlDataReader.Close();
			this.sqlConnection1.Close();

		}

		private void ShowDataGrid(SqlDataReader dataReader)
		{
			DataGridPro1.DataSource=dataReader;
			DataGridPro1.DataBind();
		}

		/// <summary>
		/// Accepts a comma-separated list of column names, each optionally ending in asc or desc
		/// and optionally bracketed. For example, "[规格] DESC, 物料编号" reduces to 规格 and 物料编号, and the
		/// result is true only if both are in Session["AllFields"]. A missing field list or blank
		/// input gives false.
		/// </summary>
		private bool IsKnownOrderField(string orderField)
		{
			string[]allFields=(string[])Session["AllFields"];
			if(allFields==null||orderField.Trim()=="")
			{
				return false;
			}
			string[]parts=orderField.Split(',');
			for(int i=0;i<parts.Length;i++)
			{
				string part=parts[i].Trim();
				string lower=part.ToLower();
				if(lower.EndsWith(" desc"))
				{
					part=part.Substring(0,part.Length-5).Trim();
				}
				else if(lower.EndsWith(" asc"))
				{
					part=part.Substring(0,part.Length-4).Trim();
				}
				// Requiring a length above 2 keeps "[]" itself from being stripped to an empty
				// name.
				if(part.Length>2&&part.StartsWith("[")&&part.EndsWith("]"))
				{
					part=part.Substring(1,part.Length-2);
				}
				if(Array.IndexOf(allFields,part)<0)
				{
					return false;
				}
			}
			return true;
		}


		/// <summary>
		/// Hands the grid's contents to the output page through Session["dtOutputSrc"]. It then
		/// writes a script that opens that page in a modal dialog inside Frame.aspx.
		/// </summary>
		private void Output()
		{
			//准备数据表
			DataTable dataTable=this.DataGridPro1.GenSourceTable();
			dataTable.TableName="物料档案_基本档案";
			Session["dtOutputSrc"]=dataTable;

			//弹出输出窗口
			string s="<script language=javascript>";
			s=s+"window.showModalDialog(\"/brametra/CommonPage/Frame.aspx?sTitle="+Server.UrlEncode("数据输出")+"&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300pxgffggffgfdddff;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			s=s+"</script>";
			Response.Write(s);
		}

		private void Print(System.Web.UI.WebControls.DataGrid theDataGrid)
		{
			string s="<script language=javascript>";

			DataGridColumn column;
			// The array is sized for all columns but filled only with visible ones, and Join over
			// 0..colCounter drops the unused slots. With three columns and the middle one hidden,
			// two quoted entries are joined by "+", forming one JavaScript string expression.
			string[]strCols=new string[theDataGrid.Columns.Count];
			int colCounter=0;
			for(int i=0;i<theDataGrid.Columns.Count;i++)
			{
				column=theDataGrid.Columns[i];
				if(column.Visible==false)
				{
					continue;
				}
				strCols[colCounter]="\"<col colKey='"+column.HeaderText+"' colWidth='100' colSelect='block'/>\"";
				colCounter++;
			} 
			string strCols2=String.Join("+",strCols,0,colCounter);

			s=s+"SetColWidth="+strCols2+";\n";
			s=s+"title1=\"物料档案_基本档案\";\n";
			s=s+"Print(\"物料档案_基本档案\");";
			s=s+"</script>";
			// Registered under the key "_print", so the script is emitted only once per page.
			RegisterStartupScript("_print",s);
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
			this.Init += new System.EventHandler(this.validation_main_Init);

		}
		#endregion

		private void validation_main_Init(object sender, System.EventArgs e)
		{
			if(this.Page.IsPostBack==false)
			{
				DataGridPro1.Top=25;
				DataGridPro1.Height=0;
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Bottom;
				//将session中的信息移除,选择第几项移除
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				Session.Remove("ShowFields");

				string[]strFields;//获取所有字段
				this.GetFields(out strFields," 物料档案_基本档案"); 

				//将信息保存在Session中
				Session.Add("AllFields",strFields); 
				// KeyField is the first name returned, which is the table's second column, because
				// GetFields skips the first.
				Session.Add("KeyField",strFields[0]); 
				Session.Add("ShowFields",strFields); 
				Session.Add("NoOrderFields"," {*"+strFields[strFields.GetUpperBound(0)]+"*}  ");
			}

	
			//根据字段列表动态生成dataGrid的列
			BoundColumn boundColumn;
			// Rebuilt on every request because dynamically added columns are not kept across
			// postbacks.
			string[]strFields1=(string[])Session["ShowFields"];
			for(int i=0;i<=strFields1.GetUpperBound(0);i++)
			{
				boundColumn=new BoundColumn();
				boundColumn.HeaderText=strFields1[i];
				boundColumn.DataField=strFields1[i];
				DataGridPro1.theDataGrid.Columns.Add(boundColumn);  
			}


			if (Session["Value"]!=null)
			{
				switch (Session["Value"].ToString())
				{
					case "1":
						this.L=1;
						break;
					case "2":
						this.L=2;
						break;
					case "3":
						this.L=3;
						break;
					default:
						break;
				}
			}

		}

		private void GetFields(out string[]sz,string tableName)
		{
			SqlCommand sqlCommand=new SqlCommand();
			sqlCommand.Connection=this.sqlConnection1;
			// "top 0" returns only the schema, with no rows. Column 0 is skipped, so a table with
			// 10 columns yields 9 names, with sz[0] taken from column 1.
			sqlCommand.CommandText="select  top 0 * from  "+tableName;
			this.sqlConnection1.Open();
			SqlDataReader reader=sqlCommand.ExecuteReader();
			sz=new string[reader.FieldCount-1];
			for(int i=1;i<reader.FieldCount;i++)
			{
				sz[i-1]=reader.GetName(i);
			}
			reader.Close();
			this.sqlConnection1.Close();
		}

	}
}
