/*
 * Lists plan rows in a single-select grid, filtered by one of three kinds (planner, sales order or
 * material) and a set of range bounds that another frame places in Session "ChoosedItem" and
 * "arrPara". On the postback that carries them, Init adds the columns for that kind, and Page_Load
 * saves the kind and bounds in ViewState and runs the query. Picking a row copies its cells into
 * Session and submits the matching form in frame_main and, unless "left_submit" is set, the
 * editplan_top form in frame_top.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using brametra;
using brametra.CustomControl;

namespace brametra.Production.Order
{
	public class editplan_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// One connection per page instance; ShowAllPlan opens it for a single reader and closes it
		/// after binding.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
    
		/// <summary>
		/// The reader is bound while still open, so callers close it only after this returns.
		/// </summary>
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();  
		}
		/// <summary>
		/// A null value binds as an empty string, so each named parameter always gets a value.
		/// </summary>
		private static void AddTextParameter(SqlCommand sqlComm,string name,string value)
		{
			sqlComm.Parameters.AddWithValue(name,value==null ? "" : value);
		}
		/// <summary>
		/// The meaning of arrStr depends on strItem. For the planner kind, [0]-[1] is the planner
		/// range and [2]-[3] the due-date range. For the sales-order kind, [0],[1] is the first
		/// order and line and [2],[3] the last. For the material kind, [0]-[1] is the material
		/// range. An empty [0] drops the lower bound. Every kind keeps only rows of type '0' or '2'
		/// with a modified plan quantity above '0'.
		/// </summary>
		private void ShowAllPlan(string[] arrStr,string strItem)
		{
			SqlCommand sqlComm=new SqlCommand();
			SqlDataReader dreader;
			if(strItem=="按照—规划员")
			{
				// An empty start date becomes 1900-1-1 so the lower date bound still compares;
				// this writes into the caller's array.
				if(arrStr[2]=="")
				{
					arrStr[2]="1900-1-1";
				}
				if(arrStr[0]=="")
				{
					sqlComm.CommandText="select 计划员,预完工日,物料编号,预测单号,预测行号,修改计划量 from 计划管理_供需主表 where (类型='0' or 类型='2') and 修改计划量>'0' and (预完工日>=@p2 and 预完工日<=@p3) and (计划员<=@p1 and 计划员 IS NOT NULL)";
					AddTextParameter(sqlComm,"@p1",arrStr[1]);
					AddTextParameter(sqlComm,"@p2",arrStr[2]);
					AddTextParameter(sqlComm,"@p3",arrStr[3]);
				}
				else
				{
					sqlComm.CommandText="select 计划员,预完工日,物料编号,预测单号,预测行号,修改计划量 from 计划管理_供需主表 where (类型='0' or 类型='2') and 修改计划量>'0' and (预完工日>=@p2 and 预完工日<=@p3) and (计划员>=@p0 and 计划员<=@p1) and 计划员 IS NOT NULL";
					AddTextParameter(sqlComm,"@p0",arrStr[0]);
					AddTextParameter(sqlComm,"@p1",arrStr[1]);
					AddTextParameter(sqlComm,"@p2",arrStr[2]);
					AddTextParameter(sqlComm,"@p3",arrStr[3]);
				}
			}
			if(strItem=="按照—销售订单")
			{
				if(arrStr[0]=="")
				{
					// The end bound is an (order, line) pair. With @p2 = A10 and @p3 = 3, rows on
					// any order that sorts before A10 match, and on A10 only lines up to 3.
					sqlComm.CommandText="select 预测单号,预测行号,物料编号,修改计划量 from 计划管理_供需主表 where (类型='0' or 类型='2') and 修改计划量>'0' and (预测单号<@p2 or (预测单号=@p2 and 预测行号<=@p3))";
					AddTextParameter(sqlComm,"@p2",arrStr[2]);
					AddTextParameter(sqlComm,"@p3",arrStr[3]);
				}
				else
				{
					sqlComm.CommandText="select 预测单号,预测行号,物料编号,修改计划量 from 计划管理_供需主表 where (类型='0' or 类型='2') and 修改计划量>'0' and (预测单号>@p0 or (预测单号=@p0 and 预测行号>=@p1)) and (预测单号<@p2 or (预测单号=@p2 and 预测行号<=@p3))";
					AddTextParameter(sqlComm,"@p0",arrStr[0]);
					AddTextParameter(sqlComm,"@p1",arrStr[1]);
					AddTextParameter(sqlComm,"@p2",arrStr[2]);
					AddTextParameter(sqlComm,"@p3",arrStr[3]);
				}
			}
			if(strItem=="按照—物料")
			{
				if(arrStr[0]=="")
				{
					sqlComm.CommandText="select 物料编号,预测单号,预测行号,修改计划量 from 计划管理_供需主表 where (类型='0' or 类型='2') and 修改计划量>'0' and (物料编号<=@p1)";
					AddTextParameter(sqlComm,"@p1",arrStr[1]);
				}
				else
				{
					sqlComm.CommandText="select 物料编号,预测单号,预测行号,修改计划量 from 计划管理_供需主表 where (类型='0' or 类型='2') and 修改计划量>'0' and (物料编号>=@p0 and 物料编号<=@p1)";
					AddTextParameter(sqlComm,"@p0",arrStr[0]);
					AddTextParameter(sqlComm,"@p1",arrStr[1]);
				}
			}
			// The reader is closed before the connection, after ShowDataGrid has bound all rows.
			sqlComm.Connection=sqlConnection1;
			sqlConnection1.Open();
			dreader=sqlComm.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}
		/// <summary>
		/// Uses the first selected row; Page_Load turns multi-selection off. Its trimmed cell
		/// texts, one per grid column, go into Session under two keys, and vsKind picks which
		/// frame_main form is submitted.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex) 
		{
			if(DataGridPro1.SelectedItemCount==0)
			{
				Session.Remove("DataGridSelection");
			}
			else
			{
				string[] arrStr;
				int index=DataGridPro1.GetFirstSelectedItemIndex();
				arrStr=new string[DataGridPro1.theDataGrid.Columns.Count];
				if(index>=0)
				{
					for(int i=0;i<DataGridPro1.theDataGrid.Columns.Count;i++)
					{
						arrStr[i]=DataGridPro1.theDataGrid.Items[index].Cells[i].Text.Trim();
					}
					Session.Add("DataGridSelection",arrStr);
					Session.Add("DataGridSelection_editplan_top",arrStr);
					if((string) ViewState["vsKind"]=="按照—规划员")
					{
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editplan_planmen"); 
					}
					if((string) ViewState["vsKind"]=="按照—销售订单")
					{
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editplan_saleorder"); 
					}
					if((string) ViewState["vsKind"]=="按照—物料")
					{
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].editplan_stuffclassify"); 
					}
				}
				// A set left_submit flag is consumed and skips the top-frame submit for this one
				// selection.
				if(Session["left_submit"]==null)
				{
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].editplan_top"); 
				}
				else
				{
					Session.Remove("left_submit");
				}
			}
		}
		private void Page_Load(object sender, System.EventArgs e) 
		{
			// Without a logged-in uid, the user is sent to the login page and the response ends.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			else
			{
				DataGridPro1.functionSelectedIndexChangedEventHandler += new DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
				DataGridPro1.bAllowMultiSelection = false;
				// A plain postback, with no new kind chosen and no toolbar Event pending, rebuilds
				// the columns and reruns the last query from ViewState.
				if(Session["ChoosedItem"]==null && IsPostBack && Session["Event"]==null)
				{
					renew_boundcolumns((string) ViewState["vsKind"],(string[]) ViewState["vsContains"]);
				}
				if(Session["ChoosedItem"]!=null && IsPostBack)
				{
					string strItem=Session["ChoosedItem"].ToString();
					ViewState.Add("vsKind",strItem);
					ViewState.Add("vsContains",Session["arrPara"]);
					// The bounds are copied first, so the 1900-1-1 default that ShowAllPlan may
					// write lands in the copy and not in the array kept in ViewState.
					string[] arrStr=new string[((string[]) Session["arrPara"]).Length];
					Array.Copy((string[]) Session["arrPara"],arrStr,((string[]) Session["arrPara"]).Length);
					Session.Remove("arrPara");
					Session.Remove("ChoosedItem");
					ShowAllPlan(arrStr,strItem);

				}
				else
				{
					// This is reached whenever no new kind was chosen. The renew flag is consumed,
					// and the stored kind and bounds are queried again.
					if(Session["Renew_DataGridPro"]!=null && Session["Renew_DataGridPro"].ToString()=="yes")
					{
						Session.Remove("Renew_DataGridPro");
						ShowAllPlan((string[]) ViewState["vsContains"],ViewState["vsKind"].ToString());
					}
				}
			}
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run before base.OnInit, which raises Init, so
		/// editplan_left_Init is attached in time to add the grid columns.
		/// </summary>
		protected override void OnInit(EventArgs e)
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
			this.Init += new System.EventHandler(this.editplan_left_Init);

		}
		/// <summary>
		/// Rebuilds the bound columns for the stored kind, then reruns the query with the stored
		/// bounds. Each layout relabels the order number and order line columns as 销售订单号码 and
		/// 销售订单行号. KeyField in Session ends up as the first column's data field.
		/// </summary>
		private void renew_boundcolumns(string strKind,string[] arrStr)
		{
			if(strKind=="按照—规划员" && IsPostBack)
			{
				for(int i=0;i<6;i++)
				{
					string[] arrColName={"计划员","预完工日","物料编号","预测单号","预测行号","修改计划量"};
					BoundColumn boundCol=new BoundColumn();
					if(i==3)
					{
						boundCol.HeaderText="销售订单号码";
					}
					else if(i==4)
					{
						boundCol.HeaderText="销售订单行号";
					}
					else
					{
						boundCol.HeaderText=arrColName[i];
					}
					boundCol.DataField=arrColName[i];
					DataGridPro1.theDataGrid.Columns.Add(boundCol);
					Session.Add("KeyField",arrColName[0]);
				}
				ShowAllPlan(arrStr,strKind);
				return;
			}
			if(strKind=="按照—销售订单" && IsPostBack)
			{
				DataGridPro1.theDataGrid.Columns.Clear();
				for(int i=0;i<4;i++)
				{
					string[] arrColName={"预测单号","预测行号","物料编号","修改计划量"};
					BoundColumn boundCol=new BoundColumn();
					if(i==0)
					{
						boundCol.HeaderText="销售订单号码";
					}
					else if(i==1)
					{
						boundCol.HeaderText="销售订单行号";
					}
					else
					{
						boundCol.HeaderText=arrColName[i];
					}
					boundCol.DataField=arrColName[i];
					DataGridPro1.theDataGrid.Columns.Add(boundCol);
					Session.Add("KeyField",arrColName[0]);
				}
				ShowAllPlan(arrStr,strKind);
				return;
			}
			if(strKind=="按照—物料" && IsPostBack)
			{
				DataGridPro1.theDataGrid.Columns.Clear();
				for(int i=0;i<4;i++)
				{
					string[] arrColName={"物料编号","预测单号","预测行号","修改计划量"};
					BoundColumn boundCol=new BoundColumn();
					if(i==1)
					{
						boundCol.HeaderText="销售订单号码";
					}
					else if(i==2)
					{
						boundCol.HeaderText="销售订单行号";
					}
					else
					{
						boundCol.HeaderText=arrColName[i];
					}
					boundCol.DataField=arrColName[i];
					DataGridPro1.theDataGrid.Columns.Add(boundCol);
					Session.Add("KeyField",arrColName[0]);
				}
				ShowAllPlan(arrStr,strKind);
				return;
			}
		}

		/// <summary>
		/// On first load, clears the grid's Session keys and sets full alignment. On a postback
		/// that carries a new ChoosedItem, it adds that kind's columns during Init, so they exist
		/// when Page_Load runs ShowAllPlan. The layouts match renew_boundcolumns.
		/// </summary>
		private void editplan_left_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				Session.Remove("location");
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");

				DataGridPro1.Align=DataGridPro.GridAlign.Full;
			}
			else
			{
				if(Session["ChoosedItem"]!=null && Session["ChoosedItem"].ToString()=="按照—规划员" && IsPostBack)
				{
					for(int i=0;i<6;i++)
					{
						string[] arrColName={"计划员","预完工日","物料编号","预测单号","预测行号","修改计划量"};
						BoundColumn boundCol=new BoundColumn();
						if(i==3)
						{
							boundCol.HeaderText="销售订单号码";
						}
						else if(i==4)
						{
							boundCol.HeaderText="销售订单行号";
						}
						else
						{
							boundCol.HeaderText=arrColName[i];
						}
						boundCol.DataField=arrColName[i];
						DataGridPro1.theDataGrid.Columns.Add(boundCol);
						Session.Add("KeyField",arrColName[0]);
					}
					return;
				}
				if(Session["ChoosedItem"]!=null && Session["ChoosedItem"].ToString()=="按照—销售订单" && IsPostBack)
				{
					DataGridPro1.theDataGrid.Columns.Clear();
					for(int i=0;i<4;i++)
					{
						string[] arrColName={"预测单号","预测行号","物料编号","修改计划量"};
						BoundColumn boundCol=new BoundColumn();
						if(i==0)
						{
							boundCol.HeaderText="销售订单号码";
						}
						else if(i==1)
						{
							boundCol.HeaderText="销售订单行号";
						}
						else
						{
							boundCol.HeaderText=arrColName[i];
						}
						boundCol.DataField=arrColName[i];
						DataGridPro1.theDataGrid.Columns.Add(boundCol);
						Session.Add("KeyField",arrColName[0]);
					}
					return;
				}
				if(Session["ChoosedItem"]!=null && Session["ChoosedItem"].ToString()=="按照—物料" && IsPostBack)
				{
					DataGridPro1.theDataGrid.Columns.Clear();
					for(int i=0;i<4;i++)
					{
						string[] arrColName={"物料编号","预测单号","预测行号","修改计划量"};
						BoundColumn boundCol=new BoundColumn();
						if(i==1)
						{
							boundCol.HeaderText="销售订单号码";
						}
						else if(i==2)
						{
							boundCol.HeaderText="销售订单行号";
						}
						else
						{
							boundCol.HeaderText=arrColName[i];
						}
						boundCol.DataField=arrColName[i];
						DataGridPro1.theDataGrid.Columns.Add(boundCol);
						Session.Add("KeyField",arrColName[0]);
					}
					return;
				}
			}
		}
		#endregion
	}
}
