/*
 * Lets the user pick one option code from 特征选项_选项编号 in a grid with a checkbox on each row, then
 * closes the dialog window with the choice left in Session["CheckNumber"]. check_search_main_Init
 * builds the columns from Session["ShowField"] and puts the checkbox column first. Page_Load first
 * reads boxes ticked on the previous request, then lists rows on the first load or for the action
 * in Session["Event"]. Both listings limit codes to one length taken from the encode rule.
 */
namespace brametra.ProductData.FeaturesOption
{
	using System;
	using System.Configuration;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.Mail;
	using System.Data.SqlClient;

	public class query_search_main : System.Web.UI.Page
	{
		private SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// Item template that creates one auto-postback checkbox per row, so ticking a box posts
		/// the page back at once; ckSet holds only the most recently created box.
		/// </summary>
		private class TemplateCheckBox : ITemplate
		{
			public CheckBox ckSet=null;
			public void InstantiateIn(Control container)
			{
				ckSet=new CheckBox();
				ckSet.ID="ckSet";
				ckSet.AutoPostBack=true;
				container.Controls.Add(ckSet);
			}
		}
		


		protected brametra.CustomControl.DataGridPro DataGridPro1;
		private int[][] arrEncodeRule;

		/// <summary>
		/// Runs before any rebind, while rows restored from view state still carry their ticked
		/// state; on the first load there are no rows yet. For a checked row it takes the code from
		/// cell 1, since cell 0 is the checkbox column, stores it in Session["CheckNumber"], sets
		/// the dialog return value to SubmitForm and closes the window. Every checked row repeats
		/// this, so the last one's code stays in the session.
		/// </summary>
		private void AttatchCheckBoxEvent()
		{
			for (int i=0;i<DataGridPro1.theDataGrid.Items.Count ;i++)
			{
				System.Web.UI.WebControls.CheckBox ckb;
				string CheckNumber=null;
				ckb =(System.Web.UI.WebControls.CheckBox) ((System.Web.UI.WebControls.CheckBox)((TableCell)(((System.Web.UI.WebControls.TableRow)DataGridPro1.theDataGrid.Items[i]).Cells[0])).Controls[0]);
				if (ckb.Checked==true)
				{
					CheckNumber+=DataGridPro1.theDataGrid.Items[i].Cells[1].Text.ToString().Trim();
                    Session.Remove("ShowField");
					Session.Add("CheckNumber",CheckNumber);
					JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
					JSUtil.CloseWindow(this);
				}
				else
				{
					continue;
				}
			}
		}
		/// <summary>
		/// Same parsing as in query_main1, giving each segment's length and running total, but the
		/// connection is not closed first, so it must already be closed when this is called.
		/// </summary>
		private void GetEncodeRule_FLBH()
		{
			string strEncodeRule="";
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			cmd.CommandText="Select  设置值  from  系统数据_参数规则  where  (参数编号='234')";
			sqlConnection1.Open();
			SqlDataReader rd=cmd.ExecuteReader();
			if(rd.Read())
			{
				strEncodeRule=rd[0].ToString();
			}
			arrEncodeRule=new int[strEncodeRule.Length+1][];
			for(int i=0;i<strEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i]=new int[2];
			}
			arrEncodeRule[0][0]=0;
			arrEncodeRule[0][1]=0;
			for(int i=1;i<strEncodeRule.Length+1;i++)
			{
				arrEncodeRule[i][0]=strEncodeRule[i-1]-48;
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}
			rd.Close();
			sqlConnection1.Close();
		}
		private void ShowDataGrid(SqlDataReader dreader)
		{
			DataGridPro1.DataSource=dreader;
			this.DataGridPro1.DataBind();
		}
		/// <summary>
		/// Lists codes whose length equals arrEncodeRule[arrEncodeRule.Length-3][0]: the loop
		/// builds that many underscores, and LIKE with only underscores matches exactly that many
		/// characters. With the rule 2233 that entry is 2, giving __ and so two-character codes.
		/// The rule needs at least two digits for that index to exist.
		/// </summary>
		private void ShowSlected()
		{
			GetEncodeRule_FLBH();
			string sStart=null;
			for(int i=0;i<arrEncodeRule[arrEncodeRule.Length-3][0];i++)
			{
				if(i==0)
				{
					sStart="_";
				}
				else
				{
					sStart=sStart+"_";
				}
			}

			SqlCommand cmd=new SqlCommand();
			if (Session["ShowField"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] ship=(string[])Session["ShowField"];
			cmd.CommandText="select "+ship[0];
			for(int i=1;i<=ship.GetUpperBound(0);i++)
			{
				cmd.CommandText=cmd.CommandText+","+ship[i];
			}
			cmd.CommandText=cmd.CommandText+" from 特征选项_选项编号 ";
			cmd.CommandText=cmd.CommandText+ " where "+ship[0]+" like '"+sStart+"' ";
			// Session["OrderField"], when present, is appended as the ORDER BY text.
			if (Session["OrderField"]!=null)
			{
				cmd.CommandText=cmd.CommandText+" order by "+Session["OrderField"].ToString();
			}
			cmd.Connection=sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dreader=cmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}	

		private void ShowSearchResult()
		{
			GetEncodeRule_FLBH();
			SqlCommand cmd=new SqlCommand();
			cmd.Connection=sqlConnection1;
			if (Session["ShowField"]==null)
			{
				JSUtil.Alert(this,"显示字段为空！");
				return;
			}
			string[] ship=(string[])Session["ShowField"];
			cmd.CommandText="select "+ship[0];
			for(int i=1;i<=ship.GetUpperBound(0);i++)
			{
				cmd.CommandText=cmd.CommandText+","+ship[i];
			}
			cmd.CommandText=cmd.CommandText+" from 特征选项_选项编号 ";
			cmd.CommandText=cmd.CommandText+"where ("+ship[0]+" like @pattern ";
			for(int i=1;i<=ship.GetUpperBound(0);i++)
			{
				cmd.CommandText=cmd.CommandText+" or "+ship[i]+" like @pattern ";
			}
			cmd.CommandText=cmd.CommandText+") and  len(选项编号)="+arrEncodeRule[arrEncodeRule.Length-3][0]+" ";
			cmd.Parameters.Add(new SqlParameter("@pattern","%"+Session["EventArg"].ToString()+"%"));
			if (Session["OrderField"]!=null)
			{
				cmd.CommandText=cmd.CommandText+" order by "+Session["OrderField"].ToString();
			}
			sqlConnection1.Open();
			SqlDataReader dreader=cmd.ExecuteReader();
			ShowDataGrid(dreader);
			dreader.Close();
			sqlConnection1.Close();
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Must come before ShowSlected or ShowSearchResult rebinds the grid, because rebinding
			// replaces the rows and their checkbox states.
			AttatchCheckBoxEvent();
			if(!IsPostBack)
			{	
								ShowSlected();
			}
			
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "Search":
						ShowSearchResult();						
						Session["Event"]=null;
						break;
					case "ShowAll":
						ShowSlected();
						Session["Event"]=null;
						break;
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
			this.ID = "check_search_main";
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.check_search_main_Init);

		}
		#endregion

		/// <summary>
		/// The first request resets Session["ShowField"] to the four code-table columns; every
		/// request rebuilds the bound columns from it and then inserts the checkbox template column
		/// at index 0, which is why the code sits in cell 1.
		/// </summary>
		private void check_search_main_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				Session.Remove("ShowField");
				string[] ship=new string[]{"选项编号","选项名称","选项集合","备注"};
				Session.Add("ShowField",ship);
				DataGridPro1.Align=brametra.CustomControl.DataGridPro.GridAlign.Full; 
			}
			DataGridPro1.bAllowSelection=false;
			string[] ship2=(string[])Session["ShowField"];
			for(int i=0;i<=ship2.GetUpperBound(0);i++)
			{
				BoundColumn col=new BoundColumn();
				col.HeaderText=ship2[i];
				col.DataField=ship2[i];
				this.DataGridPro1.theDataGrid.Columns.Add(col);
			}
			TemplateColumn s=new TemplateColumn();
			s.HeaderText="选择";
			s.ItemTemplate=new TemplateCheckBox();
			this.DataGridPro1.theDataGrid.Columns.AddAt(0,s);
		}
	}
}
