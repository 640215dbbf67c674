/*
 * Shows the top-level rows of 特征选项_选项编号 in a grid with a checkbox column, lets the user pick one,
 * and hands its code back to the opener through Session["CheckID"] before closing the window.
 * Columns are built during Init from the field list in Session["ShowField"], so they exist before
 * view state and posted checkbox values are restored. Each request first checks for a ticked box,
 * then binds either all top-level rows or a text search, chosen by Session["Event"], which another
 * frame sets and this page clears once handled. The code-segment widths read by GetEncodeRule_FLBH
 * decide which code length counts as top level.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// circle_search_main 的摘要说明。
	/// </summary>
	public class circle_search_main : System.Web.UI.Page
	{
        /// <summary>
        /// One connection per page instance; each query method opens it and closes it before
        /// returning, so the methods must run one after another and never nested.
        /// </summary>
        SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Scans the bound rows for a ticked box; cell 0 holds the checkbox because the template
		/// column is inserted at index 0, so cell 1 carries the first show field, 选项编号. Session.Add
		/// replaces an existing key, so if several boxes are ticked the last one wins. The script
		/// sets the dialog's return value to "SubmitForm" and closes the window.
		/// </summary>
		private void AttatchCheckBoxEvent()
		{
			CheckBox      checkbox;
			TableRow      tablerow;
			string strCheck;
			for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				tablerow=(TableRow)this.DataGridPro1.theDataGrid.Items[i];
				checkbox=(CheckBox)tablerow.Cells[0].Controls[0];
				if(checkbox.Checked==true)
				{
					strCheck=null;
					// Concatenating onto null yields just the trimmed cell text.
					strCheck=strCheck+tablerow.Cells[1].Text.ToString().Trim();
					Session.Add("CheckID",strCheck);
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);	
				}
			}

		}

		/// <summary>
		/// Row 0 is (0,0); row n holds the width of code segment n and the cumulative end position
		/// after it.
		/// </summary>
		private int[][] arrEncodeRule;
		/// <summary>
		/// Reads the rule string, one digit per code segment, and turns it into arrEncodeRule;
		/// subtracting 48 converts a digit character to its value. Example with "223": rows become
		/// (0,0), (2,2), (2,4), (3,7). With no row found the string stays empty and only row 0 is
		/// built.
		/// </summary>
		private void GetEncodeRule_FLBH()
		{
			string strRule="";
		
			SqlCommand SComm = new SqlCommand();
			SComm.Connection = this.sqlConnection1;
			SComm.CommandText = "Select  设置值  from  系统数据_参数规则  where  (参数编号='234')";
			// Opened here and closed at the end; both callers open the same connection right
			// afterwards, so that close must stay.
			this.sqlConnection1.Open();
			SqlDataReader sdreader=SComm.ExecuteReader();
			if (sdreader.Read()==true)
			{
				strRule=sdreader[0].ToString();
			}

			
			arrEncodeRule=new int[strRule.Length+1][];
			int num=0;
			for(num=0;num<strRule.Length+1;num++)
			{
				arrEncodeRule[num]=new int[2];
			}
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for(num=1;num<strRule.Length+1;num++)
			{
				arrEncodeRule[num][0]=strRule[num-1]-48;
				arrEncodeRule[num][1]=arrEncodeRule[num-1][1]+arrEncodeRule[num][0];
			}
			sdreader.Close();
			this.sqlConnection1.Close();
		}
		private void ShowDataGrid(SqlDataReader dreader)
		{
			this.DataGridPro1.DataSource= dreader;
			this.DataGridPro1.DataBind();
		}

		private void ShowSlected()
		{
			this.GetEncodeRule_FLBH();
			string cwhere=null;
			// Index Length-3 is the third-from-last row, which needs a rule string of at least two
			// digits. With "223" it is row 1, width 2, giving the pattern "__", which LIKE matches
			// only for values exactly two characters long.
			for(int i=0;i<this.arrEncodeRule[this.arrEncodeRule.Length-3][0];i++)
			{
				if (i==0)
				{
					cwhere=("_").Trim();
				}
				else
				{
					cwhere=cwhere+("_").Trim();
				}
			}
			
			SqlCommand SComm = new SqlCommand();
			// Stops with an alert, leaving the grid unbound, when no field list is in the session.
			if(Session["ShowField"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			
			string[] astrShowField=(string[])Session["ShowField"];
			// The select list is the session field names joined by commas; the first field also
			// drives the WHERE pattern.
			SComm.CommandText = "select "+astrShowField[0];
			for(int i=1;i<=astrShowField.GetUpperBound(0);i++)
			{
				SComm.CommandText = SComm.CommandText + "," + astrShowField[i];
			}
			SComm.CommandText = SComm.CommandText + " from 特征选项_选项编号 ";
			//查询一级选项编号,说明是主选项
			SComm.CommandText = SComm.CommandText + " where "
				+ astrShowField[0] +" like '"+cwhere+"' ";
	
			//加入排序字符串
			if(Session["OrderField"] != null)
			{
				SComm.CommandText = SComm.CommandText + " order by " + Session["OrderField"].ToString();
			}
			this.sqlConnection1.Open();
			SComm.Connection = this.sqlConnection1;

			// DataBind reads the reader while it is still open, so the bind must come before
			// Close.
			SqlDataReader dreader =  SComm.ExecuteReader();       
			this.ShowDataGrid(dreader);
			dreader.Close();
			this.sqlConnection1.Close();
		}

		/// <summary>
		/// Binds rows where any show field contains Session["EventArg"], limited to codes whose
		/// length equals the top-level width. The search text goes in as a parameter and each LIKE
		/// wraps it in '%' on the server. Session["EventArg"] must be set, since ToString is called
		/// on it.
		/// </summary>
		private void ShowSearchResult()
		{
			this.GetEncodeRule_FLBH();
			SqlCommand SComm = new SqlCommand();
			SComm.Connection = this.sqlConnection1;
			if(Session["ShowField"] == null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}  
			string[] astrShowField=(string[])Session["ShowField"];

			SComm.CommandText = "select "+astrShowField[0];
			for(int i=1;i<=astrShowField.GetUpperBound(0);i++)
			{
				SComm.CommandText = SComm.CommandText + "," + astrShowField[i];
			}
				
			SComm.CommandText = SComm.CommandText + " from 特征选项_选项编号 ";
			SComm.CommandText = SComm.CommandText + "where ("+astrShowField[0]+" like '%' + @EventArg + '%' ";
			for(int i=1;i<=astrShowField.GetUpperBound(0);i++)
			{
				SComm.CommandText = SComm.CommandText + " or "+astrShowField[i]+" like '%' + @EventArg + '%' ";
			}
			SComm.Parameters.Add(new SqlParameter("@EventArg", Session["EventArg"].ToString()));

			//只显示一级选项
			SComm.CommandText = SComm.CommandText +") and  len(选项编号)="+this.arrEncodeRule[this.arrEncodeRule.Length-3][0]+" ";
			
			//加入排序字符串
			if(Session["OrderField"] != null)
			{
				SComm.CommandText = SComm.CommandText + " order by " + Session["OrderField"].ToString();
			}

			this.sqlConnection1.Open();
			SqlDataReader dreader =  SComm.ExecuteReader();       
			this.ShowDataGrid(dreader);
			dreader.Close();
			this.sqlConnection1.Close();
		}
		
		/// <summary>
		/// The checkbox scan runs first, against the posted state of the grid, before any rebinding
		/// replaces the rows. Only the first request binds the default list; later binds happen
		/// only for a pending event, which is cleared after use so a plain postback keeps the
		/// current rows from view state.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			this.AttatchCheckBoxEvent();
			if (Page.IsPostBack == false)
			{

				this.ShowSlected();
			}
			if(Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						this.ShowSearchResult();
						Session["Event"]=null;
						break;
					case "ShowAll":
						this.ShowSlected();
						Session["Event"]=null;
						break;
					default:
						break;
				}
			}
		
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent subscribes check_search_main_Init before base.OnInit raises Init,
		/// which is how the dynamic columns get built on every request.
		/// </summary>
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
			this.ID="circle_search_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init +=new EventHandler(check_search_main_Init);
		}
		#endregion

		/// <summary>
		/// On the first request resets Session["ShowField"] to the four default columns; postbacks
		/// reuse whatever list is stored, so the columns rebuilt here match those bound earlier.
		/// </summary>
		private void check_search_main_Init(object sender, EventArgs e)
		{

			BoundColumn cln;
			if(Page.IsPostBack == false)
			{
				Session.Remove("ShowField");
				string [] ShowField = {"选项编号","选项名称","选项集合","备注"};
		
				Session.Add("ShowField",ShowField);

				//datagrid占满所显示的内容。
				this.DataGridPro1.Align=CustomControl.DataGridPro.GridAlign.Full;
			}
			//不需要DataGridPro自己的选择列
			this.DataGridPro1.bAllowSelection=false;
			string[] astrShowField=(string[])Session["ShowField"];
			
			for(int i=0;i<=astrShowField.GetUpperBound(0);i++)
			{
				cln = new BoundColumn();
				cln.HeaderText=astrShowField[i];
				cln.DataField=astrShowField[i];
				this.DataGridPro1.theDataGrid.Columns.Add(cln);
			}
	
			TemplateColumn tplCheck;
			tplCheck=new TemplateColumn();
			tplCheck.HeaderText="选择";
			tplCheck.ItemTemplate=new TemplateCheckBox();
			// Inserted at index 0 after the bound columns, shifting every data field one cell to
			// the right.
			this.DataGridPro1.theDataGrid.Columns.AddAt(0,tplCheck);

		
		}
		/// <summary>
		/// Creates one checkbox per row; AutoPostBack makes ticking it post back at once, which
		/// lets Page_Load pick the row. ckSet keeps only the last box created.
		/// </summary>
		private class 	TemplateCheckBox:ITemplate
		{
			public	CheckBox ckSet;
			public void 	InstantiateIn(Control container)
			{
				ckSet=new CheckBox();
				ckSet.ID="ckSet";
				ckSet.AutoPostBack=true;
				container.Controls.Add(ckSet);
			}
		}

	}



}
