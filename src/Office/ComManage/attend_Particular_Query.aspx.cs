/*
 * Serves a page whose Load handler does nothing; InitializeComponent attaches it in OnInit, before
 * base.OnInit runs the Init stage.
 */
using System; 
using System.Web.UI;
using System.Web.SessionState;
using brametra.CustomControl;

namespace brametra.Office.ComManage 
{
 public class attend_Particular_Query : System.Web.UI.Page 
 {

    private void Page_Load(object sender, System.EventArgs e)
   {
    
           
     
     
     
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
 }
}
