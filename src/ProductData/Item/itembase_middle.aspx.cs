using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using brametra.CustomControl;

namespace brametra.ProductData.Item
{
	/// <summary>
	/// itembase_middle: the items of the category picked in itembase_left (?MenuID=分类编号, the category
	/// and the ones under it), or of all categories. itembase_top posts it with Session["Event"]
	/// ShowAll/Search/Filter/Output/Print; a picked row goes to Session["DataGridSelection"] and is shown
	/// in item_right_edit.
	/// </summary>
	public class itembase_middle : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			if(!this.IsPostBack)
			{
				UIUtil.ResetDataGridColumnWidth(this.DataGridPro1,55);
				this.Show("");
				if(Request.QueryString["MenuID"]!=null)
				{
					//新选的分类：清除原来的选择
					Session.Remove("DataGridSelection");
					Session["EditID"]=null;
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].itembase_top");
					JSUtil.ExecuteStartup(this,"parent.frames[\"frame_right\"].location=\"item_right_edit.aspx\"");
				}
				return;
			}
			if(Session["Event"]==null)
				return;
			switch(Session["Event"].ToString())
			{
				case "ShowAll":
					Session["Event"]=null;
					this.Show("");
					break;
				case "Search":
					Session["Event"]=null;
					string[] fields=(string[])Session["ShowFields"];
					string where=fields[0]+" like @SearchText";
					for(int i=1;i<=fields.GetUpperBound(0);i++)
						where+=" or "+fields[i]+" like @SearchText";
					this.Show(where);
					break;
				case "Filter":
					Session["Event"]=null;
					this.Show(Session["EventArg"].ToString());
					break;
				case "Output":
					Session["Event"]=null;
					this.Output();
					break;
				case "Print":
					Session["Event"]=null;
					this.Print(this.DataGridPro1.theDataGrid);
					break;
			}
		}

		/// <summary>物料档案_基本档案 of the current category with the given extra condition.</summary>
		private void Show(string strWhere)
		{
			string[] fields=(string[])Session["ShowFields"];
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=this.sqlConnection1;
			cmd.CommandText="select "+String.Join(",",fields)+" from 物料档案_基本档案 where 1=1";
			if(Session["MenuID"]!=null && Session["MenuID"].ToString()!="")
			{
				cmd.CommandText+=" and 物料分类 like @MenuID";
				cmd.Parameters.Add(new SqlParameter("@MenuID",Session["MenuID"].ToString()+"%"));
			}
			if(strWhere!="")
				cmd.CommandText+=" and ("+strWhere+")";
			if(Session["EventArg"]!=null)
				cmd.Parameters.Add(new SqlParameter("@SearchText","%"+Session["EventArg"].ToString()+"%"));
			if(Session["OrderField"]!=null && Session["OrderField"].ToString()!="")
				cmd.CommandText+=" order by "+Session["OrderField"].ToString();
			this.sqlConnection1.Open();
			try
			{
				SqlDataReader reader=cmd.ExecuteReader();
				DataGridPro1.DataSource=reader;
				DataGridPro1.DataBind();
				reader.Close();
				Session["OutputPrint"]="OutputPrint";
			}
			catch(SqlException)
			{
				JSUtil.Alert(this,"筛选字符串格式错误！");
			}
			this.sqlConnection1.Close();
		}

		private void Output()
		{
			DataTable table=this.DataGridPro1.GenSourceTable();
			table.TableName="物料档案_基本档案";
			Session["dtOutputSrc"]=table;
			JSUtil.OpenDialogWithFrame(this,"数据输出","/CommonPage/Output.aspx",500,300,null,null);
		}

		private void Print(DataGrid theDataGrid)
		{
			string[] arr=new string[theDataGrid.Columns.Count];
			int n=0;
			for(int i=0;i<theDataGrid.Columns.Count;i++)
			{
				if(theDataGrid.Columns[i].Visible)
					arr[n++]="\"<col colKey='"+theDataGrid.Columns[i].HeaderText+"' colWidth='100' colSelect='block'/>\"";
			}
			string s="<script language=javascript>SetColWidth="+String.Join("+",arr,0,n)+";\ntitle1=\"物料档案_基本档案\";\nPrint(\"物料档案_基本档案\");</script>";
			this.RegisterStartupScript("_print",s);
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			Session["EditID"]=null;
			if(this.DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("DataGridSelection");
			}
			else
			{
				string[] arrayNow=new string[this.DataGridPro1.SelectedItemCount];
				int iFieldIndex=UIUtil.GetIndex(this.DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
				int index=this.DataGridPro1.GetFirstSelectedItemIndex();
				arrayNow[0]=this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[index].Cells[iFieldIndex]);
				for(int j=1;j<=arrayNow.GetUpperBound(0);j++)
				{
					index=this.DataGridPro1.GetNextSelectedItemIndex();
					arrayNow[j]=this.DataGridPro1.GetCellValue(this.DataGridPro1.theDataGrid.Items[index].Cells[iFieldIndex]);
				}
				Session.Add("DataGridSelection",arrayNow);
			}
			JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].itembase_top");
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_right\"].location=\"item_right_edit.aspx\"");
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load+=new System.EventHandler(this.Page_Load);
			this.Init+=new System.EventHandler(this.itembase_middle_Init);
		}
		#endregion

		private void itembase_middle_Init(object sender, System.EventArgs e)
		{
			if(Request.QueryString["MenuID"]!=null)
				Session["MenuID"]=Request.QueryString["MenuID"];
			if(!this.IsPostBack)
			{
				DataGridPro1.Top=0;
				DataGridPro1.Height=0;
				Session.Remove("OrderField");
				Session.Remove("EventArg");
				//所有字段（自动编号除外），关键字段物料编号
				SqlCommand cmd=new SqlCommand("select top 0 * from 物料档案_基本档案",this.sqlConnection1);
				this.sqlConnection1.Open();
				SqlDataReader reader=cmd.ExecuteReader();
				string[] all=new string[reader.FieldCount-1];
				for(int i=1;i<reader.FieldCount;i++)
					all[i-1]=reader.GetName(i);
				reader.Close();
				this.sqlConnection1.Close();
				Session["AllFields"]=all;
				Session["KeyField"]=all[0];
				Session["NoOrderFields"]="";
				Session["ShowFields"]=new string[]{"物料编号","物料名称","物料规格","物料分类","购制","库存","缺省仓库"};
			}
			string[] fields=(string[])Session["ShowFields"];
			for(int i=0;i<=fields.GetUpperBound(0);i++)
			{
				BoundColumn column=new BoundColumn();
				column.HeaderText=fields[i];
				column.DataField=fields[i];
				DataGridPro1.theDataGrid.Columns.Add(column);
			}
		}
	}
}
