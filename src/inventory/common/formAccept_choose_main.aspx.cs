/*
 * Lists receiving lines from 仓储库存_采购记录 that still have a quantity under inspection, and lets the
 * user pick one. Init fixes six SQL expressions in strs and their headers in astrHeader. Show
 * aliases each expression to its header so that the bound columns find it. Show combines the base
 * conditions, the caller's condition kept in ViewState, an optional filter and an optional search.
 * Page_Load chooses among these from Session["Event"] and clears it afterwards.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;


namespace brametra.inventory.common
{
	/// <summary>
	/// 收料单选择（Purchase/formAccept_choose.aspx 的 frame_main，采购检验、直接收料检验和收料退回双击收料单号时打开）：
	/// 列出尚有在检量（到货 - 退货 - 验收）的收料行（仓储库存_采购记录，其 仓储库存_调整子表 行为调用页
	/// Session["strWhere"] 所用）；选中行以“收料单号.行号”交给 formAccept_choose_top（?SelectionNumber=），双击即选定
	/// （Session["thingNumber"]）；搜索、筛选（formAccept_choose_filter_dialog）由顶框交来 Session["Event"]。
	/// 写法同 formNumber_choose_main。
	/// </summary>
	public class formAccept_choose_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected string[] strs;
		protected string[] astrHeader;
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}

			this.DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			this.DataGridPro1.OnDblClick += new brametra.CustomControl.DataGridPro.dlgtDblClickEventHandler(DataGridPro1_OnDblClick);
			if (!this.IsPostBack)
			{
				//调用页给出的筛选条件
				ViewState["strWhere"]=Session["strWhere"]==null ? "" : Session["strWhere"].ToString();
				this.Show("","");
			}

			// Search and filter each replace the other, because Show receives only one of them and
			// passes an empty string for the other.
			if(Session["Event"] != null )
			{
				switch (Session["Event"].ToString())
				{
					case "ShowAll":
						this.Show("","");
						Session["Event"]=null;
						break;
					case "Search":
						this.Show(Session["EventArg"].ToString(),"");
						Session["Event"]=null;
						break;
					case "Filter":
						this.Show("",Session["EventArg"].ToString());
						Session["Event"]=null;
						break;
				}
			}
		}

		/// <summary>
		/// 列出收料行；strSearch 不为空时只列出有一列含它的行，strFilter 不为空时只列出符合该筛选字符串的行。
		/// </summary>
		private void Show(string strSearch,string strFilter)
		{
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=this.sqlConnection1;
			// Aliases are needed because strs[3] is an expression with no column name of its own.
			cmd.CommandText="SELECT "+this.strs[0]+" as "+this.astrHeader[0];
			for(int i=1;i<=this.strs.GetUpperBound(0);i++)
			{
				cmd.CommandText=cmd.CommandText+","+this.strs[i]+" as "+this.astrHeader[i];
			}
			cmd.CommandText=cmd.CommandText+"  from 仓储库存_采购记录 left outer join 仓储库存_调整子表 on (仓储库存_调整子表.业务编号='6101' and 仓储库存_调整子表.单据编号=仓储库存_采购记录.单据编号 and 仓储库存_调整子表.行号=仓储库存_采购记录.单据行号)"
				+" where 仓储库存_采购记录.有无订单 in ('R','S') and "+this.strs[3]+"<>0";
			if(ViewState["strWhere"].ToString().Trim()!="")
			{
				cmd.CommandText=cmd.CommandText+" and ("+ViewState["strWhere"].ToString()+")";
			}
			if(strFilter.Trim()!="")
			{
				// The filter text goes through DBUtil.ParameterizeFilter with this command, and
				// its result is ANDed in parentheses.
				cmd.CommandText=cmd.CommandText+" and ("+DBUtil.ParameterizeFilter(strFilter,cmd)+")";
			}
			if(strSearch!="")
			{
				// The search term is one NVarChar parameter with the wildcards added in SQL, so it
				// needs no quote escaping; R01 keeps lines where any searched column contains R01.
				cmd.CommandText=cmd.CommandText+" and ("+this.strs[0]+" like '%'+@EventArg+'%'";
				for(int j=1;j<=this.strs.GetUpperBound(0);j++)
				{
					// Index 3 is the computed quantity, which is left out of the text search.
					if(j==3) continue;
					cmd.CommandText=cmd.CommandText+"  or "+this.strs[j]+" like '%'+@EventArg+'%'";
				}
				cmd.CommandText=cmd.CommandText+")";
				cmd.Parameters.Add("@EventArg",SqlDbType.NVarChar).Value=strSearch;
			}
			cmd.CommandText=cmd.CommandText+" order by 仓储库存_采购记录.单据编号,仓储库存_采购记录.单据行号";
			this.sqlConnection1.Open();
			SqlDataReader dataReader=cmd.ExecuteReader();
			// Bound while the reader is open; the reader and the connection are closed only after
			// DataBind.
			this.DataGridPro1.DataSource=dataReader;
			this.DataGridPro1.DataBind();
			dataReader.Close();
			this.sqlConnection1.Close();
		}

		/// <summary>
		/// 选中行的“收料单号.行号”。
		/// </summary>
		private string Selected(int index)
		{
			return DataGridPro1.theDataGrid.Items[index].Cells[0].Text+"."+DataGridPro1.theDataGrid.Items[index].Cells[1].Text;
		}

		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex) 
		{
			int index = this.DataGridPro1.GetFirstSelectedItemIndex();
			if (index == -1) 
			{
				// With no selection, the literal {*null*} is sent as SelectionNumber.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].formAccept_choose_top.action=\"formAccept_choose_top.aspx?SelectionNumber={*null*}\";\n"
					+" parent.frames[\"frame_top\"].formAccept_choose_top.submit()");
			}
			else 
			{
				// UrlEncode keeps the receipt number and line intact inside the action URL.
				JSUtil.ExecuteBlock(this,"parent.frames[\"frame_top\"].formAccept_choose_top.action=\"formAccept_choose_top.aspx?SelectionNumber="+Server.UrlEncode(Selected(index))+"\";\n parent.frames[\"frame_top\"].formAccept_choose_top.submit()");
			}
		}

		private void DataGridPro1_OnDblClick(ref System.Web.UI.WebControls.DataGrid theDataGrid,int iMouseDblClickedRowIndex,int iMouseDblClickedColumnIndex)
		{
			int index = DataGridPro1.GetFirstSelectedItemIndex();
			// A double-click with nothing selected is ignored.
			if (index == -1) return;
			Session.Add("thingNumber",Selected(index));
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseWindow(this);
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
			this.Init += new System.EventHandler(this.formAccept_choose_main_Init);
		}
		#endregion

		private void formAccept_choose_main_Init(object sender, System.EventArgs e)
		{
			// Single selection means GetFirstSelectedItemIndex names the one chosen line.
			this.DataGridPro1.bAllowMultiSelection=false;
			if (!this.IsPostBack)
			{
				this.DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			}
			//显示列：收料单号、行号须在第0、1列（选中时取它们）
			this.astrHeader=new string[]{"收料单号","行号","物料编号","在检量","到货日期","供应商"};
			this.strs=new string[6];
			strs[0]="仓储库存_采购记录.单据编号";
			strs[1]="仓储库存_采购记录.单据行号";
			strs[2]="仓储库存_采购记录.物料编号";
			strs[3]="coalesce(仓储库存_采购记录.到货数量,0)-coalesce(仓储库存_采购记录.退货数量,0)-coalesce(仓储库存_采购记录.验收数量,0)";
			strs[4]="仓储库存_采购记录.到货日期";
			strs[5]="仓储库存_采购记录.供应商";
			System.Web.UI.WebControls.BoundColumn usercolumn;
			for(int i=0;i<=this.strs.GetUpperBound(0);i++)
			{
				usercolumn=new System.Web.UI.WebControls.BoundColumn();
				usercolumn.HeaderText=astrHeader[i];
				usercolumn.DataField=astrHeader[i];
				// Column 4 is 到货日期 and is shown as a short date.
				if(i==4) usercolumn.DataFormatString="{0:d}";
				this.DataGridPro1.theDataGrid.Columns.Add(usercolumn);
			}
		}
	}
}
