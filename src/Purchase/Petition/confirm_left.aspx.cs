/*
 * Runs one parameterized query per reload and binds the reader directly to DataGridPro1. Init
 * builds the grid's columns from the same names the query returns, so headers and data fields line
 * up. Query bounds move from Session into ViewState when they first arrive, so they survive later
 * postbacks, including the ShowAll reload after a save. Session is cleared so it is ready for the
 * dialog's next use.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.Purchase.Petition
{
	/// <summary>
	/// confirm_left 的摘要说明：请购单确认的列表页，列出还没有确认（状态 NA 或空）的请购明细。
	/// confirm_query_dialog 以 Session["myQueryCondition1"] / ["myQueryCondition2"] 给出请购单号范围；
	/// confirm_main 保存后以 Session["Event"] = "ShowAll" 提交本页重新列出。
	/// 选中一行时把 "请购单号,行号" 放进 Session["confirm_leftkey"] 并提交 confirm_main。
	/// </summary>
	public class confirm_left : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Bounds are taken once: they are copied to ViewState, removed from Session, and then
			// the list is reloaded. Later requests without new bounds reuse the ViewState copy.
			if(Session["myQueryCondition1"]!=null && Session["myQueryCondition2"]!=null)
			{
				this.ViewState["myQueryCondition1"]=Session["myQueryCondition1"].ToString();
				this.ViewState["myQueryCondition2"]=Session["myQueryCondition2"].ToString();
				Session.Remove("myQueryCondition1");
				Session.Remove("myQueryCondition2");
				ShowData();
			}
			else if(!IsPostBack)
				ShowData();
			// The event is removed before the reload, so the reload happens only once.
			if(Session["Event"]!=null && Session["Event"].ToString()=="ShowAll")
			{
				Session.Remove("Event");
				ShowData();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.confirm_left_Init);
		}
		#endregion

		private void confirm_left_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			foreach(string strHeader in new string[]{"请购单号","行号","物料编号","物料名称","请购数量","需求日期","采购员","第一供应商"})
			{
				BoundColumn bc=new BoundColumn();
				bc.HeaderText=strHeader;
				bc.DataField=strHeader;
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}

		//未确认的请购明细（有查询条件时限于请购单号范围）
		private void ShowData()
		{
			// A null status counts as NA. An empty bound turns off that side of the range: with
			// @num1='PR005' and @num2='' every unconfirmed row from PR005 upward is listed.
			// Numbers compare as strings, so 'PR10' sorts before 'PR9'.
			SqlCommand cmd=new SqlCommand("select s.请购单号,s.行号,s.物料编号,b.物料名称,s.请购数量,s.需求日期,s.采购员,s.第一供应商 from 采购进货_请购子表 s left join 物料档案_基本档案 b on b.物料编号=s.物料编号 where isnull(s.状态,'NA')='NA' and (@num1='' or s.请购单号>=@num1) and (@num2='' or s.请购单号<=@num2) order by s.请购单号,s.行号",sqlConnection1);
			cmd.Parameters.Add("@num1",SqlDbType.NVarChar).Value=this.ViewState["myQueryCondition1"]==null?"":this.ViewState["myQueryCondition1"];
			cmd.Parameters.Add("@num2",SqlDbType.NVarChar).Value=this.ViewState["myQueryCondition2"]==null?"":this.ViewState["myQueryCondition2"];
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			DataGridPro1.DataSource=dr;
			DataGridPro1.DataBind();
			dr.Close();
			sqlConnection1.Close();
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid,bool[] arr_bSelection,int iMouseClickedRowIndex)
		{
			// Any pending event is dropped, so no frame acts on it after this selection.
			Session["Event"]=null;
			if(DataGridPro1.SelectedItemCount<=0)
				return;
			DataGridItem item=DataGridPro1.theDataGrid.Items[DataGridPro1.GetFirstSelectedItemIndex()];
			// confirm_main splits this key on the comma and parses the second part as the row
			// number.
			Session["confirm_leftkey"]=DataGridPro1.GetCellValue(item.Cells[0])+","+DataGridPro1.GetCellValue(item.Cells[1]);
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].confirm_main","confirm_main.aspx");
		}
	}
}
