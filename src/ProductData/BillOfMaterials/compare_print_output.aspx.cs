/*
 * Rebuilds the two part trees of the compare screen and renders one of three result sets for
 * printing or export: parts in both trees, parts only under A, or parts only under B. Page_Load
 * reads Session Event and calls ShowAll_Print_Output. That method expands both trees breadth first
 * into lists without duplicates, then uses the Event suffix to pick a Get method, which fills the
 * shared dt and binds the grid. Page_Load then either registers a client print script built from
 * dt's columns or hands the grid's table to a modal output dialog. Last, it clears Event.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl ;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// compare_print_output 的摘要说明。
	/// </summary>
	public class compare_print_output : System.Web.UI.Page
	{
	
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		//实例化两个SqlConnection 对象
		System.Data .SqlClient .SqlConnection  sqlConnection1 = new System.Data .SqlClient .SqlConnection (System.Configuration .ConfigurationSettings .AppSettings ["BrametraSqlConnectionString"]);
		/// <summary>
		/// Each connection is opened and closed around one query; the A walk and all three Get
		/// methods use sqlConnection1, and the B walk uses sqlConnection2.
		/// </summary>
		System.Data .SqlClient .SqlConnection  sqlConnection2 = new System.Data .SqlClient .SqlConnection (System.Configuration .ConfigurationSettings .AppSettings ["BrametraSqlConnectionString"]);
		//实例化DataTable 数据表，并示例话DataRow对象 
		System.Data .DataTable  dt = new System.Data .DataTable ();
		/// <summary>
		/// dt is this request's single result table: a Get method gives it columns and rows,
		/// ShowDataGrid binds it and Print reads its columns; dr is reused for each new row.
		/// </summary>
		System.Data.DataRow dr;

		/// <summary>
		/// Read positions into arrListA and arrListB; any entry before a position has already been
		/// expanded.
		/// </summary>
		private int iLenghtA = 0;
		private int iLenghtB = 0;//物料清单的层次
		/// <summary>
		/// Distinct child part numbers under A and under B in discovery order; a part appears at
		/// most once in each list.
		/// </summary>
		ArrayList arrListA = new ArrayList ();
		ArrayList arrListB =  new ArrayList ();
		
		#region 显示DataGrid
		private void ShowDataGrid()
		{
			DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAutoGenerateColumns = true;
			DataGridPro1.bAllowSelection = false; //禁止显示选择列
			DataGridPro1.DataSource = dt;     //注意这里的数据表要换成新的		
			DataGridPro1.DataBind();
		}

		#endregion


		#region 计算物料A,B的每层物料的集合         

		/// <summary>
		/// Breadth-first expansion: children not yet listed are appended and the next unread
		/// entry is expanded in turn. A repeated part is listed and expanded only once, so a
		/// cycle ends.
		/// </summary>
		private void Reduce_materielA (string strMaterielA)
		{
			// Example: R has children X and Y, and X has child R. The list becomes X, Y; expanding
			// X adds R, Y adds nothing, and expanding R finds X and Y already listed. The position
			// then equals the count of 3, so the loop ends.
			while (strMaterielA != null)
			{
			
		     //首先获取子项部件
			SqlCommand SqlComm3=new SqlCommand();
			SqlComm3.CommandText ="SELECT  子项编号 FROM\t产品结构_结构文件  WHERE  父项编号=@ParentNo";
			SqlComm3.Parameters.AddWithValue ("@ParentNo", strMaterielA);

			SqlComm3.Connection =this.sqlConnection1;
			this.sqlConnection1.Open ();
			SqlDataReader dr1 = SqlComm3.ExecuteReader();
			
			while(dr1.Read()) 
			{
				string strChildA = dr1[0].ToString ().Trim ();
				// ArrayList.Contains scans the list linearly, so each child costs one pass over
				// the entries found so far.
				if (!this.arrListA.Contains (strChildA))
				{
					this.arrListA.Add (strChildA);
				}
			}
			dr1.Close ();

			this.sqlConnection1.Close ();


			strMaterielA = null;
			if(this.arrListA.Count!=0)
			{
				// One unread entry is taken per pass, and the post-increment moves the position
				// past it, so each listed part is queried exactly once.
				if (this.iLenghtA < this.arrListA.Count)
				{
					strMaterielA = this.arrListA [iLenghtA ++].ToString ().Trim ();
				}
			}
			}

		}
		
		/// <summary>
		/// Mirror of Reduce_materielA over arrListB and iLenghtB, with its queries on
		/// sqlConnection2.
		/// </summary>
		private void Reduce_materielB (string strMaterielB)
		{
			while (strMaterielB != null)
			{
			
		     //首先获取子项部件
			SqlCommand SqlComm4=new SqlCommand();
			SqlComm4.CommandText ="SELECT  子项编号 FROM\t产品结构_结构文件  WHERE  父项编号=@ParentNo";
			SqlComm4.Parameters.AddWithValue ("@ParentNo", strMaterielB);
			

			SqlComm4.Connection =this.sqlConnection2;
			this.sqlConnection2.Open ();
			SqlDataReader dr2 = SqlComm4.ExecuteReader();
			
			while(dr2.Read ()) 
			{
				string strChildB = dr2[0].ToString ().Trim ();
				if (!this.arrListB.Contains (strChildB))
				{
					this.arrListB.Add (strChildB);
				}
			}
			dr2.Close ();

			this.sqlConnection2.Close ();

			strMaterielB = null;
			if(this.arrListB.Count!=0)
			{
				if (this.iLenghtB < this.arrListB.Count)
				{
					strMaterielB = this.arrListB [iLenghtB ++].ToString ().Trim ();
				}
			}
			}

		}

		#endregion

		#region 获得两种物料共用的公用物料/物料A的独有物料/物料B的独有物料的方法

		/// <summary>
		/// Columns are added to dt here, so only one Get method can run per request;
		/// ShowAll_Print_Output ensures this because the three Event pairs it tests are distinct.
		/// dt.Clear removes rows only.
		/// </summary>
		private void Get_Public_Used()
		{
			//首先清除表的内容
			dt.Clear ();
			//在这里接受字段，绑定数据
			if(Session ["ShowFields_compare"]==null)
			{
				JSUtil.Alert (this ,"显示字段为空！");
				return;
			}
			string [] sField = (string[])Session ["ShowFields_compare"];
			for (int j = 0; j<sField.Length; j++)
			{
				dt.Columns.Add(new System.Data.DataColumn (sField [j].ToString ().Trim () , typeof(string)) );
			}


			for (int i = 0 ; i < this.arrListA .Count; i ++)
			{

				// Both lists have no duplicates, so each shared part gives at most one row.
				if (this.arrListB.Contains ( this.arrListA [i].ToString ().Trim ()))
				{

					SqlCommand objCommand =new SqlCommand();
					// The select list order matches the table's column order, so values copy by
					// position.
					objCommand.CommandText ="select "+ sField[0];
					for (int h = 1; h <= sField.GetUpperBound(0); h++)
					{
						objCommand.CommandText =objCommand.CommandText+","+ sField[h];
					}
					objCommand.CommandText = objCommand.CommandText+"  from  物料档案_基本档案  where 物料编号=@MaterielNo";
					objCommand.Parameters.AddWithValue ("@MaterielNo", this.arrListA [i].ToString ().Trim ());
					objCommand.Connection =this.sqlConnection1;
					this.sqlConnection1.Open();
					
					SqlDataReader myReader=objCommand.ExecuteReader();
					if (myReader.Read())           
					{
						dr =dt.NewRow();
						for(int k=0;k<sField .Length ;k++)
						{
							dr[k]=myReader [k] .ToString ().Trim ();
						}
						dt.Rows.Add (dr);    //依次render               
					}
					myReader.Close();
					
					this.sqlConnection1.Close();
				}
			}
			ShowDataGrid();
		}

		/// <summary>
		/// Parts under A that never occur under B, looked up and bound the same way as in
		/// Get_Public_Used.
		/// </summary>
		private void Get_Commissioner_StuffA()
		{

			//首先清除表的内容
			dt.Clear ();
			//在这里接受字段，绑定数据
			if(Session ["ShowFields_compare"]==null)
			{
				JSUtil.Alert (this ,"显示字段为空！");
				return;
			}
			string [] sField = (string[])Session ["ShowFields_compare"];
			for (int j = 0; j<sField.Length; j++)
			{
				dt.Columns.Add(new System.Data.DataColumn (sField [j].ToString ().Trim () , typeof(string)) );
			}


			for (int i = 0 ; i < this.arrListA .Count; i ++)
			{

				// The trimmed number is tested against the whole B list, at any depth.
				if (!this.arrListB.Contains ( this.arrListA [i].ToString ().Trim ()))
				{

					SqlCommand objCommand =new SqlCommand();
					objCommand.CommandText ="select "+ sField[0];
					for (int h = 1; h <= sField.GetUpperBound(0); h++)
					{
						objCommand.CommandText =objCommand.CommandText+","+ sField[h];
					}
					objCommand.CommandText = objCommand.CommandText+"  from  物料档案_基本档案  where 物料编号=@MaterielNo";
					objCommand.Parameters.AddWithValue ("@MaterielNo", this.arrListA [i].ToString ().Trim ());
					objCommand.Connection =this.sqlConnection1;
					this.sqlConnection1.Open();
					
					SqlDataReader myReader=objCommand.ExecuteReader();
					if (myReader.Read())           
					{
						dr =dt.NewRow();
						for(int k=0;k<sField .Length ;k++)
						{
							dr[k]=myReader [k] .ToString ().Trim ();
						}
						dt.Rows.Add (dr);    //依次render               
					}
					myReader.Close();
					
					this.sqlConnection1.Close();
				}
			}
			ShowDataGrid();
		}

		/// <summary>
		/// Parts under B that never occur under A; it walks arrListB, so rows follow B's discovery
		/// order.
		/// </summary>
		private void Get_Commissioner_StuffB()
		{

			//首先清除表的内容
			dt.Clear ();
			//在这里接受字段，绑定数据
			if(Session ["ShowFields_compare"]==null)
			{
				JSUtil.Alert (this ,"显示字段为空！");
				return;
			}
			string [] sField = (string[])Session ["ShowFields_compare"];
			for (int j = 0; j<sField.Length; j++)
			{
				dt.Columns.Add(new System.Data.DataColumn (sField [j].ToString ().Trim () , typeof(string)) );
			}


			for (int i = 0 ; i < this.arrListB .Count; i ++)
			{

				if (!this.arrListA.Contains ( this.arrListB [i].ToString ().Trim ()))
				{

					SqlCommand objCommand =new SqlCommand();
					objCommand.CommandText ="select "+ sField[0];
					for (int h = 1; h <= sField.GetUpperBound(0); h++)
					{
						objCommand.CommandText =objCommand.CommandText+","+ sField[h];
					}
					objCommand.CommandText = objCommand.CommandText+"  from  物料档案_基本档案  where 物料编号=@MaterielNo";
					objCommand.Parameters.AddWithValue ("@MaterielNo", this.arrListB [i].ToString ().Trim ());
					objCommand.Connection =this.sqlConnection1;
					this.sqlConnection1.Open();
					
					SqlDataReader myReader=objCommand.ExecuteReader();
					if (myReader.Read())           
					{
						dr =dt.NewRow();
						for(int k=0;k<sField .Length ;k++)
						{
							dr[k]=myReader [k] .ToString ().Trim ();
						}
						dt.Rows.Add (dr);    //依次render               
					}
					myReader.Close();
					
					this.sqlConnection1.Close();
				}
			}
			ShowDataGrid();
		}
		#endregion

		/// <summary>
		/// Both positions are reset before each walk. Example: Event "Print_middle" selects
		/// Get_Commissioner_StuffA, while an Event outside the six tested values expands both trees
		/// but binds nothing.
		/// </summary>
		private void ShowAll_Print_Output (string strMaterielA,string strMaterielB)
		{
			//首先存储两种物料所有的子项部分
			this.iLenghtA =0;             //注意，初始为第0层，从0开始
			this.Reduce_materielA (strMaterielA);
			this.iLenghtB = 0;
			this.Reduce_materielB (strMaterielB);

			//这里将物料档案的信息绑定
			//首先判断按下的哪一个按钮
			if (Session["Event"] !=null)
			{
				if((Session["Event"].ToString ().Trim ()=="Print_top")||(Session["Event"].ToString ().Trim ()=="Output_top"))  
				{
					this.Get_Public_Used ();
				}
				if((Session["Event"].ToString ().Trim ()=="Print_middle")||(Session["Event"].ToString ().Trim ()=="Output_middle"))
				{
					this.Get_Commissioner_StuffA ();
				}
				if((Session["Event"].ToString ().Trim ()=="Print_below")||(Session["Event"].ToString ().Trim ()=="Output_below"))
				{
					this.Get_Commissioner_StuffB ();
				}
			}
		}

		#region 事件函数
		private void Page_Load(object sender, System.EventArgs e)
		{
	
			// Column widths are set on first load only.
			if (!IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth (this.DataGridPro1,360);
			}

			// Each handled case re-expands both trees from Session CompareStuffA and
			// CompareStuffB, so both must be present. Print cases then read dt's columns, Output
			// cases read the bound grid, and each case clears Event afterward; unknown values stay
			// untouched.
			if (Session["Event"] != null)
			{

				switch (Session["Event"].ToString().Trim())
				{
					case "Print_top":
						ShowAll_Print_Output(Session["CompareStuffA"].ToString().Trim (),Session["CompareStuffB"].ToString().Trim ());
						this.Print (this.dt);
						Session["Event"]=null;
						break;
					case "Print_middle":
						ShowAll_Print_Output(Session["CompareStuffA"].ToString().Trim (),Session["CompareStuffB"].ToString().Trim ());
						this.Print (this.dt);
						Session["Event"]=null;
						break;
					case "Print_below":
						ShowAll_Print_Output(Session["CompareStuffA"].ToString().Trim (),Session["CompareStuffB"].ToString().Trim ());
						this.Print (this.dt);
						Session["Event"]=null;
						break;
					case "Output_top":
						ShowAll_Print_Output(Session["CompareStuffA"].ToString().Trim (),Session["CompareStuffB"].ToString().Trim ());
						this.Output ();
						Session["Event"]=null;
						break;
					case "Output_middle":
						ShowAll_Print_Output(Session["CompareStuffA"].ToString().Trim (),Session["CompareStuffB"].ToString().Trim ());
						this.Output ();
						Session["Event"]=null;
						break;
					case "Output_below":
						ShowAll_Print_Output(Session["CompareStuffA"].ToString().Trim (),Session["CompareStuffB"].ToString().Trim ());
						this.Output ();
						Session["Event"]=null;
						break;
				}
				
			}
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

		}
		#endregion

		//导出
		private void Output()
		{			
			
			// The grid's table is renamed and stored in Session under dtOutputSrc, and only then
			// is the script written that opens the modal Frame.aspx dialog with Output.aspx as its
			// source.
			DataTable tb=this.DataGridPro1.GenSourceTable ();
			tb.TableName="产品结构_结构文件";
			Session["dtOutputSrc"] = tb;

			string S101;
			S101 = "<script language=javascript>";
			// The dialog title is URL-encoded because it travels in the query string of
			// Frame.aspx.
			S101 = S101 + "window.showModalDialog(\"../../CommonPage/Frame.aspx?sTitle=" + Server.UrlEncode ("数据输出") + "&sSrc=Output.aspx\", \"dialogArguments\", \"dialogHeight:300px;dialogWidth:500px;center:yes;unadorned:yes;resizable:yes;status:no\");";
			S101 = S101 + "</script>";
			Response.Write(S101);
		}
		
		//打印
		private void Print(DataTable theDataGrid)
		{
			// Builds one col descriptor per dt column and chains them with + into a JavaScript
			// string expression assigned to SetColWidth. Example: columns No and Name give "<col
			// colKey='No' colWidth='100' colSelect='block'/>"+"<col colKey='Name' .../>"; Caption
			// equals the column name because none is set.
			string printScript = "<script language=javascript>";
			
			DataColumn item ;                 
			string[] str = new String[theDataGrid.Columns.Count];

			// i advances with j, so Join covers every column.
			int i = 0;
			for(int j=0; j<theDataGrid.Columns.Count; j++)
			{
				item=theDataGrid.Columns[j];
				str[i++] = "\"<col colKey='" + item.Caption + "' colWidth='100' colSelect='block'/>\"";
			}
			string s = String.Join("+", str, 0, i);
			printScript = printScript + "SetColWidth=" + s + ";\n";
			printScript = printScript + "title1=\"产品结构_结构文件\";\n";
			printScript = printScript + "Print(\"产品结构_结构文件\");";
			printScript = printScript + "</script>";

			// Registered as a startup script, so it runs after the form, grid included, has
			// rendered.
			this.RegisterStartupScript ("_print", printScript);
		}

	}
}
