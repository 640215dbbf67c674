/*
 * Finds the parents of items in a product structure, the reverse of a bill of materials lookup,
 * and hands the result to another frame through the session. Clicking the reverse button validates
 * the inputs and stores them in ViewState. That click then posts the form again, and Page_Load
 * runs ReverseBom under the application lock. ReverseBom builds a "child,parent," string, either
 * for one item (ReverseOne* methods) or for every item in a range (ReverseBySingle/ReverseByMuch
 * over an in-memory child-to-parent map). UpdateReverseResult can then filter that string against
 * a WHERE fragment. The final string goes into Session "strShowBomID", and the main frame is
 * pointed at reverse_main.aspx.
 */
namespace brametra.ProductData.BillOfMaterials
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;
	using System.Configuration;
	using System.Collections;
	using Microsoft.Web.UI.WebControls;


	/// <summary>
	/// Per-request state: every field starts fresh on each request, so values that must survive to
	/// the next postback are copied into ViewState or Session and read back in Page_Load.
	/// </summary>
	public class reverse_top : System.Web.UI.Page
	{
		#region 成员
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Label Label4;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		protected System.Web.UI.WebControls.Label lblFlag;
		protected System.Web.UI.WebControls.RadioButton RadioButton1;
		protected System.Web.UI.WebControls.RadioButton RadioButton2;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.DropDownList ddlStock;
		protected System.Web.UI.WebControls.DropDownList ddlControl;
		protected System.Web.UI.WebControls.DropDownList ddlBuy;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.TextBox txtShangCode;
		protected System.Web.UI.WebControls.TextBox txtBomType;

		/// <summary>
		/// One connection is shared by every query; each method calls Close before Open, so it
		/// works whether or not an earlier step left the connection open.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Data.SqlClient.SqlDataAdapter sqlAdapter = new SqlDataAdapter();
		/// <summary>
		/// Shared by ReverseBom, GetLowCode, InitData, InitDataOne and UpdateReverseResult; only
		/// ReverseBom and GetLowCode clear its parameters before reuse.
		/// </summary>
		protected System.Data.SqlClient.SqlCommand sqlSelectCmd = new SqlCommand();

		/// <summary>
		/// Item rows (id, low code) from InitData or InitDataOne, indexed by hashList;
		/// UpdateReverseResult later replaces it with the filter matches.
		/// </summary>
		protected DataTable tblBomNew = new DataTable();
		/// <summary>
		/// Structure rows (parent, child, and a configuration column only when loaded by
		/// InitDataOne).
		/// </summary>
		protected DataTable tblProduct = new DataTable();

		/// <summary>
		/// Accumulates "child,parent," pairs, plus "parent,*," when a parent's low code is 0,
		/// during one item's reverse.
		/// </summary>
		protected string strTemp = null;
		/// <summary>
		/// "ALL" means the range has no lower bound; strEndBomID uses the same marker for the upper
		/// bound.
		/// </summary>
		protected string strBeginBomID = null;
		protected string strEndBomID = null;
		/// <summary>
		/// Final result: rows of pairs separated by "#", e.g. "A,P,P,*#B,Q#" for a range.
		/// </summary>
		protected string strShowBom = null;

		/// <summary>
		/// 1 asks for one level of parents, -1 for all levels; ReverseBom does nothing for any
		/// other value.
		/// </summary>
		protected int iDepth = -1;
		/// <summary>
		/// Set when a reverse step throws, so Page_Load reports nested structure instead of showing
		/// a result.
		/// </summary>
		protected bool bF = false;

		/// <summary>
		/// Maps trimmed item id to its row index in tblBomNew, so get_LowCode needs no database
		/// call.
		/// </summary>
		protected Hashtable hashList = new Hashtable();
		/// <summary>
		/// Set of item ids that satisfy strUpdate, filled by UpdateReverseResult and read by
		/// VerdictID.
		/// </summary>
		protected Hashtable hashUpdate = new Hashtable();
		/// <summary>
		/// Maps child id to an ArrayList of its parent ids; children with no parent have no entry.
		/// </summary>
		protected Hashtable hashProduct = new Hashtable();

		/// <summary>
		/// Chosen configuration items as a comma-separated list; null means no configuration
		/// filter.
		/// </summary>
		protected string strProductItem = null;
		/// <summary>
		/// WHERE fragment built by FilterBomID; null means no filtering.
		/// </summary>
		protected string strUpdate = null;
		#endregion

		#region 确认对话框
		/*
		 * 描述：弹出确认框，确认后打开选项对话框
		 */ 
		private void Confirm(System.Web.UI.Page page, string description, string FormName)
		{
			string strScript;
			// Backslashes are escaped first so the backslashes added for quotes and line breaks
			// are not doubled, keeping the text a valid JavaScript string literal.
			string strMessage = description.Replace("\\", "\\\\");
			strMessage = strMessage.Replace("\"", "\\\"");
			strMessage = strMessage.Replace("\r", "\\r");
			strMessage = strMessage.Replace("\n", "\\n");

			strScript = "<script language=javascript>\n";
			strScript += "\tif (window.confirm(\"" + strMessage + "\")==true)\n";
			strScript += "\t{\n";
			strScript += "        retValue=window.showModalDialog( \"" + FormName + "\",null,\"dialogWidth:480px;dialogHeight:350px;help:no;unadorned:yes;resizable:yes;status:no\");\n";
			strScript += "    }\n";
			strScript += "</script>";

			// The current time is used as the script key, so each call gets a key based on when it
			// ran.
			string strKey = System.DateTime.Now.ToString();
			page.RegisterStartupScript(strKey, strScript);
		}
		#endregion

		#region 执行反查
		/*
		 * 描述：根据物料分类、商品代码、库存、购制、控制方式获取反查结果
		 * 返回：((strUpdate != null) ？过滤后的反查结果 : 原反查结果）  
		 */
		private string UpdateReverseResult(string strBomID)
		{
			string strNewTemp = null;
			string[] strTempArr;
			string[] strArr;
			string strSrcTemp = null;


			// With no filter the reverse string is returned unchanged.
			if(strUpdate != null)
			{
				DataSet ds = new DataSet();

				this.sqlSelectCmd.CommandText = string.Format("select  物料编号  from  物料档案_基本档案  where {0} ",this.strUpdate);
				this.sqlSelectCmd.Connection = this.sqlConnection1;
				sqlConnection1.Close();
				sqlConnection1.Open();
				this.sqlAdapter.SelectCommand = this.sqlSelectCmd;
				this.sqlAdapter.Fill(ds,"Table1");
				this.tblBomNew = ds.Tables["Table1"];
				sqlConnection1.Close();
				
				int len = tblBomNew.Rows.Count;

				for(int i = 0; i < len; i++)
				{
					// Only membership matters; the index value is never read, and a repeated
					// trimmed id makes Hashtable.Add throw.
					hashUpdate.Add(tblBomNew.Rows[i][0].ToString().Trim(),i);
				}

				// Drops the final character, expected to be the trailing "#", so Split yields no
				// empty last row.
				string strResult = strBomID.Remove(strBomID.Length - 1,1);				//去掉最后一个"#"

				strArr = strResult.Split('#');

				for(int i = 0; i <= strArr.GetUpperBound(0); i++)
				{
					string strTempRow = strArr[i];

					strTempArr = strTempRow.Split(',');

					strSrcTemp = null;

					// Entries come in (child, parent) pairs, so j steps by 2 and j + 1 is the
					// parent.
					for(int j = 0; j <= strTempArr.GetUpperBound(0); j+= 2)
					{	
						// A pair kept by the filter: with hashUpdate = {B}, row "A,B,B,*" keeps
						// (A,B) because B matches and (B,*) because its item B matches, giving
						// "A,B,B,*#".
						if(strTempArr[j + 1] != "*")
						{
							if(VerdictID(strTempArr[j + 1]))
							{
								strSrcTemp = strSrcTemp + strTempArr[j] + "," + strTempArr[j + 1]+ ",";
							}
						}
						else
						{
							if(VerdictID(strTempArr[j]))
							{
								strSrcTemp = strSrcTemp + strTempArr[j] + "," + "*" + ",";
							}
						}
					}

					// A row with no kept pairs is dropped entirely; if every row is dropped the
					// result stays null, which Page_Load reports as no matching records.
					if(strSrcTemp != null)
					{
						strNewTemp += strSrcTemp.Remove(strSrcTemp.Length - 1,1);
						strNewTemp += "#";
					}					
				}

			}
			else
			{
				strNewTemp = strBomID;
			}

			return strNewTemp;
		}

		/*
		 * 描述：根据库存、控制、购制、物料分类、商品代码生成过滤条件
		 */
		private int FilterBomID()
		{
			string[] strArr;
			char[] spl;

			// "A" in each drop-down means no restriction on that column.
			if(this.ddlStock.SelectedItem.Value != "A")
			{
				this.strUpdate = " 库存='" + this.ddlStock.SelectedItem.Value + "'";
			}

			if(this.ddlControl.SelectedItem.Value != "A")
			{   
				if(strUpdate != null)
				{
					// Each later condition is joined with "and" only when an earlier one exists,
					// so the first condition never starts with it.
					strUpdate  +=  "and ";
				}
                strUpdate = strUpdate + " 控制= '" + this.ddlControl.SelectedItem.Value + "'";

			}

			if(this.ddlBuy.SelectedItem.Value != "A")
			{
				if(strUpdate != null)
				{
					strUpdate += " and ";
				}
				strUpdate = strUpdate + " 购制= '" + this.ddlBuy.SelectedItem.Value + "'";
			}

			if(this.txtBomType.Text.Trim() != "")
			{
				// Only the text before the first '.' is checked and used, e.g. "01.Parts" filters
				// on "01".
				if(InspectBom(this.txtBomType.Text.ToString().Trim().Split('.')[0],"BomType") != -1)
				{
					strArr = this.txtBomType.Text.ToString().Trim().Split('.');

					if(strArr.Length != 0)
					{
						if(strUpdate != null)
						{
							strUpdate +=  "and ";
						}

						strUpdate = strUpdate + "物料分类='"+  strArr[0]  + "'";
					}
				}
				else
				{
					// Returns -1 right after the alert so the caller can stop; strUpdate may
					// already hold the drop-down conditions.
					JSUtil.Alert(this,"您输入的物料分类有误！");
					return -1;
				}
			}

			if(this.txtShangCode.Text.Trim() != "")
			{
				spl = new char[1];   
				spl[0] = '.';
				  
				string[] strArrTrim = this.txtShangCode.Text.ToString().Trim().Split(spl);

				if(strArrTrim.Length != 0 && InspectBom(strArrTrim[0],"ShangCode") != -1)
				{
					if(strUpdate != null)
					{
						strUpdate +=  "and ";
					}

					strUpdate = strUpdate + "商品代码='"+  strArrTrim[0]  + "'";
				}
				else
				{
					JSUtil.Alert(this,"您输入的商品代码有误！");
					return -1;
				}
			}		

			// Saved so a later request can rebuild the filter; ViewState.Add replaces any earlier
			// value.
			this.ViewState.Add("strUpdate",strUpdate);
			return 0;
		}

		/*
		 * 描述：检测物料条码或者分类代码或者商品代码是否存于数据库中
		 * 物料编号：strFlag = "BomID"
		 * 物料类别：strFlag = "BomType"
		 * 商品代码: strFlag = "ShangCode"
		 * 返回： -1：不存于库存档案表中  0：存于库存档案表中
		 */ 
		private int InspectBom(string strBomID,string strFlag)
		{	
			SqlCommand sqlCmd = new SqlCommand();

			sqlCmd.Connection = this.sqlConnection1;

			// strFlag picks the table: "BomID" item, "BomType" class, "ShangCode" goods code.
			if(strFlag == "BomID")
			{
				sqlCmd.CommandText = "select  物料编号  from  物料档案_基本档案   where   物料编号=@Code ";			//检测物料编码是否存在
			}
			else if(strFlag == "BomType")
			{
				sqlCmd.CommandText = "select   分类编号  from  物料档案_物料分类   where   分类编号=@Code ";			//检测物料类别是否存在
			}
			else if(strFlag == "ShangCode")
			{
				sqlCmd.CommandText = "select   商品代码  from  物料档案_商品代码   where   商品代码=@Code ";			//检测商品代码是否存在
			}
			// The code is passed as a parameter rather than concatenated into the SQL text.
			sqlCmd.Parameters.Add("@Code", SqlDbType.NVarChar).Value = strBomID;
		
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();

			SqlDataReader sqlRead = sqlCmd.ExecuteReader();

			// Any returned row means the code exists: 0 for found, -1 for not found.
			if(!sqlRead.Read())
			{
				sqlRead.Close();
				this.sqlConnection1.Close();
				return -1;				//为空
			}
			
			sqlRead.Close();
			this.sqlConnection1.Close();

			return 0;
		}

		/// <summary>
		/// True only when the id passed the strUpdate filter; hashUpdate must be filled first.
		/// </summary>
		private bool VerdictID(string strBomID)
		{
			if(hashUpdate.ContainsKey(strBomID))
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		#endregion

		#region 处理产品结构中的选项表
		/*
		 * 描述：从选项表中获取选项档案项
		 */ 
		private string GetProductItem(string strParentID, string strChildID)
		{
			string strQuery = null;
			string strSel;
			DataRow[] drs;
			
			// Finds the structure link from this parent to this child; the first matching row
			// decides.
			strSel = " 父项编号='" + strParentID +  "'" 
				   + "and 子项编号='"+ strChildID + "'";
			drs = tblProduct.Select(strSel);
			if(drs.Length != 0)
			{
				// Column 2 exists only in the table loaded by InitDataOne, so this lookup relies
				// on that load having run.
				strQuery = drs[0][2].ToString().Trim();
			}

			return strQuery;
		}

		/*
		 * 描述：检测选项档案项是否在选项列表项中
		 * 返回值：bool
		 */ 
		private bool CompareItem(string strItem)
		{
			bool bInfo = false;

			string strBuffer = strItem.ToString();
			// True when any non-blank entry of strItem, after trimming, equals an untrimmed entry
			// of strProductItem, e.g. "X, Y" against "Y,Z" matches on "Y".
			string[] strBeyondItem = strBuffer.Split(',');

			strBuffer = this.strProductItem.ToString();
			string[] strProductItem = strBuffer.Split(',');

			for(int i = 0; i <= strBeyondItem.GetUpperBound(0);i++)
			{
				bool bCompare = false;

				for(int j = 0;j <= strProductItem.GetUpperBound(0);j++)
				{
					if(strBeyondItem[i].ToString().Trim() != "" && strProductItem[j].ToString().CompareTo(strBeyondItem[i].ToString().Trim()) == 0)
					{
						bCompare = true;
					}
				}
				
				// One match is enough; later entries cannot turn the result back to false.
				bInfo = bInfo || bCompare;
			}

			return bInfo;
		}
		#endregion

		#region 查询品物料编号，反查前的数据初始化
		
		/*
		 * 描述：查询品物料编号
		 */ 
		private void InspectBomID(string strBomID)
		{	
			bool bQuery = false;
			string strMatrixItem = null;
			bool bMatrix = false;

			SqlCommand sqlCmd = new SqlCommand();
			sqlCmd.Connection = this.sqlConnection1;
			// The same @BomID parameter serves all three queries below.
			sqlCmd.Parameters.Add("@BomID", SqlDbType.NVarChar).Value = strBomID;

			this.sqlConnection1.Close();
			this.sqlConnection1.Open();

			//检测"物料编号"是否为矩阵父项
			sqlCmd.CommandText = " select   矩阵父项,产品系列  from  物料档案_设计档案  where 物料编号=@BomID";
			SqlDataReader sqlRead = sqlCmd.ExecuteReader();
			if(sqlRead.Read())
			{
				// The empty-string check skips a null value before GetBoolean reads the column.
				if(sqlRead[0].ToString() != "")
				{
					bMatrix = sqlRead.GetBoolean(0);
					if(bMatrix)
					{
						strMatrixItem = sqlRead[1].ToString().Trim();
					}
				}
			}

			sqlRead.Close();
			this.sqlConnection1.Close();

			if(bMatrix)
			{
				// A matrix parent stores its product series in the session, then asks through a
				// confirm box whether to open the option dialog.
				Session.Add("strProduct",strMatrixItem);
				string strMessage = " 您要选择选项吗？";
				Confirm(this,strMessage,"chooseitem.dialog.aspx");
			}
			else
			{
				//检测"物料编号"是否为预配置号
				sqlCmd.CommandText = " select  物料分类  from  物料档案_基本档案   where  物料编号=@BomID";
				this.sqlConnection1.Close();
				this.sqlConnection1.Open();

				sqlRead = sqlCmd.ExecuteReader();
				if(sqlRead.Read())
				{
					if(sqlRead[0].ToString().Trim() != "")
					{
						// Only class "99" triggers the lookup of the preconfiguration row below.
						if(sqlRead[0].ToString().Trim() == "99")
						{
							bQuery = true;
						}
					}
				}

				sqlRead.Close();
				this.sqlConnection1.Close();

				if(bQuery)
				{
					sqlCmd.CommandText = "select  物料编号,产品配置  from  产品结构_预配置表  where  预配置号=@BomID";
					this.sqlConnection1.Close();
					this.sqlConnection1.Open();

					sqlRead = sqlCmd.ExecuteReader();
					if(sqlRead.Read())
					{
						if(sqlRead[0].ToString().Trim() != "")
						{
							// Saved for the next postback; Page_Load reads "strProductItem" back
							// only when the session holds none.
							this.ViewState.Add("strQueryID",sqlRead[0].ToString().Trim());
						}
                        if(sqlRead[1].ToString().Trim() !="")
						{
							this.ViewState.Add("strProductItem",sqlRead[1].ToString().Trim());
						}
					}

					sqlRead.Close();
					this.sqlConnection1.Close();
				}
			}
			
			// Marks in ViewState that this check ran before the form is submitted again.
			this.ViewState.Add("QueryBom","yes");
				
			JSUtil.SubmitForm(this);
		}



		/*
		 * 描述：加载物料与结构数据（含产品配制）
		 */ 
		private void InitDataOne()
		{
			DataSet dstemp = new DataSet();

			// Low code is the second column; get_LowCode reads it by row index.
			this.sqlSelectCmd.CommandText = "select  物料编号,低位代码   from  物料档案_基本档案      order by  物料编号  ";
			this.sqlSelectCmd.Connection = this.sqlConnection1;
			this.sqlSelectCmd.CommandTimeout = 900;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			this.sqlAdapter.SelectCommand = this.sqlSelectCmd;
			this.sqlAdapter.Fill(dstemp,"物料_物料编号_new");
			tblBomNew = dstemp.Tables["物料_物料编号_new"];

			// Loads the third, configuration column that GetProductItem needs.
			this.sqlSelectCmd.CommandText = "select  父项编号,子项编号,产品配制  from  产品结构_结构文件 ";
			this.sqlAdapter.Fill(dstemp,"产品_结构文件");
			tblProduct = dstemp.Tables["产品_结构文件"];

			this.sqlConnection1.Close();
			
			float	iCountNew 	= tblBomNew.Rows.Count;

			for(int i = 0; i < iCountNew; i++)
			{
				//填充物料表Hashtable，<物料编号，次数>
				hashList.Add(tblBomNew.Rows[i][0].ToString().Trim(),i);
			}

		}

		/*
		 * 描述：加载物料与结构数据，并建立子项到父项的列表
		 */ 
		private void InitData()
		{
			DataSet dstemp = new DataSet();

			this.sqlSelectCmd.CommandText = "select  物料编号,低位代码  from  物料档案_基本档案      order by  物料编号  ";
			this.sqlSelectCmd.Connection = this.sqlConnection1;
			this.sqlSelectCmd.CommandTimeout = 900;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			this.sqlAdapter.SelectCommand = this.sqlSelectCmd;
			this.sqlAdapter.Fill(dstemp,"物料_物料编号_new");
			tblBomNew = dstemp.Tables["物料_物料编号_new"];

			this.sqlSelectCmd.CommandText = "select  父项编号,子项编号  from  产品结构_结构文件 ";
			this.sqlAdapter.Fill(dstemp,"产品_结构文件");
			tblProduct = dstemp.Tables["产品_结构文件"];

			this.sqlConnection1.Close();
		
			float	iCountNew 	= tblBomNew.Rows.Count;

			for(int i = 0; i < iCountNew; i++)
			{
				//填充物料表Hashtable，<物料编号，次数>
				hashList.Add(tblBomNew.Rows[i][0].ToString().Trim(),i);
			}

			ArrayList listsProduct;
			string strSel = null;
			DataRow[] drs;

			float	iCount 	= tblBomNew.Rows.Count;

			for(int i = 0; i < iCount; i++)
			{
				// One in-memory Select per item builds the reverse map; each matching row's parent
				// is collected.
				strSel = " 子项编号 ='"+ tblBomNew.Rows[i][0].ToString().Trim() +"'" ;
				drs = tblProduct.Select(strSel);

				if(drs.Length != 0)
				{
					listsProduct = new ArrayList();
				
					for(int j = drs.Length,m = 0;m < j ;m++)
					{
						listsProduct.Add(drs[m][0].ToString().Trim());
					}
		
					// Keyed by trimmed child id, which is how ReverseBySingle and ReverseByMuch
					// look it up.
					hashProduct.Add(tblBomNew.Rows[i][0].ToString().Trim(),listsProduct);
				}

			}
		}

		private int get_LowCode(string strBomID)
		{
			int iRow;

			try
			{
				// An unknown id gives null, and unboxing null to int throws, so unknown items
				// return -1.
				iRow = (int)hashList[strBomID];
			}
			catch
			{
				return -1;
			}

			// A blank low code also gives -1; a non-numeric one makes int.Parse throw to the
			// caller.
			if(tblBomNew.Rows[iRow][1].ToString().Trim() != "")
			{
				return int.Parse(tblBomNew.Rows[iRow][1].ToString().Trim());
			}

			return -1;
		}
		#endregion


		#region 一阶反查
		/*
		 * 描述：单一反查
		 */ 
		private void ReverseOneBySingle(string strBomID)
		{	
			string strInfo = null;

			SqlCommand sqlCmd = new SqlCommand();

			sqlCmd.Connection = this.sqlConnection1;

			this.sqlConnection1.Close();
			this.sqlConnection1.Open();

			// One level only: each direct parent from the database is appended as "child,parent,".
			sqlCmd.CommandText = "select  父项编号  from  产品结构_结构文件  where 子项编号=@BomID";
			sqlCmd.Parameters.Add("@BomID", SqlDbType.NVarChar).Value = strBomID;
			SqlDataReader sqlRead = sqlCmd.ExecuteReader();
			
			while(sqlRead.Read())
			{
				if(sqlRead[0].ToString() != "")
				{
					strInfo = sqlRead[0].ToString().Trim();
					this.strTemp += strBomID + "," + strInfo + ",";
				}
			}

		}

		/*
		 * 描述：多个反查
		 */ 
		private void ReverseOneByMuch(string strBomID)
		{
			string strInfo = null;
			string strSel;
			DataRow[] drs;
			int iRow;

			// Walks tblProduct in memory, so InitDataOne must have loaded it first.
			strSel = " 子项编号= '" + strBomID + "'";

			drs = tblProduct.Select(strSel);

			if(drs.Length != 0)
			{
				iRow = drs.Length;

				for(int i = 0;i < iRow;i++)
				{
					strInfo = drs[i][0].ToString().Trim();

					{
						// With no configuration chosen every parent is kept, as reduce_top does.
						string strQuery = this.strProductItem == null ? "" : GetProductItem(strInfo,strBomID);

						// A link with no configuration always counts; otherwise its items must
						// overlap the chosen configuration.
						if(strQuery.Trim() == "" || CompareItem(strQuery))
						{
							this.strTemp += strBomID + "," + strInfo + ",";

							// A parent with low code 0 also gets a "parent,*," entry marking it as
							// a top item.
							if(get_LowCode(strInfo) == 0)
							{
								this.strTemp = this.strTemp + strInfo + ",*,";
							}

							// Recursion climbs to every ancestor; the same ancestor reached by two
							// paths is written once per path.
							ReverseOneByMuch(strInfo);
						}
					}
				}
			}
		}
		#endregion

		#region 正常反查
		/*
		 * 描述：正常的单一反查
		 */ 
		private void ReverseBySingle(string strBomID)
		{

			string strInfo = null;
			
			// Parents come from the map built by InitData; no map entry means no parents and
			// nothing is appended.
			ArrayList listsProduct = (ArrayList)hashProduct[strBomID];

			if(listsProduct != null)
			{
				int temp =listsProduct.Count;

				for(int i = 0; i < temp; i++)
				{
					strInfo = listsProduct[i].ToString();
					this.strTemp += strBomID + "," + strInfo + ",";

					if(get_LowCode(strInfo) == 0)
					{
						this.strTemp = this.strTemp + strInfo + ",*,";
					}
				}
			}
			
	
		}

		/*
		 * 描述：多阶反查
		 */ 
		private void ReverseByMuch(string strBomID)
		{
			string strInfo = null;
			
			ArrayList listsProduct = (ArrayList)hashProduct[strBomID];


			if(listsProduct != null)
			{
				int temp =listsProduct.Count;

				for(int i = 0; i < temp; i++)
				{
					strInfo = listsProduct[i].ToString();
					this.strTemp += strBomID + "," + strInfo + ",";

					if(get_LowCode(strInfo) == 0)
					{
						this.strTemp = this.strTemp + strInfo + ",*,";
					}
	
					// Same as ReverseBySingle, but recursing so every ancestor level is appended.
					ReverseByMuch(strInfo);
				}
			}
		}
		#endregion

		#region 响应程序
		private void ReverseBom()
		{
			DataTable tblTemp = new DataTable();
			DataSet dstemp = new DataSet();
			
			this.sqlSelectCmd.Connection = this.sqlConnection1;
			this.sqlAdapter.SelectCommand = this.sqlSelectCmd;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();
			this.sqlSelectCmd.Parameters.Clear();
		

			// Picks the item list: both bounds ALL gives every item, otherwise a range or a
			// one-sided bound.
			if(strBeginBomID == "ALL" && strEndBomID == "ALL")				//起止物料编号均为ALL
			{
				this.sqlSelectCmd.CommandText = "select  物料编号  from  物料档案_基本档案 ";
			}
			else if(strBeginBomID != "ALL" && strEndBomID != "ALL" && strBeginBomID != strEndBomID)  //起止物料编号均不为ALL
			{
				// The bounds are compared as strings, so "10" falls between "1" and "2".
				this.sqlSelectCmd.CommandText = "select  物料编号  from  物料档案_基本档案  where 物料编号>=@BeginBomID and 物料编号<=@EndBomID";
				this.sqlSelectCmd.Parameters.Add("@BeginBomID", SqlDbType.NVarChar).Value = strBeginBomID;
				this.sqlSelectCmd.Parameters.Add("@EndBomID", SqlDbType.NVarChar).Value = strEndBomID;
			}
			else if(strBeginBomID != "ALL")													//仅起始物料编号不为ALL
			{
				// This branch also runs when both bounds are the same item; that list is not used
				// then, because the single-item path below takes over.
				this.sqlSelectCmd.CommandText = "select  物料编号  from  物料档案_基本档案  where 物料编号>=@BeginBomID ";
				this.sqlSelectCmd.Parameters.Add("@BeginBomID", SqlDbType.NVarChar).Value = strBeginBomID;
			}
			else																			//仅结束物料编号不为ALL
			{
				this.sqlSelectCmd.CommandText = "select  物料编号  from  物料档案_基本档案  where  物料编号<=@EndBomID";
				this.sqlSelectCmd.Parameters.Add("@EndBomID", SqlDbType.NVarChar).Value = strEndBomID;
			}

			this.sqlAdapter.Fill(dstemp,"Table1");
			tblTemp = dstemp.Tables["Table1"];
			sqlConnection1.Close();


			// One item: its result is the pair string with the trailing comma removed and no "#"
			// appended.
			if(strBeginBomID != "ALL" && strEndBomID != "ALL" && strBeginBomID == strEndBomID)
			{
				try
				{
					if(this.iDepth == 1)
					{
						ReverseOneBySingle(strEndBomID);
					}
					else if(this.iDepth == -1)
					{
						// InitDataOne must load the configuration column before ReverseOneByMuch
						// calls GetProductItem.
						InitDataOne();
						ReverseOneByMuch(strEndBomID);
					}
				}
				catch
				{
					// Any exception ends the reverse and is reported through bF.
					this.bF = true;
					return ;
				}

				if(strTemp != null)
				{
					strShowBom = strTemp.Remove(this.strTemp.Length - 1,1);
				}
			}
			else
			{

				// Range mode: InitData builds the child-to-parent map once, then each item is
				// looked up in memory.
				InitData();

				int rows = tblTemp.Rows.Count;
				int iLowCode;

				for(int i = 0; i < rows; i++)
				{

					iLowCode = get_LowCode(tblTemp.Rows[i][0].ToString().Trim());

					// Items with low code 0 are skipped because they are top items, and items with
					// -1 because they are unknown or have no low code.
					if(iLowCode != 0 && iLowCode != -1)
					{
						try
						{
							if(this.iDepth == 1)
							{
								ReverseBySingle(tblTemp.Rows[i][0].ToString().Trim());
							}
							else if(this.iDepth == -1)
							{
								ReverseByMuch(tblTemp.Rows[i][0].ToString().Trim());
							}
						}
						catch
						{
							this.bF = true;
							break;
						}
					}

					if(strTemp != null)
					{
						// Each item's pairs become one row, e.g. item A with parent P of low code
						// 0 gives "A,P,P,*#".
						strShowBom = strShowBom + strTemp.Remove(this.strTemp.Length- 1,1) + "#";
					}
					// Reset so the next item starts its own row.
					strTemp = null;
				}
			}
		}

		/*
		 * 描述：检测物料的低位码
		 */ 		
		private int GetLowCode(string strBomID)
		{
			int iLowCode = -1;

			this.sqlSelectCmd.Connection = this.sqlConnection1;
			this.sqlConnection1.Close();
			this.sqlConnection1.Open();

			// Database version of get_LowCode, used before any table is loaded; -1 means missing
			// row or blank value.
			this.sqlSelectCmd.CommandText = " select  低位代码  from  物料档案_基本档案  where 物料编号=@BomID";
			this.sqlSelectCmd.Parameters.Clear();
			this.sqlSelectCmd.Parameters.Add("@BomID", SqlDbType.NVarChar).Value = strBomID;
			SqlDataReader sqlRead = sqlSelectCmd.ExecuteReader();

			if(sqlRead.Read() && sqlRead[0].ToString().Trim() != "")
			{
				iLowCode = int.Parse(sqlRead[0].ToString().Trim());
			}

			sqlRead.Close();
			this.sqlConnection1.Close();


			return iLowCode;
		}
		#endregion		

		#region WebForm1
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				// Users with no session id are sent to the login page.
				this.Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				this.Response.End();
			}

			// Once "Show" is in the session, the result toolbar buttons are enabled again and the
			// flag cleared.
			if(Session["Show"] != null)
			{
				UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnSearch", true);
				UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnFilter", true);
				UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnSetup", true);
				UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnPrint", true);
				UIUtil.EnableToolbarButtonByID(this.Toolbar1, "btnOutput", true);

				this.lblFlag.Text = "";
				Session.Remove("Show");
			}

			//点击反查时
			if(this.ViewState["strReverse"] != null)
			{
				// Load runs before the button event, so this branch runs on the submit that
				// follows a reverse click, reading the inputs that click stored in ViewState.
				if(Session["strProductItem"] != null)
				{
					this.strProductItem = Session["strProductItem"].ToString();
					Session.Remove("strProductItem");
				}
				else if(this.ViewState["strProductItem"] != null)
				{
					// A value in the session takes precedence over the one saved by InspectBomID.
					this.strProductItem = this.ViewState["strProductItem"].ToString();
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
					// Only a one-level choice is saved, so when this entry is missing the field
					// keeps its default of -1 for all levels.
					this.iDepth = (int)this.ViewState["iDepth"];
					this.ViewState.Remove("iDepth");
				}

				this.ViewState.Remove("strReverse");

				// The application lock lets only one request run ReverseBom at a time.
				Application.Lock();
				ReverseBom();
				Application.UnLock();

				if(this.bF)
				{
					this.lblFlag.Text ="";
					JSUtil.Alert(this,"产品结构中有结构嵌套，请先进行结构嵌套检查！");return ;
				}
				else if(strShowBom != null)
				{
					// A failed reverse returns before this point, so only a complete result
					// reaches the filter.
					string strShowBomID = UpdateReverseResult(strShowBom);
					
					if(strShowBomID != null)
					{
						Session.Add("strShowBomID",strShowBomID);
					}
					else
					{
						lblFlag.Text ="";
						JSUtil.Alert(this,"此次分解没有符合条件的记录项！");return ;
					}

					// The main frame loads reverse_main.aspx, which is expected to read Session
					// "strShowBomID".
					JSUtil.ExecuteStartup(this," this.parent.document.frames[\"frame_main\"].location=\"reverse_main.aspx\"");
				}

				return ;
			}



			//第一次进页面时初始化
			if(!IsPostBack)
			{
				TextBox1.Text = "ALL";
				TextBox2.Text = "ALL";
				TextBox1.Attributes.Add("onfocus","textbox_onfocus(this)");
				TextBox2.Attributes.Add("onfocus","textbox_onfocus(this)");

				TextBox1.Attributes.Add("onkeydown","return  txt_Onclick(this)");
				TextBox2.Attributes.Add("onkeydown","return  txt_Onclick(this)");

				TextBox1.Attributes.Add("OnDblClick", "dblClick();");
				TextBox2.Attributes.Add("OnDblClick", "dblClick1();");

				txtBomType.Attributes.Add("OnDblClick","dblClick2()");
				txtShangCode.Attributes.Add("OnDblClick","dblClick3()");
			}
			
			// Values set by the picker dialogs fill one field each and end the request early, so
			// only one is applied per request.
			if(Session["BomID"] != null)
			{
				TextBox1.Text = Session["BomID"].ToString();
				Session.Remove("BomID");
				return ;
			}
            else if(Session["BomID1"] != null)
			{
				TextBox2.Text = Session["BomID1"].ToString();
				Session.Remove("BomID1");
				return ;
			}
			else if(Session["thingNumber"] != null)
			{
				txtBomType.Text = Session["thingNumber"].ToString();
				Session.Remove("thingNumber");
				return ;
			}
			else if(Session["MatterNumber"] != null)
			{
				txtShangCode.Text = Session["MatterNumber"].ToString();
				Session.Remove("MatterNumber");
				return ;
			}


			//获取对话框信息
			if(!IsPostBack)
			{

				UIUtil.AdjustToolbar(this.Toolbar1, Session["uid"].ToString(), "359");

				if(Session["nMenuNO"] != null)
				{
					string strDialogSize = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if(strDialogSize != null)
					{
						// The menu setting must have exactly three parts, width,height,max; width
						// or height that fail to parse are left unchanged.
						string[] DialogSize = strDialogSize.Split(',');
						if(DialogSize.GetUpperBound(0) == 2)
						{
							if(DialogSize[2].ToLower() == "max")
							{
								this.DialogDblMaxMin1.IsDialogMax = true;
								this.DialogDblMaxMin1.DialogLeft = -1;
								this.DialogDblMaxMin1.DialogTop = -1;
								try
								{
									this.DialogDblMaxMin1.DialogWidth = System.Int32.Parse(DialogSize[0]);
								}
								catch{}
								try
								{
									this.DialogDblMaxMin1.DialogHeight = System.Int32.Parse(DialogSize[1]);
								}
								catch{}
							}
						}
					}
				}
			}
			
			//第一次进页面时，禁用工具栏按钮
			if(!IsPostBack)
			{
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnSearch",false);
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnFilter",false);
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnSetup",false);
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnPrint",false);
				UIUtil.EnableToolbarButtonByID(this.Toolbar1,"btnOutput",false);
			}

			// An "Event" query value is copied into the session so the switch below can act on it.
			if(Request.QueryString["Event"] != null )
			{
				Session.Add("Event",Request.QueryString["Event"]);

				//返回到本页面
				JSUtil.ExecuteBlock(this,"reverse_top.action=\"reverse_top.aspx\"");
			}

			if(Session["Event"] != null)
			{
				string strEvent = Session["Event"].ToString();

				switch(strEvent)
				{
					case "Search":  //查询
						ToolbarButton btnSearch = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnSearch");
						// After a search or filter the button turns into "全部", which the click
						// handler later treats as the show-all action.
						btnSearch.Text = "全部";
						btnSearch.ImageUrl = "../../images/all.png";
						//显示所有记录
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].reverse_main");
						break;

					case "Filter":	//筛选
						ToolbarButton btnFilter = UIUtil.GetToolbarButtonByID(this.Toolbar1,"btnFilter");
						btnFilter.Text = "全部";
						btnFilter.ImageUrl = "../../images/all.png";
						//显示所有记录
						JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].reverse_main");
						break;
					default:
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.Toolbar1.ButtonClick += new EventHandler(this.Toolbar1_ButtonClick);
			this.ID = "reverse_top";
			this.Load += new EventHandler(this.Page_Load);
		}

		/// <summary>
		/// 工具栏事件响应函数
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, EventArgs e)
		{
			// Buttons are told apart by their ToString text, so this relies on that exact
			// "ToolbarButton - id" format.
			if(sender.ToString() == "ToolbarButton - btnExit")    //退出反查
			{ 
				JSUtil.CloseParent(this);
				return ;
			}
			else if(sender.ToString() == "ToolbarButton - btnSearch")
			{
				ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnSearch");
				if (btn == null) 
				{
					return ;
				}

				// The initial label opens the dialog; any other label resets the button and asks
				// the main frame to show all rows.
				if (btn.Text == "搜索")			//搜索
				{
					//设置对话框大小
					JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_search_dialog.aspx",240, 180,"reverse_top");
					JSUtil.SubmitForm(this,"reverse_top");

				}
				else							//返回
				{
					btn.Text = "搜索";
					btn.ImageUrl = "../../images/search.png";

					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].reverse_main");
				}

			}
			else if(sender.ToString() == "ToolbarButton - btnFilter")
			{
				ToolbarButton btn = UIUtil.GetToolbarButtonByID(Toolbar1, "btnFilter");
				if (btn == null) 
				{
					return ;
				}

				if (btn.Text == "筛选")			//筛选
				{
					//设置对话框大小
					JSUtil.OpenDialog(this,"reverse_filter_dialog.aspx",380, 290,"reverse_top");
					JSUtil.SubmitForm(this,"reverse_top");

				}
				else							//返回
				{
					btn.Text = "筛选";
					btn.ImageUrl = "../../images/filter.png";

					Session.Add("Event","ShowAll");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].reverse_main");
				}

			}
			else if(sender.ToString() == "ToolbarButton - btnReverse")
			{
				//检测开始物料编码是否为空或者ALL，并且是否存于物料档案中
				if(TextBox1.Text.ToString().Trim() == "ALL" || TextBox1.Text.ToString().Trim() == "")
				{
					this.ViewState.Add("strBeginBomID","ALL");
					strBeginBomID = "ALL";
				}
				else
				{
					// Empty or "ALL" means no bound; any other code must exist in the item table.
					if(InspectBom(TextBox1.Text.ToString().Trim(),"BomID") == -1)
					{
						JSUtil.Alert(this,"您输入的开始物料编号不存在！");
						return ;
					}
					else
					{
						this.ViewState.Add("strBeginBomID",TextBox1.Text.ToString().Trim());
						strBeginBomID = TextBox1.Text.ToString().Trim();
					}
				}

				//检测结束物料编码是否为空或者ALL，并且是否存于物料档案中
				if(TextBox2.Text.ToString().Trim() == "ALL" || TextBox2.Text.ToString().Trim() == "")
				{
					this.ViewState.Add("strEndBomID","ALL");
					strEndBomID = "ALL";
				}		
				else
				{
					if(InspectBom(TextBox2.Text.ToString().Trim(),"BomID") == -1)
					{
						JSUtil.Alert(this,"您输入的结束物料编号不存在！");
						return ;
					}
					else
					{
						this.ViewState.Add("strEndBomID",TextBox2.Text.ToString().Trim());
						strEndBomID = TextBox2.Text.ToString().Trim();
					}
				}

				//检测开始物料编号与结束物料编号，开始物料编号要比结束物料编号小
				if(this.ViewState["strBeginBomID"].ToString() != "ALL" && this.ViewState["strEndBomID"].ToString() != "ALL"
					&& this.ViewState["strBeginBomID"].ToString().CompareTo(this.ViewState["strEndBomID"].ToString()) > 0)
				{
					// Uses String.CompareTo, a culture-aware comparison, to require begin not
					// greater than end.
					JSUtil.Alert(this,"开始物料编号不能大于结束物料编号！");
					return ;
				}

				//检测一阶反查与多阶反查
				if(this.RadioButton1.Checked)
				{
					iDepth = 1;
					this.ViewState.Add("iDepth",this.iDepth);
				}
				else if(this.RadioButton2.Checked)
				{
					// Not saved to ViewState; Page_Load falls back to the default -1 on the next
					// postback.
					iDepth = -1;
				}

				//当反查单个物料时，检测物料是否已是最顶级，点否时不让反查
				if(strBeginBomID != "ALL" && strEndBomID != "ALL" && strBeginBomID == strEndBomID)
				{
					// One item: a low code of -1 or 0 means there are no parents to find, so the
					// reverse is refused.
					int iLowCode = GetLowCode(strEndBomID);
					if(iLowCode == -1) //物料档案中不存在END物料编号
					{
						JSUtil.Alert(this,"您输入的物料是独立物料,其没有父项！");
						return ;
					}
					else if(iLowCode == 0)
					{
						JSUtil.Alert(this,"您输入的物料是最顶层的物料,其没有父项！");
						return ;
					}
					
					// Checks matrix and preconfiguration data and may store configuration items
					// for the coming reverse.
					InspectBomID(strEndBomID);
				}

				this.lblFlag.Text =" 正在反查中, 请等待···";
				// This flag makes the next Page_Load run the reverse with the values stored above.
				this.ViewState.Add("strReverse","yes");

				JSUtil.SubmitForm(this);
			}
			else if(sender.ToString() == "ToolbarButton - btnSetup")			//查询条件
			{
				JSUtil.OpenDialog(this,"../../BaseInfo/SaleInfo/salefee_setup_dialog.aspx",380, 290,"parent.frames[\"frame_main\"].reverse_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnOutput")			//导出
			{
				Session.Add("Event","Output");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].reverse_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnPrint")			//打印
			{
				Session.Add("Event","Print");
				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].reverse_main");
			}
			else if(sender.ToString() == "ToolbarButton - btnHelp")				//帮助
			{
			    // A static help page is preferred; otherwise database help, otherwise a stored
			    // message is shown.
			    if(System.IO.File.Exists(this.Server.MapPath(Request.ApplicationPath) + "\\help\\ProductData\\BillOfMaterials\\reverse.htm"))
				{
					JSUtil.OpenIEWindowRight(this, "../../help/ProductData/BillOfMaterials/reverse.htm",250);
				}
				else if(DBUtil.IsHelpExists("ProductData/BillOfMaterials/reverse.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, "../../CommonPage/Help.aspx?FileName=ProductData/BillOfMaterials/reverse.aspx",250);
				}
				else
				{
					ZenberiaDataBase objBase = new ZenberiaDataBase();
					JSUtil.Alert(this, objBase.Info(1400));
				}
			}
		}
		#endregion
	}
}
