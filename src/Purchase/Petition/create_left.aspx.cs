/*
 * Lists request headers from 采购进货_请购主表 and acts on toolbar events queued in Session["Event"]. The
 * selected number is kept in the SelectData text box, which posts it back with the form on the
 * next request, so Delete depends on that box still holding a value. After a successful delete the
 * list reloads, Session["shownoneinmain1"] is set, and create_main1 is resubmitted.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.Purchase.Petition
{
	/// <summary>
	/// 请购单录入的左框架：请购单列表。选中一张单据时交给 create_main1/create_main2 显示
	/// （Session["DataGridSelectionleft"]）；create_top 的“删除”（Session["Event"]="Delete"）删除选中的单据，
	/// 保存之后（"ShowtheAll"）和“全部”（"ShowAll"）重新列出。
	/// </summary>
	public class create_left : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox SelectData;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void ShowAll()
		{
			SqlCommand myCommand = new SqlCommand("select 请购单号,请购日期,请购人,部门编号 from 采购进货_请购主表 order by 请购单号",sqlConnection1);
			sqlConnection1.Open();
			SqlDataReader reader = myCommand.ExecuteReader();
			DataGridPro1.DataSource = reader;
			DataGridPro1.DataBind();
			reader.Close();
			sqlConnection1.Close();
		}

		private void DataGridPro1_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Header and footer rows (ItemIndex -1) are skipped, and so are empty dates, which
			// DataGrid renders as "&nbsp;". Every other value is parsed and shown as a short date.
			if(e.Item.ItemIndex!=-1 && e.Item.Cells[1].Text!="&nbsp;")
			{
				e.Item.Cells[1].Text=DateTime.Parse(e.Item.Cells[1].Text.ToString().Trim()).ToShortDateString();
			}
		}

		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			Session["Event"] = null;
			// With nothing selected, the shared key is removed and no frame is resubmitted.
			if (DataGridPro1.SelectedItemCount == 0) 
			{
				Session.Remove("DataGridSelectionleft");
				return;
			}
			int first=DataGridPro1.GetFirstSelectedItemIndex();
			string keyString = DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[first].Cells[0]).Trim();
			this.SelectData.Text=keyString;
			Session["DataGridSelectionleft"]=keyString;
			// The form's action is set before submitting, so create_main1 posts to its own page.
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main1\"].create_main1.action=\"create_main1.aspx\";");
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].create_main1");
		}

		private bool Delete(string stockNum)
		{
			// Detail rows are deleted first, then the header row. The log entry is written only
			// after both statements succeed.
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			cmd.Parameters.Add("@stockNum",SqlDbType.NVarChar).Value = stockNum;
			sqlConnection1.Open();
			try
			{
				cmd.CommandText="delete from 采购进货_请购子表 where 请购单号=@stockNum";
				cmd.ExecuteNonQuery();
				cmd.CommandText="delete from 采购进货_请购主表 where 请购单号=@stockNum";
				cmd.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,410,null,string.Format("请购单删除成功！（{0}）",stockNum));
			}
			catch (Exception e1)
			{
				// Any failure shows the database message and returns false, so Page_Load neither
				// reloads the list nor resubmits the main frame.
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + e1.Message);
				sqlConnection1.Close();
				return false;				
			}
			sqlConnection1.Close();
			return true;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			if (!IsPostBack)
			{
				this.ShowAll();
			}
			// ShowAll and ShowtheAll are handled the same way. The event is cleared first, so it
			// runs only once.
			if (Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowAll":
					case "ShowtheAll":
						Session["Event"] = null;
						this.ShowAll();
						break;
					case "Delete":
						Session["Event"]= null;
						// Delete needs a number posted back in SelectData. If none is present, the
						// event is just consumed and nothing else happens.
						if (this.SelectData.Text.Trim() != "" && this.Delete(this.SelectData.Text.Trim()))
						{
							this.ShowAll();
							Session.Add("shownoneinmain1","true");
							JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main1\"].create_main1.action=\"create_main1.aspx\";");
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main1\"].create_main1");
						}
						break;
				}
			}
			// the selection is posted back once (the delete that follows it), then forgotten
			this.SelectData.Text="";
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.create_left_Init);
		}

		private void create_left_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(this.DataGridPro1_ItemDataBound);
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(this.DataGridPro1_OnSelectionChanged);
			string[] arrayHeaderText = {"请购单号","请购日期","请购人","部门编号"};
			DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full;
			for (int k=0;k<=arrayHeaderText.GetUpperBound(0);k++) 
			{
				BoundColumn bc = new BoundColumn();
				bc.HeaderText=arrayHeaderText[k];
				bc.DataField=arrayHeaderText[k];
				DataGridPro1.theDataGrid.Columns.Add(bc);
			}
		}
	}
}
