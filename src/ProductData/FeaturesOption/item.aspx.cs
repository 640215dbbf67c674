/*
 * Lists material records flagged 矩阵父项='1' in a grid with a leading checkbox column, inside the
 * item selection dialog. Its columns come from Session["ShowFields"], which Item_main_Init seeds
 * on the first request. The toolbar page item_top sets Session["Event"] or Session["Checked"] and
 * submits this form. On Checked, the ticked codes go into Session["CheckID"] as a comma-separated
 * list and the window closes.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;
using brametra;
using System.Configuration;


namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// Item 的摘要说明。
	/// </summary>
	public class Item : System.Web.UI.Page
	{
		private SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Collects "code," for each ticked row, e.g. "A,C," when rows A and C are ticked. Starting
		/// from null works because string concatenation treats null as empty.
		/// </summary>
		private string strChecked = null;
		protected brametra.CustomControl.DataGridPro DataGridPro1;

		/// <summary>
		/// Collects the codes ticked in the grid this request posted.
		/// </summary>
		private void AttatchCheckBoxEvent()
		{
			for(int i=0;i < DataGridPro1.theDataGrid.Items.Count;i++)
			{
				// Cell 0 is the checkbox template column that Item_main_Init inserts at index 0,
				// so cell 1 is the first bound column (物料编号 by default).
				CheckBox tmp = (CheckBox)((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[0].Controls[0];
				if(tmp.Checked==true)
				{
					strChecked += ((DataGridItem)DataGridPro1.theDataGrid.Items[i]).Cells[1].Text.ToString().Trim();
					strChecked += ",";
				}
			}
		}
		
		private class TemplateCheckBox : System.Web.UI.ITemplate
		{
			/// <summary>
			/// Each row gets its own CheckBox. The ID "ckSet" repeats per row, and the grid's
			/// naming containers keep the rendered IDs apart.
			/// </summary>
			public CheckBox ckSet;
			public void InstantiateIn(Control container)
			{
				 ckSet = new CheckBox();
				ckSet.ID = "ckSet";
				container.Controls.Add(ckSet);				
			}
		}

		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
		}

	private void ShowSlected()
		{
			string[] ShowFields;

			SqlCommand dcmd = new SqlCommand();
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}

			ShowFields=(string[])Session["ShowFields"];

			// Only the first field is qualified with its table. Fields are joined with commas, so
			// {物料编号, 物料名称} gives "select 物料档案_基本档案.物料编号,物料名称".
			dcmd.CommandText = "select  物料档案_基本档案." + ShowFields[0];
			for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				dcmd.CommandText = dcmd.CommandText+","+ShowFields[i];
			}

			dcmd.CommandText +=	" from 物料档案_基本档案,物料档案_设计档案  where 物料档案_基本档案.物料编号=物料档案_设计档案.物料编号 AND 物料档案_设计档案.矩阵父项='1'";
			if(Session["OrderField"] != null)
			{
				// OrderField is appended as-is after "order by".
				dcmd.CommandText = dcmd.CommandText +" order by " + Session["OrderField"].ToString();
			}
		
			sqlConnection1.Open();
			dcmd.Connection = sqlConnection1;
			SqlDataReader dreader = dcmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
			return;
		}

		private void ShowSearchResult()
		{
			
			SqlCommand dcmd = new SqlCommand();
			dcmd.Connection = sqlConnection1;
			
			if(Session["ShowFields"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] ShowFields=(string[])Session["ShowFields"];

			dcmd.CommandText = "select  物料档案_基本档案." + ShowFields[0];
			for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				dcmd.CommandText = dcmd.CommandText+","+ShowFields[i];
			}

			
			dcmd.CommandText += " from 物料档案_基本档案,物料档案_设计档案  ";
			// The search text is wrapped in % for a contains match. The same parameter is tested
			// against every shown field.
			dcmd.Parameters.Add(new SqlParameter("@EventArg", "%" + Session["EventArg"].ToString() + "%"));
			dcmd.CommandText = dcmd.CommandText + "where  (物料档案_基本档案." + ShowFields[0]  + " like @EventArg ";
			for(int i=1;i<=ShowFields.GetUpperBound(0);i++)
			{
				dcmd.CommandText = dcmd.CommandText+"or "+ShowFields[i]+ " like @EventArg ";
			}
			// The parentheses keep the OR chain apart from the AND join conditions that follow.
			// Without them, one matching field would bypass the join.
			dcmd.CommandText += ")" ;
			dcmd.CommandText += "  AND  物料档案_基本档案.物料编号=物料档案_设计档案.物料编号 AND 物料档案_设计档案.矩阵父项='1'";
			
			
			if(Session["OrderField"] != null)
			{
				dcmd.CommandText = dcmd.CommandText +" order by " + Session["OrderField"].ToString();
			}
		
			sqlConnection1.Open();

			SqlDataReader dreader = dcmd.ExecuteReader();
			ShowDataGrid(dreader);			
			dreader.Close();
			sqlConnection1.Close();
			return;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowSelection = false;
			// Runs before any rebind, while the grid still holds the checkbox states restored from
			// the postback. A rebind would recreate the rows and lose them.
			AttatchCheckBoxEvent();

			if(Session["uid"] == null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}

			if(!this.IsPostBack)
			{
				// On the first request the default fields are shown, and the dialog's return value
				// is set to "SubmitForm".
				ShowSlected();
				Session.Add("WorkCenter","OK");
				JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");

			}

			// Each handled event is set to null so it runs only once. Other event names are left
			// in the session.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "ShowSelected":
					{
						ShowSlected();
						Session["Event"] = null;
						break;
					}
					case "Search":
					{
						ShowSearchResult();
						Session["Event"] = null;
						break;
					}
					default:
					{
						break;
					}	
				}
			}
			// Checked is set by item_top's Save button. The grid's session keys are cleared, the
			// collected codes are handed over as CheckID, and the window closes.
			if(Session["Checked"]!= null)
				{
					
					Session.Remove("DataGridSelection");
					Session.Remove("AllFields");
					Session.Remove("ShowFields");	
					Session.Remove("KeyField");
					Session.Remove("OrderField");
					Session.Remove("NoOrderFields");
					Session.Remove("Checked");
					Session.Add("CheckID",strChecked);
					Session.Add("Show",true);
					JSUtil.ExecuteBlock(this, "window.returnValue=\"SubmitForm\"");
					strChecked=null;

					JSUtil.CloseWindow(this);
					
				}
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.Item_main_Init);
		}

		/// <summary>
		/// Runs during Init so the dynamic columns exist before view state is restored, which keeps
		/// posted checkbox values attached to their rows.
		/// </summary>
		private void Item_main_Init(object sender, System.EventArgs e)
		{

			if( ! this.IsPostBack)
			{
				Session.Remove("DataGridSelection");
				Session.Remove("AllFields");
				Session.Remove("ShowFields");	
				Session.Remove("KeyField");
				Session.Remove("OrderField");
				Session.Remove("NoOrderFields");


				string[] strshow;
				strshow=new string[3];
				strshow[0]="物料编号";
				strshow[1]="物料名称";
				strshow[2]="物料规格";
				Session.Add("AllFields",strshow);
				Session.Add("ShowFields",strshow);
				Session.Add("KeyField",strshow[0]);
				Session.Add("NoOrderFields","");
				
				DataGridPro1.Align = brametra.CustomControl.DataGridPro.GridAlign.Full;
			}

			DataGridPro1.bAllowSelection = false;

			// On postbacks this relies on Session["ShowFields"] still holding the column list from
			// an earlier request.
			string[] strheads=(string[])Session["ShowFields"];
			//添加其他列

			for( int i=0;i < strheads.GetUpperBound(0)+1;++i)
			{	
				BoundColumn column = new BoundColumn();
				column.HeaderText = strheads[i];
				column.DataField = strheads[i];
				DataGridPro1.theDataGrid.Columns.Add(column);
			}


			//加入复选列
			TemplateColumn tc = new TemplateColumn();
			tc.HeaderText="选择";
			tc.ItemTemplate=new TemplateCheckBox();
			// The checkbox column is added after the bound columns but inserted at position 0, so
			// it always renders first.
			DataGridPro1.theDataGrid.Columns.AddAt(0,tc);

		}
	}
}
