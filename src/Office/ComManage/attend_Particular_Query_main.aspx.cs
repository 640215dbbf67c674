/*
 * Fills the two text boxes from the session array thingNumber on each load. TextBox1 gets element
 * 1, the employee name, and TextBox2 gets element 0, the department name; an empty session string
 * clears both.
 */
using System; 
using System.Web.UI;
using System.Web.SessionState;
using brametra.CustomControl;

namespace brametra.Office.ComManage 
{  
 public class attend_Particular_Query_main : System.Web.UI.Page 
 {
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.TextBox TextBox2;
    protected System.Web.UI.WebControls.TextBox TextBox1;


    private void Page_Load(object sender, System.EventArgs e)
   {
    
         // When the key is absent, both boxes keep their current text.
         if(Session["thingNumber"]!=null)
         {
             if(Session["thingNumber"].ToString()!="")
             {
                 TextBox1.Text=((string[])Session["thingNumber"])[1].ToString();
                 TextBox2.Text=((string[])Session["thingNumber"])[0].ToString();
             }
             else
             {
                 TextBox1.Text="";
                 TextBox2.Text="";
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
 }
}
