/*
 * Shows one approved production order row chosen in the left frame and lets the user change its
 * quantity, dates, department, issuing warehouse and reason code. Page_Load reads the "order,line"
 * key from Session["DataGridSelection"], keeps it in ViewState["KeyWord"] and loads the row with
 * ShowData. Later posts take Edit, Save or Back from Session["Event"]. Save_Order validates the
 * editable boxes and writes them back to the row identified by the read-only order and line boxes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.Production.Order
{
	/// <summary>
	/// rework_main 的摘要说明：生产订单重工的详细页。
	/// rework_left 选中已审订单行后以 Session["DataGridSelection"]（"订单号,行号"）提交本页；
	/// rework_top（reworkplan_top.aspx.cs 中的类）以 Session["Event"] 传来 Edit / Save / Back。
	/// 重工改的是已审订单行的数量、日期、部门、领料仓库和原因码（同 reworkplan_main 对未审订单所改）。
	/// </summary>
	public class rework_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtno;
		protected System.Web.UI.WebControls.TextBox txtseq;
		protected System.Web.UI.WebControls.TextBox txtpart;
		protected System.Web.UI.WebControls.TextBox txtpartName;
		protected System.Web.UI.WebControls.TextBox txtqty;
		protected System.Web.UI.WebControls.TextBox txtfinish;
		protected System.Web.UI.WebControls.TextBox txtreldate;
		protected System.Web.UI.WebControls.TextBox txtduedate;
		protected System.Web.UI.WebControls.TextBox txtvendor;
		protected System.Web.UI.WebControls.TextBox txtalcloc;
		protected System.Web.UI.WebControls.TextBox txtreason;

		/// <summary>
		/// Shared by ShowData and Save_Order, each of which opens and closes it.
		/// </summary>
		SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!IsPostBack)
				Enable_theTextbox(false);
			if(Session["DataGridSelection"]!=null)
			{
				// The key is the string "order number,line number", split on the comma for
				// ShowData.
				this.ViewState["KeyWord"]=Session["DataGridSelection"].ToString();
				Session.Remove("DataGridSelection");
				ShowData(((string)this.ViewState["KeyWord"]).Split(','));
				Enable_theTextbox(false);
				return;
			}
			if(Session["Event"]==null)
				return;
			string strEvent=Session["Event"].ToString();
			Session.Remove("Event");
			// Edit and Save need an order on screen, judged by txtno; Back works even on an empty
			// page.
			if(strEvent=="Edit" && txtno.Text.Trim()!="")
				Enable_theTextbox(true);
			else if(strEvent=="Save" && txtno.Text.Trim()!="")
				Save_Order();
			else if(strEvent=="Back")
			{
				// Back blanks every box and makes the form read-only, but leaves
				// ViewState["KeyWord"] as it was.
				foreach(TextBox t in new TextBox[]{txtno,txtseq,txtpart,txtpartName,txtqty,txtfinish,txtreldate,txtduedate,txtvendor,txtalcloc,txtreason})
					t.Text="";
				Enable_theTextbox(false);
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
		}
		#endregion

		private void ShowData(string[] strKey)
		{
			SqlCommand cmd=new SqlCommand("select y.生产订单号,y.行号,y.物料编号,b.物料名称,y.生产数量,y.完工数量,y.预开工日,y.预完工日,y.生产部门,y.领料仓库,y.原因码 from 生产控制_已审订单 y,物料档案_基本档案 b where b.物料编号=y.物料编号 and y.生产订单号=@no and y.行号=@seq",sqlConnection1);
			cmd.Parameters.Add("@no",SqlDbType.NVarChar).Value=strKey[0].Trim();
			// The line number must parse as an integer, or int.Parse throws before the query runs.
			cmd.Parameters.Add("@seq",SqlDbType.Int).Value=int.Parse(strKey[1].Trim());
			sqlConnection1.Open();
			SqlDataReader dr=cmd.ExecuteReader();
			if(dr.Read())
			{
				// The first six columns of the select fill these boxes in order, so the column
				// list and this array must stay aligned.
				TextBox[] aText={txtno,txtseq,txtpart,txtpartName,txtqty,txtfinish};
				for(int i=0;i<aText.Length;i++)
					aText[i].Text=dr[i].ToString().Trim();
				// ToShortDateString uses the server culture, and Save_Order parses the same text
				// back with DateTime.Parse.
				txtreldate.Text=dr.IsDBNull(6)?"":((DateTime)dr[6]).ToShortDateString();
				txtduedate.Text=dr.IsDBNull(7)?"":((DateTime)dr[7]).ToShortDateString();
				txtvendor.Text=dr[8].ToString().Trim();
				txtalcloc.Text=dr[9].ToString().Trim();
				txtreason.Text=dr[10].ToString().Trim();
			}
			dr.Close();
			sqlConnection1.Close();
		}

		//检查输入并写回已审订单行
		private void Save_Order()
		{
			// Quantity and both dates are parsed together, so if any one fails the user gets the
			// single combined message.
			decimal dQty;
			DateTime dtStart,dtEnd;
			try
			{
				dQty=decimal.Parse(txtqty.Text.Trim());
				dtStart=DateTime.Parse(txtreldate.Text.Trim());
				dtEnd=DateTime.Parse(txtduedate.Text.Trim());
			}
			catch
			{
				JSUtil.Alert(this,"生产数量、开工日期和完工日期必须正确输入！");
				return;
			}
			if(dQty<=0 || dtStart>dtEnd)
			{
				JSUtil.Alert(this,"生产数量应大于零，开工日期不能晚于完工日期！");
				return;
			}
			SqlCommand cmd=new SqlCommand("update 生产控制_已审订单 set 生产数量=@qty,预开工日=@start,预完工日=@end,生产部门=@dept,领料仓库=@alcloc,原因码=@reason where 生产订单号=@no and 行号=@seq",sqlConnection1);
			cmd.Parameters.Add("@qty",SqlDbType.Decimal).Value=dQty;
			cmd.Parameters.Add("@start",SqlDbType.DateTime).Value=dtStart;
			cmd.Parameters.Add("@end",SqlDbType.DateTime).Value=dtEnd;
			// Only the part before the first '.' is stored: 'A1.xyz' saves 'A1', and text without
			// a dot is stored whole.
			cmd.Parameters.Add("@dept",SqlDbType.NVarChar).Value=txtvendor.Text.Trim().Split('.')[0];
			cmd.Parameters.Add("@alcloc",SqlDbType.NVarChar).Value=txtalcloc.Text.Trim().Split('.')[0];
			cmd.Parameters.Add("@reason",SqlDbType.NVarChar).Value=txtreason.Text.Trim().Split('.')[0];
			cmd.Parameters.Add("@no",SqlDbType.NVarChar).Value=txtno.Text.Trim();
			// The row is found by the read-only order and line boxes filled by ShowData, not by
			// ViewState["KeyWord"].
			cmd.Parameters.Add("@seq",SqlDbType.Int).Value=int.Parse(txtseq.Text.Trim());
			sqlConnection1.Open();
			cmd.ExecuteNonQuery();
			sqlConnection1.Close();
			Enable_theTextbox(false);
		}

		/// <summary>
		/// Only the six editable boxes switch state and get a Window or Silver background; the key
		/// and finished-quantity boxes stay read-only in both modes.
		/// </summary>
		private void Enable_theTextbox(bool bEnable)
		{
			foreach(TextBox t in new TextBox[]{txtqty,txtreldate,txtduedate,txtvendor,txtalcloc,txtreason})
			{
				t.ReadOnly=!bEnable;
				t.BackColor=bEnable?Color.FromName("Window"):Color.FromName("Silver");
			}
			foreach(TextBox t in new TextBox[]{txtno,txtseq,txtpart,txtpartName,txtfinish})
				t.ReadOnly=true;
		}
	}
}
