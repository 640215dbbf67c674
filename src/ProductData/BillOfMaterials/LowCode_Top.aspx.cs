/*
 * Recomputes the low-level code of every material. It clears all codes in the database and loads
 * the master table and the parent/child structure table. From them it builds hashList (trimmed
 * material number to row index) and hashProduct (parent number to its list of children). Each
 * material that appears as a parent but never as a child is a root. A depth-first walk from each
 * root gives every reachable child the deepest level at which it is reached. The non-empty codes
 * are then written back. A "Visited" column marks the current path; if a child is already on the
 * path, bF is set and the write-back is skipped.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.Web.UI.WebControls;
using brametra.CustomControl;


namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// lowcode_top 的摘要说明。
	/// </summary>
	public class lowcode_top : System.Web.UI.Page
	{
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Data.SqlClient.SqlDataAdapter sqlAdapter = new System.Data.SqlClient.SqlDataAdapter();
		protected System.Data.DataSet dataSet = new System.Data.DataSet();
		protected System.Data.SqlClient.SqlCommand sqlSelectCmd = new System.Data.SqlClient.SqlCommand();
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Data.DataTable tblProduct = new System.Data.DataTable();
		protected System.Data.DataTable tblBomNew = new System.Data.DataTable();
		protected bool bF = false;
		protected int i = 0;
		protected brametra.CustomControl.DialogDblMaxMin DialogDblMaxMin1;
		protected System.Collections.Hashtable hashList = new System.Collections.Hashtable();
		protected System.Collections.Hashtable hashProduct = new System.Collections.Hashtable();
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;

		/// <summary>
		/// Returns the code in column 1 of the material's row. It returns -1 when the number is not
		/// in hashList, because unboxing the null lookup throws and is caught. It also returns -1
		/// when the code is still empty, since a DBNull prints as "".
		/// </summary>
		private int get_LowCode(string strBomID)
		{
			int ii;

			try
			{
				ii = (int)hashList[strBomID];
			}
			catch
			{
				return -1;
			}

			if (tblBomNew.Rows[ii][1].ToString().Trim() != "")
			{  //证明找到strBomID的低位代码
				return int.Parse(tblBomNew.Rows[ii][1].ToString().Trim());
			}
			
			//返回－1，则是还没有找到低位代码
			return -1;
		}

		/// <summary>
		/// Column 2 is 1 while the material is on the current walk path and 0 otherwise. An unknown
		/// number gives -1.
		/// </summary>
		private int get_Visited(string strBomID)
		{
			int ii;

			try
			{
				ii = (int)hashList[strBomID];
			}
			catch
			{
				return -1;
			}

			return int.Parse(tblBomNew.Rows[ii][2].ToString());
		}

		/// <summary>
		/// Unknown numbers are silently ignored.
		/// </summary>
		private void setup_Visited(string strBomID, int iTemp)
		{
			int ii;

			try
			{
				ii = (int)hashList[strBomID];
			}
			catch
			{
				return;
			}

			tblBomNew.Rows[ii][2] = iTemp;
			
		}

		/// <summary>
		/// Sets every code to null before the recomputation, so materials the walk never reaches
		/// end up null. Closing before opening leaves the connection in a known state. On error it
		/// alerts and returns, and Page_Load still goes on to call Refashion.
		/// </summary>
		private void Update()
		{
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = sqlConnection1;

			sqlConnection1.Close();
			sqlConnection1.Open();

			cmd.CommandText = " update  物料档案_基本档案  set  低位代码 = null  ";

			try
			{
				cmd.ExecuteNonQuery();
			}
			catch(Exception err )
			{
				//出异常了就返回
				JSUtil.Alert(this, "更新数据库出错，请重新再试！" + err.Message);
				sqlConnection1.Close();

				return ;
			}

			//成功代码复位！
			sqlConnection1.Close();
		}

		/// <summary>
		/// Marks BomID as on the path, then handles each child in turn. A child already on the path
		/// is a cycle: bF is set and the method returns at once, leaving the marks as they are.
		/// Otherwise the child's code is raised to Level if it is lower, and the walk recurses at
		/// Level+1. Example with A→B, A→C and C→B: B first gets 1 and C gets 1, then the walk
		/// through C raises B to 2. Children missing from the master table are skipped.
		/// </summary>
		private void Ref(string BomID, int Level)
		{
			int iLevel = Level;
			string strTEMP = null;
			int iTemp     = -1;
			int i1		  = -1;

			ArrayList al = (ArrayList)hashProduct[BomID];
			if (al != null)
			{
				//在父项列中
				setup_Visited(BomID, 1);
				int n = al.Count;

				for (int i = 0; i < n; i++)
				{
					strTEMP = al[i].ToString();
					if (get_Visited(strTEMP) == 1)
					{  //表示strTEMP 是构成闭环的代码！
						bF = true;
						return ;
					}

					i1 = get_LowCode(strTEMP);
					try
					{
						iTemp = (int)hashList[strTEMP];
					}
					catch
					{
						continue ;
					}

					if (i1 < iLevel)
					{
						tblBomNew.Rows[iTemp][1] = iLevel;
					}
					Ref(strTEMP, iLevel + 1);

				}//end of  for

				setup_Visited(BomID, 0);
			}
		}

		private void Refashion()
		{
			SqlCommand cmd = new SqlCommand();

			cmd.Connection = sqlConnection1;

			sqlConnection1.Close();
			sqlConnection1.Open();

			//得到物料主文件！
			sqlSelectCmd.CommandText = "select  物料编号,低位代码  from  物料档案_基本档案    ";
			sqlSelectCmd.Connection = sqlConnection1;

			//超时值！
			sqlSelectCmd.CommandTimeout = 900;

			sqlAdapter.SelectCommand = sqlSelectCmd;
			// dataSet is a field of this page instance, so each request fills fresh tables under
			// these names.
			sqlAdapter.Fill(dataSet,"物料_物料编号_new");

			//添加一个新的列！
			DataColumn dtemp = new DataColumn("Visited", typeof(int));
			// Default 0 means every row starts off the walk path.
			dtemp.DefaultValue = 0;
			dataSet.Tables["物料_物料编号_new"].Columns.Add(dtemp);

			tblBomNew = dataSet.Tables["物料_物料编号_new"];

			//得到产品结构全文件！
			sqlSelectCmd.CommandText = " select  父项编号,子项编号  from   产品结构_结构文件  ";
			sqlAdapter.Fill(dataSet,"产品_结构文件");
			tblProduct = dataSet.Tables["产品_结构文件"];

			//释放连接
			sqlConnection1.Close();

			//初始化 哈希表1
			int m = tblBomNew.Rows.Count;
			for (i = 0; i < m ; i++)
			{
				// Numbers must be unique after trimming, because Hashtable.Add throws on a
				// duplicate key.
				hashList.Add(tblBomNew.Rows[i][0].ToString().Trim(), i);
			} //初始化 哈希表1

			//初始化哈希表2
			ArrayList al;
			string strString = null;

			string strTemp1 = null;
			string strTemp2 = null;

			DataRow[] dtable1;
			DataRow[] dtable2;
			m = tblBomNew.Rows.Count;

			//初始化哈希表2
			for (i = 0; i < m; i++)
			{
				strTemp1 = " 父项编号= '" + (string)tblBomNew.Rows[i][0].ToString().Trim() + "'";
				strTemp2 = " 子项编号= '" + (string)tblBomNew.Rows[i][0].ToString().Trim() + "'";

				//看看该代码在父项时有做么子项代码？
				dtable1 = tblProduct.Select(strTemp1);

				//看看该代码是否在子项存在？
				dtable2 = tblProduct.Select(strTemp2);

				//1. 在父项列中存在，而在子项列中不存在：是最顶级代码。
				if (dtable1.Length != 0 && dtable2.Length == 0)
				{				 
					// Roots are gathered as "A,B," and the trailing comma is cut before the split,
					// giving ["A","B"].
					strString = strString + (string)tblBomNew.Rows[i][0].ToString().Trim();
					strString = strString + ",";

				}

				//========================在这里做哈希表2===========================
				if (dtable1.Length != 0)
				{ 
					//把该父项对应的子件代码放入ArrayList中作为哈希表2的值：对应的键就是父项代码！
					al = new ArrayList();
					for (int j = 0; j <= dtable1.GetUpperBound(0); j++)
					{
						//循环每l列
						al.Add((string)dtable1[j][1].ToString().Trim());
					}// end of 循环每l列
					
					//把该代码对应的所有子项代码放入大哈希表2中
					hashProduct.Add( (string)tblBomNew.Rows[i][0].ToString().Trim(), al);
				}
				//==============================哈希表2结束=============

			}// end of for 

			//==============得到 strString 就是最项级 =========
			int iEach;
			string[] strArray;
            int n;
			int l;
			int iI;

			if (strString != null)
			{
				strArray = ((strString.Remove(strString.Length-1, 1)).Split(','));
				n = strArray.GetUpperBound(0);

				for(i = 0; i <= n; i++)
				{
					//每次从新开始：
					iEach = 0;
					// Each root starts at level 0 with its children at 1, and bF is cleared before
					// each root's walk.
					bF = false;
					l = (int)hashList[strArray[i]];
					
					tblBomNew.Rows[l][1] = iEach;
					Ref( strArray[i] , iEach+1);
					
					// On a cycle the method returns before the write-back. Codes in the database
					// stay null from Update.
					if (bF)	//出结构逻辑错！退出：
					{
						return  ;
					}
				}
			}

			//把计算好的  低位码文件  更新到物料表中 
			sqlConnection1.Close();
			sqlConnection1.Open();

			m = tblBomNew.Rows.Count;
			for (iI = 0; iI < m; iI++)
			{
				// Materials the walk never reached keep an empty code and are not written, so they
				// stay null.
				if (tblBomNew.Rows[iI][1].ToString().Trim() != "" && tblBomNew.Rows[iI][1].ToString().Trim() != null)
				{
					cmd.CommandText = @"update 物料档案_基本档案  set  低位代码=@LowCode   where  物料编号=@BomID";
					cmd.Parameters.Clear();
					cmd.Parameters.Add(new SqlParameter("@LowCode", tblBomNew.Rows[iI][1]));
					cmd.Parameters.Add(new SqlParameter("@BomID", tblBomNew.Rows[iI][0].ToString()));
					try
					{
						cmd.ExecuteNonQuery();
					}
					catch(Exception err)
					{
						//出异常了就返回
						JSUtil.Alert(this, "更新数据库出错，请重新再试！" + err.Message);
						sqlConnection1.Close();

						return ;
					}
				}
			}

			//成功代码复位！
			sqlConnection1.Close();

		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}

			if(!IsPostBack)   //第一次打开页面时设置  结构嵌套为  false 
				bF = false;

			//检查是否重新构造产品结构：重置操作！
			if (Session["Refashion"] != null)
			{
				// The application lock makes resets from different sessions run one at a time.
				Application.Lock();    //应用程序加锁
				Update();
				Refashion();
				Application.UnLock();  //应用程序解锁

				// The hash tables are emptied after use.
				hashList.Clear();
				hashProduct.Clear();

				// The message asks the user to run the structure-nesting check first, because a
				// cycle was found.
				if (bF)
				{
					JSUtil.Alert(this, "产品结构中出现结构嵌套，请先进行结构嵌套检查！");
					Session.Remove("Refashion");
					Label1.Visible = false;
					return ;
				}

				//加载到日志文件中去！
				DBUtil.WriteLog(Session["uid"].ToString(), Request.UserHostAddress, 72, null, "重置低位代码成功！");

				Session.Remove("Refashion");
				JSUtil.Alert(this, "重置成功!");
				// The "Show" flag and the submit of the main frame's form make lowcode_main rebind
				// its grid with the new codes.
				Session.Add("Show", "yes");

				JSUtil.SubmitForm(this, "parent.frames[\"frame_main\"].lowcode_main");
				Label1.Visible = false;

				return ;
			}
			
			//正常显示页面
			if(!IsPostBack)
			{
				UIUtil.AdjustToolbar(Toolbar1, Session["uid"].ToString(), "72");

				if (Session["nMenuNO"] != null)
				{
					string strX = DBUtil.GetMenuDialogSize(Session["nMenuNO"].ToString());
					if (strX != null)
					{
						string[] strTemp = strX.Split(',');
						if (strTemp.GetUpperBound(0) == 2)
						{
							if (strTemp[2].ToLower() == "max")
							{
								DialogDblMaxMin1.IsDialogMax = true;
								DialogDblMaxMin1.DialogLeft = -1;
								DialogDblMaxMin1.DialogTop = -1;

								try
								{
									DialogDblMaxMin1.DialogWidth  = int.Parse(strTemp[0]);
								}
								catch
								{
								}
								try
								{
									DialogDblMaxMin1.DialogHeight  = int.Parse(strTemp[1]);
								}
								catch
								{
								}

							}
						}//有50/150结束  有max结束
					}//有50/150/max结束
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString() == "ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
				return ;
			}

			if( sender.ToString() == "ToolbarButton - btnRefashion")
			{
				// The reset itself runs in Page_Load on the postback this submit triggers. Until
				// then the label shows the waiting text.
				Label1.Visible = true;
				Label1.Text = "正在重置中,请等待··· ";
				Session.Add("Refashion","yes");

				JSUtil.SubmitForm(this);
				return ;
			}

			if (sender.ToString() == "ToolbarButton - btnHelp")
			{
				// The help lookup order is the same as on the check page: static file, then a
				// database entry, then a stored message.
				if ( System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\ProductData\\BillOfMaterials\\lowcode.htm") )
				{
					JSUtil.OpenIEWindowRight(this, "../../help/ProductData/BillOfMaterials/lowcode.htm", 250);
				}
				else if (DBUtil.IsHelpExists("ProductData/BillOfMaterials/lowcode.aspx"))
				{
					JSUtil.OpenIEWindowRight(this, "../../CommonPage/Help.aspx?FileName=ProductData/BillOfMaterials/lowcode.aspx", 250);
				}
				else
				{
					//缺少该帮助文件！
					JSUtil.Alert(this, (new ZenberiaDataBase()).Info(1400));
				}

				return ;
			}
		}
	}
}
