/*
 * Shows Session["MyTechQueryArgs"] in TextBox1 on first load. bomtech_d, bomtech_e and bomtech_f
 * use the same key as the material number.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Security.Cryptography;

namespace brametra.ProductData.BillOfMaterials
{
   public class bomtech_c : System.Web.UI.Page
    {
     protected System.Web.UI.WebControls.TextBox TextBox1;
     protected System.Web.UI.WebControls.Label Label1;

     private void Page_Load(object sender, System.EventArgs e)
            {
             // 在此处放置用户代码以初始化页面
             if(!IsPostBack)
              {
               // Only on first load, so a postback keeps what the user typed. When the key is
               // absent, the box keeps its markup value.
               if(Session["MyTechQueryArgs"]!=null)
                   {
                    TextBox1.Text=Session["MyTechQueryArgs"].ToString();
                   }
              }
            }

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
    }

  }
