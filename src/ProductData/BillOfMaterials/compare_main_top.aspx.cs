/*
 * Finds the parts that occur in both of two bills of materials and shows their archive records in
 * a grid. When Session holds Event_Compare, Page_Load passes part numbers A and B to
 * ShowAll_Sameness, which resets the read positions and runs the two Reduce methods. Each Reduce
 * method expands one tree breadth first into its own list, opening a connection, running one query
 * and closing it for each part. Get_Public_Used then intersects the lists, loads one archive row
 * per matching entry and binds the table. The table goes into ViewState for the Filter toolbar
 * event and into Session as dt_main_top, while Search only hides grid rows. compare_main_top_Init
 * runs first and seeds the field lists in Session.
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
	/// compare_main_top 的摘要说明。
	/// </summary>
	public class compare_main_top : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Web.UI.WebControls.Button Button1;
		/// <summary>
		/// Belongs to one page instance, so each request has its own list; each call of
		/// Get_Public_Used appends to it.
		/// </summary>
		private ArrayList arrList_Public = new ArrayList ();		//存放本次比较的公用物料。

		/// <summary>
		/// Both connections use the same app setting and are opened and closed around each query,
		/// so neither stays open between calls; the A walk and Get_Public_Used use sqlConnection1,
		/// and the B walk uses sqlConnection2.
		/// </summary>
		System.Data .SqlClient .SqlConnection  sqlConnection1 = new System.Data .SqlClient .SqlConnection (System.Configuration .ConfigurationSettings .AppSettings ["BrametraSqlConnectionString"]);

		System.Data .SqlClient .SqlConnection  sqlConnection2 = new System.Data .SqlClient .SqlConnection (System.Configuration .ConfigurationSettings .AppSettings ["BrametraSqlConnectionString"]);

		/// <summary>
		/// Read positions into the two lists during the walk; entries before a position count as
		/// already expanded, so ShowAll_Sameness sets both to zero before each walk.
		/// </summary>
		private int iCountA = 0;
		private int iCountB = 0;//物料清单的层次
		/// <summary>
		/// Hold every child found under A and under B in discovery order, with repeats when a part
		/// sits under more than one parent; a root is added only when it comes back as a
		/// descendant's child.
		/// </summary>
		ArrayList arrList_MaterielA = new ArrayList ();
		ArrayList arrList_MaterielB =  new ArrayList ();
		/// <summary>
		/// Shared scratch row and the view that ShowDataGrid binds; Get_Public_Used sets dv before
		/// it calls ShowDataGrid.
		/// </summary>
		System.Data.DataRow dr;
		System.Data.DataView dv;
		#region 显示DataGrid
		private void ShowDataGrid()
		{
			
			DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAutoGenerateColumns = true;
			DataGridPro1.bAllowSelection = false; //禁止显示选择列
			DataGridPro1.DataSource = dv;     //注意这里的数据表要换成新的		
			DataGridPro1.DataBind();
		}

		#endregion


		#region 计算物料A,B的每层物料的集合         //防止程序崩溃，开始就先用数组存起来

		/// <summary>
		/// Walks the parts tree breadth first: arrList_MaterielA doubles as the queue and the
		/// result, and iCountA is the read position. Each pass of the loop adds the children of one
		/// part, then moves on to the next unread entry, so no call stack builds up.
		/// </summary>
		private void Reduce_materielA (string strMaterielA)
		{
			// Keeps the starting part so RepeatsAncestor can spot a child that leads back to it.
			string strRootA = strMaterielA;
			ArrayList arrParentA = new ArrayList ();	//每个条目的父项位置，-1 表示根
			// Gives any entries already in the list a parent of -1, so arrParentA stays the same
			// length as the list and one index names the same entry in both.
			for (int p = 0; p < this.arrList_MaterielA.Count; p++)
			{
				arrParentA.Add (-1);
			}
			// -1 marks children of the root; afterwards this holds the list index of the part
			// being expanded, which is recorded as the parent of each child it returns.
			int iParentA = -1;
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
				// Child and parent position are appended together to keep the lists aligned.
				// Example: root R with children X and Y stores X and Y with parent -1; expanding X
				// at index 0 returns R, which is stored with parent 0.
				this.arrList_MaterielA.Add (dr1[0].ToString ().Trim ());
				arrParentA.Add (iParentA);
			}
			dr1.Close ();

			this.sqlConnection1.Close ();


			// Stops once iCountA reaches the end of the list. A part that appears under several
			// parents is queued and expanded once per appearance; an entry that repeats one of
			// its own ancestors is not expanded again.
			strMaterielA = null;
			if(this.arrList_MaterielA.Count!=0)
			{
				// Continuing the example: X at index 0 expands, Y at index 1 finds nothing, and R
				// at index 2 equals the root and is skipped; iCountA is then 3, equal to Count, so
				// strMaterielA stays null and the outer loop ends.
				while (strMaterielA == null && this.iCountA < this.arrList_MaterielA.Count)
				{
					// iCountA is incremented before the next pass runs, so every entry is
					// read exactly once, in insertion order.
					iParentA = this.iCountA ++;
					if (!RepeatsAncestor (this.arrList_MaterielA, arrParentA, iParentA, strRootA))
					{
						strMaterielA = this.arrList_MaterielA [iParentA].ToString ().Trim ();
					}
				}
			}
			}

		}
		
		/// <summary>
		/// Same breadth-first walk as Reduce_materielA, but over arrList_MaterielB, iCountB and
		/// arrParentB, with its queries on sqlConnection2.
		/// </summary>
		private void Reduce_materielB (string strMaterielB)
		{
			string strRootB = strMaterielB;
			ArrayList arrParentB = new ArrayList ();	//每个条目的父项位置，-1 表示根
			for (int p = 0; p < this.arrList_MaterielB.Count; p++)
			{
				arrParentB.Add (-1);
			}
			int iParentB = -1;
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
				this.arrList_MaterielB.Add (dr2[0].ToString ().Trim ());
				arrParentB.Add (iParentB);
			}
			dr2.Close ();

			this.sqlConnection2.Close ();

			// Clearing the current part first makes the walk end when no unread entry is left or
			// every remaining one loops back.
			strMaterielB = null;
			if(this.arrList_MaterielB.Count!=0)
			{
				while (strMaterielB == null && this.iCountB < this.arrList_MaterielB.Count)
				{
					iParentB = this.iCountB ++;
					if (!RepeatsAncestor (this.arrList_MaterielB, arrParentB, iParentB, strRootB))
					{
						strMaterielB = this.arrList_MaterielB [iParentB].ToString ().Trim ();
					}
				}
			}
			}

		}

		#endregion

		/// <summary>
		/// True when the entry at index repeats the root or one of its own ancestors, which means
		/// the structure table loops back on itself there.
		/// </summary>
		private static bool RepeatsAncestor (ArrayList arrList, ArrayList arrParent, int index, string strRoot)
		{
			// The comparison uses trimmed text, which matches how entries were stored.
			string strPart = arrList [index].ToString ().Trim ();
			if (strPart == strRoot.Trim ())
			{
				return true;
			}
			// Follows parent positions upward until it reaches the -1 of a root child. Example:
			// with parents [-1, -1, 0], index 2 checks entry 0, then stops at -1.
			for (int p = (int) arrParent [index]; p >= 0; p = (int) arrParent [p])
			{
				if (arrList [p].ToString ().Trim () == strPart)
				{
					return true;
				}
			}
			return false;
		}

		#region 获得两种物料共用的公用物料的方法

		/// <summary>
		/// For each A entry also found in B, reads that part's archive record into one row of a
		/// table whose columns are the display fields in Session order. A part listed several times
		/// in A gives one row per occurrence, and a part with no record gives none.
		/// </summary>
		private void Get_Public_Used()
		{
			////在这里接受字段，绑定数据
			DataTable  theTable = new DataTable();
			DataGridPro1.theDataGrid .Columns .Clear ();
			theTable.Clear ();
			// Without a field list there are no columns and no select list, so the method alerts
			// and stops before any query.
			if(Session ["ShowFields_compare"]==null)
			{
				JSUtil.Alert (this ,"显示字段为空！");
				return;
			}
			string [] sField = (string[])Session ["ShowFields_compare"];
			for (int j = 0; j<sField.Length; j++)
			{
				theTable.Columns.Add(new System.Data.DataColumn (sField [j].ToString ().Trim () , typeof(string)) );
			}


			for (int i = 0 ; i < this.arrList_MaterielA .Count; i ++)
			{
				// ArrayList.Contains compares string values, so a part counts as shared when its
				// trimmed number appears anywhere in B, at any depth.
				if (this.arrList_MaterielB.Contains ( this.arrList_MaterielA [i].ToString ().Trim ()))
				{
						
					SqlCommand objCommand =new SqlCommand();
					// The select list follows sField order, so reader values copy by position into
					// the same-ordered columns. Example: fields [No, Name] give "select No,Name".
					objCommand.CommandText ="select "+ sField[0];
					for (int h = 1; h <= sField.GetUpperBound(0); h++)
					{
						objCommand.CommandText =objCommand.CommandText+","+ sField[h];
					}
					objCommand.CommandText = objCommand.CommandText+"  from  物料档案_基本档案  where 物料编号=@MaterielNo";
					objCommand.Parameters.AddWithValue ("@MaterielNo", this.arrList_MaterielA [i].ToString ().Trim ());
					objCommand.Connection =this.sqlConnection1;
					this.sqlConnection1.Open();
					
					SqlDataReader myReader=objCommand.ExecuteReader();
					// Only the first matching record is used.
					if (myReader.Read())   //一定要记得将从数据库中取出的所有字段都赋值，可能会出现后面绑定数据出错！
					{
						dr =theTable.NewRow();
						for(int k=0;k<sField .Length ;k++)
						{
							dr[k]=myReader [k] .ToString ().Trim ();
						}
						// Adds every field value of the row to arrList_Public, so each shared part
						// adds sField.Length items.
						for (int j = 0 ;j < sField.Length ; j++)
						{
							arrList_Public.Add (myReader [j].ToString ().Trim ());              //这里将公用物料都存储在数组中
						}
						theTable.Rows.Add (dr);                             //循环添加
					}
					myReader.Close();
					
					this.sqlConnection1.Close();
				}
			}

			// The table is saved before binding so that Filter can select from it on a later
			// request.
			ViewState.Add ("dt_topdt",theTable);
			Session.Add("dt_main_top",theTable);
			dv =new DataView (theTable ) ;
			ShowDataGrid();
		}
		#endregion
		
		/// <summary>
		/// Both read positions must be zero before the walks, because each Reduce method skips
		/// entries before its position.
		/// </summary>
		private void ShowAll_Sameness (string strMaterielA,string strMaterielB)
		{
			//首先存储所有的子项部分
			this.iCountA =0;             //注意，初始为第0层，从0开始
			this.Reduce_materielA (strMaterielA);
			this.iCountB = 0;
			this.Reduce_materielB (strMaterielB);

			//这里将物料档案的信息绑定
			this.Get_Public_Used ();
		}
		
		#region 事件函数
		private void Page_Load(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;   //禁止DataGridPro显示选择列，解决排序问题 

			//检验是否已经登录，否则跳去登录页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// The redirect and Response.End stop the request, so nothing below runs for a user
				// without a uid.
				Response.Redirect (Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();   
			}

			// Only on first load is the Session table dropped and the column width set; postbacks
			// keep both.
			if (!IsPostBack)
			{
				Session["dt_main_top"]=null;
				UIUtil.ResetDataGridColumnWidth (this.DataGridPro1,360);
			}

			// While Event_Compare is set, the comparison is recomputed on every request, postbacks
			// included, so CompareStuffA and CompareStuffB must be in Session.
			if (Session["Event_Compare"] !=null)           //解决按钮问题，0514
			{
				this.ShowAll_Sameness (Session["CompareStuffA"].ToString ().Trim (),Session["CompareStuffB"].ToString ().Trim ());	
			}


			// Each handled action clears Event so a later load does not repeat it; other values
			// stay in place.
			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString().Trim())
				{
					case "Setup":
						Setup();
						Session["Event"] = null;
						break;
					case "Filter":
						Filter();
						Session["Event"] = null;
						break;
					case "Search":
						ShowSearchResult();
						Session["Event"] = null;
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
			this.Init += new System.EventHandler(this.compare_main_top_Init);

		}
		#endregion
		
		#region 工具条事件 3.Setup显示字段; 4.Filter过滤; 5.Search Result查询结果;
		private void Setup()
		{
		}
		
		/// <summary>
		/// Works only from the table saved by Get_Public_Used. It copies the rows that match the
		/// EventArg filter into a fresh table with the current field columns, by position, and
		/// binds that table directly without touching dv.
		/// </summary>
		private void Filter()
		{				
			if(ViewState ["dt_topdt"]==null)
			{
				return;
			}
			string [] sField = (string[])Session ["ShowFields_compare"];
			DataTable theTable_copy = new DataTable ();
			if(Session ["ShowFields_compare"]==null)
			{
				JSUtil.Alert (this ,"显示字段为空！");
				return;
			}
			for(int x=0;x<sField.Length; x++)
			{
				theTable_copy.Columns.Add(new System.Data.DataColumn (sField [x].ToString ().Trim () , typeof(string)) );
			}
			DataTable  the_source =new DataTable ();
			the_source= (DataTable )ViewState ["dt_topdt"];

			// EventArg is passed to DataTable.Select as a filter expression, so it must be in
			// Session; an empty expression returns every row.
			DataRow [] the_select =the_source.Select (Session ["EventArg"].ToString ().Trim ());
			for (int n = 0; n < the_select .Length ; n++)
			{
				dr =theTable_copy .NewRow ();
				for(int m=0;m<sField .Length ;m++)
				{
					dr[m]=the_select [n][m];
				}
				theTable_copy .Rows .Add (dr);
			}
			DataGridPro1.Align = CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAutoGenerateColumns = true;
			DataGridPro1.bAllowSelection = false;//禁止显示选择列，解决排序问题

			DataGridPro1.DataSource = theTable_copy;     //注意这里的数据表要换成新的		
			DataGridPro1.DataBind();
		}
		
		/// <summary>
		/// Hides rows instead of rebinding: the trimmed cell texts of each row are joined, and the
		/// row stays visible when EventArg occurs in that text, case-sensitively. Example: cells
		/// "A1" and "Bolt" give "A1Bolt", which matches both "Bolt" and "1B".
		/// </summary>
		private void ShowSearchResult()
		{
			for (int i = 0; i < DataGridPro1.theDataGrid.Items.Count; i++)
			{
				string  str=null ;
				for (int x = 0; x < DataGridPro1.theDataGrid .Items [i].Cells .Count; x++)
				{	
					
					str=str+DataGridPro1.theDataGrid .Items [i].Cells[x].Text.ToString ().Trim ();
				}
			
				// str stays null only for a row with no cells, and that row is hidden.
				if(str!=null&&str.IndexOf (Session ["EventArg"].ToString ().Trim  ())>=0)
				{
					DataGridPro1.theDataGrid .Items [i].Visible =true;
				}
				else
				{
					DataGridPro1.theDataGrid .Items [i].Visible =false;
				}
			}
		}
		#endregion

		
		/// <summary>
		/// Init runs before Page_Load, so the defaults are in Session before any compare or Filter
		/// reads ShowFields_compare; they are reset only while Event_Compare is null.
		/// </summary>
		private void compare_main_top_Init(object sender, System.EventArgs e)
		{
			//此处加入去除Session
			if (Session["Event_Compare"] == null)
			{
				Session.Remove("DataGridSelection");

				Session.Remove("AllFields_compare");
				Session.Remove("ShowFields_compare");
				Session.Remove("KeyField_compare");
				Session.Remove("OrderField_compare");
				Session.Remove("NoOrderFields_compare");
				Session.Remove("DefineID");

				// One array serves as both the full and the shown field list, and its first name
				// is the key field that the setup dialog keeps shown; an empty
				// NoOrderFields_compare lets every field be offered for sorting.
				string [] str_compare = new string [16];
                str_compare[0] = "物料编号";
                str_compare[1] = "物料名称";
                str_compare[2] = "物料规格";
                str_compare[3] = "物料序号";
                str_compare[4] = "物料分类";
                str_compare[5] = "商品代码";
                str_compare[6] = "库存";
                str_compare[7] = "控制"; str_compare[8] = "购制";
                str_compare[9] = "低位代码"; str_compare[10] = "帐本号";
				str_compare[11] = "帐页号";
                str_compare[12] = "计划员";
                str_compare[13] = "采购员";
                str_compare[14] = "保管员";
                str_compare[15] = "基本备注";

				Session.Add("AllFields_compare", str_compare);
				Session.Add("ShowFields_compare", str_compare);
				Session.Add("KeyField_compare", str_compare[0]);
				Session.Add("NoOrderFields_compare", "");
			}		
		}
	}
}
