/*
 * Maintains requisition headers (number, date, department, status) and lists the existing ones in
 * a grid. Commands arrive from create_top through Session["Event"], and the current Add or Edit
 * mode is kept in ViewState["Mode"], which both Save and the grid selection read. FirstNumber
 * shows the next number for one of the user's prefixes in numbering group 8100, and Save inserts
 * the header and then advances that prefix's counter. Delete removes the header currently shown,
 * which is usually filled by picking a grid row, but only while it is open and unreferenced.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace brametra.Production.Materiel
{
	/// <summary>
	/// 申请单录入的主框架（frame_main）：领料申请单（仓储库存_申请主表：申请单号、申请日期、部门编号、
	/// 状态 OP）的单头和已有申请单的列表。create_top 以 Session["Event"] 传来 Add / Edit / Save /
	/// Quit / Delete；选中列表的一行时以 Session["DataGridSelected"] 告诉 create_top 删除的对象。
	/// 单号按单据编号组别 8100（当前用户的前缀）编出；领料单（按申请）按申请单号领料。
	/// </summary>
	public class create_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.TextBox txtDept;
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// ShowList, FirstNumber, Save and Delete share this connection; each opens and closes it
		/// within one call.
		/// </summary>
		protected System.Data.SqlClient.SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if (!IsPostBack)
			{
				// On the first load all header boxes are locked and the grid is filled.
				SetEditable(false,false);
				ShowList();
			}

			//前缀选择对话框返回
			if (Session["strPrefixID"]!=null)
			{
				// The prefix dialog returns its choice only once; FirstNumber then recomputes the
				// number for that prefix, and the return skips any pending event.
				txtPrefix.Text=Session["strPrefixID"].ToString();
				Session.Remove("strPrefixID");
				FirstNumber(txtPrefix.Text);
				return;
			}
			if (Request.QueryString["db"]=="true")
			{
				JSUtil.ExecuteBlock(this,"window.document.create_main.action=\"create_main.aspx?db=false\";");
				// The prefix dialog opens only while the prefix box is editable, and only Add
				// makes it editable.
				if (!txtPrefix.ReadOnly)
					JSUtil.OpenDialog(this,"prefix_choose.aspx",380,420,"create_main");
				return;
			}

			if (Session["Event"]==null)
				return;
			string strEvent=Session["Event"].ToString();
			Session.Remove("Event");
			switch (strEvent)
			{
				case "Add":
					Clear();
					// The mode survives postbacks in ViewState; Save acts only while it is set,
					// and grid selection is ignored while it is set.
					ViewState["Mode"]="Add";
					SetEditable(true,true);
					txtDate.Text=DateTime.Today.ToString("yyyy-MM-dd");
					// An empty prefix matches any prefix assigned to the user, and the first row
					// returned is used.
					FirstNumber("");
					break;
				case "Edit":
					// Edit needs a number in the header, such as one picked from the grid. The
					// prefix stays locked because the number cannot change.
					if (txtNumber.Text.Trim()=="")
						break;
					ViewState["Mode"]="Edit";
					SetEditable(false,true);
					break;
				case "Save":
					if (ViewState["Mode"]!=null)
						Save();
					break;
				case "Quit":
					ViewState.Remove("Mode");
					Clear();
					SetEditable(false,false);
					break;
				case "Delete":
					Delete();
					break;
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.create_main_Init);
		}
		#endregion

		/// <summary>
		/// The columns are built in Init on every request, and their DataField names match the
		/// column names returned by ShowList's query.
		/// </summary>
		private void create_main_Init(object sender, System.EventArgs e)
		{
			DataGridPro1.bAllowMultiSelection=false;
			DataGridPro1.functionSelectedIndexChangedEventHandler += new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			string[] strHeader={"申请单号","申请日期","部门编号","状态"};
			for (int i=0;i<strHeader.Length;i++)
			{
				BoundColumn boundcolumn=new BoundColumn();
				boundcolumn.HeaderText=strHeader[i];
				boundcolumn.DataField=strHeader[i];
				DataGridPro1.theDataGrid.Columns.Add(boundcolumn);
			}
		}

		private void SetEditable(bool number, bool fields)
		{
			txtPrefix.ReadOnly=!number;
			txtNumber.ReadOnly=true;
			txtDate.ReadOnly=!fields;
			txtDept.ReadOnly=!fields;
			txtPrefix.BackColor=number ? System.Drawing.Color.White : System.Drawing.Color.Silver;
			txtNumber.BackColor=System.Drawing.Color.Silver;
			txtDate.BackColor=fields ? System.Drawing.Color.White : System.Drawing.Color.Silver;
			txtDept.BackColor=fields ? System.Drawing.Color.White : System.Drawing.Color.Silver;
		}

		private void Clear()
		{
			txtPrefix.Text="";
			txtNumber.Text="";
			txtDate.Text="";
			txtDept.Text="";
		}

		/// <summary>已有的申请单（最近的在前）</summary>
		private void ShowList()
		{
			SqlCommand cmd=new SqlCommand("SELECT 申请单号, CONVERT(varchar(10), 申请日期, 120) as 申请日期, 部门编号, 状态 FROM 仓储库存_申请主表 ORDER BY 申请单号 DESC",sqlConnection1);
			sqlConnection1.Open();
			SqlDataReader dreader=cmd.ExecuteReader();
			DataGridPro1.DataSource=dreader;
			DataGridPro1.DataBind();
			dreader.Close();
			sqlConnection1.Close();
		}

		/// <summary>选中的申请单显示在单头，并交给 create_top 作为删除的对象</summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			int index=DataGridPro1.GetFirstSelectedItemIndex();
			// A selection is ignored during Add or Edit so it cannot overwrite a header being
			// entered; a negative index means no row is selected.
			if (index<0 || ViewState["Mode"]!=null)
				return;
			string[] selected=new string[4];
			for (int i=0;i<4;i++)
				selected[i]=HttpUtility.HtmlDecode(DataGridPro1.theDataGrid.Items[index].Cells[i].Text.Trim()).Replace("\u00a0","");
			txtPrefix.Text="";
			txtNumber.Text=selected[0];
			txtDate.Text=selected[1];
			txtDept.Text=selected[2];
			// Number, date, department and status are handed to create_top as the target for
			// deletion.
			Session["DataGridSelected"]=selected;
		}

		/// <summary>当前用户的前缀（或指定的前缀）的下一个单号</summary>
		private void FirstNumber(string strPrefix)
		{
			// A numbering row qualifies only if it is in group 8100 at level 2, not disabled,
			// assigned to this user, and still below its end number (or has no end number).
			SqlCommand cmd=new SqlCommand("SELECT 系统数据_单据编号.前缀, 系统数据_单据编号.当前编号 FROM 系统数据_单据编号, 系统数据_单据用户 "+
				"WHERE (系统数据_单据编号.当前编号 < 系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null) and 系统数据_单据编号.组别 = '8100' and 系统数据_单据编号.级数 = '2' and 系统数据_单据编号.禁用 = 'N' "+
				"and 系统数据_单据用户.组别 = '8100' and 系统数据_单据编号.前缀 = 系统数据_单据用户.前缀 and 系统数据_单据用户.用户帐号 = @uid and (@prefix = '' or 系统数据_单据编号.前缀 = @prefix)",sqlConnection1);
			cmd.Parameters.AddWithValue("@uid",Session["uid"].ToString());
			cmd.Parameters.AddWithValue("@prefix",strPrefix);
			sqlConnection1.Open();
			SqlDataReader dreader=cmd.ExecuteReader();
			if (dreader.Read())
			{
				txtPrefix.Text=dreader.GetValue(0).ToString().Trim();
				long number=Convert.ToInt64(dreader.GetValue(1));
				string theID=txtPrefix.Text;
				// Zeros are inserted so that prefix plus number is 9 characters: prefix AB and
				// number 42 give AB0000042. If the two together already have 9 or more characters,
				// no zeros are added.
				for (int j=0;j<9-txtPrefix.Text.Length-number.ToString().Length;j++)
					theID+="0";
				txtNumber.Text=theID+number.ToString();
			}
			dreader.Close();
			sqlConnection1.Close();
		}

		private void Save()
		{
			if (txtNumber.Text.Trim()=="")
			{
				JSUtil.Alert(this,"申请单号不能为空，请输入！");
				return;
			}
			DateTime date;
			try
			{
				date=Convert.ToDateTime(txtDate.Text.Trim());
			}
			catch
			{
				JSUtil.Alert(this,"请输入正确的申请日期！");
				return;
			}
			sqlConnection1.Open();
			SqlCommand cmd;
			if (txtDept.Text.Trim()!="")
			{
				// The department is optional; when given it must exist, and a blank one is stored
				// as NULL below.
				cmd=new SqlCommand("SELECT COUNT(*) FROM 基础信息_部门编号 WHERE 部门编号 = @dept",sqlConnection1);
				cmd.Parameters.AddWithValue("@dept",txtDept.Text.Trim());
				if (Convert.ToInt32(cmd.ExecuteScalar())==0)
				{
					sqlConnection1.Close();
					JSUtil.Alert(this,"部门编号不存在，请重新输入！");
					return;
				}
			}
			if (ViewState["Mode"].ToString()=="Add")
			{
				// The shown number may have been taken since FirstNumber produced it; picking a
				// prefix again gives a fresh number.
				cmd=new SqlCommand("SELECT COUNT(*) FROM 仓储库存_申请主表 WHERE 申请单号 = @no",sqlConnection1);
				cmd.Parameters.AddWithValue("@no",txtNumber.Text.Trim());
				if (Convert.ToInt32(cmd.ExecuteScalar())>0)
				{
					sqlConnection1.Close();
					JSUtil.Alert(this,"申请单号已被使用，请重新选择前缀！");
					return;
				}
				cmd=new SqlCommand("INSERT INTO 仓储库存_申请主表 (申请单号, 状态, 部门编号, 申请日期) VALUES (@no, 'OP', @dept, @date)",sqlConnection1);
				cmd.Parameters.AddWithValue("@no",txtNumber.Text.Trim());
				cmd.Parameters.AddWithValue("@dept",txtDept.Text.Trim()=="" ? (object)DBNull.Value : txtDept.Text.Trim());
				cmd.Parameters.AddWithValue("@date",date);
				cmd.ExecuteNonQuery();
				// The counter is advanced only after the insert, so its stored value is the number
				// FirstNumber offers next.
				cmd=new SqlCommand("UPDATE 系统数据_单据编号 SET 当前编号 = 当前编号 + 1 WHERE 组别 = '8100' and 级数 = '2' and 前缀 = @prefix",sqlConnection1);
				cmd.Parameters.AddWithValue("@prefix",txtPrefix.Text.Trim());
				cmd.ExecuteNonQuery();
			}
			else
			{
				// Edit changes only the department and the date; the number and the status stay as
				// they were.
				cmd=new SqlCommand("UPDATE 仓储库存_申请主表 SET 部门编号 = @dept, 申请日期 = @date WHERE 申请单号 = @no",sqlConnection1);
				cmd.Parameters.AddWithValue("@dept",txtDept.Text.Trim()=="" ? (object)DBNull.Value : txtDept.Text.Trim());
				cmd.Parameters.AddWithValue("@date",date);
				cmd.Parameters.AddWithValue("@no",txtNumber.Text.Trim());
				cmd.ExecuteNonQuery();
			}
			sqlConnection1.Close();
			ViewState.Remove("Mode");
			SetEditable(false,false);
			// The list is reloaded so the saved header appears, and the header boxes keep their
			// values.
			ShowList();
		}

		/// <summary>删除 create_top 确认过的申请单（还没有领料的）</summary>
		private void Delete()
		{
			if (txtNumber.Text.Trim()=="")
				return;
			sqlConnection1.Open();
			// One statement both checks and deletes. It removes the row only while its status is
			// OP and no business record 8101 of type S names it as its order number, so 0 deleted
			// rows covers a used requisition, a non-open one and an unknown number.
			SqlCommand cmd=new SqlCommand("DELETE FROM 仓储库存_申请主表 WHERE 申请单号 = @no and 状态 = 'OP' "+
				"and NOT EXISTS (SELECT * FROM 仓储库存_业务主表 WHERE 业务编号 = '8101' and 有无订单 = 'S' and 采购订单号 = @no)",sqlConnection1);
			cmd.Parameters.AddWithValue("@no",txtNumber.Text.Trim());
			int deleted=cmd.ExecuteNonQuery();
			sqlConnection1.Close();
			if (deleted==0)
			{
				JSUtil.Alert(this,"此申请单已领料，不能删除！");
				return;
			}
			// The header is cleared only when a row was actually deleted.
			Clear();
			ShowList();
		}
	}
}
