/*
 * Holds four filter text boxes that all start at ALL. Double-clicking a box runs client script. A
 * later request with hidden field transferN set to true makes Page_Load remember N in
 * Session["optionquery_middle_flag"], reset the field and open a picker dialog:
 * circle_search_dialog.aspx for boxes 1 and 2, optionquery_Search_Dialog.aspx for 3 and 4. When
 * the dialog's result appears in Session["CheckID"] or Session["Checked"], it goes into the
 * remembered box and into TB1 to TB4. A ToMiddle marker copies the boxes into the session and
 * submits the main frame's form.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using brametra.CustomControl;
using System.Data.SqlClient;

namespace brametra.ProductData.FeaturesOption
{
	/// <summary>
	/// middle 的摘要说明。
	/// </summary>
	/// 
	public class optionquery_middle : System.Web.UI.Page
	{
        /// <summary>
        /// Not read by this page; Page_Load keeps which text box the next dialog result belongs
        /// to (1 to 4, 0 when none is pending) in the user's session.
        /// </summary>
        protected static int flag=0;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox TextBox3;

		private void Page_Load(object sender, System.EventArgs e)
		{
            // The dialog result arrives on a later request than the one that opened the dialog, so
            // the pending box number is kept in the session rather than in a field. It is saved
            // back at the end of Page_Load.
            int flag = Session["optionquery_middle_flag"] == null ? 0 : (int)Session["optionquery_middle_flag"];
		
			// 在此处放置用户代码以初始化页面
            if(!IsPostBack)
            {
            TextBox1.Attributes.Add("Ondblclick","Search_Script_Function1();");
            TextBox2.Attributes.Add("Ondblclick","Search_Script_Function2();");
            TextBox3.Attributes.Add("Ondblclick","Search_Script_Function3();");
            TextBox4.Attributes.Add("Ondblclick","Search_Script_Function4();");

            TextBox1.Text="ALL";
            TextBox2.Text="ALL";
            TextBox3.Text="ALL";
            TextBox4.Text="ALL";

            //设定全选
            TextBox1.Attributes.Add("onfocus","txt1_onfocus(this);");
            TextBox2.Attributes.Add("onfocus","txt2_onfocus(this);");
            TextBox3.Attributes.Add("onfocus","txt3_onfocus(this);");
            TextBox4.Attributes.Add("onfocus","txt4_onfocus(this);");
            }
            // A ReMiddle marker, not set on this page, empties all four boxes once and is then
            // removed.
            if(Session["ReMiddle"] != null)
            {
                Session.Remove("ReMiddle");
                TextBox1.Text="";
                TextBox2.Text="";
                TextBox3.Text="";
                TextBox4.Text="";
            }
            // The hidden field is set back to false on the client so the next postback does not
            // open the dialog again; the PreRender handlers echo the posted value into the field.
            if(Request["transfer1"]=="true"){
                flag=1;
                JSUtil.ExecuteStartup(this,"document.all.transfer1.value=\"false\"");
               JSUtil.OpenDialog(this,"circle_search_dialog.aspx",450,350,"optionquery_middle");
                  }

            if(Request["transfer2"]=="true"){
                flag=2;
                JSUtil.ExecuteStartup(this,"document.all.transfer2.value=\"false\"");
               JSUtil.OpenDialog(this,"circle_search_dialog.aspx",450,350,"optionquery_middle");
            }

            if(Request["transfer3"]=="true"){
                flag=3;
                JSUtil.ExecuteStartup(this,"document.all.transfer3.value=\"false\"");
               JSUtil.OpenDialog(this,"optionquery_Search_Dialog.aspx",560,400,"optionquery_middle");
            }

            if(Request["transfer4"]=="true"){
                flag=4;
                JSUtil.ExecuteStartup(this,"document.all.transfer4.value=\"false\"");
               JSUtil.OpenDialog(this,"optionquery_Search_Dialog.aspx",560,400,"optionquery_middle");
            }

            // Example: after transfer1 set flag to 1, a later load with CheckID "A1" fills
            // TextBox1 and TB1 with "A1". The result is removed and the flag cleared even when the
            // flag names no matching box.
            if(Session["CheckID"] != null)
            {                    
                if(flag == 1)
                {Session.Remove("TB1");
                 TextBox1.Text = Session["CheckID"].ToString().Trim();
                 Session.Add("TB1",TextBox1.Text);
                }
                else if(flag == 2)
                {
                 Session.Remove("TB2");
                 TextBox2.Text = Session["CheckID"].ToString().Trim();
                 Session.Add("TB2",TextBox2.Text);
                }


                Session.Remove("CheckID");
                flag = 0;            
            }

            if(Session["Checked"] != null)
            {                    
                if(flag == 3)
                {
                 Session.Remove("TB3");
                 TextBox3.Text = Session["Checked"].ToString().Trim();
                 Session.Add("TB3",TextBox3.Text);
                }
                else if(flag == 4)
                {
                 Session.Remove("TB4");
                 TextBox4.Text = Session["Checked"].ToString().Trim();
                 Session.Add("TB4",TextBox4.Text);
                }


                Session.Remove("Checked");
                flag = 0;            
            }

            // The marker is set by optionquery_top's Query button, which also submits this form.
            // It is removed at once, so the branch runs once per click.
            if( Session["ToMiddle"] != null)
            {
                Session.Remove("ToMiddle");                  
                // A TBn already in the session is kept, so only dialog results replace it. Typed
                // text is copied only while the key is missing, and an empty box stores null,
                // which reads as missing on the next query.
                if(Session["TB1"]== null)
                {
                    if(TextBox1.Text  == "")
                    {
                        Session.Add("TB1", null);
                    }
                    else
                    {
                        Session.Add("TB1",TextBox1.Text);
                    }
                }
                if(Session["TB2"]== null)
                {
                    if(TextBox2.Text == "")
                    {
                        Session.Add("TB2", null);
                    }
                    else
                    {
                        Session.Add("TB2",TextBox2.Text);
                    }
                }
                if(Session["TB3"]== null)
                {
                    if(TextBox3.Text == "")
                    {
                        Session.Add("TB3", null);
                    }
                    else
                    {
                        Session.Add("TB3",TextBox3.Text);
                    }
                }
                if(Session["TB4"]== null)
                {
                    if(TextBox4.Text  == "")
                    {
                        Session.Add("TB4", null);
                    }
                    else
                    {
                        Session.Add("TB4",TextBox4.Text);
                    }
                }
                // Only boxes 1 and 2 decide between ShowAll and Query; boxes 3 and 4 travel only
                // through TB3 and TB4.
                if(TextBox1.Text == "ALL" && TextBox2.Text =="ALL")
                {
                   //全查
                   Session.Add("Event","ShowAll");
                   JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].optionquery_main");
                }
                else
                {
                Session.Add("Event","Query");
                JSUtil.SubmitForm(this,"parent.frames[\"frame_main\"].optionquery_main");
                }
            }
 
            Session["optionquery_middle_flag"] = flag;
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
            this.TextBox1.PreRender += new System.EventHandler(this.TextBox1_PreRender);
            this.TextBox2.PreRender += new System.EventHandler(this.TextBox2_PreRender);
            this.TextBox3.PreRender += new System.EventHandler(this.TextBox3_PreRender);
            this.TextBox4.PreRender += new System.EventHandler(this.TextBox4_PreRender);
            this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        /// <summary>
        /// Re-registers the posted transfer value as a hidden field on every render, so the value
        /// survives postbacks until script changes it.
        /// </summary>
        private void TextBox1_PreRender(object sender, System.EventArgs e)
        {
            this.RegisterHiddenField("transfer1",Request["transfer1"]);
        }

        private void TextBox2_PreRender(object sender, System.EventArgs e)
        {
            this.RegisterHiddenField("transfer2",Request["transfer2"]);
        }
        
        private void TextBox3_PreRender(object sender, System.EventArgs e)
        {
            this.RegisterHiddenField("transfer3",Request["transfer3"]);
        }
        
        private void TextBox4_PreRender(object sender, System.EventArgs e)
        {
            this.RegisterHiddenField("transfer4",Request["transfer4"]);
        }
    }
}
