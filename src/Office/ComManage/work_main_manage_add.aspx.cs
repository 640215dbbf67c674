/*
 * An add-and-edit form for one office-supply stock record, driven by toolbar clicks and the Event
 * query value. A click sets session flags and resubmits the form in frame_main, so the real work
 * runs on the next request. btnContinue inserts and keeps the form open, and btnOk inserts and
 * closes it. btnOk while Session["Selection"] holds a row updates that row instead. ShowAll and
 * btnEdit fill the fields from that row, read-only for ShowAll.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.ComManage
{
	/// <summary>
	/// work_main_manage_add 的摘要说明。
	/// </summary>
	public class work_main_manage_add : System.Web.UI.Page
	{
		protected System.Data.DataTable Table=new System.Data.DataTable();
		protected System.Data.DataTable Tablewang=new System.Data.DataTable();
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtSpec;
		protected System.Web.UI.WebControls.TextBox txtAverage;
		protected System.Web.UI.WebControls.TextBox txtStore;
		protected System.Web.UI.WebControls.TextBox txtAllrealm;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtUnit;
		protected System.Web.UI.WebControls.DropDownList DropDownList1;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.TextBox txtAllStore;
		protected System.Web.UI.WebControls.TextBox txtCurrentStore;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label11;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// On first load, category names become both text and value of the list, and numeric
			// fields start at 0. TextBox1, which holds the item id for updates, starts empty.
			if(!IsPostBack)
			{
				DBZenberia db=new DBZenberia();
				db.ExecuteSelectCommand("SELECT  DISTINCT 类别名称,类别编号 FROM 协同办公_用品类别 order by 类别编号 ","协同办公_用品类别");
				
				System.Data.DataTable TabDataTable=db.theDataSet.Tables["协同办公_用品类别"];
				if(TabDataTable.Rows.Count>0)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main\"].work_main_manage_add");
				}
				for (int i=0;i< TabDataTable.Rows.Count;i++)
				{
					ListItem li=new ListItem(TabDataTable.Rows[i]["类别名称"].ToString(),TabDataTable.Rows[i]["类别名称"].ToString());
					DropDownList1.Items.Add(li);
				}
				txtAllrealm.Text="0";
				txtAllStore.Text="0";
				txtAverage.Text="0";
				txtCurrentStore.Text="0";
				TextBox1.Text="";
				
				Session["Select"]=null;
				
			}
			if(Request.QueryString["Event"]!=null)
			{
				switch(Request.QueryString["Event"].ToString())
				{
					case "btnContinue":
						EventDealwith();
						break;
					// After the insert, the fields that identify the item are locked.
					case "btnOk":
						EventDealwith();
						txtName.ReadOnly=true;
						txtSpec.ReadOnly=true;
						txtSpec.ReadOnly=true;
						txtUnit.ReadOnly=true;
						DropDownList1.Enabled=false;
						break;
					case "ShowAll":
						ShowAll();
						txtName.ReadOnly=true;
						txtSpec.ReadOnly=true;
						txtSpec.ReadOnly=true;
						txtUnit.ReadOnly=true;
						DropDownList1.Enabled=false;
						break;
					case "btnEdit":
						ShowAll();
						break;
				}
				// Rewrites the form action without the query string, so later postbacks do not
				// repeat the event.
				JSUtil.ExecuteBlock(this,"work_main_manage_add.action='work_main_manage_add.aspx'");
			}
			// Set by a btnOk click while a row is selected. The update runs once, and the flag is
			// cleared so a later request does not update again.
			if(Session["Select"]!=null&&Session["Select"].ToString()!="")				
			{
				Eventdealwith();
				Session["Select"]=null;
			}
		}
		private static string SqlText(string s)
		{
			return s==null?null:s.Replace("'","''");
		}
		/// <summary>
		/// Updates the item whose 用品编号 is in TextBox1, using the category id found from the
		/// selected name. It returns without writing when no category has that name. txtAllStore
		/// goes to 入库数量, txtCurrentStore to 仓库数量 and txtStore to 库存报警; txtAllrealm is derived and
		/// not written.
		/// </summary>
		private void Eventdealwith()
		{
			string name=txtName.Text;
			string class_name=DropDownList1.Items[DropDownList1.SelectedIndex].Text;
			string SqlComm=string.Format("select distinct  类别编号 from  协同办公_用品类别 where 类别名称='{0}'",SqlText(class_name));
			DBZenberia db1=new DBZenberia();
			db1.ExecuteSelectCommand(SqlComm,"协同办公_用品类别");
			Table=db1.theDataSet.Tables["协同办公_用品类别"];
			if(Table.Rows.Count<1)	return;
			if(Table.Rows[0][0]==null) 	return;
			string spec=txtSpec.Text;
			string unit=txtUnit.Text;
			string average=txtAverage.Text;
			string allrealm=txtAllStore.Text;
			string allstore=txtStore.Text;
			string system=txtCurrentStore.Text;
			SqlComm=" update  协同办公_用品库存 set ";
			SqlComm+=string.Format(" 用品名称='{0}',类别编号='{1}',规格='{2}',单位='{3}',购细时间='{4}',平均进价='{5}',入库数量='{6}',仓库数量='{7}',库存报警='{8}'",SqlText(name),SqlText(Table.Rows[0][0].ToString()),SqlText(spec),SqlText(unit),System.DateTime.Now.ToString(),SqlText(average),SqlText(allrealm),SqlText(system),SqlText(allstore));
			SqlComm+=string.Format(" where 用品编号='{0}'",SqlText(TextBox1.Text.ToString()));
			DBZenberia db2=new DBZenberia();
			db2.ExecuteSelectCommand(SqlComm,"协同办公_用品库存");
			Session["Selection"]=null;
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			JSUtil.CloseParent(this);
		}
		/// <summary>
		/// Inserts with the same field mapping as Eventdealwith; 用品编号 is not in the column list.
		/// Only a btnOk click, recorded in Session["Toolbar"], closes the window, while btnContinue
		/// leaves the form open for the next entry.
		/// </summary>
		private void EventDealwith()
		{
			string name=txtName.Text;
			string class_name=DropDownList1.Items[DropDownList1.SelectedIndex].Text;
			string SqlComm=string.Format("select distinct  类别编号 from  协同办公_用品类别 where 类别名称='{0}'",SqlText(class_name));
			DBZenberia db1=new DBZenberia();
			db1.ExecuteSelectCommand(SqlComm,"协同办公_用品类别");
			Table=db1.theDataSet.Tables["协同办公_用品类别"];
			string spec=txtSpec.Text;
			string unit=txtUnit.Text;
			string average=txtAverage.Text;
			string allrealm=txtAllStore.Text;
			string allstore=txtStore.Text;
			string system=txtCurrentStore.Text;



			if(Table.Rows.Count<1)   return;
			if(Table.Rows[0][0]==null)   return;
			SqlComm=" insert into 协同办公_用品库存 ";
			SqlComm+=" (用品名称,类别编号,规格,单位,购细时间,平均进价,入库数量,仓库数量,库存报警) values ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}')";
			SqlComm=string.Format(SqlComm,SqlText(name),SqlText(Table.Rows[0][0].ToString()),SqlText(spec),SqlText(unit),System.DateTime.Now.ToString(),SqlText(average),SqlText(allrealm),SqlText(system),SqlText(allstore));
			DBZenberia db2=new DBZenberia();
			db2.ExecuteSelectCommand(SqlComm,"协同办公_用品库存");
			if(Session["Toolbar"]!=null&&Session["Toolbar"].ToString()=="btnOk")
			{
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
				Session["Toolbar"]=null;
				JSUtil.CloseParent(this);
			}
		}
		private void ShowAll()
		{
			// The comma join pairs every stock row with every category, and the 类别名称 condition
			// picks the matching pair. With select *, the stock columns come first, so the
			// ordinals read below depend on that table's column order. No match makes Rows[0]
			// throw.
			string SqlComm="select distinct *  from  协同办公_用品库存, 协同办公_用品类别";
			
			SqlComm+=string.Format(" where 类别名称='{0}' ",SqlText(((string[])Session["Selection"])[1].ToString()));
			SqlComm+=string.Format(" and 用品名称='{0}' ",SqlText(((string[])Session["Selection"])[0].ToString()));
			SqlComm+=string.Format(" and 规格='{0}' ",SqlText(((string[])Session["Selection"])[2].ToString()));
			SqlComm+=string.Format(" and  单位='{0}' ",SqlText(((string[])Session["Selection"])[3].ToString()));
			SqlComm+=string.Format(" and 用品编号='{0}'",SqlText(((string[])Session["Selection"])[6].ToString()));
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(SqlComm,"协同办公_用品库存");
			Table=db.theDataSet.Tables["协同办公_用品库存"];
			txtName.Text=Table.Rows[0][2].ToString();
			txtSpec.Text=Table.Rows[0][4].ToString();
			txtUnit.Text=Table.Rows[0][5].ToString();
			txtStore.Text=Table.Rows[0][10].ToString();
			txtAllStore.Text=Table.Rows[0][7].ToString();
			txtAverage.Text=Table.Rows[0][6].ToString();
			txtCurrentStore.Text=Table.Rows[0][8].ToString();
			// The used amount is derived as in the list, e.g. 50 received and 30 in stock gives
			// 20; both fields need integer text.
			txtAllrealm.Text=System.Convert.ToString(int.Parse(txtAllStore.Text)-int.Parse(txtCurrentStore.Text));

			SqlComm=string.Format(" select  distinct 类别编号 from  协同办公_用品类别 where 类别名称='{0}' ",SqlText(((string[])Session["Selection"])[1].ToString()));
			DBZenberia db1=new DBZenberia();
			db1.ExecuteSelectCommand(SqlComm,"协同办公_用品类别");
			Tablewang=db1.theDataSet.Tables["协同办公_用品类别"];
			if(Tablewang.Rows.Count<1)	return;
			// FindByText gives null for an absent name, IndexOf then returns -1, and the selection
			// is cleared.
			DropDownList1.SelectedIndex=DropDownList1.Items.IndexOf(DropDownList1.Items.FindByText(((string[])Session["Selection"])[1].ToString()));
			// Keeps the id so a later update targets this row.
			TextBox1.Text=((string[])Session["Selection"])[6].ToString();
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
			
			// Buttons are told apart by the sender's string form, e.g. "ToolbarButton - btnOk", so
			// these strings must follow the button ids.
			if(sender.ToString()=="ToolbarButton - btnCancle")
			{
				JSUtil.CloseParent(this);
				return;
			}
			if(sender.ToString()=="ToolbarButton - btnContinue")
			{
				Session.Add("Toolbar","btnContinue");
				// The insert happens on the resubmitted request through Event=btnContinue, not
				// here.
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_manage_add","work_main_manage_add.aspx?Event=btnContinue");
				JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
			}
			if(sender.ToString()=="ToolbarButton - btnOk")
			{
				Session.Add("Toolbar","btnOk");
				// For the string[] stored by the list page, ToString never returns "", so this
				// only checks for a selection. The update then runs through Session["Select"] on
				// the resubmit.
				if(Session["Selection"]!=null&&Session["Selection"].ToString()!="")
				{
					Session.Add("Select","btnOk");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_manage_add");
					return;
				}
				
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].work_main_manage_add",
					"work_main_manage_add.aspx?Event=btnOk");
			}
		}
	}
}
