/*
 * Lists the parts of product A's structure that product B's structure lacks, which mirrors the
 * below page's comparison. The Reduce methods walk both trees breadth-first and tag each child row
 * with the index of its parent, so RepeatsAncestor can stop a loop. Get_Commissioner then fetches
 * material records for A's parts that are absent from B and binds them to the grid. The table is
 * saved in ViewState under dt_middledt for Filter, and in Session["dt_main_middle"] for the filter
 * popup when IsPage is "middle". While Event_Compare is set, each load rebuilds the comparison and
 * then carries out a pending Filter or Search from Session["Event"] once.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;


namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// compare_main_middle 的摘要说明。
	/// </summary>
	public class compare_main_middle : System.Web.UI.Page
	{
		/// <summary>
		/// The walk over A's tree and the record lookups share this connection, and each query
		/// opens and closes it.
		/// </summary>
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		private SqlConnection sqlConnection2 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private DataView dv;
		/// <summary>
		/// One visiting-order list per product. The entries are trimmed part numbers and may
		/// repeat.
		/// </summary>
		ArrayList arrList_MaterielB=new ArrayList();
		ArrayList arrList_MaterielA=new ArrayList();
		/// <summary>
		/// Queue read positions for the two walks, reset by Show_Commissioner.
		/// </summary>
		int iCountA=0;
		int iCountB=0;
		private void ShowDataGrid()
		{
			DataGridPro1.Align =  brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAutoGenerateColumns=true;
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.DataSource=dv;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// Walks product B over sqlConnection2 into arrList_MaterielB, by the same loop rules as
		/// Reduce_MaterielA.
		/// </summary>
		private void Reduce_MaterielB(string strMateriel)
		{
			string strRoot=strMateriel;
			ArrayList arrParent=new ArrayList();	//每个条目的父项位置，-1 表示根
			int iParent=-1;
			while(strMateriel!=null)
			{
			SqlCommand cmd=new SqlCommand();
			cmd.CommandText="SELECT  子项编号 FROM	产品结构_结构文件  WHERE  父项编号=@ParentNo";
			cmd.Parameters.Add(new SqlParameter("@ParentNo",strMateriel));
			cmd.Connection=sqlConnection2;
			sqlConnection2.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			while(dr.Read())
			{
				arrList_MaterielB.Add(dr[0].ToString().Trim()) ;
				arrParent.Add(iParent);
			}
			dr.Close();
			sqlConnection2.Close();
			strMateriel=null;
			// Example: if B's child Q lists B as its own child, the list becomes [Q,B] with
			// parents [-1,0]. B equals the root, so RepeatsAncestor skips it, iCountB passes the
			// end, and the walk ends.
			while(strMateriel==null && iCountB<arrList_MaterielB.Count)
			{
				// An entry that repeats one of its own ancestors is listed but not expanded again.
				iParent=iCountB++;
				if(!RepeatsAncestor(arrList_MaterielB,arrParent,iParent,strRoot))
					strMateriel=arrList_MaterielB[iParent].ToString().Trim();
			}
			}

		}
		/// <summary>
		/// Collects every descendant of product A breadth-first: the list is the queue and iCountA
		/// its read position; repeats are kept, and an entry that repeats one of its own ancestors
		/// is not expanded, so a cycle ends.
		/// </summary>
		private void Reduce_MaterielA(string strMateriel)
		{
			string strRoot=strMateriel;
			ArrayList arrParent=new ArrayList();	//每个条目的父项位置，-1 表示根
			int iParent=-1;
			while(strMateriel!=null)
			{
			SqlCommand cmd=new SqlCommand();
			cmd.CommandText="SELECT  子项编号 FROM	产品结构_结构文件  WHERE  父项编号=@ParentNo";
			cmd.Parameters.Add(new SqlParameter("@ParentNo",strMateriel));
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			while(dr.Read())
			{
				arrList_MaterielA.Add(dr[0].ToString().Trim()) ;
				// Each child records iParent, the index of the entry being expanded, or -1 for the
				// root's own children.
				arrParent.Add(iParent);
			}
			dr.Close();
			sqlConnection1.Close();
			strMateriel=null;
			while(strMateriel==null && iCountA<arrList_MaterielA.Count)
			{
				// An entry that repeats one of its own ancestors is listed but not expanded again.
				iParent=iCountA++;
				if(!RepeatsAncestor(arrList_MaterielA,arrParent,iParent,strRoot))
					strMateriel=arrList_MaterielA[iParent].ToString().Trim();
			}
			}
		}
		private void Get_Commissioner()
		{
			DataTable dt_list=new DataTable();
			DataGridPro1.theDataGrid.Columns.Clear();
			dt_list.Clear();
			if(Session["ShowFields_compare"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			DataRow dr;
			// These names set the table's columns and the order of the select list, so reader and
			// table columns line up by position.
			string[] strArr=(string[])(Session["ShowFields_compare"]);
			for(int i=0;i<strArr.Length;i++)
			{
				dt_list.Columns.Add (new DataColumn(strArr[i].ToString().Trim(),typeof(string)));
			}
			for(int i=0;i<arrList_MaterielA.Count;i++)
			{
					// Only A's parts are looked up, and each is kept when B's list does not
					// contain the same trimmed number; a part that repeats in A gives one row per
					// occurrence.
					if(!arrList_MaterielB.Contains(arrList_MaterielA[i].ToString().Trim()))
					{
						SqlCommand cmd=new SqlCommand();
						cmd.CommandText="select "+strArr[0];
						// The first field starts the list without a comma. Example: fields 物料编号
						// and 物料名称 give "select 物料编号,物料名称 from ...".
						for(int j=1;j<=strArr.GetUpperBound(0);j++)
						{
							cmd.CommandText+=","+strArr[j];
						}
						cmd.CommandText+="  from  物料档案_基本档案  where 物料编号=@MaterielNo";
						cmd.Parameters.Add(new SqlParameter("@MaterielNo",arrList_MaterielA[i].ToString().Trim()));
						cmd.Connection=sqlConnection1;
						sqlConnection1.Open();
						SqlDataReader dr_list=cmd.ExecuteReader() ;
						// A part number with no material record adds no row.
						if(dr_list.Read())
						{
						dr = dt_list.NewRow();
						for(int j = 0; j<strArr.Length; j++)
						{
							dr[j] = dr_list[j].ToString().Trim();
						}
						dt_list.Rows.Add (dr);
						}
						dr_list.Close();
						sqlConnection1.Close();
					}
				
			}
			// The ViewState copy serves Filter on a later postback; the session copy is what the
			// filter popup reads for its value list.
			this.ViewState.Add("dt_middledt",dt_list);
			Session.Add("dt_main_middle",dt_list);
			dv=new DataView(dt_list);
			ShowDataGrid();
		}
		/// <summary>
		/// True when the entry at index repeats the root or one of its own ancestors, which means
		/// the structure table loops back on itself there.
		/// </summary>
		private static bool RepeatsAncestor(ArrayList arrList,ArrayList arrParent,int index,string strRoot)
		{
			string strPart=arrList[index].ToString().Trim();
			if(strPart==strRoot.Trim())
				return true;
			// Walks up the parent indexes to -1. Example: for list [P,Q,P] with parents [-1,0,1],
			// index 2 checks Q and then P, matches and returns true.
			for(int p=(int)arrParent[index];p>=0;p=(int)arrParent[p])
			{
				if(arrList[p].ToString().Trim()==strPart)
					return true;
			}
			return false;
		}
		private void Show_Commissioner(string strMaterielA,string strMaterielB)
		{
			// The read positions are reset before each walk, and both lists must be filled before
			// Get_Commissioner compares them.
			iCountA=0;
			Reduce_MaterielA(strMaterielA);
			iCountB=0;
			Reduce_MaterielB(strMaterielB);
			Get_Commissioner();
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
			if(	!IsPostBack)
			{
				// On a fresh visit the session copy is cleared so the popup cannot show values
				// from a previous comparison.
				Session["dt_main_middle"]=null;
				UIUtil.ResetDataGridColumnWidth(DataGridPro1, 360);
			}
			//添加作用判断
			if(Session["Event_Compare"]!=null)
			{
			// Rebuilt on every load while a comparison is active, so Filter below works on a
			// freshly built table; CompareStuffA and CompareStuffB must be present.
			Show_Commissioner(Session["CompareStuffA"].ToString().Trim(),Session["CompareStuffB"].ToString().Trim());
			}

			if (Session["Event"] != null)
			{
				// Each handled case clears Event so the request runs once; an unrecognised value
				// is left in place.
				switch( Session["Event"].ToString().Trim())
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
						Session["Event"]=null;
						break;

					default:
						break;
				}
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.compare_main_middle_Init);

		}
		#endregion

		private void Setup()
		{
		}

		private void Filter()
		{

			if(this.ViewState["dt_middledt"]==null) return;
			DataRow dr;
			DataTable dt_list = new DataTable();
			if(Session["ShowFields_compare"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] strArr=(string[])(Session["ShowFields_compare"]);
			for(int i=0;i<strArr.Length;i++)
			{
				dt_list.Columns.Add (new DataColumn(strArr[i].ToString().Trim(),typeof(string)));
			}
			// The clause from the popup is applied to the stored table, and matching rows are
			// copied by position into a new table that is bound directly, which leaves the stored
			// table intact.
			DataRow[] rs=((DataTable)this.ViewState["dt_middledt"]).Select(Session["EventArg"].ToString().Trim());
			for(int i=0;i<rs.Length;i++)
			{
				dr = dt_list.NewRow();
				for(int j = 0; j<strArr.Length; j++)
				{
					dr[j] = rs[i][j];
				}
				dt_list.Rows.Add (dr);
			}
			DataGridPro1.Align =  brametra.CustomControl.DataGridPro.GridAlign.Full;
			DataGridPro1.bAutoGenerateColumns=true;
			DataGridPro1.bAllowSelection=false;
			DataGridPro1.DataSource=dt_list;
			DataGridPro1.DataBind();
		}
		private void ShowSearchResult()
		{
			for(int i=0;i<this.DataGridPro1.theDataGrid.Items.Count;i++)
			{
				string tempValue=null;
				for(int j=0;j<DataGridPro1.theDataGrid.Items[i].Cells.Count;j++)
				{
					// Trimmed cell texts are concatenated without a gap, so a search term can
					// match text that spans two adjacent cells.
					tempValue+= DataGridPro1.theDataGrid.Items[i].Cells[j].Text.ToString().Trim();
				}
				// Rows whose joined text contains EventArg stay visible and all others are hidden;
				// a row with no cells is hidden.
				if(tempValue!=null && tempValue.IndexOf(Session["EventArg"].ToString().Trim())>=0)
				{
					DataGridPro1.theDataGrid.Items[i].Visible=true;
				}
				else
				{
					DataGridPro1.theDataGrid.Items[i].Visible=false;
				}


			}
		}
		/// <summary>
		/// 为了实现页面间值传递设置的初始值
		/// </summary>
		private void compare_main_middle_Init(object sender, System.EventArgs e)
		{
			// Runs before Page_Load. Outside a comparison it clears the generic grid keys and
			// seeds the _compare keys with all 16 material fields shown, keyed on the first;
			// during a comparison the earlier field choice is kept.
			if(Session["Event_Compare"]==null)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");
				Session.Remove("DefineID");
				string[] strArrAll=new string[16];
				strArrAll[0]="物料编号";
				strArrAll[1]="物料名称";
				strArrAll[2]="物料规格";
				strArrAll[3]="物料序号";
				strArrAll[4]="物料分类";
				strArrAll[5]="商品代码";
				strArrAll[6]="库存";
				strArrAll[7]="控制";
				strArrAll[8]="购制";
				strArrAll[9]="低位代码";
				strArrAll[10]="帐本号";
				strArrAll[11]="帐页号";
				strArrAll[12]="计划员";
				strArrAll[13]="采购员";
				strArrAll[14]="保管员";
				strArrAll[15]="基本备注";
				Session.Add("AllFields_compare",strArrAll);
				Session.Add("ShowFields_compare",strArrAll);
				Session.Add("KeyField_compare",strArrAll[0]);
				Session.Add("NoOrderFields_compare","");
			}
		}
	}
}
