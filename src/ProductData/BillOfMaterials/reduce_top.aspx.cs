/*
 * Runs a bill-of-materials explosion page: the toolbar collects a start and end item number, a
 * depth (one level or all levels) and filters on stock, control, buy/make, category and commodity
 * code. Pressing Analyze validates these, stores them in ViewState, sets the "strReduce" flag and
 * resubmits the form. On that next load Page_Load restores them, runs AnalyzeBom under the
 * application lock and filters the result with UpdateAnalyzeResult. The result goes into Session
 * "strShowBomID" and the main frame is pointed at reduce_main.aspx. The result string holds
 * "parent,child" pairs, with "item,*" marking items that have no children and "#" ending each
 * root's group.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.Web.UI.WebControls;
using System.Configuration;
using System.IO;

namespace brametra.ProductData.BillOfMaterials
{
	public class reduce_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		/// <summary>
		/// One connection shared by every query on the page; each method closes it before opening
		/// and closes it again afterwards.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Data.SqlClient.SqlDataAdapter sqlAdapter = new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.SqlClient.SqlCommand sqlSelectCmd = new System.Data.SqlClient.SqlCommand();
		/// <summary>
		/// Item numbers loaded by InitData/InitDataOne; UpdateAnalyzeResult replaces it with only
		/// the item numbers that pass the filter.
		/// </summary>
		protected System.Data.DataTable tblBomNew = new System.Data.DataTable();
		/// <summary>
		/// Parent/child rows from 产品结构_结构文件. InitDataOne also loads a third column, 产品配制, which
		/// GetProductItem reads by index 2.
		/// </summary>
		protected System.Data.DataTable tblProduct = new System.Data.DataTable();
		/// <summary>
		/// SQL condition text built by FilterBomID, for example " 库存='Y' and  购制= 'P'"; null means
		/// no filter was chosen.
		/// </summary>
		protected string strUpdate = null;
		/// <summary>
		/// Collects the "parent,child," pairs for the root currently being expanded; the multi-item
		/// loop in AnalyzeBom resets it after each root.
		/// </summary>
		protected string strTemp = null;
		protected string strBeginBomID = null;
		protected string strEndBomID = null;
		/// <summary>
		/// Full explosion result: each root's pairs with the trailing comma removed, each group
		/// followed by "#".
		/// </summary>
		protected string strShowBom = null;
		/// <summary>
		/// 1 expands one level only; -1 expands all levels. -1 is also the value a fresh request
		/// starts with.
		/// </summary>
		protected int iDepth = -1;
		/// <summary>
		/// Set when any exception escapes an expansion; Page_Load then reports nested structure and
		/// shows nothing.
		/// </summary>
		protected bool bF = false;
		/// <summary>
		/// Maps a parent item number to an ArrayList of its child numbers; items without children
		/// have no key, which is how leaves are detected.
		/// </summary>
		protected System.Collections.Hashtable hashProduct = new System.Collections.Hashtable();
		/// <summary>
		/// Set of item numbers that pass the filter (value is the row index, unused);
		/// UpdateAnalyzeResult reads it through VerdictID.
		/// </summary>
		protected System.Collections.Hashtable hashUpdate = new System.Collections.Hashtable();
		//正在分解的各级父项，子项已在其中时结构循环嵌套，不再向下分解
		private System.Collections.ArrayList arPath = new System.Collections.ArrayList();
		/// <summary>
		/// Comma-separated configuration list; when set, AnalyzeOneByMuch only keeps children whose
		/// configuration matches one of its entries.
		/// </summary>
		protected string strProductItem = null;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.DropDownList ddlStock;
		protected System.Web.UI.WebControls.DropDownList ddlBuy;
		protected System.Web.UI.WebControls.DropDownList ddlControl;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label lblFlag;
		protected System.Web.UI.WebControls.RadioButton RadioButton1;
		protected System.Web.UI.WebControls.RadioButton RadioButton2;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtBomType;
		protected System.Web.UI.WebControls.TextBox txtShangCode;


		#region function:Confirm
		/// <summary>
		/// 弹出确认分类框
		/// </summary>
		/// <param name="page"></param>
		/// <param name="description"></param>
		/// <param name="FormName"></param>
		private void Confirm(System.Web.UI.Page page, string description, string FormName)
		{
			// Registers a startup script that asks the user to confirm and, on OK, opens FormName
			// as a 480x350 modal dialog whose return value is stored in the page-script variable
			// retValue.
			string scripttext;
			string str = description.Replace("\"", "\\\"");
			str = str.Replace("\\", "\\\\");
			str = str.Replace("\r", "\\r");
			str = str.Replace("\n", "\\n");

			scripttext = "<script language=javascript>\n";
			scripttext = scripttext + "\tif (window.confirm(\"" + str + "\")==true)\n";
			scripttext = scripttext + "\t{\n";
			scripttext = scripttext + "        retValue=window.showModalDialog( \"" + FormName + "\",null,\"dialogWidth:480px;dialogHeight:350px;help:no;unadorned:yes;resizable:yes;status:no\");\n";
			scripttext = scripttext + "    }\n";
			scripttext = scripttext + "</script>";
			string key = System.DateTime.Now.ToString();
			page.RegisterStartupScript(key, scripttext);
		}
		#endregion


		#region function:InspectBom
		/// <summary>
		/// 检查要导出的物料编号是否在物料表中存在
		/// </summary>
		/// <param name="strBomID">物料编号</param>
		/// <param name="strFlag">标志</param>
		/// <returns></returns>
		private int InspectBom(string strBomID, string strFlag)
		{
			// Returns 0 when a row with this exact value exists in the table chosen by strFlag
			// ("BomID", "BomType" or "ShangCode"), otherwise -1.
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;
			if (strFlag == "BomID")
			{
				cmd.CommandText = "select  物料编号  from  物料档案_基本档案   where   物料编号=@BomID ";
			}
			else if (strFlag == "BomType")
			{
				cmd.CommandText = "select   分类编号  from  物料档案_物料分类   where   分类编号=@BomID ";
			}
			else if (strFlag == "ShangCode")
			{
				cmd.CommandText = "select   商品代码  from  物料档案_商品代码   where   商品代码=@BomID ";
			}
			cmd.Parameters.Add(new SqlParameter("@BomID", strBomID));
			// SqlConnection.Open throws if the connection is already open, so it is closed first;
			// this pattern repeats in every query method here.
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();

			SqlDataReader myReader = cmd.ExecuteReader();
			if(myReader.Read())
			{
				myReader.Close();
				this.sqlConnection1.Close();

				return 0;
			}
			myReader.Close();
			this.sqlConnection1.Close();

			return -1;
		}
		#endregion


		#region function:FilterBomID
		/// <summary>
		/// 根据过滤条件过滤物料编号
		/// </summary>
		private int FilterBomID()
		{
			// The value "A" in each drop-down means "any" and adds no condition.
			if(ddlStock.SelectedItem.Value != "A")
			{
				// Single quotes are doubled so the selected value stays inside its SQL literal.
				strUpdate = " 库存='" + this.ddlStock.SelectedItem.Value.Replace("'", "''") + "'";
			}

			if(ddlControl.SelectedItem.Value != "A")
			{
				if(strUpdate != null)
				{
					strUpdate = strUpdate + "and ";
				}
				strUpdate = strUpdate + " 控制= '" + this.ddlControl.SelectedItem.Value.Replace("'", "''") + "'";
			}

			if(ddlBuy.SelectedItem.Value != "A")
			{
				if(strUpdate != null)
				{
					strUpdate = strUpdate + " and ";
				}
				strUpdate = strUpdate + " 购制= '" + this.ddlBuy.SelectedItem.Value.Replace("'", "''") + "'";
			}

			// The category is validated against 物料档案_物料分类 before use; an unknown category shows an
			// alert and returns -1 so the Analyze click stops.
			if(this.txtBomType.Text.Trim() != "")
			{
				if(InspectBom(this.txtBomType.Text.ToString().Trim().Split('.')[0], "BomType") != -1)
				{
					string strTemp = this.txtBomType.Text.ToString().Trim();
					// Only the part before the first "." is compared. Example: "01.Parts" filters
					// on 物料分类='01', as the check above does.
					string[] strArray = strTemp.Split('.');
					if(strArray.Length != 0)
					{
						if(strUpdate != null)
						{
							strUpdate = strUpdate + "and ";
						}
						strUpdate = strUpdate + "物料分类='" + strArray[0].Replace("'", "''") + "'";
					}
				}
				else
				{
					JSUtil.Alert(this, "您输入的物料分类有误！");
					return -1;
				}
			}

			// The commodity code is checked the same way, also using only the text before the
			// first ".".
			if(this.txtShangCode.Text.Trim() != "")
			{
				string strTemp1 = this.txtShangCode.Text.ToString().Trim();
				string[] strArray1 = strTemp1.Split('.');
				if(strArray1.Length != 0)
				{
					if(InspectBom(strArray1[0], "ShangCode") != -1)
					{
						if(strUpdate != null)
						{
							strUpdate = strUpdate + "and ";
						}
						strUpdate = strUpdate + "商品代码='" + strArray1[0].Replace("'", "''") + "'";
					}
					else
					{
						JSUtil.Alert(this, "您输入的商品代码有误！");
						return -1;
					}
				}
			}

			// Saved in ViewState because the expansion that needs it runs on the following
			// postback, when this field starts out null again.
			this.ViewState.Add("strUpdate",strUpdate);
			return 0;
		}
		#endregion


		#region function:InitDataOne
		/// <summary>
		/// 初始化两个数据集
		/// </summary>
		private void InitDataOne()
		{
			// Loads the data for the single-item, all-levels path: every item number plus the
			// structure rows including their configuration column.
			DataSet tempSet = new DataSet();
			this.sqlSelectCmd.CommandText = "select  物料编号  from  物料档案_基本档案   order by  物料编号  ";
			this.sqlSelectCmd.Connection = this.sqlConnection1;
			// 900 seconds, because the structure table is read in full.
			this.sqlSelectCmd.CommandTimeout = 900;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();

			this.sqlAdapter.SelectCommand = this.sqlSelectCmd;
			this.sqlAdapter.Fill(tempSet,"物料_物料编号_new");
			this.tblBomNew = tempSet.Tables["物料_物料编号_new"];

			this.sqlSelectCmd.CommandText = "select  父项编号,子项编号,产品配制 from  产品结构_结构文件 ";
			this.sqlAdapter.Fill(tempSet,"产品_结构文件");
			this.tblProduct = tempSet.Tables["产品_结构文件"];
			this.sqlConnection1.Close();
		}
		#endregion


		#region function:InitData
		/// <summary>
		/// 初始化三个数据集
		/// </summary>
		private void InitData()
		{
			// Loads the data for range expansion and builds hashProduct. Example: structure rows
			// A→B and A→C give hashProduct["A"] = [B, C].
			DataSet tempSet = new DataSet();
			this.sqlSelectCmd.CommandText = "select  物料编号  from  物料档案_基本档案   order by  物料编号  ";
			this.sqlSelectCmd.Connection = this.sqlConnection1;
			this.sqlSelectCmd.CommandTimeout = 900;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();

			this.sqlAdapter.SelectCommand = this.sqlSelectCmd;
			this.sqlAdapter.Fill(tempSet,"物料_物料编号_new");
			this.tblBomNew = tempSet.Tables["物料_物料编号_new"];

			this.sqlSelectCmd.CommandText = "select  父项编号,子项编号 from  产品结构_结构文件 ";
			this.sqlAdapter.Fill(tempSet,"产品_结构文件");
			this.tblProduct = tempSet.Tables["产品_结构文件"];
			this.sqlConnection1.Close();

			DataRow[] drChild;
			ArrayList arrayChild;
			string strFilter = null;
			// Walks every item once and selects its child rows with a DataTable filter; items with
			// no child rows get no hashProduct entry.
			float iNum = this.tblBomNew.Rows.Count;
			for(int i = 0;i < iNum;i++)
			{
				strFilter = " 父项编号 ='" + this.tblBomNew.Rows[i][0].ToString().Trim() + "'";
				drChild = this.tblProduct.Select(strFilter);
				if(drChild.Length != 0)
				{
					arrayChild = new ArrayList();
					int iCount = drChild.Length;
					for(int j = 0;j < iCount;j++)
					{
						arrayChild.Add(drChild[j][1].ToString().Trim());
					}
					this.hashProduct.Add(this.tblBomNew.Rows[i][0].ToString().Trim(),arrayChild);
				}
			}
		}
		#endregion


		#region function:CompareParent
		/// <summary>
		/// 判断该物料在产品结构表中是否为父项
		/// </summary>
		/// <returns></returns>
		private bool CompareParent(string strBomID)
		{
			// Hash lookup used by the range expansions; true means the item has at least one
			// child.
			if(this.hashProduct.ContainsKey(strBomID) == true)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		#endregion


		#region function:CompareParentone
		/// <summary>
		/// 判断该物料在产品结构表中是否为父项
		/// </summary>
		private bool CompareParentOne(string strBomID)
		{
			// Same test as CompareParent, but by scanning tblProduct, because the single-item path
			// does not build hashProduct.
			string strParent = " 父项编号='" + strBomID + "'";
			DataRow[] drArray = this.tblProduct.Select(strParent);
			if(drArray.Length != 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		#endregion


		#region function:GetProductItem
		/// <summary>
		/// 获取父子项对应的配置配置项
		/// </summary>
		/// <param name="strParentID">父项</param>
		/// <param name="strChildID">子项</param>
		/// <returns></returns>
		private string GetProductItem(string strParentID,string strChildID)
		{
			// Returns the 产品配制 value of the first row for this parent/child pair, or null when no
			// such row exists.
			string rstString = null;
			string sqlFilter = " 父项编号='" + strParentID + "'"+"and 子项编号='" + strChildID + "'";
			DataRow[] rstArray = this.tblProduct.Select(sqlFilter);
			if(rstArray.Length != 0)
			{
				rstString = rstArray[0][2].ToString().Trim();
			}

			return rstString;
		}
		#endregion


		#region function:CompareItem
		/// <summary>
		/// 判断是否符合要求的子物料
		/// </summary>
		/// <returns></returns>
		private bool CompareItem(string strItem)
		{
			// True when any non-empty, trimmed entry of strItem equals an entry of strProductItem.
			// Example: strItem "A1, B2" and strProductItem "B2,C3" give true through "B2". The
			// strProductItem entries are compared without trimming.
			bool bitem = false;
			string sqlitem = strItem.ToString();
			string[] strArray1 = sqlitem.Split(',');
			string sqlpro = this.strProductItem.ToString();
			string[] strArray2 = sqlpro.Split(',');

			for(int i = 0;i <= strArray1.GetUpperBound(0);i++)
			{
				bool bExists = false;
				for(int j = 0;j <= strArray2.GetUpperBound(0);j++)
				{
					if(strArray1[i].ToString().Trim() != "" && strArray2[j].ToString().CompareTo(strArray1[i].ToString().Trim()) == 0)
					{
						bExists = true;
					}
				}
				bitem = bitem || bExists;
			}

			return bitem;
		}
		#endregion


		#region function:AnalyzeOneBySingle
		/// <summary>
		/// 分解只指定一种物料编号
		/// </summary>
		/// <param name="strbomID">物料编号</param>
		private void AnalyzeOneBySingle(string strBomID)
		{
			// Reads the direct children of one item straight from the database and appends a
			// "parent,child," pair for each; no "*" leaf markers are added on this one-level path.
			string strChildID = null;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();

			cmd.CommandText = "select  子项编号  from  产品结构_结构文件  where 父项编号=@BomID";
			cmd.Parameters.Add(new SqlParameter("@BomID", strBomID));
			SqlDataReader myReader = cmd.ExecuteReader();

			while(myReader.Read())
			{
				if(myReader[0].ToString() != "")
				{
					strChildID = myReader[0].ToString().Trim();
					strTemp = strTemp + strBomID + "," + strChildID + ",";
				}
			}
		}
		#endregion


		#region function:AnalyzeOneByMuch
		/// <summary>
		/// 分解只指定一种物料编号
		/// </summary>
		/// <param name="strbomID">物料编号</param>
		private void AnalyzeOneByMuch(string strBomID)
		{
			// Depth-first explosion of one item from tblProduct. Example: rows A→B and B→C give
			// "A,B,B,C,C,*," because C has no children.
			string strChildID = null;
			string strParent = " 父项编号= '" + strBomID + "'";
			DataRow[] drChild = this.tblProduct.Select(strParent);

			if(drChild.Length != 0)
			{
				// arPath holds the chain of parents currently being expanded; a child already on
				// it is written out but not expanded again, which stops a structural loop from
				// recursing forever.
				arPath.Add(strBomID);
				int iNum = drChild.Length;
				for(int j = 0;j < iNum;j++)
				{
					strChildID = drChild[j][1].ToString().Trim();
					// With a configuration list active, a child whose own configuration is
					// non-empty and matches none of its entries is skipped entirely, together with
					// its subtree.
					if(this.strProductItem != null)
					{
						string childString = GetProductItem(strBomID,strChildID);
						if((childString.Trim() != "") && (!CompareItem(childString)))
						{
							continue;
						}
					}
					strTemp = strTemp + strBomID + "," + strChildID + ",";
					if(CompareParentOne(strChildID) == false)
					{
						strTemp = strTemp + strChildID + ",*,";
					}
					if(!arPath.Contains(strChildID))
						AnalyzeOneByMuch(strChildID);
				}
				// Pops the entry pushed above; the recursion is balanced, so the last element is
				// always strBomID.
				arPath.RemoveAt(arPath.Count - 1);
			}
		}
		#endregion


		#region function:AnalyzeByMuch
		/// <summary>
		/// 指定了物料编号区间的分解
		/// </summary>
		/// <param name="strBomID">物料编号</param>
		private void AnalyzeByMuch(string strBomID)
		{
			// Same recursive explosion as AnalyzeOneByMuch, but it reads children from hashProduct
			// (InitData must have run first) and applies no configuration filter.
			string strChildID = null;
			ArrayList arChild;
			arChild = (ArrayList)this.hashProduct[strBomID];
			if(arChild != null)
			{
				arPath.Add(strBomID);
				int iNum = arChild.Count;
				for(int j = 0;j < iNum;j++)
				{
					strChildID = arChild[j].ToString().Trim();
					strTemp = strTemp + strBomID + "," + strChildID + ",";
					if(CompareParent(strChildID) == false)
					{
						strTemp = strTemp + strChildID + ",*,";
					}
					if(!arPath.Contains(strChildID))
						AnalyzeByMuch(strChildID);
				}
				arPath.RemoveAt(arPath.Count - 1);
			}
		}
		#endregion


		#region function:AnalyzeBySingle
		/// <summary>
		/// 指定了物料编号区间的分解
		/// </summary>
		/// <param name="strBomID">物料编号</param>
		private void AnalyzeBySingle(string strBomID)
		{
			// One-level variant over hashProduct: writes each direct child and marks it with "*"
			// when it has no children of its own.
			string strChildID = null;
			ArrayList arChild;
			arChild = (ArrayList)this.hashProduct[strBomID];
			if(arChild != null)
			{
				int iNum = arChild.Count;
				for(int j = 0;j < iNum;j++)
				{
					strChildID = arChild[j].ToString().Trim();
					strTemp = strTemp + strBomID + "," + strChildID + ",";
					if(CompareParent(strChildID) == false)
					{
						strTemp = strTemp + strChildID + ",*,";
					}
				}
			}
		}
		#endregion


		#region function:VerdictID
		/// <summary>
		/// hashtable中是否包含该物料编号
		/// </summary>
		/// <param name="strBomID">物料编号</param>
		/// <returns></returns>
		private bool VerdictID(string strBomID)
		{
			return this.hashUpdate.ContainsKey(strBomID);
		}
		#endregion


		#region function:UpdateAnalyzeResult
		/// <summary>
		/// 修正展开的物料清单
		/// </summary>
		/// <param name="strBomID">物料编号</param>
		private string UpdateAnalyzeResult(string strBomID)
		{
			// Filters the explosion string against the items that match strUpdate. When there is
			// no filter, the input is returned unchanged.
			string rstTemp = null;
			string[] strBig,strSmall;
			string strShow = null;

			if(strUpdate != null)
			{
				DataSet tempSet = new DataSet();
				this.sqlSelectCmd.CommandText = string.Format("select  物料编号  from  物料档案_基本档案  where {0} ",this.strUpdate);
				this.sqlSelectCmd.Connection = this.sqlConnection1;
				this.sqlConnection1.Close();
				this.sqlConnection1.Open();

				this.sqlAdapter.SelectCommand = this.sqlSelectCmd;
				this.sqlAdapter.Fill(tempSet,"Table1");
				tblBomNew = tempSet.Tables["Table1"];
				this.sqlConnection1.Close();

				int i,j;
				int iLine = tblBomNew.Rows.Count;
				for(i = 0;i < iLine;i++)
				{
					// hashUpdate is filled here, so VerdictID is only meaningful after this loop.
					this.hashUpdate.Add(tblBomNew.Rows[i][0].ToString().Trim(),i);
				}

				// Drops the final character, then splits into one group per root on "#". Each
				// group is read as consecutive (first, second) pairs.
				strBig = (strBomID.Remove(strBomID.Length - 1,1)).Split('#');

				for(i = 0;i <= strBig.GetUpperBound(0);i++)
				{
					strSmall = strBig[i].Split(',');
					strShow = null;
					for(j = 0;j <= strSmall.GetUpperBound(0);j+=2)
					{
						// A "*" pair is kept when the leaf item itself passes the filter; an
						// ordinary pair is kept when its child passes. Example: "A,B,B,*" with
						// only B passing keeps both pairs.
						if(strSmall[j+1] == "*")
						{
							if(this.VerdictID(strSmall[j]) == true)
							{
								strShow = strShow + strSmall[j] + "," + "*" + ",";
							}
						}
						else
						{
							if(this.VerdictID(strSmall[j+1]) == true)
							{
								strShow = strShow + strSmall[j] + "," + strSmall[j+1] + ",";
							}
						}
					}
					// A group with no kept pairs is dropped; if every group is dropped, rstTemp
					// stays null and Page_Load reports that nothing matched.
					if(strShow != null)
					{
						rstTemp = rstTemp + strShow.Remove(strShow.Length - 1,1);
						rstTemp = rstTemp + "#";
					}
				}
			}
			else
			{
				rstTemp = strBomID;
			}
			return rstTemp;
		}
		#endregion


		#region function:AnalyzeBom
		/// <summary>
		/// 物料展开
		/// </summary>
		private void AnalyzeBom()
		{
			// Selects the root items for the chosen range, then runs either the single-item or the
			// range explosion depending on whether start and end are the same item.
			DataTable tblBom;
			DataSet tempSet;
			tblBom = new DataTable();
			tempSet = new DataSet();

			this.sqlSelectCmd.Connection = this.sqlConnection1;
			this.sqlSelectCmd.CommandTimeout = 900;
			this.sqlAdapter.SelectCommand = this.sqlSelectCmd;

			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			// sqlSelectCmd is shared with other methods, so old parameters are cleared first; both
			// parameters are added even when the chosen query uses only one or none.
			this.sqlSelectCmd.Parameters.Clear();
			this.sqlSelectCmd.Parameters.Add(new SqlParameter("@BeginBomID", this.strBeginBomID));
			this.sqlSelectCmd.Parameters.Add(new SqlParameter("@EndBomID", this.strEndBomID));
			// Both "ALL" selects every item; two different bounds select the inclusive range; with
			// only one bound set, the query is open-ended on the other side.
			if((this.strBeginBomID == "ALL") && (this.strEndBomID == "ALL"))
			{
				this.sqlSelectCmd.CommandText = "select  物料编号  from  物料档案_基本档案 ";
			}
			else if((this.strBeginBomID != "ALL") && (this.strEndBomID != "ALL") && (this.strBeginBomID != this.strEndBomID))
			{
				this.sqlSelectCmd.CommandText = "select  物料编号  from  物料档案_基本档案  where 物料编号>=@BeginBomID and 物料编号<=@EndBomID";
			}
			else if((this.strBeginBomID != "ALL"))
			{
				this.sqlSelectCmd.CommandText = "select  物料编号  from  物料档案_基本档案  where 物料编号>=@BeginBomID ";
			}
			else
			{
				this.sqlSelectCmd.CommandText = "select  物料编号  from  物料档案_基本档案  where  物料编号<=@EndBomID";
			}
			this.sqlAdapter.Fill(tempSet,"Table1");
			tblBom = tempSet.Tables["Table1"];
			this.sqlConnection1.Close();

			// Start equal to end means a single item: one level is read from the database, all
			// levels from tblProduct with the configuration filter. The root list selected above
			// is not used here.
			if((this.strBeginBomID != "ALL") && (this.strEndBomID != "ALL") && (this.strBeginBomID == this.strEndBomID))
			{
				try
				{
					if(this.iDepth == 1)
					{
						AnalyzeOneBySingle(this.strEndBomID);
					}
					else if(this.iDepth == -1)
					{
						InitDataOne();
						AnalyzeOneByMuch(this.strEndBomID);
					}
				}
				catch
				{
					// Any exception, including those from a structural loop, sets bF and abandons
					// the expansion.
					this.bF = true;
					return;
				}

				if(strTemp != null)
				{
					this.strShowBom = strTemp.Remove(strTemp.Length - 1,1);
				}
			}
			else
			{
				// Range path: every selected root is expanded in turn; roots without children
				// leave strTemp null and add no group.
				InitData();
				int iLine = tblBom.Rows.Count;
				for(int i = 0;i < iLine;i++)
				{
					try
					{
						if(iDepth == 1)
						{
							AnalyzeBySingle(tblBom.Rows[i][0].ToString().Trim());
						}
						else if(iDepth == -1)
						{
							AnalyzeByMuch(tblBom.Rows[i][0].ToString().Trim());
						}
					}
					catch
					{
						// break stops the whole range after the first failing root, keeping the
						// groups already gathered in strShowBom.
						this.bF = true;
						break;
					}
					if(strTemp != null)
					{
						this.strShowBom = this.strShowBom + strTemp.Remove(strTemp.Length - 1,1) + "#";
					}
					strTemp = null;
				}
			}
		}
		#endregion


		#region function:GetLowCode
		/// <summary>
		/// 获取物料编号对应的下层代码
		/// </summary>
		/// <param name="strBomID">物料编号</param>
		private int GetLowCode(string strBomID)
		{
			// Returns the 低位代码 value as an int, or -1 when the item has no row or the value is
			// empty; a non-numeric value makes int.Parse throw.
			int sqlResult = -1;

			this.sqlSelectCmd.Connection = this.sqlConnection1;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			this.sqlSelectCmd.CommandText = " select  低位代码  from  物料档案_基本档案  where 物料编号=@BomID";
			this.sqlSelectCmd.Parameters.Clear();
			this.sqlSelectCmd.Parameters.Add(new SqlParameter("@BomID", strBomID));
			SqlDataReader myReader = this.sqlSelectCmd.ExecuteReader();
			if((myReader.Read()) && (myReader[0].ToString().Trim() != ""))
			{
				sqlResult =  int.Parse(myReader[0].ToString().Trim());
			}
			myReader.Close();
			this.sqlConnection1.Close();
			return sqlResult;
		}
		#endregion


		#region function:InspectBomID
		/// <summary>
		/// 检查分解物料的类型, 判断是不是选项或预配
		/// </summary>
		/// <param name="strBomID">物料编号</param>
		private void InspectBomID(string strBomID)
		{
			// Decides whether a single item needs option selection or a preconfiguration before it
			// is exploded.
			bool bPreconfig = false;
			bool bExists = false;
			string strProduct = null;
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = this.sqlConnection1;
			// The one @BomID parameter serves all three queries below.
			cmd.Parameters.Add(new SqlParameter("@BomID", strBomID));

			//检查是否有设计表信息
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			cmd.CommandText = " select   矩阵父项,产品系列  from  物料档案_设计档案  where 物料编号=@BomID";
			SqlDataReader myReader = cmd.ExecuteReader();
			// The column is tested for an empty string first because DBNull converts to "" and
			// GetBoolean would throw on a null value.
			if((myReader.Read()) && (myReader[0].ToString() != ""))
			{
				bExists = myReader.GetBoolean(0);
				if(bExists == true)
				{
					strProduct = myReader[1].ToString().Trim();
				}
			}
			myReader.Close();
			this.sqlConnection1.Close();

			// For a matrix parent, the product series goes into Session and the confirm/option
			// dialog script is registered; the preconfiguration check is skipped.
			if(bExists == true)
			{
				Session.Add("strProduct",strProduct);
				string description = " 您要选择选项吗？";
				Confirm(this,description,"chooseitem.dialog.aspx");

				return;
			}

			//检查是否是物料分类为预配置物料
			cmd.CommandText = " select  物料分类  from  物料档案_基本档案   where  物料编号=@BomID";
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			myReader = cmd.ExecuteReader();
			// Category "99" marks the item as preconfigured.
			if((myReader.Read()) && (myReader[0].ToString().Trim() != "") && (myReader[0].ToString().Trim() == "99"))
			{
				bPreconfig = true;
			}
			myReader.Close();
			this.sqlConnection1.Close();

			//如果是预配置物料
			if(bPreconfig == true)
			{
				cmd.CommandText = "select  产品配置  from  产品结构_预配置表  where  预配置号=@BomID";
				this.sqlConnection1.Open();
				myReader = cmd.ExecuteReader();
				if((myReader.Read()) && (myReader[0].ToString().Trim() != ""))
				{
					// Stored in ViewState so Page_Load can restore it as strProductItem on the
					// expansion postback.
					this.ViewState.Add("strProductItem",myReader[0].ToString().Trim());
				}
				myReader.Close();
				this.sqlConnection1.Close();
			}
		}
		#endregion


		#region function:IsParentBom
		/// <summary>
		/// 检查分解物料是否是最底层物料
		/// </summary>
		/// <param name="strBomID">物料编号</param>
		/// <returns></returns>
		private bool IsParentBom(string strBomID)
		{
			// True when at least one structure row has this item as its parent.
			bool bExists = false;
			this.sqlSelectCmd.Connection = this.sqlConnection1;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			this.sqlSelectCmd.CommandText = " select   父项编号  from  产品结构_结构文件  where 父项编号=@BomID";
			this.sqlSelectCmd.Parameters.Clear();
			this.sqlSelectCmd.Parameters.Add(new SqlParameter("@BomID", strBomID));
			SqlDataReader myReader = this.sqlSelectCmd.ExecuteReader();
			if(myReader.Read())
			{
				bExists = true;
			}
			myReader.Close();
			this.sqlConnection1.Close();

			return bExists;
		}
		#endregion


		#region Web Form 设计器生成的代码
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
			
			this.ID = "bomquery_top";
			this.Load += new System.EventHandler(this.Page_Load);
}
		#endregion

		/// <summary>
		/// A request takes one of these branches in order: login check, the post-display reset, the
		/// expansion postback, dialog return values, then first-load setup and toolbar events.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{		
			//未登录
			if(Session["uid"] == null || Session["uid"].ToString() == "")
			{
				// Response.End stops the request here, so none of the code below runs for a user
				// who is not logged in.
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			//分解完毕了
			if(Session["Show"] != null)
			{
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSetup",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnPrint",true);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnOutput",true);

				//清除提示信息
				lblFlag.Text = "";
				Session.Remove("Show");
				return;
			}

			//分解开始
			if(this.ViewState["strReduce"] != null)
			{
				// A configuration in Session takes precedence over the one InspectBomID stored in
				// ViewState.
				if(Session["strProductItem"] != null)
				{
					this.strProductItem = Session["strProductItem"].ToString();
					Session.Remove("strProductItem");
				}
				else if(this.ViewState["strProductItem"] != null)
				{
					this.strProductItem =  this.ViewState["strProductItem"].ToString();
					this.ViewState.Remove("strProductItem");
				}

				if(this.ViewState["strBeginBomID"] != null)
				{
					this.strBeginBomID = this.ViewState["strBeginBomID"].ToString();
					this.ViewState.Remove("strBeginBomID");
				}

				if(this.ViewState["strEndBomID"] != null)
				{
					this.strEndBomID = this.ViewState["strEndBomID"].ToString();
					this.ViewState.Remove("strEndBomID");
				}

				if(this.ViewState["iDepth"] != null)
				{
					this.iDepth =  int.Parse(this.ViewState["iDepth"].ToString());
					this.ViewState.Remove("iDepth");
				}

				if(this.ViewState["strUpdate"] != null)
				{
					this.strUpdate = this.ViewState["strUpdate"].ToString();
					this.ViewState.Remove("strUpdate");
				}
				this.ViewState.Remove("strReduce");

				//加锁
				Application.Lock();
				AnalyzeBom();
				//解锁
				Application.UnLock();

				if(this.bF == true)
				{
					//清除提示信息
					lblFlag.Text = "";
					JSUtil.Alert(this,"产品结构中有结构嵌套，请先进行结构嵌套检查！");
					return;
				}
				else
				{
					//有分解出物料清单
					if(this.strShowBom != null)
					{
						//在符合条件的物料清单中截取自己所要的物料
						string bmrst = this.UpdateAnalyzeResult(this.strShowBom);
						// null here means the filter removed every group.
						if(bmrst != null)
						{
							Session.Add("strShowBomID",bmrst);
						}
						else
						{
							lblFlag.Text = "";
							JSUtil.Alert(this,"此次分解没有符合条件的记录项！");
							return;
						}

						//刷新界面,显示数据
						JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_main\"].location=\"reduce_main.aspx\"");
					}
				}
				return;
			}

			if(!IsPostBack)
			{
				this.TextBox1.Text = "ALL";
				this.TextBox2.Text = "ALL";
				this.TextBox1.Attributes.Add("onfocus", "textbox_onfocus(this)");
				this.TextBox2.Attributes.Add("onfocus", "textbox_onfocus(this)");
				this.TextBox1.Attributes.Add("onkeydown", "return  txt_Onclick(this)");
				this.TextBox2.Attributes.Add("onkeydown", "return  txt_Onclick(this)");
				this.TextBox1.Attributes.Add("OnDblClick","dblClick();");
				this.TextBox2.Attributes.Add("OnDblClick","dblClick1();");
				this.txtBomType.Attributes.Add("OnDblClick","dblClick2()");
				this.txtShangCode.Attributes.Add("OnDblClick","dblClick3()");
			}

			//处理返回
			if(Session["BomID"]!=null)
			{
				this.TextBox1.Text = Session["BomID"].ToString();
				Session.Remove("BomID");
				return;
			}
			else if(Session["BomID1"]!=null)
			{
				this.TextBox2.Text = Session["BomID1"].ToString();
				Session.Remove("BomID1");
				return;
			}
			else if(Session["thingNumber"]!=null)
			{
				this.txtBomType.Text = Session["thingNumber"].ToString();
				Session.Remove("thingNumber");
				return;
			}
			else if(Session["MatterNumber"] !=null)
			{
				this.txtShangCode.Text = Session["MatterNumber"].ToString();
				Session.Remove("MatterNumber");
				return;
			}

			if (!IsPostBack)
			{
				// Sets up the toolbar for this user and page; see UIUtil.AdjustToolbar.
				UIUtil.AdjustToolbar(Toolbar1,Session["uid"].ToString(),"358");

				//显示对话框大小
				if(Session["nMenuNO"] != null)
				{
					string DialogSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(DialogSize!= null)
					{
						string [] JsArray = DialogSize.Split(',');
						//最大化
						if ((JsArray.GetUpperBound(0) == 2) && 
							(JsArray[2].ToLower() == "max"))
						{
							this.DialogDblMaxMin1.IsDialogMax = true;
							this.DialogDblMaxMin1.DialogLeft = -1;
							this.DialogDblMaxMin1.DialogTop = -1;
							try
							{
								this.DialogDblMaxMin1.DialogWidth = int.Parse(JsArray[0]);
							}
							catch
							{}
							try
							{
								this.DialogDblMaxMin1.DialogHeight = int.Parse(JsArray[1]);
							}
							catch
							{}
						}
					}
				}
			}

			if (!IsPostBack)
			{
				// The result buttons stay disabled until an explosion has been shown.
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSearch",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnFilter",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnSetup",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnPrint",false);
				UIUtil.EnableToolbarButtonByID(Toolbar1,"btnOutput",false);
			}
			// An "Event" in the query string is copied into Session, and the form's action is set
			// back to reduce_top.aspx.
			if(Request.QueryString["Event"] != null)
			{
				Session.Add("Event",Request.QueryString["Event"]);
				JSUtil.ExecuteBlock(this, "reduce_top.action=\"reduce_top.aspx\"");
			}

			if(Session["Event"] != null)
			{
				// After Search or Filter, the button switches to its "全部" state and the main
				// frame's form is submitted so it applies the event.
				switch(Session["Event"].ToString())
				{
					case "Search":
						ToolbarButton searchButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
						searchButton.Text = "全部";
						searchButton.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].reduce_main");
						break;
					case "Filter":
						ToolbarButton filterButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
						filterButton.Text = "全部";
						filterButton.ImageUrl="../../images/all.png";
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].reduce_main");
						break;
					default:
						break;
				}
			}
		}
		/// <summary>
		/// Buttons are told apart by the text that sender.ToString() returns, "ToolbarButton - "
		/// plus the button ID.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if(sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton searchButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnSearch");
				if(searchButton == null)
				{
					return;
				}
				// The button toggles: in its "搜索" state it opens the search dialog; otherwise it
				// returns to that state and asks the main frame to show all rows through the
				// "ShowAll" event.
				if(searchButton.Text == "搜索")
				{
					JSUtil.OpenDialog(this, "../../BaseInfo/SaleInfo/salefee_search_dialog.aspx", 240, 180, "reduce_top");					
					JSUtil.SubmitForm(this, "reduce_top");
				}
				else
				{
					searchButton.Text = "搜索";
					searchButton.ImageUrl = "../../images/search.png";
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].reduce_main");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnFilter")
			{
				ToolbarButton filterButton = UIUtil.GetToolbarButtonByID(Toolbar1,"btnFilter");
				if(filterButton == null)
				{
					return;
				}
				// Same toggle as Search, using the filter dialog.
				if(filterButton.Text == "筛选")
				{
					JSUtil.OpenDialog(this, "reduce_filter_dialog.aspx", 380, 290, "reduce_top");					
					JSUtil.SubmitForm(this, "reduce_top");
				}
				else
				{
					filterButton.Text = "筛选";
					filterButton.ImageUrl = "../../images/filter.png";						
					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].reduce_main");
				}
			}
			else if(sender.ToString() == "ToolbarButton - btnAnalyze")
			{
				//处理开始物料编号
				if((this.TextBox1.Text.ToString().Trim() == "ALL") || (this.TextBox1.Text.ToString().Trim() == ""))
				{
					this.ViewState.Add("strBeginBomID","ALL");
					this.strBeginBomID = "ALL";
				}
				else
				{
					if(this.InspectBom(this.TextBox1.Text.ToString().Trim(),"BomID") == -1)
					{
						JSUtil.Alert(this,"您输入的开始物料编号不存在！");
						return;
					}
					this.ViewState.Add("strBeginBomID",this.TextBox1.Text.ToString().Trim());
					this.strBeginBomID = this.TextBox1.Text.ToString().Trim();
				}

				//处理结束物料编号
				if((this.TextBox2.Text.ToString().Trim() == "ALL") || (this.TextBox2.Text.ToString().Trim() == ""))
				{
					this.ViewState.Add("strEndBomID","ALL");
					this.strEndBomID = "ALL";
				}
				else
				{
					if(this.InspectBom(this.TextBox2.Text.ToString().Trim(),"BomID") == -1)
					{
						JSUtil.Alert(this,"您输入的结束物料编号不存在！");
						return;
					}
					this.ViewState.Add("strEndBomID",this.TextBox2.Text.ToString().Trim());
					this.strEndBomID = this.TextBox2.Text.ToString().Trim();
				}

				//检查物料编号区间
				if(this.strBeginBomID != "ALL" && this.strEndBomID != "ALL" && this.strBeginBomID.CompareTo(this.strEndBomID) > 0)
				{
					JSUtil.Alert(this,"开始物料编号不能大于结束物料编号！");
					return;
				}

				//分解深度
				if(this.RadioButton1.Checked)
				{
					this.iDepth = 1;
					this.ViewState.Add("iDepth",iDepth);
				}
				else if(this.RadioButton2.Checked)
				{
					this.iDepth = -1;
				}

				//过滤物料编号
				if(this.FilterBomID() == -1)
				{
					return;
				}


				//检查指定的物料编号（下层代码是非宏观、是否是最底层物料、是否是设计类物料）
				if((this.strBeginBomID != "ALL") && (this.strEndBomID != "ALL") && (this.strBeginBomID == this.strEndBomID))
				{
					int iCode = this.GetLowCode(this.strEndBomID);
					if(iCode == -1)
					{
						JSUtil.Alert(this,"您输入的物料是独立物料,其没有子项！");
						return;
					}								

					if(this.IsParentBom(this.strEndBomID) == false)
					{
						JSUtil.Alert(this,"您输入的物料是最底层的物料,其没有子项！");
						return;
					}

					this.InspectBomID(this.strEndBomID);
				}

				//提示信息
				lblFlag.Text = " 正在分解中, 请等待···";

				//设置分解标记
				this.ViewState.Add("strReduce","yes");
				JSUtil.SubmitForm(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnSetup")
			{
				JSUtil.OpenDialog(this, "../../BaseInfo/SaleInfo/salefee_setup_dialog.aspx", 380, 290, "parent.frames[\"frame_main\"].reduce_main");					
			}
			else if(sender.ToString() == "ToolbarButton - btnOutput")
			{
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].reduce_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnPrint")
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].reduce_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")
			{
				//系统路径:\brametra\help
				if(File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\ProductData\\BillOfMaterials\\reduce.htm"))
				{
					JSUtil.OpenIEWindowRight(this, "../../help/ProductData/BillOfMaterials/reduce.htm", 250);
				}
				else if(DBUtil.IsHelpExists("ProductData/BillOfMaterials/reduce.aspx"))
				{
					//数据库中存储
					JSUtil.OpenIEWindowRight(this, "../../CommonPage/Help.aspx?FileName=ProductData/BillOfMaterials/reduce.aspx", 250);
				}
				else
				{
					ZenberiaDataBase zenberiaDB = new ZenberiaDataBase();
					JSUtil.Alert(this, zenberiaDB.Info(1400));
				}
			}
		}
	}
}
