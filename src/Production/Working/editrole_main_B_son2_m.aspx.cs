/*
 * Shows the header fields of the son2 frame set and switches TextBox8 between locked and editable.
 * All its data comes from Session: TextBox1–7 from the infor_to_Button array, TextBox8 once from
 * strRow4, and the edit state from Flag. The grid page sets Flag before submitting this page's
 * form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.Production.Working
{
	/// <summary>
	/// editrole_main_B_son2_m 的摘要说明。
	/// </summary>
	public class editrole_main_B_son2_m : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.TextBox TextBox6;
		protected System.Web.UI.WebControls.TextBox TextBox7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox TextBox8;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//实现双击的功能，打开生产订单表窗口
			if (Request.QueryString["db"] == "true")
			{
				// A db=true request opens the producenum selection dialog. The second script
				// leaves the form action at db=false so the next post does not open the dialog
				// again.
				OnDbclick(Request.QueryString["txtdb"]);
				JSUtil.ExecuteBlock(this, "window.document.editrole_main_B_son2_m.action='editrole_main_B_son2_m.aspx?bl=false';");
				JSUtil.ExecuteBlock(this, "window.document.editrole_main_B_son2_m.action='editrole_main_B_son2_m.aspx?db=false';");
			}

			// strRow4 is read once and removed, and only element 0 is used.
			if (Session["strRow4"] != null) 
			{
				string [] strRow4 = (string [])Session["strRow4"];
				Session.Remove("strRow4");
				this.TextBox8.Text = strRow4[0];
			}

			// infor_to_Button is not removed, so every load refills TextBox1–7 from it,
			// overwriting any posted text. The array must hold at least seven entries.
			if (Session["infor_to_Button"] != null) 
			{
				this.TextBox1.Text= ((string [])Session["infor_to_Button"])[0].ToString() ;
				this.TextBox2.Text= ((string [])Session["infor_to_Button"])[1].ToString() ;
				this.TextBox3.Text= ((string [])Session["infor_to_Button"])[2].ToString() ;
				this.TextBox4.Text= ((string [])Session["infor_to_Button"])[3].ToString() ;
				this.TextBox5.Text= ((string [])Session["infor_to_Button"])[4].ToString() ;
				this.TextBox6.Text= ((string [])Session["infor_to_Button"])[5].ToString() ;
				this.TextBox7.Text= ((string [])Session["infor_to_Button"])[6].ToString() ;				
			}

			// Edit makes TextBox8 editable with a white background, and Edit_end turns it grey
			// again. Flag is removed after use, so each value acts only once.
			if (Session["Flag"] != null) 
			{
				switch(Session["Flag"].ToString())
				{
					case "Edit":
						Session.Remove("Flag");						
						TextBox8.ReadOnly=false;
						TextBox8.BackColor = System.Drawing.Color.White;
						break;
					case "Edit_end":
						Session.Remove("Flag");
						TextBox8.Visible = true;
						TextBox8.BackColor = System.Drawing.Color.Silver;
						break;
				}
			}
		}

		override protected void OnInit(EventArgs e) 
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent() 
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}

		private void OnDbclick(string str)
		{
			JSUtil.OpenDialog(this, "editrole_select_producenum_son4_dialog.aspx",500,400,"editrole_main_B_son2_m");
		}

	}
}
